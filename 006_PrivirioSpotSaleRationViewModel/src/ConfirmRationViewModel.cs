/*
 * View model for the ration confirmation screen. It queries ration records through the
 * RationInfoServices ESB calls, turns the returned DataTable into the LstHold grid and confirms a
 * chosen row after a dialog. Queries and confirmations both answer through Callback, which keeps
 * the last good table in m_tbInfo and replaces LstHold. Choosing a row runs SetInfo, whose MaketId
 * assignment refilters m_tbInfo into LstRationNo. That list stays null until a query has
 * succeeded.
 */
using Privirio.SpotSale.Ration.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using Global = InjectPropertyValue.Global;
using DB.Database;
using Privirio.SpotSale.ViewModelBase;
using COM.T2;
using COM.Common;
using COM.Interface;
using COM.Model;

namespace Privirio.SpotSale.Ration.ViewModel
{
    public partial class ConfirmRationViewModel : SpotSaleBase, ITradeFunc, IExport2File,ITradeViewModelSet
    {
        #region 属性
        public List<TradeAccountModel> LstTradeAccount
        {
            get {
                // Each read fetches the list again from the cache for the current form's group and
                // name; the predicate accepts every account.
                return CacheOfg.Instance.GetTradeAccounts(InjectPropertyValue.Global.G_FrmInfo.CacheGroup, 
                    InjectPropertyValue.Global.G_FrmInfo.FrmName, "TraderAccount", account => true);
            }
            // Assignments are discarded, so only the cache decides the contents.
            set { }
        }
        int indexNo;
        public int IndexNo
        {
            get { return indexNo; }
            set { indexNo = value; }
        }
        //可用数量与可用金额集合
        ObservableCollection<RationModel> lstHold;
        //配给持仓集合
        public ObservableCollection<RationModel> LstHold
        {
            get 
            {
                // The list is built and cached on the first read after it is null. That happens at
                // start and after QueryRationEntrust sets it to null, until a result is assigned.
                if (lstHold == null)
                {
                    lstHold = new ObservableCollection<RationModel>();
                    for (int i = 0; i < 10; i++)
                    {
                        lstHold.Add(new RationModel
                        {
                            CurPirce = 0.99M,
                            FillNum = "123",
                            MarketId = "001",
                            OtCode = "1234" + i,
                            OtName = "阿谱卖丸的" + i,
                            RmainNum = i + 200,
                            ShareholderAccount = COM2011.Global.G_UserInfo.UserNo == "U0001"?"8000001":"A0000000" + i
                        });
                    }
                }
                return lstHold; 
            }
            set { lstHold = value; OnPropertyChanged("LstHold"); }
        }
        //搜索框输入商品代码
        string searchCode = string.Empty;
        public string SearchCode
        {
            get { 
                return searchCode; }
            set { searchCode = value; }
        }
        decimal canUseAmount = 0;
        public decimal CanUseAmount
        {
            get { return canUseAmount; }
            set { canUseAmount = value; }
        }
        TradeAccountModel selectAccount;
        public TradeAccountModel SelectAccount
        {
            get { 
                return selectAccount; 
            }
            // Setting the account starts a new query through OnSelectAccountChange, which only
            // runs when SearchCode is not empty.
            set { selectAccount = value; onSelectAccountChange?.Invoke(value); }
        }
        string marketId;
        public string MaketId
        {
            get 
            {
                return marketId; 
            }
            // Each assignment, including the one in SetInfo, rebuilds LstRationNo from m_tbInfo.
            set 
            { marketId = value; onMarketIdChange?.Invoke(value); }
        }
        string rationNo;
        public string RationNo
        {
            get { return rationNo; }
            set { rationNo = value; }
        }
        List<string> lstRationNo;
        public List<string> LstRationNo
        {
            get { 
                return lstRationNo; 
            }
            set { lstRationNo = value; }
        }
        #endregion
        #region
        UserCommand confirmCmd;
        public UserCommand ConfirmCmd
        {
            get { return confirmCmd; }
        }
        UserCommand queryCmd;
        public UserCommand QueryCmd
        {
            get { return queryCmd; }
        }

