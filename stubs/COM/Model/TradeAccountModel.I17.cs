// Stand-in (stream I17): the trade account members 013's batch trade window reads: its title (the
// shown account, else the account) and currency; the entrust confirm's company code, customer number,
// extension account and account type.
namespace COM.Model
{
    public partial class TradeAccountModel
    {
        public string Title { get { return string.IsNullOrEmpty(ShowAccount) ? TradeAccount : ShowAccount; } }

        public string CurrencyCode { get; set; } = "CNY";
    }
}

namespace COM.Model
{
    public partial class TradeAccountModel
    {
        /// <summary>券商代码</summary>
        public string CompanyCode { get; set; }

        /// <summary>客户号</summary>
        public string CustNo { get; set; }

        /// <summary>扩展账户 (资金账号)</summary>
        public string ExtensionAccount { get; set; }

        public TradeAccountType TradeAccountType { get; set; }
    }
}
