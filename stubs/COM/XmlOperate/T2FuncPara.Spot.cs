// T2FuncPara members the trade query pages (016) read.
namespace COM.XmlOperate
{
    public static partial class T2FuncPara
    {
        public static int QueryHistoryOrder => Get();

        /// <summary>Grid names of 016's history-deal summaries, and the dictionary of the buy/sell texts.</summary>
        public const string QueryHistoryDealGatherOp = "QueryHistoryDealGatherOp";
        public const string QueryHistoryDealGatherOpDate = "QueryHistoryDealGatherOpDate";
        public const string EntrustBsName = "EntrustBs";
    }
}
