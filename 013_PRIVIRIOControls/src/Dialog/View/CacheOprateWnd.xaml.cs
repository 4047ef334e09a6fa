/*
 * Window for managing cached stocks and loading selected stocks. Every instance binds to one
 * shared view model, which is created on first use and kept in the static
 * CacheOprateViewModel.Intance. The Loaded handler wires the two select-all checkboxes to the view
 * model's bulk check and uncheck methods. It also subscribes to the QuoteService connection
 * events, which enable or disable the load button. The buttons pass clear, save-selection and
 * cancel requests on to the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using DB.Database;
using Alnonex.Service.H5Sdk;
using PRIVIRIO.Controls.Dialog.ViewModel;
using COM.Model;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Interaction logic for CacheOprateWnd.xaml
    /// </summary>
    public partial class CacheOprateWnd : HsWindow
    {
        /// <summary>
        /// Typed view over DataContext; the getter yields null if the data context is anything
        /// other than a CacheOprateViewModel.
        /// </summary>
        private CacheOprateViewModel ViewModel
        {
            get
            {
                return this.DataContext as CacheOprateViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        public CacheOprateWnd()
        {
            InitializeComponent();
            // Only the first window creates the view model; later windows reuse it, so selections
            // and state held there survive closing and reopening this window.
            if (CacheOprateViewModel.Intance == null)
            {
                CacheOprateViewModel.Intance = new CacheOprateViewModel();
            }
            ViewModel = CacheOprateViewModel.Intance;
        }

        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // cb_ClearCheck drives the bulk check state of the cached-stock list, cb_allLoadStock
            // that of the stocks to load.
            cb_ClearCheck.Unchecked += new RoutedEventHandler(cb_ClearCheck_Unchecked);
            cb_ClearCheck.Checked += new RoutedEventHandler(cb_ClearCheck_Checked);

            cb_allLoadStock.Unchecked += new RoutedEventHandler(cb_allLoadStock_Unchecked);
            cb_allLoadStock.Checked += new RoutedEventHandler(cb_allLoadStock_Checked);

            // Removing before adding keeps a single subscription of each handler if Loaded runs
            // more than once for this window.
            QuoteService.OnConnectFail -= H5_OnConnectFail;
            QuoteService.OnConnectSuccess -= H5_OnConnectSuccess;

            QuoteService.OnConnectFail += H5_OnConnectFail;
            QuoteService.OnConnectSuccess += H5_OnConnectSuccess;

            // In offline mode the load button starts disabled; a later OnConnectSuccess still
            // re-enables it.
            if (GlobalData.OffLineFg == true)
            {
                bt_loadStock.IsEnabled = false;
            }
        }

        private void H5_OnConnectFail(object sender, EventArgs e)
        {
            // The button is changed through the window's dispatcher so the control is touched on
            // its own thread; BeginInvoke queues the change without blocking whoever raised the
            // event.
            Dispatcher.BeginInvoke(new Action(() =>
            {

                bt_loadStock.IsEnabled = false;

            }));
        }

        private void H5_OnConnectSuccess(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                bt_loadStock.IsEnabled = true;

            }));
        }

        void cb_ClearCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            ViewModel.SetAllCacheStockUnCheck();
        }

        void cb_ClearCheck_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.SetAllCacheStockCheck();
        }

        void cb_allLoadStock_Unchecked(object sender, RoutedEventArgs e)
        {
            ViewModel.SetAllLoadStockUnCheck();
        }

        void cb_allLoadStock_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.SetAllLoadStockCheck();
        }

        private void bt_Clear_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearFile();
            // If the box was checked, setting it to false raises Unchecked, so
            // SetAllCacheStockUnCheck also runs after the clear.
            cb_ClearCheck.IsChecked = false;
        }

        private void bt_loadStock_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveSelectStocks();

        }

        private void bt_cancelLoad_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.CancelSaveData();
            // If the box was checked, setting it to false raises Unchecked, so
            // SetAllLoadStockUnCheck also runs after the cancel.
            cb_allLoadStock.IsChecked = false;
        }
    }
}
