// Stand-in for the framework's trading-account model (COM.Model.TradeAccountModel): one account
// the user may trade with: its number, market, owner, kind and label as the listing and pick
// screens (004) read and set them, and its fund, shareholder and holder accounts.

namespace COM.Model
{
    public partial class TradeAccountModel
    {
        /// <summary>营业部号 (资金账号前缀, 此处为空)</summary>
        public string branch_no { get; set; } = "";

        /// <summary>资金账号</summary>
        public string capital_account { get; set; }

        public string AccountName { get; set; }

        /// <summary>The holder (trading account) the delivery view model (016) delivers for.</summary>
        public string StockHolderID { get; set; }

        /// <summary>交易账号</summary>
        public string TradeAccount { get; set; }

        public string MarketID { get; set; }
        public string UserID { get; set; }
        public string UserCode { get; set; }
        public string Prop { get; set; }
        public string SettlementAccount { get; set; }
        public string ShowAccount { get; set; }

        public string Title { get { return string.IsNullOrEmpty(ShowAccount) ? TradeAccount : ShowAccount; } }

        public string CurrencyCode { get; set; } = "CNY";

        /// <summary>券商代码</summary>
        public string CompanyCode { get; set; }

        /// <summary>客户号</summary>
        public string CustNo { get; set; }

        /// <summary>扩展账户 (资金账号)</summary>
        public string ExtensionAccount { get; set; }

        public TradeAccountType TradeAccountType { get; set; }

        /// <summary>资金账号</summary>
        public string FundAccount { get; set; }

        /// <summary>股东账号</summary>
        public string ShareholderAccount { get; set; }
    }
}
