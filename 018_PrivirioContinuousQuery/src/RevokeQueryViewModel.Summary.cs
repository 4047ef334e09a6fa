/*
 * Builds the three summary rows (buy, sell, total) shown for the day's entrusts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;

namespace Privirio.Continuous.Query
{
    public partial class RevokeQueryViewModel
    {
        /// <summary>
        /// 当日委托汇总: 买入、卖出、合计, 各含笔数与未成交 (可撤) 笔数
        /// </summary>
        private static ObservableCollection<EntrustInfoModel> Summarize(IList<EntrustInfoModel> list)
        {
            var rows = new ObservableCollection<EntrustInfoModel>();
            foreach (var group in new[] { new { Name = "买入", Bs = "1" }, new { Name = "卖出", Bs = "2" }, new { Name = "合计", Bs = (string)null } })
            {
                // The total row has Bs null, which the filter treats as matching everything, so
                // entrusts with any other Entst_Bs value count only in the total. For example, 3
                // buys with 1 dealt and 2 undealt sells give buy 3/2, sell 2/2, total 5/4.
                List<EntrustInfoModel> items = list.Where(o => group.Bs == null || o.Entst_Bs == group.Bs).ToList();
                // The fields are reused: EDate7 carries the row label, Entst_Amt holds the row
                // count as text and ReportedPro holds the undealt count.
                rows.Add(new EntrustInfoModel { EDate7 = group.Name, Entst_Bs = group.Bs, Entst_Amt = items.Count.ToString(), ReportedPro = items.Count(o => !o.isDealed) });
            }
            return rows;
        }
    }
}
