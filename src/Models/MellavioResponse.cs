/*
 * Batch transaction result: maps the server's error_data list to Errors and carries ID1 and ID2,
 * the names the batch status query also sends.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ToolManagement.Models
{
	public class BatchTransactionsResponse : MellavioServerResponse
	{
		[JsonProperty("error_data")]
		public List<BatchTransactionError> Errors { get; set; }

		public long ID1 { get; set; }

		public long ID2 { get; set; }
	}

	public class BatchTransactionError
	{
		[JsonProperty("ToolID")]
		public string ToolId { get; set; }
		[JsonProperty("MILSEC")]
		public long Millisecconds { get; set; }
		[JsonProperty("error_message")]
		public string Message { get; set; }
	}

}
