/*
 * Provides two display converters for numbers. ConvertHold picks a brush by the sign of a value.
 * ConvertFormatLite turns the first bound value into a two-decimal string, or "-" when it is
 * absent or zero.
 */
namespace PRIVIRIO.Controls.Converter
{
    using System;
    using System.Windows.Data;
    using System.Windows.Media;

    public class Convert2Foregrond
    {
        public static Brush ConvertHold(object key)
        {
            // Non-numeric input makes Convert.ToDecimal throw. A null key converts to 0 and gives
            // Black; for example, 1.5 gives Red and -2 gives Blue.
            decimal value = Convert.ToDecimal(key);
            if (value > 0.0M)
            {
                return Brushes.Red;
            }
            if (value < 0.0M)
            {
                return Brushes.Blue;
            }
            return Brushes.Black;
        }
    }

    public class ConvertFormatLite : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var message = string.Empty;
            if (values[0] == null || values[0] == System.Windows.DependencyProperty.UnsetValue) return "-";

            decimal h;
            h = new decimal();
            // A value that fails to convert leaves h at zero, so it is shown as "-" just like a
            // real zero.
            try
            {
                h = System.Convert.ToDecimal(values[0]);
            }
            catch
            {
            }

            if (h == 0.0m)
            {
                return "-";
            }

            // The binding must supply at least two values. Every remaining path formats h the same
            // way with the current culture; for example, 3.456 becomes "3.46".
            if (values[1] == null)
            {
                return string.Format("{0:f2}", h);
            }

            decimal value;
            value = default(decimal);
            try
            {
                value = System.Convert.ToDecimal(values[1]);
            }
            catch
            {
                value = 0M;
            }

            if (value > 0.0M)
            {
                return string.Format("{0:f2}", h);
            }

            if (value < 0.0M)
            {
                return string.Format("{0:f2}", h);
            }

            return string.Format("{0:f2}", h);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
