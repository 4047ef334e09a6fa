/*
 * Drives a query panel for positions ("holds") and their lock records, and sends lock requests.
 * RefreshCurrent builds code-to-text dictionaries from the HoldBs and LockedStatus enums. Those
 * dictionaries must exist before any query result arrives, because both row converters look codes
 * up in them. HoldQuery and LockPositionQuery pass the account, batch number and filter values to
 * a background worker assembly. The worker's DataTable comes back to a callback that converts the
 * rows on a pool thread and then assigns ListHold or ListLock on the synchronization context that
 * was current when the callback ran. LoadPage and UnLoadPage move Plan and SalePlan between the
 * view model and a shared cache, and LoadPage also publishes this instance through a static
 * accessor.
 */
namespace Privirio.Continuous.Query
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Data;
    using COM;
    using COM.Model;
    using COM.T2;
    using TORREBEX.Communication;
    using COM.TQ;
    using System.Threading.Tasks;
    using System.Collections.Concurrent;

    public partial class LockHoldViewModel : QueryViewModelBase
    {
        private string mLockedNo;
        private string mLockedStatus;
        private string purchasePlan;
        /// <summary>
        /// Maps a HoldBs enum value, as a string, to its description; GetHoldBs fills it, and both
        /// row converters read it for the direction, variety type, hold type and hedge columns.
        /// </summary>
        private Dictionary<string, string> dicHold;
        /// <summary>
        /// Maps a LockedStatus enum value, as a string, to its description; GetLockedStatus fills
        /// it and only DealLockDt reads it.
        /// </summary>
        private Dictionary<string, string> dicLock;
        /// <summary>
        /// Set by LoadPage, so GetLockHoldVm returns null until a page has loaded, and afterwards
        /// the most recently loaded instance.
        /// </summary>
        private static LockHoldViewModel lockHoldVm = null;
        private string salePlan;
        private string plan;
        private string canLockAmount;
        private ObservableCollection<HoldModel> listHold;
        private ObservableCollection<LockedHoldModel> listLock;

        public static LockHoldViewModel GetLockHoldVm()
        {
            return lockHoldVm;
        }

        public string PurchasePlan
        {
            get{ return this.purchasePlan; }
            set{ this.purchasePlan = value; }
        }

        public string SalePlan
        {
            get{ return this.salePlan; }
            set{ this.salePlan = value; }
        }

        public string Plan
        {
            get{ return this.plan; }
            set{ this.plan = value; }
        }

        public string CanLockAmount
        {
            get{ return this.canLockAmount; }
            set{ this.canLockAmount = value; }
        }

        public string GoodsCode { get; set; }

        public int LockAmount { get; set; }

        public List<string> ListHoldBs { get; set; }

        public int HoldBsIndex { get; set; }

        public List<string> ListLockedStatus { get; set; }

        public string LockedCode { get; set; }

        public int IndexLock { get; set; }

        /// <summary>
        /// Assigned through the base SetValue with a property expression; Refresh sets it to null,
        /// and RefreshPanel, RefreshData and GetAdapter check for that before using it.
        /// </summary>
        public ObservableCollection<HoldModel> ListHold
        {
            get{ return this.listHold; }
            set{ SetValue(() => this.ListHold, ref listHold, value); }
        }

        public ObservableCollection<LockedHoldModel> ListLock
        {
            get{ return this.listLock; }
            set{ SetValue(() => this.ListLock, ref listLock, value); }
        }

        /// <summary>
        /// Asks each non-null row to redraw itself; a null list is skipped entirely.
        /// </summary>
        public void RefreshPanel()
        {
            if(this.ListHold == null)
            {
                return;
            }
            foreach(HoldModel model in this.ListHold)
            {
                if(model != null)
                {
                    model.RefreshPanel();
                }
            }
        }

        /// <summary>
        /// Refreshes the default collection view over ListHold without rebuilding the rows; does
        /// nothing if that view is not a ListCollectionView.
        /// </summary>
        public void RefreshData()
        {
            if(this.ListHold == null)
            {
                return;
            }
            ListCollectionView view = CollectionViewSource.GetDefaultView(this.ListHold) as ListCollectionView;
            if(view != null)
            {
                view.Refresh();
            }
        }

        /// <summary>
        /// Rereads the three cached plan values and clears the hold list, so the grid stays empty
        /// until the next HoldQuery callback; cache entries that are not strings become null
        /// through the as cast.
        /// </summary>
        public void Refresh()
        {
            this.CanLockAmount = HPublicCache.GetInstance().HashData["CanLockAmount"] as string;
            this.Plan = HPublicCache.GetInstance().HashData["Plan"] as string;
            this.SalePlan = HPublicCache.GetInstance().HashData["SalePlan"] as string;
            this.ListHold = null;
        }

        public void LoadPage()
        {
            lockHoldVm = this;
            this.Plan = HPublicCache.GetInstance().HashData["Plan"] as string;
            this.SalePlan = HPublicCache.GetInstance().HashData["SalePlan"] as string;
            this.CanLockAmount = HPublicCache.GetInstance().HashData["CanLockAmount"] as string;
        }

        /// <summary>
        /// Writes back only Plan and SalePlan; CanLockAmount is read from the cache but never
        /// stored by this class.
        /// </summary>
        public void UnLoadPage()
        {
            HPublicCache.GetInstance().HashData["Plan"] = this.Plan;
            HPublicCache.GetInstance().HashData["SalePlan"] = this.SalePlan;
        }

        /// <summary>
        /// Rebuilds both lookup dictionaries and option lists after the base refresh; this is what
        /// makes dicHold and dicLock non-null before the converters run.
        /// </summary>
        public override void RefreshCurrent()
        {
            base.RefreshCurrent();
            this.GetLockedStatus(); 
            this.GetHoldBs();
        }

        private void GetLockedStatus()
        {
            // Keyed by the enum value's string and holding its description; ToDictionary throws if
            // two members produce the same value string.
            this.dicLock = (from item in EnumHelper.GetDescriptions(typeof(LockedStatus)) select new KeyValuePair<string, string>(item.Value.ToString(), item.Key)).ToDictionary(p => p.Key, p => p.Value);
            this.ListLockedStatus = (from item in EnumHelper.GetDescriptions(typeof(LockedStatus)) select item.Key).ToList<string>();
            // Putting Define.ALL first makes index 0 the "all" choice, so the list has one more
            // entry than the enum has descriptions.
            this.ListLockedStatus.Insert(0, Define.ALL);
            this.mLockedStatus = this.ListLockedStatus[0];
            this.LockedCode = Define.ALL;
        }

        private void GetHoldBs()
        {
            this.dicHold = (from item in EnumHelper.GetDescriptions(typeof(HoldBs)) select new KeyValuePair<string, string>(item.Value.ToString(), item.Key)).ToDictionary(p => p.Key, p => p.Value);
            this.ListHoldBs = (from item in EnumHelper.GetDescriptions(typeof(HoldBs)) select item.Key).ToList<string>();
            // Same layout as the lock list, so HoldBsIndex 0 selects Define.ALL; ButtonClick sends
            // the selected description text, not the enum value.
            this.ListHoldBs.Insert(0, Define.ALL);
        }

        /// <summary>
        /// The worker receives the arguments in this order: account, batch number, hold type, goods
        /// code; the result arrives in CallbackHoldQuery.
        /// </summary>
        public void HoldQuery(string holdbs, string goodsCode)
        {
            BackgroundDispatcher.GetInstance().Push(AppDomain.CurrentDomain.BaseDirectory, "Privirio.Continuous.Query.LockHoldQueryWorker.dll", new object[]
            {
                this.mAccount,
                this.mBatchNo,
                holdbs,
                goodsCode
            }, new CallbackHandler(this.CallbackHoldQuery));
        }

        /// <summary>
        /// Row parsing runs on a pool thread so it does not hold up the caller.
        /// FromCurrentSynchronizationContext captures the context of the thread running this
        /// callback and throws if that thread has none, so the callback must run where a
        /// synchronization context exists.
        /// </summary>
        private void CallbackHoldQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            var dealHoldTask = Task.Factory.StartNew<ObservableCollection<HoldModel>>(() =>
            {
                ObservableCollection<HoldModel> holdModel = this.DealHoldDt(dataTable);
                return holdModel;
            });
           
            dealHoldTask.ContinueWith(t =>
                {
                    // Runs on the captured context, so the bound collection is replaced there;
                    // reading Result rethrows any exception from DealHoldDt wrapped in an
                    // AggregateException.
                    this.ListHold = t.Result;
                },TaskScheduler.FromCurrentSynchronizationContext());
        }

        private ObservableCollection<HoldModel> DealHoldDt(DataTable dt)
        {
            // Rebuilt on every call from the LockedDescription enum and keyed by value string; it
            // is used for the H_COUNT column.
            var lockedDic = EnumHelper.GetDescriptions(typeof(LockedDescription)).ToDictionary(p => p.Value.ToString(), p => p.Key);
            if(dt == null)
            {
                return new ObservableCollection<HoldModel>();
            }
            ObservableCollection<HoldModel> holds = new ObservableCollection<HoldModel>();
            // Row numbers start at 1 and follow the DataTable's row order.
            int rowNumber = 1;
            foreach(DataRow dataRow in dt.Rows)
            {
                string tradeDirKey = dataRow["H_BACK1"].ToString();
                decimal holdNum = dataRow["H_NUM"].ToString().ToDecimal();
                string varietyTypeKey = dataRow["H_BACK2"].ToString();
                string holdTypeKey = dataRow["H_BACK3"].ToString();
                string contract = dataRow["H_CONTRACT"].ToString();
                string key4 = dataRow["H_BACK4"].ToString();
                HoldModel item = new HoldModel();
                item.Index = rowNumber;
                item.GoodsCode = dataRow["H_VARIETY"].ToString();
                item.GoodsName = this.GetNameFromNumber(item.GoodsCode, "variety");
                item.WareHouse = dataRow["H_WAREHOUSE"].ToString();
                // Unknown or empty codes in H_BACK1, H_BACK2 and H_BACK3 display as "--"; all
                // three columns share the HoldBs dictionary.
                if(this.dicHold.ContainsKey(tradeDirKey))
                {
                    item.TradeDir = this.dicHold[tradeDirKey];
                }
                else
                {
                    item.TradeDir = "--";
                }
                // The raw count is scaled by the variety's unit amount and then rounded: for
                // example, H_NUM "3" with a unit amount of 10 gives 30, rounded to
                // Define.HoldAmountDecimals places.
                item.HoldAmount = decimal.Round(holdNum * this.GetUnitAmount(item.GoodsCode), Define.HoldAmountDecimals);
                item.Unit = this.GetUnitString(item.GoodsCode);
                item.HoldID = dataRow["H_ID"].ToString();
                item.HoldInnerID = dataRow["H_INNER_BH"].ToString();
                if(this.dicHold.ContainsKey(varietyTypeKey))
                {
                    item.HoldVarietyType = this.dicHold[varietyTypeKey];
                }
                else
                {
                    item.HoldVarietyType = "--";
                }
                if(this.dicHold.ContainsKey(holdTypeKey))
                {
                    item.HoldType = this.dicHold[holdTypeKey];
                }
                else
                {
                    item.HoldType = "--";
                }
                item.SignDate = dataRow["H_BUILD_TIME"].ToDateTime("yyyy/MM/dd");
                if(string.IsNullOrEmpty(contract))
                {
                    item.OrderCode = "--";
                }
                else
                {
                    item.OrderCode = contract;
                }

                // Parsed for every row, but shown only when H_BACK4 equals the name of
                // HoldType.CountType; other rows get the fixed Define.EXPIRETIPDATE text.
                DateTime holdExpireDate = dataRow["H_BACK5"].ToDateTime("yyyy/MM/dd");
                if(key4 == HoldType.CountType.ToString())
                {
                    item.ExpireDate = holdExpireDate.ToString();
                }
                else
                {
                    item.ExpireDate = Define.EXPIRETIPDATE;
                }
                string strLockedCode = dataRow["H_COUNT"].ToString();
                // Known H_COUNT codes show their description; any other code is shown as the raw
                // value rather than "--".
                if(lockedDic.ContainsKey(strLockedCode))
                {
                    item.LockedStatus = lockedDic[strLockedCode];
                }
                else
                {
                    item.LockedStatus = strLockedCode;
                }
                item.CanUnlock = this.CanUnLock();
                holds.Add(item);
                rowNumber++;
            }
            return holds;
        }

        /// <summary>
        /// Sends a lock request with no callback and reads the processor's out text: an empty text
        /// means success, and any other text is returned as the failure message. The request's
        /// PurchasePlan field is filled from Plan, not from the PurchasePlan property.
        /// </summary>
        public bool LockHold(string tradeAccount, string goodsCode, decimal lockedAmount, out string strMsg)
        {
            bool result;
            try
            {
                string str = "";
                SingleMessage query = new SingleMessage(T2Message.LockedHoldUrl, new LockHoldInputModel
                {
                    TradeAccount = tradeAccount,
                    GoodsCode = goodsCode,
                    PurchasePlan = this.Plan,
                    SalePlan = this.SalePlan,
                    LockAmount = lockedAmount.ToString()
                });
                TradeCommonProcessor.SendNoCallBack(query, out str);
                if(!string.IsNullOrEmpty(str))
                {
                    strMsg = str;
                    result = false;
                }
                else
                {
                    strMsg = "持仓锁定成功";
                    result = true;
                }
            }
            catch(Exception ex)
            {
                GlobalVariables.Instance.Logger.Error(AppErrCode.ERR_PROCESS_EXCEPTION, "持仓锁定异常", ex);
                strMsg = AppErrCode.ERR_PROCESS_EXCEPTION.ErrMsg;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Only button 1 triggers the hold query; ListHoldBs must already be filled and HoldBsIndex
        /// must be in range, so RefreshCurrent has to run first.
        /// </summary>
        public void ButtonClick(int buttonID)
        {
            if(buttonID != 1)
            {
                return;
            }
            this.HoldQuery(this.ListHoldBs[this.HoldBsIndex], this.GoodsCode);
        }

        public bool CanExport()
        {
            return true;
        }

        public bool CanFilter()
        {
            return true;
        }

        /// <summary>
        /// The keys match those returned by GetExButtons; unknown keys are ignored.
        /// </summary>
        public void ExButtonClick(string key)
        {
            switch(key)
            {
                case "Cancel":
                    this.Window.Close();
                    return;
                case "Export":
                    this.Window.Export();
                    return;
                case "Filter":
                    this.Window.Filter();
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Exports only the current hold rows; ListLock is not included.
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            return ExportHelper.Export2Excel(file, this.ListHold, out result);
        }

        /// <summary>
        /// Returns the Type of the hold collection, not the collection itself, or null before any
        /// hold result has arrived.
        /// </summary>
        public object GetAdapter()
        {
            if(this.ListHold == null)
            {
                return null;
            }
            return this.ListHold.GetType();
        }

        public Dictionary<string, string> GetExButtons()
        {
            return new Dictionary<string, string>
            {
                {"Export",Define.EXPORT},
                {"Filter",Define.FILTER},
                {"Cancel",Define.CANCEL}
            };
        }

        /// <summary>
        /// The keys are display captions, and the values are the Define constants that
        /// SetFilterValue looks for.
        /// </summary>
        public Dictionary<string, string> GetFilters()
        {
            return new Dictionary<string, string>
            {
                {"持仓信息",Define.HOLD_INFO},
                {"锁定持仓查询",Define.LOCKEDHOLD_QUERY}
            };
        }

        /// <summary>
        /// Acts only when the locked-hold entry is present: the window goes back first, then a lock
        /// query runs with that entry as the lock number and an empty status.
        /// </summary>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
            if(dic != null && dic.ContainsKey(Define.LOCKEDHOLD_QUERY))
            {
                this.Window.Back(dic);
                this.LockPositionQuery(dic[Define.LOCKEDHOLD_QUERY], "");
            }
        }

        public string FileDefaulName()
        {
            return "持仓查询";
        }

        /// <summary>
        /// Uses the same dispatch pattern as HoldQuery with a different worker assembly; the
        /// results land in ListLock through CallbackLockListQuery.
        /// </summary>
        public void LockPositionQuery(string lockedNo, string lockedStatus)
        {
            BackgroundDispatcher.GetInstance().Push(AppDomain.CurrentDomain.BaseDirectory, "Privirio.Continuous.Query.LockPositionQueryWorker.dll", new object[]
            {
                this.mAccount,
                this.mBatchNo,
                lockedNo,
                lockedStatus
            }, new CallbackHandler(this.CallbackLockListQuery));
        }

        /// <summary>
        /// Mirrors CallbackHoldQuery, including the need for a current synchronization context when
        /// this callback runs.
        /// </summary>
        private void CallbackLockListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            var dealLockDtTask = Task.Factory.StartNew<ObservableCollection<LockedHoldModel>>(() =>
            {
                ObservableCollection<LockedHoldModel> lockHoldModel = this.DealLockDt(dataTable);
                return lockHoldModel;

            });
            dealLockDtTask.ContinueWith(t =>
            {
                this.ListLock = t.Result;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Returns an empty list for a null table; otherwise each row becomes one LockedHoldModel,
        /// numbered from 1.
        /// </summary>
        private ObservableCollection<LockedHoldModel> DealLockDt(DataTable dt)
        {
            if(dt == null)
            {
                return new ObservableCollection<LockedHoldModel>();
            }
            ObservableCollection<LockedHoldModel> lockedHolds = new ObservableCollection<LockedHoldModel>();
            int rowNumber = 1;
            foreach(DataRow dataRow in dt.Rows)
            {
                LockedHoldModel lockedHold = new LockedHoldModel();
                lockedHold.Index = rowNumber;
                lockedHold.GoodsCode = dataRow["H_VARIETY"].ToString();
                lockedHold.GoodsName = this.GetNameFromNumber(lockedHold.GoodsCode, "variety");
                if(this.dicHold.ContainsKey(dataRow["H_BACK1"].ToString()))
                {
                    lockedHold.TradeDir = this.dicHold[dataRow["H_BACK1"].ToString()];
                }
                else
                {
                    lockedHold.TradeDir = "--";
                }
                // As in the hold list, H_NUM is scaled by the variety's unit amount and rounded,
                // then the unit string is appended.
                lockedHold.HoldAmount = decimal.Round(dataRow["H_NUM"].ToString().ToDecimal() * this.GetUnitAmount(lockedHold.GoodsCode), Define.HoldAmountDecimals).ToString() + this.GetUnitString(lockedHold.GoodsCode);
                // The hedge column H_BACK4 is also looked up in the HoldBs dictionary; unmatched
                // codes show "--".
                if(this.dicHold.ContainsKey(dataRow["H_BACK4"].ToString()))
                {
                    lockedHold.HoldHedge = this.dicHold[dataRow["H_BACK4"].ToString()];
                }
                else
                {
                    lockedHold.HoldHedge = "--";
                }
                // Lock status comes from LD_STATUS through the LockedStatus dictionary, whereas
                // the hold list maps H_COUNT through LockedDescription.
                if(this.dicLock.ContainsKey(dataRow["LD_STATUS"].ToString()))
                {
                    lockedHold.LockedStatus = this.dicLock[dataRow["LD_STATUS"].ToString()];
                }
                else
                {
                    lockedHold.LockedStatus = "--";
                }
                // LD_CODE is copied unchanged as the lock number.
                lockedHold.LockedNo = dataRow["LD_CODE"].ToString();
                lockedHolds.Add(lockedHold);
                rowNumber++;
            }
            return lockedHolds;
        }
    }
}
