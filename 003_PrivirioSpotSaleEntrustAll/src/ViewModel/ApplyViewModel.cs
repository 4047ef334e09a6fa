/*
 * Drives a new-share subscription screen: it loads the issues the selected account can subscribe
 * to, shows details, a price and a quantity for the chosen issue, and places subscription orders.
 * Refresh queues AsyncQueryCanApply, whose callback runs DealDt to build LstCanApply, record
 * issues not yet in the local table and refill dic. Choosing an issue then builds StrInfo from dic
 * and asks the trade API for the maximum quantity at the computed price. Setting SelectAccount
 * starts a fund query that fills CanUseBalance. Orders are sent either by DgDoubleClick, which
 * confirms and submits on a background task, or by SubmitTrade, which submits synchronously and
 * publishes a one-row report table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows;
using TORREBEX.Communication;
using System.Collections.ObjectModel;
using Privirio.SpotSale.EntrustAll.View;
using Privirio.SpotSale.EntrustAll.Model;
using System.Windows.Input;
using System.Windows.Controls;
using Privirio.SpotSale.Service;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using Privirio.SpotSale.ViewModelBase;
using COM.TradeCore.Model;
using COM.Layout;
using COM.XmlOperate;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    class ApplyViewModel : SpotSaleBase, ITradeFunc, IExport2File, ITradeViewModelSet
    {

        bool isFirst = true;
        /// <summary>
        /// Maps STOCK_CODE to ALLOT_STOCK_CODE as loaded by DealDt; DealDt also adds newly inserted
        /// codes with a null value, and OnSelectApplyCodeChange reads it to pick the applied or
        /// not-applied hint.
        /// </summary>
        Dictionary<string, string> dic = new Dictionary<string, string>();

        public ApplyViewModel()
        {
            quickAmountCmd = new UserCommand(QuickAmount);
            submitCmd = new UserCommand(SubmitTrade);
        }

        /// <summary>
        /// 交易体系
        /// </summary>
        private object marketId;

        /// <summary>
        /// The setter raises a MaketId change notification through OnMarketIdChange; LoadPage
        /// writes the backing field directly, so that write raises no notification.
        /// </summary>
        public string MaketId
        {
            get
            {
                return (string)marketId;
            }
            set
            {
                marketId = value;
                OnMarketIdChange(value);
            }
        }

        /// <summary>
        /// 交易体系变更
        /// </summary>
        /// <param name="value"></param>
        private void OnMarketIdChange(string value)
        {
            OnPropertyChanged("MaketId");
        }


        /// <summary>
        /// 交易账号
        /// </summary>
        List<TradeAccountModel> tradeAccount;

        public List<TradeAccountModel> TradeAccount
        {
            get
            {
                return tradeAccount;
            }
            set
            {
                tradeAccount = value;
            }
        }



        /// <summary>
        /// 选中的账户对应的索引
        /// </summary>
        private int codeIndex = -1;

        /// <summary>
        /// 选中的账户对应的索引
        /// </summary>
        public int CodeIndex
        {
            get
            {
                return codeIndex;
            }
            set
            {
                codeIndex = value;
            }
        }

        /// <summary>
        /// 可申购新股
        /// </summary>
        private object lstCanApply;

        /// <summary>
        /// Set by CallbackCanApply from DealDt, so it is null when the query returned no rows.
        /// </summary>
        public ObservableCollection<NewShareModel> LstCanApply
        {
            get
            {
                return (ObservableCollection<NewShareModel>)lstCanApply;
            }
            set
            {
                lstCanApply = value;
            }
        }

        /// <summary>
        /// 选择可申购新股
        /// </summary>
        private object selectApplyCode;

        public NewShareModel SelectApplyCode
        {
            get { return (NewShareModel)selectApplyCode; }
            // Each assignment, including null, runs OnSelectApplyCodeChange, which returns early
            // on null and otherwise rebuilds StrInfo and starts the maximum-quantity query.
            set
            {
                selectApplyCode = value;
                OnSelectApplyCodeChange((NewShareModel)selectApplyCode);

            }
        }

        /// <summary>
        /// 加载匡显示
        /// </summary>
        private Visibility visLoading;

        public Visibility VisLoading
        {
            get
            {
                return (Visibility)visLoading;

            }
            set
            {
                visLoading = value;
            }
        }





        /// <summary>
        /// 价格
        /// </summary>
        private decimal price;

        public decimal Price
        {
            get
            {
                return (decimal)price;
            }
            set
            {
                price = value;
            }
        }


        /// <summary>
        /// 可用资金
        /// </summary>
        private decimal canUseBalance;

        public decimal CanUseBalance
        {
            get
            {
                return (decimal)canUseBalance;
            }
            set
            {
                canUseBalance = value;
            }
        }


        /// <summary>
        /// 可申购数
        /// </summary>
        private int chineseAmount;

        public int ChineseAmount
        {
            get
            {
                return (int)chineseAmount;
            }
            set
            {
                chineseAmount = value;
            }
        }

        private object selectAccount;
        /// <summary>
        /// 交易账号
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get
            {
                return (TradeAccountModel)selectAccount;
            }
            // Every assignment, including null, starts a fund query; GetBalance sends an empty
            // service flag when no account is selected.
            set
            {
                selectAccount = value;
                GetBalance();
            }
        }


        /// <summary>
        /// 步长
        /// </summary>
        private int stepAmount = Appsettings.NewShareStep;
        /// <summary>
        /// Quantities must be a whole multiple of this value and at least this value; both
        /// DgDoubleClick and SubmitTrade enforce it, and QuickAmount multiplies it.
        /// </summary>
        public int StepAmount
        {
            get
            {
                return (int)stepAmount;
            }
            set
            {
                stepAmount = value;
            }
        }

        private object quickAmountCmd;
        /// <summary>
        /// 快速设置
        /// </summary>
        public UserCommand QuickAmountCmd
        {
            get
            {
                return (UserCommand)quickAmountCmd;
            }
        }


        /// <summary>
        /// Expects obj to be an object array whose first item is the clicked row and whose second
        /// is the MouseButtonEventArgs; any exception thrown inside, including a cast or index
        /// failure, is caught and dropped.
        /// </summary>
        public void DgDoubleClick(object obj)
        {
            try
            {
                object[] temp = obj as object[];
                if (temp[0] == null)
                    return;

                MouseButtonEventArgs e = temp[1] as MouseButtonEventArgs;
                if (e == null)
                    return;
                e.Handled = true;
                // With StepAmount 1000, a quantity of 2500 leaves 500 and is rejected here; a
                // quantity of 0 passes this test but fails the next one.
                if (this.ChineseAmount % this.StepAmount != 0)
                {
                    MessageBox.Show("您要申购的数量有误！"); return;
                }
                if (this.ChineseAmount < this.StepAmount)
                {
                    MessageBox.Show("购买数量小于最小限额！"); return;
                }
                string result = string.Empty;
                // The operator value from ConfigFuncList.B88006 is also sent as the first
                // ApplyOrder argument; a value of at most one character after trimming ends the
                // method silently.
                string tmp = ConfigFuncList.B88006[ConstantToHint.USER_OPERATOR_C];
                if ((tmp + "").Trim().Length <= 1)
                    return;
                // Quote updates are paused before the dialog; on cancel they are resumed below.
                MarketContext.Instance.StopQuoteMarket(true);
                // The confirmation dialog appears only while CheckModel reports SubmitTrade as
                // checked; the dialog's checkbox state is written back to CheckModel so it
                // controls later submissions.
                if (CheckModel.IsCheck("SubmitTrade"))
                {
                    Bag t = new Bag();
                    t["content"] = new MarketService().GetApplyNewMessage(this.SelectApplyCode.STOCK_CODE) + "\r\n" + "申购价格：" + this.Price + "\r\n" + "申购上限：" + this.ChineseAmount + "\r\n";
                    t["Title"] = InformationConfig.applyTitle;
                    FrmNoticeSubmitTrade win = new FrmNoticeSubmitTrade();

                    if (win.ShowWindow(t) != true)
                    {
                        MarketContext.Instance.StopQuoteMarket(false);
                        return;
                    }
                    else
                    {
                        CheckModel.SetIsShow("SubmitTrade", (bool)win.checkBox1.IsChecked);
                    }
                }

                bool isSuccess = false;
                // ApplyOrder runs on a pool thread; isSuccess and result are captured by both this
                // lambda and the continuation, which only runs after the lambda has finished, so
                // it sees their final values.
                Task<bool> task = new Task<bool>(() =>
                {
                    isSuccess = TradeApiApply.ApplyOrder(tmp + "", this.Price + "", null, this.ChineseAmount + "", out result);
                    return isSuccess;
                }

              );

                //任务完成后执行
                task.ContinueWith(t =>
                {

                    // On success the returned result is kept in ConfigFuncList.B88009 and the
                    // can-apply list is re-queried through Refresh; on failure the result text is
                    // shown as the error message.
                    if (isSuccess)
                    {
                        ConfigFuncList.B88009 = result;
                        Refresh();
                        MessageBox.Show("申购已提交"); ;

                    }
                    else
                    {
                        MessageBox.Show(result);;
                    }
                }
                );
                // The task is created cold, so nothing runs until this Start call.
                task.Start();

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 快速设置
        /// </summary>
        /// <param name="obj"></param>
        private void QuickAmount(object obj)
        {
            // obj is either "Max" or a numeric string giving the number of steps, as the two
            // branches below read it.
            var quickAmounttype = obj as string;

            XmlHelper operateXML_ = new XmlHelper();
            if (quickAmounttype == "Max")
            {
                // "Max" toggles: a non-zero quantity is cleared to 0, and only a zero quantity is
                // filled from the usable count.
                if (this.ChineseAmount != 0)
                { this.ChineseAmount = 0; }
                else
                {

                    // The usable count comes from the quick-order button entry "8800" in the UI
                    // adapter XML, read as FundCanUse.iCanUse, and is passed with StepAmount to
                    // Utillity.FloorN before being capped at MAX_PURCHASE.
                    this.ChineseAmount = Convert.ToInt32(Utillity.FloorN(Convert.ToInt32((operateXML_.GetOneButton(this.uiAdapterXmlPath, "8800", enumBizType.QuickOrder, quickAmounttype) as FundCanUse).iCanUse), this.StepAmount));

                    if (this.ChineseAmount > this.SelectApplyCode.MAX_PURCHASE)
                    {
                        this.ChineseAmount = Convert.ToInt32(this.SelectApplyCode.MAX_PURCHASE);
                    }
                }
            }
            else
            {
                // For example "3" with StepAmount 500 gives 1500; if the issue's MAX_PURCHASE is
                // 1000 the quantity becomes 1000.
                this.ChineseAmount = this.StepAmount * Convert.ToInt32(quickAmounttype);
                if (this.ChineseAmount > this.SelectApplyCode.MAX_PURCHASE)
                {
                    this.ChineseAmount = Convert.ToInt32(this.SelectApplyCode.MAX_PURCHASE);
                }
            }

        }
        private object submitCmd;
        /// <summary>
        /// 提交下单
        /// </summary>
        public UserCommand SubmitCmd
        {
            get
            {
                return (UserCommand)submitCmd;
            }
        }

        /// <summary>
        /// Synchronous submit path used by SubmitCmd; it shows the trading overlay, sends the order
        /// through TradeApi with the selected account's service flag and hides the overlay after a
        /// true or false result.
        /// </summary>
        private void SubmitTrade(object obj)
        {
            string result = string.Empty;
            // The boxed enum value is turned into its name through string concatenation, and a
            // name of at most one character after trimming ends the method.
            object tmp = enumTradeDirector.ApplyDirecter;
            if ((tmp + "").Trim().Length <= 1)
                return;

            if (this.ChineseAmount % this.StepAmount != 0)
            {
                MessageBox.Show("您要申购的数量有误！"); return;
            }
            if (this.ChineseAmount < this.StepAmount)
            {
                MessageBox.Show("购买数量小于最小限额！"); return;
            }

            // Shows the trading overlay and pauses quotes; a true or false result reaches the Hide
            // call at the end of the method.
            base.OnTradeing(TradeingOperater.Submit, "申购");
            MarketContext.Instance.StopQuoteMarket(true);

            // Returns a nullable bool; result carries the contract number on success and the error
            // text on failure.
            var isSuccess = TradeApi.ApplyOrder(tmp, this.SelectAccount.SERVICEFLAG, this.Price, null, this.ChineseAmount, out result);

            // A null result ends the method here, before the Hide call.
            if (isSuccess == null)
                return;
            if ((bool)isSuccess)
            {
                tuc.ShowHint(null, "申购成功。合同编号:" + result, false, "right");
                // Builds a one-row table describing the order just placed; 证券类别 and
                // STOCK_BIZ_ACTION are added but left unset, so they hold DBNull in that row.
                DataTable dt = new DataTable();
                dt.Columns.Add("委托编号", typeof(string));
                dt.Columns.Add("配售代码", typeof(string));
                dt.Columns.Add("证券名称", typeof(string));
                dt.Columns.Add("委托数量", typeof(string));
                dt.Columns.Add("操作", typeof(string));
                dt.Columns.Add("状态", typeof(string));
                DataColumn dc = new DataColumn();
                dc.ColumnName = "证券类别";
                dc.DataType = System.Type.GetType("System.String");
                dt.Columns.Add(dc);
                dc = new DataColumn();
                dc.ColumnName = "STOCK_BIZ_ACTION";
                dc.DataType = System.Type.GetType("System.String");
                dt.Columns.Add(dc);
                DataRow dr = dt.NewRow();
                dr["委托编号"] = result;
                dr["配售代码"] = this.SelectApplyCode.STOCK_CODE;
                dr["证券名称"] = this.SelectApplyCode.STOCK_NAME;
                dr["委托数量"] = ChineseAmount;
                dr["操作"] = "申购";
                dr["状态"] = "已报";
                dt.Rows.Add(dr);
                // Publishes the row through the shared SubDataGrids holder, then re-queries the
                // can-apply list.
                SubDataGrids.DtApplyReport = dt;
                Refresh();


            }
            else
            {
                MessageBox.Show(result);
            }
            base.OnTradeing(TradeingOperater.Hide);
        }

        /// <summary>
        /// 表示队列正在查询
        /// </summary>
        private bool _isLatest = false;
        /// <summary>
        /// Refresh does nothing while this flag is false.
        /// </summary>
        public void SetIsLatest(bool islatest)
        {
            _isLatest = islatest;
        }

        /// <summary>
        /// Runs only when the flag set by SetIsLatest is true and an account is selected; the
        /// loading indicator is shown here and hidden again by CallbackCanApply or by
        /// AsyncQueryCanApply on failure.
        /// </summary>
        public void Refresh()
        {
            if (!_isLatest)
                return;
            if (this.SelectAccount != null)
            {

                VisLoading = Visibility.Visible;
                QueryTaskDispatch.AddPopItem(AsyncQueryCanApply);


            }
        }

        /// <summary>
        /// 业务加载
        /// </summary>
        public void LoadPage()
        {
            // Reads the active form's market id into the backing field, then applies the shared
            // view-model configuration.
            marketId = frmLayoutHelper.GetActiveForm().MarketId;
            ConfigViewModelHelper.SetViewModelConfig();
        }

        /// <summary>
        /// 业务关闭卸载
        /// </summary>
        public void UnLoadPage()
        {
        }

        /// <summary>
        /// 异步查询数据
        /// </summary>
        void AsyncQueryData()
        {

            // 隐藏新股申购队列
            QueryTaskDispatch.Cancle(AsyncQueryCanApply);

            //  刷新可用资金
            GetBalance();

            // 提前设定2秒钟开启查询新股dg的查询任务，是为了避免创建线程要求过高导致报错
            Thread.Sleep(2000);
            // Cancels the queued can-apply query, refreshes funds, blocks the calling thread for
            // two seconds and then queues the query again.
            QueryTaskDispatch.AddPopItem(AsyncQueryCanApply);

        }

        /// <summary>
        /// 异步查询可申购新股
        /// </summary>
        void AsyncQueryCanApply()
        {
            // Starts the asynchronous query; the rows arrive later in CallbackCanApply, and only
            // an immediate failure is handled here by hiding the loading indicator and showing the
            // message.
            QueryResult result = TradeApi.QueryCanApplyAsync(this.SelectAccount.SERVICEFLAG, this.CallbackCanApply);
            if (!result.isSuccess)
            {
                VisLoading = Visibility.Hidden;
                tuc.ShowHint(null, result.msg, true, "wrong");

            }

        }
      
        /// <summary>
        /// 查询可申购新股回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        void CallbackCanApply(IT2ESBMessage esbmsg, DataTable dataTable)
        {

            // 隐藏正在申购的动画
            VisLoading = Visibility.Hidden;
            // Hides the loading indicator before converting, so it is cleared even when DealDt
            // returns null for an empty table.
            LstCanApply = DealDt(dataTable);


        }

        private object strInfo;
        /// <summary>
        /// 处理可申购新股数据源
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        ObservableCollection<NewShareModel> DealDt(DataTable dt)
        {
            // Turns the query rows into NewShareModel items, replaces dic from the local database,
            // and schedules a continuation that inserts codes missing from dic into the local
            // table.
            ObservableCollection<NewShareModel> lst = new ObservableCollection<NewShareModel>();

            // An empty table shows a no-data hint and returns null, leaving dic and
            // TradeContext.Instance.DictCanApply unchanged.
            if (dt.Rows.Count == 0)
            {
                tuc.ShowHint(null, "查询数据，暂无数据 ", false, "right");
                return null;
            }

            lst = new ObservableCollection<NewShareModel>((dt).ToList(NewShareModel.GetModel));

            bool result = false;

            using (var db = new DB.Database("default"))
            {
                // The SQL LIMIT is the number of rows just received, so with 5 issues at most 5
                // stored code pairs are loaded into dic.
                dic = db.LoadDictionary("SELECT STOCK_CODE,ALLOT_STOCK_CODE FROM MX_NEW_SHARE LIMIT " + lst.Count + "", "STOCK_CODE", "ALLOT_STOCK_CODE");
            }

            // The task body is empty; it only exists so the continuation below runs on m_scheduler
            // once Start is called.
            Task task = new Task(() =>
            {

            });

            task.ContinueWith((t) =>
            {
                try
                {
                    string tmp;
                    foreach (var i in lst)
                    {
                        // Each code not yet in dic is inserted with "fetch" and the issue's
                        // purchase limit, price and match date, then added to dic with a null
                        // value so a repeated code in lst is inserted only once.
                        if (!dic.TryGetValue(i.STOCK_CODE, out tmp))
                        {
                            result = true;
                            using (var db = new DB.Database("default"))
                            {
                                db.InsertNewStock(i.STOCK_CODE, i.ALLOT_STOCK_CODE, i.STOCK_CODE, i.STOCK_NAME, "fetch", 0, 0, i.MAX_PURCHASE, i.ISSUE_PRICE, i.MATCH_DATE, DateTime.Now);
                                dic.Add(i.STOCK_CODE, null);
                            }
                        }
                    }

                    // 保存申购编码信息
                    if (result)
                    {
                        // UpdateAllotStock runs once, and only when at least one insert happened
                        // in this pass.
                        new MarketService().UpdateAllotStock();
                    }
                }
                catch(Exception e){
                    LogHelper.Error("C# Error: " + e.Message + "\r\n" + " at Privirio.SpotSale.EntrustAll.ViewModel.ApplyViewModel.DealDt\r\n" + e.StackTrace);
                }
                
            }, this.m_scheduler);

            task.Start();

            // The same collection is stored in TradeContext and returned; TradeContext is set
            // before the continuation's inserts have necessarily run.
            TradeContext.Instance.DictCanApply = lst;
            return lst;
        }


        /// <summary>
        /// 选中可申购新股后，通知后台回调
        /// </summary>
        /// <param name="selectApplyCode"></param>
        void OnSelectApplyCodeChange(NewShareModel selectApplyCode)
        {

            // Returns early on null; otherwise StrInfo joins the stock account from
            // ConfigFuncList.B88006 with the associated security, associated account and
            // MAX_PURCHASE, one per line.
            if (selectApplyCode == null)
            { return; }
            StringBuilder tmp = new StringBuilder();

            tmp.Append(ConfigFuncList.B88006[ConstantToHint.USER_STOCK_ACCOUNT_C])
                .Append("\r\n")
                .Append(ConstantToHint.APPEND_AssociatedSecurity)
                .Append(selectApplyCode.ASSOCIATED_SECURITY)
                .Append("\r\n")
                .Append(ConstantToHint.APPEND_AssociatedAccount)
                .Append(selectApplyCode.ASSOCIATED_ACCOUNT)
                .Append("\r\n")
                .Append(ConstantToHint.APPEND_Apply)
                .Append(selectApplyCode.MAX_PURCHASE);


            // Whether ASSOCIATED_SECURITY is a key in dic, as last loaded by DealDt, decides which
            // of the two hint lines is appended.
            if (dic.ContainsKey(selectApplyCode.ASSOCIATED_SECURITY))
            {
                tmp.Append("\r\n").Append(ConstantToHint.ACCOUNT_isApplied);
            }
            else
            {
                tmp.Append("\r\n").Append(ConstantToHint.ACCOUNT_isNotApplied);
            }


            StrInfo = tmp.ToString();


            // 异步获取可申购上限
            this.GetMaxAmount(selectApplyCode);

        }

        /// <summary>
        /// Unlike most properties here, the setter raises a change notification.
        /// </summary>
        public string StrInfo
        {
            get { return (string)strInfo; }
            set { strInfo = value; OnPropertyChanged("StrInfo"); }
        }


        /// <summary>
        /// 查询可申购上限
        /// </summary>
        void GetMaxAmount(NewShareModel model)
        {

            // Price is obtained from TradeHelper.GetPrice2 using the match business code and a
            // value computed from ISSUE_PRICE, and that price is sent as text with the
            // maximum-quantity query.
            Price = TradeHelper.GetPrice2(model.MATCH_BUSINESS_CODE, (Convert.ToDecimal(model.ISSUE_PRICE) + Convert.ToDecimal(model.ISSUE_PRICE)) / 2);
            TradeApi.QueryMaxApplyAsync(SelectAccount.SERVICEFLAG, model.MATCH_BUSINESS_CODE, model.STOCK_CODE, Price + "", this.CallbackCanMaxApply);
        }

        /// <summary>
        /// 获取可申购上限回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        void CallbackCanMaxApply(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // An empty result sets the quantity to 0; otherwise MAX_AMOUNT from the first row is
            // used as the quantity.
            if (dataTable.Rows.Count == 0)
                ChineseAmount = 0;
            else
                ChineseAmount = Convert.ToInt32(dataTable.Rows[0]["MAX_AMOUNT"]);


        }
        /// <summary>
        /// 查询可用资金
        /// </summary>
        void GetBalance()
        {
            // Passes "0" and "1" as the query's second and third arguments and an empty service
            // flag when no account is selected; the answer arrives in CallbackBalance.
            TradeApi.QueryFundAsync(selectAccount == null ? "" : this.SelectAccount.SERVICEFLAG, "0", "1", CallbackBalance);

        }

        /// <summary>
        /// 获取可用资金回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        void CallbackBalance(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A null or empty table sets the available balance to 0.
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                CanUseBalance = 0;
                return;
            }
           // The first row's CAN_USE_BALANCE is concatenated into a string, passed with "0" as the
           // fallback to ObjConvertNotExceptionHelper.IsNullOrEmpty, and the returned text is
           // converted to decimal.
           CanUseBalance = Convert.ToDecimal(ObjConvertNotExceptionHelper.IsNullOrEmpty(dataTable.Rows[0]["CAN_USE_BALANCE"] + "", "0"));
        }


        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Export2Excel(string file, out string result)
        {
            // The failure message is returned only when CanExport finds no rows; otherwise result
            // is set to the success text before the export runs.
            if (!this.CanExport())
            {
                result = "没有数据需要导出！";
                return false;
            }
            result = "导出成功！";
            List<string[]> headerList = new List<string[]>()
            {
                new string[]{"STOCK_CODE","代码"},
                new string[]{"STOCK_NAME","名称"},
                new string[]{"EXPIRY_DATE","截至日期"},
                new string[]{"SUBSCRIBE_DATE","预计上市日期"},
                new string[]{"MARKET_TYPE","市场类型"},
                new string[]{"MIN_PURCHASE","每股价格"},
                new string[]{"MAX_PURCHASE","张数上限"},
                new string[]{"TOP_OFFER_PRICE","顶格金额"},
                new string[]{"STOCK_STATE","状态"}
            };
            // Writes the shared SubDataGrids.DtApplyNewStock table through
            // ConfigViewModelHelper.Export2Excel.
            DataTable data = SubDataGrids.DtApplyNewStock;
            ConfigViewModelHelper.Export2Excel(file, data);
            return true;
        }

        public bool CanExport()
        {
            // Both a null table and one with zero rows count as nothing to export.
            var temp = SubDataGrids.DtApplyNewStock;
            if (temp == null || temp.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }

    }
}
