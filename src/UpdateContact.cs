using System;
using System.Linq;

using Microsoft.Phone.UserData;
using System.IO.IsolatedStorage;
using System.Windows;

using System.Windows.Controls;

namespace contacts
{
    /// <summary>
    /// Rebuilds the local contact table from the phone address book and encodes names as keypad
    /// digits so typed digits can match them.
    /// </summary>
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

        /// <summary>
        /// Returns 0 if any config row has isFirstRun equal to 0, otherwise 2; with no config rows
        /// it also returns 2.
        /// </summary>
        public int isFirstRun()
        {
            int isfirst = 2;
            var _edges = from config in contactDB.configs
                         select config;
            foreach (var edge in _edges)
            {
                if (edge.isFirstRun == 0)
                    isfirst = 0;
            }
            return isfirst;
        }

        /// <summary>
        /// Clears every stored contact before the async search starts, so until the search
        /// completes the table is empty and the dialer matches nothing.
        /// </summary>
        public void SearchContacts(string filter, FilterKind filterKind, object state) {
            var _ss = from contact in contactDB.contacts
                      select contact;
            contactDB.contacts.DeleteAllOnSubmit(_ss);
            contactDB.SubmitChanges();

            
            Contacts commands = new Contacts();
            commands.SearchCompleted += new EventHandler<ContactsSearchEventArgs>(Contacts_SearchCompleted);
            commands.SearchAsync(filter, filterKind, state);
        }

        /// <summary>
        /// One row is stored per phone number, so a contact with three numbers yields three rows
        /// that share the same name and digit keys.
        /// </summary>
        public void Contacts_SearchCompleted(Object sender, ContactsSearchEventArgs e) {

            string num = null;
            foreach (Microsoft.Phone.UserData.Contact c in e.Results)
            {
                foreach (ContactPhoneNumber contactPhoneNumber in c.PhoneNumbers)
                {
                    // Strips separators and the +86 country code so stored numbers match digits
                    // typed without them, e.g. "+86 (10) 1234-5678" becomes "1012345678". Every
                    // "+86" in the string is removed, not only a leading one.
                    num = contactPhoneNumber.PhoneNumber.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace("+86", "");
                    ContactTable conn = new ContactTable();
                    conn.ContactName = c.DisplayName;
                    conn.ContactPhonenum = num;
                    // Initials go through WordToNum, so "ZHANG SAN" initials "ZS" become "97".
                    conn.ContactPrikey = WordToNum(Pinyin.GetInitials(c.DisplayName));
                    // Full pinyin is converted the same way; the spaces between syllables map to
                    // no digit, so "ZHANG SAN" becomes "94264726".
                    conn.ContactQuanpin = WordToNum(Pinyin.GetPinyin(c.DisplayName));                  
                    ContactTable _edge = conn;
                    contactDB.contacts.InsertOnSubmit(_edge);
                }
                   
            }
            // All inserts are committed in a single submit after the loop.
            contactDB.SubmitChanges();
            

            return;
        }

        /// <summary>
        /// Maps upper-case letters to phone keypad digits; lower-case letters, digits and other
        /// characters are dropped. For empty input, or input with no upper-case letters, the result
        /// is null, not "".
        /// </summary>
        public static string WordToNum(string word)
        {
            String returns = null;

            foreach (char ss in word)
            {
                if (ss.ToString() == "A" || ss.ToString() == "B" || ss.ToString() == "C")
                    returns += 2;
                else if (ss.ToString() == "D" || ss.ToString() == "E" || ss.ToString() == "F")
                    returns += 3;
                else if (ss.ToString() == "G" || ss.ToString() == "H" || ss.ToString() == "I")
                    returns += 4;
                else if (ss.ToString() == "J" || ss.ToString() == "K" || ss.ToString() == "L")
                    returns += 5;
                else if (ss.ToString() == "M" || ss.ToString() == "N" || ss.ToString() == "O")
                    returns += 6;
                else if (ss.ToString() == "P" || ss.ToString() == "Q" || ss.ToString() == "R" || ss.ToString() == "S")
                    returns += 7;
                else if (ss.ToString() == "T" || ss.ToString() == "U" || ss.ToString() == "V")
                    returns += 8;
                else if (ss.ToString() == "W" || ss.ToString() == "X" || ss.ToString() == "Y" || ss.ToString() == "Z")
                    returns += 9;
            }
            
            return returns;
        }
    }


}
