// Stand-in for the trading-client framework's T2 function-number settings (COM.XmlOperate):
// reads config\*T2FuncPara.xml beside the program (each part ships its own: 001 T2FuncPara.xml,
// 007 HangT2FuncPara.xml), <Func Name="QueryHold" No="..."/> a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace COM.XmlOperate
{
    public static partial class T2FuncPara
    {
        public const string FileName = "config\\T2FuncPara.xml";

        /// <summary>各部分的功能号文件</summary>
        public const string FilePattern = "*T2FuncPara.xml";

        private static Dictionary<string, int> funcs;

        private static int Get([CallerMemberName] string name = null)
        {
            if (funcs == null)
            {
                var dic = new Dictionary<string, int>();
                string dir = Path.GetDirectoryName(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName.Replace('\\', Path.DirectorySeparatorChar)));
                foreach (string path in Directory.GetFiles(dir, FilePattern))
                    foreach (var e in XDocument.Load(path).Root.Elements("Func"))
                        dic[(string)e.Attribute("Name")] = (int)e.Attribute("No");
                funcs = dic;
            }
            int no;
            return funcs.TryGetValue(name, out no) ? no : 0;
        }

        public static int QueryReceipt => Get();
        public static int QueryHold => Get();
        public static int QuerySellerHold => Get();
        public static int QueryAsset => Get();
        public static int QueryCancelOrder => Get();
        public static int QueryCancelApply => Get();
        public static int QueryDelivery => Get();
        public static int QueryConfirmAddition => Get();
        public static int QueryTodayOrder => Get();
        public static int QueryTodayDeal => Get();
        public static int QueryHistoryDeal => Get();
        public static int QueryStatement => Get();
        public static int MonthlyStatement => Get();
        public static int SubmitRation => Get();
        public static int QueryMatch => Get();
        public static int QueryLuck => Get();
        public static int SubmitDeliver => Get();
        public static int SubmitEntrust => Get();
        public static int SubmitEntrustFs => Get();
        public static int SubmitCancel => Get();
        public static int SubmitApplyCancel => Get();
        public static int GetMaxEntrust => Get();
        public static int QueryGoodInfo => Get();
        public static int QueryCanApply => Get();
        public static int SubmitApply => Get();
        public static int FinanceEvaluate => Get();
        public static int FinanceMatch => Get();
        public static int SaveFinanceOrder => Get();
        public static int QueryFinance => Get();
        public static int FinanceMatchCancel => Get();
        public static int QueryInfo => Get();
        public static int QueryWhreceiptToStockAmount => Get();
        public static int QueryGoodsAccount => Get();
        public static int QueryFundsDetail => Get();

        // 挂牌 (007)
        public static int QueryTransfer => Get();
        public static int SubmitTransfer => Get();
        public static int HangTrade => Get();
        public static int QueryHangList => Get();
        public static int SubmitDelivery => Get();
        public static int HangQueryDeliveryRecord => Get();
        public static int HangQueryDeliveryFee => Get();
        public static int HangQueryAllIntegral => Get();
        public static int HangQueryListCode => Get();
        public static int HangQueryIntegralRecord => Get();
        public static int HangQueryIntegralCode => Get();
        public static int HangQueryMarketingData => Get();
        public static int HangQueryReplacementRecord => Get();
        public static int HangQueryReplacementCode => Get();
        public static int HangQueryReplacemenAmount => Get();
        public static int ReplacementApply => Get();
        public static int QueryHoldType => Get();

        // the trade query pages (016)
        public static int QueryHistoryOrder => Get();

        /// <summary>Grid names of 016's history-deal summaries, and the dictionary of the buy/sell texts.</summary>
        public const string QueryHistoryDealGatherOp = "QueryHistoryDealGatherOp";
        public const string QueryHistoryDealGatherOpDate = "QueryHistoryDealGatherOpDate";
        public const string EntrustBsName = "EntrustBs";
    }
}
