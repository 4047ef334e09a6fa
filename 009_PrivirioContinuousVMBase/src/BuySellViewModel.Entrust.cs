/*
 * Keeps order-entry state for the continuous market: direction and business number, price, amount
 * and the enterable quantity, order submission through DoEntrust, fund figures and the grid
 * queries. Direction is always set together with BizId, through SetDirection or BusinessType.
 * After an order attempt the enterable quantity is queried again. Fund refresh reads the balance
 * synchronously, then sums floating P/L from an asynchronous hold query and raises FundInfoUpdated
 * on the thread that started the refresh. ContinuousGridQuery fills a grid from one of four
 * queries and marshals the result to the grid's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using COM.Model;
using COM.XmlOperate;
using Privirio.Continuous.Config;
using Privirio.Continuous.Model.Query;
using Privirio.Continuous.Query;
using Privirio.Continuous.T2;
using Privirio.Continuous.T2.BizFacility;
using TORREBEX.Communication;

namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 下单页、资金栏与下单面板所用的成员: 方向与业务类型, 价格/数量与可委托量, 下单 (经 DoEntrust → 021),
    /// 资金 (可用/可转/浮动盈亏), 查询页签
    /// </summary>
    public partial class BuySellViewModel
    {
        private TabID tabPriceType;
        private string businessType;
        private string warningTip;
        private decimal maxBuySellCounts;

        /// <summary>
        /// 资金信息更新
        /// </summary>
        public event EventHandler<FundInfoUpdateEventArgs> FundInfoUpdated;

        /// <summary>
        /// Static, so the holding, revoke, asset, order and deal query view models are shared by
        /// every BuySellViewModel.
        /// </summary>
        private static void InitQueryViewModels()
        {
            holdQueryViewMode = HoldQueryViewModel.GetHoldVm();
            revokeQueryViewMode = RevokeQueryViewModel.GetEntrustRevokeVm();
            assetQueryViewModel = AssetQueryViewModel.GetAssetVm();
            entrustQueryViewModel = EntrustQueryViewModel.GetInstance();
            dealQueryViewModel = DealQueryViewModel.GetDealQueryVm();
        }

        #region 下单

        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 证券类别
        /// </summary>
        public string SecurityType { get; set; }

        /// <summary>
        /// 按金额下单 (本市场按数量)
        /// </summary>
        public bool IsForAmount { get; set; }

        public bool IsStockValid { get; set; }

        public bool IsFixeCommissionType { get; set; }

        public bool IsSevenCommissionType { get; set; }

        /// <summary>
        /// Created once per view model; ResetContianousBuySellControl clears only its plan code.
        /// </summary>
        public BuySellParameter BuySellParam { get; } = new BuySellParameter();

        /// <summary>
        /// 可委托数量 (买: 可买, 卖: 可卖)
        /// </summary>
        public decimal MaxBuySellCounts
        {
            get { return maxBuySellCounts; }
            set
            {
                // Notifies on every set; the order panel listens for this name to refresh its
                // reportable-quantity label.
                maxBuySellCounts = value;
                Notify("MaxBuySellCounts");
            }
        }

        /// <summary>
        /// Raises no change; it is read together with WarningTip.
        /// </summary>
        public bool WarningTipControl { get; set; }

        public string WarningTip
        {
            get { return warningTip; }
            set
            {
                warningTip = value;
                Notify("WarningTip");
            }
        }

        /// <summary>
        /// 委托页签: 买入页签为买, 卖出页签为卖 (方向与业务号随之)
        /// </summary>
        public TabID TabPriceType
        {
            get { return tabPriceType; }
            set
            {
                tabPriceType = value;
                // Only the sell tab gives "2"; any other tab, including an unset value, means buy.
                // SetDirection also sets BizId.
                SetDirection(value == TabID.STW_ContinuousEntrust ? "2" : "1");
            }
        }

        /// <summary>
        /// 业务类型名称 (AreaInfo 所列)
        /// </summary>
        public IList<string> BusinessTypes { get; set; }

        public string BusinessType
        {
            get { return businessType; }
            set
            {
                businessType = value;
                int bizId;
                // A null or unlisted name is still stored, but BizId and direction keep their old
                // values. For "限价卖出" BizId becomes BuySellConfig.Sell, and the direction comes
                // from directDic for that number: "2" if it maps to Sell, otherwise "1".
                if (value != null && BusinessArea.BizIds.TryGetValue(value, out bizId))
                {
                    BizId = bizId;
                    EntrustDirection = (Privirio.Continuous.T2.Trade.Data.EntrustDirection)BuySellConfig.directDic[bizId] == Privirio.Continuous.T2.Trade.Data.EntrustDirection.Sell ? "2" : "1";
                }
            }
        }

        public BusinessArea AreaInfo { get; } = new BusinessArea();

        /// <summary>
        /// 下单面板各列的可见
        /// </summary>
        public Dictionary<enumEntrustColumns, bool> Visible { get; } = new Dictionary<enumEntrustColumns, bool>();

        /// <summary>
        /// 可下单的商品 (连续交易市场)
        /// </summary>
        public ObservableCollection<EntrustStock> StkList { get; } = new ObservableCollection<EntrustStock>();

        /// <summary>
        /// 持仓行带入买入
        /// </summary>
        public void InitialBuy(ContinousHold hold)
        {
            // Direction is set before StockCode, so the code change and its OnCodeChange hook
            // already see the new direction. Amount is left as it was.
            SetDirection("1");
            StockCode = hold.ProdCode;
            IsStockValid = true;
        }

        /// <summary>
        /// 持仓行带入卖出 (减仓: 数量为可用数量)
        /// </summary>
        public void InitialSell(ContinousHold hold)
        {
            SetDirection("2");
            StockCode = hold.ProdCode;
            // Pre-fills the whole available quantity of the holding.
            Amount = hold.EnableAmount;
            IsStockValid = true;
        }

        /// <summary>
        /// 下单 (连续交易账号); 应答 (委托号或错误信息) 放在 WarningTip, 失败时 WarningTipControl 为真
        /// </summary>
        public void EntrustOfBuySell(ComboBox account)
        {
            // A null account box gives a null StockAccount.
            EntrustInfoModel entrust = new EntrustInfoModel
            {
                Code = StockCode,
                Price = Price,
                Amount = Amount,
                BuyOrSell = EntrustDirection,
                StockAccount = account == null ? null : account.Text,
            };
            string result;
            // WarningTipControl becomes true only when DoEntrust returns false; result holds the
            // order number or the error either way.
            WarningTipControl = !DoEntrust(entrust, true, out result);
            WarningTip = result;
            // Re-queries the enterable quantity after every attempt, successful or not.
            RefreshEnableAmount();
        }

        /// <summary>
        /// 全部可委托量
        /// </summary>
        public VerifyResult VMVerifyRequestAllAmounts()
        {
            return VMVerifyRequestAmounts(1);
        }

        /// <summary>
        /// 可委托量的几分之几 (取整)
        /// </summary>
        public VerifyResult VMVerifyRequestAmounts(double fraction)
        {
            // Zero or negative enterable quantity returns HResult 1 and leaves Amount unchanged;
            // success returns the default HResult 0.
            if (MaxBuySellCounts <= 0)
            {
                return new VerifyResult { HResult = 1, ErrMsg = "无可委托数量" };
            }
            // Rounded down to whole units: 1000 × 1/3 = 333.33 gives 333, and 1000 × 0.5 gives
            // 500.
            Amount = Math.Floor(MaxBuySellCounts * (decimal)fraction);
            return new VerifyResult();
        }

        public void ResetCollapse()
        {
            WarningTipControl = false;
            WarningTip = string.Empty;
        }

        public void ResetContianousBuySellControl()
        {
            Price = 0;
            Amount = 0;
            MaxBuySellCounts = 0;
            BuySellParam.ControlCodeText = string.Empty;
            // Price raises no change of its own, so it is notified here; MaxBuySellCounts notifies
            // in its setter.
            Notify("Price");
        }

        /// <summary>
        /// 准备下单数据: 可下单商品为连续交易市场的商品
        /// </summary>
        public void TobeEntrustData()
        {
            // Cleared first so that repeated calls do not duplicate entries; the list follows the
            // order of GlobalData.goodInfoList.
            StkList.Clear();
            foreach (GoodsInfo goods in GlobalData.goodInfoList)
            {
                StkList.Add(new EntrustStock { MakeID = goods.GoodsCode });
            }
        }

        /// <summary>
        /// 刷新可委托量与资金
        /// </summary>
        public void RtTrigger()
        {
            RefreshEnableAmount();
            RefreshFundInfo();
        }

        private void SetDirection(string direction)
        {
            EntrustDirection = direction;
            // Any direction other than "2" gets the buy business number.
            BizId = direction == "2" ? BuySellConfig.Sell : BuySellConfig.Buy;
        }

        /// <summary>
        /// 可委托量查询 (可买/可卖)
        /// </summary>
        private void RefreshEnableAmount()
        {
            // Without a code no query is sent and the quantity drops to 0.
            if (string.IsNullOrEmpty(StockCode))
            {
                MaxBuySellCounts = 0;
                return;
            }
            // The reply arrives in a callback. The column is chosen from EntrustDirection when the
            // reply arrives, not when the query was sent. Only the first row is read, and a null
            // or empty table leaves the previous quantity.
            T2Service.EnableAmountQuery(T2Service.Account, StockCode, EntrustDirection, Price, MarkOrTransfer, (msg, dt) =>
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    MaxBuySellCounts = Convert.ToDecimal(dt.Rows[0][EntrustDirection == "2" ? "enable_sell" : "enable_buy"]);
                }
            });
        }

        #endregion

        #region 资金

        /// <summary>
        /// 可用资金
        /// </summary>
        public decimal DetailBalance { get; private set; }

        /// <summary>
        /// 可转资金
        /// </summary>
        public decimal TransferableMoney { get; private set; }

        /// <summary>
        /// 浮动盈亏
        /// </summary>
        public decimal DisPrice { get; private set; }

        /// <summary>
        /// 资金查询 (可用余额) 与持仓浮动盈亏, 完成后通知 FundInfoUpdated
        /// </summary>
        public void RefreshFundInfo()
        {
            DataRow row;
            // A synchronous query; if it fails, DetailBalance, TransferableMoney and CanUseBalance
            // keep their previous values. Both fund figures are read from the same enable_balance
            // column.
            if (T2Service.synEnableBanlanceQuery(T2Service.Account, out row))
            {
                DetailBalance = Convert.ToDecimal(row["enable_balance"]);
                TransferableMoney = Convert.ToDecimal(row["enable_balance"]);
                CanUseBalance = DetailBalance;
            }
            // Captured before the asynchronous query. When the caller has no context, the default
            // SynchronizationContext posts to the thread pool.
            System.Threading.SynchronizationContext caller = System.Threading.SynchronizationContext.Current ?? new System.Threading.SynchronizationContext();
            T2Service.QueryHold((msg, dt) =>
            {
                // Sums float_value over all hold rows, e.g. 12.5 and −3 give 9.5; a null or empty
                // table gives 0.
                DisPrice = dt == null ? 0 : dt.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["float_value"]));
                // The handler is copied once, so unsubscribing after this point cannot cause a
                // null call; the posted arguments read the balance values when the callback runs.
                EventHandler<FundInfoUpdateEventArgs> handler = FundInfoUpdated;
                if (handler != null)
                {
                    // 在发起刷新的线程 (界面线程) 上通知
                    caller.Post(_ => handler(this, new FundInfoUpdateEventArgs { NewBalance = DetailBalance, NewTransferable = TransferableMoney, NewMarketValueChange = DisPrice }), null);
                }
            });
        }

        #endregion

        #region 查询页签

        public TabID TabSelectedID { get; set; }

        public int TabSelectedIndex { get; set; }

        public ContinuousGridQuery ContinousHoldQuery { get; } = new ContinuousGridQuery(ContinuousGridQuery.Hold);

        /// <summary>
        /// 委托 ("1") 与成交 ("2")
        /// </summary>
        public ContinuousGridQuery ContinousOrder { get; } = new ContinuousGridQuery(ContinuousGridQuery.Order);

        public ContinuousGridQuery ContinousAssetQuery { get; } = new ContinuousGridQuery(ContinuousGridQuery.Asset);

        #endregion
    }

    /// <summary>
    /// 下单参数: 跟随计划
    /// </summary>
    public class BuySellParameter
    {
        public bool FollowControl { get; set; }

        public bool IsFollowControl { get; set; }

        /// <summary>
        /// 计划编号
        /// </summary>
        public string ControlCodeText { get; set; }
    }

    /// <summary>
    /// 可下单商品
    /// </summary>
    public class EntrustStock
    {
        public string MakeID { get; set; }
    }

    /// <summary>
    /// 校验结果: HResult 大于 0 为不通过, ErrMsg 为原因
    /// </summary>
    public class VerifyResult
    {
        public int HResult { get; set; }

        public string ErrMsg { get; set; }
    }

    /// <summary>
    /// 业务类型 (名称 → 业务号)
    /// </summary>
    public class BusinessArea
    {
        /// <summary>
        /// Shared by all instances; the only names that set BizId and direction through
        /// BusinessType.
        /// </summary>
        public static readonly Dictionary<string, int> BizIds = new Dictionary<string, int>
        {
            { "限价买入", BuySellConfig.Buy },
            { "限价卖出", BuySellConfig.Sell },
        };

        /// <summary>
        /// 业务类型名称: BUY 买入的, SELL 卖出的, 其余全部; 含 first 的排在前面
        /// </summary>
        public IList<string> SortBSTypeName(string first, enumBizType bizType)
        {
            // BUY keeps every name not mapped to Sell, SELL keeps only those mapped to Sell, and
            // any other value keeps all.
            var names = BizIds.Where(b => bizType == enumBizType.BUY ? b.Value != BuySellConfig.Sell
                : bizType == enumBizType.SELL ? b.Value == BuySellConfig.Sell : true).Select(b => b.Key);
            // OrderBy is stable, so names containing first move to the front and the rest keep
            // dictionary order; first must not be null, since string.Contains throws on null. With
            // first "卖出" and all names, the result is 限价卖出, 限价买入.
            return names.OrderBy(n => n.Contains(first) ? 0 : 1).ToList();
        }
    }

    /// <summary>
    /// 下单页的查询页签: 按种类查询连续交易账号的持仓/当日委托/当日成交/资金, 结果放入表格
    /// </summary>
    public class ContinuousGridQuery
    {
        /// <summary>
        /// The kind passed to the constructor chooses the query; Order also covers today's deals.
        /// </summary>
        public const string Hold = "hold", Order = "order", Asset = "asset";

        private readonly string kind;

        public ContinuousGridQuery(string kind)
        {
            this.kind = kind;
        }

        /// <summary>
        /// 查询并填表; 委托查询的 which 为 "1" 委托, "2" 成交
        /// </summary>
        public bool DataQuery(ItemsControl grid, string which = null)
        {
            // The reply may arrive off the UI thread, so the grid is set through its dispatcher.
            // Holdings become one ContinousHold per row, the other kinds bind the table's
            // DefaultView, and a null table clears the grid.
            OnReceivedDataTableDelegate fill = (msg, dt) => grid.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (kind == Hold)
                {
                    grid.ItemsSource = dt == null ? null : dt.Rows.Cast<DataRow>().Select(r => new ContinousHold(r)).ToList();
                }
                else
                {
                    grid.ItemsSource = dt == null ? null : dt.DefaultView;
                }
            }));
            // Returns whatever the T2Service call returns. Order and any unknown kind take the
            // default branch, where which "2" queries deals and any other value, null included,
            // queries orders.
            switch (kind)
            {
                case Hold:
                    return T2Service.QueryHold(fill);
                case Asset:
                    return T2Service.QueryAsset(string.Empty, fill);
                default:
                    return which == "2" ? T2Service.QueryTodayDeal(fill) : T2Service.QueryTodayOrder(fill, 0);
            }
        }
    }
}
