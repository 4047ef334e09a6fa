/*
 * Loads historical pickup deal records for a date range through the ESB channel, turns the
 * returned DataTable into HistoryDealModel rows in LstHistoryDeal, and builds two grouped
 * summaries of those rows on demand. Query and RefreshCurrent start a background task that calls
 * QueryHistoryDeal. The channel's Callback converts the table with DealDt and assigns the list on
 * the dispatcher. The task's continuation, QueryCompleted, runs on the main scheduler and assigns
 * the task result if it is non-null. CmdGather routes a label string to GatherByOp, GatherByOpDate
 * or back to the plain grid, setting the popup flag and making exactly one of the three Visibility
 * properties visible; the summaries read LstHistoryDeal as it currently stands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using System.Windows;
using System.Threading.Tasks;
using COM.Model;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    internal class HistoryDealViewModel : DatagridWithDateViewModel
    {
        /// <summary>
        /// The gather command is built once here and kept in a readonly field, so CmdGather always
        /// hands the binding the same instance.
        /// </summary>
        public HistoryDealViewModel()
        {
            m_CmdGather = new UserCommand(GatherDeal);
        }

        protected override void Query(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                // No range limit is checked on this path. The '/' in the format is replaced by the
                // current culture's date separator. The lambda returns LstHistoryDeal as it is
                // when QueryHistoryDeal returns, which may still be the previous list if the
                // channel replies later.
                QueryHistoryDeal(StartDate.ToString("yyyy/MM/dd"), EndDate.ToString("yyyy/MM/dd"));
                return LstHistoryDeal;
            }).ContinueWith(this.FaultWrapper(QueryCompleted), this.MainTaskScheduler());
        }

        public override void RefreshCurrent()
        {
            // The gap is compared as a TimeSpan, so an end 32 days after the start still passes.
            // Only a larger gap shows the warning and sends no query.
            if (EndDate - StartDate > TimeSpan.FromDays(32))
            {
                CercaNET.MessageService.ShowWarning("日期范围大于最大允许查询范围(31天)");
                return;
            }
            Task.Factory.StartNew(() =>
            {
                QueryHistoryDeal(StartDate.ToString("yyyy/MM/dd"), EndDate.ToString("yyyy/MM/dd"));
                return LstHistoryDeal;
            }).ContinueWith(this.FaultWrapper(QueryCompleted), this.MainTaskScheduler());
        }

        /// <summary>
        /// Only the path is checked: null or empty gives false, anything else gives true. The
        /// result text is always empty, and no file is written here.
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

        #region 数据汇总

        /// <summary>
        /// Leaves the gathered list empty if no query has filled LstHistoryDeal yet.
        /// </summary>
        private void GatherByOp()
        {
            // The list is replaced before the null check, so rows from an earlier summary never
            // survive a new gather.
            OpenPop = true;
            VisNormal = Visibility.Collapsed;
            VisGatherOp = Visibility.Visible;
            VisGatherOpDate = Visibility.Collapsed;

            LstGatherCodeOp = new List<GatherCodeOpModel>();
            if (null == LstHistoryDeal) return;
            // Rows are grouped by deal code, operation code and operator. For example, two rows
            // sharing a key with DealNum 10 at price 2.5 and DealNum 4 at price 3 give Qty 14 and
            // Amt 10×2.5 + 4×3 = 37.
            foreach (var item in LstHistoryDeal.GroupBy(p => new
                    {
                        p.DealCode,
                        Op = p.OpCode,
                        p.Oper
                    }, x => x))
            {
                LstGatherCodeOp.Add(new GatherCodeOpModel
                    {
                        DealCode = item.Key.DealCode,
                        OpCode = item.Key.Op,
                        Oper = item.Key.Oper,
                        Qty = item.Sum(p => p.DealNum),
                        Amt = item.Sum(p => p.DealPrice * p.DealNum)
                    });
            }
        }

        private void GatherByOpDate()
        {
            OpenPop = true;
            VisNormal = Visibility.Collapsed;
            VisGatherOp = Visibility.Collapsed;
            VisGatherOpDate = Visibility.Visible;

            LstGatherOpDate = new List<GatherOpDateModel>();
            if (null == LstHistoryDeal) return;
            // BizDate joins the key, so rows for one code, operation and operator split per
            // business date. Any time part carried by the DateTime also separates groups.
            foreach (var item in LstHistoryDeal.GroupBy(p => new
            {
                p.DealCode,
                Op = p.OpCode,
                p.Oper,
                p.BizDate
            }, x => x))
            {
                LstGatherOpDate.Add(new GatherOpDateModel
                {
                    DealCode = item.Key.DealCode,
                    OpCode = item.Key.Op,
                    Oper = item.Key.Oper,
                    BizDate = item.Key.BizDate,
                    Qty = item.Sum(p => p.DealNum),
                    Amt = item.Sum(p => p.DealPrice * p.DealNum)
                });
            }
        }

        private void GatherDeal(object obj)
        {
            // A null parameter leaves the current view untouched. Any value matching neither label
            // returns to the plain grid and closes the popup.
            if (null == obj) return;
            switch (obj.ToString())
            {
                case "申报方式":
                    GatherByOp();
                    break;
                case "申报日期":
                    GatherByOpDate();
                    break;
                default:
                    OpenPop = false;
                    VisNormal = Visibility.Visible;
                    VisGatherOp = Visibility.Collapsed;
                    VisGatherOpDate = Visibility.Collapsed;
                    break;
            }
        }


        private readonly UserCommand m_CmdGather;
        public UserCommand CmdGather
        {
            get { return m_CmdGather; }
        }

        private bool m_PopOpen = false;
        public bool OpenPop
        {
            get { return m_PopOpen; }
            set
            {
                m_PopOpen = value; OnPropertyChanged("OpenPop");
            }
        }

        private Visibility m_VisGoherOpDate;
        public Visibility VisGatherOpDate
        {
            get { return m_VisGoherOpDate; }
            set { m_VisGoherOpDate = value; }
        }

        private Visibility m_VisGoherOp;
        public Visibility VisGatherOp
        {
            get { return m_VisGoherOp; }
            set { m_VisGoherOp = value; }
        }

        private Visibility m_VisNormal;
        public Visibility VisNormal
        {
            get { return m_VisNormal; }
            set { m_VisNormal = value; }
        }

        private List<GatherCodeOpModel> lstGatherCodeOp;
        public List<GatherCodeOpModel> LstGatherCodeOp
        {
            get { return lstGatherCodeOp; }
            set { lstGatherCodeOp = value; }
        }

        private List<GatherOpDateModel> lstGatherOpDate;
        public List<GatherOpDateModel> LstGatherOpDate
        {
            get { return lstGatherOpDate; }
            set { lstGatherOpDate = value; }
        }

        #endregion

        private void QueryHistoryDeal(string start, string end)
        {
            // The date strings go straight to PickupQuery, which reports back through Callback.
            TaskCenter.EsbChannel.PickupQuery(start, end, Callback);
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A reply that fails VerifyReturn is dropped, leaving LstHistoryDeal as it was.
            if (!esbmsg.VerifyReturn()) return;

            var model = DealDt(dataTable);
            // The list and its change notice are set through DispatchService. Unlike
            // QueryCompleted, this path assigns even a null result, so an empty reply clears the
            // grid.
            DispatchService.Invoke(() =>
            {
                LstHistoryDeal = model;
                OnPropertyChanged("LstHistoryDeal");
            });
        }

        private ObservableCollection<HistoryDealModel> DealDt(DataTable dt)
        {
            // Returns null, not an empty collection, for a missing or row-less table. Columns are
            // read by fixed names, and a DBNull in the date, quantity or price column makes
            // Convert throw, so no partial list is returned.
            if (null == dt || dt.Rows.Count <= 0) return null;
            var lstModel = new ObservableCollection<HistoryDealModel>();
            foreach (DataRow dr in dt.Rows)
            {
                lstModel.Add(new HistoryDealModel
                    {
                        Exchange = dr["PZFL"].ToString(),
                        ProdId = dr["HYMC"].ToString(),
                        ProdCode = dr["HYLB"].ToString(),
                        BizDate = Convert.ToDateTime(dr["XDRQ"]),
                        OpCode = dr["YWLX"].ToString(),
                        DealNum = Convert.ToInt32(dr["SBSL"]),
                        DealPrice=Convert.ToDecimal(dr["SBJG"]),
                        DealCode=dr["JYFS"].ToString(),
                        BsWay=dr["MMFX"].ToString(),
                        Oper=dr["OPER"].ToString()
                    });
            }
            return lstModel;
        }

        public ObservableCollection<HistoryDealModel> LstHistoryDeal { get; set; }
        
        /// <summary>
        /// Runs on the main scheduler after the query task. A null result keeps the current list.
        /// </summary>
        private void QueryCompleted(Task<ObservableCollection<HistoryDealModel>> t)
        {
            if (t.Result != null)
            {
                LstHistoryDeal = t.Result;
                OnPropertyChanged("LstHistoryDeal");
            }
        }

    }
}
