/*
 * Inverts visibility into a flag: Visible gives false, while Hidden and Collapsed both give true,
 * so the result is true whenever the bound element is not shown. Non-Visibility input returns
 * UnsetValue, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// visibility转换成IsEnabled 
    /// </summary>
    public class Visibility2Not : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility)
            {
                Visibility p = (Visibility)value;
                if (p == Visibility.Visible)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
           
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
