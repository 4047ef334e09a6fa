/*
 * Holds the delivery records that a data grid shows, as an observable collection that tells
 * bindings when it is replaced. The grid takes part in the base view model's query, refresh and
 * export hooks. A task that builds a new record collection hands its result to gt, which publishes
 * it through the LstDelivery property.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using COM.Interface;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using ESBBasicHelper;
using COM.Model;
using COM.TradeCore;
using System.Threading.Tasks;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class DeliveryRTQueryViewModelQuery : DataGridViewModelBase ,IExport2FileWithName, IExport2File, ITradeFunc
    {
        #region 属性
        /// <summary>
        /// Backing field for LstDelivery; it stays null until a collection is first assigned.
        /// </summary>
        private ObservableCollection<DeliveryRecordModel> lstDelivery;
        public ObservableCollection<DeliveryRecordModel> LstDelivery 
        { 
            get { return lstDelivery; }
            set
            {
                // This is a reference comparison, so assigning the same instance raises no
                // notification, while a different collection with identical items does.
                if (value != lstDelivery)
                {
                    lstDelivery = value;
                    // The string must match the property name exactly, or bindings to LstDelivery
                    // will not refresh.
                    OnPropertyChanged("LstDelivery");
                }
            }
        }

        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeliveryRTQueryViewModelQuery()
            : base()
        {
        }
        #endregion

        #region 导出excel
        /// <summary>
        /// 导出到文件 传的datagrid名
        /// </summary>
        /// <param name="dgvName"></param>
        /// <returns></returns>
        internal bool Export2Excel(string dgvName,string file, out string result)
        {
            result = null;
            return true;
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        public override bool Export2Excel(string file, out string result)
         {
            result = null;
            return true;
        }
        public string GetUseFor()
        {
            return null;
        }

        public override bool CanExport()
        {
            return true;
        }
        #endregion

        #region 方法

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        public override void RefreshCurrent()
        {

        }
        /// <summary>
        /// 加载页面
        /// </summary>
        public void LoadPage()
        {
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
        }

                /// <summary>
        /// 销毁
        /// </summary>
        public void UnLoadPage()
        {
        }


        public void QueryLuck()
        {
        }


        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="esbmsg">返回的消息</param>
        /// <param name="dataTable">服务端返回的表</param>
        void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }


        ObservableCollection<DeliveryRecordModel> DealDt(DataTable dt, bool initAll = true)
        {
            return null;
        }

        /// <summary>
        /// Receives a task that yields a record collection; reading t.Result waits for the task,
        /// and it rethrows as an AggregateException if the task faulted.
        /// </summary>
        void gt(Task<ObservableCollection<DeliveryRecordModel>> t)
        {
            var _LstDelivery = t.Result;
            // A null result keeps the current collection and what the grid shows.
            if (_LstDelivery == null)
            {
                return;
            }
            // Assigns through the property, not the field, so the setter's change notification
            // reaches the grid.
            LstDelivery = _LstDelivery;
        }
        #endregion
    }
}
