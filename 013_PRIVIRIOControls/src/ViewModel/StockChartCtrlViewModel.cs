using COM.Model;
using COM.Quotation;
using PRIVIRIO.Controls.BaseClass;
using PRIVIRIO.Controls.View;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using ModulusFE.Controls;
using TORREBEX.WPF.Core;
using TORREBEX.Tools;
using SpotSetting = COM.Layout.SpotSetting;


namespace PRIVIRIO.Controls.ViewModel
{
    public class StockChartCtrlViewModel : KLineBase
    {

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

        /// <summary>
        /// The body is empty, so asking for K-line data loads nothing and initialComplete is not
        /// raised.
        /// </summary>
        public void GetKLineData(Peroid klineType, string prodCode, string hqTypeCode, string prodName, AnalyseMultePic picCount)
        {
        }
    }

}
