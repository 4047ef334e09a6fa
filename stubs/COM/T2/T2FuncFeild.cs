// Stand-in for the framework's T2 field names of the order answer (COM.T2.T2FuncFeild), as the
// today's-order page (016) reads them; the trading stand-in answers under these names.
namespace COM.T2
{
    public static partial class T2FuncFeild
    {
        public const string FundAccount = "FundAccount";
        public const string TradeAccount = "TradeAccount";
        public const string EWTH = "EWTH";
        public const string EWBH = "EWBH";
        public const string EWTIME = "EWTIME";
        public const string ZT = "ZT";
        public const string GPDM = "GPDM";
        public const string GPMC = "GPMC";
        public const string GDDM = "GDDM";
        public const string CDSL = "CDSL";
        public const string EWJG = "EWJG";
        public const string EWSL = "EWSL";
        public const string CJSL = "CJSL";
        public const string Ewxx = "Ewxx";
        public const string EWFS = "EWFS";
        public const string Dj = "Dj";
        public const string WithdrawTime = "WithdrawTime";
        public const string BS = "BS";
    }
}
