/*
 * Counts what a sync sent and what the local tables hold afterwards, and renders it as a
 * multi-line message.
 */
using System.Collections.Generic;
using System.Text;

namespace ToolManagement.Models
{
    /// <summary>
    /// What one Synchronize did; its text is the toast the user sees.
    /// </summary>
    public class SyncSummary
    {
        public int TransactionsSent { get; set; }
        /// <summary>
        /// Starts empty, so ToString can loop over it straight away.
        /// </summary>
        public List<BatchTransactionError> Errors { get; set; } = new List<BatchTransactionError>();
        public int Tools { get; set; }
        public int Jobs { get; set; }
        public int Associates { get; set; }
        public int Categories { get; set; }
        public int Companies { get; set; }

        public override string ToString()
        {
            // Example: three sent and one rejected gives the sent line, one "Tool" line per error,
            // then the table counts.
            var text = new StringBuilder($"{TransactionsSent} transaction(s) sent");
            foreach (var error in Errors)
                text.Append($"\nTool {error.ToolId}: {error.Message}");
            text.Append($"\n{Tools} tools, {Jobs} jobs, {Associates} associates, {Categories} categories, {Companies} companies");
            return text.ToString();
        }
    }
}
