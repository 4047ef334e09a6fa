/*
 * Maps an integer code, an "id_n" string or a decimal value onto foreground brushes held by
 * ColorConverter, using a graded series of StockColor brushes with RedBrush as the catch-all. The
 * three methods are independent static lookups with no shared state, and each returns a brush
 * taken from ColorConverter rather than a newly created one. The int and string versions are exact
 * lookups, while the decimal version assigns brushes by one-unit bands, so their ranges differ at
 * the top: values of 20 and above reach StockColor21Brush only through the decimal form or
 * "id_20".
 */
using System;
using System.Windows.Media;

namespace PRIVIRIO.Controls.Converter
{
    public class SpotSellConvert
    {
        /// <summary>
        /// 根据val值设置字体颜色
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static Brush Int2Foreground(int input)
        {
            // RedBrush remains the result only for codes outside 0 to 19, including negatives,
            // which reach the default branch.
            Brush c = ColorConverter.RedBrush;
            switch (input)
            {
                // Zero gets the grey brush, and each code n from 1 to 19 maps to
                // StockColor(n+1)Brush, so 1 gives StockColor2Brush and 19 gives
                // StockColor20Brush.
                case 0:
                    return ColorConverter.Gray1Brush;
                case 1:
                    return ColorConverter.StockColor2Brush;
                case 2:
                    return ColorConverter.StockColor3Brush;
                case 3:
                    return ColorConverter.StockColor4Brush;
                case 4:
                    return ColorConverter.StockColor5Brush;
                case 5:
                    return ColorConverter.StockColor6Brush;
                case 6:
                    return ColorConverter.StockColor7Brush;
                case 7:
                    return ColorConverter.StockColor8Brush;
                case 8:
                    return ColorConverter.StockColor9Brush;
                case 9:
                    return ColorConverter.StockColor10Brush;
                case 10:
                    return ColorConverter.StockColor11Brush;
                case 11:
                    return ColorConverter.StockColor12Brush;
                case 12:
                    return ColorConverter.StockColor13Brush;
                case 13:
                    return ColorConverter.StockColor14Brush;
                case 14:
                    return ColorConverter.StockColor15Brush;
                case 15:
                    return ColorConverter.StockColor16Brush;
                case 16:
                    return ColorConverter.StockColor17Brush;
                case 17:
                    return ColorConverter.StockColor18Brush;
                case 18:
                    return ColorConverter.StockColor19Brush;
                case 19:
                    return ColorConverter.StockColor20Brush;
                default:
                    break;
            }
            return c;
        }


        /// <summary>
        /// Matching is exact and case-sensitive: "id_n" for n from 1 to 20 gives
        /// StockColor(n+1)Brush, so "id_3" gives StockColor4Brush. There is no grey case, and any
        /// other text, including "id_0", "ID_1", a padded string or null, falls to RedBrush.
        /// </summary>
        public static Brush String2Foreground(string input)
        {
            switch (input)
            {
                case "id_1":
                    return ColorConverter.StockColor2Brush;
                case "id_2":
                    return ColorConverter.StockColor3Brush;
                case "id_3":
                    return ColorConverter.StockColor4Brush;
                case "id_4":
                    return ColorConverter.StockColor5Brush;
                case "id_5":
                    return ColorConverter.StockColor6Brush;
                case "id_6":
                    return ColorConverter.StockColor7Brush;
                case "id_7":
                    return ColorConverter.StockColor8Brush;
                case "id_8":
                    return ColorConverter.StockColor9Brush;
                case "id_9":
                    return ColorConverter.StockColor10Brush;
                case "id_10":
                    return ColorConverter.StockColor11Brush;
                case "id_11":
                    return ColorConverter.StockColor12Brush;
                case "id_12":
                    return ColorConverter.StockColor13Brush;
                case "id_13":
                    return ColorConverter.StockColor14Brush;
                case "id_14":
                    return ColorConverter.StockColor15Brush;
                case "id_15":
                    return ColorConverter.StockColor16Brush;
                case "id_16":
                    return ColorConverter.StockColor17Brush;
                case "id_17":
                    return ColorConverter.StockColor18Brush;
                case "id_18":
                    return ColorConverter.StockColor19Brush;
                case "id_19":
                    return ColorConverter.StockColor20Brush;
                case "id_20":
                    return ColorConverter.StockColor21Brush;
                default:
                    return ColorConverter.RedBrush;
            }
        }

        #region 根据val值设置字体颜色
        /// <summary>
        /// 根据数值设置字体颜色
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static Brush Int2Foreground(decimal input)
        {
            // Red stays the result only for negative input, since zero and every positive value
            // fall into one of the conditions below.
            Brush c = ColorConverter.RedBrush;
            // All the conditions are evaluated, but the bands are disjoint half-open intervals
            // (n-1, n], so at most one of them assigns c.
            if (input == 0.0m)
            {
                c = ColorConverter.Gray1Brush;
            }
            // A value lands in the band whose upper bound is the first whole number at or above
            // it: 0.5 and 1.0 give StockColor2Brush, 2.5 and 3.0 give StockColor4Brush, and 3.01
            // moves on to StockColor5Brush.
            if (input > 0.0m && input <= 1.0m)
            {
                c = ColorConverter.StockColor2Brush;
            }
            if (input > 1.0m && input <= 2.0m)
            {
                c = ColorConverter.StockColor3Brush;
            }
            if (input > 2.0m && input <= 3.0m)
            {
                c = ColorConverter.StockColor4Brush;
            }
            if (input > 3.0m && input <= 4.0m)
            {
                c = ColorConverter.StockColor5Brush;
            }
            if (input > 4.0m && input <= 5.0m)
            {
                c = ColorConverter.StockColor6Brush;
            }
            if (input > 5.0m && input <= 6.0m)
            {
                c = ColorConverter.StockColor7Brush;
            }
            if (input > 6.0m && input <= 7.0m)
            {
                c = ColorConverter.StockColor8Brush;
            }
            if (input > 7.0m && input <= 8.0m)
            {
                c = ColorConverter.StockColor9Brush;
            }
            if (input > 8.0m && input <= 9.0m)
            {
                c = ColorConverter.StockColor10Brush;
            }
            if (input > 9.0m && input <= 10.0m)
            {
                c = ColorConverter.StockColor11Brush;
            }
            if (input > 10.0m && input <= 11.0m)
            {
                c = ColorConverter.StockColor12Brush;
            }
            if (input > 11.0m && input <= 12.0m)
            {
                c = ColorConverter.StockColor13Brush;
            }
            if (input > 12.0m && input <= 13.0m)
            {
                c = ColorConverter.StockColor14Brush;
            }
            if (input > 13.0m && input <= 14.0m)
            {
                c = ColorConverter.StockColor15Brush;
            }
            if (input > 14.0m && input <= 15.0m)
            {
                c = ColorConverter.StockColor16Brush;
            }
            if (input > 15.0m && input <= 16.0m)
            {
                c = ColorConverter.StockColor17Brush;
            }
            if (input > 16.0m && input <= 17.0m)
            {
                c = ColorConverter.StockColor18Brush;
            }
            if (input > 17.0m && input <= 18.0m)
            {
                c = ColorConverter.StockColor19Brush;
            }
            if (input > 18.0m && input <= 19.0m)
            {
                c = ColorConverter.StockColor20Brush;
            }
            // Everything above 19, such as 19.5 or 500, shares StockColor21Brush, whereas the int
            // overload returns red for 20 and above.
            if (input > 19.0m)
            {
                c = ColorConverter.StockColor21Brush;
            }
            return c;
        }
        #endregion
    }
}
