/*
 * One-way bool converter that returns the string "sellArrowShow" for true and "sellArrowInvisible"
 * for false; null or non-bool input gives DependencyProperty.UnsetValue so the binding falls back,
 * and ConvertBack just returns null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace PRIVIRIO.Controls.Converter
{
    public class SellArrowConverter : IValueConverter
    {


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            if (value is bool)
            {
                if ((bool)value == false)
                    return "sellArrowInvisible";
                else
                    return "sellArrowShow";
            }
            else
                return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
