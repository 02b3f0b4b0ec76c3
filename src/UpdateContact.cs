/*
 * Rebuilds the local contact table from the phone address book. SearchContacts deletes every
 * stored row and then starts an asynchronous address-book search. Its completion handler inserts
 * one row per phone number, keyed by the keypad digits of the name's pinyin initials and full
 * pinyin, which MainPage prefix-matches against typed digits.
 */
using System;
using System.Linq;

using Microsoft.Phone.UserData;
using System.IO.IsolatedStorage;
using System.Windows;

using System.Windows.Controls;

namespace contacts
{
    public class UpdateContact
    {
       ContactDataContext contactDB;
        public UpdateContact()
        {
            contactDB = new ContactDataContext(ContactDataContext.DBConnectionString);

        }
        
        public void doUpdate(string filter, FilterKind filterKind, object state)
        {
            SearchContacts(filter, filterKind, state);
        }

        public int isFirstRun()
        {
            // Returns 0 if any config row has isFirstRun equal to 0, and 2 otherwise, including
            // when the table is empty.
            int isfirst = 2;
            foreach (var config in contactDB.configs)
            {
                if (config.isFirstRun == 0)
                    isfirst = 0;
            }
            return isfirst;
        }

        public void SearchContacts(string filter, FilterKind filterKind, object state) {
            // Old rows are deleted and committed before the search starts, so the table stays
            // empty until the completion handler submits.
            contactDB.contacts.DeleteAllOnSubmit(contactDB.contacts);
            contactDB.SubmitChanges();

            
            Contacts addressBook = new Contacts();
            addressBook.SearchCompleted += new EventHandler<ContactsSearchEventArgs>(Contacts_SearchCompleted);
            addressBook.SearchAsync(filter, filterKind, state);
        }

        public void Contacts_SearchCompleted(Object sender, ContactsSearchEventArgs e) {

            string num = null;
            foreach (Microsoft.Phone.UserData.Contact c in e.Results)
            {
                // A contact with several numbers yields one row per number, and a contact with no
                // numbers yields no row.
                foreach (ContactPhoneNumber contactPhoneNumber in c.PhoneNumbers)
                {
                    // Formatting and the +86 prefix are stripped so that typed digits can
                    // prefix-match: "+86 (10) 5555-0100" becomes "1055550100".
                    num = contactPhoneNumber.PhoneNumber.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace("+86", "");
                    ContactTable row = new ContactTable();
                    row.ContactName = c.DisplayName;
                    row.ContactPhonenum = num;
                    // The display name is turned into uppercase initials or spaced pinyin and then
                    // into keypad digits; spaces are dropped along the way.
                    row.ContactPrikey = WordToNum(Pinyin.GetInitials(c.DisplayName));
                    row.ContactQuanpin = WordToNum(Pinyin.GetPinyin(c.DisplayName));                  
                    contactDB.contacts.InsertOnSubmit(row);
                }
                   
            }
            // All inserted rows are committed together in one SubmitChanges.
            contactDB.SubmitChanges();
        }

        /// <summary>
        /// Maps uppercase letters to the digit on a standard phone keypad and skips every other
        /// character, including lowercase letters and spaces. For example, "ZHANG" gives "94264",
        /// and input with no mapped letters returns null rather than an empty string.
        /// </summary>
        public static string WordToNum(string word)
        {
            String returns = null;

            foreach (char ch in word)
            {
                if (ch.ToString() == "A" || ch.ToString() == "B" || ch.ToString() == "C")
                    returns += 2;
                else if (ch.ToString() == "D" || ch.ToString() == "E" || ch.ToString() == "F")
                    returns += 3;
                else if (ch.ToString() == "G" || ch.ToString() == "H" || ch.ToString() == "I")
                    returns += 4;
                else if (ch.ToString() == "J" || ch.ToString() == "K" || ch.ToString() == "L")
                    returns += 5;
                else if (ch.ToString() == "M" || ch.ToString() == "N" || ch.ToString() == "O")
                    returns += 6;
                else if (ch.ToString() == "P" || ch.ToString() == "Q" || ch.ToString() == "R" || ch.ToString() == "S")
                    returns += 7;
                else if (ch.ToString() == "T" || ch.ToString() == "U" || ch.ToString() == "V")
                    returns += 8;
                else if (ch.ToString() == "W" || ch.ToString() == "X" || ch.ToString() == "Y" || ch.ToString() == "Z")
                    returns += 9;
            }
            
            return returns;
        }
    }


}
