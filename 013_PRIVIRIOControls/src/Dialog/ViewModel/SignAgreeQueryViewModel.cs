/*
 * Loads the service agreements for an agent from the signing centre and signs the ones the user
 * ticks. RefreshSignAgreeQuery captures the UI dispatcher, shows the loading indicator and sends a
 * query. Its callback converts the returned rows on a worker task, and FillSignQueryList then
 * posts the clear, each add and the filtered SignAgreeList assignment to that dispatcher, where
 * they run in that order. Query stores the business-name filter before refreshing, and SignAgree
 * sends one confirm message per ticked row. Both send paths share Visloading and the dispatcher
 * fields.
 */
using PRIVIRIO.Controls.Dialog.Model;
using TORREBEX.Communication;
using TORREBEX.Tools;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Threading.Tasks;
using System.Data;
using System.Linq;
using PRIVIRIO.Controls.Dialog.DAL;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    /// <summary>
    /// 服务协议查询viewmodel
    /// </summary>
    internal class SignAgreeQueryViewModel : ViewModelBase
    {
        /// <summary>
        /// 服务协议查询列表
        /// </summary>
        public ObservableCollection<SignAgreeModel> LstSignQuery
        {
            get;
            set;
        }

        private Visibility visloading;

        public Visibility Visloading
        {
            get
            {
                return this.visloading;
            }
            set
            {
                this.visloading = value;
                // Raised on every assignment, even when the value is unchanged.
                this.RaisePropertyChanged("Visloading");
            }
        }

        /// <summary>
        /// Holds a System.Windows.Threading.Dispatcher typed as object, and the callbacks cast it
        /// back before posting UI work, so it must be set before they run.
        /// </summary>
        public object Dispatcher
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed as is into the query message, and it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        public object agent_flag;
        public SignAgreeQueryViewModel()
        {
            // Created once and afterwards only cleared and refilled, so bindings keep the same
            // instance.
            LstSignQuery = new ObservableCollection<SignAgreeModel>();
            this.Visloading = Visibility.Collapsed;

        }

        /// <summary>
        /// 代理标志的查询窗口
        /// </summary>
        public SignAgreeQueryViewModel(string agent_flag) : this()
        {
            this.agent_flag = agent_flag;
        }

        /// <summary>
        /// 窗口表格的行 (SignAgreeInfo), 查询完成后换新
        /// </summary>
        public List<object> SignAgreeList
        {
            get { return this.signAgreeList; }
            set
            {
                this.signAgreeList = value;
                this.RaisePropertyChanged("SignAgreeList");
            }
        }

        /// <summary>
        /// Starts empty, so SignAgree returns false if it is called before any query completes.
        /// </summary>
        private List<object> signAgreeList = new List<object>();

        /// <summary>
        /// 表格按协议编号排序
        /// </summary>
        public static readonly System.Collections.IComparer comparer = Comparer<object>.Create((a, b) =>
            ((SignAgreeModel)a).Sign_Id.CompareTo(((SignAgreeModel)b).Sign_Id));

        /// <summary>
        /// 查询协议 (busin_name 非空时只留业务名称含它的协议)
        /// </summary>
        public void Query(string busin_name)
        {
            // A null name becomes empty, and since every string contains the empty string, an
            // empty filter keeps all rows.
            this.buisnFilter = busin_name ?? string.Empty;
            RefreshSignAgreeQuery();
        }

        private string buisnFilter = string.Empty;

        /// <summary>
        /// 签订勾选的协议 (逐条发送); 没有勾选时为 false
        /// </summary>
        public bool SignAgree()
        {
            // Rows built by DealCallBackSignAgreeQuery are SignAgreeInfo instances, which is what
            // makes this cast and the IsSelected check work.
            var selected = SignAgreeList.Cast<SignAgreeInfo>().Where(i => i.IsSelected).ToList();
            foreach (var item in selected)
            {
                // Each ticked row gets its own message with one-element id lists, so three ticked
                // rows mean three sends and three callbacks sharing one loading indicator.
                SendSignProviderAgree(new List<string> { item.Sign_Id.ToString() }, new List<string> { item.Sign_Center_Id.ToString() });
            }
            // True means sends were started, not that they succeeded; results arrive in
            // CallBackSignProviderAgree.
            return selected.Count > 0;
        }

        /// <summary>
        /// UI dispatcher captured when a request starts; CallBackSignAgreeQuery copies it into
        /// Dispatcher.
        /// </summary>
        private object oq;

        /// <summary>
        /// 对协议进行发送处理
        /// </summary>
        public void SendSignProviderAgree(List<string> signIdList, List<string> signCenterIdList)
        {
            this.Visloading = Visibility.Visible;
            // Both fields take the UI dispatcher here because the callback posts its message box
            // through Dispatcher.
            this.Dispatcher = oq = Application.Current.Dispatcher;
            var esbMsg = PRIVIRIO.Controls.Dialog.Common.CenterSignUtility.GetAgreementConfirmByAgentEsbMessage(signIdList, signCenterIdList);
            PRIVIRIO.Controls.Dialog.Common.CenterSignUtility.SendMsg(CallBackSignProviderAgree, esbMsg);
        }

        /// <summary>
        /// 协议处理回调
        /// </summary>
        private void CallBackSignProviderAgree(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            string error_msg = "";
            if (!PRIVIRIO.Controls.Dialog.Common.CenterSignUtility.CheckEsbMessage(esbmsg, out error_msg))
            {
                
                    // The indicator is hidden before the error box is posted through the
                    // dispatcher captured in SendSignProviderAgree.
                    this.Visloading = Visibility.Collapsed;
                    ((System.Windows.Threading.Dispatcher)this.Dispatcher).BeginInvoke(new Action(() =>
                    {
                        TORREBEX.WPF.Controls.HsPopWindow.HsMessageBox.Show(
                            error_msg,
                            null,
                            TORREBEX.WPF.Controls.HsPopWindow.MessageBoxButton.OK,
                            TORREBEX.WPF.Controls.HsPopWindow.MessageBoxImage.Information);
                    }), null);

                
                return;
            }
            // On success only the indicator is hidden, and the agreement list is not refreshed.
            this.Visloading = Visibility.Collapsed;
            
        }

        /// <summary>
        /// 刷新协议查询数据
        /// </summary>
        public void RefreshSignAgreeQuery()
        {
            // Must be captured here, on the UI thread, because the query callback later hands it
            // to FillSignQueryList.
            this.oq = Application.Current.Dispatcher;
            
                this.Visloading = Visibility.Visible;
                // The request is built from agent_flag, which is null when the parameterless
                // constructor was used.
                var esbMsg = PRIVIRIO.Controls.Dialog.Common.CenterSignUtility.GetAxgeementEsbMessageByAgent(agent_flag);
                PRIVIRIO.Controls.Dialog.Common.CenterSignUtility.SendMsg(CallBackSignAgreeQuery, esbMsg);
            
        }

        /// <summary>
        /// 处理服务协议查询回传数据
        /// </summary>
        private ObservableCollection<SignAgreeModel> DealCallBackSignAgreeQuery(DataTable dataTable)
        {

            ObservableCollection<SignAgreeModel> lstSign = new ObservableCollection<SignAgreeModel>();
            foreach (System.Data.DataRow dr in dataTable.Rows)
            {
                // Created as SignAgreeInfo so SignAgree can later cast these rows and read
                // IsSelected.
                SignAgreeModel model = new SignAgreeInfo();
                model.Sign_Id = DataConvert.ToInt32(dr["sign_id"]);
                model.Busin_Name = DataConvert.ToString(dr["busin_name"]);
                model.Sign_Center_Id = DataConvert.ToInt32(dr["sign_center_id"]);
                model.Sign_Machine = DataConvert.ToString(dr["sign_machine"]);
                model.Client_Id = DataConvert.ToInt32(dr["client_id"]);
                // Turns an eight-character yyyyMMdd value into yyyy-MM-dd by taking characters
                // 0–3, 4–5 and 6–7, and any characters after the eighth are dropped.
                model.Sign_Date = DataConvert.ToString(dr["sign_date"]).Substring(0, 4) + "-" + DataConvert.ToString(dr["sign_date"]).Substring(4, 2) + "-" + DataConvert.ToString(dr["sign_date"]).Substring(6, 2);
                model.Sign_State = DataConvert.ToString(dr["sign_state"]);
                model.Sub_Count = DataConvert.ToString(dr["sub_count"]);

                // The display name is derived from the raw state code stored just above.
                model.Sign_State_Name = PRIVIRIO.Controls.Dialog.Common.FormatConvertHelp.SignStateStringBy(model.Sign_State);

                lstSign.Add(model);
            }

            return lstSign;
        }

        /// <summary>
        /// 服务协议查询
        /// </summary>
        private void CallBackSignAgreeQuery(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            string error_msg = "";
            if (!PRIVIRIO.Controls.Dialog.Common.CenterSignUtility.CheckEsbMessage(esbmsg, out error_msg))
            {
                // A failed check leaves the current list unchanged and shows no message, unlike
                // the sign path.
                this.Visloading = Visibility.Collapsed;
                return;
            }
            // The dispatcher captured when the refresh started is used by FillSignQueryList to
            // marshal list updates back to the UI thread.
            this.Dispatcher = oq;

            // Row conversion runs off the callback thread, and FillSignQueryList is attached before
            // Start so it runs once the list is built.
            Task<ObservableCollection<SignAgreeModel>> task
                = new Task<ObservableCollection<SignAgreeModel>>(() => { return DealCallBackSignAgreeQuery(dataTable); });
            task.ContinueWith(FillSignQueryList);
            task.Start();
        }

        private void FillSignQueryList(Task<ObservableCollection<SignAgreeModel>> t)
        {
            // Hidden first, so the indicator disappears on both the fault and the success path.
            this.Visloading = Visibility.Collapsed;
            System.Windows.Threading.Dispatcher dispatcher = (System.Windows.Threading.Dispatcher)this.Dispatcher;
            // A failed conversion, for example when a sign_date is shorter than eight characters,
            // is reported on the UI thread and leaves the current list as it is.
            if (t.IsFaulted)
            {
                string message = t.Exception.GetBaseException().Message;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    TORREBEX.WPF.Controls.HsPopWindow.HsMessageBox.Show(
                        message,
                        null,
                        TORREBEX.WPF.Controls.HsPopWindow.MessageBoxButton.OK,
                        TORREBEX.WPF.Controls.HsPopWindow.MessageBoxImage.Information);
                }), null);
                return;
            }
            // Clear, each Add and the final assignment are queued in this order on the same
            // dispatcher, so the filter at the end sees the complete new list.
            dispatcher.BeginInvoke(new Action(this.LstSignQuery.Clear), null);
            foreach (var item in t.Result)
            {
                dispatcher.BeginInvoke(new Action<SignAgreeModel>(this.LstSignQuery.Add), item);
                
            }
            // SignAgreeList is rebuilt from LstSignQuery, filtered by the stored business name, as
            // a new list, so its setter raises the change and the grid gets fresh rows.
            dispatcher.BeginInvoke(new Action(() => SignAgreeList = LstSignQuery.Where(i => i.Busin_Name.Contains(buisnFilter)).Cast<object>().ToList()), null);

        }
    }
}
