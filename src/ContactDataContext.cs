/*
 * Maps the local database that App opens: a context built from a connection string exposes a table
 * of contact rows and a table of configuration rows, each keyed by an integer the database
 * generates.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace contacts
{
    public class ContactDataContext : DataContext
    {
        public static string DBConnectionString = "Data Source=isostore:/Contacts.sdf";

        public ContactDataContext(string connectionString) : base(connectionString) { }

        public Table<ContactTable> contacts;
        public Table<ConfigTable> configs;
    }

    [Table]
    public class ContactTable
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ContactId { get; set; }
        [Column] public string ContactName { get; set; }
        [Column] public string ContactPhonenum { get; set; }
        [Column] public string ContactPrikey { get; set; }
        [Column] public string ContactQuanpin { get; set; }
    }

    [Table]
    public class ConfigTable
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ConfigId { get; set; }
        /// <summary>
        /// App stores 0 here after its first import of the address book.
        /// </summary>
        [Column] public int isFirstRun { get; set; }
    }
}
