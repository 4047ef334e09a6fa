/*
 * Holds the client's settings state for a settings dialog and moves a fixed group of 15 on/off
 * options between fields and the in-memory table XmlGrobal.OrdRansact, under the outer key
 * chAgricNetworkTrade and the inner ContinuousKey_* strings. Constructing an instance calls
 * InitialOrdRansact, which fills the fields from that table or, when the outer key is absent, from
 * SetContinueDefault. SaveOrdRansact copies them back, creating the inner dictionary if needed.
 * Most stored options are static fields wrapped by instance properties, so their values are shared
 * by every instance. Other properties keep per-instance values, and apart from
 * IsAdd2HqAfterEntrustOkOfContinuous none of them is loaded or saved here.
 */
using TORREBEX.WPF.Core;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using COM.Model;
using COM.XmlOperate;


namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SysSetViewModel : ViewModelBase
    {
        /// <summary>
        /// 处理请求类型
        /// </summary>
        public const string chAgricNetworkTrade = "chAgricNetworkTrade";

        /// <summary>
        /// 处理请求参数信息
        /// </summary>
        public const string ContinuousKey_IsRefreshEntrustInfo = "IsRefreshEntrustInfo";
        /// <summary>
        /// The stored key is the string value, not the constant name. This and most following keys
        /// carry the "Contnuous_" prefix, while ContinuousKey_IsRefreshEntrustInfo above has none.
        /// Changing any of these strings makes InitialOrdRansact stop finding the value saved under
        /// the old string, so that option silently falls back to its default.
        /// </summary>
        public const string ContinuousKey_IsShowEntrustConfirmInfo = "Contnuous_IsShowEntrustConfirmInfo";//买卖提示改为申报提示
        public const string ContinuousKey_IsShowRevokeConfirmInfo = "Contnuous_IsShowRevokeConfirmInfo";
        public const string ContinuousKey_IsRefreshEnableInfo = "Contnuous_IsRefreshEnableInfo";
        public const string ContinuousKey_IsResetInputAfterEntrustOk = "Contnuous_IsResetInputAfterEntrustOk";
        public const string ContinuousKey_IsUseKeyboard = "Contnuous_IsUseKeyboard";
        public const string ContinuousKey_IsPriorityChange = "Contnuous_IsPriorityChange";
        public const string ContinuousKey_IsCheckUpDownPrice = "Contnuous_IsCheckUpDownPrice";
        public const string ContinuousKey_IsAdd2HqAfterEntrustOk = "Contnuous_IsAdd2HqAfterEntrustOk";
        public const string ContinuousKey_IsResetPrice = "Contnuous_IsResetPrice";
        /// <summary>
        /// The constant name is spelled "Amont" but its stored string ends in "Amount". Always
        /// refer to the key through this constant rather than retyping the string, or lookups and
        /// saved entries will not match.
        /// </summary>
        public const string ContinuousKey_IsResetAmont = "Contnuous_IsResetAmount";

        public const string ContinuousKey_IsShowFiveQuoterPanel = "Contnuous_IsShowFiveQuoterPanel";
        public const string ContinuousKey_IsShowDealDetailPanel = "Contnuous_IsShowDealDetailPanel";

        public const string ContinuousKey_IsShowExpand = "Contnuous_IsShowExpand";
        public const string ContinuousKey_IsSupprPriceBusiness = "Contnuous_IsSupprPriceBusiness";

        public const string ContinuousKey_IsShowAbriPrice = "Contnuous_IsShowAbriPrice";

        /// <summary>
        /// 过期公告显示设置
        /// </summary>
        public const string ContinuousKey_IsShowNotice = "Contnuous_IsShowNotice";

        #region 快捷键设置
        /// <summary>
        /// Kept through the ViewModelBase GetValue/SetValue helpers rather than a static field.
        /// Nothing in this class fills, loads or saves it, so callers must assign the collection
        /// themselves.
        /// </summary>
        public ObservableCollection<ShortcutKeySet> ShortcutKeysCollect
        {
            // The lambda passed to GetValue names this property; the matching SetValue call in the
            // setter must name the same property so both address the same value.
            get { return GetValue(() => ShortcutKeysCollect); }
            set
            {
                SetValue(() => ShortcutKeysCollect, value);
            }
        }
        #endregion


        #region 系统设置

        /// <summary>
        /// 连续交易
        /// </summary>
        public static bool isRefreshEntrustInfoOfContinuous = false;
        /// <summary>
        /// Like the field above, these statics back the *OfContinuous properties and are shared
        /// across all instances. The initializers only hold until the first instance is
        /// constructed, because InitialOrdRansact overwrites the stored ones. For example,
        /// isCheckUpDownPriceOfContinuous starts false, but constructing an instance with no stored
        /// entry makes it true through SetContinueDefault.
        /// </summary>
        public static bool isShowEntrustConfirmInfoOfContinuous = false;
        public static bool isShowRevokeConfirmInfoOfContinuous = false;
        public static bool isRefreshEnableInfoOfContinuous = false;
        public static bool isResetInputAfterEntrustOkOfContinuous = false;
        /// <summary>
        /// Code that reads these statics before any SysSetViewModel has been constructed sees these
        /// initializer values. Those can differ from the load defaults, as with
        /// isResetPriceAfterEntrustOkOfContinuous, false here but true after a load with no stored
        /// value.
        /// </summary>
        public static bool isUseKeyboardOfContinuous = true;
        public static bool isCheckUpDownPriceOfContinuous = false;
        public static bool isResetPriceAfterEntrustOkOfContinuous = false;
        public static bool isResetAmountAfterEntrustOkOfContinuous = false;
        /// <summary>
        /// Only SetContinueDefault and the IsSetFocusToTrade setter assign this field. When a
        /// stored entry exists, InitialOrdRansact leaves it as it was, and SaveOrdRansact never
        /// writes it, so its value lasts only as long as the process.
        /// </summary>
        public static bool isSetFocusToTrade = false;

        public static bool isPriorityChange = true;

        public static bool isShowAbriPrice = true;
        public static bool isShowNotice = false;

        public static bool isShowExpand = false;    // 页面展开

        public static bool isSupprPriceBusiness = true; // 禁止以揭示价（卖5/买5）成交（郑州用）


        #region 本地时间
        /// <summary>
        /// 本地时间是否选中
        /// </summary>
        public bool LocalTime
        {
            // Unlike the static-backed options further down, assigning this does not touch the
            // values that InitialOrdRansact and SaveOrdRansact exchange with XmlGrobal.OrdRansact.
            get { return GetValue(() => LocalTime); }
            set
            {
                SetValue(() => LocalTime, value);
            }
        }
        /// <summary>
        /// 本地时间和服务器时间相差秒数
        /// </summary>
        public int LocalTimeData
        {
            get { return GetValue(() => LocalTimeData); }
            set
            {
                SetValue(() => LocalTimeData, value);
            }
        }
        #endregion

        #region 跑马灯广播
        /// <summary>
        /// 跑马灯设置的值
        /// </summary>
        public int MarqueeData
        {
            get { return GetValue(() => MarqueeData); }
            set
            {
                SetValue(() => MarqueeData, value);
            }
        }
        #endregion

        #region 系统退出提示
        /// <summary>
        /// 系统退出是否选中
        /// </summary>
        public bool SystemQuit
        {
            get { return GetValue(() => SystemQuit); }
            set
            {
                SetValue(() => SystemQuit, value);
            }
        }
        #endregion

        #region 交易行情联动
        /// <summary>
        /// 交易行情是否联动
        /// </summary>
        public bool Linkage
        {
            get { return GetValue(() => Linkage); }
            set
            {
                SetValue(() => Linkage, value);
            }
        }
        #endregion

        #region 显示交易公告及系统公告
        /// <summary>
        /// 显示交易公告及系统公告
        /// </summary>
        public bool DisplayAnnounce
        {
            get { return GetValue(() => DisplayAnnounce); }
            set
            {
                SetValue(() => DisplayAnnounce, value);
            }
        }
        #endregion

        private bool isShowFivePostion = false;
        /// <summary>
        /// Backed by a private instance field, and notifies only when the value actually changes.
        /// The literal passed to OnPropertyChanged must match the property name exactly, since WPF
        /// bindings match change notifications by name; renaming the property without the string
        /// leaves bound controls stale.
        /// </summary>
        public bool IsShowFivePostion
        {
            get { return isShowFivePostion; }
            set
            {
                if (isShowFivePostion != value)
                {
                    isShowFivePostion = value;
                    OnPropertyChanged("IsShowFivePostion");
                }
            }
        }

        /// <summary>
        /// Same pattern as IsShowFivePostion: an instance field with a guarded notification, not
        /// stored in XmlGrobal.OrdRansact.
        /// </summary>
        private bool isShowTimePostion = false;
        public bool IsShowTimePostion
        {
            get { return isShowTimePostion; }
            set
            {
                if (isShowTimePostion != value)
                {
                    isShowTimePostion = value;
                    OnPropertyChanged("IsShowTimePostion");
                }
            }
        }


        #region 交易行情联动
        /// <summary>
        /// Instance field, separate from the GetValue-backed Linkage property above; setting one
        /// does not change the other.
        /// </summary>
        private bool islinkHq = false;
        /// <summary>
        /// 交易行情联动
        /// </summary>
        public bool IsLinkHq
        {
            get { return islinkHq; }
            set
            {
                // Returning early on an equal value means reassigning the current value raises no
                // PropertyChanged.
                if (islinkHq == value)
                    return;
                islinkHq = value;
                this.OnPropertyChanged("IsLinkHq");
            }
        }
        #endregion

        #region 委托成功后自动情况数量项及自动清理数据

        public bool IsClearAmount
        {
            get { return GetValue(() => IsClearAmount); }
            set
            {
                SetValue(() => IsClearAmount, value);
            }
        }

        #endregion


        #region 委托成功后委托失败时智能删除失败数据

        public bool IsDelegetClearData
        {
            get { return GetValue(() => IsDelegetClearData); }
            set
            {
                SetValue(() => IsDelegetClearData, value);
            }
        }

        #endregion

        #region 价格检查

        public bool IsCheckPrice
        {
            get { return GetValue(() => IsCheckPrice); }
            set
            {
                SetValue(() => IsCheckPrice, value);

            }
        }

        #endregion

        #region 交易回报

        public bool IsDelegetPrompt
        {
            get { return GetValue(() => IsDelegetPrompt); }
            set
            {
                SetValue(() => IsDelegetPrompt, value);
            }
        }

        #endregion


        #region 价格联动
        public bool IsPriceLinkage
        {
            get { return GetValue(() => IsPriceLinkage); }
            set
            {
                SetValue(() => IsPriceLinkage, value);
            }
        }
        #endregion

        #region 委托成功提示

        public bool IsOrderPrompt
        {
            get { return GetValue(() => IsOrderPrompt); }
            set
            {
                SetValue(() => IsOrderPrompt, value);
            }
        }
        #endregion

        #region 显示成交时间

        public bool IsShowTime
        {
            get { return GetValue(() => IsShowTime); }
            set
            {
                SetValue(() => IsShowTime, value);
            }
        }

        #endregion

        #region 行情自动加入自选股

        public bool IsAddToOptional
        {
            get { return GetValue(() => IsAddToOptional); }
            set
            {
                SetValue(() => IsAddToOptional, value);
            }
        }

        #endregion


        #region 合约双击后是否改变买卖方向

        public bool IsConvertSell
        {
            get { return GetValue(() => IsConvertSell); }
            set
            {
                SetValue(() => IsConvertSell, value);
            }
        }
        #endregion

        #region 刷新设置

        public bool IsRefresh
        {
            get { return GetValue(() => IsRefresh); }
            set
            {
                SetValue(() => IsRefresh, value);
            }
        }

        #endregion


        #region 数量最大值检查

        public bool IsCheckMax
        {
            get { return GetValue(() => IsCheckMax); }
            set
            {
                SetValue(() => IsCheckMax, value);
            }
        }

        #endregion


        /// <summary>
        /// A per-instance value distinct from IsUseKeyboardOfContinuous, which wraps the static
        /// that is loaded and saved under ContinuousKey_IsUseKeyboard. Setting this property does
        /// not change that stored option.
        /// </summary>
        public bool IsUseKeyboard
        {
            get
            {
                return GetValue(() => IsUseKeyboard);
            }
            set
            {
                SetValue(() => IsUseKeyboard, value);
            }
        }
        #endregion

        #region 优先界面划价
        /// <summary>
        /// Wraps the static isShowAbriPrice. A change made through one instance is visible through
        /// every other instance, but only the instance whose setter ran raises PropertyChanged, so
        /// views bound to a different instance get no notification.
        /// </summary>
        public bool IsShowAbriPrice
        {
            get { return isShowAbriPrice; }
            set
            {
                if (isShowAbriPrice != value)
                {
                    isShowAbriPrice = value;
                    OnPropertyChanged("IsShowAbriPrice");
                }
            }
        }
        #endregion

        #region 优先穿越价划价
        /// <summary>
        /// The value written here reaches XmlGrobal.OrdRansact under ContinuousKey_IsPriorityChange
        /// only when SaveOrdRansact is called afterwards. Constructing a new instance first reloads
        /// the static from the table and discards the change.
        /// </summary>
        public bool IsPriorityChange
        {
            get { return isPriorityChange; }
            set
            {
                if (isPriorityChange != value)
                {
                    isPriorityChange = value;
                    OnPropertyChanged("IsPriorityChange");
                }
            }
        }
        #endregion

        #region 过期公告设置
        /// <summary>
        /// Defaults to false both in its initializer and when no stored value exists; the stored
        /// key is ContinuousKey_IsShowNotice.
        /// </summary>
        public bool IsShowNotice
        {
            get { return isShowNotice; }
            set
            {
                if (isShowNotice != value)
                {
                    isShowNotice = value;
                    OnPropertyChanged("IsShowNotice");
                }
            }
        }
        #endregion

        #region 连续竞价

        public bool IsRefreshEntrustInfoOfContinuous
        {
            get
            {
                return isRefreshEntrustInfoOfContinuous;
            }
            set
            {
                // Same static-backed, change-guarded pattern as the properties above; every
                // *OfContinuous property in this region follows it except the GetValue-backed
                // ones.
                if (isRefreshEntrustInfoOfContinuous != value)
                {
                    isRefreshEntrustInfoOfContinuous = value;

                    OnPropertyChanged("IsRefreshEntrustInfoOfContinuous");
                }
            }
        }

        /// <summary>
        /// 申报提示
        /// </summary>
        public bool IsShowEntrustConfirmInfoOfContinuous
        {
            get
            {
                return isShowEntrustConfirmInfoOfContinuous;
            }
            set
            {
                if (isShowEntrustConfirmInfoOfContinuous != value)
                {
                    isShowEntrustConfirmInfoOfContinuous = value;

                    OnPropertyChanged("IsShowEntrustConfirmInfoOfContinuous");
                }
            }
        }

        public bool IsShowRevokeConfirmInfoOfContinuous
        {
            get
            {
                return isShowRevokeConfirmInfoOfContinuous;
            }
            set
            {
                if (isShowRevokeConfirmInfoOfContinuous != value)
                {
                    isShowRevokeConfirmInfoOfContinuous = value;

                    OnPropertyChanged("IsShowRevokeConfirmInfoOfContinuous");
                }
            }
        }

        public bool IsRefreshEnableInfoOfContinuous
        {
            get
            {
                return isRefreshEnableInfoOfContinuous;
            }
            set
            {
                if (isRefreshEnableInfoOfContinuous != value)
                {
                    isRefreshEnableInfoOfContinuous = value;

                    OnPropertyChanged("IsRefreshEnableInfoOfContinuous");
                }
            }
        }

        public bool IsResetInputAfterEntrustOkOfContinuous
        {
            get
            {
                return isResetInputAfterEntrustOkOfContinuous;
            }
            set
            {
                if (isResetInputAfterEntrustOkOfContinuous != value)
                {
                    isResetInputAfterEntrustOkOfContinuous = value;

                    OnPropertyChanged("IsResetInputAfterEntrustOkOfContinuous");
                }
            }
        }

        /// <summary>
        /// True is the default in all three places: the field initializer, SetContinueDefault and
        /// the missing-key fallback in InitialOrdRansact.
        /// </summary>
        public bool IsUseKeyboardOfContinuous
        {
            get
            {
                return isUseKeyboardOfContinuous;
            }
            set
            {
                if (isUseKeyboardOfContinuous != value)
                {
                    isUseKeyboardOfContinuous = value;
                    OnPropertyChanged("IsUseKeyboardOfContinuous");
                }
            }
        }

        public bool IsCheckUpDownPriceOfContinuous
        {
            get
            {
                return isCheckUpDownPriceOfContinuous;
            }
            set
            {
                if (isCheckUpDownPriceOfContinuous != value)
                {
                    isCheckUpDownPriceOfContinuous = value;

                    OnPropertyChanged("IsCheckUpDownPriceOfContinuous");
                }
            }
        }

        /// <summary>
        /// The only option in the stored group without a static field. InitialOrdRansact and
        /// SaveOrdRansact therefore go through this property, its value is per instance, and
        /// SetContinueDefault does not set it.
        /// </summary>
        public bool IsAdd2HqAfterEntrustOkOfContinuous
        {
            get { return GetValue(() => IsAdd2HqAfterEntrustOkOfContinuous); }
            set
            {
                SetValue(() => IsAdd2HqAfterEntrustOkOfContinuous, value);
            }
        }

        public bool IsResetPriceAfterEntrustOkOfContinuous
        {
            get
            {
                return isResetPriceAfterEntrustOkOfContinuous;
            }
            set
            {
                if (isResetPriceAfterEntrustOkOfContinuous != value)
                {
                    isResetPriceAfterEntrustOkOfContinuous = value;

                    OnPropertyChanged("IsResetPriceAfterEntrustOkOfContinuous");
                }
            }
        }

        public bool IsResetAmountAfterEntrustOkOfContinuous
        {
            get
            {
                return isResetAmountAfterEntrustOkOfContinuous;
            }
            set
            {
                if (isResetAmountAfterEntrustOkOfContinuous != value)
                {
                    isResetAmountAfterEntrustOkOfContinuous = value;

                    OnPropertyChanged("IsResetAmountAfterEntrustOkOfContinuous");
                }
            }
        }

        /// <summary>
        /// Per-instance value outside the stored group, so InitialOrdRansact does not restore it
        /// and SaveOrdRansact does not write it.
        /// </summary>
        public bool IsShowFiveQuoterPanelOfContinuous
        {
            get { return GetValue(() => IsShowFiveQuoterPanelOfContinuous); }
            set { SetValue(() => IsShowFiveQuoterPanelOfContinuous, value); }
        }

        public bool IsShowDealDetailPanelOfContinuous
        {
            get { return GetValue(() => IsShowDealDetailPanelOfContinuous); }
            set { SetValue(() => IsShowDealDetailPanelOfContinuous, value); }
        }
        #endregion

        #region 激活交易界面
        /// <summary>
        /// 激活时设置首焦点：true： 交易标签页、 false： 行情标签页
        /// </summary>
        public bool IsSetFocusToTrade
        {
            get
            {
                return isSetFocusToTrade;
            }
            set
            {
                if (isSetFocusToTrade != value)
                {
                    isSetFocusToTrade = value;

                    OnPropertyChanged("IsSetFocusToTrade");
                }
            }
        }
        #endregion

        #region 页面展开
        /// <summary>
        /// 是否展开主页面
        /// </summary>
        public bool IsShowExpand
        {
            // Stored under ContinuousKey_IsShowExpand; it defaults to false when no stored value
            // exists.
            get
            {
                return isShowExpand;
            }
            set
            {
                if (isShowExpand != value)
                {
                    isShowExpand = value;

                    OnPropertyChanged("IsShowExpand");
                }
            }
        }
        #endregion

        #region 禁止用揭示价成交
        public bool IsSupprPriceBusiness
        {
            get
            {
                return isSupprPriceBusiness;
            }
            set
            {
                if (isSupprPriceBusiness != value)
                {
                    isSupprPriceBusiness = value;

                    OnPropertyChanged("IsSupprPriceBusiness");
                }
            }
        }
        #endregion

        /// <summary>
        /// 设置报价驱动的默认值
        /// </summary>
        private void SetContinueDefault()
        {
            // Used by InitialOrdRansact only when XmlGrobal.OrdRansact has no chAgricNetworkTrade
            // entry. Each value equals the fallback InitialOrdRansact uses for a missing inner
            // key, so an empty inner dictionary and no dictionary give the same statics. The two
            // exceptions are isSetFocusToTrade, reset only here, and
            // IsAdd2HqAfterEntrustOkOfContinuous, set to false only in the other branch. Fields
            // are assigned directly, so no PropertyChanged is raised.
            isCheckUpDownPriceOfContinuous = true;
            isRefreshEnableInfoOfContinuous = true;
            isRefreshEntrustInfoOfContinuous = true;
            isResetInputAfterEntrustOkOfContinuous = true;
            isResetAmountAfterEntrustOkOfContinuous = true;
            isResetPriceAfterEntrustOkOfContinuous = true;
            // Both confirmation prompts default to off, unlike the refresh and reset options
            // above, which default to on.
            isShowEntrustConfirmInfoOfContinuous = false;
            isShowRevokeConfirmInfoOfContinuous = false;
            isUseKeyboardOfContinuous = true;
            isSetFocusToTrade = false;
            isShowExpand = false;
            isSupprPriceBusiness = true;
            isPriorityChange = true;
            isShowAbriPrice = true;
            isShowNotice = false;
        }
        /// <summary>
        /// Set only by SaveOrdRansact when it creates the inner dictionary. After that call the
        /// same dictionary object is also the value stored in XmlGrobal.OrdRansact, so changes
        /// through either reference are seen by both.
        /// </summary>
        Dictionary<string, bool> listParamSet = null;


        /// <summary>
        /// 构造函数
        /// </summary>
        public SysSetViewModel()
        {
            // Because loading happens here, each new instance overwrites the shared statics from
            // XmlGrobal.OrdRansact. Edits made through an earlier instance are lost unless
            // SaveOrdRansact copied them to the table first.
            this.InitialOrdRansact();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitialOrdRansact()
        {
            // Each inner key is looked up on its own, and a missing key falls back to a fixed
            // default rather than keeping the field's current value. For example, if the inner
            // dictionary holds only Contnuous_IsUseKeyboard = false, then
            // isUseKeyboardOfContinuous becomes false. IsAdd2HqAfterEntrustOkOfContinuous and four
            // more options become false, and the other nine become true.
            if (XmlGrobal.OrdRansact.ContainsKey(chAgricNetworkTrade))
            {
                // This is the dictionary object held in the table, not a copy; this method only
                // reads from it.
                Dictionary<string, bool> currentChangedParams = XmlGrobal.OrdRansact[chAgricNetworkTrade];

                if (currentChangedParams.ContainsKey(ContinuousKey_IsAdd2HqAfterEntrustOk))
                {
                    // Assigned through the property because this option has no static field. The
                    // other options are written straight to their static fields, bypassing the
                    // property setters and their OnPropertyChanged calls, so a view already bound
                    // to this instance is not told about them.
                    this.IsAdd2HqAfterEntrustOkOfContinuous = currentChangedParams[ContinuousKey_IsAdd2HqAfterEntrustOk];
                }
                else
                {
                    this.IsAdd2HqAfterEntrustOkOfContinuous = false;
                }


                // Missing-key default is true here, while the field initializer is false, so a
                // load always replaces the initializer value.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsCheckUpDownPrice))
                {
                    isCheckUpDownPriceOfContinuous = currentChangedParams[ContinuousKey_IsCheckUpDownPrice];
                }
                else
                {
                    isCheckUpDownPriceOfContinuous = true;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsRefreshEnableInfo))
                {
                    isRefreshEnableInfoOfContinuous = currentChangedParams[ContinuousKey_IsRefreshEnableInfo];
                }
                else
                {
                    isRefreshEnableInfoOfContinuous = true;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsRefreshEntrustInfo))
                {
                    isRefreshEntrustInfoOfContinuous = currentChangedParams[ContinuousKey_IsRefreshEntrustInfo];
                }
                else
                {
                    isRefreshEntrustInfoOfContinuous = true;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsResetInputAfterEntrustOk))
                {
                    isResetInputAfterEntrustOkOfContinuous = currentChangedParams[ContinuousKey_IsResetInputAfterEntrustOk];
                }
                else
                {
                    isResetInputAfterEntrustOkOfContinuous = true;
                }

                // The two confirmation options fall back to false when their keys are missing,
                // matching SetContinueDefault.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowEntrustConfirmInfo))
                {
                    isShowEntrustConfirmInfoOfContinuous = currentChangedParams[ContinuousKey_IsShowEntrustConfirmInfo];
                }
                else
                {
                    isShowEntrustConfirmInfoOfContinuous = false;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowRevokeConfirmInfo))
                {
                    isShowRevokeConfirmInfoOfContinuous = currentChangedParams[ContinuousKey_IsShowRevokeConfirmInfo];
                }
                else
                {
                    isShowRevokeConfirmInfoOfContinuous = false;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsUseKeyboard))
                {
                    isUseKeyboardOfContinuous = currentChangedParams[ContinuousKey_IsUseKeyboard];
                }
                else
                {
                    isUseKeyboardOfContinuous = true;
                }

                // The stored key ends in IsResetPrice while the field is
                // isResetPriceAfterEntrustOkOfContinuous; keep the pairing when renaming either.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsResetPrice))
                {
                    isResetPriceAfterEntrustOkOfContinuous = currentChangedParams[ContinuousKey_IsResetPrice];
                }
                else
                {
                    isResetPriceAfterEntrustOkOfContinuous = true;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsResetAmont))
                {
                    isResetAmountAfterEntrustOkOfContinuous = currentChangedParams[ContinuousKey_IsResetAmont];
                }
                else
                {
                    isResetAmountAfterEntrustOkOfContinuous = true;
                }

                // The four checks from here on follow the same pattern; each missing key takes the
                // same value SetContinueDefault assigns.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowExpand))
                {
                    isShowExpand = currentChangedParams[ContinuousKey_IsShowExpand];
                }
                else
                {
                    isShowExpand = false;
                }

                if (currentChangedParams.ContainsKey(ContinuousKey_IsSupprPriceBusiness))
                {
                    isSupprPriceBusiness = currentChangedParams[ContinuousKey_IsSupprPriceBusiness];
                }
                else
                {
                    isSupprPriceBusiness = true;
                }

                #region 郑州交易所优先级划价
                if (currentChangedParams.ContainsKey(ContinuousKey_IsPriorityChange))
                {
                    isPriorityChange = currentChangedParams[ContinuousKey_IsPriorityChange];
                }
                else
                {
                    isPriorityChange = true;
                }
                #endregion

                #region 对价划价
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowAbriPrice))
                {
                    isShowAbriPrice = currentChangedParams[ContinuousKey_IsShowAbriPrice];
                }
                else
                {
                    isShowAbriPrice = true;
                }
                #endregion

                #region 过期公告显示
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowNotice))
                {
                    isShowNotice = currentChangedParams[ContinuousKey_IsShowNotice];
                }
                else
                {
                    isShowNotice = false;
                }
                #endregion
            }
            else
            {
                // Reached only when the outer key is missing, such as before SaveOrdRansact has
                // ever created the entry. No entry is added here, so the table stays without one
                // until SaveOrdRansact runs.
                this.SetContinueDefault();
            }
        }

        /// <summary>
        /// 数据保存至内存表
        /// </summary>
        public void SaveOrdRansact()
        {
            // Writes the same 15 options that InitialOrdRansact reads, so adding an option means
            // changing InitialOrdRansact, SetContinueDefault and both branches here. Each key is
            // either overwritten or added, so afterwards the inner dictionary holds all 15 keys.
            // Any other keys it already held are left untouched.
            if (XmlGrobal.OrdRansact.ContainsKey(chAgricNetworkTrade))
            {
                // Same object as XmlGrobal.OrdRansact[chAgricNetworkTrade], so the ContainsKey
                // checks on this reference see the additions made through the table in earlier
                // steps.
                Dictionary<string, bool> currentChangedParams = XmlGrobal.OrdRansact[chAgricNetworkTrade];

                #region 郑州交易所优先级划价
                // The ContainsKey test chooses between replacing and adding, because
                // Dictionary.Add throws ArgumentException when the key is already present.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsPriorityChange))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsPriorityChange] = isPriorityChange;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsPriorityChange, isPriorityChange);
                }
                #endregion

                #region 对价划价
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowAbriPrice))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsShowAbriPrice] = isShowAbriPrice;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsShowAbriPrice, isShowAbriPrice);
                }
                #endregion

                /// 检查买入或卖出价位是否高于或者低于连续竞价的申报限价
                if (currentChangedParams.ContainsKey(ContinuousKey_IsCheckUpDownPrice))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsCheckUpDownPrice] = isCheckUpDownPriceOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsCheckUpDownPrice, isCheckUpDownPriceOfContinuous);
                }

                /// 委托成功后刷新委托信息
                if (currentChangedParams.ContainsKey(ContinuousKey_IsRefreshEntrustInfo))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsRefreshEntrustInfo] = isRefreshEntrustInfoOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsRefreshEntrustInfo, isRefreshEntrustInfoOfContinuous);
                }

                /// 委托成功后刷新交易品种下拉列表可用数量等相关信息
                if (currentChangedParams.ContainsKey(ContinuousKey_IsRefreshEnableInfo))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsRefreshEnableInfo] = isRefreshEnableInfoOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsRefreshEnableInfo, isRefreshEnableInfoOfContinuous);
                }

                /// 委托成功后重置输入信息
                if (currentChangedParams.ContainsKey(ContinuousKey_IsResetInputAfterEntrustOk))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsResetInputAfterEntrustOk] = isResetInputAfterEntrustOkOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsResetInputAfterEntrustOk, isResetInputAfterEntrustOkOfContinuous);
                }

                /// 委托成功后弹出对话框确认委托信息
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowEntrustConfirmInfo))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsShowEntrustConfirmInfo] = isShowEntrustConfirmInfoOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsShowEntrustConfirmInfo, isShowEntrustConfirmInfoOfContinuous);
                }

                /// 委托成功后弹出对话框确认撤单信息
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowRevokeConfirmInfo))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsShowRevokeConfirmInfo] = isShowRevokeConfirmInfoOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsShowRevokeConfirmInfo, isShowRevokeConfirmInfoOfContinuous);
                }

                /// 启用交易快捷键
                if (currentChangedParams.ContainsKey(ContinuousKey_IsUseKeyboard))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsUseKeyboard] = isUseKeyboardOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsUseKeyboard, isUseKeyboardOfContinuous);
                }

                /// 委托成功后价格重置为第一个盘口价格(委托可选列表中的第一项)
                if (currentChangedParams.ContainsKey(ContinuousKey_IsResetPrice))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsResetPrice] = isResetPriceAfterEntrustOkOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsResetPrice, isResetPriceAfterEntrustOkOfContinuous);
                }

                /// 委托成功后数量重置为1手
                if (currentChangedParams.ContainsKey(ContinuousKey_IsResetAmont))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsResetAmont] = isResetAmountAfterEntrustOkOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsResetAmont, isResetAmountAfterEntrustOkOfContinuous);
                }

                /// 主页面展开显示
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowExpand))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsShowExpand] = isShowExpand;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsShowExpand, isShowExpand);
                }

                /// 禁止揭示价成交
                if (currentChangedParams.ContainsKey(ContinuousKey_IsSupprPriceBusiness))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsSupprPriceBusiness] = isSupprPriceBusiness;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsSupprPriceBusiness, isSupprPriceBusiness);
                }

                // Read through the property because this option has no static field; the value
                // comes from this instance only.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsAdd2HqAfterEntrustOk))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsAdd2HqAfterEntrustOk] = this.IsAdd2HqAfterEntrustOkOfContinuous;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsAdd2HqAfterEntrustOk, this.IsAdd2HqAfterEntrustOkOfContinuous);
                }

                #region 过期公告显示
                // Like the others, a key missing from an older stored dictionary is added here, so
                // the next InitialOrdRansact finds it instead of using the default.
                if (currentChangedParams.ContainsKey(ContinuousKey_IsShowNotice))
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade][ContinuousKey_IsShowNotice] = isShowNotice;
                }
                else
                {
                    XmlGrobal.OrdRansact[chAgricNetworkTrade].Add(ContinuousKey_IsShowNotice, isShowNotice);
                }
                #endregion

            }
            else
            {
                // First save with no stored entry: a new dictionary is filled with all 15 options
                // and then registered under chAgricNetworkTrade. Every ContinuousKey_* string used
                // here must be distinct; otherwise an inner Add throws before the outer Add, and
                // the table stays without the entry.
                this.listParamSet = new Dictionary<string, bool>();

                listParamSet.Add(ContinuousKey_IsCheckUpDownPrice, isCheckUpDownPriceOfContinuous);
                listParamSet.Add(ContinuousKey_IsRefreshEnableInfo, isRefreshEnableInfoOfContinuous);
                listParamSet.Add(ContinuousKey_IsRefreshEntrustInfo, isRefreshEntrustInfoOfContinuous);
                listParamSet.Add(ContinuousKey_IsResetInputAfterEntrustOk, isResetInputAfterEntrustOkOfContinuous);
                listParamSet.Add(ContinuousKey_IsShowEntrustConfirmInfo, isShowEntrustConfirmInfoOfContinuous);
                listParamSet.Add(ContinuousKey_IsShowRevokeConfirmInfo, isShowRevokeConfirmInfoOfContinuous);
                listParamSet.Add(ContinuousKey_IsUseKeyboard, isUseKeyboardOfContinuous);

                /// 委托成功后价格重置
                listParamSet.Add(ContinuousKey_IsResetPrice, isResetPriceAfterEntrustOkOfContinuous);

                /// 买卖数量重置为空
                listParamSet.Add(ContinuousKey_IsResetAmont, isResetAmountAfterEntrustOkOfContinuous);

                /// 主页面展开显示
                listParamSet.Add(ContinuousKey_IsShowExpand, isShowExpand);

                /// 禁止揭示价成交
                listParamSet.Add(ContinuousKey_IsSupprPriceBusiness, isSupprPriceBusiness);

                #region 对价划价
                // Insertion order here has no effect on loading, because InitialOrdRansact looks
                // each key up by name.
                listParamSet.Add(ContinuousKey_IsShowAbriPrice, isShowAbriPrice);
                #endregion

                #region 过期公告显示
                listParamSet.Add(ContinuousKey_IsShowNotice, isShowNotice);
                #endregion

                listParamSet.Add(ContinuousKey_IsPriorityChange, isPriorityChange);
                // Taken from this instance's property, as in the other branch.
                listParamSet.Add(ContinuousKey_IsAdd2HqAfterEntrustOk, this.IsAdd2HqAfterEntrustOkOfContinuous);
                // Add meets no existing key here, because this branch runs only after
                // ContainsKey(chAgricNetworkTrade) returned false. From now on, listParamSet and
                // the table hold the same dictionary.
                XmlGrobal.OrdRansact.Add(chAgricNetworkTrade, listParamSet);
            }
        }

        /// <summary>
        /// 将连续报价相关设置写入客户端配置文件
        /// </summary>
        public void SaveToXml()
        {
            // Only calls XMLOperate.Instance.SaveTemParam() and does not run SaveOrdRansact.
            // Values changed through the properties reach XmlGrobal.OrdRansact only if
            // SaveOrdRansact is called separately.
            XMLOperate.Instance.SaveTemParam();
        }
    }
}
