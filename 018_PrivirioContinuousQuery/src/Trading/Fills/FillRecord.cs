/*
 * Holds one fill row for a trade account: entrust number, product code and name, direction and
 * type, business date and time as strings, and business amount, price and fare as decimals.
 */
using System;
using TORREBEX.WPF.Core;

#region 绑定用户信息
namespace Trading.Fills
{
    internal class FillRecord : ViewModelBase
    {
        /// <summary>
        /// As in the entrust row, Index alone goes through the base class value store; the
        /// remaining members are plain auto-properties.
        /// </summary>
        public int Index { get { return GetValue<int>(() => Index); } set { SetValue<int>(() => Index, value); } }
        public string MarketID { get; set; }
        public string TradeAccount { get; set; }
        public decimal EntrustNo { get; set; }
        public string ProdCode { get; set; }
        public string ProdName { get; set; }
        public string BusinessDate { get; set; }
        public string BusinessTime { get; set; }
        public string EntrustDirection { get; set; }
        public string EntrustType { get; set; }
        public decimal BusinessAmount { get; set; }
        public decimal BusinessPrice { get; set; }
        public decimal BusinessFare { get; set; }
    }
  
}
#endregion
