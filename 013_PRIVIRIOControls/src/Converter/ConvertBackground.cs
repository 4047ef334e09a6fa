/*
 * Chooses a buy or sell background from a flag: true looks up CllOneBuyColor, false looks up
 * CllOneSellColor, and null gives null. If the lookup yields null, a brush from
 * Defaultskin.BackgroundSkin.OneBuyColor is built for either side. Conversion back always gives
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using COM.T2.ConstValue;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// 行情 —  买卖五档深度图Feilds.cs背景图
    /// </summary>
    public class ConvertBackground : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // Convert.ToBoolean accepts bools and also strings such as "True" or "False".
            bool isBuy = System.Convert.ToBoolean(value);
            string tmpString = "CllOneBuyColor";

            if (isBuy)
            {
            }
            else
            {
                tmpString = "CllOneSellColor";
            }
            // FindResource throws when the key is missing, so the fallback below only covers a
            // resource whose value is null.
            object temp = Application.Current.FindResource(tmpString);
            if (temp != null)
            {
                return temp;
            }
            else
            {
                return new SolidColorBrush(Defaultskin.BackgroundSkin.OneBuyColor);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
