/*
 * Picks a button background from a bool. True gets the skin's checked color and false gets the
 * unchecked color, both read from Defaultskin.BtBackgroundSkin. A new SolidColorBrush is built on
 * each call, and ConvertBack ignores its input and returns the unchecked brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using COM.T2.ConstValue;

namespace PRIVIRIO.Controls.Converter
{
    public class BtBackgroundConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// 设置按钮背景颜色
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values of other types skip this branch and get the unchecked brush below.
            if (value is bool)
            {
                if ((bool)value == true)
                    return new SolidColorBrush(Defaultskin.BtBackgroundSkin.BtCheck);
                else
                    return new SolidColorBrush(Defaultskin.BtBackgroundSkin.BtNoCheck);
            }
            return new SolidColorBrush(Defaultskin.BtBackgroundSkin.BtNoCheck);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush(Defaultskin.BtBackgroundSkin.BtNoCheck);
        }

        #endregion
    }
}
