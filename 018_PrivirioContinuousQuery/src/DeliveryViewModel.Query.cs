/*
 * Gives the delivery page one shared view model. Its background refresh runs the query and then
 * copies the resulting rows into the bound Delivery collection on the UI thread.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    internal partial class DeliveryViewModel
    {
        private static DeliveryViewModel instance;

        public static DeliveryViewModel GetInstance()
        {
            return instance ?? (instance = new DeliveryViewModel());
        }

        /// <summary>
        /// 页面显示的交割明细 (每次查询后换成应答的行)
        /// </summary>
        public ObservableCollection<DeliveryModel> Delivery { get; } = new ObservableCollection<DeliveryModel>();

        /// <summary>
        /// 后台查询交割明细, 应答的行显示到 Delivery
        /// </summary>
        public Task RefreshAsync()
        {
            return Task.Run(() =>
            {
                // Query runs on the pool thread. The copy takes LstDelivery as it stands when
                // Query returns, and a null list empties the page.
                Query(null);
                ObservableCollection<DeliveryModel> rows = LstDelivery ?? new ObservableCollection<DeliveryModel>();
                AppEx.DispatcherInvoke(() =>
                {
                    // The collection is cleared and refilled, not replaced, so the binding keeps
                    // the same collection instance.
                    Delivery.Clear();
                    foreach (DeliveryModel r in rows)
                        Delivery.Add(r);
                });
            });
        }
    }
}
