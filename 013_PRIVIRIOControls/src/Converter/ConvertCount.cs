/*
 * Replaces a zero number with the converter parameter's text. Every other value passes through
 * unchanged, and null stays null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using COM.T2.ConstValue;

namespace PRIVIRIO.Controls.Converter
{
    public class ConvertCount : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            decimal tmpValue = System.Convert.ToDecimal(value);
            // A value of 0.00 also counts as zero, since decimal comparison ignores scale. A null
            // parameter becomes an empty string.
            if (tmpValue == 0)
            {
                return System.Convert.ToString(parameter);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
