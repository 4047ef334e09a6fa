using System.Collections.ObjectModel;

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
            System.Threading.Tasks.Task.Run(() =>
            {
                lock (this)
                {
                    SummaryDeal();
                }
            });
        }
    }
}
