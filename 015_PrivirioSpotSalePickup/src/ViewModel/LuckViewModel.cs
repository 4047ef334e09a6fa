/*
 * Loads LuckModel records for a date range through the ESB channel's LuckQuery and exposes them as
 * LstLuck for the grid. It follows the same flow as the deal history view. A background task
 * issues the query, and Callback converts the returned DataTable and assigns the list on the
 * dispatcher. QueryCompleted then runs on the main scheduler and assigns the task result when it
 * is non-null.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using System.Threading.Tasks;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    internal class LuckViewModel:DatagridWithDateViewModel
    {
        protected override void Query(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                // Each date is sent as the eight-digit integer YYYYMMDD, so a later day always
                // yields a larger number. No range check is made on this path.
                QueryLuck(Convert.ToInt32(StartDate.ToString("yyyyMMdd")), Convert.ToInt32(EndDate.ToString("yyyyMMdd")));
                return LstLuck;
            }).ContinueWith(this.FaultWrapper(QueryCompleted), this.MainTaskScheduler());
        }

        public override void RefreshCurrent()
        {
            // Gaps of up to 365 days pass. Anything longer shows a warning and sends no query.
            if (EndDate - StartDate > TimeSpan.FromDays(365))
            {
                CercaNET.MessageService.ShowWarning("日期范围大于最大允许查询范围(365天)");
                return;
            }
            Task.Factory.StartNew(() =>
            {
                QueryLuck(Convert.ToInt32(StartDate.ToString("yyyyMMdd")), Convert.ToInt32(EndDate.ToString("yyyyMMdd")));
                return LstLuck;
            }).ContinueWith(this.FaultWrapper(QueryCompleted), this.MainTaskScheduler());
        }


        /// <summary>
        /// Only the path is validated: false for null or empty, true otherwise, with the result
        /// text always empty.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            result = string.Empty;
            if (string.IsNullOrEmpty(file))
            {
                return false;
            }
            return true;
        }

        public override bool CanExport()
        {
            return true;
        }
      
        private void QueryLuck(int start,int end)
        {
            TaskCenter.EsbChannel.LuckQuery(start,end,Callback);
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A reply that fails VerifyReturn is dropped. Otherwise the converted list, which is
            // null for an empty table, replaces LstLuck on the dispatcher.
            if (!esbmsg.VerifyReturn()) return;

            var model = DealDt(dataTable);
            DispatchService.Invoke(() =>
            {
                LstLuck = model;
                OnPropertyChanged("LstLuck");
            });

        }

        private ObservableCollection<LuckModel> DealDt(DataTable dt)
        {
            // Returns null for a missing or empty table. A DBNull in xdrq makes Convert.ToDateTime
            // throw, so no list is returned for the whole table.
            if (null == dt || dt.Rows.Count <= 0) return null;
            var lstModel = new ObservableCollection<LuckModel>();
            foreach (DataRow dr in dt.Rows)
            {
                lstModel.Add(new LuckModel
                    {
                        Exchange = dr["sboe"].ToString(),
                        ProdCode = dr["sblb"].ToString(),
                        ProdId = dr["sbid"].ToString(),
                        StaffCode = dr["xdyg"].ToString(),
                        BizDate = Convert.ToDateTime(dr["xdrq"])
                    });
            }
            return lstModel;
        }

        public ObservableCollection<LuckModel> LstLuck { get; set; }

        private void QueryCompleted(Task<ObservableCollection<LuckModel>> t)
        {
            // A null task result leaves LstLuck unchanged.
            if(t.Result!=null)
            {
                LstLuck = t.Result;
                OnPropertyChanged("LstLuck");
            }
        }
    }
}
