using System.Windows;
using Microsoft.Phone.UserData;

namespace contacts
{
    // Created first by the phone: makes the database and imports the address book on the first run.
    public class App : Application
    {
        public App()
        {
            using (ContactDataContext contactDB = new ContactDataContext(ContactDataContext.DBConnectionString))
            {
                if (!contactDB.DatabaseExists())
                    contactDB.CreateDatabase();
                UpdateContact _update = new UpdateContact();
                if (_update.isFirstRun() != 0)
                {
                    _update.SearchContacts("", FilterKind.None, "Contacts");
                    contactDB.configs.InsertOnSubmit(new ConfigTable { isFirstRun = 0 });
                    contactDB.SubmitChanges();
                }
            }
        }
    }
}
