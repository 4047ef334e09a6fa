/*
 * Backs a bond delivery entry form for the SH market: it keeps a list of codes, the chosen code,
 * the chosen account, the held amount and the amount to deliver, and turns a submit into an
 * entrust command. Choosing a code, either directly or through SelectCodeList, subscribes to that
 * code and asks the message bus for the held amount. The reply callback writes HoldAmount, and
 * changing the account runs that query again. Submitting checks the account, then CheckInput, then
 * the held amount for sells, before filling the command and passing it to CmdConfirm. The code
 * list and the held amount both arrive through callbacks handed to ESBSubscribe.Subscribe, and the
 * bound properties are updated when those callbacks run.
 */
using COM.Interface;
using COM.TradeCore;
using DB.Database;
using TORREBEX.Communication;
using Privirio.Trade.Query.ViewDelivery;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Model;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class ReplacementViewModel : ViewModelBase, ITradeFunc, IExport2File
    {
        #region 字段

        /// <summary>
        /// Starts as an empty string rather than null, so the Equals test in the StockCode setter
        /// and the empty test in CheckInput work before anything is chosen.
        /// </summary>
        private string stockCode = string.Empty;
        private decimal holdAmount = 0;
        private decimal entrustAmount = 0;
        private RelayCommand cmdSubmit;
        private RelayCommand cmdReset;

        #endregion

        #region 构造方法

        public ReplacementViewModel()
        {

        }

        #endregion

        #region ITradeFunc 成员、依次序: LoadPage -> Refresh -> UnLoadPage

        /// <summary>
        /// Writes the backing field directly, so no CodeList change notification is raised here.
        /// </summary>
        public void LoadPage()
        {
            codeList = GetShBondComboboxList();
        }
        public void Refresh()
        {
        }
        public void UnLoadPage()
        {

        }

        #endregion
      
        #region IExport2File 成员

        public bool Export2Excel(string file, out string result)
        {
            try
            {
                result = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                result = "输出异常:" + ex.Message;
                return false;
            }
        }

        public bool CanExport()
        {
            return true;
        }

        #endregion

        #region 交易属性

        public string StockCode
        {
            get { return stockCode; }
            set
            {
                // Returning on an unchanged value stops a repeated assignment from subscribing
                // again and re-running the holdings query.
                if (value.Equals(stockCode))
                    return;

                stockCode = value;
                OnPropertyChanged(() => StockCode);
                // Called after the field is set, so the subscription and the holdings query both
                // use the new code.
                OnStockCodeChange();
            }
        }

        public decimal HoldAmount
        {
            get { return holdAmount; }
            set
            {
                if (value.Equals(holdAmount))
                    return;

                holdAmount = value;
                OnPropertyChanged(() => HoldAmount);
            }
        }

        public decimal EntrustAmount
        {
            get { return entrustAmount; }
            set
            {
                if (value.Equals(entrustAmount))
                    return;

                entrustAmount = value;
                OnPropertyChanged(() => EntrustAmount);
            }
        }
        public TradeAccountModel SelectAccount
        {
            get { return selectAccount; }
            set
            {
                selectAccount = value;
                OnPropertyChanged(() => SelectAccount);
                // Holdings are re-queried only when both an account and a code are present.
                // HoldAmount is zeroed first, so the previous account's figure is not shown while
                // the reply is pending.
                if (selectAccount != null && !string.IsNullOrEmpty(stockCode))
                {
                    HoldAmount = 0;
                    GetDeliveryAmount(stockCode);
                }
            }
        }
        public List<TradeAccountModel> TradeAccount
        {
            get { return tradeAccount; }
            set { 
                // A null list is ignored and the previous list is kept.
                if (value==null)
                {
                    return;
                }
                tradeAccount = value;
                OnPropertyChanged(() => TradeAccount);
            }
        }
        public List<string> CodeList
        {
            get { return codeList; }
            set
            {
                if (value == null)
                {
                    return;
                }
                codeList = value;
                OnPropertyChanged(() => CodeList);
            }
        }
        /// <summary>
        /// Entries have the form "code name"; the getter returns the entry whose first
        /// space-separated token equals StockCode, or null when there is no list or no match.
        /// </summary>
        public string SelectCodeList
        {
            get
            {
                if (CodeList == null)
                {
                    return null;
                }
                return CodeList.FirstOrDefault(x => x.Split(' ')[0] == StockCode);
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                // Only the text before the first space is kept, so choosing "code name" sets
                // StockCode to "code", which in turn subscribes to it and queries its holdings.
                StockCode = value.Split(' ')[0];
                OnPropertyChanged(() => SelectCodeList);
            }
        }
        #endregion

        #region 交易命令



        public RelayCommand CmdSumbit
        {
            get
            {
                if (cmdSubmit == null)
                {
                    // The can-execute predicate always returns true, so the command is never
                    // disabled and all validation runs inside SumbitDelivery.
                    cmdSubmit = new RelayCommand(param =>
                    {
                        SumbitDelivery();
                    },
              param => true);
                }
                return cmdSubmit;
            }
        }

        public RelayCommand CmdReset
        {
            get
            {
                if (cmdReset == null)
                {
                    cmdReset = new RelayCommand(param =>
                    {
                        Reset();
                    },
                    param => true);
                }
                return cmdReset;
            }
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// Runs for every distinct code value, including the empty string that Reset assigns.
        /// </summary>
        private void OnStockCodeChange()
        {
            //AX：TX09工具条订阅代码
            SubscribeStockCode(StockCode);

            //BX：TX100股票委托代码
            GetDeliveryAmount(StockCode); 
        }
        #endregion
        #region 业务函数

        private void SumbitDelivery()
        {
            // Checked before anything else, because the TradeAccount built below reads
            // SelectAccount.Account.
            if(SelectAccount==null)
            {
                MessageBox.Show(MessageBoxAdv.HasNoSelectedStr, MessageBoxAdv.MsgTitleWarning, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            EntrustCommand command = new EntrustCommand();
            // Built from the "Trade" node of the parameter document and the chosen account; it
            // supplies the seat values below and is passed on to CmdConfirm.
            TradeAccount t = new TradeAccount(
                    paramXmlHelper.ParamDocument.SelectSingleNode("Trade")
                , SelectAccount.Account);
            int index = 0;
            string result = string.Empty;
            if (!CheckInput(out result, ref index))
            {
                MessageBox.Show(result, MessageBoxAdv.MsgTitleSell, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Only sells are limited by holdings; for example, selling 3000 against a HoldAmount
            // of 2000 is refused, while a buy skips this check.
            if (EntrustAmount > HoldAmount && SelectBS == TBSType.Sell )
            {
                MessageBox.Show("需要交割的数量不能大于持有债券数量", "提示", MessageBoxButton.OK); 
                return;
            }

            command.iCharge = 0;
            command.sClientCode = SelectAccount.Cust_Code;
            command.iSubjectNo = "30";
            // Buy maps to "1"; any other side maps to "0".
            command.sBCode = (SelectBS == TBSType.Buy) ? "1" : "0";
            command.sClientName = SelectAccount.CustName;
            
            command.iEntProp = 19;
            command.sSeat = (String)t.Search("S9");
            command.iSeatNo = Convert.ToInt32(t.SearchEx("iSeatNo"));
            command.sTrdid = (String)t.Search("S13");
            
            command.sCurrencyKind = "00";
            command.iEXChange = 3;

            command.iCheckPriceLimit = 0;
            command.sTransFlag = "2";
            command.sParms = "";
            command.iMarketNo = 2;
            command.iStockType = 110100;
            command.sChannelCode = "T2";

            command.sStockcode = StockCode;
         
            command.dPrice = 100;
            // The amount is sent in units of 1000: an EntrustAmount of 5000 gives lAmount 5.
            // CheckInput has already required a multiple of 1000, so the division leaves no
            // remainder. The price is fixed at 100.
            command.lAmount = (int)(EntrustAmount/1000);
            command.dOccurBalance = 0;

            command.bCheckStockBind = false;

            command.sEntrustWay = "2";

            // The command, its GetIni result and the trade account are handed to CmdConfirm
            // together.
            CmdConfirm(command,command.GetIni(), t);
        }

        private bool CheckInput(out string result, ref int index)
        {
            result = string.Empty;
            // The checks run in a fixed order, and the message of the first one that fails is
            // returned in result.
            if (StockCode.Equals(string.Empty))
            {
                result = "证券代码不能为空";
                return false;
            }
          
            // The code must match the first token of an entry in CodeList, so a typed code that
            // was not loaded is rejected.
            var code = CodeList.FirstOrDefault(x => x.Split(' ')[0] == StockCode);
            if (code == null)
            {
                result = "证券代码错误";
                return false;
            }
            if (SelectAccount.CustName==null)
            {
                result = "请选择你操作的账号！";
                return false;
            }
            // A quantity of zero or less is reported as empty.
            if (EntrustAmount<=0.000m)
            {
                result = "交割数量不能为空";
                return false;
            }
            // For example, 2500 % 1000 leaves 500 and is rejected, while 3000 passes.
            if (EntrustAmount%1000!=0)
            {
                result = "交割数量必须为1000的整数倍";
                return false;
            }
            return true;
        }

        public void Reset()
        {
            // Assigning an empty code raises OnStockCodeChange, which subscribes to and queries
            // the empty code.
            StockCode = string.Empty;
            HoldAmount = 0;
            EntrustAmount = 0;
            holdAmount = 0;
        }

        private void GetDeliveryAmount(string code)
        {
            try
            {
                // Looks up the account code from UserAcctList using the chosen account's customer
                // name and trading account, and sends the reply to CallbackAmount. Any exception,
                // including one raised while building the parameters, is caught, formatted and
                // shown as a generic failure message.
                ESBSubscribe.Subscribe("EUSF.TRADE.03.085", "001",
                                                 new HsSubscribeHandler(CallbackAmount),
                                                 new ParamItem("AcctCode", UserAcctList.GetAcctCode(SelectAccount.CustName, SelectAccount.TrdAcct)),
                                                 new ParamItem("StockCode", code),
                                                 new ParamItem("MaxRows", "10"),
                                                 new ParamItem("RequestNum", "1"),
                                                 new ParamItem("LocateInfo", string.Empty));
            }
            catch (Exception e)
            {
                string strEx = string.Empty;
                strEx = CommonFunction.FormatException(e, ref strEx);

                MessageBox.Show("获取代码信息失败", "提示", MessageBoxButton.OK);
            }
        }

        private void CallbackAmount(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            // Zeroed first, so a reply with no rows leaves HoldAmount at 0. Only the second column
            // of the first row is used, and the cast unboxes that cell, so it must hold a decimal.
            HoldAmount = 0;
            foreach (var item in dataTable.Rows)
            {
                HoldAmount = (decimal)(dataTable.Rows.Count>0? (item as DataRow)[1]:0);
                break;
            }
        }

        /// <summary>
        /// 获取沪市交割债券代码列表
        /// </summary>
        public void GetCodeList()
        {
            // With no user accounts, nothing is requested: debug builds assert, and release builds
            // simply return.
            if (UserAcctList.UserAccts == null || UserAcctList.UserAccts.Count == 0)
            {
                System.Diagnostics.Debug.Assert(false, string.Format("{0}:{1} userAccts is empty", this.GetType().FullName, "queryData"));
                return;
            }
            try
            {
                // Requests up to 1000 rows for market SH and board S03; the reply goes to
                // CallbackCodeList.
                ESBSubscribe.Subscribe("EUSF.TRADE.02.027", "001",
                                                      new HsSubscribeHandler(CallbackCodeList),
                                                      new ParamItem("ResultSetKeepID", string.Empty),
                                                      new ParamItem("MarketCode", "SH"),
                                                      new ParamItem("StockBoard", "S03"),
                                                      new ParamItem("AcctCode", UserAcctList.GetAcctCode("D000000001", "0000000001")),
                                                      new ParamItem("MaxRows", "1000"),
                                                      new ParamItem("RequestNum", "1"),
                                                      new ParamItem("LocateInfo", string.Empty)
                                                      );
            }
            catch (Exception e)
            {
                string strEx = string.Empty;
                strEx = CommonFunction.FormatException(e, ref strEx);

                MessageBox.Show("获取代码信息失败", "提示", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 代码列表回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        /// Columns – 个数: 5
        ///Column 1 – [StockCode] 类型: [System.String] 列头: [StockCode]
        ///Column 2 – [StockName] 类型: [System.String] 列头: [StockName]
        ///Column 3 – [StockBoard] 类型: [System.String] 列头: [StockBoard]
        ///Column 4 – [BSPCode] 类型: [System.String] 列头: [BSPCode]
        ///Column 5 – [Remark] 类型: [System.Void] 列头: [Remark]
        private void CallbackCodeList(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            // A null table leaves the list unchanged; an empty table produces an empty list
            // through the CodeList setter, which raises a notification.
            if (dataTable != null)
            {
                CodeList = getCodeList(dataTable);
            }
        }

        /// <summary>
        /// 取得代码列表数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<string> getCodeList(DataTable dt)
        {
            // Each entry is the code, a space, then the name, which is the format that
            // SelectCodeList and CheckInput split on.
            List<string> codeList = new List<string>();
            foreach (var item in dt.Rows)
            {
                string code = (item as DataRow)[0].ToString();
                codeList.Add(code + ' ' + (item as DataRow)[1]);
            }
            return codeList;
        }

        #endregion
    }
}
