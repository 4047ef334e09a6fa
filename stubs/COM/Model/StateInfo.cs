// Stand-in for the framework's statement row (COM.Model.StateInfo), as the daily and monthly
// statement lists (015) fill it, and the fields 013's statement window (StatementWnd) fills and reads.
namespace COM.Model
{
    public partial class StateInfo
    {
        public string Id { get; set; }
        public string MarketId { get; set; }
        public string TransDate { get; set; }
        public string Month { get; set; }
        public string SettlementAccount { get; set; }
        public string FundAccount { get; set; }
        public string ClientName { get; set; }
        public string UserId { get; set; }
        public string Operator { get; set; }
        public string Content { get; set; }
        public string ConfirmTime { get; set; }
        public string IPAddress { get; set; }
        public string ConfirmUserId { get; set; }
        public string ConfirmUserAccount { get; set; }

        // The statement window's (013 StatementWnd) fields.
        public string TradeDate { get; set; }
        public string DisplayDate { get; set; }
        public string StatementContent { get; set; }
        public string StatementState { get; set; }
        public string StatementCode { get; set; }
        public string BarCode { get; set; }
    }
}
