/*
 * Picks one colon-separated segment of a bound value for WPF, chosen by the zero-based index given
 * as the converter parameter.
 */
using System.Windows.Data;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace ColonSegments
{
    internal class ColonSegmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null input or the same string instance as string.Empty gives empty text.
            if (value == null || value == (object)string.Empty)
                return string.Empty;
            else
            {
                var index = 0;
                // If the parameter text does not parse, index stays 0 and the first segment is
                // used.
                int.TryParse(parameter.ToString(), out index);
                var test = value.ToString();
                var sp = test.Split(':');
                var text = string.Empty;
                // For example, "12:34:56" with parameter "1" yields "34", and parameter "5" yields
                // an empty string.
                if (sp.Count() > index)
                {
                    text = sp[index];
                }
                return text;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way, so binding back to the source throws.
            throw new NotImplementedException();
        }
    }

}
