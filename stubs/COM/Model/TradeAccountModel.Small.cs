namespace COM.Model
{
    public partial class TradeAccountModel
    {
        /// <summary>资金账号</summary>
        public string FundAccount { get; set; }

        /// <summary>股东账号</summary>
        public string ShareholderAccount { get; set; }
    }
}
