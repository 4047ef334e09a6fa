/*
 * Shows a compact quote trend area with a time-share chart and a K-line chart stacked in one grid
 * cell, plus a row of period buttons and a popup list of minute periods. Each button handler shows
 * one chart and hides the other, picks a period and then restyles the buttons through resetCheck.
 * Minute choices from lstMin and the btnOneMini button share one highlighted group, made of bdSel,
 * pnlSel, btnOneMini and the more toggle. Every chart is filled from Database.QuoteStock, and
 * curPeroid and curButton are updated whenever the K-line chart is switched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PRIVIRIO.Controls.View;
using DB.Database;
using Alnonex.Framework.H5Common;
using COM.Model;
using TORREBEX.WPF.Core;
using COM.Layout;
namespace PRIVIRIO.Controls
{
    /// <summary>
    /// UCLiteTrend.xaml 的交互逻辑
    /// </summary>
    public partial class UCLiteTrend : UserControl
    {
        public ChartTimeCtrl timeChart = null;//分时图
        public StockChartCtrl stockChart = null;//k线图

        /// <summary>
        /// View model bound to lstMin; resetMinTypeSel calls resetKLineMinType on it to clear the
        /// minute choice.
        /// </summary>
        private KLineMinTypeViewModel klineTypeVM = null;//k线分K线类型
        public Peroid curPeroid = Peroid.DAY;//当前k线类型
        public Button curButton = null;//当前按钮

        public UCLiteTrend()
        {
            InitializeComponent();
            timeChart = new ChartTimeCtrl(true);
            stockChart = new StockChartCtrl(true);
            // Both charts sit in the same grid cell. Only Visibility decides which one shows, and
            // Hidden still keeps its layout space.
            threndChart.Children.Add(timeChart);
            threndChart.Children.Add(stockChart);
            timeChart.SetValue(Grid.RowProperty, 1);//这里如果第一个用来做title是两行
            stockChart.SetValue(Grid.RowProperty, 1);
            timeChart.Visibility = Visibility.Visible;
            stockChart.Visibility = Visibility.Hidden;

            klineTypeVM = new KLineMinTypeViewModel();
            lstMin.DataContext = klineTypeVM;
            // Starts with the time-share button highlighted, to match the visible timeChart.
            resetCheck(btnTime);
        }
        private void more_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void more_LostFocus(object sender, RoutedEventArgs e)
        {
        }
 
        private void more_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the minute popup, and the caption flips between the up and down arrow glyphs
            // to show its state.
            if (!morePop.IsOpen)
            {
                morePop.IsOpen = true;
                more.Content = "︿";
            }
            else
            {
                morePop.IsOpen = false;
                more.Content = "﹀";
            }
        }

        private void btnTime_Click(object sender, RoutedEventArgs e)
        {
            timeChart.Visibility = Visibility.Visible;
            stockChart.Visibility = Visibility.Hidden;
            resetCheck(sender);
            // UnSubScribeStock is called on the time-share chart before it is refilled from the
            // shared Database.QuoteStock on every click.
            timeChart.UnSubScribeStock();
            timeChart.UpdateStockChart(Database.QuoteStock);
            // Clears any minute choice and restores btnOneMini's caption and background, so the
            // minute group no longer looks selected.
            resetMinTypeSel();
        }

        private void btnDayLine_Click(object sender, RoutedEventArgs e)
        {
            // Runs before updataStockChart, because resetMinTypeSel clears btnOneMini's background
            // and must not undo a highlight applied afterwards.
            resetMinTypeSel();
            updataStockChart(Peroid.DAY, sender);
            curPeroid = Peroid.DAY;
            curButton = sender as Button;
        }
        private void resetMinTypeSel()
        {
            klineTypeVM.resetKLineMinType();
            // Setting -1 raises lstMin_SelectionChanged with a null SelectedItem, which returns at
            // once, so this reset does not reload a chart.
            lstMin.SelectedIndex = -1;
            btnOneMini.Content = "1分";
            btnOneMini.Background = Brushes.Transparent;
        }
        /// <summary>
        /// Hides the time-share chart, restyles the buttons for sender, then redraws the K-line
        /// chart for the period with AnalyseMultePic.EIGHTTYPIC. The public methods let callers
        /// switch the period without a click.
        /// </summary>
        public void updataStockChart(Peroid peroid, object sender)
        {
            timeChart.Visibility = Visibility.Hidden;
            stockChart.Visibility = Visibility.Visible;
            resetCheck(sender);
            stockChart.UpdateStockChart(peroid, Database.QuoteStock, AnalyseMultePic.EIGHTTYPIC);
        }
        /// <summary>
        /// Works in two phases: it first puts every button back on the theme's normal brushes, then
        /// highlights the button that sender names. A null sender returns before any reset, and a
        /// sender that is not a Button gets only the reset.
        /// </summary>
        public void resetCheck(object sender)
        {
            if (sender == null)
                return;
            // SetResourceReference keeps the brushes tied to the resource keys, replacing any
            // direct Background or Foreground set by an earlier highlight.
            btnTime.SetResourceReference(Button.BackgroundProperty, "QuotaLiteBackground");
            btnDayLine.SetResourceReference(Button.BackgroundProperty, "QuotaLiteBackground");
            btnWeekLine.SetResourceReference(Button.BackgroundProperty, "QuotaLiteBackground");
            btnMonthLine.SetResourceReference(Button.BackgroundProperty, "QuotaLiteBackground");
            pnlSel.SetResourceReference(Button.BackgroundProperty, "QuotaLiteBackground");
            bdSel.SetResourceReference(Border.BorderBrushProperty, "QuotaLiteBackground");

            btnTime.SetResourceReference(Button.ForegroundProperty, "QuotoInfoLiteFiveButtonForground");
            btnDayLine.SetResourceReference(Button.ForegroundProperty, "QuotoInfoLiteFiveButtonForground");
            btnWeekLine.SetResourceReference(Button.ForegroundProperty, "QuotoInfoLiteFiveButtonForground");
            btnMonthLine.SetResourceReference(Button.ForegroundProperty, "QuotoInfoLiteFiveButtonForground");
            btnOneMini.SetResourceReference(Button.ForegroundProperty, "QuotoInfoLiteFiveButtonForground");
            more.SetResourceReference(Border.BorderBrushProperty, "QuotaLiteBackground");
            more.SetResourceReference(Button.ForegroundProperty, "QuotoInfoLiteFiveButtonForground");
            // These direct lookups need the resource to be a SolidColorBrush, or the cast throws.
            more.ForegroundMouseOverBrush = (SolidColorBrush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
            more.BackgroundMouseOverBrush = Brushes.Transparent;
            more.BackgroundPressedBrush = Brushes.Transparent;
            more.ForegroundPressedBrush = (SolidColorBrush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"]; ;
            if (sender is Button)
            {
                morePop.IsOpen = false;
                more.Content = "﹀";
                // Matching is by Name, so a Button outside this set of named buttons gets only the
                // reset styles.
                string name = (sender as Button).Name;
                if (btnTime.Name == name)
                {
                    btnTime.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    btnTime.Foreground = Brushes.White;
                }
                if (btnDayLine.Name == name)
                {
                    btnDayLine.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    btnDayLine.Foreground = Brushes.White;
                }
                if (btnWeekLine.Name == name)
                {
                    btnWeekLine.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    btnWeekLine.Foreground = Brushes.White;
                }
                if (btnMonthLine.Name == name)
                {
                    btnMonthLine.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    btnMonthLine.Foreground = Brushes.White;
                }
                if (btnOneMini.Name == name)
                {
                    btnOneMini.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    btnOneMini.Foreground = Brushes.White;
                }
                // Choosing through the more toggle paints the border and panel around the minute
                // group, so the whole group reads as selected.
                if (name == more.Name)
                {
                    bdSel.BorderBrush = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    pnlSel.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
                    btnOneMini.Foreground = Brushes.White;
                    more.Foreground = Brushes.White;
                    more.ForegroundMouseOverBrush = Brushes.White;
                    more.BackgroundMouseOverBrush = Brushes.Transparent;
                    
                    more.BackgroundPressedBrush = Brushes.Transparent;
                    more.ForegroundPressedBrush = Brushes.White;
                }
            }


        }

        private void btnMonthLine_Click(object sender, RoutedEventArgs e)
        {
            resetMinTypeSel();
            updataStockChart(Peroid.MONTH, sender);
            curPeroid = Peroid.MONTH;
            curButton = sender as Button;
        }

        private void btnWeekLine_Click(object sender, RoutedEventArgs e)
        {
            resetMinTypeSel();
            updataStockChart(Peroid.WEEK, sender);
            curPeroid = Peroid.WEEK;
            curButton = sender as Button;
        }

        private void more_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Here sender is the list, not a Button, so resetCheck inside updataStockChart only resets
        /// the styles. The selected look of the minute group is applied at the end of this method.
        /// </summary>
        private void lstMin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(lstMin.SelectedItem ==null){
                return;
            }
            // IsSelected is a Visibility. It is first hidden on every item and then shown on the
            // chosen one, so exactly one check mark is visible.
            foreach (KLineMinType klineMinType in klineTypeVM.KLineMinTypes)
            {
                klineMinType.IsSelected = Visibility.Hidden;
            }
            ((KLineMinType)lstMin.SelectedItem).IsSelected = Visibility.Visible;
            btnOneMini.Content = ((KLineMinType)lstMin.SelectedItem).TypeName;
            // List position maps to period as follows: 0 is one minute, 1 is five, 2 is fifteen, 3
            // is thirty and 4 is an hour, and any other index falls back to one minute. For
            // example, picking index 2 draws MINFIFTEEN. Every case stores more as curButton,
            // because the list itself is not a Button.
            switch (lstMin.SelectedIndex)
            {
                case 0:
                    updataStockChart(Peroid.MIN, sender);
                    curPeroid = Peroid.MIN;
                    curButton = more;
                    break;
                case 1:
                    updataStockChart(Peroid.MINFIVE, sender);
                    curPeroid = Peroid.MINFIVE;
                    curButton = more;
                    break;
                case 2:
                    updataStockChart(Peroid.MINFIFTEEN, sender);
                    curPeroid = Peroid.MINFIFTEEN;
                    curButton = more;
                    break;
                case 3:
                    updataStockChart(Peroid.MINTHRITY, sender);
                    curPeroid = Peroid.MINTHRITY;
                    curButton = more;
                    break;
                case 4:
                    updataStockChart(Peroid.HOUR, sender);
                    curPeroid = Peroid.HOUR;
                    curButton = more;
                    break;
                default:
                    updataStockChart(Peroid.MIN, sender);
                    curPeroid = Peroid.MIN;
                    curButton = more;
                    break;
            }

            // Repeats the styling of resetCheck's more branch, which this path cannot reach with a
            // list as sender.
            bdSel.BorderBrush = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
            pnlSel.Background = (Brush)Application.Current.Resources["QuotoInfoLiteKLineMinTypes"];
            btnOneMini.Foreground = Brushes.White;
            more.Foreground = Brushes.White;
            more.ForegroundMouseOverBrush = Brushes.White;
            more.BackgroundMouseOverBrush = Brushes.Transparent;
            more.BackgroundPressedBrush = Brushes.Transparent;
            more.ForegroundPressedBrush = Brushes.White;
        }

        private void btnOneMini_Click(object sender, RoutedEventArgs e)
        {
            // The minute-type list and its check marks are reset here, so the button caption
            // goes back to one minute.
            resetMinTypeSel();
            // Because resetMinTypeSel has already cleared btnOneMini's background, the highlight
            // that resetCheck applies here stays in place.
            updataStockChart(Peroid.MIN, sender);
            curPeroid = Peroid.MIN;
            curButton = sender as Button;
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same closing state as the second branch of more_Click, so the arrow glyph stays in
            // step with the popup.
            morePop.IsOpen = false;
            more.Content = "﹀";
        }
    }
}
