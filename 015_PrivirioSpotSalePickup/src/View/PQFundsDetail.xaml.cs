/*
 * Sets up a funds-detail query page. Either constructor fills the control labels from resource
 * text, hides the PDF export button, lays out the columns of the detail grid and two summary
 * grids, and then sets a view model as the data context. The parameterless form builds its own
 * FundsDetailViewModel. The other form takes the view model and the detail grid's column set from
 * the caller. The query itself runs through the view model's QueryCmd, and this class adds row
 * numbering, the summary popup and a reset-and-requery action.
 */
using System;
using System.Windows.Controls;
using Galriro.SpotSale.T2;
using COM.XmlOperate;
using Privirio.SpotSale.CtrlContent;

namespace Privirio.SpotSale.Pickup.View
{
    /// <summary>
    /// PQFundsDetail.xaml 的交互逻辑
    /// </summary>
    public partial class PQFundsDetail : Page
    {
        /// <summary>
        /// Both constructors assign this; it stays null when a caller-supplied view model is not a
        /// FundsDetailViewModel.
        /// </summary>
        readonly FundsDetailViewModel _CVm = null;
        public PQFundsDetail()
        {
            InitializeComponent();
            btnExportPDF.Visibility = System.Windows.Visibility.Hidden;
            // Column and label setup touch only controls, so they can run before the view model
            // exists and before the DataContext is set.
            DisplayDatgrid();
            FillContent();
            _CVm = new FundsDetailViewModel();
            DataContext = _CVm;
        }
        private void FillContent()
        {
            dtpStart.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霄秽");
            dtpEnd.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霤秽");
            tbProdCode.LabelContent = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霶秽");
            btnQuery.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霞秽");
            btnClear.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霤霝");
            btnGather.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霱霝");
            cancel.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霤霜");
            code.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "霼霜");
            dateCode.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "qU7tPpYsyOiL1vYZ8sR2Lw==");
            btnExportPDF.Content = IniOperate.GetContentStr(CNResource.LstSpanQueryBase, "qU7tPpYsyOiL1vYZ8u9ezd2oKcoe+vubeResbj==");
        }
        public PQFundsDetail(object viewmModel, string dgName, int dgID)
        {
            InitializeComponent();
            FillContent();
            btnExportPDF.Visibility = System.Windows.Visibility.Hidden;
            // Only the detail grid's columns come from the caller's name and ID; the two summary
            // grids keep the same fixed layouts, tied to T2FuncCons.QueryFundsDetail, that
            // DisplayDatgrid uses.
            FormatterHelper.DisplayDatagrid(dgData.Columns, dgName, dgID);
            FormatterHelper.DisplayDatagrid(dgGatherOp.Columns, "HtZR3Nbpetky2UC1eSfkRwJKLcDR6Cdq3aDstkYMdQY=", T2FuncCons.QueryFundsDetail);
            FormatterHelper.DisplayDatagrid(dgGatherOpDate.Columns, "3/FnwajZ8QTalrt1YVmXLOHwy10xGIuZ", T2FuncCons.QueryFundsDetail);
            _CVm = viewmModel as FundsDetailViewModel;
            // The caller's object becomes the data context even when the cast above gives null, so
            // bindings can still work while btnClear_Click returns without doing anything.
            DataContext = viewmModel;
        }
        /// <summary>
        /// 显示表格列
        /// </summary>
        void DisplayDatgrid()
        {
            FormatterHelper.DisplayDatagrid(dgData.Columns, "CV3Ni4jmpMuo6WCrO0KiSjyIqbDfi42gpSGot9YuQ4s=", T2FuncCons.QueryFundsDetail);
            FormatterHelper.DisplayDatagrid(dgGatherOp.Columns, "HtZR3Nbpetky2UC1eSfkRwJKLcDR6Cdq3aDstkYMdQY=", T2FuncCons.QueryFundsDetail);
            FormatterHelper.DisplayDatagrid(dgGatherOpDate.Columns, "3/FnwajZ8QTalrt1YVmXLOHwy10xGIuZ", T2FuncCons.QueryFundsDetail);
        }

        private void dgData_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Rows are numbered from 1: the row at position 0 gets Index 1 and the row at position
            // 4 gets Index 5. Items that are not ModelBase are left unnumbered.
            if ((e.Row.Item as ViewModelBase.ModelBase) != null)
            {
                ((ViewModelBase.ModelBase)e.Row.Item).Index = e.Row.GetIndex() + 1;
            }
        }

        private void btnGather_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The routed click is marked handled so it goes no further once the summary popup is
            // opened.
            e.Handled = true;
            popGather.IsOpen = true;
        }

        private void btnClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without a FundsDetailViewModel there is nothing to reset or query.
            if (_CVm == null) return;
            // EndDate is set first because StartDate is derived from it, so if today is the 10th
            // the start becomes the 3rd. The query then reruns with the grid's selected item as
            // the command parameter.
            _CVm.EndDate = System.DateTime.Now.Date;
            _CVm.StartDate = _CVm.EndDate.AddDays(-7);
            _CVm.ProdCode = "";
            _CVm?.QueryCmd.Execute(dgData.SelectedItem);
        }
    }
}
