/*
 * Holds one entrust row for display: market, trade account, entrust number, product, direction,
 * type, price and status, plus entrust and business dates and times kept as strings and two
 * decimal amounts.
 */
using System;
using TORREBEX.WPF.Core;

#region 绑定用户信息
namespace Trading.Entrusts
{
    internal class EntrustRecord : ViewModelBase
    {
        /// <summary>
        /// Only Index is read and written through the base class GetValue/SetValue, keyed by a
        /// property expression; every other member is a plain auto-property that bypasses that
        /// store.
        /// </summary>
        public int Index { get { return GetValue<int>(() => Index); } set { SetValue<int>(() => Index, value); } }
        public string MarketID { get; set; }
        public string TradeAccount { get; set; }
        public decimal EntrustNo { get; set; }
        public string ProdCode { get; set; }
        public string EntrustDirection { get; set; }
        public string EntrustType { get; set; }
        public decimal EntrustPrice { get; set; }
        public string EntrustStatus { get; set; }
        public string EntrustDate { get; set; }
        public string EntrustTime { get; set; }
        public string BusinessDate { get; set; }
        public string BusinessTime { get; set; }
        public decimal EntrustAmount { get; set; }
        public decimal BusinessAmount { get; set; }
    }
  
}
#endregion
