using System;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Framework.H5Common;
using COM.Model;
using PRIVIRIO.Mkt.AnalyseStock.Model;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    /// <summary>
    /// K线图：KLineViewModel 载入证券该周期的K线后，把各根的开高低收与成交量交给图表；周期按钮换周期
    /// </summary>
    public partial class KLineChart : UserControl
    {
        public KLineViewModel ViewModel { get; private set; }

        public KLineChart()
        {
            InitializeComponent();
            ViewModel = new KLineViewModel();
            ViewModel.Chart = chart;
            ViewModel.SetStyle(chart);
            DataContext = ViewModel;
            ViewModel.initialComplete += flag => Dispatcher.BeginInvoke(new Action(Draw));
        }

        /// <summary>显示证券的K线</summary>
        public void ChangeStock(Stock stock)
        {
            if (stock != null)
                ViewModel.RefreshCurrentStock(stock);
        }

        private void Period_Checked(object sender, RoutedEventArgs e)
        {
            var period = (sender as FrameworkElement)?.DataContext as PeriodModel;
            if (period == null || ViewModel.CurrentStock == null || string.IsNullOrEmpty(ViewModel.CurrentStock.ProdCode))
                return;
            ViewModel.KlineType = period.Type;
            ViewModel.InitialKLineData(period.Type, ViewModel.CurrentStock.ProdCode, ViewModel.CurrentStock.HQTypeCode, ViewModel.CurrentStock.SharesPerHand);
        }

        private void Draw()
        {
            chart.ClearSeries();
            var kline = ViewModel.StockKLineInfo;
            if (kline != null && kline.kList != null)
            {
                for (int i = 0; i < kline.kList.Count; i++)
                {
                    Kentity k = kline.kList[i];
                    chart.AddChartData(i);
                    chart.SetChartData(i, "Open", k.openPx);
                    chart.SetChartData(i, "High", k.highPx);
                    chart.SetChartData(i, "Low", k.lowPx);
                    chart.SetChartData(i, "Close", k.closePx);
                    chart.SetChartData(i, "Volume", (decimal)k.businessAmount);
                }
            }
            chart.Update();
        }
    }
}
