using COM.Model;
using PRIVIRIO.Controls.BaseClass;
using PRIVIRIO.Controls.View;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using TORREBEX.WPF.Core;
using TORREBEX.Tools;


namespace PRIVIRIO.Controls.ViewModel
{
    /// <summary>
    /// Tells that the K-line data were loaded (flag 1) or could not be (flag 0).
    /// </summary>
    public delegate void InitialComplete(int flag);

    public class StockChartCtrlViewModel : KLineBase
    {
        /// <summary>
        /// Bars of a K-line that are loaded.
        /// </summary>
        private const int KLineCount = 200;

        /// <summary>
        /// The K-line loaded last.
        /// </summary>
        public KLine KLineData { get; private set; }

        public StockChartCtrlViewModel()
        {
        }

        /// <summary>
        /// 数据初始化完成事件（连接通）
        /// </summary>
        public event InitialComplete initialComplete;

        /// <summary>
        /// 更新K线图时间轴
        /// </summary>
        /// <param name="klineType">当前k线类型</param>
        public void UpdateStockChart(Peroid klineType, Stock stock, AnalyseMultePic picCount)
        {
            // Stock must not be null. Its code, market type and name are passed on together with
            // the period and the chart layout.
            this.GetKLineData(klineType, stock.ProductCode, stock.MarketNoType, stock.ProductName, picCount);
        }

        private int lastRequest;

        /// <summary>
        /// Loads the latest K-line bars of the period from the quote server into KLineData and
        /// raises initialComplete.
        /// </summary>
        public void GetKLineData(Peroid klineType, string prodCode, string hqTypeCode, string prodName, AnalyseMultePic picCount)
        {
            int request = System.Threading.Interlocked.Increment(ref lastRequest);
            int marketNo;
            H5CommonData.MicMarketNoDic.TryGetValue(H5CommonData.FormatMicString(hqTypeCode), out marketNo);
            var data = H5ServiceCaller.GetKline(marketNo, prodCode, klineType, Kmode.direct, KLineCount, SearchDirection.BACK);
            // A fetch that a later product's fetch has overtaken is dropped.
            if (request != lastRequest)
                return;
            KLineData = data;
            initialComplete?.Invoke(KLineData == null ? 0 : 1);
        }
    }

}
