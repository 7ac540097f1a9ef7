using System;
using System.Threading.Tasks;
using ToolManagement.DataAccess;
using ToolManagement.Models;

namespace ToolManagement.Controllers
{
    public class AuthenticationController
    {
        public static AuthenticationController Instance { get; } = new AuthenticationController();

        /// <summary>
        /// A Success false reply throws with the server's Error text; the claims are kept only on
        /// success.
        /// </summary>
        public async Task Login(string username, string password)
        {
            var response = await LoginDataAccess.Login(new LoginRequest { Username = username, Password = password });
            if (!response.Success)
                throw new Exception(response.Error);
            MellavioContext.Instance.UserClaims = response.UserClaims;
        }

        /// <summary>
        /// Forgets the user and empties the local database, pending transactions included.
        /// </summary>
        public async Task Logout()
        {
            MellavioContext.Instance.UserClaims = null;
            await DatabaseController.Instance.ClearDatabase();
        }
    }
}
