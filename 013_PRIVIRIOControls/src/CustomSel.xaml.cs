/*
 * This WPF window manages the user's named stock groups. The constructor builds a
 * CustomSelViewModel from the database's group names and full stock list. It shows every stock in
 * lb_stock through a two-column DataTable view. It also registers itself in
 * QuotationHelper.OptionalAdminWind so the static RefreshCustomSel can reach the open window. The
 * button handlers add or delete groups, add or delete stocks, import from .xls or export to .xls,
 * and send their requests through the client from QuotationHelper.getClientInstance. Selecting a
 * group in lb_optional stores its name in CurListBoxItem, which DelStock, BoundIn and Export later
 * read as the current group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using COM.Model;
using System.Data;
using COM;
using COM.T2;
using Alnonex.H5.WebClientService;
using COM.CommService;
using COM.OpDataBase;
using COM.HSCustomWnd;
using TORREBEX.Tools;
using TORREBEX.WPF.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Interaction logic for CustomSel.xaml
    /// </summary>
    public partial class CustomSel : HsWindow
    {
        private string _browsePath;
        public CustomSelViewModel customSelVM
        {
            get;
            set;
        }
        public CustomSel()
        {
            InitializeComponent();
            customSelVM = new CustomSelViewModel { CurOptionalStockList = new ObservableCollection<Stock>() };
            customSelVM.OptionalNameList = new ObservableCollection<string>(DB.Database.Database.OptionStockList.Keys);
            customSelVM.StockDataSource = new ObservableCollection<Stock>(DB.Database.Database.AllStockList ?? new List<Stock>());
            DataContext = customSelVM;
            // ConvertToDataTable returns null for an empty stock list, so the null-conditional
            // leaves ItemsSource null instead of throwing. GetSelectedStock and OnBtnAddStock read
            // column 0 of each row as the stock code, so the code column has to come first.
            lb_stock.ItemsSource = CustomSelViewModel.ConvertToDataTable(customSelVM.StockDataSource.ToList(), "", new Dictionary<string, string> { { "StockCode", "代码" }, { "StockName", "名称" } })?.DefaultView;
            // Registering here is what lets RefreshCustomSel find this instance from static code.
            QuotationHelper.OptionalAdminWind = this;
        }
        /// <summary>
        /// 刷新自选管理窗口当前分组的股票
        /// </summary>
        public static void RefreshCustomSel()
        {
            // When no management window is registered, this does nothing. Otherwise it reloads the
            // current group by name into the collection bound to the view.
            CustomSel wnd = QuotationHelper.OptionalAdminWind;
            if (wnd != null)
                OptionalDataProvider.GetOptionalInfoByName(wnd.customSelVM.CurListBoxItem, LoginInfo.custid, wnd.customSelVM.CurOptionalStockList);
        }
        private static void SetDataIsReady(Window wnd)
        {
            // Setting Cursor to null drops the window's own cursor, which ends a wait cursor such
            // as the one set in OnBtnBoundIn.
            wnd.Cursor = null;
        }
        /// <summary>
        /// 选中的股票, 没有选中时为第一行
        /// </summary>
        private static Stock GetSelectedStock(ListBox lb)
        {
            // With nothing selected this falls back to the first row. It returns null on an empty
            // list or when the item is not a DataRowView. Otherwise the code in column 0 is looked
            // up as a Stock.
            DataRowView row = (lb.SelectedItem ?? (lb.Items.Count > 0 ? lb.Items[0] : null)) as DataRowView;
            return row == null ? null : OptionalDataProvider.FindStock(row[0].ToString());
        }
        private void OnBtnAddTemp_Click(object sender, RoutedEventArgs e)
        {
            // The window returned by GetWindInstance is brought forward and its group selection
            // cleared before the name dialog opens.
            OptionalProvider.GetWindInstance(QuotationHelper.OptionalAdminWind).Activate();
            OptionalProvider.GetWindInstance(QuotationHelper.OptionalAdminWind).lb_optional.SelectedItem = null;
            // The dialog receives the current group names. If it is cancelled, no request is sent
            // and the lists stay unchanged.
            CustomTempAdd add = new CustomTempAdd { Owner = this, ExistsNameList = customSelVM.OptionalNameList.ToList() };
            if (add.ShowDialog() != true)
                return;
            OptionalDataProvider.GetOptionalInfoByName(add.NewName, LoginInfo.custid, null);
            QuotationHelper.getClientInstance().sendRequest<List<StockXMLOut>>("atmg_zx_paladdzx", new List<StockXMLIn>());
            customSelVM.OptionalNameList.Add(add.NewName);
            // After the new name is appended, selecting it makes it the current group in
            // lb_optional.
            lb_optional.SelectedItem = add.NewName;
        }

        private void OnBtnDelTemp_Click(object sender, RoutedEventArgs e)
        {
            // At least one group always remains: deletion is refused while fewer than two exist.
            if (customSelVM.OptionalNameList.Count < 2)
                return;
            int index = lb_optional.SelectedIndex;

            // With no selection the first group is the one offered for deletion. For example, with
            // three groups and none selected, index 0 is used.
            if (index == -1)
                index = 0;
            
            MessageBoxResult result = COM.HSCustomWnd.HsMessageBox.Show("确定要删除自选分组\"" + ((String)customSelVM.OptionalNameList[index])+"\"吗？", "确认对话框",
                  MessageBoxButton.OKCancel,
                  MessageBoxImage.Question,
                  MessageBoxResult.OK);
            if (result != MessageBoxResult.OK)
                return;
            

            String delName = (String)customSelVM.OptionalNameList[index];
            // If the cache removal reports false, the method stops here, before the list or the
            // server is touched.
            if (!OptionalCommService.DelZQWLWarnInfoCache(delName))
                return;
            customSelVM.OptionalNameList.Remove(delName);
            if (customSelVM.OptionalNameList.Count > 0)
            {
                if (lb_optional.Items.CurrentPosition == -1)//没有选中项
                {
                    lb_optional.SelectedIndex = 0;
                }

                else
                {
                    // The index is clamped so a neighbouring group gets selected. For example,
                    // deleting index 2 of three groups leaves two, so index becomes 1.
                    if (index >= customSelVM.OptionalNameList.Count)
                        index = customSelVM.OptionalNameList.Count - 1;

                    lb_optional.SelectedValue = customSelVM.OptionalNameList[index];
                    customSelVM.OptionalNameList.Remove(delName);
                }
            }
            // The server-side delete is sent only after the local list has been updated, using the
            // "Delete" operation with the group name.
            String[] paraArray = { 
                             "HSZXADM",
                            "Delete",
                            delName,
                            };
            HSWebClient client = QuotationHelper.getClientInstance();
            int resu = client.sendRequest<Int32>("atmg_zx_saopzx", paraArray);
            OptionalProvider.RefreshWind(OptionalAdminWind.GetType());
           
        }

        private void OnBtnAddStock_Click(object sender, RoutedEventArgs e)
        {

            if (lb_optional.Items.Count < 1)
                return;

            // Each selected row view is mapped to its position in Items, and the underlying table
            // row at the same position is read. This relies on the view showing rows in table
            // order.
            DataRowView dr = (DataRowView)this.lb_stock.SelectedItem;//这里注意要和你dt中的列相对应。

            QuotationHelper.setOwnerForm(this, null);

            DataTable dt = ((DataView)lb_stock.ItemsSource).Table;
            List<StockXMLIn> selStockList = new List<StockXMLIn>();
            for (int i = 0; i < lb_stock.SelectedItems.Count; i++)
            {
                
                DataRowView dr3 = (DataRowView)this.lb_stock.SelectedItems[i];
                int index = lb_stock.Items.IndexOf(dr3);
                DataRow dr2 = (DataRow)dt.Rows[index];
                StockXMLIn stockxml = new StockXMLIn();
                stockxml.sp_list_code = dr2[0].ToString();

                // Codes already in the current group are left out, so only new stocks go into the
                // batch request.
                if (!customSelVM.CurOptionalStockList.Any(c => c.StockCode == stockxml.sp_list_code))
                    selStockList.Add(stockxml);

            }
            //批量增加自选股
            HSWebClient client = QuotationHelper.getClientInstance();

            List<StockXMLOut> resu = client.sendRequest<List<StockXMLOut>>("atmg_zx_paladdzx", selStockList);

            // The group is reloaded from the provider so the view reflects what the server now
            // holds.
            CustomSel.RefreshCustomSel();
            
            
            SetDataIsReady(OptionalAdminWind);
            this.lb_optional.Focus();
             
           
        }

        private void OnBtnDelStock_Click(object sender, RoutedEventArgs e)
        {

            // A group must be selected, because DelStock sends the current group name with the
            // request.
            if (this.lb_optional.Items.Count < 1 || lb_optional.SelectedIndex == -1)
                return;

            QuotationHelper.setOwnerForm(this, null);
              // The fallback in GetSelectedStock picks row 0 when nothing is selected, and the
              // index below selects that same row so the view matches the deleted stock.
              Stock stock = GetSelectedStock(lb_stock);
               int index = (lb_stock.SelectedIndex == -1 ? 0 : lb_stock.SelectedIndex);
               this.lb_stock.SelectedIndex = index;
               customSelVM.DelStock(stock);

            CustomSel.RefreshCustomSel();
            SetDataIsReady(this);
           
            this.lb_stock.Focus();
                    
        }
       
        private void OnBtnBoundIn_Click(object sender, RoutedEventArgs e)
        {
            // Only .xls files can be chosen. BoundIn replaces the current group's stock list with
            // what is read from the file, and the wait cursor covers that call.
            System.Windows.Forms.OpenFileDialog Dlg = new System.Windows.Forms.OpenFileDialog();
            Dlg.Filter = "xls Files (*.xls)|*.xls";
            if (Dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Cursor = Cursors.Wait; 
                customSelVM.BoundIn(Dlg.FileName, 1);
                Cursor = null;
            }
                
        }

        private void OnBtnExport_Click(object sender, RoutedEventArgs e)
        {
            // Export needs a selected group. The group name becomes the default file name.
            if (lb_optional.SelectedIndex == -1)
                return;
            System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
            saveDlg.DefaultExt = ".xls";
            saveDlg.Filter = "Excel 2003 (.xls)|*.xls";
            saveDlg.FileName = ((String)customSelVM.OptionalNameList[lb_optional.SelectedIndex]);
            List<StockXMLIn> tempList = OptionalDataProvider.GetCurOptionalStockXML((String)lb_optional.SelectedValue);
            // When the group has no stocks, a message is shown and the save dialog never opens.
            if(tempList==null||tempList.Count==0)
            {
                MessageBox.Show("没有股票信息，导出失败" );
                return;
            }
            if (saveDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                customSelVM.Export(saveDlg.FileName,tempList);
            }
        }

        private void lb_template_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the stock selection first keeps a stale row from being used for the newly
            // chosen group.
            this.lb_stock.SelectedItem = null;
            // With no group selected the stock list is emptied; the next lookup fills it again.
            if (lb_optional.SelectedItem == null)
                customSelVM.CurOptionalStockList = new ObservableCollection<Stock>();
            // CurListBoxItem is set before the lookup, so later handlers act on the group now
            // shown.
            customSelVM.CurListBoxItem = (String)lb_optional.SelectedItem;
            OptionalDataProvider.GetOptionalInfoByName((String)lb_optional.SelectedItem, LoginInfo.custid, customSelVM.CurOptionalStockList);

        }
        private void OptionalAdminWind_Closed(object sender, EventArgs e)
        {
            // Clearing OptionalAdminWind when the window closes drops the reference to it once it
            // is gone.
            OptionalAdminWind = null;
        }

    }
}
