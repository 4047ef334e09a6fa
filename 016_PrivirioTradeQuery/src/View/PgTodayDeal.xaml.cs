/*
 * Queries the current day's deals page by page and shows them in a read-only grid with a totals
 * row underneath. QueryTodayDeal builds an '@'-separated route from the station code, page number,
 * page size and the client's check date. It shows a busy message and sends the route
 * asynchronously, with CallbackTodayDeal as the reply handler. The callback fills the grid from
 * every reply row but the last, feeds that last row to the summary grid, and takes the pager's
 * record count from the first row. Page changes and the refresh button call QueryTodayDeal again,
 * and SetIndex numbers rows continuously across pages.
 */
using TORREBEX.Communication;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.Trade.Query.Model;
using System.Data;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.View;
using TORREBEX.WPF.Controls;
using System.Threading.Tasks;
using COM.Interface;
using Privirio.Trade.Query.ViewModel;
using COM.Model;
using COM.TradeCore.Utilities;

namespace Privirio.Trade.Query.View
{
    public partial class PgTodayDeal : Page
    {
        /// <summary>
        /// Cleared after the first non-empty reply; none of the code here reads it.
        /// </summary>
        private bool isFirstLoad = true;

        public PgTodayDeal()
        {
            InitializeComponent();

            CreateDatagrid();
        }

        private void CreateDatagrid()
        {
            // Columns come only from those declared for the grid; row headers are kept visible
            // because SetIndex writes the row numbers into them.
            dgData.AutoGenerateColumns = false;
            dgData.HeadersVisibility = DataGridHeadersVisibility.All;
            CommonAttachedPro.SetCanGridColumEditable(dgData, false);
        }

        
        /// <summary>
        /// API：设定索引
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetIndex(object sender, DataGridRowEventArgs e)
        {
            // PageIndex is 1-based, so numbering continues across pages: with PageSize 20 on page
            // 3, the first row (GetIndex 0) gets 20*2+0+1 = 41.
            int index = dataPagination.PageSize * (dataPagination.PageIndex - 1) + e.Row.GetIndex() + 1;
            e.Row.Header = index.ToString();
        }
        
        
        private void dgSumData_Loaded(object sender, RoutedEventArgs e)
        {
            SummeryGrid sumGrid = (SummeryGrid)sender;
            // The summary cells are laid out from a width that CreateCol computes over dgData's
            // columns. With colwidth 100, the quantity cell gets width 50 behind a left margin of
            // 50, and the weight cell widens to 150.
            CreateCol createColumn = CreateCol.First(ref dgData).End(4);
            double colwidth = createColumn.GetColWidth();
            double halftopwith = (colwidth / 2);
            sumGrid.GetTextBlock("成交数量").Width = colwidth - halftopwith;
            sumGrid.GetTextBlock("成交数量").Margin = new Thickness(halftopwith, 0, 0, 0);
            sumGrid.GetTextBlock("成交重量").Width = colwidth + halftopwith;

            sumGrid.GetTextBlock("小计20").TextAlignment = TextAlignment.Center;
 
        }

        private void dgData_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Delete as handled stops the key from acting on grid rows.
            if (e.Key == Key.Delete)
            {
                e.Handled = true;
                return;
            }
        }

        private void dataPagination_PageIndexChanged(DependencyObject o, PageIndexChangedEventArgs e)
        {
            // Re-queries with the pager's current size and index after the user moves page.
            int pageSize = this.dataPagination.PageSize;
            int pageNo = this.dataPagination.PageIndex;

            QueryTodayDeal(pageSize, pageNo);
        }

