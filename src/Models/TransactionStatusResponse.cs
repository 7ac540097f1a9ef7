/*
 * Returned by the CheckBatchStatus query; Status maps from the JSON key Status.
 */
using Newtonsoft.Json;
namespace ToolManagement.Models
{
	public class TransactionStatusResponse
	{
		[JsonProperty("Status")]
		public TransactionStatus Status { get; set; }
	}
}
