/*
 * Runs a WPF footer that rotates through one item per tradable product and mirrors the selected
 * product's quote into a separate market-info panel. Init fills the rotating grid from the trade
 * stock list, subscribes each product to quote pushes that refresh its item on the UI thread, and
 * then starts a five-second timer. Each tick advances a shared index to the next visible item,
 * highlights the item that matches the panel's current data, steps the grid toward it and copies
 * its texts and identifiers into the panel and the shared parameter store. A suspension message
 * can hide or show the whole control, and unloading drops the subscription kept in _noSampleStock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using COM.Core;
using TORREBEX.WPF.Controls;
using COM.Interface;
using TORREBEX.Tools;
using Alnonex.Framework;
using Alnonex.Framework.H5Common;
using H5SDK;
using PRIVIRIO.Models;
using PRIVIRIO.Managers;
using COM.Model;

namespace PRIVIRIO.Controls
{
    public partial class HomePageFooter : UserControl, TORREBEX.WPF.Core.IHandle<bool>
    {
        #region 动画定时器
        /// <summary>
        /// Created once by InitAnimationControl; null means rotation has not started yet.
        /// </summary>
        private DispatcherTimer animationTimer = null;
        #endregion

        /// <summary>
        /// 指数控件
        /// </summary>
        private HomePageFooterMarketInfo _foot = null;

        /// <summary>
        /// Grows without bound and is always read modulo the child count, so with 3 children a
        /// value of 7 selects child 1.
        /// </summary>
        private int currentShowControlIndex;

        /// <summary>
        /// 是否为新样本股
        /// </summary>
        public int TradeStatus { get; private set; }//0：非新样本股，1：样本股

        /// <summary>
        /// StockList中没有的股票
        /// </summary>
        private Stock _noSampleStock;

        /// <summary>
        /// Registration happens in the constructor, before Loaded, so suspension messages are
        /// handled from the moment the control exists.
        /// </summary>
        public HomePageFooter()
        {
            InitializeComponent();
            TORREBEX.WPF.Core.MessageManager.Instance.RegisterHandle<bool>("ProductSuspendedChanged", this);
            Loaded += HomePageFooter_Loaded;
            Unloaded += HomePageFooter_Unloaded;
        }

        /// <summary>
        /// Only _noSampleStock is unsubscribed; it is still null here if NoSampleAct never ran, and
        /// the per-product subscriptions from InitStockList are not touched.
        /// </summary>
        private void HomePageFooter_Unloaded(object sender, RoutedEventArgs e)
        {
            Framework.Instance.GetService<IHqConnector>().UnSubScribeStock(_noSampleStock);
        }
        #region IHandle<bool> 成员

        /// <summary>
        /// True collapses the control and false shows it; the handler then removes itself, so each
        /// registration applies one change, and NoSampleAct registers again when it finds a
        /// suspended product.
        /// </summary>
        void TORREBEX.WPF.Core.IHandle<bool>.MsgHandle(bool value, string srcHandleID)
        {
            if (value)
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.Visibility = System.Windows.Visibility.Visible;
            }
            TORREBEX.WPF.Core.MessageManager.Instance.RemoveHandle<bool>("ProductSuspendedChanged", this);
        }

        #endregion

        /// <summary>
        /// _foot must be set before the timer starts because every tick reads it; false means the
        /// grid got no items and no timer was started.
        /// </summary>
        public bool Init()
        {
            _foot = ccMarketInfo;
            if (!InitStockList())
            {
                return false;
            }

            InitAnimationControl();
            return true;
        }

        bool InitStockList()
        {
            // One rotating item per tradable product, showing its snapshot; each push of it refreshes the item.
            animationGrid.Children.Clear();
            foreach (Stock stock in StockList.TradeStockList)
            {
                var item = new HomePageFooterControl(stock);
                item.SetData(stock);
                animationGrid.Children.Add(item);
                // Pushes for this product arrive at FuncSetData, which updates the matching grid
                // item.
                Framework.Instance.GetService<IHqConnector>().SubScribeStock(stock, FuncSetData);
            }
            // An empty TradeStockList yields false, which makes Init stop before the timer.
            return animationGrid.Children.Count > 0;
        }

        /// <summary>
        /// Four outcomes: not listed and no snapshot hides the control with status 0; not listed
        /// with type 4 gives status 1 and then hides or subscribes; not listed with another type
        /// hides the control, fills the panel from the previous price and sets status 0; listed
        /// gives status 1 and subscribes.
        /// </summary>
        private void NoSampleAct()
        {
            #region
            string stockCode = PublicParaManager.StockCode.ConvertTo<string>(null);
            string market = PublicParaManager.Market.ConvertTo<string>(null);

            // Kept so the Unloaded handler can unsubscribe the same code and market.
            _noSampleStock = new Stock { C = stockCode, M = market };
            var stockinfo = StockList.TradeStockList.FirstOrDefault(b => b.C == stockCode && b.M == market);
            if (stockinfo == null)
            {
                var spotData = Framework.Instance.GetService<IHqConnector>().GetUnitSpotData(new COM.Model.Stock { C = stockCode, M = market });
                if (spotData == null)
                {
                    this.Visibility = Visibility.Collapsed;
                    this.TradeStatus = 0;
                    Framework.Instance.ContainerControl.Action = enumActionType.EmptyAction;
                    return;
                }

                // Only snapshots whose StockTypeID is 4 get TradeStatus 1 here; every other type
                // falls to the else branch.
                if (spotData.StockTypeID == 4)
                {
                    this.TradeStatus = 1;
                    // The non-short-circuit | evaluates both flags, and either one collapses the
                    // control and re-registers so that a later false message can show it again.
                    if (spotData.TradeStatus.HasFlag(Alnonex.Framework.H5Common.TradeStatus.TRADE_STATUS_SUSPENDED) |
                        spotData.TradeStatus.HasFlag(Alnonex.Framework.H5Common.TradeStatus.TRADE_STATUS_CONTINUOUS_SCREENED))
                    {
                        TORREBEX.WPF.Core.MessageManager.Instance.RegisterHandle<bool>("ProductSuspendedChanged", this);
                        this.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        SubScribeStock(new COM.Model.Stock { C = stockCode, M = market });
                    }
                }
                else
                {
                    //T3框上轮廓划虚线
                    if (PublicParaManager.DefaultAppCode == "T3")
                    {
                        this.eachFooter.BorderThickness = new Thickness(1);
                        this.eachFooter.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 146, 146, 146));
                        this.eachFooter.StrokeDashArray = new DoubleCollection(new double[] { 10 });
                    }
                    this.Visibility = Visibility.Collapsed;

                    this.TradeStatus = 0;
                    spotData.PrePrice = stockCode == "B51201" ? 1 : spotData.PrePrice;//添加判断限定币种转换点差包为1,处理价格差
                    // The previous price fills all three price arguments, and Decimal is rounded
                    // to two places, using 0 when it is null, so 3.456 becomes 3.46.
                    ccMarketInfo.UpdateData(null, spotData.PrePrice, spotData.PrePrice, spotData.PrePrice, stockCode, Math.Round(spotData.Decimal ?? 0, 2), null, true);
                    //没有样本股则币种不能交易
                    Framework.Instance.ContainerControl.Action = enumActionType.EmptyAction;
                    return;
                }
            }
            else
            {
                //T3框上轮廓划虚线
                if (PublicParaManager.DefaultAppCode == "T3")
                {
                    this.eachFooter.BorderThickness = new Thickness(1);
                    this.eachFooter.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 146, 146, 146));
                    this.eachFooter.StrokeDashArray = new DoubleCollection(new double[] { 10 });
                }
                this.TradeStatus = 1;
                SubScribeStock(new COM.Model.Stock { C = stockCode, M = market });
            }
            #endregion
        }
        /// <summary>
        /// The null check keeps repeated Init calls from adding timers or Tick handlers; the first
        /// tick comes five seconds after Start.
        /// </summary>
        private void InitAnimationControl()
        {
            if (animationTimer == null)
            {
                animationTimer = new DispatcherTimer();
                animationTimer.Interval = TimeSpan.FromSeconds(5);
                animationTimer.Tick += new EventHandler(animationTimer_Tick);
                animationTimer.Start();
            }
        }

        /// <summary>
        /// Pushes may arrive off the UI thread, so the update is queued at Background priority;
        /// only the first item whose stock compares equal with == is refreshed.
        /// </summary>
        private void FuncSetData(COM.Model.Stock info)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (var item in animationGrid.Children.OfType<HomePageFooterControl>())
                {
                    if (item.Info.Stock == info)
                    {
                        item.SetData(info);
                        return;
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Without a DataContext the container action is set to EmptyAction; the foot element's
        /// items are bound to the container's Stocks.
        /// </summary>
        void HomePageFooter_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext == null)
                Framework.Instance.ContainerControl.Action = enumActionType.EmptyAction;

            #region 生成投资组合页面
            foot.ItemsSource = Framework.Instance.ContainerControl.Stocks;//订阅的产品行情来源于投资组合的信息
            #endregion
        }

        #region 动画定时器
        void animationTimer_Tick(object sender, EventArgs e)
        {
            StartAnimation();
        }

        private void StartAnimation()
        {
            // This step is skipped while the grid has focus; otherwise it reads and then
            // increments the index until it reaches a visible item. With 4 children, index 5,
            // child 1 hidden and child 2 visible, it reads child 1 (index 6), then child 2 (index
            // 7) and stops, one past the item shown.
            if (!animationGrid.IsFocused)
            {
                for (int i = 0; i < animationGrid.Children.Count; i++)
                {
                    HomePageFooterControl ctr = animationGrid.Children[currentShowControlIndex++ % animationGrid.Children.Count] as HomePageFooterControl;
                    if (ctr != null && ctr.Visibility == Visibility.Visible)//如果为单支隐藏,自动滚动跳过该区域
                        break;
                }
            }

            // The rest runs only when the panel already holds data, since the lookup key is built
            // from it.
            if (_foot.DataContext != null)
            {
                // The key is the panel DataContext's ToString and the value is the displayed name,
                // and they become the code and market of the lookup Stock.
                KeyValuePair<string, string> item = new KeyValuePair<string, string>(_foot.DataContext.ToString(), _foot.StockName.Text);
                // Every item is reset to black on light grey first, so only the match found below
                // keeps the white-on-grey highlight.
                foreach (HomePageFooterControl childCtr in animationGrid.Children)
                {
                    childCtr.Foreground = new SolidColorBrush(Colors.Black);
                    childCtr.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                }

                HomePageFooterControl ctr = (from b in animationGrid.Children.OfType<HomePageFooterControl>()
                                             where b.Info.Stock ==
                                                 new COM.Model.Stock
                                                 {
                                                     C = item.Key,
                                                     M = item.Value
                                                 }
                                             select b).FirstOrDefault();
                if (ctr != null)
                {
                    ctr.Foreground = new SolidColorBrush(Colors.White);
                    ctr.Background = new SolidColorBrush(Color.FromRgb(171, 171, 171));
                    COM.Model.Stock info = ctr.Info.Stock;
                    //目标控件移动到可视区域.
                    for (int i = 0; i < animationGrid.Children.Count; i++)
                    {
                        HomePageFooterControl ctr2 = animationGrid.Children[currentShowControlIndex % animationGrid.Children.Count] as HomePageFooterControl;
                        if (ctr2 != null && ctr2.Visibility == Visibility.Visible)//如果为单支隐藏,自动滚动跳过该区域
                        {
                            if (ctr2.DataContext == ctr.DataContext)
                                break;
                            else
                            {
                                currentShowControlIndex++;
                                animationGrid.BeginStoryboard(FindResource("DataSnapStoryboard") as Storyboard);
                            }
                        }
                        else
                        {
                            currentShowControlIndex++;
                        }
                    }
                    _foot.StockCode.Tag = info.C;
                    _foot.StockName.Text = info.MarkerName;
                    // The source market is converted to the order market before it is stored in
                    // the shared parameters.
                    PublicParaManager.Market = CommonConvert.ConverSourceMarketToOrderMarket(info.M);
                    PublicParaManager.StockCode = info.C;
                    _foot.OrderPrice.Text = ctr.OrderPrice.Text;
                    // This chained assignment puts the same Stock in StockName.Tag, DataContext
                    // and Tag, so the next tick's lookup is keyed by this product.
                    _foot.StockName.Tag = _foot.DataContext = _foot.Tag = info;
                    PublicParaManager.StockName = _foot.StockName.Text;
                    _foot.StockProportion.Text = ctr.StockProportion.Text;
                    _foot.StockDiff.Text = ctr.StockDiff.Text;
                    _foot.Lowest_Hight.Lowest.Text = ctr.Lowest_Hight.Lowest.Text;
                    _foot.Lowest_Hight.Hight.Text = ctr.Lowest_Hight.Hight.Text;
                    _foot.CloseLabel.Text = ctr.CloseLabel.Text;
                    _foot.DateTime.Text = ctr.DateTime.Text;
                }
            }
        }
        #endregion

        /// <summary>
        /// A single snapshot is fetched with GetUnitSpotData and passed straight to the callback,
        /// and no push handler is registered here.
        /// </summary>
        public void SubScribeStock(Stock stock)
        {
            var spotData = Framework.Instance.GetService<IHqConnector>().GetUnitSpotData(stock);
            SubScribeStockCallBack(spotData);
        }

        /// <summary>
        /// A null snapshot is ignored; otherwise the panel update and SpotNewPrice are both set on
        /// the UI thread at Background priority.
        /// </summary>
        public void SubScribeStockCallBack(SpotData spotdata)
        {
            if (spotdata != null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _foot.UpdateData(spotdata);
                    PublicParaManager.SpotNewPrice = spotdata.Now;
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// This passes straight through to the connector, for whatever stock the caller gives.
        /// </summary>
        public void UnSubScribeStock(Stock stock)
        {
            Framework.Instance.GetService<IHqConnector>().UnSubScribeStock(stock);
        }
    }
}
