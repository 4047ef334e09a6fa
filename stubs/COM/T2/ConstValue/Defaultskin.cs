// Stand-in for the framework's default skin colours (COM.T2.ConstValue.Defaultskin): the colours
// the converters fall back to when the theme gives none.
using System.Windows.Media;

namespace COM.T2.ConstValue
{
    public static partial class Defaultskin
    {
        public static class BtBackgroundSkin
        {
            public static readonly Color BtCheck = Color.FromRgb(0x3C, 0x78, 0xC8);
            public static readonly Color BtNoCheck = Color.FromRgb(0x2B, 0x2B, 0x2B);
        }

        public static class BackgroundSkin
        {
            public static readonly Color OneBuyColor = Color.FromRgb(0x4A, 0x1E, 0x1E);
        }
    }
}
