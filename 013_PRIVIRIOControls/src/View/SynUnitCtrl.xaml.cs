/*
 * Backs a list control of SimpStock quotes, keeping the displayed list in step with new quote data
 * and reporting selections to its owner. The constructor builds a SynUnitCtrlViewModel from the
 * FiendRank's title and a style resource looked up by its name, then binds it as DataContext.
 * UpdateData reuses existing list items where it can, copying new values into them, and only adds
 * or removes at the end. Selection changes are forwarded through SelectCallback once the handler
 * is attached on Loaded. A double-click looks up the full Stock in the snapshot cache and switches
 * the layout to the quote panel.
 */
using COM.Model;
using PRIVIRIO.Controls.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using COM.Layout;
using H5SDK.Connection;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// Interaction logic for SynUnitCtrl.xaml
    /// </summary>
    public partial class SynUnitCtrl : UserControl
    {
        /// <summary>
        /// Reads and writes DataContext, so the getter returns null whenever DataContext holds
        /// something other than a SynUnitCtrlViewModel.
        /// </summary>
        public PRIVIRIO.Controls.ViewModel.SynUnitCtrlViewModel ViewModel
        {
            get { return DataContext as PRIVIRIO.Controls.ViewModel.SynUnitCtrlViewModel; }
            set { DataContext = value; }
        }

        public FiendRank filedRank;

        /// <summary>
        /// Called with this control on each selection change that the handler does not skip; a null
        /// value means no one is notified.
        /// </summary>
        public Action<SynUnitCtrl> SelectCallback;
        public SynUnitCtrl(FiendRank funn, Action<SynUnitCtrl> selectCallback)
        {
            InitializeComponent();
            filedRank = funn;
            SelectCallback = selectCallback;
            Style mystyle = new Style();
            // TryFindResource yields null when no resource has the key funn.Name, and the as-cast
            // also yields null for a non-Style resource; in either case the view model receives a
            // null style.
            mystyle = this.TryFindResource(funn.Name) as Style;
            ViewModel = new SynUnitCtrlViewModel(funn.TitleName, mystyle);
        }

        /// <summary>
        /// 同步更新行情数据：新数据少于原数据时删除多余项，多于原数据时添加新项，其余项更新显示内容
        /// </summary>
        /// <param name="simpstocklist"></param>
        public void UpdateData(ObservableCollection<SimpStock> simpstocklist)
        {
            // The collection ends with exactly cannStocknt items. Example: 5 shown and 3 new gives
            // items 0–2 overwritten and items 3–4 removed; 3 shown and 5 new gives items 0–2
            // overwritten and 2 appended.
            int orgStockcnt = this.ViewModel.StockList.Count;
            int cannStocknt = simpstocklist.Count;
            if (cannStocknt < orgStockcnt)
            {
                // The snapshot keeps the indices of the items to remove fixed, because each Remove
                // on the live collection shifts the items after it.
                List<SimpStock> currList = new List<SimpStock>(this.ViewModel.StockList);
                for (int i = 0; i < cannStocknt; i++)
                {
                    copy(this.ViewModel.StockList[i], simpstocklist[i]);
                }
                for (int i = cannStocknt; i < orgStockcnt; i++)
                {
                    this.ViewModel.StockList.Remove(currList[i]);
                }
            }
            else if (cannStocknt > orgStockcnt)
            {
                for (int i = 0; i < orgStockcnt; i++)
                {
                    copy(this.ViewModel.StockList[i], simpstocklist[i]);
                }
                for (int i = orgStockcnt; i < cannStocknt; i++)
                {
                    // The caller's own SimpStock objects are added, not copies, so later copy
                    // calls write into those same objects.
                    this.ViewModel.StockList.Add(simpstocklist[i]);
                }
            }
            else
            {
                for (int i = 0; i < orgStockcnt; i++)
                {
                    copy(this.ViewModel.StockList[i], simpstocklist[i]);
                }
            }
        }

        /// <summary>
        /// Only these six properties are transferred. The old object stays in the collection, so a
        /// selection on it is not lost the way it would be after a Remove and Add.
        /// </summary>
        private void copy(SimpStock oldStock, SimpStock newStock)
        {
            oldStock.CodeType = newStock.CodeType;
            oldStock.LastPx = newStock.LastPx;
            oldStock.ProdCode = newStock.ProdCode;
            oldStock.ProdName = newStock.ProdName;
            oldStock.PxChangeRate = newStock.PxChangeRate;
            oldStock.SpecialValue = newStock.SpecialValue;
        }

        /// <summary>
        /// 注册选中事件
        /// </summary>
        public void RegisterChangeEvent()
        {
            // Removing before adding keeps exactly one subscription, however many times this is
            // called.
            lb_Stock.SelectionChanged -= lb_Stock_SelectionChanged;
            lb_Stock.SelectionChanged += lb_Stock_SelectionChanged;
        }

        private void lb_StockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 26 is the minimum row height. Example: an ActualHeight of 200 gives floor(7.69) = 7
            // rows, so each item is stretched to 200 / 7 ≈ 28.57 so the rows fill the height
            // exactly.
            double rowcnt = Math.Floor(lb_Stock.ActualHeight / 26);
            double itemH = lb_Stock.ActualHeight / rowcnt;
            ViewModel.ItemHeight =  itemH;
        }

        /// <summary>
        /// 反注册选中事件
        /// </summary>
        public void CancelChangeEvent()
        {
            lb_Stock.SelectionChanged -= lb_Stock_SelectionChanged;
        }

        private void lb_Stock_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing else in the handler runs in this case: no scrolling and no callback.
            if (ViewModel.ListSelectIndex == -1)//表示其他内容区域需要选中期指的中转区域
            {
                return;
            }

            if (lb_Stock.SelectedItem != null)
            {
                lb_Stock.ScrollIntoView(lb_Stock.SelectedItem);
            }
            if (SelectCallback != null)
            {
                SelectCallback(this);
            }
        }

        public void lb_Stock_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SimpStock sstock = lb_Stock.SelectedItem as SimpStock;
            if (sstock != null)
            {
                // Each market's list is searched in turn, and the first Stock whose ProdCode and
                // HqTypeCode match the selected item becomes the quote stock.
                foreach (var item in SnapShotCaches.Instance.AllmarketStockList.Values)
                {
                    Stock stock = item.FirstOrDefault(p => p.ProdCode == sstock.ProdCode && p.HqTypeCode == sstock.CodeType);
                    if (stock != null)
                    {
                        DB.Database.Database.QuoteStock = stock;
                        break;
                    }
                }
                // This layout switch runs whether or not a match was found; with no match,
                // QuoteStock keeps its previous value.
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.QUOTE);
                LayoutOperation.CurLayout.CurPluginId = 1003;
            }
        }


        private void synunit_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree, which is why
            // RegisterChangeEvent guards against a double subscription.
            RegisterChangeEvent();
        }
    }
}
