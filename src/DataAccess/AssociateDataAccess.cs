/*
 * Wraps the server's Associate action in static calls, each going through BaseDataAccess: list,
 * fetch one by ID, post a batch, update and delete. Add and update throw when the server reports
 * failure. Delete hands its response back unchecked.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
    public class AssociateDataAccess : BaseDataAccess
    {
        private const string ACTION = "Associate";

        public static async Task<List<Associate>> GetList(UserClaims claims)
        {
            var result = await Get<List<Associate>>(ACTION, claims);
            return result;
        }

        public static async Task<Associate> Get(int id, UserClaims claims)
        {
            // A filtered read still comes back as a list, so the first element is taken; a null or
            // empty list gives null.
            var result = await Get<List<Associate>>(ACTION, claims, new Dictionary<string, object> {
				{"ID", id},
			});
            if (result?.Count > 0)
                return result[0];
            return null;
        }


        public static async Task AddList(List<Associate> models, UserClaims claims)
        {
            await PostMellavioServerResponse(ACTION, models, claims);
        }

        public static async Task Update(Associate model, UserClaims claims)
        {
            // Sent as a one-item list, with the model's InternalId also put in the query as ID.
            await PutMellavioServerResponse(ACTION, new List<Associate>() { model }, claims, new Dictionary<string, object> {
                {"ID", model.InternalId},
			});
        }


        public static async Task<MellavioServerResponse> Delete(Associate model, UserClaims claims)
        {
            var result = await Delete<MellavioServerResponse>(ACTION, claims, new Dictionary<string, object>
            {
                {"ID", model.InternalId }
            });
            return result;
        }
    }
}
