/*
 * Runs a delivery/hold query for a WPF grid page and publishes the rows through the bindable
 * LstDelivery collection. LoadPage creates an empty list and calls QueryLuck; Refresh calls
 * QueryLuck again; UnLoadPage clears the list. QueryLuck builds a service proxy from a config
 * path, initializes its header, then sends one of three request variants, each with Callback as
 * the reply handler. Callback converts the returned DataTable on a thread-pool task, and
 * OnDealCompleted then assigns the result on the UI dispatcher thread.
 */
using COM.Interface;
using COM.T2;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class HoldTypeViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File, ITradeFunc
    {
        public HoldTypeViewModel()
        {
        }

        /// <summary>
        /// Sets result to a fixed success message and returns true; neither dgvName nor file is
        /// read.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            result = "成功！";
            return true;
        }

        public override bool Export2Excel(string file, out string result)
        {
            result = "成功！";
            return true;
        }


        #region IExport2File 成员

        public string GetUseFor()
        {
            return "QH3502010010,3";
        }

        #endregion

        #region IExport2File 成员

        /// <summary>
        /// Returns true on every call, so export is offered whatever the grid holds.
        /// </summary>
        public override bool CanExport()
        {
            return true;
        }
        #endregion

        #region 绑定到界面的属性


        private ObservableCollection<HoldTypeModel> _lstDelivery;
        /// <summary>
        /// The setter raises the change notification on every assignment, including null and the
        /// same instance, so the grid rebinds to a whole new collection each time a query
        /// completes.
        /// </summary>
        public ObservableCollection<HoldTypeModel> LstDelivery
        {
            get { return _lstDelivery; }
            set
            {
                _lstDelivery = value;
                NotifyPropertyChanged("LstDelivery");
            }
        }

        #endregion

        #region 查询功能函数

        /// <summary>
        /// 查询动作
        /// </summary>
        protected override void Query(object obj)
        {

        }

        /// <summary>
        /// 重新载入方法
        /// </summary>
        public override void RefreshCurrent()
        {

        }
        #endregion

        #region ITradeFunc 成员
        public void LoadPage()
        {
            if (TradeClientConfig.IsOpenDebugMode)
                QSLogHelper.Log(QSLogLevel.DEBUG, "开始载入 交割查询 界面");
            // Gives the grid an empty list while the request is pending; OnDealCompleted replaces
            // it when the reply arrives.
            LstDelivery = new ObservableCollection<HoldTypeModel>();
            QueryLuck();
            if (TradeClientConfig.IsOpenDebugMode)
                QSLogHelper.Log(QSLogLevel.DEBUG, "载入完成 交割查询 界面");
        }
        public void Refresh()
        {
            if (TradeClientConfig.IsOpenDebugMode)
                QSLogHelper.Log(QSLogLevel.DEBUG, "开始刷新 交割查询 界面");
            // Unlike LoadPage, the current rows are kept until the new reply replaces them.
            QueryLuck();
        }
        public void UnLoadPage()
        {
            if (TradeClientConfig.IsOpenDebugMode)
                QSLogHelper.Log(QSLogLevel.DEBUG, "卸载 交割查询 界面");
            // Null releases the rows and notifies the binding so the grid empties.
            LstDelivery = null;
        }
        #endregion

        #region 全部查询

        /// <summary>
        /// 查询持仓持仓信息
        /// </summary>
        public void QueryLuck()
        {
            #region new 方法

            // In local-data mode no request is sent and LstDelivery keeps whatever it already
            // holds.
            if (SpotSaleLogin.IsLocalData())
            {
                return;
            }

            // The connection file path is the config directory constant joined directly with the
            // query file name.
            string conn = CommDefine.FILE_LOCATION_CONFIG + CommDefine.FILE_CONNECT_QUERY;

            ITS2ESBClientProxy proxy = SpotQuery.Get(conn);
            // The header fields are set on the proxy before any of the call methods below use it.
            proxy.ProxyName.ESBinitializeWithName(CommDefine.SubSystemID,
                 CommDefine.HeaderVersion, CommDefine.HeaderOperatorCode,
                 CommDefine.HeaderOrgSystemID, CommDefine.HeaderSubmitTimestamp, CommDefine.LocalIPAddress);

            // The three request variants: CrosshatchQuery with cross-day on sends A0003 without a
            // member id, CrosshatchQuery with cross-day off sends A000301 with
            // SpotSaleLogin.MemberId, and CrosshatchQuery off sends A0003Norm with only the system
            // pair and credentials.
            if (SpotSaleConfig.CrosshatchQuery)
            {
                if (SpotSaleConfig.TradeConfig.IsOpenCrossDay)
                {
                    proxy.ProxyName.callESBA0003(ConfigHelper.GetClientFBXConfig().VSysFrom,
                        ConfigHelper.GetClientFBXConfig().VSysTo, ConfigHelper.GetClientFBXConfig().VExchangeId,
                        ConfigHelper.GetClientFBXConfig().VTradeDate, CommDefine.VTradeType.ToString(),
                        SpotSaleConfig.UserLoginInfo.UserName, "PASSWORD_PLACEHOLDER",
                        new T2QueryResDlgt(Callback));
                }
                else
                {
                    proxy.ProxyName.callESBA000301(ConfigHelper.GetClientFBXConfig().VSysFrom,
                        ConfigHelper.GetClientFBXConfig().VSysTo, SpotSaleLogin.MemberId,
                        ConfigHelper.GetClientFBXConfig().VExchangeId,
                        ConfigHelper.GetClientFBXConfig().VTradeDate, CommDefine.VTradeType.ToString(),
                        SpotSaleConfig.UserLoginInfo.UserName, "PASSWORD_PLACEHOLDER",
                        new T2QueryResDlgt(Callback));
                }
            }
            else
            {
                proxy.ProxyName.callESBA0003Norm(ConfigHelper.GetClientFBXConfig().VSysFrom,
                    ConfigHelper.GetClientFBXConfig().VSysTo, SpotSaleConfig.UserLoginInfo.UserName,
                    "PASSWORD_PLACEHOLDER", new T2QueryResDlgt(Callback));
            }
            #endregion


        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Passing false makes DealDt convert the received table instead of building its own
            // sample table.
            Task<ObservableCollection<HoldTypeModel>> t = Task.Factory.StartNew(() =>
            {
                return DealDt(dataTable, false);
            });
            // The continuation runs once DealDt ends, even if it threw; in that case t.Result
            // rethrows inside OnDealCompleted as an AggregateException.
            t.ContinueWith(OnDealCompleted);
        }

        /// <summary>
        /// With initAll true, dt is replaced by a two-row sample table, so two models come back.
        /// With false, a null table gives an empty collection; otherwise one model is added per row
        /// (3 rows give 3 models) and no column value is copied into it.
        /// </summary>
        private ObservableCollection<HoldTypeModel> DealDt(DataTable dt, bool initAll = true)
        {

            #region initAll
            if (initAll)
            {
                dt = new DataTable();

                dt.Columns.Add("UserName");
                dt.Columns.Add("MemberId");
                dt.Columns.Add("BizPartId");
                dt.Columns.Add("ContractNO");
                dt.Columns.Add("DeliveType");
                dt.Columns.Add("Direction");
                dt.Columns.Add("Price");
                dt.Columns.Add("Volume");
                dt.Columns.Add("OperateTime");

                DataRow dr1 = dt.NewRow();
                dr1["UserName"] = "001";
                dr1["MemberId"] = "001";
                dr1["BizPartId"] = "001";
                dr1["ContractNO"] = "HC1307";
                dr1["DeliveType"] = "001";
                dr1["Direction"] = "多";
                dr1["Price"] = "1000";
                dr1["Volume"] = "10";
                dr1["OperateTime"] = "20170101";
                dt.Rows.Add(dr1);
                DataRow dr2 = dt.NewRow();
                dr2["UserName"] = "002";
                dr2["MemberId"] = "002";
                dr2["BizPartId"] = "002";
                dr2["ContractNO"] = "JM1307";
                dr2["DeliveType"] = "002";
                dr2["Direction"] = "多";
                dr2["Price"] = "1000";
                dr2["Volume"] = "10";
                dr2["OperateTime"] = "20170101";
                dt.Rows.Add(dr2);
            }

            #endregion

            System.Collections.ObjectModel.ObservableCollection<HoldTypeModel> result
            = new ObservableCollection<HoldTypeModel>();

            // A null table from the reply yields an empty collection rather than an exception.
            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                {
                    HoldTypeModel tmpModel = new HoldTypeModel();

                    result.Add(tmpModel);

                }

            return result;
        }

        private void OnDealCompleted(Task<ObservableCollection<HoldTypeModel>> t)
        {
            // Invoke blocks the worker until the UI thread has done the assignment, because the
            // bound property must change on the dispatcher thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                LstDelivery = t.Result;
            }));
        }

        #endregion
    }
}
