/*
 * Runs the today's-deal query screen as one shared view model, obtained through GetVm. Query and
 * RefreshCurrent call GetData, which zeroes the totals and asks for the first page with the
 * buy/sell filter. T2_QueryCallback sorts that page by entrust_time descending and replaces
 * LstTodayDeal. GetMore moves the row offset on by one page size, and T2_Callback appends the rows
 * it gets back. LstDisplay turns each returned DataTable into TodayDealModel rows and keeps the
 * running totals in the single LstSummery entry. The loaded list can be exported to Excel, and a
 * chosen HistoryDealModel can be passed to WordHelper.OpenWord.
 */
using PRIVIRIO.Controls.Converter;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.HangCtrl;
using Privirio.Trade.HangT2;
using Privirio.Trade.Query.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;

namespace Privirio.Trade.Query.ViewModel
{
    public class TodayDealViewModel : DataGridViewModelBase, IExport2FileWithName
    {
        #region patterns

        /// <summary>
        /// Single shared instance handed out by GetVm; the constructor is private, so GetVm is the
        /// only way to get one.
        /// </summary>
        private static TodayDealViewModel _vm;

        private TodayDealViewModel()
        {
            VisDeal = Visibility.Collapsed;
            SelectBS = 0;
        }

        /// <summary>
        /// Creates the instance on the first call, and every later call returns that same object.
        /// </summary>
        public static TodayDealViewModel GetVm()
        {
            if (_vm == null)
            {
                _vm = new TodayDealViewModel();
            }
            return _vm;
        }

        #endregion

        /// <summary>
        /// Buy/sell filter for both queries: 0 sends an empty filter string, and any other value is
        /// sent as its number text, so 1 becomes "1".
        /// </summary>
        public int SelectBS
        {
            get
            {
                return GetValue<int>(() => SelectBS);
            }
            set
            {
                SetValue<int>(() => SelectBS, value);
            }
        }

        public override bool Export2Excel(string file, out string result)
        {
            // Writes the rows currently in LstTodayDeal to the file, using the QueryTodayDeal
            // function code and its "DataRecord" section; result receives the helper's message.
            return ExcelHelper.GetExprotLst(T2FuncPara.QueryTodayDeal, "DataRecord", LstTodayDeal, file, out result);
        }


        public string GetUseFor()
        {
            // Reads the "TodayDeal" entry of the "FunName" display setting for the
            // business-package type.
            return IniOperate.GetDisplaySetting("FunName", "TodayDeal", enumBizType.业务套餐);
        }

        public override bool CanExport()
        {
            // Export is refused while the list is null, which happens after a failed or empty
            // first query, and while the list is empty.
            return LstTodayDeal != null && LstTodayDeal.Count > 0;
        }

        private TORREBEX.WPF.Core.RelayCommand<object> _cmdExportPdf;

        public TORREBEX.WPF.Core.RelayCommand<object> CmdExportPDF
        {
            get
            {
                if (_cmdExportPdf == null)
                    _cmdExportPdf = new TORREBEX.WPF.Core.RelayCommand<object>(ExPortToPDF);

                return _cmdExportPdf;
            }
        }

        /// <summary>
        /// Does nothing unless the parameter is a HistoryDealModel. The fields are passed as text
        /// to WordHelper.OpenWord on a worker task.
        /// </summary>
        private void ExPortToPDF(object a)
        {
            if (a == null)
            {
                return;
            }
            var todaymodel = a as HistoryDealModel;
            if (todaymodel == null)
                return;
            Task.Factory.StartNew(() => {
                string strMsg;
                if (!WordHelper.OpenWord(todaymodel.EntrustProp, todaymodel.ProdCode, todaymodel.ProdName, todaymodel.DealPrice.ToString(),
                todaymodel.DealAmount.ToString(), todaymodel.DealMoney.ToString(), todaymodel.DealTime, todaymodel.DealDate.ToString(),
                     todaymodel.DealNo.ToString(), todaymodel.oppUserName, todaymodel.oppUserId, out strMsg))
                {
                    // On failure the helper's message is shown through the application dispatcher,
                    // because message boxes need the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => HsMessageBox.Show(Application.Current.MainWindow, strMsg, PrivirioConfig.MsgInfo, MessageBoxButton.OK)));
                }
            });
        }

        public override void RefreshCurrent()
        {
            GetData();
        }

