// Stand-in for the trading-client framework's order model (COM.Model.EntrustInfoModel) and the
// order interface COM.Interface.ITradeEntrust that the continuous-trading parts (009, 018) use:
// the order panel fills the typed fields, the order view model sends Code/Price/Amount, and the
// cancel list maps today's orders onto it by column name (bf1 the order number, States …).
using COM.Model;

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
    }
}

namespace COM.Interface
{
    /// <summary>下单与撤单</summary>
    public interface ITradeEntrust
    {
        bool DoEntrust(EntrustInfoModel entrustModel, bool isShowErrorDialog, out string resultStr);

        bool DoRevokeEntrust(EntrustInfoModel entrustModel, bool isShowErrorDialog);
    }
}
