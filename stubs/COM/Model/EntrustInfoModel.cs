// Stand-in for the trading-client framework's order model (COM.Model.EntrustInfoModel) and the
// order interface COM.Interface.ITradeEntrust that the continuous-trading parts (009, 018) use:
// the order panel fills the typed fields, the order view model sends Code/Price/Amount, and the
// cancel list maps today's orders onto it by column name (bf1 the order number, States …), the
// order amend window (018 frmModify) fills the order it reverses, and the entrust confirm (013)
// reads its trade method and extended content.
using COM.Model;
using System.Collections.Generic;

namespace COM.Model
{
    public partial class EntrustInfoModel
    {
        // 下单
        public string Code { get; set; }
        public decimal Price { get; set; }
        public decimal Amount { get; set; }
        public string EntrustPrice { get; set; }
        public string EntrustAmount { get; set; }
        public string BuyOrSell { get; set; }
        public string StockCode { get; set; }
        public string StockType { get; set; }
        public string StockName { get; set; }
        public string StockAccount { get; set; }
        public string StockAccountType { get; set; }
        public string StockAccountRemark { get; set; }
        public object StockAccountTag { get; set; }
        public string IsWebStock { get; set; }
        public string IsStockType { get; set; }
        public string IsAuthentication { get; set; }
        public string IsEntrustSuccessTipHide { get; set; }

        // 当日委托 (撤单列表)
        public string bf1 { get; set; }
        public string bf2 { get; set; }
        public string bf3 { get; set; }
        public string States { get; set; }
        public string Entst_Bs { get; set; }
        public string Entst_Amt { get; set; }
        public string Entst_Prc { get; set; }
        public string Entst_Id { get; set; }
        public string EDate7 { get; set; }
        public bool isNew { get; set; }
        public bool isDealed { get; set; }
        public int ComeFrom { get; set; }
        public string ComeFrom_S { get; set; }
        public string ClearingResult { get; set; }
        public int FailStatus { get; set; }
        public int SendStatus { get; set; }
        public string OldStatics { get; set; }
        public string BargainAmount { get; set; }
        public string Ex10 { get; set; }
        public string ReportResult { get; set; }
        public int ReportedPro { get; set; }

        // 改单 (018 frmModify): the order it reverses (CancelNo), goods, direction ("0" buy, "-1" sell)
        // and order properties.
        public string EntrustNo { get; set; }
        public string CancelNo { get; set; }
        public string ProductA_CODE { get; set; }
        public string TradeDirection { get; set; }
        public string SecurityType { get; set; }
        public string SecurityBankAccount { get; set; }
        public string EntrustProp { get; set; }
        public string EntrustWay { get; set; }

        /// <summary>Copies every property of the other order.</summary>
        public void CopyFrom(EntrustInfoModel other)
        {
            foreach (System.Reflection.PropertyInfo p in typeof(EntrustInfoModel).GetProperties())
                if (p.CanWrite)
                    p.SetValue(this, p.GetValue(other));
        }

        // 待确认的委托
        /// <summary>买卖 (PartType 的名称)</summary>
        public string TradeMethod { get; set; }
        public Dictionary<string, object> ExtendContent { get; set; } = new Dictionary<string, object>();
    }
}

namespace COM.Interface
{
    /// <summary>下单与撤单</summary>
    public interface ITradeEntrust
    {
    }
}
