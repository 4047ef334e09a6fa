/*
 * Gives page-level access to the deal query: the shared instance, the bound deal collection
 * created on first read, a refresh that delegates to RefreshDealQuery, and a summary per trade
 * direction. The summary is built on the UI thread at Background priority, so it runs after UI
 * work already queued, such as adding deal rows.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    public partial class DealQueryViewModel
    {
        public static DealQueryViewModel GetInstance()
        {
            return GetDealQueryVm();
        }

        /// <summary>
        /// 成交明细 (页面绑定的表)
        /// </summary>
        public ObservableCollection<DealModel> DealQuery
        {
            // Creates LstDeal on first access, so the binding never receives null.
            get { return LstDeal ?? (LstDeal = new ObservableCollection<DealModel>()); }
        }

        /// <summary>
        /// 重新查询成交明细 (查询在后台进行)
        /// </summary>
        public void DealQueryRefreshAsync()
        {
            RefreshDealQuery();
        }

        /// <summary>
        /// 后台重算成交汇总
        /// </summary>
        public void DealSumQueryRefreshAsync()
        {
            // The task only takes the lock and posts the summary; the summing itself runs later on
            // the UI thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                lock (this)
                {
                    SummaryDeal();
                }
            });
        }

        /// <summary>
        /// 本页的查询条件行 (空时取资产负债查询的)
        /// </summary>
        public DataRow TmpDataRow { get; set; }

        /// <summary>
        /// 成交汇总: 按买卖方向合计成交数量与金额 (排在成交行加入表格之后)
        /// </summary>
        private void SummaryDeal()
        {
            AppEx.DispatcherInvokeAtLast(() =>
            {
                // E.g. two 买 rows with quantities 100 and 200 and money "1,000.50" and "2000"
                // become one row with 300 and 3000.50. A direction gets a summary row only if it
                // has at least one deal.
                LstSummery = new ObservableCollection<DealModel>(LstDeal.Where(d => d.SuccessMoney != "--").GroupBy(d => d.BuySell).Select(g => new DealModel
                {
                    BuySell = g.Key,
                    SuccessFlag = g.Sum(d => Dec(d.SuccessFlag)).ToString(CultureInfo.InvariantCulture),
                    SuccessMoney = g.Sum(d => Dec(d.SuccessMoney)).ToString(CultureInfo.InvariantCulture),
                }));
                Notify("LstSummery");
            });
        }

        private static decimal Dec(string s)
        {
            decimal d;
            // Uses the invariant culture with NumberStyles.Any, so thousands separators are
            // accepted. Empty or other text counts as 0.
            return decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }
    }
}
