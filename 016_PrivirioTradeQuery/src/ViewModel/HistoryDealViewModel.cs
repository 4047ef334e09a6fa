/*
 * Loads historical deal records for the logged-in operator through a T2 ESB query and shows them
 * either as a row list or as one of two summaries grouped from rows already loaded. Query checks
 * the date range, resets PageIndex and the _lastDate cursor, and then calls QueryData, which picks
 * the view from the HisQueryT2Menu tab parameter. Only the list view sends a request; its callback
 * maps the table with DealDt and appends each row to both DataSource and LstHistoryDeal. GetMore
 * requests the next page starting from _lastDate, and CallbackMore updates PageIndex, _lastDate,
 * RecordCount and _showDate in the same way. GatherByOp and GatherByOpDate only regroup
 * LstHistoryDeal, so a summary covers just the pages fetched so far.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.Query.Model;
using FUNC.ETrade;
using FUNC.PickUp;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

#endregion

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    ///     历史成交
    /// </summary>
    public partial class HistoryDealViewModel : DatagridWithDateViewModel, IExport2FileWithName, IExport2File
    {
        #region Models

        /// <summary>
        ///     原始数据
        /// </summary>
        private ObservableCollection<HistoryDealModel> lstHistoryDeal;

        /// <summary>
        ///     按合同号汇总属性
        /// </summary>
        public List<GatherCodeOpModel> LstGatherCodeOp { get; set; }

        /// <summary>
        ///     按合同号&成交时间汇总属性
        /// </summary>
        public List<GatherOpDateModel> LstGatherOpDate { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Both commands are created once here and exposed through read-only properties: CmdGather
        /// only raises the popup flag, and CmdExportPDF writes the rows in DataSource to a PDF.
        /// </summary>
        public HistoryDealViewModel()
        {
            cmdGather = new UserCommand(GatherDeal);
            cmdExportPDF = new RelayCommand<object>(ExportPDF);
        }

        #endregion

        #region IExport2File members

        /// <summary>
        /// Reports success with a null result; the file argument is not read.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            result = null;
            return true;
        }

        #endregion

        public string GetUseFor()
        {
            return null;
        }

        #region 父类重写显示数据

        /// <summary>
        ///     导出功能可用控制
        /// </summary>
        public override bool CanExport()
        {
            // Export stays enabled whether or not any rows are loaded.
            return true;
        }

        /// <summary>
        ///     显示更多
        /// </summary>
        public override void GetMore()
        {
            // More rows are fetched only after an earlier page has produced rows; with an empty
            // DataSource no request is sent and the paging state is left as it is.
            if (DataSource.Count <= 0)
            {
                return;
            }

            // Like the first query, this request runs up to _endTime with the same PartyType, but
            // starts from _lastDate.
            IT2ESBMessage esbmessage = new T2ESBMessage(TradeFunctionID.OP_HISTORY_DEALLIST)
                                       {
                                           Request =
                                           {
                                               Body =
                                               {
                                                   Operator = LoginInfoSingle.OpCode,
                                                   StartDate = _lastDate,
                                                   EndDate = _endTime.ToString(DateTimeFormat),
                                                   CurDateTime = DateTime.Now.ToString(DateTimeFormat),
                                                   PageSize = ViewModelConstant.PageSize.ToString(),
                                                   PartyType = _partyType,
                                                   ContractNumberFrom = ViewModelConstant.PartyCodeF,
                                                   ContractNumberTo = ViewModelConstant.PartyCodeT
                                               }
                                           }
                                       };
            // The waiting indicator stays up until CallbackMore hides it, which is its first step
            // whatever the response holds.
            OperateWaitingShow(true, true);
            WorkStation.Query(esbmessage, CallbackMore, true);
        }

        /// <summary>
        ///     回调，显示更多
        /// </summary>
        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            OperateWaitingShow(false);
            // DealDt returns an empty collection for a null or empty table, and the check below
            // handles that case.
            ObservableCollection<HistoryDealModel> lstHistoryDealTemp = DealDt(dataTable);

            // An empty page ends paging: _showDate is cleared, while RecordCount, PageIndex and
            // _lastDate keep their previous values.
            if (lstHistoryDealTemp.Count <= 0)
            {
                _showDate = false;
                return;
            }

            // A null count converts to 0, so it takes the last-page branch below.
            int recordCount = Convert.ToInt32(esbmsg.Response.Body.RecordCount);
            // A reported total above one page means more rows remain, so PageIndex advances and
            // the cursor moves to the last row's InputDate, the "date time" string DealDt builds.
            // For example, with a page size of 20, a reported total of 35 takes this branch, while
            // a total of 15 takes the else branch, which stores 15 and clears _showDate.
            if (recordCount > ViewModelConstant.PageSize)
            {
                ++PageIndex;
                _lastDate = lstHistoryDealTemp[lstHistoryDealTemp.Count - 1].InputDate;
            }
            else
            {
                // Assigns the reported count, as the first query does, so no total from an earlier
                // search remains.
                RecordCount = recordCount;
                _showDate = false;
            }

            // Each row goes into both collections in response order, so the list view and any
            // later summary see the same rows.
            if (lstHistoryDealTemp.Count > 0)
            {
                for (int i = 0; i < lstHistoryDealTemp.Count; ++i)
                {
                    DataSource.Add(lstHistoryDealTemp[i]);
                    LstHistoryDeal.Add(lstHistoryDealTemp[i]);
                }
            }
        }

        /// <summary>
        ///     导出PDF
        /// </summary>
        private void ExportPDF(object obj)
        {
            // Exports DataSource, the rows loaded for the list, not the summary lists; the
            // condition array is built from the current row count.
            FunExportPdf.FunExcelFomatPdf(ViewModelConstant.ReportPdfSavePath, InfoHead, InfoCondition, DicodeControl,
                                          FunExportPdf.GetDataTableHistoryDeal(DataSource),
                                          FunExportPdf.GetArrayCondition(DataSource.Count));
        }

        /// <summary>
        ///     刷新当前页面
        /// </summary>
        public override void RefreshCurrent()
        {
            // Totals are rebuilt from the rows already loaded, and only then is DataSource rebuilt
            // from them. QueryData then clears both lists only in the list view.
            GatherByOpDate();
            GatherByOp();
            // The ObservableCollection constructor copies the items into a new collection, so
            // adding rows to or clearing LstHistoryDeal later does not change which rows
            // DataSource holds.
            DataSource = new ObservableCollection<HistoryDealModel>(LstHistoryDeal);
            // In the summary views QueryData keeps LstHistoryDeal, so GatherByOp and
            // GatherByOpDate run over the loaded rows there.
            QueryData();
            firstPage();
        }

        /// <summary>
        ///     查询历史成交
        /// </summary>
        /// <param name="obj">参数</param>
        protected override void Query(object obj)
        {
            // A reversed range returns before anything changes: PageIndex, _lastDate and the
            // loaded rows stay as they were.
            if (_beginTime > _endTime)
            {
                return;
            }

            CheckToday();

            // The page counter and the cursor are reset before QueryData, so a new search starts
            // at _beginTime and does not continue the paging of an earlier one.
            PageIndex = 0;
            _lastDate = _beginTime.ToString(DateTimeFormat);
            QueryData();
        }

        #endregion

        #region Datas
        #region HistoryDeal

        /// <summary>
        ///     历史成交Models
        /// </summary>
        public ObservableCollection<HistoryDealModel> LstHistoryDeal
        {
            get
            {
                // Created on first read, so the callbacks and the grouping queries can use the
                // list without null checks; assigning null makes the next read create a fresh,
                // empty list.
                if (null == lstHistoryDeal)
                {
                    lstHistoryDeal = new ObservableCollection<HistoryDealModel>();
                }
                return lstHistoryDeal;
            }
            set { lstHistoryDeal = value; }
        }

        /// <summary>
        ///     历史成交表
        /// </summary>
        private void QueryData()
        {
            // VisibilityStatus on the tab parameter picks the view: Visible means the row list,
            // Hidden the summary by contract, and any other value the summary by contract and deal
            // date. If the parameter is null, nothing changes and no query runs.
            HisQueryT2Menu HisoprtT2Menu = processTabCtrl.GetTabParameterByUniqueMark<HisQueryT2Menu>();

            if (HisoprtT2Menu != null)
            {
                if (HisoprtT2Menu.VisibilityStatus == Visibility.Visible)
                {
                    // Only this branch discards loaded rows and asks the server again; the two
                    // summary branches regroup whatever LstHistoryDeal already holds.
                    LstHistoryDeal.Clear();
                    DataSource.Clear();
                    VisNormal = Visibility.Visible;
                    VisGatherOp = Visibility.Hidden;
                    VisGatherOpDate = Visibility.Hidden;

                    // The first request always covers the full range from _beginTime; later pages
                    // start from _lastDate in GetMore.
                    QueryHistoryDeal(_beginTime.ToString(DateTimeFormat), _endTime.ToString(DateTimeFormat));
                }
                else if (HisoprtT2Menu.VisibilityStatus == Visibility.Hidden)
                {
                    VisNormal = Visibility.Hidden;
                    VisGatherOp = Visibility.Visible;
                    VisGatherOpDate = Visibility.Hidden;
                    GatherByOp();
                }
                else
                {
                    VisNormal = Visibility.Hidden;
                    VisGatherOp = Visibility.Hidden;
                    VisGatherOpDate = Visibility.Visible;
                    GatherByOpDate();
                }
            }
        }

        /// <summary>
        ///     查询方法
        /// </summary>
        private void QueryHistoryDeal(string start, string end)
        {
            // Carries the same operator, page size, party type and contract number bounds as the
            // GetMore request, so successive pages use the same filters.
            IT2ESBMessage esbmessage = new T2ESBMessage(TradeFunctionID.OP_HISTORY_DEALLIST)
                                       {
                                           Request =
                                           {
                                               Body =
                                               {
                                                   Operator = LoginInfoSingle.OpCode,
                                                   StartDate = start,
                                                   EndDate = end,
                                                   CurDateTime = DateTime.Now.ToString(DateTimeFormat),
                                                   PageSize = ViewModelConstant.PageSize.ToString(),
                                                   PartyType = _partyType,
                                                   ContractNumberFrom = ViewModelConstant.PartyCodeF,
                                                   ContractNumberTo = ViewModelConstant.PartyCodeT
                                               }
                                           }
                                       };
            OperateWaitingShow(true, true);
            // CallbackQuery receives the response table and the record count and runs the same
            // paging steps as CallbackMore.
            Privirio.SpotSale.T2.SpotSaleWorkStation.Query(esbmessage, CallbackQuery, this, true);
        }

        /// <summary>
        ///     查询回调
        /// </summary>
        private void CallbackQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            OperateWaitingShow(false);
            ObservableCollection<HistoryDealModel> lstHistoryDealTemp = DealDt(dataTable);

            // As in CallbackMore, an empty result clears _showDate and leaves RecordCount
            // unchanged, so any total from an earlier search stays.
            if (lstHistoryDealTemp.Count <= 0)
            {
                _showDate = false;
                return;
            }
            int recordCount = Convert.ToInt32(esbmsg.Response.Body.RecordCount);
            if (recordCount > ViewModelConstant.PageSize)
            {
                ++PageIndex;
                _lastDate = lstHistoryDealTemp[lstHistoryDealTemp.Count - 1].InputDate;
            }
            else
            {
                // RecordCount is assigned only when the reported total fits in a single page.
                RecordCount = recordCount;
                _showDate = false;
            }

            if (lstHistoryDealTemp.Count > 0)
            {
                for (int i = 0; i < lstHistoryDealTemp.Count; ++i)
                {
                    DataSource.Add(lstHistoryDealTemp[i]);
                    LstHistoryDeal.Add(lstHistoryDealTemp[i]);
                }
            }
        }

        /// <summary>
        ///     处理历史成交dataTable
        /// </summary>
        public ObservableCollection<HistoryDealModel> DealDt(DataTable dt)
        {
            var lstDealModels = new ObservableCollection<HistoryDealModel>();
            // A null or empty table yields an empty collection, never null, which the callbacks
            // rely on when they read Count.
            if ((null == dt) || (dt.Rows.Count <= 0))
            {
                return lstDealModels;
            }
            try
            {
                // 流水号	
                // 交收日
                // 合同号	
                // 商品代码	
                // 商品名称	
                // 交易类别	
                // 成交来源	
                // 成交量	
                // 均价	
                // 货款金额	
                // 订货方交收费	
                // 提货方交收费	
                // 实际货款金额	
                // 成交日期	
                // 成交时间	

                foreach (DataRow dataRow in dt.Rows)
                {
                    // The enum fields are read with an enum type argument and then cast. InputDate
                    // joins the date and time strings with a space and becomes the paging cursor,
                    // while InputDateInit holds only the date field as a DateTime and serves as a
                    // grouping key in GatherByOpDate.
                    var dealitem = new HistoryDealModel
                                   {
                                       StreamNumber = XmlHelper.GetItemResult<string>(dataRow, T2.Fields.StreamNumber),
                                       DeliveryDate = XmlHelper.GetItemResult<string>(dataRow, T2.Fields.DeliveryDate),
                                       PartyCode = XmlHelper.GetItemResult<string>(dataRow, T2.Fields.PartyCode),
                                       ProductCode =
                                           XmlHelper.GetItemResult<string>(dataRow, T2.Fields.ProductCode),
                                       ProductName =
                                           XmlHelper.GetItemResult<string>(dataRow, T2.Fields.ProductName),
                                       OperateType =
                                           (emOpearteType)
                                           XmlHelper.GetItemResult(dataRow, T2.Fields.OperateType,
                                                                   enumBizType.EnumOpearteType),
                                       DealSource =
                                           (emDealSource) XmlHelper.GetItemResult(dataRow, T2.Fields.DealSource,
                                                                                  enumBizType.EnumDealSource),
                                       Quantity = XmlHelper.GetItemResult<int>(dataRow, T2.Fields.Quantity),
                                       AvgPrice = XmlHelper.GetItemResult<decimal>(dataRow, T2.Fields.AvgPrice),
                                       GoodsAmount =
                                           XmlHelper.GetItemResult<decimal>(dataRow, T2.Fields.GoodsAmount),
                                       SaleServiceFee =
                                           XmlHelper.GetItemResult<decimal>(dataRow, T2.Fields.SaleServiceFee),
                                       DeliveryServiceFee =
                                           XmlHelper.GetItemResult<decimal>(dataRow, T2.Fields.DeliveryServiceFee),
                                       ServiceFeeTax =
                                           XmlHelper.GetItemResult<decimal>(dataRow, T2.Fields.ServiceFeeTax),
                                       RealGoodsAmount =
                                           XmlHelper.GetItemResult<decimal>(dataRow, T2.Fields.RealGoodsAmount),
                                       InputDate =
                                           XmlHelper.GetItemResult<string>(dataRow, T2.Fields.InputDate) + " " +
                                           XmlHelper.GetItemResult<string>(dataRow, T2.Fields.InputTime),
                                       InputDateInit =
                                           XmlHelper.GetItemResult<DateTime>(dataRow, T2.Fields.InputDate),
                                       InputTime = XmlHelper.GetItemResult<DateTime>(dataRow, T2.Fields.InputTime)
                                   };

                    lstDealModels.Add(dealitem);
                }
            }
            catch (Exception) { }
            // An exception thrown while mapping is swallowed, so the collection can hold just the
            // rows mapped before the failing one, or none at all.
            return lstDealModels;
        }

        /// <summary>
        ///     记录数量改变
        /// </summary>
        public void OnRecordCountChange(int value)
        {
            // Passes the new count straight to ShowPageInfo and changes no paging state here.
            ShowPageInfo(value);
        }

        /// <summary>
        ///     汇总成交处理
        /// </summary>
        private void GatherDeal(object obj)
        {
            // Only sets the popup flag; the grouping itself runs in QueryData and RefreshCurrent.
            OpenPop = true;
        }

        /// <summary>
        ///     按合同汇总开通
        /// </summary>
        private void GatherByOp()
        {
            // Rows sharing contract number, product code and delivery date collapse into one row
            // with summed quantity and goods amount. For example, rows of 10 and 5 with amounts
            // 100 and 60 on one delivery date, plus a row of 3 and 30 on another date, give two
            // rows: 15 and 160, then 3 and 30.
            LstGatherCodeOp = (from tmp in LstHistoryDeal
                               group tmp by new {tmp.PartyCode, tmp.ProductCode, tmp.DeliveryDate}
                               into g
                               select new GatherCodeOpModel
                                      {
                                          ProductCode = g.Key.ProductCode,
                                          PartyCode = g.Key.PartyCode,
                                          DeliveryDate = g.Key.DeliveryDate,
                                          Quantity = g.Sum(a => a.Quantity),
                                          GoodsAmount = g.Sum(a => a.GoodsAmount)
                                      }).ToList();
        }

        /// <summary>
        ///     按合同&成交时间汇总开通
        /// </summary>
        private void GatherByOpDate()
        {
            // Uses the same grouping as GatherByOp but also keys on the deal date, InputDateInit,
            // so the earlier example splits further whenever rows with the same delivery date were
            // dealt on different days.
            LstGatherOpDate = (from tmp in LstHistoryDeal
                               group tmp by new {tmp.PartyCode, tmp.ProductCode, tmp.InputDateInit, tmp.DeliveryDate}
                               into g
                               select new GatherOpDateModel
                                      {
                                          ProductCode = g.Key.ProductCode,
                                          PartyCode = g.Key.PartyCode,
                                          InputDate = g.Key.InputDateInit,
                                          DeliveryDate = g.Key.DeliveryDate,
                                          Quantity = g.Sum(a => a.Quantity),
                                          GoodsAmount = g.Sum(a => a.GoodsAmount)
                                      }).ToList();
        }

        #region CmdGather

        /// <summary>
        /// Read-only, assigned in the constructor and never replaced.
        /// </summary>
        private readonly UserCommand cmdGather;

        public UserCommand CmdGather
        {
            get { return cmdGather; }
        }

        #endregion

        #region CmdExportPDF

        /// <summary>
        /// Read-only, assigned in the constructor and never replaced.
        /// </summary>
        private readonly RelayCommand<object> cmdExportPDF;

        public RelayCommand<object> CmdExportPDF
        {
            get { return cmdExportPDF; }
        }

        #endregion

        #region CmdPopup

        /// <summary>
        /// Set to true by GatherDeal; nothing shown here sets it back to false.
        /// </summary>
        public bool OpenPop { get; set; }

        #endregion

        #region VisGatherOpDate

        /// <summary>
        /// Whenever the tab parameter is found, QueryData makes exactly one of the three view flags
        /// Visible and hides the other two.
        /// </summary>
        public Visibility VisGatherOpDate { get; set; }

        #endregion VisGatherOpDate

        #region VisGatherOp

        public Visibility VisGatherOp { get; set; }

        #endregion VisGatherOp

        #region VisNormal

        public Visibility VisNormal { get; set; }

        #endregion VisNormal

        #region RecordCount

        /// <summary>
        /// Assigned only when a callback receives a reported total no larger than one page.
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        ///     记录数量发生改变
        /// </summary>
        public event RecordCountChangeEvent recordCountChangeEvent;

        /// <summary>
        ///     页码发生改变
        /// </summary>
        public event PageIndexChangeEvent pageIndexChangeEvent;

        #endregion

        #endregion

        #endregion
    }
}
