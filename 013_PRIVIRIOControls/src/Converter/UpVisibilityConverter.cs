/*
 * Maps a bool to the string "upArrowVisible" when true or "upArrowInvisible" when false, and null
 * or any non-bool value gives DependencyProperty.UnsetValue; the price comparison is done by
 * whatever produces the bool, and ConvertBack only returns null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// 当期价大于前收盘的时候显示向上箭头
    /// </summary>
    public class UpVisibilityConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            if (value is bool)
            {
                if ((bool)value)
                    return "upArrowVisible";
                else
                    return "upArrowInvisible";
            }
            else
                return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
