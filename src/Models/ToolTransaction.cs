using System;
using Newtonsoft.Json;
using SQLite;

namespace ToolManagement.Models
{
    /// <summary>
    /// A change to a tool made on the phone, kept until it is synchronized.
    /// </summary>
    public class ToolTransaction : Tool
    {
        public ToolAction Action { get; set; }
        public DateTime PerformedOn { get; set; }

        /// <summary>
        /// PerformedOn in milliseconds; the server names a failed transaction by it.
        /// </summary>
        [JsonProperty("MILSEC"), Ignore]
        public long Milliseconds => new DateTimeOffset(PerformedOn).ToUnixTimeMilliseconds();
    }
}
