/*
 * Company list, batch add, update and delete calls on the Company action, built on BaseDataAccess.
 * Update and delete address the record by its InternalId, sent as the ID query parameter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
    public class CompanyDataAccess : BaseDataAccess
    {
        private const string ACTION = "Company";

        public static async Task<List<Company>> GetList(UserClaims claims)
        {
            var result = await Get<List<Company>>(ACTION, claims);
            return result;
        }

        public static async Task AddList(List<Company> models, UserClaims claims)
        {
            await PostMellavioServerResponse(ACTION, models, claims);
        }

        public static async Task Update(Company model, UserClaims claims)
        {
            await PutMellavioServerResponse(ACTION, new List<Company>() { model }, claims, new Dictionary<string, object> {
                {"ID", model.InternalId},
            });
        }

        /// <summary>
        /// Returns the server response without checking Success, so a refused delete does not throw
        /// here; callers must inspect the result.
        /// </summary>
        public static async Task<MellavioServerResponse> Delete(Company model, UserClaims claims)
        {
            var result = await Delete<MellavioServerResponse>(ACTION, claims, new Dictionary<string, object>
            {
                {"ID",  model.InternalId }
            });
            return result;
        }
    }
}
