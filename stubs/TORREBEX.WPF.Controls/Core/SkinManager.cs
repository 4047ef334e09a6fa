// Stand-in for the platform's skin manager (TORREBEX.WPF.Core.SkinManager). There are no skin
// resources here: it knows one skin, the default, and keeps the one chosen.
using System.Collections.Generic;

namespace TORREBEX.WPF.Core
{
    public static partial class SkinManager
    {
        public static List<string> Skins { get; } = new List<string>();

        public static string CurrentSkin { get; private set; }

        public static void LoadSkins()
        {
            if (Skins.Count == 0)
                Skins.Add("Default");
        }

        public static void ChangeSkinTheme(string skin)
        {
            CurrentSkin = skin;
        }
    }
}
