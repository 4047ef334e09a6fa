/*
 * Backs a view of the buy-side and sell-side lock details for one lock number, and submits unlock
 * requests. LoadPage and Refresh send two T2ESB queries built from MarketId and LockedNo, each
 * with its own callback. A callback turns the returned DataTable into LockedHoldModel rows on a
 * task and publishes them through ListPurchaseLocked or ListSaleLocked, whose setters raise change
 * notifications. UnLockHold is separate from the queries: it assembles a header, numbered long and
 * short detail sections and a body from TradeManagerInMemory, picks a request code from which
 * sections exist, and sends it. The search and button members return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using COM.DALProvider;
using COM.Interface;
using COM.Model;
using COM.T2Com;
using COM.XmlOperate;
using TORREBEX.Communication;
using SystemModelNameSpace;
using System.Linq;

namespace Privirio.Continuous.Query
{
    public partial class LockDetailViewModel : QueryViewModelBase
    {
        /// <summary>
        /// Maps each Chinese column label used in DealPurchaseLockedDt to the DataTable column name
        /// it is read from. Every label used there must be present, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> dicPurchaseLocked;
        /// <summary>
        /// Same role as dicPurchaseLocked, but for DealSaleLockedDt. It is looked up with the same
        /// labels.
        /// </summary>
        private Dictionary<string, string> dicSaleLocked;

        /// <summary>
        /// Shared instance handed out by GetLockDetailVm, so every caller of that method sees the
        /// same lists and lock number.
        /// </summary>
        private static LockDetailViewModel lockDetailVm;
        private string lockedNo;
        private ObservableCollection<LockedHoldModel> listPurchaseLocked;
        private ObservableCollection<LockedHoldModel> listSaleLocked;

        private decimal purchaseUnLockAmount;
        private decimal saleUnLockAmount;

        /// <summary>
        /// Creates the instance on the first call and returns that same instance afterwards.
        /// Constructing the class directly bypasses this sharing.
        /// </summary>
        public static LockDetailViewModel GetLockDetailVm()
        {
            if (lockDetailVm == null)
                lockDetailVm = new LockDetailViewModel();
            return lockDetailVm;
        }

        /// <summary>
        /// Sent as the MarketId field in both detail queries, so it should be set before LoadPage
        /// or Refresh.
        /// </summary>
        public string MarketId { get; set; }

        /// <summary>
        ///     锁定单号
        /// </summary>
        public string LockedNo
        {
            get { return lockedNo; }
            set
            {
                lockedNo = value;
                RaisePropertyChanged("LockedNo");
            }
        }

        /// <summary>
        ///     买权益锁定
        /// </summary>
        public ObservableCollection<LockedHoldModel> ListPurchaseLocked
        {
            get { return listPurchaseLocked; }
            set
            {
                listPurchaseLocked = value;
                RaisePropertyChanged("ListPurchaseLocked");
            }
        }

        /// <summary>
        ///     卖权益锁定
        /// </summary>
        public ObservableCollection<LockedHoldModel> ListSaleLocked
        {
            get { return listSaleLocked; }
            set
            {
                listSaleLocked = value;
                RaisePropertyChanged("ListSaleLocked");
            }
        }

        /// <summary>
        ///     可解除买权益数量
        /// </summary>
        public decimal PurchaseUnLockAmount
        {
            get { return purchaseUnLockAmount; }
            set
            {
                purchaseUnLockAmount = value;
                RaisePropertyChanged("PurchaseUnLockAmount");
            }
        }

        /// <summary>
        ///     可解除卖权益数量
        /// </summary>
        public decimal SaleUnLockAmount
        {
            get { return saleUnLockAmount; }
            set
            {
                saleUnLockAmount = value;
                RaisePropertyChanged("SaleUnLockAmount");
            }
        }

        /// <summary>
        /// Both queries read the LockedNo property rather than a parameter. Each callback fills
        /// only its own list, so the order in which the replies complete does not affect the
        /// result.
        /// </summary>
        public void LoadPage()
        {
            PurchaseLockedDetailQuery(LockedNo);
            SaleLockedDetailQuery(LockedNo);
        }

        /// <summary>
        /// Sends the same two queries as LoadPage. A list keeps its previous contents until a
        /// non-empty result replaces it.
        /// </summary>
        public void Refresh()
        {
            PurchaseLockedDetailQuery(LockedNo);
            SaleLockedDetailQuery(LockedNo);
        }

        /// <summary>
        /// Holds nothing to release; the call has no effect.
        /// </summary>
        public void UnLoadPage()
        {
        }

        #region 查询→买权益锁定明细查询

        //买权益锁定明细查询
        public void PurchaseLockedDetailQuery(string lockedNo)
        {
            // The callback list is how the reply reaches CallbackPurchaseLockedDetailListQuery.
            // The sale query builds the same message and differs only in this callback.
            var actionList = new List<Action<IT2ESBMessage, DataTable>>();
            actionList.Add(CallbackPurchaseLockedDetailListQuery);

            var maintenanceNameList = new List<string>();
            maintenanceNameList.Add("VT493");

            // The second maintenance name is read from the communication singleton at call time,
            // after the fixed VT493 entry.
            string StrVT493 = T2ESBCommunication.CreateInstance()._StrVT_Cap_Code;
            maintenanceNameList.Add(StrVT493);

            var dicT2Fields = new Dictionary<string, string>();
            dicT2Fields.Add("MarketId", MarketId);
            dicT2Fields.Add("LockedNo", lockedNo);

            // The request fields go under the VT470 section, and an empty dictionary is passed for
            // the other section map.
            var dicT2Message = new Dictionary<string, Dictionary<string, string>> {{"VT470", dicT2Fields}};
            SendQueryT2ESBMessage(QueryLockedInfoSeriesid,
                actionList,
                maintenanceNameList,
                new Dictionary<string, Dictionary<string, string>>(),
                dicT2Message);
        }

        private void CallbackPurchaseLockedDetailListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Close Loading
            if (null != loadingControl)
                loadingControl.IsBusy = false;

            // A null or empty table leaves ListPurchaseLocked unchanged. Otherwise the rows are
            // mapped on a task and the continuation assigns the result. If the mapping throws,
            // t.Result throws inside the continuation and the list is not replaced.
            if (null != dataTable && dataTable.Rows.Count > 0)
                Task.Factory.StartNew(() => DealPurchaseLockedDt(dataTable))
                    .ContinueWith(t => ListPurchaseLocked = t.Result);
        }

        /// <summary>
        /// 处理买权益锁定DataTable
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<LockedHoldModel> DealPurchaseLockedDt(DataTable dt)
        {
            var enumerable = from r in dt.AsEnumerable()
                select new LockedHoldModel
                {
                    // State starts true for every row. Direction "B" becomes UnitContents.Buy, and
                    // any other value, including null, becomes Sale. A DBNull average price yields
                    // 0 rather than null. Columns read as DateTime or decimal must not be null,
                    // because Field<T> with a non-nullable T throws on DBNull.
                    State = true,
                    CommodityName = r.Field<string>(dicPurchaseLocked["合约类型"]),
                    OrderDate = r.Field<DateTime>(dicPurchaseLocked["商品到期日"]),
                    Id = r.Field<string>(dicPurchaseLocked["注册仓单号"]),
                    SpecialMark = r.Field<string>(dicPurchaseLocked["商品特别标记"]),
                    WarehouseName = r.Field<string>(dicPurchaseLocked["交割仓库"]),
                    BusinessDate = r.Field<DateTime>(dicPurchaseLocked["成交日期"]),
                    BuySellFlag =
                        r.Field<string>(dicPurchaseLocked["方向"]) == "B" ? UnitContents.Buy : UnitContents.Sale,
                    Amount = r.Field<decimal>(dicPurchaseLocked["数量"]),
                    ContractRate = r.Field<decimal>(dicPurchaseLocked["当前持仓点价权重"]),
                    AveragePrice = r.Field<decimal?>(dicPurchaseLocked["当前持仓点价均价"]) == null
                        ? (decimal?) 0
                        : r.Field<decimal?>(dicPurchaseLocked["当前持仓点价均价"]),
                    PositionBalance = (decimal?) r.Field<decimal?>(dicPurchaseLocked["权益仓可用仓数量"]),
                    ExclusiveAmount = (decimal?) r.Field<decimal?>(dicPurchaseLocked["权益仓持有数量"]),
                    LongExclusiveAmount = (decimal?) r.Field<decimal?>(dicPurchaseLocked["权益仓持有可用多头持仓数量"]),
                    ShortExclusiveAmount = (decimal?) r.Field<decimal?>(dicPurchaseLocked["权益仓持有可用空头持仓数量"])
                };
            // The query is deferred, so Count() and the collection constructor each run the
            // mapping over the rows. Both happen before the table is cleared and disposed below.
            ObservableCollection<LockedHoldModel> listPurchaseLocked = enumerable.Count() > 0
                ? new ObservableCollection<LockedHoldModel>(enumerable)
                : new ObservableCollection<LockedHoldModel>();
            // The table is cleared and disposed here, so the caller must not use it after this
            // method returns.
            dt.Clear();
            dt.Dispose();
            return listPurchaseLocked;
        }

        #endregion

        #region 查询→卖权益锁定明细查询

        //卖权益锁定明细查询
        public void SaleLockedDetailQuery(string lockedNo)
        {
            var actionList = new List<Action<IT2ESBMessage, DataTable>>();
            actionList.Add(CallbackSaleLockedDetailListQuery);

            var maintenanceNameList = new List<string>();
            maintenanceNameList.Add("VT493");

            string StrVT493 = T2ESBCommunication.CreateInstance()._StrVT_Cap_Code;
            maintenanceNameList.Add(StrVT493);

            var dicT2Fields = new Dictionary<string, string>();
            dicT2Fields.Add("MarketId", MarketId);
            dicT2Fields.Add("LockedNo", lockedNo);

            var dicT2Message = new Dictionary<string, Dictionary<string, string>> {{"VT470", dicT2Fields}};
            SendQueryT2ESBMessage(QueryLockedInfoSeriesid,
                actionList,
                maintenanceNameList,
                new Dictionary<string, Dictionary<string, string>>(),
                dicT2Message);
        }

        //卖权益锁定明细查询回调函数
        private void CallbackSaleLockedDetailListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Close Loading
            if (null != loadingControl)
                loadingControl.IsBusy = false;

            // Follows the same rule as the buy callback: only a non-empty table replaces
            // ListSaleLocked, and the mapping runs on a task.
            if (null != dataTable && dataTable.Rows.Count > 0)
                Task.Factory.StartNew(() => DealSaleLockedDt(dataTable))
                    .ContinueWith(t => ListSaleLocked = t.Result);
        }

        /// <summary>
        /// 处理卖权益锁定DataTable
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<LockedHoldModel> DealSaleLockedDt(DataTable dt)
        {
            // Applies the same row mapping as DealPurchaseLockedDt, including the rules for
            // direction and null average price, but looks column names up through dicSaleLocked.
            var enumerable =
                dt.AsEnumerable().Select(
                    r =>
                        new LockedHoldModel
                        {
                            State = true,
                            CommodityName = r.Field<string>(dicSaleLocked["合约类型"]),
                            OrderDate = r.Field<DateTime>(dicSaleLocked["商品到期日"]),
                            Id = r.Field<string>(dicSaleLocked["注册仓单号"]),
                            SpecialMark = r.Field<string>(dicSaleLocked["商品特别标记"]),
                            WarehouseName = r.Field<string>(dicSaleLocked["交割仓库"]),
                            BusinessDate = r.Field<DateTime>(dicSaleLocked["成交日期"]),
                            BuySellFlag =
                                r.Field<string>(dicSaleLocked["方向"]) == "B" ? UnitContents.Buy : UnitContents.Sale,
                            Amount = r.Field<decimal>(dicSaleLocked["数量"]),
                            ContractRate = r.Field<decimal>(dicSaleLocked["当前持仓点价权重"]),
                            AveragePrice = r.Field<decimal?>(dicSaleLocked["当前持仓点价均价"]) == null
                                ? 0
                                : r.Field<decimal?>(dicSaleLocked["当前持仓点价均价"]),
                            PositionBalance = r.Field<decimal?>(dicSaleLocked["权益仓可用仓数量"]),
                            ExclusiveAmount = r.Field<decimal?>(dicSaleLocked["权益仓持有数量"]),
                            LongExclusiveAmount = r.Field<decimal?>(dicSaleLocked["权益仓持有可用多头持仓数量"]),
                            ShortExclusiveAmount = r.Field<decimal?>(dicSaleLocked["权益仓持有可用空头持仓数量"])
                        });

            dt.Clear();
            dt.Dispose();
            return enumerable.Count() <= 0
                ? new ObservableCollection<LockedHoldModel>()
                : new ObservableCollection<LockedHoldModel>(enumerable);
        }

        #endregion

        #region 解除锁定

        ///<summary>
        /// 解除锁定
        /// </summary>
        /// <param name="longLockPositionDetail">多头解除锁定持仓数据</param>
        /// <param name="shortLockPositionDetail">空头解除锁定持仓数据</param>
        public bool UnLockHold(string tradeAccount, decimal unlockedAmount, string lockedNo,
            List<LockedDetailModel> longLockPositionDetail,
            List<LockedDetailModel> shortLockPositionDetail, out string strMsg)
        {
            // Starts from the dictionary built from ManagerT2ESBMsg.dicEximgrade and adds the lock
            // number, account and amount. decimal.ToString formats the amount with the current
            // culture. Add throws if any of these keys already exists in that dictionary.
            var dicRequest = DataTransform.ConvertToDictionary(ManagerT2ESBMsg.dicEximgrade);
            dicRequest.Add("LockedNo", lockedNo);
            dicRequest.Add("AccountType", tradeAccount);
            dicRequest.Add("UnLockedAmount", unlockedAmount.ToString());
            var dicT2Message = new Dictionary<string, Dictionary<string, string>>();
            dicT2Message.Add(ManagerT2ESBMsg.keyEximgrade, dicRequest);
            // Counts long detail sections plus one, and short entries are not counted. For
            // example, 3 long and 2 short entries end at 4.
            int currentrowCount = 1;
            for (int i = 0; i < longLockPositionDetail.Count; i++)
            {
                // Long entries become sections VT400, VT401 and so on, in list order. Each entry
                // builds its own field map through AddInfoDic, using that section name.
                string indexvalue = (400 + i).ToString();
                dicT2Message.Add("VT" + indexvalue, longLockPositionDetail[i].AddInfoDic("VT" + indexvalue));
                currentrowCount++;
            }
            for (int i = 0; i < shortLockPositionDetail.Count; i++)
            {
                // Short entries become sections VT600, VT601 and so on, in the same way.
                string indexvalue = (600 + i).ToString();
                dicT2Message.Add("VT" + indexvalue, shortLockPositionDetail[i].AddInfoDic("VT" + indexvalue));
            }

            // A new manager is created on each call; it supplies the body values and also sends
            // the request.
            var manage = new TradeManagerInMemory();
            //锁定单号、锁定数量、锁定日期、锁定批次、锁定状态
            Dictionary<string, string> dic = manage.UnlockBodyDic(unlockedAmount);

            Dictionary<string, Dictionary<string, string>> dicBody = new Dictionary<string, Dictionary<string, string>>();
            string vt815;
            string vt816;
            string vt817;
            string vt818;
            string vt819;

            // With no keys, the five body fields are sent as empty strings. Otherwise all five
            // labels must be present, or the lookup throws.
            if (dic.Keys.Count < 1)
            {
                vt815 = "";
                vt816 = "";
                vt817 = "";
                vt818 = "";
                vt819 = "";
            }
            else
            {
                vt815 = dic["锁定单号"];
                vt816 = dic["锁定数量"];
                vt817 = dic["锁定日期"];
                vt818 = dic["锁定批次"];
                vt819 = dic["锁定状态"];
            }

            // The body always has exactly one section, VT801, which holds those five values.
            dicBody.Add("VT801",
                new Dictionary<string, string>
                {
                    {"LockedNoAftOrGood", vt815},
                    {"LockedAmountAftOrGood", vt816},
                    {"LockedDateAftOrGood", vt817},
                    {"LockedBatchAftOrGood", vt818},
                    {"LockedStateAftOrGood", vt819}
                });

            //解锁商品类别固定
            string commodityCategory = "权益";
            // The commodity type is fixed and MemberId is sent empty. CurrentRowCount is added
            // only here, after the loops have finished counting.
            dicRequest.Add("CommodityType", commodityCategory);
            dicRequest.Add("CurrentRowCount", currentrowCount.ToString());
            dicRequest.Add("MemberId", "");
            // Section presence is tested by key substring: a key containing VT4 marks long
            // details, and a key containing VT6 marks short ones.
            bool hasMultiState = dicT2Message.Any(t => t.Key.Contains("VT4"));
            bool hasVacantState = dicT2Message.Any(t => t.Key.Contains("VT6"));
            string key;
            // Both present selects VM_9002, neither selects VM_9008, and exactly one selects
            // VM_9009. For example, two long entries and no short ones give VM_9009. DicCodeParam
            // must contain the chosen code, or the lookup throws.
            if (hasMultiState && hasVacantState) //存在多头和空头状态码
                key = SystemModelNameSpace.DicMenuCodeCollection.DicCodeParam["VM_9002"];
            else if (!hasMultiState && !hasVacantState) //不存在
                key = SystemModelNameSpace.DicMenuCodeCollection.DicCodeParam["VM_9008"];
            else //存在其中一个
                key = SystemModelNameSpace.DicMenuCodeCollection.DicCodeParam["VM_9009"];

            // The return value and strMsg come straight from SendUnlockquest.
            if (manage.SendUnlockquest(key, dicRequest, dicT2Message, dicBody, out strMsg))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region UCButtonControl切换事件

        /// <summary>
        /// No button is handled; the call has no effect for any ID.
        /// </summary>
        public void ButtonClick(int buttonID)
        {
        }

        #endregion

        #region UCSearch切换事件

        /// <summary>
        ///     是否可进行过滤
        /// </summary>
        public bool CanFilter()
        {
            // Filtering is always reported as allowed.
            return true;
        }

        public void ExButtonClick(string key)
        {
        }

        /// <summary>
        ///     获取下拉框数据
        /// </summary>
        public object GetAdapter()
        {
            // No drop-down data is provided, so callers receive null.
            return null;
        }

        /// <summary>
        ///     获取扩展按钮资源
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            // Returns null, so no extension buttons are supplied.
            return null;
        }

        ///	<summary>
        ///	获取所有过滤条件
        ///	</summary>
        public Dictionary<string, string> GetFilters()
        {
            // Returns null instead of a filter map.
            return null;
        }

        ///	<summary>
        ///	过滤
        ///	</summary>
        ///	<param name="dic">查询条件</param>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }

        #endregion
    }
}
