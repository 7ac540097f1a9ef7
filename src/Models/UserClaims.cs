namespace ToolManagement.Models
{
    /// <summary>
    /// Who is signed in; every server call carries the token and the address numbers.
    /// </summary>
    public class UserClaims
    {
        public string Name { get; set; }
        public string MellavioToken { get; set; }
        public long AddressNumber { get; set; }
        public long ShipTo { get; set; }
        public bool IsAdmin { get; set; }
    }
}
