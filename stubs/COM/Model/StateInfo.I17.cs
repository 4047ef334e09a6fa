// Stand-in (stream I17): the fields of the statement row (COM.Model.StateInfo) that 013's
// statement window (StatementWnd) fills and reads.
namespace COM.Model
{
    public partial class StateInfo
    {
        public string TradeDate { get; set; }
        public string DisplayDate { get; set; }
        public string StatementContent { get; set; }
        public string StatementState { get; set; }
        public string StatementCode { get; set; }
        public string BarCode { get; set; }
    }
}
