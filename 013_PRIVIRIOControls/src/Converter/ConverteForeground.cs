/*
 * Returns the text of a money color resource for a signed amount: zero, positive amounts and null
 * map to MoneyRed, and negative amounts map to MoneyGreen. The resource is turned into a string,
 * so the binding receives its string form rather than the resource object.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using COM.T2.ConstValue;

namespace PRIVIRIO.Controls.Converter
{
    public class ConverteForeground : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return System.Convert.ToString(Application.Current.FindResource("MoneyRed"));
            }
            decimal newValue = System.Convert.ToDecimal(value);
            if (newValue >= 0)
            {
                return System.Convert.ToString(Application.Current.FindResource("MoneyRed"));
            }
            else
            {
                // FindResource throws when either key is missing from the application's resources.
                return System.Convert.ToString(Application.Current.FindResource("MoneyGreen")); 
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back returns the value unchanged.
            return value;
        }

        #endregion
    }
}