        #endregion
        #region 构造函数
        public ConfirmRationViewModel()
            : base(INFO.RATION_CONFIRM_INDEX)
        {
            queryCmd = new UserCommand(QueryRationEntrust);
            confirmCmd = new UserCommand(ConfirmRationEntrust);
            // These handlers run on the row, account and market changes (SelectedRation, SelectAccount
            // and MaketId raise them) and on the code change.
            onChange += SetInfo;
            onSelectAccountChange += OnSelectAccountChange;
            onMarketIdChange += OnMarketIdChange;
            onCodeChange += OnCodeChange;
        }
        #endregion
        #region 方法
        /// <summary>
        /// model传递数据到viewmodel
        /// </summary>
        /// <param name="model"></param>
        public void SetInfo(RationModel model)
        {
            // For RmainNum 200 and CurPirce 0.99, CanUseAmount becomes 198.00. MaketId is assigned
            // last, and its handler replaces this one-item list with the codes of that market from
            // m_tbInfo, or with null if no query has succeeded yet.
            LstRationNo = new List<string>() { model.OtCode };
            CanUseAmount = model.RmainNum * model.CurPirce;
            RationNo = model.OtCode;
            MaketId = model.MarketId;
        }
        private void OnMarketIdChange(string value)
        {
            LstRationNo = GetRationNo(this.m_tbInfo);
        }
        /// <summary>
        /// 确认认购
        /// </summary>
        /// <param name="obj"></param>
        private void ConfirmRationEntrust(object obj)
        {

            // A null parameter or one of another type leaves the method without showing the
            // dialog.
            RationModel model = obj as RationModel;
            if (model != null)
            {
                COM.XmlOperate.BizActiveManager bizActiveManager = WpfControlLib.BizActiveManagerFactory.CreateBizActiveManager(this.frmInfo);
                WpfControlLib.ConfirmWindow.ConfrimResult confrimResult = WpfControlLib.ConfirmWindow.ConfirmCommand("是否确认该笔配股认购", bizActiveManager);

                // The request is sent only when the user accepts the dialog.
                if (confrimResult.IsConfirmed == true)
                {
                    // ReqReserve4 carries the otName2 column that DealDt copied into the row, so
                    // the row must come from a query result to fill it.
                    var param = new Common<ECIF>(new ECIF()
                    {
                        ESBMethod = "updateRationInfo",
                        ESBService = "RationInfoServices",
                        ESBBiz = "T0241",
                        MarketId = model.MarketId,
                        OtCode = model.OtCode,
                        ShareholderAccount = model.ShareholderAccount,
                        ReqReserve4 = model.ReqReserve4,
                        Operator = Global.G_UserInfo.UserNo
                    });
                    // The answer goes to the same Callback as the queries, so a confirmation also
                    // replaces the grid with the returned table.
                    param.Send(Callback);
                }
            }
        }
        /// <summary>
        /// 查询认购记录
        /// </summary>
        /// <param name="obj"></param>
        private void QueryRationEntrust(object obj)
        {
            // Assigning null raises the change notification before the query starts.
            LstHold = null;
            // RationNo holds the code of the last row passed to SetInfo, and it is null before any
            // row has been chosen.
            AsyncQueryRation(RationNo);
        }
        private void AsyncQueryRation(string code = "")
        {
            Common<ECIF> ecif = new Common<ECIF>(new ECIF()
            {
                ESBMethod = "queryRation",
                ESBService = "RationInfoServices",
                ESBBiz = "T0241",
                OtCode = code,
                Account = SelectAccount == null ? "" : SelectAccount.ShareholderAccount,
                MarketId = MaketId,
                Operator = Global.G_UserInfo.UserNo,
                SoftType = Global.G_SpecialConfigure.SoftType,
                ProductCode = Global.G_SpecialConfigure.ProductCode
            });
            ecif.Send(Callback);
        }
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (esbmsg.IsSuccess == true)
            {
                // The table is kept only on success, so GetRationNo always filters the last table
                // that was loaded without error.
                m_tbInfo = dataTable;
                LstHold = DealDt(dataTable);
            }


