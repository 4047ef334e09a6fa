/*
 * Colors a signed number. Positive values get a red brush and negative values get a green brush,
 * both built in code on every call. Zero gets the application's TextForeground resource, and so
 * does null, which ToDecimal reads as 0.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;

namespace PRIVIRIO.Controls.Converter
{
    public class ConverForeground : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// 根据不同的类型设置@
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal newValue = System.Convert.ToDecimal(value);
            if (newValue > 0)
            {
                return new SolidColorBrush(Color.FromArgb(0xff, 0xc3, 0x40, 0x43));
            }
            else if (newValue < 0)
            {
                return new SolidColorBrush(Color.FromArgb(0xff, 0x2f, 0x9f, 0x47));
            }
            
            // FindResource throws when the key is not found.
            return Application.Current.FindResource("TextForeground");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the value back unchanged.
            return value;
        }

        #endregion
    }
}
