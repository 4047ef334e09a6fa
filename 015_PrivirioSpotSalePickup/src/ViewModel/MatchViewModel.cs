/*
 * Loads matched trade records for a date range into a grid. Query and RefreshCurrent check the
 * range first. They then call QueryMatch, which hands Callback to PickupPermance.QueryMatch.
 * Callback has DealDt turn each row into a MatchModel, keep the collection in LstMatch and pass it
 * to SetGrid. The constructor registers a second path through PropertyGridClick, and cq writes
 * that task's result to LstMatch.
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
    class MatchViewModel : DatagridWithDateViewModel
    {
        protected override void Query(object obj)
        {
            // The visibility passed in by the command is applied first. Each rejected range below
            // sets Hidden again before returning, so no query is sent.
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
                // Days counts whole days and drops the remainder, so a span of 364 days and 23
                // hours gives 364 and passes, while exactly 365 days is refused.
                System.Windows.MessageBox.Show("查询起始和截止时间相差不允许超过一年!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //将查询结果绑定到数据源
            QueryMatch(Convert.ToInt32(Start), Convert.ToInt32(End));
        }

        /// <summary>
        /// Repeats the checks of Query when the current range is reloaded, but applies no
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
            QueryMatch(Convert.ToInt32(Start), Convert.ToInt32(End));
        }

        public override bool Export2Excel(string file, out string result)
        {
            //添加日期筛选条件
            string useFor = string.Format("配对成交单{0}{1}-{2}", Environment.NewLine, StartTime.ToString("yyyy年MM月dd日"), EndTime.ToString("yyyy年MM月dd日"));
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

        private void QueryMatch(int start, int end)
        {
            // Results are delivered to Callback, which is passed here as the handler.
            PickupPermance.QueryMatch(Callback, start, end);
        }


        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            SetGrid(DealDt(dataTable));
        }

        private ObservableCollection<MatchModel> DealDt(DataTable dt)
        {
            ObservableCollection<MatchModel> listMatch = new ObservableCollection<MatchModel>();
            // Index is the 1-based row position. DBNull cells become empty strings through
            // ToString, and a column name missing from the table makes the row indexer throw.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MatchModel model = new MatchModel()
                {
                    Index = i + 1,
                    CurrencyName_1 = dt.Rows[i]["CURRENCY_NAME_1"].ToString().Trim(),
                    Lots_2 = dt.Rows[i]["LOTS_2"].ToString().Trim(),
                    Price_3 = dt.Rows[i]["PRICE_3"].ToString().Trim(),
                    MatchDateTime_4 = dt.Rows[i]["MATCH_DATE_TIME_4"].ToString().Trim(),
                    SellTradeId_5 = dt.Rows[i]["SELL_TRADE_ID_5"].ToString().Trim(),
                    BuyTradeId_6 = dt.Rows[i]["BUY_TRADE_ID_6"].ToString().Trim(),
                    SellResult_7 = dt.Rows[i]["SELL_RESULT_7"].ToString().Trim(),
                    BuyResult_8 = dt.Rows[i]["BUY_RESULT_8"].ToString().Trim(),
                    SellTotalFee_9 = dt.Rows[i]["SELL_TOTAL_FEE_9"].ToString().Trim(),
                    BuyTotalFee_10 = dt.Rows[i]["BUY_TOTAL_FEE_10"].ToString().Trim(),
                    Recondite_11 = dt.Rows[i]["RECONDITE_11"].ToString().Trim(),
                    WeekOfMatchDate_12 = dt.Rows[i]["WEEK_OF_MATCH_DATE_12"].ToString().Trim(),
                };
                listMatch.Add(model);
            }
            // The same collection is kept in LstMatch and returned for SetGrid. An empty table
            // yields an empty collection.
            LstMatch = listMatch;
            return listMatch;
        }

        #endregion

        #region 绑定属性

        public ObservableCollection<MatchModel> LstMatch { get; set; }

        #endregion

        #region 自动生成


        public MatchViewModel() {
            // This path reads DateBoxStart and DateBoxEnd instead of Start and End. Each value
            // goes through int?, so a null makes the cast to int throw.
            PropertyGridClick(cq, p => QueryMatch((int)((int?)DateBoxStart), (int)((int?)DateBoxEnd)));
        }
        void cq(System.Threading.Tasks.Task<ObservableCollection<Privirio.SpotSale.Pickup.Model.MatchModel>> t)
        {
            // Result waits for the task and rethrows a failure as AggregateException. The list is
            // assigned to LstMatch on the object that FinishedAction supplies.
            FinishedAction(p => p.LstMatch = t.Result);
        }



        #endregion
    
    }
}
