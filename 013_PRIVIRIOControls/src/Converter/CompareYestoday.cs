/*
 * Colors a price against a reference passed as the converter parameter. A higher price gets the up
 * brush, a lower one gets the down brush, and an equal one gets null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using COM.T2.ConstValue;

namespace PRIVIRIO.Controls.Converter
{
    public class CompareYestoday : IValueConverter
    {
        //涨
        private static Brush brushLarger;
        //跌
        private static Brush brushLess;
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
 
            // Convert.ToDecimal reads null as 0, so a missing value or reference price is compared
            // as zero.
            decimal newValue=System.Convert.ToDecimal(value);
            decimal yestClose=System.Convert.ToDecimal(parameter);
            if (newValue > yestClose)
            {
                return brushLarger;
            }
            else if (newValue < yestClose)
            {
                return brushLess;
            }
            else
            {
                return null;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion

        /// <summary>
        /// Runs once, on first use of the type, so Application.Current and both resource keys must
        /// exist by then. Later changes to those resources are not picked up.
        /// </summary>
        static CompareYestoday()
        {
            brushLess = (Brush)System.Windows.Application.Current.Resources["TextDownColor"];
            brushLarger = (Brush)System.Windows.Application.Current.Resources["TextUpColor"];
        }
    }
}
