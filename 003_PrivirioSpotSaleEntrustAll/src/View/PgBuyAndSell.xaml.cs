/*
 * Joins a buy panel and a sell panel to the SpotBuy and SpotSell objects of one
 * BuyAndSellViewModel through bindings and submit commands, and fills the holdings grid from
 * vm.VMHold. Price clicks from the quote control, typing in a price box and the price spinner all
 * call SetIsLatest(false) before anything else, so a chosen price stops following quotes. When the
 * page loads it calls LoadPage and then RefreshHold. The host drives the page through Update and
 * SetFocus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using PRIVIRIO.Controls;
using Privirio.SpotSale.EntrustAll.Model;
using Privirio.SpotSale.EntrustAll.ViewModel;
using TORREBEX.WPF.Controls;
using COM.Layout;
using COM.Model;
using COM.TradeCore;

using COM.T2;
using COM.XmlOperate;
using COM.Interface;
using DB.Database;

namespace Privirio.SpotSale.EntrustAll.View
{
    /// <summary>
    /// PgBuyAndSell.xaml 的交互逻辑
    /// </summary>
    public partial class PgBuyAndSell : Page, IUpdataUC, ISetFunc
    {
        #region 变量
        /// <summary>
        /// Created once in the constructor and used by every handler, so the handlers assume the
        /// constructor has run.
        /// </summary>
        BuyAndSellViewModel vm = null;
        #endregion
        #region 初始化
        /// <summary>
        /// Builds the buy and sell panels, the quote panel and the holdings grid from the XAML and
        /// joins them to the view model.
        /// </summary>
        public PgBuyAndSell()
        {
            InitializeComponent();
            // Must come before InitBuyContent and InitSellContent, which read vm.SpotBuy and
            // vm.SpotSell.
            vm = new BuyAndSellViewModel();
            InitBuyContent();
            InitSellContent();
            // 点价给该档所指的一方, 价格不再跟随行情
            ctrlPostion.SidePriceClick += (side, price) => { vm.SetIsLatest(false); vm.DealClick(side, price); };
            // An explicit Source is used because this page never sets its own DataContext to the
            // view model.
            dgHold.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstHold") { Source = vm.VMHold });
        }
        #endregion
        #region 交易相关操作
        private void TxtSellPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // a typed price is kept: quotes no longer move it
            vm.SetIsLatest(false);
        }
        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            vm.SetIsLatest(false);
        }
        private void InitBuyContent()
        {
            // The relative paths bound below resolve against vm.SpotBuy for the controls that
            // inherit this DataContext.
            svBuy.DataContext = vm.SpotBuy;
            Bind(txtCode, TextBox.TextProperty, "CurrentStockCode");
            Bind(txtPrice, TextBox.TextProperty, "Price");
            Bind(txtAmount, TextBox.TextProperty, "Amount");
            ShowValues(txtName, txtBalance, txtBalanceValue, txtCanAmount, "可买");
            btnSubmit.Content = "买入";
            // The button's text is set here in code, and pressing it runs the buy object's
            // SubmitCmd.
            btnSubmit.Command = vm.SpotBuy.SubmitCmd;
        }
        private void InitSellContent()
        {
            // Mirrors InitBuyContent, with the sell object and the sell panel's controls.
            svSell.DataContext = vm.SpotSell;
            Bind(txtSellCode, TextBox.TextProperty, "CurrentStockCode");
            Bind(txtSellPrice, TextBox.TextProperty, "Price");
            Bind(txtSellAmount, TextBox.TextProperty, "Amount");
            ShowValues(txtSellName, txtSellBalance, txtSellBalanceValue, txtSellCanAmount, "可卖");
            btnSellSubmit.Content = "卖出";
            btnSellSubmit.Command = vm.SpotSell.SubmitCmd;
        }
        /// <summary>商品名称、可用资金与最大数量 (只读)</summary>
        private static void ShowValues(TextBlock name, TextBlock balance, TextBlock balanceValue, TextBlock canAmount, string side)
        {
            name.SetBinding(TextBlock.TextProperty, new Binding("StockName"));
            balance.Text = "可用资金";
            balanceValue.SetBinding(TextBlock.TextProperty, new Binding("CanUseBalance"));
            // The side label becomes the prefix, so with side "可买" and a MaxAmount of 100 the
            // block shows "可买 100".
            canAmount.SetBinding(TextBlock.TextProperty, new Binding("MaxAmount") { StringFormat = side + " {0}" });
        }
        private static void Bind(FrameworkElement box, DependencyProperty property, string path)
        {
            // TwoWay is set explicitly, so edits in the box write back to the named property.
            box.SetBinding(property, new Binding(path) { Mode = BindingMode.TwoWay });
        }
        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The selected item is passed as it is, and it can be null when no row is selected.
            vm.DgDoubleClick(dgHold.SelectedItem);
        }
        #endregion
        #region DataGrid操作

        private void LoadRow_SetIndex(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is labelled 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        #endregion
        #region 事件响应相关
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
        }
        private void svBuy_GetFocus(object sender, RoutedEventArgs e)
        {
      
        }
        private void svSell_GotFocus(object sender, RoutedEventArgs e)
        {
         
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadPage runs before the holdings are refreshed.
            vm.LoadPage();
            vm.VMHold.RefreshHold();
        }
        #region 接口
        public void Update()
        {
            vm.Update();
        }

        /// <summary>
        /// true moves focus to the buy code box, false to the sell code box.
        /// </summary>
        public void SetFocus(bool buyOrSell)
        {
            (buyOrSell ? txtCode : txtSellCode).Focus();
        }
        
        #endregion
        private void svBuy_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only logs whether the key was already handled. It never sets Handled itself.
            TcpChannel.LogInfo("PgBuyAndSell svBuy_PreviewKeyDown Handled:" + e.Handled, LogLogType.Log, LogType.File);
        }

        private void svSell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TcpChannel.LogInfo("PgBuyAndSell svSell_PreviewKeyDown Handled:" + e.Handled, LogLogType.Log, LogType.File);
        }
        //买入价格累减
        private void txtPrice_ValueDecremented(object sender, NumericUpDownChangedRoutedEventArgs args)
        {
            // A spinner step pins the price just as typing does.
            vm.SetIsLatest(false);
        }
        //买入价格累加
        private void txtPrice_ValueIncremented(object sender, NumericUpDownChangedRoutedEventArgs args)
        {
            vm.SetIsLatest(false);
        }
        #endregion
    }
}
