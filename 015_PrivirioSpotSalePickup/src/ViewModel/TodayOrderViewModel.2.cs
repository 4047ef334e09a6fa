/*
 * Backs the today's-orders grid: it queries today's orders through T2Func, turns the returned
 * DataTable into TodayEntrustModel rows on a background task, and sums the entrusted, dealt and
 * revoked amounts into a single summary row. Cancel and amend both hand this object to
 * SingleTradeCore as its ISendEntrust, so the confirmation text, the submit and the result text
 * all come from the interface members below. Those members share state set beforehand:
 * _currentEntrust names the target order, _isSendCom picks amend over cancel, _changeWnd holds the
 * amended values and _result carries the submit outcome into the result text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using COM.Model;
using COM.T2;
using COM.TradeCore;
using COM.XmlOperate;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Converter;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.View;
using Privirio.SpotSale.Report;
using Privirio.SpotSale.ViewModelBase;
using Galriro.SpotSale.T2;
using TORREBEX.Communication;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// Single shared instance, reached only through GetVm, since the constructor is private.
    /// </summary>
    public class TodayOrderViewModel : DataGridViewModelBase, ISendEntrust
    {
        /// <summary>
        /// ViewModel唯一实例
        /// </summary>
        private static TodayOrderViewModel _instance;

        /// <summary>
        /// The order being cancelled or amended; set before SendSingleEntrust so GetMsg and
        /// SendEntrust read the right row.
        /// </summary>
        private TodayEntrustModel _currentEntrust;
        /// <summary>
        /// Amended account, product, price, amount and direction taken from the change dialog; read
        /// only on the amend path.
        /// </summary>
        private InOutAsset _changeWnd;

        /// <summary>
        /// True selects the amend path in GetMsg, SendEntrust and GetResultStr; false means a plain
        /// cancel. It is set in ChangeOrder and cleared in IsRefresh.
        /// </summary>
        private bool _isSendCom;
        private ObservableCollection<TodayEntrustSumModel> _lstSummery;

        private Visibility _orderVis;

        /// <summary>
        /// Outcome of the last SendEntrust, kept so GetResultStr can choose a success or failure
        /// text afterwards.
        /// </summary>
        private bool _result;

        /// <summary>
        /// Maps each export-setting key to the value the FormatterHelper getters take to select a
        /// column; built once on first conversion and reused for every later query.
        /// </summary>
        private Dictionary<string, string> dicT2OutPara;

        /// <summary>
        /// 构造函数
        /// </summary>
        private TodayOrderViewModel()
        {
            _isSendCom = false;
            _lstSummery = null;
            _orderVis = Visibility.Collapsed;
            _result = false;
            dicT2OutPara = null;
        }

        /// <summary>
        /// Creates the instance lazily on first call and returns the same one after that.
        /// </summary>
        public static TodayOrderViewModel GetVm()
        {
            if (_instance == null)
            {
                _instance = new TodayOrderViewModel();
            }
            return _instance;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="model"></param>
        public void CancelOrder(TodayEntrustModel model)
        {
            // A null row is ignored, so nothing is sent and _currentEntrust keeps its previous
            // value.
            if (model == null)
                return;

            // _isSendCom is not touched here, so it keeps its earlier value, which is false unless
            // an amend set it and IsRefresh has not yet cleared it.
            _currentEntrust = model;
            SingleTradeCore.SendSingleEntrust(this);
        }

        /// <summary>
        /// 改单
        /// </summary>
        /// <param name="model"></param>
        public void ChangeOrder(TodayEntrustModel model)
        {
            _currentEntrust = model;
            // Modal dialog owned by the main window, seeded with the order being amended.
            var wnd = new ChangeOrderWnd(model)
            {
                Owner = Application.Current.MainWindow
            };
            var result = wnd.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true sends anything. On cancel
            // or close, _currentEntrust is already replaced but no amend flag is set and nothing
            // is sent.
            if (result != null && result.Value)
            {
                _changeWnd = wnd.OutOrInAsset;
                _isSendCom = true;
                SingleTradeCore.SendSingleEntrust(this);
            }
        }

        /// <summary>
        /// 查询当日委托信息
        /// </summary>
        private void QueryOrder()
        {
            // The loading indicator is hidden either in the failure branch below or in
            // ModifyData's continuation once the list is built.
            Visloading = Visibility.Visible;
            // Totals are zeroed before the query so the summary does not show the previous result
            // while the new one loads.
            LstSummery[0].EntrustAmount = 0;
            LstSummery[0].DealAmount = 0;
            LstSummery[0].RevokeAmount = 0;
            // ModifyData is passed as the callback for returned data. When the call itself reports
            // false, the cached table and the grid list are both cleared and loading is hidden at
            // once.
            if (!T2Func.QueryTodayOrder(ExportSettingCons.ENTRUSTNO, ModifyData))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryTodayOrder, null);
                LstTodayEntrust = null;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="message"></param>
        /// <param name="data"></param>
        private void ModifyData(IT2ESBMessage message, DataTable data)
        {
            // The raw table is cached under the query function before conversion, the same slot
            // cleared with null when the query fails.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryTodayOrder, data);

            // Conversion runs on a task; the continuation then assigns the finished list to the
            // grid and hides the loading indicator.
            Task.Factory.StartNew(() => ToEntrustList(data)).ContinueWith(t =>
            {
                LstTodayEntrust = t.Result;
                Visloading = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// 将数据转化成列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private ObservableCollection<TodayEntrustModel> ToEntrustList(DataTable data)
        {
            // A null table yields an empty collection rather than null, and the summary totals are
            // left as QueryOrder reset them.
            var result = new ObservableCollection<TodayEntrustModel>();
            if (data == null)
                return result;

            if (dicT2OutPara == null)
            {
                dicT2OutPara = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryTodayOrder, ExportSettingCons.ENTRUSTNO,
                    new List<string>
                    {
                        ExportSettingCons.EntrustTime,
                        ExportSettingCons.CommodityNo,
                        ExportSettingCons.CommodityName,
                        ExportSettingCons.EntrustPrice,
                        ExportSettingCons.EntrustBS,
                        ExportSettingCons.EntrustWay,
                        ExportSettingCons.AccountCode,
                        ExportSettingCons.EntrustStatus,
                        ExportSettingCons.OrderNo,
                        ExportSettingCons.EntrustAmount,
                        ExportSettingCons.DealAmount,
                        ExportSettingCons.UnDoneAmount,
                        ExportSettingCons.MarketCode,
                        ExportSettingCons.CommodityOrderNo,
                        "N_ENTRUST_NO",
                        ExportSettingCons.CS_FILD1,
                        ExportSettingCons.CS_FILD2,
                        ExportSettingCons.CS_FILD3,
                        ExportSettingCons.CS_FILD4,
                        ExportSettingCons.CS_FILD5
                    });
            }

            // Running totals over all rows, e.g. two rows with entrust amounts 5 and 3 give eNum =
            // 8.
            int index = 0;
            int eNum = 0;
            int dNum = 0;
            int uNum = 0;
            foreach (DataRow row in data.Rows)
            {
                // Row numbers start at 1 for display.
                index++;
                //判断时间是否为空转化显示
                var model = new TodayEntrustModel
                {
                    Index = index,
                    EntrustTime = FormatterHelper.DealTime(FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.EntrustTime])),
                    ProdCode = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CommodityNo]),
                    ProdName = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CommodityName]),
                    TradeAccount = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.AccountCode]),
                    ContractNo = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CommodityOrderNo]),
                    EntrustPrice = FormatterHelper.GetColDecimalValue(data, row, dicT2OutPara[ExportSettingCons.EntrustPrice])/100,
                    EntrustBs = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.EntrustBS]),
                    EntrustWay = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.EntrustWay]),

                    EntrustStatus = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.EntrustStatus]),
                    EntrustNo = FormatterHelper.GetColIntValue(data, row, dicT2OutPara[ExportSettingCons.OrderNo]),
                    EntrustAmount = FormatterHelper.GetColIntValue(data, row, dicT2OutPara[ExportSettingCons.EntrustAmount]),
                    DealAmount = FormatterHelper.GetColIntValue(data, row, dicT2OutPara[ExportSettingCons.DealAmount]),
                    RevokeAmount = FormatterHelper.GetColIntValue(data, row, dicT2OutPara[ExportSettingCons.UnDoneAmount]),
                    MarketID = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.MarketCode]),
                    StrEntrustNo = FormatterHelper.GetColStringValue(data, row, dicT2OutPara["N_ENTRUST_NO"]),


                    ExtraStr1 = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CS_FILD1]),
                    ExtraStr2 = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CS_FILD2]),
                    ExtraStr3 = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CS_FILD3]),
                    ExtraStr4 = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CS_FILD4]),
                    ExtraStr5 = FormatterHelper.GetColStringValue(data, row, dicT2OutPara[ExportSettingCons.CS_FILD5])
                };
                // Each row's three amounts feed the totals written to the summary row after the
                // loop.
                eNum += model.EntrustAmount;
                dNum += model.DealAmount;
                uNum += model.RevokeAmount;
                // Row colour is derived from the buy/sell field of the entrust.
                model.RowForeground = SpotSellConvert.String2Foreground(model.EntrustBs);
                result.Add(model);
            }

            // With zero rows these write 0, matching the reset in QueryOrder.
            LstSummery[0].EntrustAmount = eNum;
            LstSummery[0].DealAmount = dNum;
            LstSummery[0].RevokeAmount = uNum;
            return result;
        }

        /// <summary>
        /// Refresh, page load and the query command all run the same QueryOrder.
        /// </summary>
        public override void RefreshCurrent()
        {
            QueryOrder();
        }

        /// <summary>
        /// 页面加载时查询当日委托
        /// </summary>
        public override void LoadPage()
        {
            QueryOrder();
        }

        /// <summary>
        /// 刷新（当前交易客户）委托
        /// </summary>
        protected override void Query(object obj)
        {
            QueryOrder();
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool Export2Excel(string file, out string result)
        {
            // Export uses the same function and ENTRUSTNO setting as the query, over the currently
            // loaded list.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryTodayOrder, ExportSettingCons.ENTRUSTNO, LstTodayEntrust,
                file, out result);
        }

        /// <summary>
        /// 判断导出按钮是否可用
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Export is disabled while the list is null or empty.
            if (LstTodayEntrust == null || LstTodayEntrust.Count <= 0)
                return false;

            return true;
        }

        #region TradeCore ISendEntrust Members

        /// <summary>
        /// Always asks for a confirmation message before sending.
        /// </summary>
        public bool IsShowMsg()
        {
            return true;
        }

        /// <summary>
        /// Builds the confirmation text from parts read from the ini section for this page, joined
        /// by PriceHelper.LinkString into a format string whose {0}, {1} and {2} receive product
        /// code, price and amount. If the section cannot be read, an empty string is returned.
        /// </summary>
        public string GetMsg()
        {
            if (_isSendCom)
            {
                List<System.Tuple<string, string>> lst =
                    IniOperate.GetPagePartList(enumBizType.TodayOrderSend, IniFileSection.TYPE_NEATEN_CONFIRMMSG);
                if (lst == null)
                    return string.Empty;
                //合约：{0} 新价格：{1} 调整数量：{2}
                string msgContent = PriceHelper.LinkString(
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_NEATEN1), //商品：
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_NEATEN2), //新价：
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_NEATEN3), //调整数量：
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_NEATEN4), //调整方式：
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_REVIKE5));//交易账户：
                // Amend confirmation shows the new values from the dialog, not the original order.
                return String.Format(msgContent, _changeWnd.GetProdCode(), _changeWnd.Price, _changeWnd.Amount);
            }
            else
            {
                List<System.Tuple<string, string>> lst =
                    IniOperate.GetPagePartList(enumBizType.TodayOrderSend, IniFileSection.TYPE_REVIKE_CONFIRMMSG);
                if (lst == null)
                    return string.Empty;
                string msgContent = PriceHelper.LinkString(
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_REVIKE5), //交易账号
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_NEATEN2),
                    IniOperate.GetContentStr(lst, ExportSettingCons.EntrustPrice),
                    IniOperate.GetContentStr(lst, ExportSettingCons.EntrustAmount),
                    IniOperate.GetContentStr(lst, FieldNameConstants.MSG_CONFIRM_REVIKE5)); //交易账户
                // Cancel confirmation shows the original order's product code, price and amount.
                return string.Format(msgContent, _currentEntrust.ProdCode, _currentEntrust.EntrustPrice,
                    _currentEntrust.EntrustAmount);
            }
        }

        public bool SendEntrust(out string result)
        {
            if (_isSendCom)
            {
                // Amend runs as two submits: the old order is revoked first, then a new order is
                // placed with the amended values. The revoke result goes into result, and the
                // entrust call overwrites it when it runs. If the revoke fails, no new order is
                // sent and the revoke's outcome decides _result and the message.
                _result = T2Func.SubmitRevoke(_currentEntrust.TradeAccount, _currentEntrust.EntrustNo.ToString(), out result,
                    _currentEntrust.ProdCode);
                if (_result)
                    _result = T2Func.SubmitEntrust(_changeWnd.Account, _changeWnd.GetProdCode(), _changeWnd.Amount,
                        _changeWnd.Price, "3", "R", _changeWnd.EntrustBs, out result);
            }
            else
            {
                // Plain cancel submits only the revoke of the current order by account and entrust
                // number.
                _result = T2Func.SubmitRevoke(_currentEntrust.TradeAccount, _currentEntrust.EntrustNo.ToString(),
                    out result, _currentEntrust.ProdCode);
            }
            // Stored as well as returned so GetResultStr can read it later.
            return _result;
        }

        public bool IsShowResult()
        {
            return true;
        }

        /// <summary>
        /// Entry data is never cleared after a send; ClearData is empty.
        /// </summary>
        public bool IsClearData()
        {
            return false;
        }

        public void ClearData()
        {
        }

        /// <summary>
        /// Clears the amend flag so the next cancel defaults to the revoke path, and always asks
        /// for a refresh.
        /// </summary>
        public bool IsRefresh()
        {
            if (_isSendCom)
                _isSendCom = false;

            return true;
        }

        /// <summary>
        /// Busy state is forwarded to the shared LoadingHelper.
        /// </summary>
        public void SetBusy(bool isBusy)
        {
            LoadingHelper.IsBusy = isBusy;
        }

        /// <summary>
        /// Picks one of four ini texts: amend success or failure under the amend section, cancel
        /// success or failure under the revoke section. It reads _isSendCom, so amend texts appear
        /// only while that flag is still set.
        /// </summary>
        public string GetResultStr()
        {
            string result;
            if (_isSendCom)
            {
                if (_result)
                {
                    result = IniOperate.GetDisplaySetting(IniFileSection.TYPE_NEATEN_CONFIRMMSG,
                        FieldNameConstants.MSG_RES_REVIKE1, enumBizType.TodayOrderSend);
                }
                else
                {
                    result = IniOperate.GetDisplaySetting(IniFileSection.TYPE_NEATEN_CONFIRMMSG,
                        FieldNameConstants.MSG_RES_REVIKE2, enumBizType.TodayOrderSend);
                }
            }
            else
            {
                if (_result)
                {
                    result = IniOperate.GetDisplaySetting(IniFileSection.TYPE_REVIKE_CONFIRMMSG,
                        FieldNameConstants.MSG_RES_REVIKE3, enumBizType.TodayOrderSend);
                }
                else
                {
                    result = IniOperate.GetDisplaySetting(IniFileSection.TYPE_REVIKE_CONFIRMMSG,
                        FieldNameConstants.MSG_RES_REVIKE4, enumBizType.TodayOrderSend);
                }
            }
            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Lazily creates a one-element collection, because QueryOrder and ToEntrustList always
        /// write to index 0.
        /// </summary>
        public ObservableCollection<TodayEntrustSumModel> LstSummery
        {
            get
            {
                if (_lstSummery == null)
                {
                    _lstSummery = new ObservableCollection<TodayEntrustSumModel>();
                    _lstSummery.Add(new TodayEntrustSumModel {EntrustAmount = 0, DealAmount = 0});
                }
                return _lstSummery;
            }
        }

        /// <summary>
        /// 正在操作中
        /// </summary>
        public Visibility VisOrder
        {
            get { return _orderVis; }
            // Raises PropertyChanged only when the value actually changes.
            set
            {
                if (_orderVis != value)
                {
                    _orderVis = value;
                    OnPropertyChanged("VisOrder");
                }
            }
        }

        /// <summary>
        /// Stored through the base class's GetValue/SetValue, keyed by the property expression.
        /// </summary>
        public ObservableCollection<TodayEntrustModel> LstTodayEntrust
        {
            get { return GetValue(() => LstTodayEntrust); }
            set { SetValue(() => LstTodayEntrust, value); }
        }

        #endregion
    }
}
