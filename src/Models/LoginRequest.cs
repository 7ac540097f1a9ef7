/*
 * The credentials sent to log in, and the reply whose claims are kept only when Success is true.
 */
namespace ToolManagement.Models
{
    public class LoginRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class LoginResponse : MellavioServerResponse
    {
        public UserClaims UserClaims { get; set; }
    }
}
