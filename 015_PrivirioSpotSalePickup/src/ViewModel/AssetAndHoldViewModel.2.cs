/*
 * Loads an account's funds and holdings through the T2 query functions and turns the returned
 * tables into bindable lists for the view. Every query follows the same path: a Query method
 * starts the request and passes a callback, and the callback stores the raw table with T2Helper.
 * The callback then maps the rows into model objects and clears the loading flag. Only one
 * instance exists, so its cached column maps and its one summary row are shared by all later
 * queries. Holding rows are also added up into that summary row on each successful load.
 */
using Privirio.SpotSale.Pickup.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using COM.T2;
using DB.Database;
using PRIVIRIO.Controls.Converter;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Model;
using COM.Layout;
using COM.XmlOperate;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    public class AssetAndHoldViewModel : DataGridViewModelBase
    {

        /// <summary>
        /// Backing store for LstSummery, which the getter creates on first read.
        /// </summary>
        private ObservableCollection<HoldSumModel> lstSummery = null;

        private Visibility visHold = Visibility.Visible;
        private Visibility visAsset = Visibility.Collapsed;
        private Visibility assetVis = Visibility.Collapsed;

        /// <summary>
        /// Maps each chosen output key to the table column it reads from. Each map is built on the
        /// first successful load and then reused for the life of the instance.
        /// </summary>
        private Dictionary<string, string> assetParaDic = null;
        private Dictionary<string, string> holdParaDic = null;


        /// <summary>
        /// The only instance, handed out by GetHoldVm; the private constructor keeps other code
        /// from creating more.
        /// </summary>
        private static AssetAndHoldViewModel vm = null;
        private AssetAndHoldViewModel()
        { }

        /// <summary>
        /// The instance is created on the first call, and every later call returns that same
        /// object.
        /// </summary>
        public static AssetAndHoldViewModel GetHoldVm()
        {
            if (vm == null)
            {
                vm = new AssetAndHoldViewModel();
            }
            return vm;
        }

        /// <summary>
        /// Passes the trade type straight to the holdings query; "7" is used when no value is
        /// given.
        /// </summary>
        public void RefreshHold(string mode = "7")
        {
            QueryAssetHold(mode);
        }

        public void RefreshAsset()
        {
            QueryFund();
        }

        /// <summary>
        /// Finds the first stock in the global list whose product code matches, makes it the quoted
        /// stock and switches the layout to the quotation panel.
        /// </summary>
        public void ToFenTime(string stockCode)
        {
            Stock stock = null;
            // An empty code or a missing stock list skips the search, so stock stays null.
            if (stockCode != "" && Database.AllStockList != null)
            {
                foreach (Stock s in Database.AllStockList)
                {
                    if (s.ProdCode == stockCode)
                    {
                        stock = s;
                        break;
                    }
                }
            }
            // Database.QuoteStock is assigned even when no match was found, so a failed lookup
            // clears any stock that was quoted before.
            Database.QuoteStock = stock;
            if (Database.QuoteStock != null)
            {
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32((object)LayoutOperation.PANELTYPE.QuotationPanel);
                LayoutOperation.CurLayout.CurPluginId = 1003;
            }
            else
            {
                // The message text is looked up by key in the shared message dictionary.
                HsMessageBox.Show(XmlGrobal.GB_MessageBoxDic["资金账号查询失败!"]);
            }
        }

        #region 查询资金账户
        /// <summary>
        /// AssetVis is shown while the request is running and hidden again in the callback or on
        /// the failure branch.
        /// </summary>
        private void QueryFund()
        {
            AssetVis = Visibility.Visible;
            // A false return means the request was not sent, so the callback will not run and the
            // cached table, list and flag are reset here.
            if (!T2Func.QueryFunds(new OnReceivedDataTableDelegate(QueryFundCallback)))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryAsset, (DataTable)null);
                this.LstAsset = null;
                AssetVis = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs with the reply to QueryFunds and stores the table, which may be null, before
        /// building the list from it.
        /// </summary>
        private void QueryFundCallback(IT2ESBMessage s, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryAsset, dataTable);
            // Null or empty results set LstAsset to null rather than to an empty list.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                LstAsset = null;
                AssetVis = Visibility.Collapsed;
            }
            else
            {
                LstAsset = this.UpdateFund(dataTable);
                AssetVis = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds one AssetModel per row, reading each field from the column that the cached key
        /// map names.
        /// </summary>
        private ObservableCollection<AssetModel> UpdateFund(DataTable dataTable)
        {
            ObservableCollection<AssetModel> lstAsset = new ObservableCollection<AssetModel>();
            if (dataTable == null)
                return lstAsset;
            // Every one of the ten keys below must be in the returned map, or the dictionary
            // indexer throws KeyNotFoundException when the rows are read.
            if (assetParaDic == null)
            {
                //获取选择输出字段key与描述
                var choseOutParaList = new List<string>()
                {
                    "TradeAccount","Currency","CurBalance","AvailableFunds","TotalAsset",
                    "ExtraStr1","ExtraStr2","ExtraStr3","ExtraStr4","ExtraStr5"
                };
                assetParaDic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryAsset, "T2OutPara", choseOutParaList);
            }
            foreach (DataRow row in dataTable.Rows)
            {
                AssetModel assetModel = new AssetModel();
                assetModel.CalcAccount = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["TradeAccount"]);
                assetModel.Currency = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["Currency"]);
                // Money values are divided by 100, so a raw value of 12345 becomes 123.45.
                assetModel.CurBalance = FormatterHelper.GetColDecimalValue(dataTable, row, assetParaDic["CurBalance"]) / 100M;
                assetModel.AvailableFunds = FormatterHelper.GetColDecimalValue(dataTable, row, assetParaDic["AvailableFunds"]) / 100M;
                assetModel.TotalAsset = FormatterHelper.GetColDecimalValue(dataTable, row, assetParaDic["TotalAsset"]) / 100M;
                assetModel.ExtraStr1 = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["ExtraStr1"]);
                assetModel.ExtraStr2 = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["ExtraStr2"]);
                assetModel.ExtraStr3 = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["ExtraStr3"]);
                assetModel.ExtraStr4 = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["ExtraStr4"]);
                assetModel.ExtraStr5 = FormatterHelper.GetColStringValue(dataTable, row, assetParaDic["ExtraStr5"]);
                lstAsset.Add(assetModel);
            }
            return lstAsset;
        }
        #endregion

        #region 查询持仓
        /// <summary>
        /// Holds the loading indicator while the request runs; the last argument passed to
        /// QueryHold is always 0.
        /// </summary>
        private void QueryAssetHold(string tradeType = "7")
        {
            this.Visloading = Visibility.Visible;
            // A false return means the request was not sent, so the held list and the loading flag
            // are reset at once.
            if (!T2Func.QueryHold(tradeType, new OnReceivedDataTableDelegate(QueryAssetHoldCallback), 0))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHold, (DataTable)null);
                this.LstHold = null;
                this.Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Null or empty results set LstHold to null without calling UpdateHold, so the summary row
        /// keeps the totals from the last successful load.
        /// </summary>
        private void QueryAssetHoldCallback(IT2ESBMessage s, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHold, dataTable);
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                this.LstHold = null;
                this.Visloading = Visibility.Collapsed;
            }
            else
            {
                this.LstHold = this.UpdateHold(dataTable);
                this.Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps each row to a HoldModel and, in the same pass, adds up the totals written into the
        /// single summary row.
        /// </summary>
        private ObservableCollection<HoldModel> UpdateHold(DataTable dataTable)
        {
            ObservableCollection<HoldModel> lstHold = new ObservableCollection<HoldModel>();
            if (dataTable == null)
                return lstHold;
            // The key map is built once, like the asset map, and all sixteen keys must resolve.
            if (holdParaDic == null)
            {
                //获取选择输出字段key与描述
                var choseOutParaList = new List<string>(){
                    "ProdCode","ProdName","ProdType","CurAmount","CanUseAmount",
                    "ContractNo","TradeAccount","FreezeAmount","IncomeBalance","LastPrice","MarketId",
                    "ExtraStr1","ExtraStr2","ExtraStr3","ExtraStr4","ExtraStr5"
                };
                holdParaDic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryHold, "T2OutPara", choseOutParaList);
            }
            // rowNumber numbers the rows from 1. The three sums add up current, usable and frozen
            // amounts, and balance adds up the income across all rows.
            int rowNumber = 0;
            int curAmountSum = 0;
            int canUseAmountSum = 0;
            int freezeAmountSum = 0;
            decimal balance = 0m;
            foreach (DataRow row in dataTable.Rows)
            {
                ++rowNumber;
                HoldModel holdModel = new HoldModel();
                holdModel.Index = rowNumber;
                holdModel.ProdCode = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ProdCode"]);
                holdModel.ProdName = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ProdName"]);
                holdModel.ProdType = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ProdType"]);
                // Amounts are read as integers with a default of 0.
                holdModel.CurAmount = FormatterHelper.GetColIntValue(dataTable, row, holdParaDic["CurAmount"], 0, true);
                holdModel.CanUseAmount = FormatterHelper.GetColIntValue(dataTable, row, holdParaDic["CanUseAmount"], 0, true);
                holdModel.FreezeAmount = FormatterHelper.GetColIntValue(dataTable, row, holdParaDic["FreezeAmount"], 0, true);
                holdModel.IncomeBalance = FormatterHelper.GetColDecimalValue(dataTable, row, holdParaDic["IncomeBalance"]) / 100M;
                // The row colour is derived from the income after the divide by 100.
                holdModel.RowForeground = SpotSellConvert.Int2Foreground(holdModel.IncomeBalance);
                holdModel.LastPrice = FormatterHelper.GetColDecimalValue(dataTable, row, holdParaDic["LastPrice"]) / 100M;
                holdModel.MarketId = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["MarketId"]);
                holdModel.TradeAccount = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["TradeAccount"]);
                holdModel.ContractNo = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ContractNo"]);
                holdModel.ExtraStr1 = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ExtraStr1"]);
                holdModel.ExtraStr2 = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ExtraStr2"]);
                holdModel.ExtraStr3 = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ExtraStr3"]);
                holdModel.ExtraStr4 = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ExtraStr4"]);
                holdModel.ExtraStr5 = FormatterHelper.GetColStringValue(dataTable, row, holdParaDic["ExtraStr5"]);
                lstHold.Add(holdModel);
                curAmountSum += holdModel.CurAmount;
                canUseAmountSum += holdModel.CanUseAmount;
                freezeAmountSum += holdModel.FreezeAmount;
                balance += holdModel.IncomeBalance;
            }
            // The summary row is updated in place, not replaced. For example, two rows with
            // current amounts 100 and 200 leave CurAmount at 300.
            this.LstSummery[0].CanUseAmount = canUseAmountSum;
            this.LstSummery[0].CurAmount = curAmountSum;
            this.LstSummery[0].FreezeAmount = freezeAmountSum;
            this.LstSummery[0].IncomeBalance = balance;
            return lstHold;
        }


        /// <summary>
        /// Export is allowed only when at least one holding row is loaded.
        /// </summary>
        public override Boolean CanExport()
        {
            if (this.LstHold == null || this.LstHold.Count <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Writes the current holdings using the holdings query's output-field setup, and reports
        /// the outcome through result.
        /// </summary>
        public override Boolean Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryHold, "T2OutPara", this.LstHold, file, out result);
        }

        #endregion

        /// <summary>
        /// Always holds exactly one HoldSumModel, created with zero totals on first read;
        /// UpdateHold relies on index 0 being there.
        /// </summary>
        public ObservableCollection<HoldSumModel> LstSummery
        {
            get
            {
                if (lstSummery == null)
                {
                    lstSummery = new ObservableCollection<HoldSumModel>();
                    lstSummery.Add(new HoldSumModel() { CurAmount = 0, CanUseAmount = 0, FreezeAmount = 0, IncomeBalance = 0 });
                }
                return lstSummery;
            }
        }

        /// <summary>
        /// Each visibility setter returns early when the value is unchanged, so a change notice is
        /// raised only on a real change.
        /// </summary>
        public Visibility VisHold
        {
            get { return this.visHold; }
            set
            {
                if (this.visHold == value)
                    return;
                this.visHold = value;
                this.OnPropertyChanged("VisHold");
            }
        }

        public Visibility VisAsset
        {
            get { return this.visAsset; }
            set
            {
                if (this.visAsset == value)
                    return;
                this.visAsset = value;
                this.OnPropertyChanged("VisAsset");
            }
        }

        public Visibility AssetVis
        {
            get { return this.assetVis; }
            set
            {
                if (this.assetVis == value)
                    return;
                this.assetVis = value;
                this.OnPropertyChanged("AssetVis");
            }
        }

        /// <summary>
        /// The value is read and written through the base class's GetValue and SetValue, keyed by
        /// this property's own expression.
        /// </summary>
        public ObservableCollection<HoldModel> LstHold
        {
            get
            {
                return this.GetValue<ObservableCollection<HoldModel>>(() => this.LstHold);
            }
            set
            {
                this.SetValue<ObservableCollection<HoldModel>>(() => this.LstHold, value);
            }
        }

        public ObservableCollection<AssetModel> LstAsset
        {
            get
            {
                return this.GetValue<ObservableCollection<AssetModel>>(() => this.LstAsset);
            }
            set
            {
                this.SetValue<ObservableCollection<AssetModel>>(() => this.LstAsset, value);
            }
        }

        /// <summary>
        /// Refreshes funds and then asks for holdings with trade type "2", not the "7" default that
        /// RefreshHold uses.
        /// </summary>
        public override void RefreshCurrent()
        {
            RefreshAsset();
            QueryAssetHold("2");
        }

        /// <summary>
        /// Does the same as RefreshCurrent; the argument is ignored.
        /// </summary>
        protected override void Query(object obj)
        {
            RefreshAsset();
            QueryAssetHold("2");
        }
    }
}
