/*
 * Sets up a historical-order query page. The parameterless form creates a HistoryOrderViewModel
 * and fills it with a two-entry list of entrust directions. It then wires the filters, grids,
 * buttons and summary popup to that view model in code. Labels come from resource text, the PDF
 * export button is hidden, and FormatterHelper lays out the columns of the detail grid and two
 * summary grids. The second constructor instead takes the view model and the detail grid's column
 * set from the caller, and it does not call Join. Clearing resets the filter to the last seven
 * days and requeries through QueryCmd.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Galriro.SpotSale.T2;
using COM.XmlOperate;
using Privirio.Trade.Query.ViewModel;

namespace Privirio.SpotSale.Pickup.View
{
    /// <summary>
    /// PgQueryHistoryOrder.xaml 的交互逻辑
    /// </summary>
    public partial class PgQueryHistoryOrder : Page
    {
        /// <summary>
        /// Both constructors assign this. It stays null only when a caller-supplied view model is
        /// of another type.
        /// </summary>
        readonly HistoryOrderViewModel _CVm = null;
        public PgQueryHistoryOrder()
        {
            InitializeComponent();
            btnExportPDF.Visibility = System.Windows.Visibility.Hidden;
            DisplayDatgrid();
            FillContent();
            _CVm = new HistoryOrderViewModel();
            DataContext = _CVm;

            // The list must exist and be filled before Join, because Join hands this exact list
            // object to the combo box.
            _CVm.ListEntrustBs = new System.Collections.Generic.List<COM.Model.EntrustBsModel>();
            // Each entry pairs a fixed ID with the display name looked up for it in the
            // MapEntrustBs dictionary; the combo box shows that name.
            COM.Model.EntrustBsModel entrustBsModel = new COM.Model.EntrustBsModel()
            {
                EntrustBsID = "F8C5",
                EntrustBsName = TradeKeyValues.GetDictionValue("MapEntrustBs",
                    "F8C5"),
            };
            COM.Model.EntrustBsModel entrustBsModel2 = new COM.Model.EntrustBsModel()
            {
                EntrustBsID = "8G62",
                EntrustBsName = TradeKeyValues.GetDictionValue("MapEntrustBs",
                  "8G62"),
            };
            _CVm.ListEntrustBs.Add(entrustBsModel);
            _CVm.ListEntrustBs.Add(entrustBsModel2);
            // Join reads _CVm directly for the list and the commands, so it has to come after the
            // view model is created and filled.
            Join();
        }

        /// <summary>
        /// 查询条件、列表、查询/清空按钮与汇总 (XAML 中没有绑定)
        /// </summary>
        private void Join()
        {
            // These paths resolve against the DataContext set above. The date pickers and the
            // combo box bind two-way by default, so a user's choices flow back into the view
            // model's filter properties.
            dtpStart.SetBinding(DatePicker.SelectedDateProperty, new Binding("StartDate"));
            dtpEnd.SetBinding(DatePicker.SelectedDateProperty, new Binding("EndDate"));
            tbProdCode.SetBinding(TextBox.TextProperty, new Binding("ProdCode"));
            cmbEntrustBs.DisplayMemberPath = "EntrustBsName";
            // ItemsSource receives the list object itself rather than a binding, so if the view
            // model later assigns a new list to ListEntrustBs, the combo box will not see it.
            cmbEntrustBs.ItemsSource = _CVm.ListEntrustBs;
            cmbEntrustBs.SetBinding(Selector.SelectedItemProperty, new Binding("SelectEntrustBs"));
            btnQuery.Command = _CVm.QueryCmd;
            btnClear.Click += btnClear_Click;
            dgData.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstHistoryOrder"));
            // 汇总: 明细、按商品与方向、按日期; 选后弹窗关闭, 只显示所选的表
            popGather.SetBinding(Popup.IsOpenProperty, new Binding("OpenPop"));
            // All three summary buttons share CmdGather and differ only by the parameter string
            // that picks the summary kind.
            cancel.Command = code.Command = dateCode.Command = _CVm.CmdGather;
            cancel.CommandParameter = "Normal";
            code.CommandParameter = "EntrustBs";
            dateCode.CommandParameter = "ProdCode";
            dgGatherOp.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstGatherCodeOp"));
            dgGatherOpDate.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstGatherOpDate"));
            // Each grid's visibility follows its own view-model flag, so the gather command
            // switches which table is on screen by changing these flags.
            dgData.SetBinding(VisibilityProperty, new Binding("VisNormal"));
            dgGatherOp.SetBinding(VisibilityProperty, new Binding("VisGatherOp"));
            dgGatherOpDate.SetBinding(VisibilityProperty, new Binding("VisGatherOpDate"));
        }


        private void FillContent()
        {
            dtpStart.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霄秽");
            dtpEnd.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霤秽");
            tbProdCode.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霶秽");
            cmbEntrustBs.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霾秽");
            btnQuery.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霞秽");
            btnClear.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霤霝");
            btnGather.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霱霝");
            cancel.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霤霜");
            code.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霼霜");
            dateCode.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "qU7tPpYsyOiL1vYZ8sR2Lw==");
            btnExportPDF.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "qU7tPpYsyOiL1vYZ8u9ezd2oKcoe+vubeResbj==");
        }
        public PgQueryHistoryOrder(object viewmModel, string dgName, int dgID)
        {
            InitializeComponent();
            FillContent();
            btnExportPDF.Visibility = System.Windows.Visibility.Hidden;
            FormatterHelper.DisplayDatagrid(dgData.Columns, dgName, dgID);
            // A view model of another type leaves _CVm null, yet it still becomes the DataContext
            // below, and the clear handler then returns early.
            _CVm = viewmModel as HistoryOrderViewModel;
            // Only the detail grid's columns come from the caller; the summary grids keep fixed
            // layouts for T2FuncCons.QueryHistoryOrder.
            FormatterHelper.DisplayDatagrid(dgGatherOp.Columns, "HtZR3Nbpetky2UC1eSfkRwJKLcDR6Cdq3aDstkYMdQY=", T2FuncCons.QueryHistoryOrder);
            FormatterHelper.DisplayDatagrid(dgGatherOpDate.Columns, "3/FnwajZ8QTalrt1YVmXLOHwy10xGIuZ", T2FuncCons.QueryHistoryOrder);
            DataContext = viewmModel;
        }
        /// <summary>
        /// 显示表格列
        /// </summary>
        void DisplayDatgrid()
        {
            FormatterHelper.DisplayDatagrid(dgData.Columns, "K6NcWCzSU0N9ZQrDfYKEGsr2zyEOXsfZhVKazSeDnDM=", T2FuncCons.QueryHistoryOrder);
            FormatterHelper.DisplayDatagrid(dgGatherOp.Columns, "HtZR3Nbpetky2UC1eSfkRwJKLcDR6Cdq3aDstkYMdQY=", T2FuncCons.QueryHistoryOrder);
            FormatterHelper.DisplayDatagrid(dgGatherOpDate.Columns, "3/FnwajZ8QTalrt1YVmXLOHwy10xGIuZ", T2FuncCons.QueryHistoryOrder);
        }

        private void dgData_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Rows are numbered from 1: the row at position 0 gets Index 1. Items that are not
            // ModelBase keep their Index.
            if ((e.Row.Item as ViewModelBase.ModelBase) != null)
            {
                ((ViewModelBase.ModelBase)e.Row.Item).Index = e.Row.GetIndex() + 1;
            }
        }

        private void btnGather_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            e.Handled = true;
            // Popup.IsOpen binds two-way by default, so where Join has bound it to OpenPop,
            // opening the popup here also sets OpenPop to true in the view model.
            popGather.IsOpen = true;
        }

        private void btnClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_CVm == null) return;
            // EndDate is reset before StartDate is derived from it, so a clear on the 10th gives a
            // range from the 3rd to the 10th.
            _CVm.EndDate = System.DateTime.Now.Date;
            _CVm.StartDate = _CVm.EndDate.AddDays(-7);
            _CVm.ProdCode = "";
            // Setting SelectedIndex to -1 empties the combo box. Through the two-way SelectedItem
            // binding, this also clears SelectEntrustBs.
            cmbEntrustBs.SelectedIndex = -1;
            // The query runs last so that it sees the reset dates, product code and direction.
            _CVm?.QueryCmd.Execute(dgData.SelectedItem);
        }
    }
}
