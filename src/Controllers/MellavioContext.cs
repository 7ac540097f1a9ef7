using ToolManagement.Models;

namespace ToolManagement.Controllers
{
    /// <summary>
    /// Holds who is signed in; null until a login succeeds and again after a logout.
    /// </summary>
    public class MellavioContext
    {
        public static MellavioContext Instance { get; } = new MellavioContext();

        public UserClaims UserClaims { get; set; }
    }
}
