using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Alnonex.Framework.H5Common;
using COM.Model;
using PRIVIRIO.Controls.ViewModel;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// K-line chart of a product: loads the bars of a period through StockChartCtrlViewModel and
    /// hands them to the chart (open, high, low, close and volume series, one point a bar).
    /// </summary>
    public partial class StockChartCtrl : UserControl
    {
        private readonly StockChartCtrlViewModel vm = new StockChartCtrlViewModel();

        public StockChartCtrl()
        {
            InitializeComponent();
            DataContext = vm;
            vm.initialComplete += flag => Dispatcher.BeginInvoke(new Action(() => Draw(flag)));
        }

        /// <summary>
        /// The chart of the lite quote panel; it is the same chart.
        /// </summary>
        public StockChartCtrl(bool isLite)
            : this()
        {
        }

        public void UpdateStockChart(Peroid peroid, Stock stock, AnalyseMultePic picCount)
        {
            if (stock == null)
                return;
            Task.Factory.StartNew(() => vm.UpdateStockChart(peroid, stock, picCount));
        }

        private void Draw(int flag)
        {
            Draw(chart, flag == 0 || vm.KLineData == null ? null : vm.KLineData.kList);
        }

        /// <summary>The bars' open, high, low, close and volume series into a chart (none: an empty chart).</summary>
        public static void Draw(ModulusFE.StockChartX chart, System.Collections.Generic.List<Kentity> bars)
        {
            chart.ClearSeries();
            for (int i = 0; bars != null && i < bars.Count; i++)
            {
                Kentity k = bars[i];
                chart.AddChartData(i);
                chart.SetChartData(i, "Open", k.openPx);
                chart.SetChartData(i, "High", k.highPx);
                chart.SetChartData(i, "Low", k.lowPx);
                chart.SetChartData(i, "Close", k.closePx);
                chart.SetChartData(i, "Volume", (decimal)k.businessAmount);
            }
            chart.Update();
        }
    }
}
