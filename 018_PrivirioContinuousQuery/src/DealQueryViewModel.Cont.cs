using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    public partial class DealQueryViewModel
    {
        /// <summary>
        /// 本页的查询条件行 (空时取资产负债查询的)
        /// </summary>
        public DataRow TmpDataRow { get; set; }

        /// <summary>
        /// 成交汇总: 按买卖方向合计成交数量与金额
        /// </summary>
        private void SummaryDeal()
        {
            var sums = LstDeal.Where(d => d.SuccessMoney != "--").GroupBy(d => d.BuySell).Select(g => new DealModel
            {
                BuySell = g.Key,
                SuccessFlag = g.Sum(d => Dec(d.SuccessFlag)).ToString(CultureInfo.InvariantCulture),
                SuccessMoney = g.Sum(d => Dec(d.SuccessMoney)).ToString(CultureInfo.InvariantCulture),
            }).ToList();
            AppEx.DispatcherInvokeAtLast(() => LstSummery = new ObservableCollection<DealModel>(sums));
        }

        private static decimal Dec(string s)
        {
            decimal d;
            return decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }
    }
}
