/*
 * Queries historical deals for a date range, product code and buy/sell direction, and shows them
 * in a WPF grid. The T2 callback turns each returned DataTable into HistoryDealModel rows, and
 * GetMore fetches further pages using the filters saved by the last full query. The loaded rows
 * can be grouped into two summary lists: by code, name and EntrustProp, or by those plus deal
 * date. Three visibility flags choose which list is shown, and export, export-name lookup and the
 * export check all pick their list from those flags in the same order. A command sends one chosen
 * row to a Word document on a background thread.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.Query.Model;
using HistoryDealModel = Privirio.Trade.Query.Model.HistoryDealModel;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 历史成交
    /// </summary>
    public class HistoryDealViewModel : DatagridWithDateViewModel, IExport2FileWithName
    {
        /// <summary>
        /// Command backing fields are created on the first read of their public properties and then
        /// reused, so bindings always see the same command instance.
        /// </summary>
        private UserCommand CmdGather1;
        private RelayCommand<object> CmdExportPDF1;
        private UserCommand SearchCmd1;
        /// <summary>
        /// Maps each logical output field to its column name in the returned table; built on the
        /// first conversion and kept for the life of this instance.
        /// </summary>
        private Dictionary<String, String> OutMappingDic;
        /// <summary>
        /// Filter snapshot written by ForceSearch and read by GetMore.
        /// </summary>
        private String lastQueryProdCode = "";
        private String lastQueryBuySell = "";

        /// <summary>
        /// HistoryDealViewModel
        /// </summary>
        public HistoryDealViewModel()
            : base()
        {
            ProdCode = "";
            // Starts in detail view, with both summary lists hidden.
            VisGatherOpDate = Visibility.Collapsed;
            VisGatherOp = Visibility.Collapsed;
            ListEntrustBs = new List<EntrustBsModel>();
            // Empty-ID entry: selecting it sends an empty direction filter, which is the same
            // request as having nothing selected.
            var tmpNull = new EntrustBsModel()
            {
                EntrustBsID = "",
                EntrustBsName = TradeKeyValues.GetDictionValue(T2FuncPara.EntrustBsName, "")
            };
            // Besides the empty entry, only direction ID "2" is offered; both display names come
            // from the dictionary lookup.
            var tmp2 = new EntrustBsModel() { EntrustBsID = "2", EntrustBsName = TradeKeyValues.GetDictionValue(T2FuncPara.EntrustBsName, "2") };
            ListEntrustBs.Add(tmpNull);
            ListEntrustBs.Add(tmp2);
        }

        private string m_ProdCode;
        /// <summary>
        /// 证券代码
        /// </summary>
        public string ProdCode
        {
            get { return m_ProdCode; }
            set
            {
                // Raises a change only on an actual change, so setting the same code again causes
                // no rebind.
                if (m_ProdCode != value)
                {
                    m_ProdCode = value;
                    OnPropertyChanged("ProdCode");
                }
            }
        }

        /// <summary>
        /// 是否导出到文件
        /// </summary>
        public override Boolean Export2Excel(String file, out String result)
        {
            // Branch order matters: the detail list wins if it is visible, then the
            // code-plus-property summary; any other state, including all flags collapsed, exports
            // the per-date summary.
            if (VisNormal == Visibility.Visible)
            {
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryDeal, T2FuncPara.QueryHistoryDeal,
               LstHistoryDeal, file, out result);
            }
            else if (VisGatherOp == Visibility.Visible)
            {
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryDeal, T2FuncPara.QueryHistoryDealGatherOp,
              LstGatherCodeOp, file, out result);
            }
            else
            {
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryDeal, T2FuncPara.QueryHistoryDealGatherOpDate,
             LstGatherOpDate, file, out result);
            }
        }

        /// <summary>
        /// 获取导出用途
        /// </summary>
        public String GetUseFor()
        {
            // Returns the display setting for the section that matches the list Export2Excel would
            // write, using the same branch order.
            if (VisNormal == Visibility.Visible)
            {
                return IniOperate.GetDisplaySetting(FileLocationList.QUERYSETTING, Section.QUERYHISTORYDEAL,
              enumBizType.TradeQuery);
            }
            else if (VisGatherOp == Visibility.Visible)
            {
                return IniOperate.GetDisplaySetting(FileLocationList.QUERYSETTING, Section.QUERYHISTORYDEALGATHEROP,
              enumBizType.TradeQuery);
            }
            else
            {
                return IniOperate.GetDisplaySetting(FileLocationList.QUERYSETTING, Section.QUERYHISTORYDEALGATHEROPDATE,
              enumBizType.TradeQuery);
            }

        }

        /// <summary>
        /// 界面中列表是否可以保存成文件
        /// </summary>
        public override Boolean CanExport()
        {
            // Reports whether the list Export2Excel would pick has rows; a null list and an empty
            // list both give false.
            if (VisNormal == Visibility.Visible)
            {
                if (LstHistoryDeal == null || LstHistoryDeal.Count <= 0)
                {
                    return false;
                }
                return true;
            }
            else if (VisGatherOp == Visibility.Visible)
            {
                if (LstGatherCodeOp == null || LstGatherCodeOp.Count <= 0)
                {
                    return false;
                }
                return true;
            }
            else
            {
                if (LstGatherOpDate == null || LstGatherOpDate.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }       

        /// <summary>
        /// 拖动获取更多数据
        /// </summary>
        public override void GetMore()
        {
            // Marks a page fetch as running and advances the offset before the request. With a
            // page size of N, the first GetMore after a query asks from offset N and the next from
            // 2N.
            isMoreGetting = true;
            index += T2Data.OnceQueryAmount;
            Visloading = Visibility.Visible;
            // Paging reuses the date range and filters from the last full query. It does not
            // reread the current date pickers or filters.
            if (!T2Func.QueryHistoryDeal(lastQueryStartDate, lastQueryEndDate, lastQueryProdCode, lastQueryBuySell, (HsPackMessage, MyDataTable) =>
            {
                T2Helper.ChangeCMDDateTable(T2FuncPara.QueryHistoryDeal, MyDataTable);
                // A full page means more rows may follow, and a short page marks the end. For
                // example, with a page size of 50, 50 rows keeps isLast false and 37 rows sets it
                // true.
                if (MyDataTable != null && MyDataTable.Rows.Count >= 1)
                {
                    if (MyDataTable.Rows.Count < T2Data.OnceQueryAmount)
                    {
                        isLast = true;
                    }
                    else { isLast = false; }
                    var toBeAddCollection = DataCovertFunc(MyDataTable);

                    // Rows are appended only when the detail list exists. The append and the flag
                    // reset run on the dispatcher, because a WPF-bound collection must change on
                    // the UI thread. Converted rows restart Index at 1, so appended rows carry
                    // page-local numbers.
                    if (toBeAddCollection != null && LstHistoryDeal != null)
                    {
                        // Captures the current instance, so the queued append goes to the list
                        // that existed when the page arrived, even if a new query replaces
                        // LstHistoryDeal first.
                        var targetCollection = LstHistoryDeal;
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            foreach (var item in toBeAddCollection)
                            {
                                targetCollection.Add(item);
                            }
                            Visloading = Visibility.Collapsed;
                            isMoreGetting = false;
                        }));
                    }
                }
                else
                {
                    // No rows means nothing more to fetch, so the busy flags are cleared here
                    // directly rather than in a dispatched action.
                    isLast = true;
                    isMoreGetting = false;
                    Visloading = Visibility.Collapsed;
                }
            }

          , 10, index))
            {
                // The request could not be sent: the offset step is undone so the next GetMore
                // asks for the same page again, and the busy state is cleared.
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 查看历史成交信息详情
        /// </summary>
        /// <param name="obj">查询条件</param>
        private void OpenWord(object obj)
        {
            // Ignores a null parameter or anything that is not a HistoryDealModel.
            if (obj == null) return;

            var model = obj as HistoryDealModel;
            if (model == null) return;

            // The Word call runs off the UI thread; only the failure message is sent back through
            // the dispatcher, shown over the main window.
            Task.Factory.StartNew(() =>
            {
                string MyResult = string.Empty;
                // Numeric and date fields are passed as text with default ToString formatting;
                // MyResult carries the message shown on failure.
                if (!WordHelper.OpenWord(model.EntrustBs, model.ProdCode, model.ProdName, model.DealPrice.ToString(), model.DealAmount.ToString(), model.DealMoney.ToString(), model.DealTime, model.DealDate.ToString(), model.DealNo.ToString(), model.oppUserName, model.oppUserId, out MyResult))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, MyResult, PrivirioConfig.MsgInfo);
                    }));
                }
            });
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public override void RefreshCurrent()
        {
            MyMethod();
        }

        /// <summary>
        /// 查询
        /// </summary>
        protected override void Query(object obj)
        {
            MyMethod();
        }

        /// <summary>
        /// 按日期条件查询
        /// </summary>
        private void MyMethod()
        {
            // A start date after the end date is reset to one week before the end date: start D+3
            // with end D gives start D-7. Equal dates are kept.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddDays(-7);
            }

            // Both dates go to the request as yyyyMMdd text.
            ForceSearch(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// 进行查询
        /// </summary>
        private void ForceSearch(String strStartDate, String strEndDate)
        {
            // A new query restarts paging at offset 0 and records its date range, code and
            // direction for GetMore.
            index = 0;
            lastQueryEndDate = strEndDate;
            lastQueryStartDate = strStartDate;
            Visloading = Visibility.Visible;
            string strBuySell = "";
            // No selection gives an empty direction filter.
            if (SelectEntrustBs != null)
            {
                strBuySell = SelectEntrustBs.EntrustBsID;
            }

            lastQueryProdCode = ProdCode;
            lastQueryBuySell = strBuySell;
            // No offset argument is passed here, while GetMore passes index.
            if (!T2Func.QueryHistoryDeal(strStartDate, strEndDate, ProdCode, strBuySell,
                (hsPackMessage, MyDataTable) =>
                {
                    T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHistoryDeal, MyDataTable);
                    // An empty result sets the list to null rather than to an empty collection;
                    // this makes CanExport false and stops GetMore from appending.
                    if (MyDataTable == null || MyDataTable.Rows.Count <= 0)
                    {
                        LstHistoryDeal = null;
                        isLast = true;
                    }
                    else
                    {
                        if (MyDataTable.Rows.Count < COM.T2.T2Data.OnceQueryAmount)
                        {
                            isLast = true;
                        }
                        else { isLast = false; }
                        // A non-empty result replaces the whole list, so rows from earlier pages
                        // are dropped.
                        LstHistoryDeal = DataCovertFunc(MyDataTable);
                    }
                    Visloading = Visibility.Collapsed;
                }
                , 10))
            {
                // Request not sent: passes null to ChangeCMDDateTable and clears the list, so no
                // earlier rows stay on screen.
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHistoryDeal, null);
                LstHistoryDeal = null;
                Visloading = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 数据转换
        /// </summary>
        /// <param name="table">数据</param>
        /// <returns>列表</returns>
        private ObservableCollection<HistoryDealModel> DataCovertFunc(DataTable table)
        {
            // Always returns a collection, empty for a null table, so callers never get null from
            // here.
            ObservableCollection<HistoryDealModel> tmpList = new ObservableCollection<HistoryDealModel>();
            if (table != null)
            {
                if (OutMappingDic == null)
                {
                    // Every key read in the loop below must be in this list, or the dictionary
                    // indexer throws and the catch ends the conversion.
                    OutMappingDic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryHistoryDeal, T2FuncPara.QueryHistoryDeal, new List<String>()
                    {
                        T2DealCons.DealNo,
                        T2ProductCons.ProdCode, 
                        T2ProductCons.ProdName, 
                        T2TradeCons.OppUserName, 
                        T2TradeCons.OppUserID, 
                        T2TradeCons.DealPrice, 
                        T2TradeCons.DealAmount, 
                        T2TradeCons.EntrustBs, 
                        T2TradeCons.DealBalance, 
                        T2TradeCons.OppTrader, 
                        T2TradeCons.ContractNo, 
                        T2TradeCons.Fare, 
                        T2TradeCons.DealDate, 
                        T2TradeCons.DealTime, 
                        T2TradeCons.EntrustNo,
                        T2TradeCons.DealNo,
                        T2TradeCons.MarketID,
                        T2TradeCons.ExtraStr1,
                        T2TradeCons.ExtraStr2,
                        T2TradeCons.ExtraStr3,
                        T2TradeCons.ExtraStr4,
                        T2TradeCons.ExtraStr5,
                    });
                }
                // Gives each row a 1-based Index in table order.
                int i = 0;
                // An exception ends the loop: rows converted before the failing row stay in the
                // result, and the rest are dropped without notice.
                try
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        i++;

                        var tmp = new HistoryDealModel();
                        tmp.Index = i;
                        tmp.ProdCode = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2ProductCons.ProdCode]);
                        tmp.ProdName = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2ProductCons.ProdName]);
                        tmp.oppUserName = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.OppUserName]);
                        tmp.TradeAccount = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.OppTrader]);
                        tmp.ContractNo = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.ContractNo]);
                        tmp.oppUserId = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.OppUserID]);
                        // DealPrice, DealMoney and Farex arrive scaled by 100 and are divided
                        // back, so a raw 12345 becomes 123.45.
                        tmp.DealPrice = FormatterHelper.GetColDecimalValue(table, dr, OutMappingDic[T2TradeCons.DealPrice])/ 100;
                        tmp.DealAmount = FormatterHelper.GetColIntValue(table, dr, OutMappingDic[T2TradeCons.DealAmount]);
                        tmp.EntrustBs = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.EntrustBs]);
                        tmp.DealMoney = FormatterHelper.GetColDecimalValue(table, dr, OutMappingDic[T2TradeCons.DealBalance])/ 100;
                        // BuyerId and SellId are read by a fixed column name instead of through
                        // the mapping; a missing column throws, which the catch turns into an
                        // early end.
                        tmp.BuyerId = dr[Consts.BuyerID].ToString();
                        tmp.SellId = dr[Consts.SellID].ToString();
                        tmp.Farex = FormatterHelper.GetColDecimalValue(table, dr, OutMappingDic[T2TradeCons.Fare])/ 100;

                        var tmpDate = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.DealDate]);
                        // The date must be exactly yyyyMMdd; any other text throws and ends the
                        // conversion through the catch.
                        tmp.DealDate = DateTime.ParseExact(tmpDate, "yyyyMMdd", null);
                        tmp.DealTime = FormatterHelper.DealTime(FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.DealTime]));

                        tmp.EntrustNo = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.EntrustNo]);
                        tmp.DealNo = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.DealNo]);
                        tmp.MarketID = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.MarketID]);
                        tmp.ExtraStr1 = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.ExtraStr1]);
                        tmp.ExtraStr2 = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.ExtraStr2]);
                        tmp.ExtraStr3 = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.ExtraStr3]);
                        tmp.ExtraStr4 = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.ExtraStr4]);
                        tmp.ExtraStr5 = FormatterHelper.GetColStringValue(table, dr, OutMappingDic[T2TradeCons.ExtraStr5]);

                        tmpList.Add(tmp);
                    }
                }
                catch (Exception)
                {
                }
            }

            return tmpList;
        }
        

        #region 汇总方式
        /// <summary>
        /// Gather
        /// </summary>
        /// <param name="obj"></param>
        private void Gather(object obj)
        {
            // Closes the choice popup first, whatever option was picked.
            OpenPop = false;
            // Without detail rows there is nothing to group, so it falls back to the detail view
            // and stops.
            if (LstHistoryDeal == null)
            {
                if (this.VisNormal == Visibility.Collapsed)
                {
                    VisNormal = Visibility.Visible;
                    VisGatherOpDate = VisGatherOp = Visibility.Collapsed;
                }
                return;
            }
            // The parameter's text chooses the view: "明细" shows the details, "标的+委托方式" builds the
            // code-plus-property summary, and "标的" builds the per-date summary. Any other text
            // leaves the view as it is.
            string s = obj.ToString();
            switch (s)
            {
                case "明细":
                    if (this.VisNormal == Visibility.Collapsed)
                    {
                        VisGatherOp = Visibility.Collapsed;
                        VisNormal = Visibility.Visible;
                        VisGatherOpDate = Visibility.Collapsed;
                    }
                    break;
                case "标的+委托方式":
                    GatherCodeOp();
                    break;
                case "标的":
                    GatherOpDate();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 按标的+委托方式汇总
        /// </summary>
        private void GatherCodeOp()
        {
            // Switches the flags only when this summary is not already shown.
            if (VisGatherOp == Visibility.Collapsed)
            {
                VisNormal = Visibility.Collapsed;
                VisGatherOpDate = Visibility.Collapsed;
                VisGatherOp = Visibility.Visible;
            }
            // Groups the rows loaded so far, including appended pages, by code, name and
            // EntrustProp, and sums amount and money. The result is a snapshot: pages appended
            // later show up only after grouping again.
            var model = from tmp in LstHistoryDeal
                        group tmp by new { tmp.ProdCode, tmp.ProdName, tmp.EntrustProp } into g
                        select new
                        {
                            ProdCode = g.Key.ProdCode,
                            ProdName = g.Key.ProdName,
                            EntrustWay = g.Key.EntrustProp,
                            SumAmount = g.Sum(a => a.DealAmount),
                            SumBalance = g.Sum(a => a.DealMoney),
                        };
            var tmpList = new List<GatherCodeOpModel>();
            foreach (var item in model)
            {
                var consm = new GatherCodeOpModel();
                consm.StockName = item.ProdName;
                consm.StockCode = item.ProdCode;
                consm.EntrustWay = item.EntrustWay;
                consm.DealAmount = item.SumAmount;
                consm.DealBalance = item.SumBalance;
                // The average is money per unit, or 0 when the summed amount is 0. For example,
                // 100 units for 1000.00 plus 200 for 2100.00 gives 300 units, 3100.00 and an
                // average of about 10.33.
                consm.AvgBalance = item.SumAmount == 0 ? 0 : item.SumBalance / item.SumAmount;
                tmpList.Add(consm);
            }
            // Assigning a new list raises the change notice, so the bound grid picks up the new
            // summary.
            LstGatherCodeOp = tmpList;
        }

        /// <summary>
        /// 按标的+委托方式+日期汇总
        /// </summary>
        private void GatherOpDate()
        {
            if (VisGatherOpDate == Visibility.Collapsed)
            {
                VisNormal = Visibility.Collapsed;
                VisGatherOp = Visibility.Collapsed;
                VisGatherOpDate = Visibility.Visible;
            }
            // Same grouping with DealDate added to the key, so one product traded on two days
            // gives two rows.
            var model = from tmp in LstHistoryDeal
                        group tmp by new { tmp.ProdCode, tmp.ProdName, tmp.EntrustProp, tmp.DealDate } into g
                        select new
                        {
                            ProdCode = g.Key.ProdCode,
                            ProdName = g.Key.ProdName,
                            EntrustWay = g.Key.EntrustProp,
                            SumAmount = g.Sum(a => a.DealAmount),
                            SumBalance = g.Sum(a => a.DealMoney),
                            DealDate = g.Key.DealDate
                        };
            var tmpList = new List<GatherOpDateModel>();
            foreach (var item in model)
            {
                var consm = new GatherOpDateModel();
                consm.StockName = item.ProdName;
                consm.StockCode = item.ProdCode;
                consm.EntrustWay = item.EntrustWay;
                consm.DealAmount = item.SumAmount;
                consm.DealBalance = item.SumBalance;
                // Uses the same averaging rule as the code-plus-property summary, with 0 for a
                // zero amount.
                consm.AvgBalance = item.SumAmount == 0 ? 0 : item.SumBalance / item.SumAmount;
                consm.DealDate = item.DealDate;
                tmpList.Add(consm);
            }
            LstGatherOpDate = tmpList;
        }
        #endregion

        #region 命令

        /// <summary>
        /// 汇总
        /// </summary>
        public UserCommand CmdGather
        {
            get
            {
                if (CmdGather1 == null)
                {
                    CmdGather1 = new UserCommand(Gather);
                }
                return CmdGather1;
            }
        }

        /// <summary>
        /// 打印成交工作单
        /// </summary>
        public RelayCommand<object> CmdExportPDF
        {
            get
            {
                if (CmdExportPDF1 == null)
                {
                    CmdExportPDF1 = new RelayCommand<object>(OpenWord);
                }
                return CmdExportPDF1;
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public UserCommand SearchCmd
        {
            get
            {
                if (SearchCmd1 == null)
                {
                    SearchCmd1 = new UserCommand(SearchClear);
                }
                return SearchCmd1;
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        protected virtual void SearchClear(object obj)
        {
            // Resets the filters to a seven-day window ending today, clears code and direction,
            // then queries at once.
            EndDate = DateTime.Now.Date;
            StartDate = EndDate.AddDays(-7);
            ProdCode = "";
            SelectEntrustBs = null;
            MyMethod();
        }

        #endregion

        #region 属性

        /// <summary>
        /// Bound to the summary-choice popup; Gather closes it.
        /// </summary>
        private bool m_open = false;
        /// <summary>
        /// 汇总方式弹出框是否打开
        /// </summary>
        public bool OpenPop
        {
            get { return m_open; }
            set
            {
                if (m_open != value)
                {
                    m_open = value;
                    this.OnPropertyChanged("OpenPop");
                }
            }
        }

        /// <summary>
        /// The three visibility flags are switched together by the grouping code, so normally only
        /// one list is visible.
        /// </summary>
        private Visibility m_VisGatherOpDate = Visibility.Collapsed;
        /// <summary>
        /// 按日期汇总列表是否可见
        /// </summary>
        public Visibility VisGatherOpDate
        {
            get
            {
                return m_VisGatherOpDate;
            }
            set
            {
                if (m_VisGatherOpDate != value)
                {
                    m_VisGatherOpDate = value;
                    this.OnPropertyChanged("VisGatherOpDate");
                }
            }
        }

        private Visibility m_VisGatherOp = Visibility.Collapsed;
        /// <summary>
        /// 按标的+委托方式汇总列表是否可见
        /// </summary>
        public Visibility VisGatherOp
        {
            get
            {
                return m_VisGatherOp;
            }
            set
            {
                if (m_VisGatherOp != value)
                {
                    m_VisGatherOp = value;
                    this.OnPropertyChanged("VisGatherOp");
                }
            }
        }
        /// <summary>
        /// The detail view is the default.
        /// </summary>
        private Visibility m_VisNormal = Visibility.Visible;
        /// <summary>
        /// 明细列表是否可见
        /// </summary>
        public Visibility VisNormal
        {
            get
            {
                return m_VisNormal;
            }
            set
            {
                if (m_VisNormal != value)
                {
                    m_VisNormal = value;
                    this.OnPropertyChanged("VisNormal");
                }
            }
        }

        /// <summary>
        /// Null after an empty or failed query; GetMore appends to this instance in place, while
        /// full queries replace it.
        /// </summary>
        private ObservableCollection<HistoryDealModel> m_lstHistoryDeal;
        /// <summary>
        /// 历史成交
        /// </summary>
        public ObservableCollection<HistoryDealModel> LstHistoryDeal
        {
            get { return m_lstHistoryDeal; }
            set
            {
                if (m_lstHistoryDeal != value)
                {
                    m_lstHistoryDeal = value;
                    this.OnPropertyChanged("LstHistoryDeal");
                }
            }
        }

        /// <summary>
        /// 委托方向
        /// </summary>
        public List<EntrustBsModel> ListEntrustBs
        {
            // Filled in the constructor and stored through the base class's GetValue/SetValue
            // helpers instead of a backing field.
            get { return GetValue(() => ListEntrustBs); }
            set { SetValue(() => ListEntrustBs, value); }
        }

        /// <summary>
        /// 选中的委托方向
        /// </summary>
        public EntrustBsModel SelectEntrustBs
        {
            // A null selection or the empty-ID entry sends no direction filter.
            get { return GetValue(() => SelectEntrustBs); }
            set { SetValue(() => SelectEntrustBs, value); }
        }

        /// <summary>
        /// Both summary lists are plain List instances rebuilt on each grouping, so the view
        /// updates only when the whole list is replaced.
        /// </summary>
        private List<GatherCodeOpModel> m_lstGatherCodeOp;
        /// <summary>
        /// 历史成交
        /// </summary>
        public List<GatherCodeOpModel> LstGatherCodeOp
        {
            get { return m_lstGatherCodeOp; }
            set
            {
                if (m_lstGatherCodeOp != value)
                {
                    m_lstGatherCodeOp = value;
                    this.OnPropertyChanged("LstGatherCodeOp");
                }
            }
        }

        private List<GatherOpDateModel> m_lstGatherOpDate;
        /// <summary>
        /// 历史成交
        /// </summary>
        public List<GatherOpDateModel> LstGatherOpDate
        {
            get { return m_lstGatherOpDate; }
            set
            {
                if (m_lstGatherOpDate != value)
                {
                    m_lstGatherOpDate = value;
                    this.OnPropertyChanged("LstGatherOpDate");
                }
            }
        }
        #endregion
    }
}
