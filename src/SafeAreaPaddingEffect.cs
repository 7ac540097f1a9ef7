using Xamarin.Forms;

namespace ToolManagement
{
    /// <summary>
    /// Pads the header clear of the status bar on platforms that register this effect; elsewhere
    /// it does nothing.
    /// </summary>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect() : base("ToolManagement.SafeAreaPaddingEffect")
        {
        }
    }
}
