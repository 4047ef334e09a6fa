// Stand-in for the other quote SDK that the analysis K-line view model (014) calls
// (COM.AutoServer: H5SdkService by gateway address, its K-line and push requests, the quotation
// list paging, LocalData paths and cache): over the market-data client (010) and so the
// market-data stand-in. A push request (initDataUrl, the watchlist's addUrl/deleteUrl) is handed
// back to its handler on a worker thread, which does the work.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using Alnonex.Service.H5Sdk;
using DB.Database;

namespace COM.AutoServer
{
    /// <summary>Answer handler of a push request: the command sent.</summary>
    public delegate void PushReqHandler(string command);

    /// <summary>The quote login: the gateway the client talks to.</summary>
    public class H5LoginInfo
    {
        public string GwIP { get; set; }
    }

    public class H5SdkService
    {
        private static readonly Dictionary<string, H5SdkService> instances = new Dictionary<string, H5SdkService>();

        /// <summary>The login of the market-data client (010); null until it is connected.</summary>
        public static H5LoginInfo LoginInfo
        {
            get { return QuoteService.connectStatic ? new H5LoginInfo { GwIP = QuoteService.connectSession?.Ip ?? "" } : null; }
        }

        public static H5SdkService GetInstance(string ip)
        {
            lock (instances)
            {
                if (!instances.ContainsKey(ip))
                    instances[ip] = new H5SdkService();
                return instances[ip];
            }
        }

        public HqService Hq { get; } = new HqService();
        public HqService Level2 { get { return Hq; } }

        public bool IsConnect()
        {
            return QuoteService.connectStatic;
        }
    }

    public class HqService
    {
        public ReqService Req { get; } = new ReqService();

        /// <summary>Number of products of the list (its market's products).</summary>
        public string H5_GetCount(string groupType, string bourseCode, string productionType)
        {
            return QuotationList(bourseCode).Count.ToString();
        }

        /// <summary>A page of the list (rows begin … end) into ReadRealTime; signals ListViewModel.</summary>
        public void H5_GetDataStream(string groupType, string productionType, string bourseCode, string sortGroupItem, string sortType,
            string beginpos, string endpos, List<string> codeList, List<string> initList, object callback)
        {
            H5_GetDataStream(groupType, productionType, bourseCode, sortGroupItem, sortType, beginpos, endpos, callback, codeList, initList, false);
        }

        public void H5_GetDataStream(string groupType, string productionType, string bourseCode, string sortGroupItem, string sortType,
            string beginpos, string endpos, object callback, List<string> codeList, List<string> initList, bool isLevel2)
        {
            int begin = int.Parse(beginpos), end = int.Parse(endpos);
            ReadRealTime.Rows = QuotationList(bourseCode).Skip(begin).Take(Math.Max(0, end - begin)).Select(s =>
                string.Join(",", s.ProdCode, s.ProdName, s.LastPx, s.PxChange, s.PxChangeRate, s.BusinessAmount)).ToList();
            ListViewModel.Model_All_DataRequest.Set();
        }

        private static List<COM.Model.Stock> QuotationList(string bourseCode)
        {
            return (Database.AllStockList ?? new List<COM.Model.Stock>())
                .Where(s => string.IsNullOrEmpty(bourseCode) || s.StockMarket == bourseCode).ToList();
        }
    }

    public class ReqService
    {
        public KLineReq KLine { get; } = new KLineReq();
        public RealTimeReq RealTime { get; } = new RealTimeReq();
    }

    public class KLineReq
    {
        /// <summary>Bars asked of a K-line up to now.</summary>
        public const int KLineCount = 1000;

        /// <summary>The product's K-line of the period up to now; kept as the period's reload.</summary>
        public KLine GetKLineTillNow(Peroid peroid, string prodCode, string hqTypeCode)
        {
            int marketNo;
            H5CommonData.MicMarketNoDic.TryGetValue(H5CommonData.FormatMicString(hqTypeCode ?? ""), out marketNo);
            KLine kline = H5ServiceCaller.GetKline(marketNo, prodCode, peroid, Kmode.direct, KLineCount, SearchDirection.BACK);
            if (kline != null && kline.kList != null)
                lock (LocalData.Reloads)
                    LocalData.Reloads[peroid] = kline;
            return kline;
        }
    }

    public class RealTimeReq
    {
        public void SendPushRequest(PushReqHandler handler, string command)
        {
            if (handler != null)
                ThreadPool.QueueUserWorkItem(_ => handler(command));
        }
    }

    /// <summary>Local files and caches of the quote client.</summary>
    public static class LocalData
    {
        public static string server_path_hq { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hq"); } }
        public static string Client_HqRealtimeReq { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hq", "realtime_"); } }
        public static string Client_HqRealtimeReq_local { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hq", "realtime_local_"); } }
        public static string AppExportExcel { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "export"); } }
        public static string Client_KlineDataReq { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hq", "kline.csv"); } }

        internal static readonly Dictionary<Peroid, KLine> Reloads = new Dictionary<Peroid, KLine>();

        /// <summary>The K-line of the period loaded last (offline reload); null when none.</summary>
        public static KLine GetKLineReload(Peroid peroid)
        {
            KLine k;
            lock (Reloads)
                return Reloads.TryGetValue(peroid, out k) ? k : null;
        }

        /// <summary>The arguments of a command "name?a=1&amp;b=2".</summary>
        public static Dictionary<string, string> ParseArgs(string command)
        {
            int q = command.IndexOf('?');
            return (q < 0 ? "" : command.Substring(q + 1)).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        }
    }

    /// <summary>The quotation list's request (group, market, sort, codes).</summary>
    public class QuoteListModel
    {
        public string GroupType { get; set; }
        public string ProductionType { get; set; }
        public string G_BourseCode { get; set; }
        public string SortGroupItem { get; set; }
        public string SortType { get; set; }
        public List<string> CodeList { get; set; }
        public List<string> InitList { get; set; }
    }

    public enum QuotationListType { Stock, Index }

    public static class ListViewModel
    {
        /// <summary>Set when a page of the quotation list has arrived.</summary>
        public static readonly AutoResetEvent Model_All_DataRequest = new AutoResetEvent(false);
    }

    /// <summary>The rows of the quotation list's last page.</summary>
    public static class ReadRealTime
    {
        public static List<string> Rows { get; set; } = new List<string>();

        public static List<string> ReadAndRemoveHeadII()
        {
            return new List<string> { "代码", "名称", "最新价", "涨跌", "涨跌幅", "总手" };
        }

        public static void ReadAndRow()
        {
            Rows = new List<string>();
        }
    }

    /// <summary>The quotation window: its list mode (1: single list).</summary>
    public class Hsview_Mian
    {
        private static readonly Hsview_Mian instance = new Hsview_Mian();

        public static Hsview_Mian GetInstance() { return instance; }

        public ListMode cb_ChangeAllReq { get; } = new ListMode { SelectedIndex = 1 };

        public class ListMode
        {
            public int SelectedIndex { get; set; }
        }
    }

    /// <summary>Export to comma-separated files (the quotation list's under LocalData.AppExportExcel).</summary>
    public static class ExportExcel
    {
        public static void exportExcel_II(string path, bool append, string text)
        {
            string file = Path.Combine(LocalData.AppExportExcel, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (append)
                File.AppendAllText(file, text, Encoding.UTF8);
            else
                File.WriteAllText(file, text, Encoding.UTF8);
        }

        public static void ExportExcelKLine(DataTable table, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new COM.Common.ExcelHelper(path).DatatableToExcel(table);
        }
    }
}
