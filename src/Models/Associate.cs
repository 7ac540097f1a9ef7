/*
 * An associate row kept in the local table, matched by name in list filters.
 */
namespace ToolManagement.Models
{
    public class Associate : BaseDatabaseModel
    {
        public long InternalId { get; set; }
        public string Name { get; set; }
        public string User { get; set; }
    }
}
