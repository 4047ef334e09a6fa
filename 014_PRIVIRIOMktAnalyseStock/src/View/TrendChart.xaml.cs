/*
 * Code-behind for the intraday chart. It hands a new stock to TrendChartViewModel and, when
 * loading completes, redraws the Last, Avg and Volume series on the UI thread.
 */
using System;
using System.Windows.Controls;
using COM.Model;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    /// <summary>
    /// 分时图：TrendChartViewModel 载入证券当日的分时后，把各分钟的价格、均价、成交量交给图表
    /// </summary>
    public partial class TrendChart : UserControl
    {
        public TrendChartViewModel ViewModel { get; private set; }

        public TrendChart()
        {
            InitializeComponent();
            ViewModel = new TrendChartViewModel();
            DataContext = ViewModel;
            ViewModel.SetStyle(chart);
            ViewModel.initialComplete += flag => Dispatcher.BeginInvoke(new Action(Draw));
        }

        /// <summary>显示证券的分时</summary>
        public void ChangeStock(Stock stock)
        {
            // A null stock leaves the chart showing the previous security.
            if (stock == null)
                return;
            ViewModel.CurrentStock = stock;
            ViewModel.RefreshStockName(stock);
            ViewModel.RefreshCurrentStock(stock);
        }

        private void Draw()
        {
            // Series are cleared first, so each redraw replaces the previous points; point i is
            // stored at index i.
            chart.ClearSeries();
            var points = ViewModel.CurTrendInfoList;
            for (int i = 0; i < points.Count; i++)
            {
                chart.AddChartData(i);
                chart.SetChartData(i, "Last", points[i].close);
                chart.SetChartData(i, "Avg", points[i].AvgPrice);
                chart.SetChartData(i, "Volume", points[i].volume);
            }
            chart.Update();
        }
    }
}
