/*
 * Two read-only calls outside any entity action: one fetches the per-entity last-update summary,
 * the other looks up batch status by the ID1 and ID2 pair that BatchTransactionsResponse also
 * carries.
 */
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
	public class MellavioDataAccess : BaseDataAccess
	{
		public static async Task<ModelDataSummary> GetDataSummary(UserClaims claims)
		{
			var result = await Get<ModelDataSummary>("LastUpdatedTimestamp", claims);
			return result;
		}

		public static async Task<TransactionStatusResponse> GetTransactionState(long id1, long id2, UserClaims claims)
		{
			var parameters = new System.Collections.Generic.Dictionary<string, object> {
				{"ID1", id1},
				{"ID2", id2},
			};
			var result = await Get<TransactionStatusResponse>("CheckBatchStatus", claims, parameters);
			return result;
		}

	}
}
