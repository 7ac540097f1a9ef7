// Stand-in for the HUD plugin: the busy overlay is a flag that the phone prints when it changes.
using System;

namespace Plugin.Hud
{
    public class CrossHud
    {
        public static CrossHud Current { get; } = new CrossHud();

        public bool IsVisible { get; private set; }

        public void Show()
        {
            IsVisible = true;
            Console.WriteLine("Hud: shown");
        }

        public void Dismiss()
        {
            IsVisible = false;
            Console.WriteLine("Hud: hidden");
        }
    }
}
