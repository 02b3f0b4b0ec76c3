/*
 * Drives a dial-pad style contact search page. Each edit to textBox1 queries the local contact
 * table for rows whose initials digits, full-pinyin digits or phone number begin with the typed
 * text, and binds up to 20 of them to listBox1. Taps on list entries and app-bar buttons pass the
 * typed text, or a tapped entry's number, to the phone's call, SMS or save-number tasks and then
 * clear the box. One handler puts an IP dialing prefix, read from config.xml in isolated storage,
 * in front of a tapped number. A menu item rebuilds the contact table through UpdateContact.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.UserData;
using Microsoft.Phone.Tasks;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using System.IO;

namespace contacts
{
    public partial class MainPage : PhoneApplicationPage
    {

        /// <summary>
        /// Database context opened once in the constructor and queried on every keystroke.
        /// </summary>
        ContactDataContext contactDB;
        // 构造函数
        public MainPage()
        {
            InitializeComponent();

            textBox1.Focus();
            contactDB = new ContactDataContext(ContactDataContext.DBConnectionString);
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textBox1.Text != "")
            {
                // Matching is a prefix test on three stored columns: typing "866" matches a row
                // whose initials digits are "866", such as one that UpdateContact.WordToNum built
                // from the name Tom.
                var conts = from contact in contactDB.contacts
                            where contact.ContactPrikey.StartsWith(textBox1.Text) || contact.ContactQuanpin.StartsWith(textBox1.Text)
                                || contact.ContactPhonenum.StartsWith(textBox1.Text)
                            select contact;
                // Only the first 20 matches are bound to the list.
                listBox1.ItemsSource = conts.Take<ContactTable>(20);
            }
            
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is requested again once the page has loaded, so the input box takes typing as
            // soon as the page appears.
            textBox1.Focus();
        }


        private void StackPanel_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The sender is the tapped list item. Every child must be a TextBlock or the cast
            // throws, and the TextBlocks named name and num supply the call's display name and
            // number; if either is absent, its value stays null.
            StackPanel sp = (StackPanel)sender;
            string name = null;
            string num = null;
            foreach (var child in sp.Children)
            {
                TextBlock tb = (TextBlock)child;
                if (tb.Name == "name")
                    name = tb.Text;
                else if (tb.Name == "num")
                    num = tb.Text;
            }
            PhoneCallTask phonecall = new PhoneCallTask();
            phonecall.DisplayName = name;
            phonecall.PhoneNumber = num;
            phonecall.Show();
            // Clearing the box raises TextChanged, which does nothing for empty text, so the list
            // keeps its last results.
            textBox1.Text = "";
        }

        private void image1_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            call();
        }

        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {


            this.NavigationService.Navigate(new Uri("//about.xaml", UriKind.Relative));
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            textBox1.Text = "";
            textBox1.Focus();
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            textBox1.Focus();
        }

        private void ApplicationBarMenuItem_Click_1(object sender, EventArgs e)
        {
            // Rebuilds the stored contact table from the whole address book using an empty filter
            // and FilterKind.None; the rows are written later, when
            // UpdateContact.Contacts_SearchCompleted runs.
            new UpdateContact().SearchContacts("", FilterKind.None, "Contacts");
        }

        private void addContact(object sender, EventArgs e)
        {
            // The typed text goes to the system save-number task, and the box is cleared as soon
            // as Show returns.
            SavePhoneNumberTask task = new SavePhoneNumberTask();
            task.PhoneNumber = textBox1.Text;
            task.Show();
            textBox1.Text = "";
            textBox1.Focus();
        }

        private void ApplicationBarIconButton_Click_2(object sender, EventArgs e)
        {
            call();
        }


        /// <summary>
        /// Shared by the image tap and an app-bar button: it dials the typed text as it stands and
        /// does nothing when the box is empty.
        /// </summary>
        void call() {
            if (textBox1.Text != "")
            {
                PhoneCallTask phonecall = new PhoneCallTask();
                phonecall.PhoneNumber = textBox1.Text;
                phonecall.Show();
                textBox1.Text = "";
                textBox1.Focus();
            }
            
        }

        private void ApplicationBarIconButton_Click_3(object sender, EventArgs e)
        {
            if (textBox1.Text != "")
            {
                // Works like call, but opens an SMS draft addressed to the typed text.
                SmsComposeTask smsTask = new SmsComposeTask(); smsTask.To = textBox1.Text;
                smsTask.Show();
                textBox1.Text = "";
                textBox1.Focus();
            }
            
        }

        private void StackPanel_Tap_1(object sender, System.Windows.Input.GestureEventArgs e)
        {
            StackPanel sp = (StackPanel)sender;
            string num = null;
            foreach (var child in sp.Children)
            {
                // Each child must be an Image whose Tag holds the number. With several images the
                // last Tag wins, and with none, num stays null.
                Image image = (Image)child;

                    num = image.Tag.ToString();
            }
            
            SmsComposeTask smsTask = new SmsComposeTask(); smsTask.To = num;
            smsTask.Show();
            textBox1.Text = "";
        }

        private void StackPanel_Tap_2(object sender, System.Windows.Input.GestureEventArgs e)
        {

        }

        /// <summary>
        /// These are public so code outside the page can show or hide the progress bar; Collapsed
        /// removes the bar from layout rather than only hiding it.
        /// </summary>
        public void Prograssbarshow()
        {  
             progressBar1.Visibility = Visibility.Visible;
        }

        public void Prograssbarhide()
        {
            progressBar1.Visibility = Visibility.Collapsed;
        }

        private void ApplicationBarMenuItem_Click_2(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("//setting.xaml", UriKind.Relative));
        }

        #region chat
        private void StackPanel_Tap_3(object sender, System.Windows.Input.GestureEventArgs e)
        {
            

            using (IsolatedStorageFile _isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Without config.xml there is no IP prefix, so the user gets a message instead of
                // a call.
                if (!_isoStore.FileExists("config.xml"))
                    MessageBox.Show("您还没有设置IP号码，请转到设置页面当中进行设置");
                else
                {
                    XElement config;
                    using (IsolatedStorageFileStream isoFileStreamReader = new IsolatedStorageFileStream("config.xml", FileMode.Open, _isoStore))
                    {
                        using (StreamReader reader = new StreamReader(isoFileStreamReader))
                        {
                            // The whole file is read and parsed as one XML element, and the prefix
                            // comes from that element's IPnumber attribute.
                            config = XElement.Parse(reader.ReadToEnd());
                            if (config.Name.LocalName != null)
                            {
                                XAttribute _ipnum = config.Attribute("IPnumber");
                                StackPanel sp = (StackPanel)sender;
                                // An empty attribute is treated like a missing file and shows the
                                // same message.
                                if(_ipnum.Value == "")
                                    MessageBox.Show("您还没有设置IP号码，请转到设置页面当中进行设置");
                                else{
                                    // The dialed number is the prefix, a space, then the Tags of
                                    // all Image children joined in order; with prefix "123" and
                                    // one Tag "5550100" it becomes "123 5550100".
                                    string num = _ipnum.Value + " ";
                                    foreach (var child in sp.Children)
                                    {
                                        Image image = (Image)child;

                                        num += image.Tag.ToString();
                                    }


                                    PhoneCallTask phonecall = new PhoneCallTask();
                                    phonecall.PhoneNumber = num;
                                    phonecall.Show();
                                    textBox1.Text = "";
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

    }

}
