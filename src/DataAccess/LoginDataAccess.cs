/*
 * Posts login credentials to a fixed auth query on the server URL through PostAnonymous, so no
 * Token header, AddressNumber or ShipTo is sent.
 */
using System.Threading.Tasks;
using ToolManagement.Models;

namespace ToolManagement.DataAccess
{
	public class LoginDataAccess : BaseDataAccess
    {
		public static async Task<LoginResponse> Login(LoginRequest model)
		{
			var serverUrl = C.MellavioServerUrl;
			var loginUrl = serverUrl + "appname=IFSAuth&prgname=HTTP&arguments=-AUAuth%23v2";
			var result = await PostAnonymous<LoginResponse>(loginUrl, model);
			return result;
		}
    }
}
