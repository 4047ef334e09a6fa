/*
 * Static helpers for an order-entry screen: joining strings, reading digit keys, showing or hiding
 * a control, choosing a decimal display format and picking a default order price. GetPrice
 * dispatches on the entry side to GetBuyPrice or GetSellPrice, which read fixed indexes of a
 * five-entry EntrustInfo list. When those entries are missing or too low, they fall back to the
 * largest of the caller's default prices through FindMax. GetDecimalFormat builds on
 * GetDecimalCount.
 */
namespace PRIVIRIO.Controls.BizHelper
{
    using COM.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using PRIVIRIO.Controls.CONST;

    public abstract class PriceHelper
    {
        /// <summary>
        /// Aggregate with no seed joins the parts in order, so ("a", "b", "c") gives "abc"; with no
        /// arguments Aggregate throws InvalidOperationException.
        /// </summary>
        public static string LinkString(params string[] str)
        {
            return str.Aggregate<string>(delegate (string src, string temp) {
                return src + temp;
            });
        }

        public static bool IsNumberKey(Key inputKey)
        {
            // Decimal and OemPeriod count as number keys here, although GetNumber returns -1 for
            // them.
            return ((((inputKey >= Key.D0) && (inputKey <= Key.D9)) || ((inputKey >= Key.NumPad0) && (inputKey <= Key.NumPad9))) || ((inputKey == Key.Decimal) || (inputKey == Key.OemPeriod)));
        }

        /// <summary>
        /// Digit of a number key (top row or keypad), or -1 for any other key.
        /// </summary>
        public static int GetNumber(Key inputKey)
        {
            if (inputKey >= Key.D0 && inputKey <= Key.D9)
                return inputKey - Key.D0;
            if (inputKey >= Key.NumPad0 && inputKey <= Key.NumPad9)
                return inputKey - Key.NumPad0;
            return -1;
        }

        public static void ShowHide(UserControl uc, bool show)
        {
            if (show)
            {
                if (uc.Visibility != Visibility.Visible)
                {
                    uc.Visibility = Visibility.Visible;
                }
            }
            else if (uc.Visibility != Visibility.Hidden)
            {
                uc.Visibility = Visibility.Hidden;
			}
        }
		
		


        /// <summary>
        /// 查找列表中的最大值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static T FindMax<T>(IList<T> lst) where T : IComparable
        {
            // An empty list yields default(T), for example 0 for decimal; callers in this class
            // check the count first.
            if (lst.Count == 0)
            {
                return default(T);
            }
            T currentMax = lst[0];
            foreach (T item in lst)
            {
                // A later item replaces the current maximum only when strictly greater, so among
                // equal values the first is kept; for (3, 7, 5) the result is 7.
                if (Comparer<T>.Default.Compare(item, currentMax) > 0)
                {
                    currentMax = item;
                }
            }
            return currentMax;
        }
		
		public static string GetDecimalFormat(decimal arg)
		{
			// The format shows one more decimal place than the value needs, capped at three: 2
			// gives F1, 1.5 gives F2, and 0.25 or 0.125 give F3.
			int count = GetDecimalCount(arg);
			if(count<1)
			{
				return "F1";
			}
			else if(count<2)
			{
				return "F2";
			}
			else
			{
				return "F3";
			}
		}
		
		public static int GetDecimalCount(decimal arg)
		{
			// The digits after the decimal point are counted without trailing zeros, so 0.010
			// counts 2 and a whole number 0.
			string str = arg.ToString();
			int index = str.IndexOf(".");
			if(index <0)
			{
				return 0;
			}
			else
			{
				str = str.Substring(index+1);
			}
			if(str.TrimEnd('0').Length>0)
			{
				return str.TrimEnd('0').Length;
			}
			return 0;
		}
        /// <summary>
        /// 算取价格 
        /// </summary>
        /// <param name="fivePrice"></param>
        /// <param name="type"></param>
        /// <param name="defaultPrice"></param>
        /// <returns></returns>
        public static decimal GetPrice(IList<EntrustInfo> fivePrice, EntrustType type, params decimal[] defaultPrice)
		{
            // Any type other than Buy, including unexpected values, takes the sell path.
            if (type == EntrustType.Buy)
            {
                return GetBuyPrice(fivePrice, defaultPrice);
            }
            return GetSellPrice(fivePrice, defaultPrice);
		}

        /// <summary>
        /// 买价取第二档价格（五档行情）/最新价/昨收价
        /// </summary>
        /// <param name="fivePrice">买五档</param>
        /// <param name="defaultPrice">默认价格</param>
        /// <returns></returns>
        private static decimal GetBuyPrice(IList<EntrustInfo> fivePrice, params decimal[] defaultPrice)
        {
            // Only lists of five or more entries are read at indexes 3 and 4; anything shorter, or
            // null, falls back to the largest default price, or 0 when no defaults are given.
            if (fivePrice != null && fivePrice.Count > 4)
            {
                //五档行情只有一档数据时使用最新价和昨收价进行处理
                if (fivePrice[3].EntrustPrice < 0.1M && fivePrice[4].EntrustPrice < 0.1M)
                {
                    return 0M;
                }
                else
                {
                    // With index 3 empty but index 4 priced, defaults (10.5, 10.3) give 10.5; with
                    // index 3 at 10.2, the result is 10.2.
                    if (fivePrice[3].EntrustPrice < 0.1M)
                    {
                        if (defaultPrice != null && defaultPrice.Count() > 0) return PriceHelper.FindMax(defaultPrice);
                        else return 0M;
                    }
                    else
                    {
                        return fivePrice[3].EntrustPrice;
                    }

                }
            }
            else
            {
                if (defaultPrice != null && defaultPrice.Count() > 0) return PriceHelper.FindMax(defaultPrice);
                else return 0M;
            }
        }

        /// <summary>
        /// 卖价取第四档价格（五档行情）/最新价/昨收价
        /// </summary>
        /// <param name="fivePrice">卖五档</param>
        /// <param name="defaultPrice">默认价格</param>
        /// <returns></returns>
        private static decimal GetSellPrice(IList<EntrustInfo> fivePrice, params decimal[] defaultPrice)
        {
            // The book levels are used when all five entries are given. Fewer fall back to the
            // largest default price, or to 0.
            if (fivePrice != null && fivePrice.Count > 4)
            {
                //五档行情只有一档数据时使用最新价和昨收价进行处理
                if (fivePrice[1].EntrustPrice < 0.1M && fivePrice[2].EntrustPrice < 0.1M)
                {
                    return 0M;
                }
                else
                {
                    // With index 1 below 0.1 and index 2 priced, defaults (8.1, 8.4) give 8.4;
                    // with index 1 at 8.0, the result is 8.0.
                    if (fivePrice[1].EntrustPrice < 0.1M)
                    {
                        if (defaultPrice != null && defaultPrice.Count() > 0) return PriceHelper.FindMax(defaultPrice);
                        else return 0M;
                    }
                    else
                    {
                        return fivePrice[1].EntrustPrice;
                    }

                }
            }
            else
            {
                if (defaultPrice != null && defaultPrice.Count() > 0) return PriceHelper.FindMax(defaultPrice);
                else return 0M;
            }
        }

		
	}
}
