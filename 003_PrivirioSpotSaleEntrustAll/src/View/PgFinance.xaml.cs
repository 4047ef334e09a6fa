/*
 * Shows orders from a FinanceViewModel in a grid whose columns are built in code. Each row has a
 * cancel button, enabled by the row's NeedCancel, that sends the row's order number and market to
 * CancelCmd. A quote-stock change event from the database queues vm.Update on the UI thread.
 * Loading the page runs LoadPage, Update and Refresh in that order, and unloading it runs
 * UnLoadPage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.SpotSale.EntrustAll.Model;
using Privirio.SpotSale.EntrustAll.ViewModel;
using TORREBEX.WPF.Controls;

namespace Privirio.SpotSale.EntrustAll.View
{
    /// <summary>
    /// PgFinance.xaml 的交互逻辑
    /// </summary>
    public partial class PgFinance : Page
    {
        #region 成员
        FinanceViewModel vm;
        #endregion

        public PgFinance()
        {
            InitializeComponent();
            vm = new FinanceViewModel();
            DataContext = vm;
            // Both members of ctrlEntrust are handed to the view model in the constructor, before
            // Loaded can fire.
            vm.tiQian = ctrlEntrust.TiQian;
            vm.EreAlert = ctrlEntrust.EreAlert;
            CreateDatagrid();
            // BeginInvoke queues vm.Update on this page's dispatcher rather than running it on the
            // thread that raised the event.
            DB.Database.Database.OnQuoteStockChangeEvent += (stock, args) => Dispatcher.BeginInvoke(new System.Action(vm.Update));
            Loaded += (s, e) =>
            {
                vm.LoadPage();
                vm.Update();
                vm.Refresh();
            };
            Unloaded += (s, e) => vm.UnLoadPage();
        }

        //价格文本框灌入控制
        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // 输入的价格保留, 不再跟随行情
            vm.SetIsLatest(false);
        }
        //刷新数据
        private void CreateDatagrid()
        {
            dgData.AutoGenerateColumns = false;
            dgData.IsReadOnly = true;
            // The path is relative to the page DataContext, so it reads LstData from the view
            // model.
            dgData.SetBinding(ItemsControl.ItemsSourceProperty, "LstData");
            // Each row pairs a header with a property path. GetLength(0) is 12, giving twelve text
            // columns plus the action column.
            string[,] cols = { { "委托号", "InitOrderNumber" }, { "品种", "ProdCode" }, { "名称", "ProdName" }, { "方向", "ShowSelective" },
                { "委托价格", "EntrustPrice" }, { "委托数量", "EntrustNumber" }, { "未成交", "RestAmount" }, { "状态", "ShowStatus" },
                { "金额", "FundBalance" }, { "融资比例", "GuaranteeRatio" }, { "利率", "Rate" }, { "委托时间", "ConfirmTime" } };
            for (int i = 0; i < cols.GetLength(0); i++)
            {
                dgData.Columns.Add(new DataGridTextColumn { Header = cols[i, 0], Binding = new System.Windows.Data.Binding(cols[i, 1]) });
            }
            // The button is built through a factory so that each row gets its own instance, bound
            // to that row's NeedCancel.
            var cancel = new FrameworkElementFactory(typeof(Button));
            cancel.SetValue(ContentControl.ContentProperty, "撤单");
            cancel.SetBinding(UIElement.IsEnabledProperty, new System.Windows.Data.Binding("NeedCancel"));
            cancel.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(Btn_Cancel));
            dgData.Columns.Add(new DataGridTemplateColumn { Header = "操作", CellTemplate = new DataTemplate { VisualTree = cancel } });
        }

        //撤单: 所在行的委托
        private void Btn_Cancel(object sender, RoutedEventArgs e)
        {
            // Inside a cell, the button's DataContext is the row item. The as-cast gives null for
            // any other type, and then nothing is sent.
            FinanceModel order = ((FrameworkElement)sender).DataContext as FinanceModel;
            if (order != null)
            {
                // Only the order number and the market id are copied into the new Stock passed to
                // the command.
                vm.CancelCmd.Execute(new COM.Model.Stock { InitOrderNumber = order.InitOrderNumber, MarketId = order.MarketId });
            }
        }
        #region
        private void LoadRow_SetIndex(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        #endregion
    }
}
