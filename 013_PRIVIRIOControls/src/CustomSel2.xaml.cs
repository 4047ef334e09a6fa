/*
 * A selection dialog lets the user pick stocks either from a saved template or from a market, then
 * appends the checked ones to a list the caller supplies. The constructor binds the view model as
 * data context and fills the template and market lists. Selecting in either list first runs the
 * tab validation, then asks the view model to load stocks for that template ID or market code. On
 * OK, every item in lb_Stock whose IsSelectStock is true is added to ExistsStockList, so the
 * caller must assign that collection before showing the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using COM.Interface;
using COM.Model;
using ConnectControl;
using TORREBEX.WPF.Controls;
using System.Diagnostics;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// CustomSel.xaml 的交互逻辑
    /// </summary>
    public partial class CustomSel2 : HsWindow
    {
        /// <summary>
        /// Supplied by the caller; this dialog only adds to it and never clears or replaces it.
        /// </summary>
        private ObservableCollection<Stock> _existsStockList;

        public ObservableCollection<Stock> ExistsStockList
        {
            get { return _existsStockList; }
            set { _existsStockList = value; }
        }

        /// <summary>
        /// 获得股池T2ViewModel
        /// </summary>
        private CustomSel2ViewModel _customSel2WM = new CustomSel2ViewModel();
        public CustomSel2ViewModel customSel2WM
        {
            get { return _customSel2WM; }
            set { _customSel2WM = value; }
        }
        public CustomSel2()
        {
            InitializeComponent();
            DataContext = customSel2WM;
            lb_template.ItemsSource = customSel2WM.CustomerTempList;
            // Each MarketClassCode value is paired with its own name, so the list shows the enum
            // names while the selected item carries the code itself.
            lb_market.ItemsSource = Enum.GetValues(typeof(MarketClassCode)).Cast<MarketClassCode>().Select(m => new KeyValuePair<MarketClassCode, string>(m, m.ToString())).ToList();
        }

        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null e is how the two list handlers ask for the check directly; otherwise only
            // events raised by the tab control itself pass, because SelectionChanged from the
            // child lists bubbles up to it.
            if (e == null || Object.ReferenceEquals(sender, e.OriginalSource))
            {
                if (tpgByTemp.IsSelected)
                {
                    if (this.lb_template.SelectedIndex == -1)
                    {
                        string showText = Utility.GetResourceStr("NOTEMPLATE");
                        hsMsgBox hs = new hsMsgBox(showText, 0);
                        hs.ShowDialog();

                        return;
                    }
                }
                else
                {
                    if (this.lb_market.SelectedIndex == -1)
                    {
                        string showText = Utility.GetResourceStr("NOTMARKETSEL");
                        hsMsgBox hs = new hsMsgBox(showText, 0);
                        hs.ShowDialog();

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 确认按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (Stock entity in this.lb_Stock.Items.OfType<Stock>().Where(en => en.IsSelectStock == true))
                {
                    this.ExistsStockList.Add(entity);
                }

                this.DialogResult = true;
            }
            catch (Exception err)
            {
                Debug.WriteLine(err.Message);
            }
        }

        private void lb_template_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Warns if the list for the currently selected tab has nothing selected; the return
            // inside that check does not stop the load below.
            tabMain_SelectionChanged(sender, null);
            if (lb_template.SelectedIndex >= 0)
            {
                customSel2WM.GetStockByTemp((lb_template.SelectedItem as Temp).ID);
            }
            else
            {
                if (this.tabMain.SelectedIndex == 1)
                {
                    this.lb_Stock.ItemsSource = null;
                }
            }
        }

        private void lb_market_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            tabMain_SelectionChanged(sender, null);
            if (lb_market.SelectedIndex >= 0)
            {
                // The boxed item is unboxed as a nullable pair, and its Key is the market code
                // passed to the view model.
                customSel2WM.GetStockByMarket((MarketClassCode)((lb_market.SelectedItem as KeyValuePair<MarketClassCode, string>?).Value.Key));
            }
            else
            {
                if (this.tabMain.SelectedIndex == 0)
                {
                    this.lb_Stock.ItemsSource = null;
                }
            }
        }
    }
}
