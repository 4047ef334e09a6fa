/*
 * Keeps the numeric value of each asset column. It also records the asset row being recalculated
 * in the shared QueryViewModelHolder1 instance, from which the asset XML export later reads it.
 */
using System.Collections.Generic;
using Privirio.Continuous.Home;

namespace Privirio.Continuous.Query
{
    public partial class AssetQueryViewModel
    {
        /// <summary>
        /// 资产行各列的数值 (列名 → 值)
        /// </summary>
        private readonly Dictionary<string, decimal> AssetxtArgs = new Dictionary<string, decimal>();

        /// <summary>
        /// 托管资产行: 记为当前资产行
        /// </summary>
        private void AssetModelReCalculateHolder(AssetModel model)
        {
            QueryViewModelHolder1.Instance.AssetModelCur = model;
        }
    }
}
