/*
 * Drives a WPF query page for held detail records, their receipt rows and a filterable support
 * list, fed by asynchronous T2 service calls and by synchronous HTTP posts for apply, batch apply
 * and revoke. Each query builds one XML request and tags every RunService call with a fresh GUID,
 * which it stores in one of three key-to-service dictionaries. The overridden Callback reads the
 * reply's AdditionalInfo and routes the DataTable to the receipt handler, the support handler, or
 * by default the hold-detail handler. Each handler converts rows into models on a background task
 * and assigns the result on the dispatcher thread through RunOnUiThread. The support list is shown
 * through a default collection view whose filter follows SelectedHoldSupportProdCode, and LoadPage
 * publishes the instance through a static accessor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using COM.Model;
using COM.T2;
using DB.Database;
using PRIVIRIO.Controls;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using Privirio.Continuous.Query.ContinuousContract.HoldDetail;
using COM;

namespace Privirio.Continuous.Query
{
    public partial class HoldDetailViewModel : QueryViewModelBase
    {
        /// <summary>
        /// Maps the GUID tag of each hold-detail call to its service name; Callback only checks
        /// that this map is non-null, since any tag not found in the receipt or support maps is
        /// treated as a hold-detail reply.
        /// </summary>
        Dictionary<string, string> dicHoldDetail;
        /// <summary>
        /// Tags of receipt requests still awaiting a reply; CallbackReceiptListQuery removes a tag
        /// once its reply is handed to a conversion task, so each GUID takes the receipt path once.
        /// </summary>
        Dictionary<string, string> dicReceipt;
        /// <summary>
        /// Holds tags for both support services, the list and the table, so replies from either go
        /// through CallbackSupportListQuery; a tag is removed after its reply is scheduled.
        /// </summary>
        Dictionary<string, string> dicHoldSupport;

        /// <summary>
        /// Shared by all instances and set only by LoadPage, so the accessor returns null until a
        /// page has loaded and afterwards returns the most recently loaded instance.
        /// </summary>
        static HoldDetailViewModel holdDetailVm = null; //holdDetail页面VM
        public static HoldDetailViewModel GetHoldDetailVm()
        {
            return holdDetailVm;
        }

        /// <summary>
        /// Backing field for LstHoldDetail, null until the first hold-detail reply is converted.
        /// </summary>
        public ObservableCollection<HoldDetailModel> holdDetailList = null; //库存数据列表

        /// <summary>
        /// Only the routing dictionaries are created here; the lists stay null until their replies
        /// arrive, so any code reading them must handle null collections.
        /// </summary>
        public HoldDetailViewModel()
        {
            dicHoldDetail = new Dictionary<string, string>();
            dicReceipt = new Dictionary<string, string>();
            dicHoldSupport = new Dictionary<string, string>();
        }

        /// <summary>
        /// Replaced wholesale on the UI thread after each hold-detail reply; the setter only swaps
        /// the field.
        /// </summary>
        public ObservableCollection<HoldDetailModel> LstHoldDetail
        {
            get { return holdDetailList; }
            set { holdDetailList = value; }
        }

        /// <summary>
        /// Rebuilt by BuildHoldSupportView from each support reply, so with two support services
        /// per query the reply that arrives last decides the contents; LoadHoldSupport sets it to
        /// null beforehand.
        /// </summary>
        public ObservableCollection<HoldDetailModel> ListHoldSupport { get; set; }

        /// <summary>
        /// Default view over ListHoldSupport with HoldSupportFilter attached; refreshing it re-runs
        /// the filter against the currently selected code.
        /// </summary>
        public ICollectionView ListHoldSupportView { get; set; }

        /// <summary>
        /// Distinct trimmed product codes of the latest support list, rebuilt with each support
        /// reply.
        /// </summary>
        public ObservableCollection<string> HoldSupportProdCodes { get; set; }

        string _lastSelectedHoldSupportProdCode;
        /// <summary>
        /// Changing the code re-runs the filter at once, so the support grid narrows to that code;
        /// a null or blank value shows every row.
        /// </summary>
        public string SelectedHoldSupportProdCode
        {
            get { return GetProperty(() => SelectedHoldSupportProdCode); }
            set
            {
                SetProperty(() => SelectedHoldSupportProdCode, value);
                RefreshHoldSupportFilter();
            }
        }

        /// <summary>
        /// Set by DealReceiptDt on the conversion task: zero for an empty or null receipt table,
        /// otherwise the sum over rows of (unassociated difference + associated difference) ×
        /// TransAmt.
        /// </summary>
        public decimal SelectedHoldAmountSum
        {
            get { return GetProperty(() => SelectedHoldAmountSum); }
            set { SetProperty(() => SelectedHoldAmountSum, value); }
        }

        /// <summary>
        /// Replaced with an empty collection by LoadReceipt before each query, and with the
        /// converted rows when the reply arrives.
        /// </summary>
        public ObservableCollection<ReceiptModel> ListReceipt { get; set; }

        /// <summary>
        /// Distinct here is case-sensitive while the filter ignores case, so codes "cu" and "CU"
        /// both appear in the list yet select the same rows. Rows with a null model, a null
        /// ProdCode or a blank code contribute nothing, and a null list yields an empty collection.
        /// </summary>
        private void SyncHoldSupportProdCodes(ObservableCollection<HoldDetailModel> list)
        {
            var codes = (list ?? new ObservableCollection<HoldDetailModel>())
                .Where(x => x != null && x.ProdCode != null && !string.IsNullOrWhiteSpace(x.ProdCode.Code))
                .Select(x => x.ProdCode.Code.Trim())
                .Distinct()
                .ToList();

            HoldSupportProdCodes = new ObservableCollection<string>(codes);
            // Selecting the first code triggers RefreshHoldSupportFilter through the property
            // setter; with no codes the selection becomes null and the filter shows every row.
            SelectedHoldSupportProdCode = codes.FirstOrDefault();
        }

        /// <summary>
        /// A null list is replaced by an empty collection so the view is never built over null.
        /// GetDefaultView returns the one default view for this collection instance, so setting
        /// Filter affects every control bound to that collection.
        /// </summary>
        private void BuildHoldSupportView(ObservableCollection<HoldDetailModel> list)
        {
            ListHoldSupport = list ?? new ObservableCollection<HoldDetailModel>();
            ListHoldSupportView = CollectionViewSource.GetDefaultView(ListHoldSupport);

            if (ListHoldSupportView != null)
            {
                ListHoldSupportView.Filter = HoldSupportFilter;
                ListHoldSupportView.Refresh();
            }

            // Refreshes a second time on the dispatcher thread; this runs inline when called from
            // there, as it is from CallbackSupportListQuery.
            RunOnUiThread(() => RefreshHoldSupportFilter());
        }

        /// <summary>
        /// Returns false for anything that is not a HoldDetailModel and true for every model when
        /// no code is selected. Otherwise it compares trimmed codes ignoring case, so " cu "
        /// matches "CU"; a model with a null ProdCode is hidden once a code is selected.
        /// </summary>
        private bool HoldSupportFilter(object obj)
        {
            var item = obj as HoldDetailModel;
            if (item == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(SelectedHoldSupportProdCode))
            {
                return true;
            }

            return item.ProdCode != null
                && string.Equals(
                    (item.ProdCode.Code ?? string.Empty).Trim(),
                    SelectedHoldSupportProdCode.Trim(),
                    StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Does nothing before the first support reply, because the view is still null then.
        /// </summary>
        private void RefreshHoldSupportFilter()
        {
            if (ListHoldSupportView != null)
            {
                ListHoldSupportView.Refresh();
            }
        }

        /// <summary>
        /// With no Application, or when the caller already owns the dispatcher, the action runs
        /// inline. Otherwise Dispatcher.Invoke runs it synchronously, blocking the calling thread
        /// (here a task continuation) until the UI thread has finished it.
        /// </summary>
        private void RunOnUiThread(Action action)
        {
            if (action == null)
            {
                return;
            }

            var app = Application.Current;
            if (app != null && app.Dispatcher != null && !app.Dispatcher.CheckAccess())
            {
                app.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Clears IsSelect on rows of both LstHoldDetail and ListHoldSupport. A null prodCode
        /// clears every row that has a ProdCode; otherwise only rows whose trimmed code equals the
        /// trimmed argument, ignoring case, are cleared. Rows with a null ProdCode are always left
        /// unchanged.
        /// </summary>
        private void ClearCheckedByProdCode(string prodCode)
        {
            if (LstHoldDetail != null)
            {
                foreach (var tmp in LstHoldDetail)
                {
                    if (tmp.ProdCode == null)
                    {
                        continue;
                    }

                    if (prodCode == null
                        || string.Equals((tmp.ProdCode.Code ?? string.Empty).Trim(),
                               prodCode.Trim(),
                               StringComparison.OrdinalIgnoreCase))
                    {
                        tmp.IsSelect = false;
                    }
                }
            }

            if (ListHoldSupport != null)
            {
                foreach (var tmp in ListHoldSupport)
                {
                    if (tmp.ProdCode == null)
                    {
                        continue;
                    }

                    if (prodCode == null
                        || string.Equals((tmp.ProdCode.Code ?? string.Empty).Trim(),
                               prodCode.Trim(),
                               StringComparison.OrdinalIgnoreCase))
                    {
                        tmp.IsSelect = false;
                    }
                }
            }
        }

        /// <summary>
        /// 页面 Load 时加载
        /// </summary>
        public override void LoadPage()
        {
            // Published before the query starts, so code reaching the instance through
            // GetHoldDetailVm sees it while replies are still pending.
            holdDetailVm = this;
            IsLoading = true;
            // Fires three asynchronous service calls and returns at once; Callback clears
            // IsLoading as the replies arrive.
            HoldDetailQuery();
        }

        /// <summary>
        /// 刷新当前界面根据绑定数据报运（实时性高的页面需要）
        /// </summary>
        public override void RefreshCurrent()
        {
            // Unlike LoadPage, this sets IsLoading through SetProperty and does not republish the
            // static instance.
            SetProperty(() => IsLoading, true);
            HoldDetailQuery();
        }

        /// <summary>
        /// 手动查询合同收款明细
        /// </summary>
        /// <param name="varietyCode"></param>
        public void LoadReceipt(string varietyCode)
        {
            // Replaces the previous receipt rows with an empty collection before the request, so
            // rows for an earlier variety code are gone until the new reply is converted.
            ListReceipt = new ObservableCollection<ReceiptModel>();
            IsLoading = true;
            ReceiptQuery(varietyCode);
        }

        /// <summary>
        /// 手动查询合同收款明细
        /// </summary>
        /// <param name="varietyCode"></param>
        public void QueryReceipt(string varietyCode)
        {
            // Delegates to LoadReceipt, and RefreshReceipt delegates here in turn, so all three
            // entry points send the same request.
            LoadReceipt(varietyCode);
        }

        /// <summary>
        /// 手动查询持有货源
        /// </summary>
        public void LoadHoldSupport()
        {
            // Clears only the collection reference; ListHoldSupportView keeps the old view until
            // BuildHoldSupportView replaces it.
            ListHoldSupport = null;
            IsLoading = true;
            HoldSupportQuery();
        }

        /// <summary>
        /// 刷新合同收款明细
        /// </summary>
        /// <param name="varietyCode"></param>
        public void RefreshReceipt(string varietyCode)
        {
            QueryReceipt(varietyCode);
        }

        /// <summary>
        /// 刷新可质押仓单
        /// </summary>
        public void RefreshHoldSupport()
        {
            LoadHoldSupport();
        }

        /// <summary>
        /// 手动查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
            // The command parameter is ignored; a manual query reissues the same three service
            // calls as LoadPage.
            HoldDetailQuery();
        }

        /// <summary>
        /// 获取持有明细信息
        /// </summary>
        private void HoldDetailQuery()
        {
            // Service names join the query name, ".shengshengHold_" and a key constant; query name
            // Q with key K gives "Q.shengshengHold_K".
            string queryName = Current4Oracle.GetQueryName();
            string holdDetailTable = queryName + ".shengshengHold_" + HoldDetailViewModelConst.QueryHoldDetailKey;
            string supportListfunName = queryName + ".shengshengHold_" + HoldDetailViewModelConst.QuerySupportListKey;
            string supportTableName = queryName + ".shengshengHold_" + HoldDetailViewModelConst.QuerySupportKey;

            var client = new T2Client();

            // The same request fields go to all three services. VarietyCode and TransReasonType
            // are sent empty, and Suit is the only field added with false as its third argument.
            client.AddRequestData("ExchageId", BaseInfo.ExchangeId, true);
            client.AddRequestData("VarietyCode", "", true);
            client.AddRequestData("IsHoldInventory", BaseInfo.IsShowHoldInventory, true);
            client.AddRequestData("IsHoldWarrant", BaseInfo.IsShowHoldWarrant, true);
            client.AddRequestData("IsLend", BaseInfo.IsShowLend, true);
            client.AddRequestData("Suit", BaseInfo.Suit, false);
            client.AddRequestData("TransReasonType", "", true);

            // One XML payload and one ESB dictionary source feed all three calls.
            string vData = client.ConvertRequestInfoToXml();

            // Each call gets a new GUID tag, recorded before RunService so that the reply's
            // AdditionalInfo can be matched in Callback however soon it arrives.
            var holdDetailKey = Guid.NewGuid().ToString();
            dicHoldDetail.Add(holdDetailKey, holdDetailTable);
            RunService(holdDetailTable, client.getT2EsbDic(), vData, true, holdDetailKey);

            // Both support services register in dicHoldSupport, so their replies share one
            // handler.
            var supportListKey = Guid.NewGuid().ToString();
            dicHoldSupport.Add(supportListKey, supportListfunName);
            RunService(supportListfunName, client.getT2EsbDic(), vData, true, supportListKey);

            var supportKey = Guid.NewGuid().ToString();
            dicHoldSupport.Add(supportKey, supportTableName);
            RunService(supportTableName, client.getT2EsbDic(), vData, true, supportKey);
        }

        /// <summary>
        /// 获取合同收款明细
        /// </summary>
        /// <param name="varietyCode"></param>
        private void ReceiptQuery(string varietyCode)
        {
            // Only VarietyCode and the exchange id are sent, with varietyCode passed as given.
            string queryName = Current4Oracle.GetQueryName();
            string receiptTable = queryName + ".shengshengHold_" + HoldDetailViewModelConst.QueryReceiptKey;
            var client = new T2Client();

            client.AddRequestData("VarietyCode", varietyCode, true);
            client.AddRequestData("ExchageId", BaseInfo.ExchangeId, true);

            string vData = client.ConvertRequestInfoToXml();

            var receiptkey = Guid.NewGuid().ToString();
            // Callback checks dicReceipt first, so a receipt tag is routed to the receipt handler
            // ahead of the other two maps.
            dicReceipt.Add(receiptkey, receiptTable);
            RunService(receiptTable, client.getT2EsbDic(), vData, true, receiptkey);
        }

        /// <summary>
        /// 获取持有货源
        /// </summary>
        private void HoldSupportQuery()
        {
            // Repeats the support half of HoldDetailQuery with identical request fields, without
            // asking for hold details again.
            string queryName = Current4Oracle.GetQueryName();
            string supportListfunName = queryName + ".shengshengHold_" + HoldDetailViewModelConst.QuerySupportListKey;
            string supportTableName = queryName + ".shengshengHold_" + HoldDetailViewModelConst.QuerySupportKey;

            var client = new T2Client();
            client.AddRequestData("ExchageId", BaseInfo.ExchangeId, true);
            client.AddRequestData("VarietyCode", "", true);
            client.AddRequestData("IsHoldInventory", BaseInfo.IsShowHoldInventory, true);
            client.AddRequestData("IsHoldWarrant", BaseInfo.IsShowHoldWarrant, true);
            client.AddRequestData("IsLend", BaseInfo.IsShowLend, true);
            client.AddRequestData("Suit", BaseInfo.Suit, false);
            client.AddRequestData("TransReasonType", "", true);
            string vData = client.ConvertRequestInfoToXml();

            var supportListKey = Guid.NewGuid().ToString();
            dicHoldSupport.Add(supportListKey, supportListfunName);
            RunService(supportListfunName, client.getT2EsbDic(), vData, true, supportListKey);
            var supportKey = Guid.NewGuid().ToString();
            dicHoldSupport.Add(supportKey, supportTableName);
            RunService(supportTableName, client.getT2EsbDic(), vData, true, supportKey);
        }

        /// <summary>
        /// 持有明细回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        protected override void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            try
            {
                // The GUID set as the tag in RunService comes back here and decides which handler
                // gets the table.
                string key = esbmsg.Header.AdditionalInfo;
                // A reply without a tag cannot be routed, so it is dropped after the loading flag
                // is cleared.
                if (string.IsNullOrWhiteSpace(key) || dicHoldDetail == null)
                {
                    IsLoading = false;
                    return;
                }

                // Checks go in order: receipt tags, then support tags. Any other tag, including
                // every key from dicHoldDetail, falls through to the hold-detail branch.
                if (dicReceipt.Keys.Contains(key))
                {
                    //合同收款明细回调
                    CallbackReceiptListQuery(esbmsg, dataTable);
                }
                else if (dicHoldSupport.Keys.Contains(key))
                {
                    //持有货源回调
                    CallbackSupportListQuery(esbmsg, dataTable);
                }
                else
                {
                    //持有明细回调
                    Task<ObservableCollection<HoldDetailModel>>.Factory.StartNew(() => DealDt(dataTable))
                        .ContinueWith(t => RunOnUiThread(() => LstHoldDetail = t.Result));
                    // The conversion runs on a task and may still be in progress when
                    // base.Callback runs, so LstHoldDetail may not yet be replaced at that point.
                    base.Callback(esbmsg, dataTable);
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                WindowHelper.ShowMessageDialog("Exception：" + ex.Message);
            }
            finally
            {
                // Clears IsLoading after every reply, including replies whose conversion task is
                // still running.
                IsLoading = false;
            }
        }

        /// <summary>
        /// 合同收款明细回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackReceiptListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            try
            {
                // Reads the tag again so the key can be removed from dicReceipt once the
                // conversion is scheduled.
                string key = esbmsg.Header.AdditionalInfo;
                if (string.IsNullOrWhiteSpace(key) || dicReceipt == null)
                {
                    return;
                }

                //合同收款明细
                DataTable receiptDt = dataTable;
                // The task captures the table through a local; ListReceipt is assigned on the UI
                // thread after DealReceiptDt completes.
                Task<ObservableCollection<ReceiptModel>>.Factory.StartNew(() => DealReceiptDt(receiptDt))
                    .ContinueWith(t => RunOnUiThread(() => ListReceipt = t.Result));

                // The key is removed right after scheduling, before the conversion finishes, so a
                // second reply with the same tag would take the hold-detail branch.
                dicReceipt.Remove(key);
            }
            catch (Exception ex)
            {
                IsLoading = false;
                WindowHelper.ShowMessageDialog("CallbackReceiptListQuery->" + ex.Message);
            }
        }

        /// <summary>
        /// 可质押持有货源回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackSupportListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            try
            {
                string key = esbmsg.Header.AdditionalInfo;
                if (string.IsNullOrWhiteSpace(key) || dicHoldSupport == null)
                {
                    return;
                }

                DataTable supportDataTable = dataTable;
                Task<ObservableCollection<HoldDetailModel>>.Factory.StartNew(() => DealSupportDt(supportDataTable))
                    .ContinueWith(t => RunOnUiThread(() =>
                    {
                        var list = t.Result;
                        // Building the view before syncing the codes matters: setting
                        // SelectedHoldSupportProdCode in SyncHoldSupportProdCodes refreshes
                        // ListHoldSupportView, and only after BuildHoldSupportView does that view
                        // sit over this list.
                        BuildHoldSupportView(list);
                        SyncHoldSupportProdCodes(list);
                    }));

                // Only this reply's tag is removed; the other support service's tag stays until
                // its own reply arrives.
                dicHoldSupport.Remove(key);
            }
            catch (Exception ex)
            {
                IsLoading = false;
                WindowHelper.ShowMessageDialog("CallbackSupportListQuery->" + ex.Message);
            }
        }

        /// <summary>
        /// 绑定持有明细数据
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<HoldDetailModel> DealDt(DataTable dt)
        {
            // Expects a non-null table; an empty one yields an empty list.
            ObservableCollection<HoldDetailModel> list = new ObservableCollection<HoldDetailModel>();
            if (dt.Rows.Count <= 0)
            {
                return list;
            }

            int foreachRowCount = 0;
            // DefaultView.Table is the same DataTable, so rows are read in table order with no
            // view sort or filter applied.
            foreach (DataRow row in dt.DefaultView.Table.Rows)
            {
                try
                {
                    foreachRowCount++;
                    // On every 100th row (100, 200, ...), when IsLoadNextPage equals false, the
                    // loading flag is cleared early while conversion goes on.
                    if (foreachRowCount % 100 == 0 && int.Equals(IsLoadNextPage, false))
                    {
                        IsLoading = false;
                    }

                    // Convert.ToString turns DBNull into an empty string, but Convert.ToDecimal
                    // throws on DBNull, so a row with a null TRANS_AMT, BASIS_QTY, BEF_JM_DAY or
                    // HANDLE_AMT goes to the catch below and is left out of the list.
                    HoldDetailModel model = new HoldDetailModel();
                    model.IsSelect = false;
                    model.HoldDetailNo = Convert.ToString(row["HOLD_DETAIL_NO"]);
                    model.BDate = Convert.ToString(row["B_DATE"]);
                    model.ReceiptNo = Convert.ToString(row["RECEIPT_NO"]);
                    model.BefJmNo = Convert.ToString(row["BEF_JM_NO"]);
                    model.TransReasonType = Convert.ToString(row["TRANS_REASON_TYPE"]);
                    model.BizDate = Convert.ToString(row["BIZ_DATE"]);
                    model.TransAmt = Convert.ToDecimal(row["TRANS_AMT"]);

                    model.ClientCode = new CodeModel() { Code = Convert.ToString(row["CLIENT_CODE"]), CodeName = Convert.ToString(row["CLIENT_NAME"]) };
                    model.ProdCode = new CodeModel() { Code = Convert.ToString(row["PROD_CODE"]), CodeName = Convert.ToString(row["PROD_NAME"]) };
                    model.SubProdCode = new CodeModel() { Code = Convert.ToString(row["SUB_PROD_CODE"]), CodeName = Convert.ToString(row["SUB_PROD_NAME"]) };
                    model.BrandCode = new CodeModel() { Code = Convert.ToString(row["BRAND_CODE"]), CodeName = Convert.ToString(row["BRAND_NAME"]) };
                    model.ProdGradeCode = new CodeModel() { Code = Convert.ToString(row["PROD_GRADE_CODE"]), CodeName = Convert.ToString(row["PROD_GRADE_NAME"]) };
                    model.BasisQty = Convert.ToDecimal(row["BASIS_QTY"]);
                    model.UnitCode = new CodeModel() { Code = Convert.ToString(row["UNIT_CODE"]), CodeName = Convert.ToString(row["UNIT_NAME"]) };
                    model.BefJmDay = Convert.ToDecimal(row["BEF_JM_DAY"]);
                    model.IsFundOccupation = new CodeModel() { Code = Convert.ToString(row["IS_FUND_OCCUPATION"]), CodeName = Convert.ToString(row["IS_FUND_OCCUPATION_NAME"]) };
                    model.HandleAmt = Convert.ToDecimal(row["HANDLE_AMT"]);
                    model.T2GoodsClassCode = new CodeModel() { Code = Convert.ToString(row["VARIETY_CODE"]), CodeName = Convert.ToString(row["VARIETY_NAME"]) };

                    list.Add(model);
                }
                catch (Exception ex)
                {
                    // Shows the 1-based row position counted above and moves on to the next row,
                    // so one bad row does not abort the list.
                    WindowHelper.ShowInfoDialog("持有明细转换模型异常，行位置：" + foreachRowCount.ToString() + "--" + ex.Message);
                }
            }

            return list;
        }

        /// <summary>
        /// 绑定持有明细对应合同收款明细
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<ReceiptModel> DealReceiptDt(DataTable dt)
        {
            // Accepts a null table, which, like an empty one, resets the summed amount to zero.
            ObservableCollection<ReceiptModel> list = new ObservableCollection<ReceiptModel>();
            if (dt == null || dt.Rows.Count <= 0)
            {
                SelectedHoldAmountSum = 0.00m;
                return list;
            }

            // Accepts an optional minus sign, digits and an optional fraction: "12" and "-3.5"
            // pass, while "1,000", "+2", ".5" and "1e3" fail and become "0".
            string hasNumReg = @"^-?\d+(\.\d+)?$"; //匹配数字

            Decimal assAmountSum = 0.00m; //协会部分合计
            Decimal unAssAmountSum = 0.00m; //非协会部分合计

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ReceiptModel model = new ReceiptModel();
                DataRow row = dt.Rows[i];

                model.UnAssDifference = Convert.ToString(row["UNASSOCIATION_DIFFERENCE"]);
                string c = model.UnAssDifference;
                // Blank and non-numeric differences both end up as "0", so the Convert.ToDecimal
                // calls below only see strings the pattern accepts.
                if (string.IsNullOrWhiteSpace(c))
                {
                    model.UnAssDifference = "0";
                }

                if (!System.Text.RegularExpressions.Regex.IsMatch(model.UnAssDifference, hasNumReg))
                {
                    model.UnAssDifference = "0";
                }

                model.AssDifference = Convert.ToString(row["ASSOCIATION_DIFFERENCE"]);
                string d = model.AssDifference;
                if (string.IsNullOrWhiteSpace(d))
                {
                    model.AssDifference = "0";
                }

                if (!System.Text.RegularExpressions.Regex.IsMatch(model.AssDifference, hasNumReg))
                {
                    model.AssDifference = "0";
                }

                model.ReceiptType = new CodeModel() { Code = Convert.ToString(row["RECEIPT_TYPE"]), CodeName = Convert.ToString(row["RECEIPT_TYPE_NAME"]) };
                model.ReceiptNo = Convert.ToString(row["RECEIPT_NO"]);
                model.ReceiptClass = Convert.ToString(row["RECEIPT_CLASS"]);
                model.MemberCode = new CodeModel() { Code = Convert.ToString(row["MEMBER_CODE"]), CodeName = Convert.ToString(row["MEMBER_NAME"]) };
                // There is no per-row catch here, so a TRANS_AMT that cannot be converted ends the
                // whole conversion rather than skipping the row.
                model.TransAmt = Convert.ToDecimal(row["TRANS_AMT"]);
                model.UnAssText = Convert.ToString(row["UNASSOCIATION_PART"]);
                model.AssText = Convert.ToString(row["ASSOCIATION_PART"]);
                model.UnAssTextRate = Convert.ToString(row["UNASSOCIATION_RATE"]);
                model.AssTextRate = Convert.ToString(row["ASSOCIATION_RATE"]);
                model.BefJmDay = Convert.ToString(row["BEF_JM_DAY"]);
                model.ReceiptStatus = new CodeModel() { Code = Convert.ToString(row["RECEIPT_STATUS"]), CodeName = Convert.ToString(row["RECEIPT_STATUS_NAME"]) };
                model.FrozenStatus = new CodeModel() { Code = Convert.ToString(row["FROZEN_STATUS"]), CodeName = Convert.ToString(row["FROZEN_STATUS_NAME"]) };
                model.Date1 = Convert.ToString(row["RECEIPT_DATE"]);
                model.Date2 = Convert.ToString(row["DELIVER_DATE"]);
                model.Date3 = Convert.ToString(row["FORCE_DELIVER_DATE"]);

                // Each row adds both differences times its amount: UnAss "0.2", Ass "0.3" and
                // TransAmt 100 add 20 + 30 = 50 to the total.
                unAssAmountSum += Convert.ToDecimal(model.UnAssDifference) * model.TransAmt;
                assAmountSum += Convert.ToDecimal(model.AssDifference) * model.TransAmt;

                list.Add(model);
            }

            // Written from the conversion task after all rows are summed, before the list is
            // returned.
            SelectedHoldAmountSum = unAssAmountSum + assAmountSum;

            return list;
        }

        /// <summary>
        /// 绑定可质押持有货源数据
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<HoldDetailModel> DealSupportDt(DataTable dt)
        {
            // Same shape as DealDt, reading five more columns; a DBNull in SUPPORT_AMT also makes
            // its row drop out.
            ObservableCollection<HoldDetailModel> list = new ObservableCollection<HoldDetailModel>();
            if (dt.Rows.Count <= 0)
            {
                return list;
            }

            int foreachRowCount = 0;
            foreach (DataRow row in dt.DefaultView.Table.Rows)
            {
                try
                {
                    foreachRowCount++;
                    if (foreachRowCount % 100 == 0 && int.Equals(IsLoadNextPage, false))
                    {
                        IsLoading = false;
                    }

                    HoldDetailModel model = new HoldDetailModel();
                    model.IsSelect = false;
                    model.HoldDetailNo = Convert.ToString(row["HOLD_DETAIL_NO"]);
                    model.BDate = Convert.ToString(row["B_DATE"]);
                    model.ReceiptNo = Convert.ToString(row["RECEIPT_NO"]);
                    model.BefJmNo = Convert.ToString(row["BEF_JM_NO"]);
                    model.TransReasonType = Convert.ToString(row["TRANS_REASON_TYPE"]);
                    model.BizDate = Convert.ToString(row["BIZ_DATE"]);
                    model.TransAmt = Convert.ToDecimal(row["TRANS_AMT"]);
                    model.ClientCode = new CodeModel() { Code = Convert.ToString(row["CLIENT_CODE"]), CodeName = Convert.ToString(row["CLIENT_NAME"]) };
                    model.ProdCode = new CodeModel() { Code = Convert.ToString(row["PROD_CODE"]), CodeName = Convert.ToString(row["PROD_NAME"]) };
                    model.SubProdCode = new CodeModel() { Code = Convert.ToString(row["SUB_PROD_CODE"]), CodeName = Convert.ToString(row["SUB_PROD_NAME"]) };
                    model.BrandCode = new CodeModel() { Code = Convert.ToString(row["BRAND_CODE"]), CodeName = Convert.ToString(row["BRAND_NAME"]) };
                    model.ProdGradeCode = new CodeModel() { Code = Convert.ToString(row["PROD_GRADE_CODE"]), CodeName = Convert.ToString(row["PROD_GRADE_NAME"]) };
                    model.BasisQty = Convert.ToDecimal(row["BASIS_QTY"]);
                    model.UnitCode = new CodeModel() { Code = Convert.ToString(row["UNIT_CODE"]), CodeName = Convert.ToString(row["UNIT_NAME"]) };
                    model.BefJmDay = Convert.ToDecimal(row["BEF_JM_DAY"]);
                    model.IsFundOccupation = new CodeModel() { Code = Convert.ToString(row["IS_FUND_OCCUPATION"]), CodeName = Convert.ToString(row["IS_FUND_OCCUPATION_NAME"]) };
                    model.HandleAmt = Convert.ToDecimal(row["HANDLE_AMT"]);
                    model.T2GoodsClassCode = new CodeModel() { Code = Convert.ToString(row["VARIETY_CODE"]), CodeName = Convert.ToString(row["VARIETY_NAME"]) };
                    model.SupportAmt = Convert.ToDecimal(row["SUPPORT_AMT"]);
                    model.MarketPlace = Convert.ToString(row["MARKET_PLACE"]);
                    model.Date = Convert.ToString(row["RECEIPT_DATE"]);
                    model.BillReasonType = Convert.ToString(row["BILL_REASON_TYPE"]);
                    model.MemberCode = new CodeModel() { Code = Convert.ToString(row["MEMBER_CODE"]), CodeName = Convert.ToString(row["MEMBER_NAME"]) };

                    list.Add(model);
                }
                catch (Exception ex)
                {
                    WindowHelper.ShowInfoDialog("持有货源转换模型异常，行位置：" + foreachRowCount.ToString() + "--" + ex.Message);
                }
            }

            return list;
        }

        /// <summary>
        /// 持有明细按钮质押申请
        /// </summary>
        /// <param name="goodsCode">货点代码</param>
        /// <param name="holdDetailNo">持有明细代码</param>
        /// <param name="holdAmount">质押吨位</param>
        /// <param name="receiptNo">合同代码</param>
        /// <param name="strMsg">查询结果集</param>
        public bool SupportApply(string goodsCode, string holdDetailNo, decimal holdAmount, string receiptNo, out string strMsg)
        {
            // IsLoading brackets the synchronous HTTP post and is cleared in finally on every
            // path.
            IsLoading = true;
            bool bResult = true;
            try
            {
                var request = new HoldDetailRequest(goodsCode, holdDetailNo, holdAmount, receiptNo);
                var response = HoldDetailHttpClient.PostApply(request);
                // Code 0 means success. On either outcome strMsg carries the server's Msg, and an
                // exception returns false with its message.
                if (int.Equals(response.Code, 0))
                {
                    strMsg = response.Msg;
                }
                else
                {
                    strMsg = response.Msg;
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                strMsg = ex.Message;
            }
            finally
            {
                IsLoading = false;
            }

            return bResult;
        }

        /// <summary>
        /// 持有列表货源质押申请
        /// </summary>
        /// <param name="holdList">列表选中的数据</param>
        /// <param name="receiptNo">持有合同</param>
        /// <param name="strMsg">返回结果</param>
        public bool SupportApply(IList<HoldDetailModel> holdList, string receiptNo, out string strMsg)
        {
            // The loading flag is set before validation and cleared on both early returns as well
            // as in finally.
            IsLoading = true;
            bool bResult = true;
            if (holdList == null || holdList.Count <= 0)
            {
                strMsg = "持有数据集合为空!";
                IsLoading = false;
                return false;
            }

            var items = new List<SupportItemRequest>();
            int failCount = 0;
            int emptyGoodsCodeCount = 0;
            int invalidAmountCount = 0;

            for (int i = 0; i < holdList.Count; i++)
            {
                var tmp = holdList[i];
                // A missing HoldDetailNo is sent as an empty string; only the goods code and the
                // amount decide whether a row is skipped.
                string holdDetailNo = tmp.HoldDetailNo ?? string.Empty;

                // The goods code comes from WarrantGoods, trimmed; a null WarrantGoods or a blank
                // code counts as a failure without reaching the server.
                string goodsCode = tmp.WarrantGoods != null
                    ? (tmp.WarrantGoods.GoodsCode ?? string.Empty).Trim()
                    : string.Empty;
                if (string.IsNullOrWhiteSpace(goodsCode))
                {
                    failCount++;
                    emptyGoodsCodeCount++;
                    continue;
                }

                // The pledged amount is HandleAmt plus HandleTemporaryAmt, e.g. 5 + 2 = 7; totals
                // of zero or below, such as 0 + 0 or 3 + -4, count as invalid.
                decimal holdAmount = tmp.HandleAmt + tmp.HandleTemporaryAmt;
                if (!(holdAmount > 0))
                {
                    failCount++;
                    invalidAmountCount++;
                    continue;
                }

                items.Add(new SupportItemRequest
                {
                    goodsCode = goodsCode,
                    holdDetailNo = holdDetailNo,
                    holdAmount = holdAmount,
                });
            }

            // When every row failed locally, no request is sent: one missing code and two zero
            // amounts give a failure count of 3, with both reasons listed.
            if (items.Count <= 0)
            {
                strMsg = string.Format(
                    "未提交任何有效质押明细（成功0笔，失败{0}笔{1}{2}）",
                    failCount,
                    emptyGoodsCodeCount > 0 ? "，货点代码缺失 " + emptyGoodsCodeCount + " 笔" : string.Empty,
                    invalidAmountCount > 0 ? "，质押吨位必须大于0 " + invalidAmountCount + " 笔" : string.Empty);
                IsLoading = false;
                return false;
            }

            try
            {
                var request = new HoldBatchSupportRequest(items.ToArray(), receiptNo);
                var response = HoldDetailHttpClient.PostApplyBatch(request);
                if (int.Equals(response.Code, 0))
                {
                    var summary = HoldSupportModel.BuildSuccessSummary(response.Data);
                    // Items the server did not return in Data count as failed: 4 items sent and 3
                    // returned add 1 to any local failures.
                    int availableCount = response.Data == null ? 0 : response.Data.Length;
                    failCount += Math.Max(items.Count - availableCount, 0);

                    // bResult stays true in both branches; a partial success shows only in strMsg.
                    if (failCount <= 0)
                    {
                        strMsg = string.Format("接口调用成功，合计{0}笔质押申请已提交（成功{1}笔）。{2}",
                            availableCount,
                            availableCount,
                            summary);
                    }
                    else
                    {
                        var failMessages = new List<string>();
                        if (emptyGoodsCodeCount > 0)
                        {
                            failMessages.Add("货点代码缺失 " + emptyGoodsCodeCount + " 笔");
                        }

                        if (invalidAmountCount > 0)
                        {
                            failMessages.Add("质押吨位必须大于0 " + invalidAmountCount + " 笔");
                        }

                        // Local reasons are listed when there are any; if every failure came from
                        // the server's shortfall, its Msg serves as the detail.
                        string failDetail = failMessages.Count > 0 ? string.Join("，", failMessages) : response.Msg;

                        // The total is server-accepted items plus all failures: 3 accepted, 1
                        // shortfall and 2 local rejects give 6.
                        strMsg = string.Format("批量质押部分成功，总计{0}笔（成功{1}笔，失败{2}笔：{3}）。{4}",
                            availableCount + failCount,
                            availableCount,
                            failCount,
                            failDetail,
                            summary);
                    }
                }
                else
                {
                    strMsg = response.Msg;
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                strMsg = ex.Message;
            }
            finally
            {
                IsLoading = false;
            }

            return bResult;
        }

        /// <summary>
        /// 质押撤回
        /// </summary>
        /// <param name="mortgageNo">质押编号</param>
        /// <param name="strMsg">查询结果集</param>
        public bool SupportRevoke(string mortgageNo, out string strMsg)
        {
            bool bResult = true;
            // The number is wrapped into a one-element JSON-style array string, so M1 becomes
            // ["M1"].
            IList<string> mortgageNoList = new List<string> { mortgageNo };//质押编号
            string mortgageNoListStr = "[\"" + string.Join("\",\"", mortgageNoList) + "\"]";

            var ipList = GetLocalIp();
            // Uses the first IPv4 address found, and the loopback address when none was found or
            // the lookup failed.
            string strIp = ipList != null && ipList.Count > 0 ? ipList[0] : "127.0.0.1";

            string strMac = "";
            // Takes the MAC of the first adapter named "本地连接" or whose name contains "Local Area
            // Connection", as hex digits without separators; with no such adapter the MAC is sent
            // empty.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (string.Equals(adapter.Name, "本地连接") || adapter.Name.Contains("Local Area Connection"))
                {
                    strMac = adapter.GetPhysicalAddress().ToString();
                    break;
                }
            }

            var request = new HoldMortgageRequest(mortgageNoListStr, BaseInfo.UserID, strIp, strMac);
            // There is no catch here and no loading flag, so an exception from the post reaches
            // the caller.
            var response = HoldDetailHttpClient.PostRevoke(request);

            if (int.Equals(response.Code, 0))
            {
                strMsg = response.Msg;
            }
            else
            {
                strMsg = response.Msg;
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        private List<string> GetLocalIp()
        {
            // Collects every IPv4 address of the host name and skips IPv6 entries. On a DNS
            // failure a dialog is shown and the addresses gathered so far, possibly none, are
            // returned.
            List<string> lstIp = new List<string>();
            try
            {
                string hostName = Dns.GetHostName();
                IPHostEntry ipEntry = Dns.GetHostEntry(hostName);

                foreach (var t in ipEntry.AddressList)
                {
                    if (!(t is System.Net.IPAddress ipa) ||
                        ipa.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        continue;
                    }
                    string strAddr = ipa.ToString();
                    lstIp.Add(strAddr);
                }
            }
            catch (Exception ex)
            {
                WindowHelper.ShowMessageDialog("获取服务器IP失败" + ex.Message);
            }

            return lstIp;
        }

        /// <summary>
        /// 提交持有明细
        /// </summary>
        /// <param name="holdDetailList"></param>
        public void SubmitSwap(ObservableCollection<HoldDetailModel> holdDetailList)
        {
            // A row lands in both lists when both amounts are positive; nothing is collected
            // unless LstHoldDetail already has rows.
            var detailNoList = new List<HoldDetailModel>();
            var temporaryNoList = new List<HoldDetailModel>();

            if (LstHoldDetail != null && LstHoldDetail.Count > 0 && holdDetailList != null && holdDetailList.Count > 0)
            {
                foreach (var tmp in holdDetailList)
                {
                    if (tmp.HandleAmt > 0)
                    {
                        detailNoList.Add(tmp);
                    }

                    if (tmp.HandleTemporaryAmt > 0)
                    {
                        temporaryNoList.Add(tmp);
                    }
                }
            }

            if (detailNoList.Count == 0 && temporaryNoList.Count == 0)
            {
                WindowHelper.ShowMessageDialog("请至少选择一条数据提交");
                return;
            }

            var batchItems = new List<ApplyItemRequest>();

            // Rows are merged by HoldDetailNo using ordinal comparison; a repeated number
            // overwrites HandleAmt instead of adding to it, so the last row wins.
            foreach (var tmp in detailNoList)
            {
                var item = batchItems.FirstOrDefault(x => string.Equals(x.HoldDetailNo, tmp.HoldDetailNo));
                // Convert.ToInt32 rounds to the nearest whole number with halves to even: 2.5
                // becomes 2, 3.5 becomes 4, and 0.4 becomes 0 even though it passed the > 0 check.
                int handleAmt = Convert.ToInt32(tmp.HandleAmt);
                if (item == null)
                {
                    batchItems.Add(new ApplyItemRequest
                    {
                        HoldDetailNo = tmp.HoldDetailNo,
                        HandleAmt = handleAmt,
                        HandleTemporaryAmt = 0,
                        TransReasonType = tmp.TransReasonType,
                    });
                    continue;
                }

                item.HandleAmt = handleAmt;
            }

            // This pass sets HandleTemporaryAmt on the item from the first pass, so a row with
            // HandleAmt 10 and HandleTemporaryAmt 5 becomes one item {10, 5}; rows found only here
            // get HandleAmt 0.
            foreach (var tmp in temporaryNoList)
            {
                var item = batchItems.FirstOrDefault(x => string.Equals(x.HoldDetailNo, tmp.HoldDetailNo));
                int handleTemporaryAmt = Convert.ToInt32(tmp.HandleTemporaryAmt);
                if (item == null)
                {
                    batchItems.Add(new ApplyItemRequest
                    {
                        HoldDetailNo = tmp.HoldDetailNo,
                        HandleAmt = 0,
                        HandleTemporaryAmt = handleTemporaryAmt,
                        TransReasonType = tmp.TransReasonType,
                    });
                    continue;
                }

                item.HandleTemporaryAmt = handleTemporaryAmt;
            }

            if (batchItems.Count == 0)
            {
                WindowHelper.ShowMessageDialog("请至少选择一条数据提交");
                return;
            }

            IsLoading = true;
            bool isSuccess = false;
            string resultString = string.Empty;

            // The post runs on a task; results reach the continuation through captured locals,
            // which it reads only after the task has completed.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var response = HoldDetailHttpClient.PostApplyBatch(new HoldBatchApplyRequest(batchItems.ToArray()));
                    isSuccess = response.Code == 0;
                    resultString = response.Msg;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    resultString = "提交异常：" + ex.Message;
                }
            }).ContinueWith(t => RunOnUiThread(() =>
            {
                IsLoading = false;
                // A failed post with a blank message shows no dialog at all.
                if (isSuccess)
                {
                    WindowHelper.ShowInfoDialog("提交成功，转换/转临时请求已受理");
                }
                else if (!string.IsNullOrWhiteSpace(resultString))
                {
                    WindowHelper.ShowMessageDialog(resultString);
                }
            }));
        }

        /// <summary>
        /// 判断是否可以导出
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Export is offered at all times.
            return true;
        }

        /// <summary>
        /// 导出Excel等
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        public override bool Export2Excel(string file, out string result)
        {
            result = string.Empty;
            return true;
        }
    }
}
