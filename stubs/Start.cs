// Stand-in for the phone itself: starts the app, takes touches as typed lines and prints the page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.UserData;

namespace Microsoft.Phone
{
    static class Phone
    {
        static void Main(string[] args)
        {
            // Book is a file path only this stub has; the phone's Contacts reads the device
            // address book.
            Contacts.Book = args[0];
            new contacts.App();
            NavigationService nav = new();
            nav.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            for (string line = ""; line != null && nav.Pages.Count > 0; line = Console.ReadLine())
            {
                var page = nav.Pages.Peek();
                string[] touch = line.Split(' ', 2), words = touch.Last().Split(' ');
                int.TryParse(words.ElementAtOrDefault(1), out int row);
                if (touch[0] == "type") page.All().OfType<TextBox>().FirstOrDefault()?.Text = touch.Length > 1 ? touch[1] : "";
                if (touch[0] == "tap") page.All().Where(e => e.Name == words[0]).ElementAtOrDefault(row)?.OnTap();
                if (touch[0] == "click") page.ApplicationBar?.Buttons.Concat(page.ApplicationBar.MenuItems).FirstOrDefault(b => b.Text == touch[^1])?.OnClick();
                if (touch[0] == "back") nav.GoBack();
                if (nav.Pages.TryPeek(out page)) Console.WriteLine($"[{page.GetType().Name}] " + string.Join(" | ", Texts(page)));
            }
        }

        static IEnumerable<string> Texts(FrameworkElement e) => e.Visibility == Visibility.Collapsed ? [] : e.Children.SelectMany(Texts).Prepend((e as TextBlock)?.Text).OfType<string>();
    }
}
// The page fields that the phone's build generates from x:Name.
namespace contacts
{
    partial class MainPage { TextBox textBox1; ListBox listBox1; ProgressBar progressBar1; }
    partial class setting { TextBox textBox1; }
}
