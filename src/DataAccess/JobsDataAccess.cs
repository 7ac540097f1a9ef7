/*
 * Job calls on the Job action follow the same list, add, update and delete shape as the other data
 * access classes. A separate post to the JobToJob action carries two job IDs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
    public class JobsDataAccess : BaseDataAccess
    {
        private const string ACTION = "Job";

        public static async Task<List<Job>> GetList(UserClaims claims)
        {
            var result = await Get<List<Job>>(ACTION, claims);
            return result;
        }

        public static async Task AddList(List<Job> models, UserClaims claims)
        {
            await PostMellavioServerResponse(ACTION, models, claims);
        }

        public static async Task Update(Job model, UserClaims claims)
        {
            await PutMellavioServerResponse(ACTION, new List<Job>() { model }, claims, new Dictionary<string, object> {
                {"ID", model.InternalId},
            });
        }

        public static async Task<MellavioServerResponse> Delete(Job model, UserClaims claims)
        {
            var result = await Delete<MellavioServerResponse>(ACTION, claims, new Dictionary<string, object>
            {
                {"ID",  model.InternalId }
            });
            return result;
        }

		/// <summary>
		/// Posts an anonymous object whose property names become the JSON keys FromJob, ToJob and
		/// UserName. The user name comes from the claims, not from the caller. A Success of false
		/// throws.
		/// </summary>
		public static async Task TransferTools(int fromJobID, int toJobID, UserClaims claims)
		{
			var body = new
			{
				FromJob = fromJobID,
				ToJob = toJobID,
				UserName = claims.Name
			};

			await PostMellavioServerResponse("JobToJob", body, claims);
		}

    }
}