        /// <summary>
        /// 当日成交查询
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        public void QueryTodayDeal(int pageSize, int pageNo)
        {
            ClientModel client = PublicVariable.Container.GetInstance<ClientModel>();
            DateTime checkdate = client.Properties["CURRENT_CHECK_DATE"].ToString().ToDateTime("yyyy-MM-dd");
            // Fields joined by '@' in order: command, station code, page number, page size, check
            // date formatted yyyy-MM-dd, and a constant 1; e.g. page 2 of size 20 gives
            // "DEALQYERY@<station>@2@20@<date>@1".
            string foreignroute = "DEALQYERY@" + PublicVariable.CurrentWorkStation.StationCode + "@" + pageNo + "@" +
                pageSize + "@" + checkdate.ToString("yyyy-MM-dd") + "@" + 1;
            //性能监控开始时间
            LogHelper.PhaseBenchmarkBegin(foreignroute);
            // Every exit closes this busy message: the catch block, the error and empty paths of
            // the callback, and the list-ready action.
            Toast.ShowBusyMessage();
            try
            {
                IT2ESBMessage esbMessage = PublicVariable.Container.GetInstance<IT2ESBMessage>();
                esbMessage.RouteString = foreignroute;
                // The reply arrives in CallbackTodayDeal; only an exception thrown while sending
                // reaches the catch below.
                esbMessage.AsyncReceiveMessageHandler = this.CallbackTodayDeal;
                PublicVariable.T2Lien.SendMessage(esbMessage);
            }
            catch (Exception ex)
            {
                Toast.CloseBusyMessage();
                Toast.Show("查询失败", "系统提示", 1);
                LogHelper.PhaseBenchmarkEnd("查询超时，无返回报文");
            }
        }

        /// <summary>
        /// 当日成交查询回调函数
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackTodayDeal(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A failed return code shows its label text and leaves the grid's current contents
            // untouched.
            if (esbmsg.ReturnCode != COM.TradeCore.Utilities.ReturnCode.QuerySuccess)
            {
                Toast.CloseBusyMessage();
                LogHelper.PhaseBenchmarkEnd("返回查询报文失败！");
                Toast.Show(esbmsg.ReturnCode.ToLableString());
                return;
            }
            // An empty table clears the grid; a null table with a success code passes both checks
            // and changes nothing.
            if (dataTable != null && dataTable.Rows.Count == 0)
            {

                Toast.CloseBusyMessage();
                dgData.ItemsSource = null;
                Toast.Show("暂无数据！");
                return;
            }
            if (dataTable != null)
            {
                // The helper receives a builder for the list and an action that gets the finished
                // task; that action ends the benchmark, closes the busy message and sets the
                // totals.
                CommonAttachedPro.SetDataGridAsyncItemSource<ObservableCollection<TodayDealModel>>(dgData,
                   new Func<ObservableCollection<TodayDealModel>>(() => {
                        EnumerableRowCollection<DataRow> rows = dataTable.AsEnumerable();
                        // Take(Count - 1) leaves out the final row, which is reserved for the
                        // totals.
                        return new ObservableCollection<TodayDealModel>(from value in rows.Take(dataTable.Rows.Count - 1) select value.ToModel<TodayDealModel>());
                   }),                    
                    new Action<Task<ObservableCollection<TodayDealModel>>>((data) =>
                    {
                        LogHelper.PhaseBenchmarkEnd("")
;
                        
                        Toast.CloseBusyMessage();
                        // The last row of the reply feeds the totals row; the list holds the rows
                        // before it.
                        sumGrid.SummeryItemSource = dataTable.Rows[dataTable.Rows.Count - 1].ToModel();
                    })
                    );
                if (isFirstLoad)
                {
                    isFirstLoad = false;
                }
                // Runs right after the build is handed off, without waiting for it; the total
                // record count for paging is read from the RecordCount column of the first row.
                dataPagination.RecordCount = Convert.ToInt32(dataTable.Rows[0]["RecordCount"]);
            }
        }

        /// <summary>
        /// Lets other code set the pager's total without running a query.
        /// </summary>
        public void RecordCountChange(int recordCount)
        {
            dataPagination.RecordCount = recordCount;
        }

        public void PageIndexChange(int index)
        {
            dataPagination.PageIndex = index;
        }

        private void dataPagination_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            // Refresh always restarts at page 1 using the global page size, not the pager's own
            // size.
            QueryTodayDeal(PublicVariable.PageSize, 1);
            dataPagination.PageIndex = 1;
        }
    }
}
