/*
 * Supplies the data side of the K-line view model. A lazily created AnalyseApp routes push answers
 * to OnPushAnswer, which parses the requested stock and period and loads the bars on a worker
 * task. ChangeKLineControl then switches the period, raises change notification and fires
 * initialComplete. Helper types carry the app context, main view state, query conditions and bars
 * exported as DataNode items.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.AutoServer;
using COM.Model;
using DB.DbOperate;
using ModulusFE;
using ModulusFE.Controls.BasicChart;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    using Peroid = Alnonex.Framework.H5Common.Peroid;

    /// <summary>
    /// K线视图模型：周期与图形名称、K线数据的请求（行情推送请求 initDataUrl 的应答取K线）、载入完成的通知
    /// </summary>
    public partial class KLineViewModel
    {
        private const string str_narKline = "1分钟线";
        private const string str_weekKline = "周线";
        private const string str_mouthKline = "月线";
        private const string str_TwoKline = "2图形";
        private const string str_ThreeKline = "3图形";
        private const string str_FourKline = "4图形";
        private const string str_Show = "显示";
        private const string str_Hide = "隐藏";

        /// <summary>当前K线周期名</summary>
        internal string str_curKLineType = str_narKline;
        /// <summary>当前K线图个数名</summary>
        private string str_analyse = "1图形";
        /// <summary>当前综合类型名</summary>
        private string str_cursor = str_narKline;

        /// <summary>行情列表导出的请求</summary>
        private readonly QuoteListModel cModel = new QuoteListModel();
        /// <summary>行情列表导出的当前页</summary>
        private List<string> AsynCount { get { return ReadRealTime.Rows; } }
        private readonly StringBuilder strb2 = new StringBuilder();
        private readonly StringBuilder strb3 = new StringBuilder();
        private readonly StringBuilder strb4 = new StringBuilder();

        private AnalyseApp app;
        /// <summary>行情登录、推送应答处理、主界面</summary>
        public AnalyseApp App
        {
            // Created on first access, with OnPushAnswer as the push handler, so answers are
            // handled only after something reads App.
            get { return app ?? (app = new AnalyseApp(OnPushAnswer)); }
        }

        /// <summary>显示K线的图表（视图设置）</summary>
        public StockChartX Chart { get; set; }

        private bool kLineBusy;
        public bool KLineBusy
        {
            get { return kLineBusy; }
            // Notifies on every set, even when the value is unchanged.
            set { kLineBusy = value; Notify("KLineBusy"); }
        }

        /// <summary>当前K线的各根（导出用）</summary>
        private KLineNodes StockKHisInfo_Original
        {
            get
            {
                // Built anew on each read. With no data it returns an empty node list rather than
                // null, and prices are converted from decimal to double for the chart.
                var nodes = new KLineNodes();
                if (StockKLineInfo != null && StockKLineInfo.kList != null)
                    nodes.KItems.AddRange(StockKLineInfo.kList.Select(k => new DataNode
                    {
                        DateText = k.date.ToString(),
                        Price = new PriceNode { Open = (double)k.openPx, High = (double)k.highPx, Low = (double)k.lowPx, Close = (double)k.closePx },
                        Volume = k.businessAmount,
                        Amount = k.businessBalance
                    }));
                return nodes;
            }
        }

        /// <summary>
        /// 推送请求的应答：initDataUrl（证券、行情类型、周期）时取该K线，载入后通知视图
        /// </summary>
        private void OnPushAnswer(string command)
        {
            // Only initDataUrl answers load bars; every other command is ignored.
            if (!command.StartsWith("initDataUrl"))
                return;
            var args = LocalData.ParseArgs(command);
            // Enum.Parse throws on a peroid value that names no Peroid member.
            var peroid = (Peroid)Enum.Parse(typeof(Peroid), args["peroid"]);
            // Loading runs on a task. OnKLineLoaded and then OnChipInfoLoaded run as continuations
            // in that order, and each runs even when the previous step faulted.
            Task.Factory.StartNew(() => GetKLineData(peroid, args["prodcode"], args["hqtypecode"]))
                .ContinueWith(OnKLineLoaded)
                .ContinueWith(OnChipInfoLoaded);
        }

        /// <summary>当前证券该周期的K线</summary>
        private KLine GetStockCKLineInfo(Peroid peroid)
        {
            if (CurrentStock == null || string.IsNullOrEmpty(CurrentStock.ProdCode))
                return new KLine { kList = new List<Kentity>() };
            return GetKLineData(peroid, CurrentStock.ProdCode, CurrentStock.HQTypeCode);
        }

        /// <summary>K线已载入：按周期切换并通知视图</summary>
        private void ChangeKLineControl(Peroid peroid)
        {
            KlineType = peroid;
            Notify("StockKLineInfo");
            // The flag is 1 when bars are present and 0 otherwise; the listener is told in both
            // cases.
            initialComplete?.Invoke(StockKLineInfo != null && StockKLineInfo.kList != null ? 1 : 0);
        }

        /// <summary>对照：当前证券所在市场的交易时段</summary>
        private void SetAlign()
        {
            if (CurrentStock == null || string.IsNullOrEmpty(CurrentStock.HQTypeCode))
                return;
            var info = QuoteService.GetMarketInfos(new List<string> { H5CommonData.FormatMicString(CurrentStock.HQTypeCode) })?.FirstOrDefault();
            // Prefers the trading sections of the group whose HQTypeCode matches the stock, then
            // falls back to the first group; TradeSectList stays null when the service returns
            // nothing.
            TradeSectList = info?.HQTypeGroup?.FirstOrDefault(h => h.HQTypeCode == CurrentStock.HQTypeCode)?.TradeSectionGroup
                ?? info?.HQTypeGroup?.FirstOrDefault()?.TradeSectionGroup;
        }
    }

    /// <summary>查询条件：列等于值</summary>
    public static class Condition
    {
        public static QueryCondition Eq(string column, object value)
        {
            return new QueryCondition { Column = column, Value = value };
        }
    }

    /// <summary>K线各根</summary>
    public class KLineNodes
    {
        public List<DataNode> KItems { get; } = new List<DataNode>();
    }

    /// <summary>
    /// 分析图所在的应用：行情登录、推送应答的处理、主界面的当前证券、设置
    /// </summary>
    public class AnalyseApp
    {
        public AnalyseApp(PushReqHandler realTimeReqHandler)
        {
            RealTimeReqHandler = realTimeReqHandler;
        }

        /// <summary>
        /// Read from the SDK service on every access, not cached.
        /// </summary>
        public H5LoginInfo H5Login { get { return H5SdkService.LoginInfo; } }

        public PushReqHandler RealTimeReqHandler { get; private set; }

        public AnalyseMainModel MainViewModel { get; } = new AnalyseMainModel();

        /// <summary>
        /// Trailing slashes and backslashes are trimmed, so a base directory ending in a separator
        /// is returned without it.
        /// </summary>
        public string AppPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); } }

        /// <summary>行情列表的市场</summary>
        public MarketChoice cb_HqAllMarket { get; } = new MarketChoice();

        public string GetConfigToSetting(string key)
        {
            // Returns null when the key is absent from appSettings.
            return ConfigurationManager.AppSettings[key];
        }
    }

    /// <summary>主界面：行情列表类型与头部的当前证券</summary>
    public class AnalyseMainModel
    {
        public QuotationListType SelectedQuotationListType { get; set; }
        public Stock SelfCodeInfo { get; set; }

        public void Reset()
        {
            // Clears only the header stock; the list type is kept.
            SelfCodeInfo = null;
        }
    }

    public class MarketChoice
    {
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public object SelectedValue { get; set; } = "";
    }
}
