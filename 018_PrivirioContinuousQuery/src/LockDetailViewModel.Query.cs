/*
 * Builds the column maps for the lock detail view and exposes the purchase and sale lock lists as
 * grid sources. The constructor pairs each label in lockedLabels with the response column at the
 * same index of T2ESBCommunication.LockedDetailColumns. The sale map starts as a copy of the
 * purchase map, so both grids begin with the same columns, and the two grid properties only pass
 * through ListPurchaseLocked and ListSaleLocked.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using COM.T2Com;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 锁定明细: 查询 (VT470), 列名表, 表格数据源
    /// </summary>
    public partial class LockDetailViewModel
    {
        /// <summary>
        /// 锁定明细查询的系列号
        /// </summary>
        private const string QueryLockedInfoSeriesid = "VT470";

        /// <summary>
        /// 明细各项 → 应答列 (买、卖权益同一列表)
        /// </summary>
        private static readonly string[] lockedLabels = { "合约类型", "商品到期日", "注册仓单号", "商品特别标记", "交割仓库", "成交日期", "方向", "数量",
            "当前持仓点价权重", "当前持仓点价均价", "权益仓可用仓数量", "权益仓持有数量", "权益仓持有可用多头持仓数量", "权益仓持有可用空头持仓数量" };

        public LockDetailViewModel()
        {
            // Pairs labels and columns by position, so the label at index 0 maps to
            // LockedDetailColumns[0] and so on for all fourteen labels; a repeated label would
            // make ToDictionary throw.
            dicPurchaseLocked = lockedLabels.Select((l, i) => new { l, c = T2ESBCommunication.LockedDetailColumns[i] }).ToDictionary(x => x.l, x => x.c);
            // A separate copy, so a later change to one map does not show in the other.
            dicSaleLocked = new Dictionary<string, string>(dicPurchaseLocked);
        }

        /// <summary>
        /// 买权益锁定明细表的数据
        /// </summary>
        public ObservableCollection<LockedHoldModel> PurchaseLockedGridSource
        {
            get { return ListPurchaseLocked; }
        }

        /// <summary>
        /// 卖权益锁定明细表的数据
        /// </summary>
        public ObservableCollection<LockedHoldModel> SaleLockedGridSource
        {
            get { return ListSaleLocked; }
        }
    }
}
