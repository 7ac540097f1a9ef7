namespace ToolManagement.Models
{
    /// <summary>
    /// A reply can be a 2xx and still carry Success false with the server's Error text.
    /// </summary>
    public class MellavioServerResponse
    {
        public bool Success { get; set; }
        public string Error { get; set; }
    }
}
