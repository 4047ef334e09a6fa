// Stand-in (stream I17): the trade account members 013's batch trade window reads: its title (the
// shown account, else the account) and currency.
namespace COM.Model
{
    public partial class TradeAccountModel
    {
        public string Title { get { return string.IsNullOrEmpty(ShowAccount) ? TradeAccount : ShowAccount; } }

        public string CurrencyCode { get; set; } = "CNY";
    }
}
