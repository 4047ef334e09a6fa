/*
 * Holds two WPF converters for stock quote display. ButtonVisibilityConverter maps a column's
 * display text back to its key through GlobalData.AllColumns and hides the button for a fixed set
 * of keys. ComparePreClose compares a bound price with the previous close of
 * HQForTradeHelper.Instance.CurStock and picks a colour resource name. It then passes that name,
 * with the second bound value and the converter parameter, to MarketHelper.ResultHelper for the
 * final result. Neither converter converts back.
 */
using COM.Model;
using PRIVIRIO.Controls.BizHelper;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// 股票行情按钮转换
    /// </summary>
    public class ButtonVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// 转换
        /// 将列名转换列名对应的KEY,该列为买卖档位的价格或量时,隐藏相关按钮
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The default is Visible, so a null value leaves the button shown.
            Visibility re = Visibility.Visible;
            if (value != null)
            {
                // Reverse lookup: the first entry whose Value equals the column text supplies the
                // Key, so if two entries share a display text, the first one wins.
                string strKey =    GlobalData.AllColumns.FirstOrDefault(q => q.Value == value.ToString()).Key;
                // Only level-5 buy and sell price and count, plus buy_cnt1, are hidden. Every
                // other key keeps the button visible.
                if (strKey == "sell_cnt5" || strKey == "sell_price5" || strKey == "buy_price5" || strKey == "buy_cnt5" ||  strKey == "buy_cnt1")
                {
                    // Hidden keeps the button's layout space, unlike Collapsed, so the row does
                    // not shift.
                    re = Visibility.Hidden;
                }
                else
                {
                    re = Visibility.Visible;
                }
            }
            return re;
        }

        /// <summary>
        /// 回退
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// 股票昨收比较
    /// </summary>
    public class ComparePreClose : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="values">非零同值左右箭头</param>
        /// <param name="targetType">all</param>
        /// <param name="parameter">方向</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a new light grey brush (200,200,200) rather than a theme resource when there
            // are fewer than two values, either value is unset, or no current stock is selected.
            if (values == null || values.Length < 2 || values[0] == System.Windows.DependencyProperty.UnsetValue || values[1] == System.Windows.DependencyProperty.UnsetValue || HQForTradeHelper.Instance.CurStock == null)
            {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200));
            }

            string res;
            decimal preClose;
            decimal price;
            try
            {
                // The previous close comes from the current stock, not from the bindings. Only
                // values[0] supplies the price.
                preClose = HQForTradeHelper.Instance.CurStock.PreclosePrice;
                price = System.Convert.ToDecimal(values[0]);
            }
            catch
            {
                // If the conversion fails, for example because values[0] is not numeric, the
                // theme's ParticularMediumColor brush is returned directly without calling
                // ResultHelper.
                return (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["ParticularMediumColor"];
            }
            // With a previous close of 10.00, a price of 10.50 gives FontPlusColor, 9.80 gives
            // FontMinusColor, and 10.00 gives ParticularMediumColor. A price of 0 is treated as no
            // price and gets the medium colour.
            if (price == 0) res = "ParticularMediumColor";
            else if (price > preClose) res = "FontPlusColor";
            else if (price < preClose) res = "FontMinusColor";
            else res = "ParticularMediumColor";
            // 判断方向
            return MarketHelper.ResultHelper(values[1], parameter, res);
        }

        /// <summary>
        /// 回退
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
