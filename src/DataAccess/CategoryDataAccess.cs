/*
 * Category reads and writes go through the shared BaseDataAccess helpers under the Category
 * action; add and update send a one-item list and throw on a server-reported failure.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
	public class CategoryDataAccess : BaseDataAccess
    {
		private const string ACTION = "Category";

		public static async Task<List<Category>> GetList(UserClaims claims)
		{
			var result = await Get<List<Category>>(ACTION, claims);
			return result;
		}

		/// <summary>
		/// The ID in the query comes from the id argument, not from the item, so the two must refer
		/// to the same category.
		/// </summary>
		public static async Task Update(Category item, int id, UserClaims claims)
		{
			await PutMellavioServerResponse(ACTION, new List<Category>() { item }, claims, new Dictionary<string, object> {
				{"ID", id},
			});
		}

		public static async Task Add(Category item, UserClaims claims)
		{
			await PostMellavioServerResponse(ACTION, new List<Category>() { item }, claims);
		}

		public static async Task<MellavioServerResponse> Delete(int id, UserClaims claims)
		{
			var result = await Delete<MellavioServerResponse>(ACTION, claims, new Dictionary<string, object>
			{
				{"ID",  id }
			});
			return result;
		}
	}
}
