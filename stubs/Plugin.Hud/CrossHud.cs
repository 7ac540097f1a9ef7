// Stand-in for the HUD plugin: the phone prints when the busy overlay shows and hides.
using System;

namespace Plugin.Hud
{
    public class CrossHud
    {
        public static CrossHud Current { get; } = new CrossHud();

        public void Show()
        {
            Console.WriteLine("Hud: shown");
        }

        public void Dismiss()
        {
            Console.WriteLine("Hud: hidden");
        }
    }
}
