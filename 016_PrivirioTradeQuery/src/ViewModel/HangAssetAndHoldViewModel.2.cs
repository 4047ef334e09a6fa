/*
 * Singleton view model that loads a trading account's fund balances and security holdings, turns
 * the returned DataTables into observable model collections for grids, and exports them to Excel.
 * Query starts both requests: QueryAsset and QueryHold each pass a handler delegate to T2Func, and
 * AssetRDelegate and HoldRDelegate record the table with T2Helper, convert its rows and replace
 * LstAsset or LstHold. GetMore pages further holdings: it advances the inherited index, and
 * GetMoreResultDelegate appends the new rows to the current list on the UI dispatcher. The
 * inherited index, isLast, isMoreGetting and Visloading fields carry paging and loading state
 * between a request and its handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using COM.T2;
using COM.XmlOperate;
using Privirio.SpotSale.Pickup.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.Query.Model;
using TORREBEX.Communication;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 现货资产持仓数据展示视图模型
    /// </summary>
    public class HangAssetAndHoldViewModel : DataGridViewModelBase, COM.Interface.IExport2FileWithName, COM.Interface.IExport2File
    {
        /// <summary>
        /// Settings names of the hold and asset answers' fields and export columns.
        /// </summary>
        private const string HoldExcelList = "HoldExcelList";
        /// <summary>
        /// Besides naming the asset settings, this value is inserted into the output file name when
        /// holdings and assets are exported together.
        /// </summary>
        private const string AssetExcelList = "AssetExcelList";

        /// <summary>
        /// Instance shared by every caller of GetHoldVm, so all views see the same lists, paging
        /// index and loading state.
        /// </summary>
        private static HangAssetAndHoldViewModel _holdVm;

        /// <summary>
        /// Backs AssetVis, which is made visible while an asset query is pending and collapsed when
        /// it ends or fails to start; it is separate from _visAsset behind VisAsset.
        /// </summary>
        private Visibility _assetVis;
        private ObservableCollection<AssetModel> _lstAsset;

        private ObservableCollection<HoldModel> _lstHold;

        private Visibility _visHold;
        private Visibility _visAsset;

        public bool IsHold;

        /// <summary>
        /// Field-to-column maps built on the first conversion and kept for the life of the shared
        /// instance. Changes to the export settings read by FormatterHelper therefore do not affect
        /// later conversions.
        /// </summary>
        private Dictionary<string, string> T2AssetDic;
        private Dictionary<string, string> T2HoldDic;

        /// <summary>
        /// Both asset visibilities start collapsed, while _visHold keeps the enum default, Visible.
        /// </summary>
        private HangAssetAndHoldViewModel()
        {
            _assetVis = Visibility.Collapsed;
            _visAsset = Visibility.Collapsed;
            IsHold = true;
        }

        /// <summary>
        /// 实例化视图模型
        /// </summary>
        /// <returns></returns>
        public static HangAssetAndHoldViewModel GetHoldVm()
        {
            // Created on the first call; every later call returns the same object.
            if (_holdVm == null)
            {
                _holdVm = new HangAssetAndHoldViewModel();
            }
            return _holdVm;
        }

        /// <summary>
        /// 输出持仓列表到Excel
        /// </summary>
        /// <param name="excelList">输出列配置名</param>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        internal bool TryExportHold(string excelList, string file, out string result)
        {
            // Unlike Export2Excel, the caller chooses the column configuration, and an empty or
            // null list is passed through unchanged.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryHold, excelList, LstHold, file, out result);
        }

        /// <summary>
        /// 输出核心柜台返回数据到Excel
        /// </summary>
        /// <param name="file">输出路径和文件名</param>
        /// <param name="result">详细信息返回</param>
        /// <returns>是否成功</returns>
        public override bool Export2Excel(string file, out string result)
        {
            // Each export overwrites result, so when both lists are written the caller sees only
            // the asset export's message.
            bool hold_res = false;
            bool assect_res = false;
            result = "";
            if (LstHold != null && LstHold.Count > 0)
            {
                hold_res = ExcelHelper.GetExprotLst(T2FuncCons.QueryHold, HoldExcelList, LstHold, file, out result);
            }

            if (LstAsset != null && LstAsset.Count > 0)
            {
                string tempFile = "";
                // With no holdings, the asset list takes the caller's file name itself rather than
                // a derived one.
                if (LstHold == null || LstHold.Count == 0)
                {
                    tempFile = file;
                }
                else
                {
                    // The second file name is built by inserting AssetExcelList before the
                    // extension, e.g. "out.xls" becomes "out" + AssetExcelList + ".xls". A name
                    // without an extension simply gets AssetExcelList appended.
                    string ext = System.IO.Path.GetExtension(file);
                    tempFile = file.Substring(0, file.Length - ext.Length) + AssetExcelList + ext;
                }
                assect_res = ExcelHelper.GetExprotLst(T2FuncCons.QueryAsset, AssetExcelList, LstAsset, tempFile, out result);
            }
            // True if at least one export succeeded. With both lists empty, neither export runs,
            // and the method returns false with an empty result.
            return hold_res || assect_res;
        }

        /// <summary>
        /// 获取投资组合折叠展开的状态
        /// </summary>
        /// <returns>折叠3；展开2；全部4</returns>
        public string GetUseFor()
        {
            // Stays empty when both lists are null or empty. Otherwise it is "4" for both lists,
            // "2" for holdings only and "3" for assets only.
            var strAsset = "";

            if (LstHold != null && LstHold.Count > 0 && LstAsset != null && LstAsset.Count > 0)
            {
                strAsset = "4";
            }
            else if (((LstHold != null && LstHold.Count > 0) && (LstAsset == null || LstAsset.Count == 0)))
            {
                strAsset = "2";
            }
            else if (((LstHold == null || LstHold.Count == 0) && (LstAsset != null && LstAsset.Count > 0)))
            {
                strAsset = "3";
            }

            return strAsset;
        }

        /// <summary>
        /// 判断列表是否为空
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Null and empty lists are treated alike, so export is allowed as soon as either list
            // has a row.
            var f = false;
            if ((LstHold != null && LstHold.Count > 0) || (LstAsset != null && LstAsset.Count > 0))
                f = true;
            return f;
        }

        /// <summary>
        /// 判断资产列表是否为空
        /// </summary>
        /// <returns></returns>
        public bool CanExprotAsset()
        {
            return LstAsset != null && LstAsset.Count > 0;
        }

        /// <summary>
        /// 输出资产折叠状态
        /// </summary>
        /// <returns>展开3</returns>
        public string GetUseAssetFor()
        {
            // Always the same code that GetUseFor returns when only assets are present.
            return "3";
        }

        /// <summary>
        /// 输出资产列表到Excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool ExportAsset2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryAsset, AssetExcelList, LstAsset, file, out result);
        }

        /// <summary>
        /// 刷新持仓和资产
        /// </summary>
        public override void RefreshCurrent()
        {
            // Re-runs the full asset and holding query; Query ignores its argument.
            Query(null);
        }

        /// <summary>
        /// 加载更多持仓数据
        /// </summary>
        public override void GetMore()
        {
            // The index is advanced by one page before the request. For example, with a page size
            // of 50, index goes from 0 to 50. If the request cannot be sent, it is rolled back to
            // 0 so the next attempt asks for the same page.
            isMoreGetting = true;
            index = index + T2Data.OnceQueryAmount;
            Visloading = Visibility.Visible;
            if (!T2Func.QueryHold(ClientPublic.LoginAccount, GetMoreResultDelegate, index))
            {
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 处理分页加载返回的数据
        /// </summary>
        /// <param name="resultMessage"></param>
        /// <param name="resultData"></param>
        private void GetMoreResultDelegate(IT2ESBMessage resultMessage, DataTable resultData)
        {
            // The table is handed to T2Helper before the empty check, so an empty or null page is
            // recorded as well.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHold, resultData);
            if (resultData == null || resultData.Rows.Count < 1)
            {
                isLast = true;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
                return;
            }

            // A page shorter than the page size ends paging. For example, 30 rows with a page size
            // of 50 sets isLast, while exactly 50 rows allows another GetMore.
            if (resultData.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            // isEmptyData is false, so row numbers continue from the current index. With index 50,
            // the new rows become 51, 52 and so on.
            ObservableCollection<HoldModel> addLstHold = T2TableToHold(resultData, false);

            if (addLstHold != null && LstHold != null)
            {
                // The list is captured now, so the rows go into the list that was current when the
                // page arrived, even if LstHold is replaced before the dispatcher runs the action.
                ObservableCollection<HoldModel> targetHold = LstHold;
                // The bound collection is changed through the application dispatcher, and the
                // loading flags are cleared only after every row has been added.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            foreach (HoldModel m in addLstHold)
                            {
                                targetHold.Add(m);
                            }
                            Visloading = Visibility.Collapsed;
                            isMoreGetting = false;
                        }), new object[0]);
            }
        }

        /// <summary>
        /// Both requests are sent one after the other without waiting. Each handler updates its own
        /// list and indicator, so either can finish first.
        /// </summary>
        protected override void Query(object obj)
        {
            QueryAsset();
            QueryHold();
        }

        /// <summary>
        /// 查询持仓
        /// </summary>
        public void QueryHold()
        {
            Visloading = Visibility.Visible;
            // A fresh query always restarts paging from the first page, and row numbering restarts
            // at 1.
            index = 0;
            if (!T2Func.QueryHold(ClientPublic.LoginAccount, HoldRDelegate, 0))
            {
                LstHold = null;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 处理查询持仓返回的数据
        /// </summary>
        /// <param name="resultMessage"></param>
        /// <param name="resultData"></param>
        private void HoldRDelegate(IT2ESBMessage resultMessage, DataTable resultData)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHold, resultData);
            // An empty answer leaves LstHold null rather than an empty collection; CanExport,
            // GetUseFor and Export2Excel treat both the same.
            if ((resultData == null) || (resultData.Rows.Count < 1))
            {
                LstHold = null;
                isLast = true;
                Visloading = Visibility.Collapsed;
                return;
            }
            if (((resultData.Rows).Count < T2Data.OnceQueryAmount))
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            // The rows are sorted and copied to a new table three times, by account, then stock
            // code, then market ID, so market ID is the final primary order. Setting Sort throws
            // if any of these columns is missing.
            DataView accountView = resultData.DefaultView;
            accountView.Sort = "TrdAcct asc";
            resultData = accountView.ToTable();
            DataView codeView = resultData.DefaultView;
            codeView.Sort = "StkCode asc";
            resultData = codeView.ToTable();
            DataView marketView = resultData.DefaultView;
            marketView.Sort = "Mkid asc";
            resultData = marketView.ToTable();

            // isEmptyData is true here, so the first row gets Index 1 regardless of the paging
            // index.
            LstHold = T2TableToHold(resultData, true);
            Visloading = Visibility.Collapsed;
        }

        /// <summary>
        /// 将AllValue转为持仓List
        /// </summary>
        /// <param name="resultData"></param>
        /// <param name="isEmptyData">是否是新建数据表</param>
        /// <returns></returns>
        private ObservableCollection<HoldModel> T2TableToHold(DataTable resultData, bool isEmptyData = true)
        {
            // A null table yields an empty collection, never null.
            var lstHold = new ObservableCollection<HoldModel>();
            if (resultData != null)
            {
                if (T2HoldDic == null)
                {
                    // Keyed by the fixed field names listed below; each row value is read through
                    // the column name the map returns for its key.
                    T2HoldDic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryHold, HoldExcelList, new List<string>
                    {
                        "StkType",
                        "StkCode",
                        "StkName",
                        "Qty",
                        "AvailQty",
                        "SettPri",
                        "LastPri",
                        "MrkVal",
                        "FloatVal",
                        "LctFlag",
                        "Trdacct",
                        "TrdAcctNo",
                        "AllocQty_Qty/AvailQty",
                        "Cur",
                        "UsingQty/IntQty",
                        "UsingQty/UsableQty",
                        "MarketId",
                        "HoldTag"
                    });
                }

                // This local shadows the paging field. For a fresh query it starts at 0, and for
                // an extra page it starts at the number of rows already requested.
                int index = isEmptyData ? 0 : this.index;

                foreach (DataRow r in resultData.Rows)
                {
                    index++;
                    var model = new HoldModel();
                    model.Index = index;

                    string holdTag = FormatterHelper.GetColStringValue(resultData, r, T2HoldDic["HoldTag"]);

                    // HoldTag "1" and "2" map to the two warrant labels; any other value leaves
                    // StockType blank.
                    if (holdTag == "1")
                    {
                        model.StockType = "选择权证";
                    }
                    else if (holdTag == "2")
                    {
                        model.StockType = "被选择权证";
                    }
                    else
                    {
                        model.StockType = "";
                    }
                    model.StockCode = FormatterHelper.GetColStringValue(resultData, r, T2HoldDic["StkCode"]);
                    model.StockName = FormatterHelper.GetColStringValue(resultData, r, T2HoldDic["StkName"]);
                    model.InitAmount = FormatterHelper.GetColIntValue(resultData, r, T2HoldDic["Qty"]);

                    model.EnableSellAmount = FormatterHelper.GetColIntValue(resultData, r, T2HoldDic["AvailQty"]);
                    model.FrozenAmount = FormatterHelper.GetColIntValue(resultData, r, T2HoldDic["AllocQty_Qty/AvailQty"]);
                    // The unsellable amount is the difference of two quantity columns. For
                    // example, an IntQty of 1000 and a UsableQty of 600 give 400.
                    int tempValue = FormatterHelper.GetColIntValue(resultData, r, T2HoldDic["UsingQty/IntQty"]) - FormatterHelper.GetColIntValue(resultData, r, T2HoldDic["UsingQty/UsableQty"]);

                    model.NotSellAmount = tempValue;
                    // Money columns are divided by 100 here and below, so a raw 1234 becomes
                    // 12.34.
                    model.CostPrice = FormatterHelper.GetColDecimalValue(resultData, r, T2HoldDic["SettPri"]) / 100;
                    decimal temp = FormatterHelper.GetColDecimalValue(resultData, r, T2HoldDic["LastPri"]) / 100;
                    if (temp == 0M)
                    {
                        model.CurrentPrice = "0.000";
                    }
                    else
                    {
                        // The current price is shown as text with three decimals, so 12.3 displays
                        // as "12.300".
                        model.CurrentPrice = temp.ToString("0.000");
                    }

                    model.MarketValue = FormatterHelper.GetColDecimalValue(resultData, r, T2HoldDic["MrkVal"]) / 100;

                    model.FloatValue = FormatterHelper.GetColDecimalValue(resultData, r, T2HoldDic["FloatVal"]) / 100;
                    // Unlike the money columns, this rate is taken without dividing by 100.
                    model.FloatRate = FormatterHelper.GetColDecimalValue(resultData, r, T2HoldDic["LctFlag"]);

                    model.ShareholderCode = FormatterHelper.GetColStringValue(resultData, r, T2HoldDic["Trdacct"]);
                    model.TradeAccount = FormatterHelper.GetColStringValue(resultData, r, T2HoldDic["TrdAcctNo"]);
                    model.MarketId = FormatterHelper.GetColStringValue(resultData, r, T2HoldDic["MarketId"]);
                    // The row colour is derived from the floating profit value through the shared
                    // converter.
                    model.RowForeground = PRIVIRIO.Controls.Converter.SpotSellConvert.Int2Foreground(model.FloatValue);
                    lstHold.Add(model);
                }
            }

            return lstHold;
        }

        /// <summary>
        /// 刷新资产
        /// </summary>
        public void RefreshAsset()
        {
            QueryAsset();
        }

        /// <summary>
        /// 查询资产
        /// </summary>
        private void QueryAsset()
        {
            AssetVis = Visibility.Visible;
            // If the request cannot be sent, the recorded asset table is cleared and the list is
            // emptied, so exports do not use stale data.
            if (!T2Func.QueryFunds(AssetRDelegate))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryAsset, null);
                LstAsset = null;
                AssetVis = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 处理查询资产返回的数据
        /// </summary>
        /// <param name="resultMessage"></param>
        /// <param name="resultData"></param>
        private void AssetRDelegate(IT2ESBMessage resultMessage, DataTable resultData)
        {
            // As with holdings, the raw table is recorded before the empty check.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryAsset, resultData);
            if ((resultData == null) || (resultData.Rows.Count < 1))
            {
                LstAsset = null;
                AssetVis = Visibility.Collapsed;
                return;
            }
            // The indicator is collapsed on both the empty and the filled path.
            LstAsset = AssetFromT2Table(resultData);
            AssetVis = Visibility.Collapsed;
        }

        /// <summary>
        /// 将AllValue转为资产List
        /// </summary>
        /// <param name="resultData"></param>
        /// <returns></returns>
        private ObservableCollection<AssetModel> AssetFromT2Table(DataTable resultData)
        {
            var lstAsset = new ObservableCollection<AssetModel>();
            if (resultData != null)
            {
                if (T2AssetDic == null)
                {
                    // Built once and reused; values are read through these keys below.
                    T2AssetDic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryAsset, AssetExcelList, new List<string>
                    {
                        "TrdAcct",
                        "Cur",
                        "Bal",
                        "AvailBal_Bal/AvailQty",
                        "TotQty",
                        "StkArgmt",
                        "ABPIdentity",
                        "ABPName", 
                        "AbpEName",
                        "AcctSts"
                    });
                }

                foreach (DataRow r in resultData.Rows)
                {
                    var model = new AssetModel();
                    // Account, currency and the three balances have dedicated properties; the
                    // remaining five fields go into generic ExtraStr slots, in the order listed.
                    model.CalcAccount = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["TrdAcct"]);
                    model.Currency = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["Cur"]);
                    model.CurBalance = FormatterHelper.GetColDecimalValue(resultData, r, T2AssetDic["Bal"]) / 100;
                    model.AvailableFunds = FormatterHelper.GetColDecimalValue(resultData, r, T2AssetDic["AvailBal_Bal/AvailQty"]) / 100;
                    model.TotalAsset = FormatterHelper.GetColDecimalValue(resultData, r, T2AssetDic["TotQty"]) / 100;
                    model.ExtraStr1 = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["StkArgmt"]);
                    model.ExtraStr2 = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["ABPIdentity"]);
                    model.ExtraStr3 = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["ABPName"]);
                    model.ExtraStr4 = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["AbpEName"]);
                    model.ExtraStr5 = FormatterHelper.GetColStringValue(resultData, r, T2AssetDic["AcctSts"]);
                    lstAsset.Add(model);
                }
            }
            return lstAsset;
        }

        #region 属性
        /// <summary>
        /// 资产区显示状态
        /// </summary>
        public Visibility AssetVis
        {
            get { return _assetVis; }
            set
            {
                // Notification is raised only when the value actually changes, so repeated
                // loading-state assignments do not refresh the view.
                if (_assetVis != value)
                {
                    _assetVis = value;
                    OnPropertyChanged("AssetVis");
                }
            }
        }
        /// <summary>
        /// 资产列表属性
        /// </summary>
        public ObservableCollection<AssetModel> LstAsset
        {
            get { return _lstAsset; }
            set
            {
                // Collections are compared by reference, so assigning a new list always notifies.
                // Rows appended to the existing list by GetMore rely on the collection's own
                // change events instead.
                if (_lstAsset != value)
                {
                    _lstAsset = value;
                    OnPropertyChanged("LstAsset");
                }
            }
        }
        /// <summary>
        /// 持仓列表属性
        /// </summary>
        public ObservableCollection<HoldModel> LstHold
        {
            get { return _lstHold; }
            set
            {
                if (_lstHold != value)
                {
                    _lstHold = value;
                    OnPropertyChanged("LstHold");
                }
            }
        }
        /// <summary>
        /// 持仓列表的显示属性
        /// </summary>
        public Visibility VisHold
        {
            get { return _visHold; }
            set
            {
                // Nothing in this class assigns VisHold; it only raises the change when set from
                // outside.
                if (_visHold != value)
                {
                    _visHold = value;
                    OnPropertyChanged("VisHold");
                }
            }
        }
        /// <summary>
        /// 资产列表的显示属性
        /// </summary>
        public Visibility VisAsset
        {
            get { return _visAsset; }
            set
            {
                if (_visAsset != value)
                {
                    _visAsset = value;
                    OnPropertyChanged("VisAsset");
                }
            }
        }
        #endregion
    }
}
