/*
 * Holds a company record as exchanged with the server; InternalId is the key that
 * CompanyDataAccess sends as ID for updates and deletes.
 */
using SQLite;

namespace ToolManagement.Models
{
    public class Company : BaseDatabaseModel
    {
        public int InternalId { get; set; }
        public string Name { get; set; }
        public string User { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
    }
}
