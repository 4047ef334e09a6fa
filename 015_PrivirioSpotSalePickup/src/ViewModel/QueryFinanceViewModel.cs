/*
 * Shows finance records for a date range in a grid. Query and RefreshCurrent check that the range
 * is ordered and spans fewer than 365 whole days. They then pass both ends through FormatDate to
 * QueryFinance, which hands Callback to PickupPermance.QueryFinance. DealDt maps the rows to
 * QueryFinanceModel, keeps them in LstData and gives them to SetGrid. The constructor registers
 * another path, and cw writes that task's result to LstData.
 */
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.View.Controls;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    class QueryFinanceViewModel : DatagridWithDateViewModel
    {
        protected override void Query(object obj)
        {
            // The visibility passed in by the command is applied first. Each rejected range sets
            // Hidden again before returning.
            ControlVisibility((Visibility)obj);
            if (StartTime > EndTime)
            {
                System.Windows.MessageBox.Show("查询起始时间不允许大于结束时间!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //T2参数问题
            if (System.Math.Abs(StartTime.Subtract(EndTime).Days) >= 365)
            {
                // Only whole days count, so a span of 364 days and 23 hours passes and exactly 365
                // days is refused.
                System.Windows.MessageBox.Show("查询起始和截止时间相差不允许超过一年!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //将查询结果绑定到数据源
            QueryFinance(FormatDate(StartTime.ToString()), FormatDate(EndTime.ToString()));
        }

        /// <summary>
        /// Uses the same checks as Query when the current range is reloaded, but applies no
        /// visibility first.
        /// </summary>
        public override void RefreshCurrent()
        {
            if (StartTime > EndTime)
            {
                System.Windows.MessageBox.Show("查询起始时间不允许大于结束时间!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //T2参数问题
            if (System.Math.Abs(StartTime.Subtract(EndTime).Days) >= 365)
            {
                System.Windows.MessageBox.Show("查询起始和截止时间相差不允许超过一年!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //将查询结果绑定到数据源
            QueryFinance(FormatDate(StartTime.ToString()), FormatDate(EndTime.ToString()));
        }

        public override bool Export2Excel(string file, out string result)
        {
            //添加日期筛选条件
            string useFor = string.Format("财务记录明细表{0}{1}-{2}", Environment.NewLine, StartTime.ToString("yyyy年MM月dd日"), EndTime.ToString("yyyy年MM月dd日"));
            // The title is the report name, a line break, then both dates in year-month-day form
            // with Chinese unit characters.
            return base.Export2Excel(file, useFor, out result);
        }

        public override bool CanExport()
        {
            if (!base.CanExport())
                return false;
            return true;
        }

        #region 查询函数

        /// <summary>
        /// 查询历史记录
        /// </summary>
        private void QueryFinance(string start, string end)
        {
            // Results are delivered to Callback, which is passed here as the handler.
            PickupPermance.QueryFinance(Callback, start, end);
        }


        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            SetGrid(DealDt(dataTable));
        }

        private ObservableCollection<QueryFinanceModel> DealDt(DataTable dt)
        {
            ObservableCollection<QueryFinanceModel> listData = new ObservableCollection<QueryFinanceModel>();
            // Index is the 1-based row position. DBNull cells become empty strings, and a missing
            // column name makes the row indexer throw.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                QueryFinanceModel model = new QueryFinanceModel()
                {
                    Index = i + 1,
                    FinanceType_1 = dt.Rows[i]["FINANCE_TYPE_1"].ToString().Trim(),
                    FinanceFlow_2 = dt.Rows[i]["FINANCE_FLOW_2"].ToString().Trim(),
                    FinanceStaff_3 = dt.Rows[i]["FINANCE_STAFF_3"].ToString().Trim(),
                    CurrencyName_4 = dt.Rows[i]["CURRENCY_NAME_4"].ToString().Trim(),
                    BusinessType_5 = dt.Rows[i]["BUSINESS_TYPE_5"].ToString().Trim(),
                    FinanceAmount_6 = dt.Rows[i]["FINANCE_AMOUNT_6"].ToString().Trim(),
                    FinanceDateTime_7 = dt.Rows[i]["FINANCE_DATE_TIME_7"].ToString().Trim(),
                    FinanceRemark_8 = dt.Rows[i]["FINANCE_REMARK_8"].ToString().Trim(),
                    AfterFinance_9 = dt.Rows[i]["AFTER_FINANCE_9"].ToString().Trim()
                };
                listData.Add(model);
            }
            // The same collection is kept in LstData and returned for SetGrid. An empty table
            // gives an empty list.
            LstData = listData;
            return listData;
        }



        #endregion

        #region 绑定属性

        public ObservableCollection<QueryFinanceModel> LstData { get; set; }

        #endregion

        #region 自动生成


        public QueryFinanceViewModel() {
            // This path skips FormatDate and sends yyyy/MM/dd text, where '/' becomes the current
            // culture's date separator.
            PropertyGridClick(cw, p => QueryFinance(DateBoxStart.Value.ToString("yyyy/MM/dd"), DateBoxEnd.Value.ToString("yyyy/MM/dd")));
        }
        void cw(System.Threading.Tasks.Task<ObservableCollection<Privirio.SpotSale.Pickup.Model.QueryFinanceModel>> t)
        {
            // Result waits for the task and rethrows a failure as AggregateException. The list is
            // assigned to LstData on the object that FinishedAction supplies.
            FinishedAction(p => p.LstData = t.Result);
        }



        #endregion
    
    }
}