            // A message box appears for both outcomes. A failure adds a prefix and an error icon
            // and leaves LstHold and m_tbInfo as they were.
            MessageBoxResult result = esbmsg.IsSuccess ?
                WpfControlLib.MessageBoxEx.Show(esbmsg.Result) :
                WpfControlLib.MessageBoxEx.Show("错误信息：" + esbmsg.Result, icon: MessageBoxImage.Error);
        }
        /// <summary>
        /// 查询认购信息
        /// </summary>
        /// <param name="code"></param>
        protected override void OnCodeChange(string code)
        {
            // The account is passed as an empty string, so the request filters on the code alone.
            QueryRationInfo(code, "");
        }
        /// <summary>
        /// 查询计划信息
        /// </summary>
        /// <param name="code"></param>
        /// <param name="account"></param>
        private void QueryRationInfo(string code, string account)
        {
            // This request uses the T02ZQ business code and the queryPremium method, unlike the
            // T0241 ration queries.
            Common<ECIF> t2Ecif = new Common<ECIF>(new ECIF()
            {
                ESBMethod = "queryPremium",
                ESBService = "RationInfoServices",
                ESBBiz = "T02ZQ",
                OtCode = code,
                ShareholderAccount = account,
                SoftType = Global.G_SpecialConfigure.SoftType
            });
        }
        private void CallbackInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Every failed answer is reported as an expired session, whatever text the service
            // returned.
            if (esbmsg.IsSuccess == false)
            {
                SetTradeMessage("会话过期,请重新登陆", TORREBEX.WPF.Controls.MsgType.error);
                return;
            }
            StringBuilder sb = new StringBuilder();
            // The break after the first row means only the first row is formatted; an empty table
            // leaves the builder empty.
            foreach (DataRow r in dataTable.Rows)
            {
                sb.Clear();
                sb.Append("账户余量：");
                sb.Append(r["currentNum"].ToString());
                sb.Append(Constant.line);
                sb.Append("上限：");
                sb.Append(r["detailPremium"].ToString());
                sb.Append(Constant.line);
                sb.Append("下限：");
                sb.Append(r["discount"].ToString());
                sb.Append(Constant.line);
                sb.Append("现价：");
                sb.Append(r["mPrice"].ToString());
                sb.Append(Constant.line);
                break;
            }
        }
        /// <summary>
        /// 取认购期号
        /// </summary>
        /// <returns></returns>
        private List<string> GetRationNo(DataTable dt)
        {
            if (dt != null)
            {
                // Rows whose marketId equals MaketId are kept, and repeated codes stay in the
                // list. A null marketId matches only while MaketId is null too.
                var lst = from r in dt.AsEnumerable() where r.Field<string>("marketId") == MaketId select r.Field<string>("code");
                return lst.ToList();
            }
            // A null table gives null rather than an empty list.
            return null;
        }
        private void OnSelectAccountChange(TradeAccountModel model)
        {
            // Changing the account does not query while no code has been typed.
            if (String.IsNullOrEmpty(SearchCode) == true)
            {
                return;
            }
            Common<ECIF> ecif = new Common<ECIF>(new ECIF()
            {
                ESBMethod = "queryRation",
                ESBService = "RationInfoServices",
                ESBBiz = "T0241",
                OtCode = SearchCode,
                Account = model == null ? "" : model.ShareholderAccount,
                MarketId = MaketId,
                Operator = Global.G_UserInfo.UserNo
            });
            // Results land in Callback, which replaces the grid and stores the table just as the
            // query command does.
            ecif.Send(Callback);
        }
        /// <summary>
        /// 处理信息展示界面数据，并返回已确认数据源
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<RationModel> DealDt(DataTable dt)
        {
            ObservableCollection<RationModel> lstSureType = new ObservableCollection<RationModel>();
            if (dt != null)
            {
                // The query is deferred and runs when the collection is built below.
                // Field<decimal> throws on DBNull, so a null nowPrice or useNum stops the whole
                // conversion.
                IEnumerable<RationModel> lstNotCut = from p in dt.AsEnumerable()
                                                     select new RationModel
                                                     {
                                                         OtCode = p.Field<string>("code"),
                                                         OtName = p.Field<string>("name"),
                                                         CurPirce = p.Field<decimal>("nowPrice"),
                                                         FillNum = p.Field<string>("entrustNum"),
                                                         MarketId = p.Field<string>("marketId"),
                                                         RmainNum = p.Field<decimal>("useNum"),
                                                         ShareholderAccount = p.Field<string>("shareholderAccount"),
                                                         ReqReserve4 = p.Field<string>("otName2")
                                                     };
               
                // The collection is built here, so every row is read and checked here.
                return new ObservableCollection<RationModel>(lstNotCut);
            }
            // A null table gives an empty collection, so callers never receive null from this
            // method.
            return lstSureType;
        }
        /// <summary>
        /// 设置是否需要刷新
        /// </summary>
        /// <param name="set"></param>
        public void SetIsLatest(bool set)
        {
        }

        /// <summary>
        /// Refresh, LoadPage and UnLoadPage have empty bodies, so calls through the interface leave
        /// the view model unchanged.
        /// </summary>
        public void Refresh()
        {
        }
        public void LoadPage()
        { 

        }
        public void UnLoadPage()
        { 

        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Export2Excel(string file, out string result)
        {
            // Reading LstHold here can run the lazy getter when the list is null. ToList takes a
            // snapshot, so later changes to the grid do not reach the export.
            ExcelHelper<RationModel> excel = new ExcelHelper<RationModel>(LstHold.ToList());
            return excel.Export2Excel(file, out result, isChangeAccount);
        }
        /// <summary>
        /// 能否导出
        /// </summary>
        /// <returns></returns>
        public bool CanExport()
        {
            // Export is offered even when the grid holds no rows.
            return true;
        }
        #endregion
        #region 字段
        bool isLatest;
        Dictionary<string, string> dic;
        bool isChangeAccount;
        #endregion
    }
}
