/*
 * Code-behind for the K-line chart. It owns a KLineViewModel, reloads data when the stock or
 * period changes, and redraws once the view model reports completion.
 */
using System;
using System.Windows;
using System.Windows.Controls;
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
            // Drawing is queued on the control's dispatcher, so completion may be raised from any
            // thread; the flag is ignored, so even an empty load redraws.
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
            // A period click before any stock is loaded is ignored; otherwise the period and its
            // name are recorded before the reload is requested.
            if (period == null || ViewModel.CurrentStock == null || string.IsNullOrEmpty(ViewModel.CurrentStock.ProdCode))
                return;
            ViewModel.KlineType = period.Type;
            ViewModel.str_curKLineType = period.Name;
            ViewModel.InitialKLineData(period.Type, ViewModel.CurrentStock.ProdCode, ViewModel.CurrentStock.HQTypeCode, ViewModel.CurrentStock.SharesPerHand);
        }

        private void Draw()
        {
            var kline = ViewModel.StockKLineInfo;
            // Passes null when no K-line data has arrived.
            PRIVIRIO.Controls.View.StockChartCtrl.Draw(chart, kline == null ? null : kline.kList);
        }
    }
}
