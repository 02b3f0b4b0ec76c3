/*
 * Edits the dialing prefix: the constructor fills the text box from the stored file, and the bar
 * button saves the trimmed text and returns to the previous page.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace contacts
{
    // Keeps the IP dialing prefix in config.xml, <config IPnumber="..."/>, which MainPage reads.
    public partial class setting : PhoneApplicationPage
    {
        public setting()
        {
            InitializeComponent();
            // Without the file the box keeps its default text, and a missing attribute casts to
            // null.
            using (IsolatedStorageFile _isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                if (_isoStore.FileExists("config.xml"))
                    using (Stream stream = _isoStore.OpenFile("config.xml", FileMode.Open))
                        textBox1.Text = (string)XElement.Load(stream).Attribute("IPnumber");
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // FileMode.Create empties any existing file, so the saved element replaces the old
            // one.
            using (IsolatedStorageFile _isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = _isoStore.OpenFile("config.xml", FileMode.Create))
                new XElement("config", new XAttribute("IPnumber", textBox1.Text.Trim())).Save(stream);
            NavigationService.GoBack();
        }
    }
}
