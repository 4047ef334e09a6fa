/*
 * Holds one row of order and trade figures for a product as a view model, including traded balance
 * and average price. None of its properties raise change notifications, and Clone gives callers a
 * separate copy to alter.
 */
using System;
using TORREBEX.WPF.Core;
using DB.Database;

namespace Privirio.Continuous.Query
{
    class HistoryEntrustModelGroupByCode : ViewModelBase, ICloneable
    {
        public int Index { get; set; }

        public string TradeAccount { get; set; }//客户

        public string ProdCode { get; set; }//产品代码

        public string ProdName { get; set; }//产品名称

        public string EntrustDirection { get; set; }//委托方向

        public string EntrustType { get; set; }//委托类型

        public string EntrustStatus { get; set; }//委托状态

        public string BusinessDate { get; set; }//成交日期

        public decimal EntrustAmount { get; set; }//委托数量

        public decimal BusinessAmount { get; set; }//成交数量    

        public decimal BusinessPrice { get; set; }//成交价格

        public decimal BusinessBalance { get; set; }//成交金额  

        public decimal AvgBusinessPrice { get; set; }//成交均价


        public object Clone()
        {
            // MemberwiseClone makes a shallow copy; the fields declared here are value types and
            // immutable strings, so the copy shares no mutable state through them. Callers must
            // cast the returned object back to this type.
            return this.MemberwiseClone();
        }
    }
}
