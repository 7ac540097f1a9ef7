using Newtonsoft.Json;
using SQLite;

namespace ToolManagement.Models
{
    /// <summary>
    /// Every table row gets a local key of its own; it stays on the phone and is not sent.
    /// </summary>
    public class BaseDatabaseModel
    {
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public long LocalId { get; set; }
    }
}
