/*
 * Maps a bool to Visibility. True shows the element, and false collapses it so it takes no layout
 * space.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace PRIVIRIO.Controls.Converter
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// 转换
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws when the value is null or is not a bool.
            return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// 转换回来
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden counts as false, the same as Collapsed.
            if ((Visibility)value == Visibility.Visible)
                return true;
            else
                return false;
        }
    }
}
