/*
 * Shared query plumbing for the query view models. RunService turns an XML request into
 * field/value pairs, renaming the fields listed in serviceFields. It sends them under the function
 * number looked up from the last segment of the service name, and passes the answer to the virtual
 * Callback, which stores the table, clears IsLoading and raises RefreshFinished.
 * SendQueryT2ESBMessage runs one series query on a worker thread and hands the same answer to
 * several callbacks. Query blocks the caller and always puts the account first. Result tables,
 * button-bar state, the hosting window and the left pane are plain properties that the views bind
 * to or set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using COM.Model;
using TORREBEX.Communication;
using System;
using COM.T2;
using Privirio.Continuous.T2;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 查询基类: 导出用的查询结果, 按钮栏, 命名查询服务, 同步查询、刷新完成通知与左侧栏
    /// </summary>
    public partial class QueryViewModelBase
    {
        /// <summary>
        /// 表格显示的查询结果
        /// </summary>
        public DataView ResultSet { get; set; }

        /// <summary>
        /// 查询应答的表
        /// </summary>
        public DataTable ResSet { get; set; }

        /// <summary>
        /// 页面按钮栏的按钮
        /// </summary>
        public ObservableCollection<ButtonInfoModel> ExButton { get; set; }

        /// <summary>
        /// 按钮栏各按钮的可见性 (键为按钮键)
        /// </summary>
        public Dictionary<string, System.Windows.Visibility> ExButtonVisibility { get; } = new Dictionary<string, System.Windows.Visibility>();

        public Dictionary<string, System.Windows.Visibility> ButtonVisibility { get; } = new Dictionary<string, System.Windows.Visibility>();

        /// <summary>
        /// 承载查询页的窗口
        /// </summary>
        public IQueryWindow Window { get; set; }

        /// <summary>
        /// 命名查询服务 (服务名最后一段 "shengshengHold_键") → 功能号. 质押 (支取) 列表无现成功能号, 用 021 号段中下一个空号 315198
        /// </summary>
        private static readonly Dictionary<string, int> services = new Dictionary<string, int>
        {
            { HoldDetailViewModelConst.QueryHoldDetailKey, 305636 },
            { HoldDetailViewModelConst.QuerySupportListKey, 315198 },
            { HoldDetailViewModelConst.QuerySupportKey, 315198 },
            { HoldDetailViewModelConst.QueryReceiptKey, 304392 },
        };

        /// <summary>
        /// 请求字段名 → 交易服务的字段名
        /// </summary>
        private static readonly Dictionary<string, string> serviceFields = new Dictionary<string, string>
        {
            { "ExchageId", "market_id" }, { "VarietyCode", "variety_code" },
        };

        /// <summary>
        /// 查询进行中
        /// </summary>
        public bool IsLoading
        {
            // Unlike the plain auto-properties around it, IsLoading is stored through the base
            // GetProperty/SetProperty pair, which is keyed by the property expression.
            get { return GetProperty(() => IsLoading); }
            set { SetProperty(() => IsLoading, value); }
        }

        /// <summary>
        /// 正在加载下一页
        /// </summary>
        public bool IsLoadNextPage { get; set; }

        /// <summary>
        /// 调用命名查询服务: 请求字段取自 xmlData, 应答 (消息头带回 key) 交给 Callback; async 时在后台线程
        /// </summary>
        protected void RunService(string serviceName, Dictionary<string, object> esbDic, string xmlData, bool async, string key)
        {
            // Only the text after the last underscore is used as the key into services; a name
            // with no underscore gives -1 + 1 = 0, so the whole name is used. A key that is
            // missing from services makes the indexer throw KeyNotFoundException when run
            // executes, which is on the worker thread when async is true.
            string name = serviceName.Substring(serviceName.LastIndexOf('_') + 1);
            // Each child element of the XML root becomes one request field, and elements with
            // empty text are dropped. For example, <VarietyCode>A</VarietyCode> becomes
            // variety_code = "A". Two children that end up with the same name make ToDictionary
            // throw ArgumentException.
            var fields = XElement.Parse(xmlData).Elements().Where(e => e.Value != "")
                .ToDictionary(e => serviceFields.ContainsKey(e.Name.LocalName) ? serviceFields[e.Name.LocalName] : e.Name.LocalName, e => (object)e.Value);
            System.Action run = () =>
            {
                DataTable dt;
                IT2ESBMessage msg = ContinuousChannel.Send(services[name], fields, out dt);
                // The caller's key travels back in Header.AdditionalInfo, so an overriding
                // Callback can tell which RunService call an answer belongs to.
                msg.Header.AdditionalInfo = key;
                Callback(msg, dt);
            };
            // With async false, RunService returns only after Callback has finished on the calling
            // thread. With true it returns at once, and Callback runs on a thread-pool thread, so
            // an override that touches UI objects must go through the dispatcher.
            if (async)
                Task.Run(run);
            else
                run();
        }

        /// <summary>
        /// 查询中的加载提示
        /// </summary>
        protected LoadingControl loadingControl = new LoadingControl();

        public class LoadingControl
        {
            public bool IsBusy { get; set; }
        }

        /// <summary>
        /// 发送 VT 查询 (系列号 seriesId 的字段在 t2Message 中), 应答在后台线程依次交给各回调
        /// </summary>
        protected void SendQueryT2ESBMessage(string seriesId, List<System.Action<IT2ESBMessage, DataTable>> callbacks, List<string> maintenanceNames,
            Dictionary<string, Dictionary<string, string>> body, Dictionary<string, Dictionary<string, string>> t2Message)
        {
            // The busy flag is raised on the calling thread before the work is queued, so it is
            // already set while the request waits for a pool thread.
            loadingControl.IsBusy = true;
            Task.Run(() =>
            {
                DataTable dt;
                IT2ESBMessage msg = COM.T2Com.T2ESBCommunication.CreateInstance().Query(seriesId, t2Message, out dt);
                // One request serves every callback: each one receives the same msg and dt
                // instances, in list order, on the worker thread.
                foreach (System.Action<IT2ESBMessage, DataTable> callback in callbacks)
                    callback(msg, dt);
            });
        }

        /// <summary>
        /// 命名查询的应答: 记下结果表, 结束加载
        /// </summary>
        protected virtual void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // ResSet is replaced rather than merged, so the previous answer is lost, and a null
            // dataTable leaves ResSet null.
            ResSet = dataTable;
            // IsLoading is cleared before RefreshFinished fires, so handlers already see loading
            // as ended.
            IsLoading = false;
            OnRefreshFinished();
        }

        /// <summary>
        /// 一次查询刷新完成
        /// </summary>
        public event EventHandler RefreshFinished;

        /// <summary>
        /// 分页查询的页号
        /// </summary>
        protected int pageNo;

        public string LeftContainerTitle { get; set; }

        public bool LeftContainerOpen { get; set; }

        /// <summary>
        /// 左侧栏的内容
        /// </summary>
        public object LeftContainer { get; set; }

        /// <summary>
        /// 同步查询: 功能号 pid, 条件为请求字段, 账号为连续交易账号; 应答 (或错误) 在消息上
        /// </summary>
        protected T2ESBMessage Query(int pid, Dictionary<string, string> condition)
        {
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(pid, -1, -1, -1, -1);
            // fund_account is always the first field and always the logged-in account, and any
            // fund_account in condition is skipped so the caller cannot override it. For example,
            // {fund_account: X, prod_code: P} sends keys [fund_account, prod_code] with values
            // [T2Service.Account, P].
            List<string> keys = new List<string> { "fund_account" };
            List<object> values = new List<object> { T2Service.Account };
            foreach (var kv in condition.Where(c => c.Key != "fund_account"))
            {
                keys.Add(kv.Key);
                values.Add(kv.Value);
            }
            // A T2Exception is only logged, with the function number and its ErrorInfo, and the
            // same message is still returned, so callers read the outcome from it. Other exception
            // types propagate to the caller.
            try
            {
                UcfContext.T2.SyncGetDataTable(msg, keys, values);
            }
            catch (T2Exception ex)
            {
                UcfContext.LogError("查询[" + pid + "]: " + ex.ErrorInfo);
            }
            // The cast requires GetT2Esbmsg to have returned a T2ESBMessage; any other
            // IT2ESBMessage implementation throws InvalidCastException here.
            return (T2ESBMessage)msg;
        }

        protected void OnRefreshFinished()
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler handler = RefreshFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 按显示设置转换查询行 (本程序无转换设置: 行原样显示)
        /// </summary>
        protected void convertConfig<T>(ref T model)
        {
        }

        /// <summary>
        /// Lets derived classes raise a change notification by property name through the base
        /// Notify.
        /// </summary>
        protected void NotifyOfPropertyChange(string propertyName)
        {
            Notify(propertyName);
        }
    }

    /// <summary>
    /// 查询窗口: 关闭, 导出, 过滤, 按过滤条件返回
    /// </summary>
    public interface IQueryWindow
    {
        void Close();

        void Export();

        void Filter();

        void Back(System.Collections.Generic.Dictionary<string, string> filter);
    }
}
