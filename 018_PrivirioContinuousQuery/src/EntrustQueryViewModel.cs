/*
 * Lists today's entrusts for the continuous trading account. Query asks EntrustData for the
 * current local date in yyyyMMdd form and hands the reply to Callback. A returned table replaces
 * the whole list on the UI thread. A missing table leaves the list unchanged and shows the error
 * text instead. Add appends a single entrust between queries.
 */
using System.Collections.ObjectModel;
using System.Data;
using COM.Fun;
using COM.Model;
using DataBaseOperate;
using Privirio.Controls;
using TORREBEX.Communication;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 当日委托查询: 连续交易账号的当日委托 (EntrustData.TS100221)
    /// </summary>
    public class EntrustQueryViewModel : QueryViewModelBase
    {
        private static EntrustQueryViewModel instance;

        /// <summary>
        /// Starts empty, so the view never binds to null.
        /// </summary>
        private ObservableCollection<EntrustInfoModel> lstEntrust = new ObservableCollection<EntrustInfoModel>();

        public static EntrustQueryViewModel GetInstance()
        {
            return instance ?? (instance = new EntrustQueryViewModel());
        }

        public ObservableCollection<EntrustInfoModel> LstEntrust
        {
            get { return lstEntrust; }
            set
            {
                lstEntrust = value;
                // Replacing the whole collection needs this notification, because bindings still
                // hold the previous instance.
                Notify("LstEntrust");
            }
        }

        /// <summary>
        /// 最近一次操作的提示
        /// </summary>
        public string txtDataShow { get; set; }

        public override void RefreshCurrent()
        {
            Refresh();
        }

        protected override void Query(object obj)
        {
            EntrustData.TS100221(System.DateTime.Now.ToString("yyyyMMdd"), true, Callback);
        }

        /// <summary>
        /// 加入一条 (改单后的新委托)
        /// </summary>
        public void Add(EntrustInfoModel entrust)
        {
            AppEx.DispatcherInvoke(() => LstEntrust.Add(entrust));
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable == null)
            {
                txtDataShow = esbmsg.ErrMessage;
                // Raised by hand because txtDataShow is an auto-property.
                Notify("txtDataShow");
                return;
            }
            ObservableCollection<EntrustInfoModel> list = CommonBusinessService.StaticDatatableToList<EntrustInfoModel>(dataTable, 0);
            // The list is built on the calling thread; only the swap happens on the UI thread.
            AppEx.DispatcherInvoke(() => LstEntrust = list);
        }
    }
}
