using System.Windows.Media;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// Shared brushes of the spot-sale views: red for a rise, gray for none, and the twenty
    /// StockColor brushes that SpotSellConvert hands out by rank, from pale to deep.
    /// </summary>
    public static class ColorConverter
    {
        public static readonly Brush RedBrush = Make(0xFF, 0x33, 0x33);
        public static readonly Brush Gray1Brush = Make(0xA0, 0xA0, 0xA0);
        /// <summary>Colour of a price above the previous close.</summary>
        public static readonly Brush Increased = RedBrush;

        public static readonly Brush StockColor2Brush = Rank(2);
        public static readonly Brush StockColor3Brush = Rank(3);
        public static readonly Brush StockColor4Brush = Rank(4);
        public static readonly Brush StockColor5Brush = Rank(5);
        public static readonly Brush StockColor6Brush = Rank(6);
        public static readonly Brush StockColor7Brush = Rank(7);
        public static readonly Brush StockColor8Brush = Rank(8);
        public static readonly Brush StockColor9Brush = Rank(9);
        public static readonly Brush StockColor10Brush = Rank(10);
        public static readonly Brush StockColor11Brush = Rank(11);
        public static readonly Brush StockColor12Brush = Rank(12);
        public static readonly Brush StockColor13Brush = Rank(13);
        public static readonly Brush StockColor14Brush = Rank(14);
        public static readonly Brush StockColor15Brush = Rank(15);
        public static readonly Brush StockColor16Brush = Rank(16);
        public static readonly Brush StockColor17Brush = Rank(17);
        public static readonly Brush StockColor18Brush = Rank(18);
        public static readonly Brush StockColor19Brush = Rank(19);
        public static readonly Brush StockColor20Brush = Rank(20);
        public static readonly Brush StockColor21Brush = Rank(21);

        /// <summary>Rank 2 is a pale orange, rank 21 a deep red.</summary>
        private static Brush Rank(int rank)
        {
            int step = rank - 2;
            return Make((byte)(0xFF - step * 4), (byte)(0xC0 - step * 9), (byte)(0x60 - step * 3));
        }

        private static Brush Make(byte r, byte g, byte b)
        {
            var brush = new SolidColorBrush(Color.FromRgb(r, g, b));
            brush.Freeze();
            return brush;
        }
    }
}
