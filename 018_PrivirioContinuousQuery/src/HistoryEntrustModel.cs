/*
 * Holds one historical order record as a view model, with an Index slot alongside the order's
 * identity, timing and quantity fields. Only TradeAccount tells listeners when it is set; every
 * other property is a plain auto-property, so a bound view does not refresh on its own when one of
 * them changes.
 */
using System;
using TORREBEX.WPF.Core;
using DB.Database;
using Privirio.Continuous.T2;
using COM.XmlOperate;

using COM.Model;
using PRIVIRIO.Controls;

namespace Privirio.Continuous.Query
{
    class HistoryEntrustModel : ViewModelBase
    {

        public int Index { get; set; }


        public string MarketID { get; set; }//交易所代码

        private string _TradeAccount;
        public string TradeAccount
        {
            get { return _TradeAccount; }
            // The literal must match the property name exactly; if the property is renamed and
            // this string is not, bound views stop seeing account changes.
            set { _TradeAccount = value; NotifyPropertyChanged("TradeAccount"); }
        }//客户 (质)交易账号

        public decimal EntrustNo { get; set; } // 委托编号

        public string ProdCode { get; set; }//产品代码

        public string EntrustDirection { get; set; }//委托方向

        public string EntrustType { get; set; }//委托类型

        public decimal EntrustPrice { get; set; }//委托价格  

        public string EntrustStatus { get; set; }//委托状态

        public string EntrustDate { get; set; }//委托日期

        public string EntrustTime { get; set; }//委托时间

        public string BusinessDate { get; set; }//成交日期

        public string BusinessTime { get; set; }//成交时间

        public decimal EntrustAmount { get; set; }//委托数量

        public decimal BusinessAmount { get; set; }//成交数量    

    }
}
