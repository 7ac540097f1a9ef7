/*
 * Tool calls on the Tool action, keyed by the string ToolID rather than a numeric ID, plus batch
 * transaction submission and next-ID lookup through their own actions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
	public class ToolsDataAccess : BaseDataAccess
	{
		private const string ACTION = "Tool";

		public static async Task<List<Tool>> GetList(UserClaims claims)
		{
			var result = await Get<List<Tool>>(ACTION, claims);
			return result;
		}

		public static async Task<Tool> Get(string toolID, UserClaims claims)
		{
			var result = await Get<List<Tool>>(ACTION, claims, new Dictionary<string, object>{
				{"ToolID", toolID},
			});
			if (result?.Count > 0)
				return result[0];
			return null;
		}


		public static async Task Add(Tool tool, UserClaims claims)
		{
			await PostMellavioServerResponse(ACTION, new List<Tool>() { tool }, claims);
		}


		public static async Task<MellavioServerResponse> Delete(string toolID, UserClaims claims)
		{
			var result = await Delete<MellavioServerResponse>(ACTION, claims, new Dictionary<string, object>{
				{"ToolID", toolID},
			});
			return result;
		}

		public static async Task<BatchTransactionsResponse> BatchTransactions(List<ToolTransaction> transactions, UserClaims claims)
		{
			// Uses Put directly rather than the throwing wrapper, so per-tool failures come back
			// in the response's Errors list for the caller to handle.
			var result = await Put<BatchTransactionsResponse>("BatchTransactions", transactions, claims);
			return result;
		}

		public static async Task<string> GetNextToolId(UserClaims claims)
		{
			// Expects a JSON object with a NextID key; a null result or a missing key gives an
			// empty string.
			var result = await Get<Dictionary<string, string>>("GetNextToolID", claims);
			if (result != null && result.ContainsKey("NextID"))
				return result["NextID"];
			return "";
		}

	}
}
