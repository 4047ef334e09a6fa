/*
 * Loads monthly statements into a grid and opens details for some rows. LoadPage, Query,
 * RefreshCurrent and the constructor's registered path all end in QueryMoonStatement, which gives
 * Callback to PickupPermance.QueryMonthlyStatement. Callback has DealDt build StateInfo rows, keep
 * them in ListStatement and pass them to SetGrid. A double-clicked, selected row with report type
 * "3" starts a detail query keyed by that row's Index. GetUseFor and Export2Excel build the same
 * export title from Start and End.
 */
using COM.GlobalValue.TradeService;
using COM.Interface;
using COM.Model;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.View.Controls;
using Privirio.SpotSale.ViewModelBase;
using PRIVIRIO.WPF.Core;
using TORREBEX.Communication;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    class MonthlyStatementViewModel : DatagridWithDateViewModel, IExport2FileWithName
    {
        /// <summary>
        /// 默认查询当月月结单
        /// </summary>
        public override void LoadPage()
        {
            // The first load passes StartTime and EndTime as short date strings, whose form
            // follows the current culture. Query sends integer text instead, and the constructor
            // path sends yyyy/MM/dd text.
            QueryMoonStatement(StartTime.ToShortDateString(), EndTime.ToShortDateString());
        }

        /// <summary>
        /// 查询请求
        /// </summary>
        protected override void Query(object obj)
        {
            ControlVisibility((Visibility)obj);
            // Start and End are compared after conversion to int, and only their order is checked.
            if (Convert.ToInt32(Start) > Convert.ToInt32(End))
            {
                System.Windows.MessageBox.Show("查询起始时间不允许大于结束时间!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //将查询结果绑定到数据源
            QueryMoonStatement(Convert.ToInt32(Start).ToString(), Convert.ToInt32(End).ToString());
        }

        public override void RefreshCurrent()
        {
            // Uses the same order check as Query, without applying a visibility first.
            if (Convert.ToInt32(Start) > Convert.ToInt32(End))
            {
                System.Windows.MessageBox.Show("查询起始时间不允许大于结束时间!");
                ControlVisibility(Visibility.Hidden);
                return;
            }
            //将查询结果绑定到数据源
            QueryMoonStatement(Convert.ToInt32(Start).ToString(), Convert.ToInt32(End).ToString());
        }

        public override bool Export2Excel(string file, out string result)
        {
            // Start and End appear in the title as integer text. GetUseFor builds the identical
            // string, so the two must change together.
            string useFor = string.Format("月结单{0}{1}-{2}", Environment.NewLine, Convert.ToInt32(Start).ToString(), Convert.ToInt32(End).ToString());
            return base.Export2Excel(file, useFor, out result);
        }

        public override bool CanExport()
        {
            if (!base.CanExport())
                return false;
            return true;
        }

        #region 查询函数

        private void QueryMoonStatement(string start, string end)
        {
            // Results are delivered to Callback, which is passed here as the handler.
            PickupPermance.QueryMonthlyStatement(Callback, start, end);
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            SetGrid(DealDt(dataTable));
        }

        private ObservableCollection<StateInfo> DealDt(DataTable dt)
        {
            ObservableCollection<StateInfo> list = new ObservableCollection<StateInfo>();
            // Index is the 1-based row position, and DgDoubleClick later sends it as the detail
            // key. DBNull cells become empty strings, and a missing column makes the indexer
            // throw.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A TYPE_1 of "0" maps to 普通合约, and any other value, empty included, maps to 定价订单.
                // The commodity and currency names are the Remark from GetKindInfoByCode and stay
                // null when the code has no entry.
                StateInfo model = new StateInfo()
                {
                    Index = i + 1,
                    Type = dt.Rows[i]["TYPE_1"].ToString().Trim().Equals("0") ? "普通合约" : "定价订单",
                    CommodityType = dt.Rows[i]["COMMODITY_TYPE_2"].ToString().Trim(),
                    CommodityTypeName = TORREBEX.Common.SpotPCMarketInfo.SpotCommodityItemInfo.GetKindInfoByCode(dt.Rows[i]["COMMODITY_TYPE_2"].ToString().Trim())?.Remark,
                    Currency = dt.Rows[i]["CURRENCY_3"].ToString().Trim(),
                    CurrencyName = TORREBEX.Common.SpotPCMarketInfo.SpotCommodityItemInfo.GetKindInfoByCode(dt.Rows[i]["CURRENCY_3"].ToString().Trim())?.Remark,
                    BsUser = dt.Rows[i]["BS_USER_4"].ToString().Trim(),
                    BsUserName = dt.Rows[i]["BS_USER_NAME_5"].ToString().Trim(),
                    OpenQty = dt.Rows[i]["OPEN_QTY_6"].ToString().Trim(),
                    OpenPrice = dt.Rows[i]["OPEN_PRICE_7"].ToString().Trim(),
                    OpenAmount = dt.Rows[i]["OPEN_AMOUNT_8"].ToString().Trim(),
                    OpenMargin = dt.Rows[i]["OPEN_MARGIN_9"].ToString().Trim(),
                    OpenFee = dt.Rows[i]["OPEN_FEE_10"].ToString().Trim(),
                    SUM = dt.Rows[i]["SUM_11"].ToString().Trim(),
                    OpenRgQty = dt.Rows[i]["OPEN_RG_QTY_13"].ToString().Trim(),
                    OpenRgAmount = dt.Rows[i]["OPEN_RG_AMOUNT_14"].ToString().Trim(),
                    OpenRgMargin = dt.Rows[i]["OPEN_RG_MARGIN_15"].ToString().Trim(),
                    OpenRgFee = dt.Rows[i]["OPEN_RG_FEE_16"].ToString().Trim(),
                    closeQty = dt.Rows[i]["CLOSE_QTY_17"].ToString().Trim(),
                    close_price = dt.Rows[i]["CLOSE_PRICE_18"].ToString().Trim(),
                    closeAmount = dt.Rows[i]["CLOSE_AMOUNT_19"].ToString().Trim(),
                    closeMargin = dt.Rows[i]["CLOSE_MARGIN_20"].ToString().Trim(),
                    closePl = dt.Rows[i]["CLOSE_PL_21"].ToString().Trim(),
                    closeFee = dt.Rows[i]["CLOSE_FEE_22"].ToString().Trim(),
                    closePlOrg = dt.Rows[i]["CLOSE_PL_ORG_24"].ToString().Trim(),
                    closeFeeOrg = dt.Rows[i]["CLOSE_FEE_ORG_25"].ToString().Trim(),
                    forceType = dt.Rows[i]["FORCE_TYPE_30"].ToString().Trim(),
                    stateMonth = dt.Rows[i]["MONTH_33"].ToString().Trim(),
                    stateReportType = dt.Rows[i]["REPORT_TYPE_34"].ToString().Trim(),

                    strDateTimeStamp = dt.Rows[i]["SYSTEM_DATETIME_35"].ToString().Trim(),
                };
                // SingleOrDefault returns null when no trade-system id equals the untrimmed
                // SYSTEM_DATETIME_35 text, and throws if more than one does. On a single match,
                // the system's name replaces the trimmed value set above.
                TRADE_SYSTEM recLgTs = TORREBEX.Common.CodeInfo.GlobalControl.TS_Tab.SingleOrDefault(p => p.TRADE_SYSTEM_ID == dt.Rows[i]["SYSTEM_DATETIME_35"].ToString());
                if (recLgTs != null)
                    model.strDateTimeStamp = recLgTs.TRADE_SYSTEM_NAME;
                list.Add(model);
            }
            // The collection is kept in ListStatement and returned for SetGrid. An empty table
            // gives an empty list.
            ListStatement = list;
            return list;
        }

        #endregion

        public void DgDoubleClick(object obj)
        {
            // Only a DataGridRow that is also selected goes on, and its DataContext is then read
            // as a StateInfo.
            if (!(obj is System.Windows.Controls.DataGridRow))
                return;
            System.Windows.Controls.DataGridRow dg = (System.Windows.Controls.DataGridRow)obj;
            if (dg.IsSelected == false)
                return;
            // Only report type "3" opens a detail query. The query, keyed by the row's 1-based
            // Index and by EndTime as yyyy/MM/dd, runs inside the lambda given to FinishedFunc.
            if ((dg.DataContext as StateInfo).stateReportType.Equals("3"))
            {
                //查询明细
                StateInfo sInfo = dg.DataContext as StateInfo;
                FinishedFunc(p => PickupPermance.QueryDetailsAndForced(Convert.ToInt32(sInfo.Index), EndTime.ToString("yyyy/MM/dd")));
            }
        }

        /// <summary>
        /// Supplies the export title for IExport2FileWithName. It matches the text that
        /// Export2Excel builds.
        /// </summary>
        public string GetUseFor()
        {
            return string.Format("月结单{0}{1}-{2}", Environment.NewLine, Convert.ToInt32(Start).ToString(), Convert.ToInt32(End).ToString());
        }

        #region 绑定属性

        public ObservableCollection<StateInfo> ListStatement { get; set; }

        #endregion

        #region 自动生成


        public MonthlyStatementViewModel() {
            // This path sends DateBoxStart and DateBoxEnd as yyyy/MM/dd text, where '/' becomes
            // the current culture's date separator.
            PropertyGridClick(ct, p => QueryMoonStatement(DateBoxStart.Value.ToString("yyyy/MM/dd"), DateBoxEnd.Value.ToString("yyyy/MM/dd")));
        }
        void ct(System.Threading.Tasks.Task<ObservableCollection<COM.Model.StateInfo>> t)
        {
            // Result waits for the task and rethrows a failure as AggregateException. The list is
            // written to ListStatement on the object that FinishedAction supplies.
            FinishedAction(p => p.ListStatement = t.Result);
        }



        #endregion
    
    }
}
