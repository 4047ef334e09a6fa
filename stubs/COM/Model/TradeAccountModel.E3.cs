namespace COM.Model
{
    public partial class TradeAccountModel
    {
        /// <summary>交易账号</summary>
        public string TradeAccount { get; set; }
    }
}