        public override void GetMore()
        {
            // isMoreGetting marks a page request in flight, and T2_Callback clears it once the
            // rows are appended.
            isMoreGetting = true;
            // The offset moves on before sending. For example, if the offset is 0 it becomes one
            // page size, which is the start of the second page.
            index += T2Data.OnceQueryAmount;
            Visloading = Visibility.Visible;
            string BS = "";
            if (SelectBS == 0)
            {
                BS = "";
            }
            else
            {
                BS = SelectBS.ToString();
            }
            // If the request cannot be sent, the offset is rolled back and the loading state is
            // cleared, so a later GetMore asks for the same page again.
            if (!T2Func.QueryTodayDeal(T2_Callback, index, BS))
            {
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
            }
        }
        private void T2_Callback(IT2ESBMessage sender, DataTable dt)
        {

            // Applied to the raw table before any row counting.
            T2Helper.ChangeCMDDateTable(T2FuncPara.QueryTodayDeal, dt);

            // An empty page means no more data: paging stops and the spinner is hidden without
            // touching the list.
            if (dt == null || dt.Rows.Count < 1)
            {
                isLast = true;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
                return;
            }
            // A page shorter than OnceQueryAmount is the last one, while a full page leaves more
            // pages possible.
            if (dt.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            
            // isfirst false makes LstDisplay carry on from the current totals, so appended rows
            // add to them instead of replacing them.
            var d = LstDisplay(dt, false);
            //更新到界面显示上
            var lst = LstTodayDeal;
            if (d != null && lst != null)
            {

                // New rows are added to the existing collection on the dispatcher, and only then
                // are the loading flags cleared.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var rt_item in d)
                    {
                        lst.Add(rt_item);
                    }
                    Visloading = Visibility.Collapsed;
                    isMoreGetting = false;
                }));
            }
        }

        protected override void Query(object obj)
        {
            GetData();
        }

        private void GetData()
        {
           
            // Totals are zeroed before the first page, because LstDisplay adds to them only when
            // appending.
            LstSummery[0].DealBalance = 0;
            LstSummery[0].DealAmount = 0;
            Visloading = Visibility.Visible;
            // Resets the paging offset so that a later GetMore starts counting from the first
            // page.
            index = 0;
            string BS = "";
            if (SelectBS == 0)
            {
                BS = "";
            }
            else
            {
                BS = SelectBS.ToString();
            }
            // The first page is always requested at offset 0. If sending fails, the list is
            // cleared to null, which also disables export.
            if (!T2Func.QueryTodayDeal(T2_QueryCallback, 0, BS))
            {
                LstTodayDeal = null;
                Visloading = Visibility.Collapsed;
            }
        }

        private void T2_QueryCallback(IT2ESBMessage sender, DataTable dt)
        {

            T2Helper.ChangeCMDDateTable(T2FuncPara.QueryTodayDeal, dt);
            if (dt == null || dt.Rows.Count < 1)
            {
                // An empty first page sets the list to null, not to an empty collection, and ends
                // paging.
                LstTodayDeal = null;
                isLast = true;
                Visloading = Visibility.Collapsed;
                return;
            }
            if (dt.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            var dataView = dt.DefaultView;
            // Sorts through the DefaultView and copies the result with ToTable, because iterating
            // dt.Rows ignores the view's sort. Appended pages are not sorted this way.
            dataView.Sort = "entrust_time DESC";
            dt = dataView.ToTable();
            LstTodayDeal = LstDisplay(dt);
            Visloading = Visibility.Collapsed;    
        }

        /// <summary>
        /// Builds one TodayDealModel per row and sets LstSummery[0] to the totals. With a null
        /// table it returns an empty collection and leaves the totals unchanged.
        /// </summary>
        private ObservableCollection<TodayDealModel> LstDisplay(DataTable lstRet, bool isfirst = true)
        {
            ObservableCollection<TodayDealModel> lsttoday = new ObservableCollection<TodayDealModel>();
            if (lstRet != null)
            {
                // The column map is built once and reused. Each listed name becomes a key whose
                // value is passed to the FormatterHelper readers.
                if(ouputDic==null)
                {
                    ouputDic = FormatterHelper.GetT2OutParaDic(T2FuncPara.QueryTodayDeal, "DataRecord",
                        new List<string>() { "BankID", "DealNo", "DealTime", "DealPrice", "DealAmount", "DealType",
                        "ProdCode", "ProdName", "DealBalance", "DealBalance", "DealStatus", "entrust_prop", "entrust_way", "MarketID", "TradeAccount", "OppTradeAccount","OppUserName","OppUserId","TargetBalance","IncomeBalance" });
                }

                // This local counter hides the paging field of the same name, so Index numbers
                // rows 1, 2, … within this table only.
                int index = 0;
                int sum;
                decimal sumBalance;
                if(isfirst)
                {
                    sum = 0;
                    sumBalance = 0;

                }
                else
                {
                    sum = LstSummery[0].DealAmount;
                    sumBalance = LstSummery[0].DealBalance;
                }
                foreach (DataRow row in lstRet.Rows)
                {
                    index++;
                    TodayDealModel tmpData = new TodayDealModel();
                    tmpData.Index = index;
                    tmpData.OrderNo = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["DealNo"]);
                    tmpData.DealTime = FormatterHelper.DealTime(FormatterHelper.GetColStringValue(lstRet, row, ouputDic["DealTime"]));
                    tmpData.StockCode = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["ProdCode"]);
                    tmpData.StockName = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["ProdName"]);
                    // Raw price and balance values are divided by 100. For example, a raw 12345
                    // becomes 123.45. IncomeBalance is kept unscaled.
                    tmpData.DealPrice = FormatterHelper.GetColDecimalValue(lstRet, row, ouputDic["DealPrice"]) / 100;
                    tmpData.DealAmount = FormatterHelper.GetColIntValue(lstRet, row, ouputDic["DealAmount"]);
                    tmpData.TargetName = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["ProdName"]);
                    tmpData.DealNo = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["DealNo"]);
                    tmpData.MarketID = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["MarketID"]);
                    tmpData.DealBalance = FormatterHelper.GetColDecimalValue(lstRet, row, ouputDic["DealBalance"]) / 100;
                    tmpData.DealStatus = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["DealStatus"]);
                    tmpData.EntrustProp = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["entrust_prop"]);
                    tmpData.EntrustWay = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["entrust_way"]);
                    tmpData.RowForeground = SpotSellConvert.String2Foreground(tmpData.EntrustWay);
                    tmpData.TradeAccount = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["TradeAccount"]);
                    tmpData.OppUserName = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["OppUserName"]);
                    tmpData.OppUserId = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["OppUserId"]);
                    // BusinessFare reads the same DealBalance column as DealBalance, scaled the
                    // same way.
                    tmpData.BusinessFare = FormatterHelper.GetColDecimalValue(lstRet, row, ouputDic["DealBalance"]) / 100;
                    tmpData.IncomeBalance = FormatterHelper.GetColDecimalValue(lstRet, row, ouputDic["IncomeBalance"]);
                    sum += tmpData.DealAmount;
                    sumBalance+= tmpData.DealBalance;
                    tmpData.TargetAccount = FormatterHelper.GetColStringValue(lstRet, row, ouputDic["BankID"]);
                    lsttoday.Add(tmpData);
                }
                // Rounds the total to two decimals by formatting and parsing it back in the
                // current culture. For example, 1234.567 gives "1,234.57" and then 1234.57.
                LstSummery[0].DealBalance = decimal.Parse(sumBalance.ToString("N2"));
                LstSummery[0].DealAmount = sum;
            }
            return lsttoday;
        }

        /// <summary>
        /// 统计头部的对象
        /// </summary>
        public ObservableCollection<Privirio.SpotSale.Pickup.Model.TodayDealSumModel> LstSummery
        {
            // Always holds exactly one entry, created with zero totals on first access. GetData
            // and LstDisplay rely on reading and writing index 0.
            get
            {
                if(_lstsummery==null)
                {
                    _lstsummery = new ObservableCollection<Privirio.SpotSale.Pickup.Model.TodayDealSumModel>();
                    _lstsummery.Add(new Privirio.SpotSale.Pickup.Model.TodayDealSumModel { DealBalance = 0, DealAmount = 0 });
                }

                return _lstsummery;
            }
        }
        private ObservableCollection<TodayDealModel> _lstTodayDeal;

        /// <summary>
        /// Raises the change notification only when a different collection is assigned. Rows
        /// appended by T2_Callback notify through the collection itself.
        /// </summary>
        public ObservableCollection<TodayDealModel> LstTodayDeal
        {
            get { return _lstTodayDeal; }
            set
            {
                if (_lstTodayDeal != value)
                {
                    _lstTodayDeal = value;
                    OnPropertyChanged("LstTodayDeal");
                }
            }
        }

        //页面打印dataGrid的可见性,数据加载前关闭
        private Visibility _visDeal = Visibility.Collapsed;

        public Visibility VisDeal
        {
            get { return _visDeal; }
            set
            {
                if (_visDeal != value)
                {
                    _visDeal = value;
                    OnPropertyChanged("VisDeal");
                }
            }
        }

        #region 字段

        private ObservableCollection<Privirio.SpotSale.Pickup.Model.TodayDealSumModel> _lstsummery;
        /// <summary>
        /// Column lookup built lazily by LstDisplay on its first non-null table and kept for the
        /// lifetime of the shared instance.
        /// </summary>
        private Dictionary<string, string> ouputDic;

        #endregion
    }
}
