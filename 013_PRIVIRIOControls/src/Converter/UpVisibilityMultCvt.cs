/*
 * Compares two bound prices, the previous close first and the current price second, and returns
 * one of three strings naming the arrow state.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// a>b(涨),显示大向上箭头 
    /// a<b(跌),显示大向下箭头 
    /// a=b(平),显示平
    /// 
    /// </summary>
    public class UpVisibilityMultCvt : IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are required, and an unresolved binding on either one yields
            // UnsetValue instead of a comparison.
            if (values.Length != 2)
                return DependencyProperty.UnsetValue;
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;
            // Both values must be boxed decimals, or the cast throws InvalidCastException; for
            // example, 10.5 then 10.8 gives "bigUpArrowVisible", and 10.8 then 10.5 gives
            // "bigDownArrowVisible".
            decimal PreClose = (decimal)values[0];
            decimal CurrPrice = (decimal)values[1];
            if (PreClose < CurrPrice)
                return "bigUpArrowVisible";
            else if (PreClose > CurrPrice)
                return "bigDownArrowVisible";
            else
                return "bigFlatVisible";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

        #region IMultiValueConverter 成员


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
