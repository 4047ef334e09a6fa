/*
 * Gives a bound value only the text after its first colon, so it works one way; converting back is
 * not supported.
 */
namespace PRIVIRIO.Controls.Converter
{
    using System;
    using System.Windows.Data;

    internal class ColonSuffixConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Index 1 of the split is taken: "Price:12.5" gives "12.5" and "a:b:c" gives "b". Text
            // without a colon throws.
            return value.ToString().Split(new char[]
            {
                ':'
            })[1];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
