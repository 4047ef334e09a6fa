// Stand-in for the framework's trade constants (COM.XmlOperate.TradeDefine) the query pages use:
// the buy/sell codes the trading server takes, and display-setting keys of the order lists.
namespace COM.XmlOperate
{
    public static partial class TradeDefine
    {
        public const string ESTORE_BUY = "1";
        public const string ESTORE_SELL = "2";
        public const string FEN_ORDERLIST = "FEN_ORDERLIST";
        public const string FEN_GATHERCODEOP = "FEN_GATHERCODEOP";
        public const string FEN_GATHEROPDATE = "FEN_GATHEROPDATE";
    }

    /// <summary>Display-setting sections of the trade pages.</summary>
    public static partial class TradeSet
    {
        public const string Galriro_Tradeset = "Galriro_Tradeset";
    }

    /// <summary>Grid (layout) names of the order query lists.</summary>
    public static partial class T2Language
    {
        public const string QueryBuyAndSell = "QueryBuyAndSell";
        public const string GatherCodeOp = "GatherCodeOp";
        public const string GatherOpDate = "GatherOpDate";
    }

    /// <summary>Field names of the order query answer (the trading server answers under them).</summary>
    public static partial class T2FieldName
    {
        public const string ResultFieldID = "ResultFieldID";
        public const string InstrumentID = "InstrumentID";
        public const string Instruments = "Instruments";
        public const string ESTOREDATE = "ESTOREDATE";
        public const string ESTORETIME = "ESTORETIME";
        public const string LOCALTIME = "LOCALTIME";
        public const string ESTOREPRICE = "ESTOREPRICE";
        public const string BSType = "BSType";
        public const string ESTORESTATUS = "ESTORESTATUS";
        public const string ESTORETOTALQUANTITY = "ESTORETOTALQUANTITY";
        public const string ORDERQUANTITY = "ORDERQUANTITY";
        public const string CANCELQUANTITY = "CANCELQUANTITY";
        public const string ACCOUNTID = "ACCOUNTID";
        public const string MarketID = "MarketID";
    }
}
