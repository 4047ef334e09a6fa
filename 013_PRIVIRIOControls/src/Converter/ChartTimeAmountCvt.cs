/*
 * Passes both directions to AmountHelper: GetTimeAmount formats the bound value for display and
 * GetTimeDBLAmount converts it back. The converter holds no logic or state of its own.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using COM.T2.ConstValue;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// 行情行情—（买卖5档）深度图累计成交量转换器 
    /// </summary>
    public class ChartTimeAmountCvt : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AmountHelper.GetTimeAmount(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AmountHelper.GetTimeDBLAmount(value);
        }

        #endregion
    }
}
