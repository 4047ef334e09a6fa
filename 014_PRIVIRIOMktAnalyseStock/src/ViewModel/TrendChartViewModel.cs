/*
 * Drives an intraday trend chart for one stock at a time, over one to nine trading days, and
 * manages the button and context menu that add the stock to or remove it from the optional-stock
 * list. The constructor loads localized texts, builds the label dictionaries and menu handlers,
 * and picks a default stock. RefreshCurrentStock and GetTrendDataByTrendTypeChange pick a request
 * method from CurTrendType. Each request method runs background tasks that read a day's rows from
 * LocalMemoryDB when stored, or ask the quote service through GetTrendData or Get5TrendData, then
 * joins the results in a continuation. Some paths save history rows and pass the result through
 * GetTrendOneDay to DrawTrendLine, which publishes it through Notify and initialComplete. The rest
 * of the class styles StockChartX panels, maps period labels to MulteType, and exports data on
 * tasks guarded by shared busy flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;

using Alnonex.Framework;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Common.Context;
using COM.Interface;

using ModulusFE;
using ModulusFE.Controls;

using PRIVIRIO.Mkt.AnalyseStock.Model;
using System.Windows.Controls;
using COM.Model;
using DB.Database;
using COM.QuotationDataBase;
using System.Threading.Tasks;
using PRIVIRIO.Controls.BaseClass;
using MulteType = COM.Model.MulteType;
using H5Common = Alnonex.Framework.H5Common;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分时走势的业务类
    /// </summary>
    public partial class TrendChartViewModel : KLineBase
    {
        #region 成员变量
        //添加软件初始化完成的委托
        public delegate void InitialComplete(int flag);
        /// <summary>
        /// Raised only by DrawTrendLine, with 1 when the published list has at least one point and
        /// 0 when it is empty; a null list raises nothing.
        /// </summary>
        public event InitialComplete initialComplete;
        //股票分时信息
        private List<TrendInfo> _trendInfo = null;
        //周期类型
        private ObservableCollection<PeriodModel> _oblistPeriod;
        //交易时间段List
        private List<H5Common.TradeSection> _tradeSectList;
        //周期类型Dictionary
        public Dictionary<string, string> PeriodTypeDic = new Dictionary<string, string>();
        //混合周期下拉List
        private Dictionary<string, string> MulteTypeDic = new Dictionary<string, string>();
        //Excel横列头
        private Dictionary<string, string> ExcelColTitleDic = new Dictionary<string, string>();
        //分笔导出列头
        private Dictionary<string, string> ExcelFenbiColTitleDic = new Dictionary<string, string>();
        /// <summary>
        /// Localized texts filled by InitContextMenu; str_AddOptional and str_DeleteOptional are
        /// the two values OptionalBtContent switches between, so they must be loaded before any
        /// code sets the button text.
        /// </summary>
        private String str_Optional;
        private String str_AddOptional;
        private String str_DeleteOptional;

        private String str_menuAddOptn;
        private String str_menuDeleteOptn;
        //当前周期类型
        public MulteType CurMulteType = MulteType.sz1;
        //当前分时类型
        public TrendType CurTrendType = TrendType.OneDay;

        //自选股票列表
        public ObservableCollection<Stock> OptionalStocks { get; set; }

        //分时显示的股票
        public Stock CurrentStock { get; set; }

        //分时数据接口
        public List<TrendInfo> StockTrendInfo
        {
            // copy() reads this same backing field directly to patch the last point, so whatever
            // list is assigned here also steers how a single incoming trend point is handled.
            get { return _trendInfo; }
            set { _trendInfo = value; }
        }

        //自选按钮的显示内容
        public string OptionalBtContent { get; set; }

        //当前股票名称
        public string CurStockName { get; set; }

        //混合周期下拉界面的Header
        public string MIHeader { get; set; }

        //周期类型列表
        public ObservableCollection<PeriodModel> OblistPeriod
        {
            get
            {
                return this._oblistPeriod;
            }
            set
            {
                this._oblistPeriod = value;
            }
        }

        //分时类型
        public ObservableCollection<string> TrendTypes { get; set; }

        public List<H5Common.TradeSection> TradeSectList
        {
            get
            {
                return this._tradeSectList;
            }
            set
            {
                this._tradeSectList = value;
            }
        }

        /// <summary>
        /// Filled by the constructor with the keys of MulteTypeDic in insertion order, so the view
        /// lists the three mixed-period labels in the order they were added.
        /// </summary>
        public ObservableCollection<string> StrMulteTypeList { get; set; }

        #endregion

        /// <summary>
        /// Must run before the constructor sets OptionalBtContent, otherwise the add and delete
        /// texts are still null when the button text is chosen.
        /// </summary>
        private void InitContextMenu()
        {           
            //修改上下文菜单
            str_Optional = System.Windows.Application.Current.FindResource("Str_Optional").ToString();
            
            this.str_AddOptional =FindResource("Str_AddOptional").ToString() as String;
            this.str_DeleteOptional = FindResource("Str_DeleteOptional").ToString() as String;
            str_menuAddOptn = FindResource("Str_MenuAddOptional").ToString() as String;
            str_menuDeleteOptn = FindResource("Str_MenuDeleteOptional").ToString() as String;
        }

        #region 构造函数
        #region TrendViewModel
        /// <summary>
        /// Steps run in a fixed order: config, localized texts, export headers, menu wiring, list
        /// contents, default stock, and last the button text, which depends on both the texts and
        /// CurrentStock.
        /// </summary>
        public TrendChartViewModel()
        {
            // When the local store holds any row for that code, the first row gets its time set
            // ten years back and is inserted again; with no stored rows nothing is written.
            var localDb = new LocalMemoryDB();
            List<TrendInfo> localData = localDb.GetShareAllTrendInfos("sz000001");
            TrendInfo firstTi = localData.FirstOrDefault();
            if (firstTi != null)
            {
                firstTi.time = DateTime.Now.AddYears(-10);
                localDb.Insert(firstTi);
            }
            SetConfigParam();

            InitContextMenu();
            // Adds three header pairs keyed by the texts of excelTitle0 to excelTitle2;
            // Dictionary.Add throws ArgumentException if two of those texts are equal.
            for (int i = 0; i < 3; i++)
            {
                this.ExcelColTitleDic.Add(FindResource("excelTitle" + i).ToString(), FindResource("excelTitleW" + i).ToString());
            }
            // With "as String" a non-string resource gives null, and a null key makes Add throw
            // ArgumentNullException; the tick export reads its headers from the fenbiTitleW
            // resources, not from this dictionary.
            for (int i = 0; i < 2; i++)
            {
                this.ExcelFenbiColTitleDic.Add(FindResource("fenbiTitle" + i) as String, FindResource("excelfbTitleW" + i) as String);
            }


            //追加自选股事件
            WisdomChart.ConfirmedOptionalBT += ChangeOptionalContentEvent;
            //获得上下文菜单
            ContextMenu cm = FindResource("collectcxtMenu") as ContextMenu;
            // The handlers read CurrentStock when clicked, not now, so they act on whatever stock
            // is current at that moment and do nothing while it is null; the casts need the first
            // two menu items to be MenuItem objects.
            if (cm != null)
            {
                ((MenuItem)cm.Items[0]).Click += new RoutedEventHandler(
                    delegate { if (CurrentStock != null)WisdomChart.CollectOptional(CurrentStock.Code); }
                    );
                ((MenuItem)cm.Items[1]).Click += new RoutedEventHandler(
                    delegate { if (CurrentStock != null)WisdomChart.UnCollectOptional(CurrentStock.Code); }
                    );
            }

            // Starts empty; nothing in this class adds period entries to it.
            OblistPeriod = new ObservableCollection<PeriodModel>();
            // The order matters: SetCurTrendType turns a label's index plus one into a TrendType,
            // so "3日" at index 2 becomes ThreeDay (3).
            TrendTypes = new ObservableCollection<string>() { "1日", "2日", "3日", "4日", "5日", "6日", "7日", "8日", "9日" };
            // The displayed name comes from a stock built by XmlOperateTools from sz1, before
            // CurrentStock itself is set below.
            this.RefreshStockName(XmlOperateTools.CreateStock(sz1));

            // Maps each period label to a type code string; Add throws on a duplicate key, so the
            // base-class labels used here must all be different texts.
            PeriodTypeDic.Add(str_FiveMinute, "6");
            PeriodTypeDic.Add(str_OneHour, "2");
            PeriodTypeDic.Add(str_Month, "4");
            PeriodTypeDic.Add(str_Day, "0");
            PeriodTypeDic.Add(str_Min, "6");
            PeriodTypeDic.Add(str_Minute15, "5");
            PeriodTypeDic.Add(str_Minute30, "3");
            PeriodTypeDic.Add(str_Minute1, "7");
            PeriodTypeDic.Add(str_Minute5, "6");
            PeriodTypeDic.Add(str_TwoHour, "1");
            PeriodTypeDic.Add(str_Week, "3");
            PeriodTypeDic.Add(str_LargeTime, "9");

            // Each mixed-period label maps to the integer value of a MulteType member, stored as a
            // string.
            MulteTypeDic.Add(str_DayMixTFM, ((int)MulteType.sz1).ToString());
            MulteTypeDic.Add(str_DayMixOneHour, ((int)MulteType.sz2).ToString());
            MulteTypeDic.Add(str_WeekMixTFM, ((int)MulteType.sz3).ToString());

            this.StrMulteTypeList = new ObservableCollection<string>();
            foreach (var item in MulteTypeDic)
            {
                this.StrMulteTypeList.Add(item.Key);
            }

            // 默认分时图
            CurMulteType = MulteType.DefaultByTimeShare;

            // Takes the collection that SystemCache.OptionalStocks returns, so the view binds to
            // the cached optional list rather than to a copy built here.
            OptionalStocks = SystemCache.OptionalStocks;
            // Falls back to the sz1 stock when nothing has set CurrentStock yet, so the membership
            // test below always has a stock to check.
            if (this.CurrentStock == null)
            {
                this.CurrentStock = XmlOperateTools.CreateStock(sz1);
            }
            // Membership uses the collection's Contains, so it depends on how Stock compares for
            // equality; a stock already in the list shows the delete text, any other stock the add
            // text.
            if (SystemCache.OptionalStocks.Contains(this.CurrentStock))
            {
                this.OptionalBtContent = str_DeleteOptional;
            }
            else
            {
                this.OptionalBtContent = str_AddOptional;
            }
        }
        #endregion

        #endregion

        #region 事件
        /// <summary>
        /// Subscribed in the constructor to WisdomChart.ConfirmedOptionalBT; it sets the button
        /// text from the cached list after a collect or uncollect is confirmed, and does nothing
        /// while no stock is current.
        /// </summary>
        public void ChangeOptionalContentEvent(object sender, EventArgs e)
        {
            //判断本股票是否为自选股
            if (this.CurrentStock == null)
                return;
            if (SystemCache.OptionalStocks.Contains(this.CurrentStock))
            {
                this.OptionalBtContent = str_DeleteOptional;
            }
            else
            {
                this.OptionalBtContent = str_AddOptional;
            }
        }
        #endregion
        /// <summary>
        /// Notify raises the change for CurStockName so bound views show the new name; a null stock
        /// throws NullReferenceException when Name is read.
        /// </summary>
        public void RefreshStockName(Stock stock)
        {
            this.CurStockName = stock.Name;
            Notify("CurStockName");
        }

        /// <summary>
        /// The day every request is built for; each use converts it with ToWinFormatCrossZero
        /// before sending it.
        /// </summary>
        public DateTime MarketDate { get; set; }

        /// <summary>
        /// 重新刷新当前的股票 
        /// </summary>
        /// <param name="curstock"></param>
        public void RefreshCurrentStock(Stock curstock)
        {
            // OneDay and FiveDay pass their results on to GetTrendOneDay, which draws them. For
            // the other types day is the enum value minus one: SixDay gives 5, which requests four
            // days through RequestTrendFiveAndFive; SevenDay to NineDay give 6 to 8, which call
            // RequestTrendFiveAndOne with start offsets 0, 1 and 2; TwoDay to FourDay give 1 to 3
            // and fall to RequestTrendFive with that many recent days skipped.
            if (this.CurTrendType == TrendType.OneDay)
            {
                var localDb = new LocalMemoryDB();
                List<TrendInfo> localData = localDb.GetMarketAllTrendInfos(curstock);

                //获取最新的分时信息
                this.RequestTrendOneAndOne(curstock, _spotData, MarketDate.ToWinFormatCrossZero(), (uint)1, MarketDate.ToWinFormatCrossZero(), (uint)235, (uint)localData.Count, 1437, (resultData) =>
                {
                    this.GetTrendOneDay(localData, curstock, resultData);
                });
            }
            else if (this.CurTrendType == TrendType.FiveDay)
            {
                this.RequestTrendFiveAndFive(curstock, _spotData, MarketDate.ToWinFormatCrossZero(), 5, 1437, 1439, (resultData) =>
                {
                    this.GetTrendOneDay(this.StockTrendInfo, curstock, resultData);
                });
            }
            else
            {
                //分时走势 
                var localDb = new LocalMemoryDB();
                List<TrendInfo> localData = localDb.GetMarketAllTrendInfos(curstock);
                // Worked example: CurTrendType EightDay has value 8, so day is 7 and the case 7
                // branch calls RequestTrendFiveAndOne with start offset 1.
                int day = (int)(this.CurTrendType) - 1;
                switch (day)
                {
                    case 5:
                        RequestTrendFiveAndFive(curstock, _spotData, MarketDate.ToWinFormatCrossZero(), day - 1, 1437, 1439, (resultData) =>
                         {
                         }); break;
                    case 6: RequestTrendFiveAndOne(curstock, _spotData, MarketDate.ToWinFormatCrossZero(), 0, 1437, 1442, (resultData) =>
                    {
                    }); break;
                    case 7: RequestTrendFiveAndOne(curstock, _spotData, MarketDate.ToWinFormatCrossZero(), 1, 1437, 1439, (resultData) =>
                    {
                    }); break;
                    case 8: RequestTrendFiveAndOne(curstock, _spotData, MarketDate.ToWinFormatCrossZero(), 2, 1437, 1439, (resultData) =>
                    {
                    }); break;
                    default: RequestTrendFive(curstock, _spotData, day, (resultData) =>
                    {
                    }); break;
                }
            }
        }
        /// <summary>
        /// These static brushes are built once, when the type is first used; the resource lookups
        /// need Application.Current, and a missing key makes the indexer return null, which then
        /// casts to a null brush.
        /// </summary>
        private static readonly Brush ChartPanelBackground = (Brush)Application.Current.Resources["TrendStroke"];
        private static readonly Brush InfoPanelBackground = new SolidColorBrush(Color.FromRgb(0x11, 0x11, 0x11));
        private static readonly Brush ScrollerTrackButtonsBackground = new SolidColorBrush(Color.FromArgb(120, 58, 62, 69));
        private static readonly Brush TrendStroke = (Brush)Application.Current.Resources["TrendStroke"];
        private static readonly Brush ThumbBackground = new SolidColorBrush(Color.FromArgb(80, 0xac, 0xa6, 0xa6));
        private static readonly Brush infoPanelBackgroundBrush = new SolidColorBrush(Color.FromRgb(33, 33, 33));
        /// <summary>
        /// The trailing label marks the crosshair brushes declared on the following lines.
        /// </summary>
        private static readonly Brush infoPanelBorderBrush = new SolidColorBrush(Color.FromRgb(170, 162, 162));          //十字线
        private static readonly Brush CrosssHairStrokeBrush = new SolidColorBrush(Color.FromRgb(98, 98, 98));
        private static readonly Brush CrosssHairBackgroudBrush = new SolidColorBrush(Color.FromArgb(255, 23, 43, 85));
        private static readonly Brush CrosssHairBoderBrush = new SolidColorBrush(Color.FromRgb(46, 66, 109));

        private static readonly Brush TitleBarBackground = (Brush)Application.Current.Resources["TrendStroke"];
        private static readonly Brush TitleBarBorderBrush = new SolidColorBrush(Color.FromRgb(39, 44, 50));


        /// <summary>
        /// copy() sets this to the stock it last converted; SyncExportTimeLine then fills it in, or
        /// creates a new Stock when it is still null.
        /// </summary>
        Stock preStock;
        DateTime _marketDdate;
        /// <summary>
        /// Each Sync export method sets all three flags and returns at once while isExportBusy is
        /// true; DealVisibility clears isExportBusy and isTimeLineBusy after an export finishes.
        /// </summary>
        bool isExportBusy = false;
        bool isTimeLineBusy = false;
        bool isFenbiBusy = false;


        #region 画分时图趋势线
        /// <summary>
        /// Runs in the request continuation, which is scheduled with ContinueWhenAll's default
        /// scheduler, so DrawTrendLine and Notify are called from that task's thread rather than
        /// the UI thread.
        /// </summary>
        private void GetTrendOneDay(List<TrendInfo> localData, Stock curstock, List<TrendInfo> trendInfoList)
        {
            localData = trendInfoList; // 不合并localData

            DrawTrendLine(localData);
        }
        /// <summary>
        /// GroupBy keeps the first row for each date in list order, so when the list holds rows
        /// dated 9:31, 9:30 and 9:31 in that order, the first 9:31 row wins and the result is 9:30
        /// then 9:31.
        /// </summary>
        private void DrawTrendLine(List<TrendInfo> stockTrendInfo)
        {
            if (stockTrendInfo == null)
            {
                return;
            }
            // one point a minute, in time order; the view draws it when told
            StockTrendInfo = stockTrendInfo.GroupBy(t => t.date).Select(g => g.First()).OrderBy(t => t.date).ToList();
            // Notify runs before the event, so bindings already see the new list when
            // initialComplete handlers run.
            Notify("StockTrendInfo");
            initialComplete?.Invoke(StockTrendInfo.Count > 0 ? 1 : 0);
        }
        #endregion

        #region 请求 HQService 数据
        /// <summary>
        /// Forces the one-day mode, then fetches the same date at offsets 1 and 235. Union removes
        /// duplicates using TrendInfo's own equality, and the merged list is sorted by date, so
        /// with 3 fetched and 2 stored rows that are all distinct the callback gets 5 rows in time
        /// order. Rows are saved, and the callback runs, only when a callback is given.
        /// </summary>
        public void GetTrendSomeDay(Stock stock, H5Common.SpotData spotdata, uint date, uint crc, uint min_time, Action<List<TrendInfo>> callback)
        {
            this.CurTrendType = TrendType.OneDay;
            RequestTrendOneAndOne(stock, spotdata, date, (uint)1, date, (uint)235, crc, min_time, (resultData) =>
            {
                List<TrendInfo> localData = new LocalMemoryDB().GetShareAllTrendInfos(stock.Code);
                var data = resultData;
                if (localData.Count > 0)
                {
                    data = data.Union(localData).OrderBy(x => x.date).ToList();
                }

                if (callback != null)
                {
                    SaveToDataBase(data);
                    callback(data);
                }
            });
        }

        /// <summary>
        /// Slot i asks for the related date at position days-1-i in a newest-first list of related
        /// dates on or before date, so with days 5 slot 0 gets the fifth most recent day and slot 4
        /// the most recent. Each slot reads stored rows for that day and falls back to the quote
        /// service only when none are found. FirstOrDefault().day needs at least days related dates
        /// on or before date.
        /// </summary>
        private void RequestTrendFiveAndFive(Stock stock, H5Common.SpotData spotdata, uint date, int days, uint crc, uint min_time, Action<List<TrendInfo>> callback)
        {
            Task<List<TrendInfo>>[] tasks = new Task<List<TrendInfo>>[5];
            uint offset = 1;
            var relatedDates = stock.Relateddates.Where(m => m.day <= date).OrderByDescending(m => m.day);
            for (int i = 0; i < days; i++)
            {
                // Copied per iteration so each task lambda captures its own index instead of the
                // shared loop variable.
                int idx = i;
                tasks[i] = Task.Factory.StartNew(() =>
                {
                    List<TrendInfo> localData = new LocalMemoryDB().GetAllTrendInfos(stock.Code, relatedDates.Skip(days - 1 - idx).FirstOrDefault().day.FromWinFormatDate().ConvertToMysqlDb());
                    return localData.Count > 0
                        ? localData
                        : this.GetTrendData(spotdata, relatedDates.Skip(days - 1 - idx).Take(1).FirstOrDefault().day, offset, crc, 1437);
                });
            }
            offset++;
            // Slot 4 is always replaced by a service request for the most recent related date, and
            // Wait makes sure the array slot is assigned before ContinueWhenAll reads the array;
            // days must be 4 or 5 so that slots 0 to 3 are all filled by the loop.
            Task.Factory.StartNew(() => tasks[4] = Task.Factory.StartNew(() => this.GetTrendData(spotdata, relatedDates.Skip(0).FirstOrDefault().day, (uint)offset, crc, (uint)1))
               ).Wait();

            // Results are appended in slot order, oldest day first, skipping slots whose result is
            // null; unlike the other request methods this one does not call SaveToDataBase.
            Task.Factory.ContinueWhenAll(tasks, (completedTasks) =>
            {
                List<TrendInfo> result = new List<TrendInfo>();
                foreach (Task<List<TrendInfo>> t in completedTasks)
                {
                    if (t.Result != null)
                        result.AddRange(t.Result);
                }

                if (callback != null)
                {
                    callback(result);
                }
                offset++;
            });
        }
        /// <summary>
        /// Slots are filled while offset stays below 5, and offset becomes twice the slot count
        /// after each slot: a start of 1 gives offsets 1, 2 and 4, a start of 0 gives 0, 2 and 4,
        /// and a start of 2 gives 2, 2 and 4, so three slots are filled and slots 3 and 4 stay
        /// null. A non-zero MarketIndex stops after the first slot.
        /// </summary>
        private void RequestTrendFiveAndOne(Stock stock, H5Common.SpotData spotdata, uint date, uint offset, uint crc, uint min_time, Action<List<TrendInfo>> callback)
        {
            Task<List<TrendInfo>>[] tasks = new Task<List<TrendInfo>>[5];
            uint i = 0;
            while (offset < 5)
            {
                // Only market index 0 with a related date at position offset, on or before date,
                // reads a specific day; any other case asks the service with date 0 and offset 5.
                if (spotdata.MarketIndex == 0 && (stock.Relateddates.Where(m => m.day <= date).OrderByDescending(m => m.day).Skip((int)offset).Take(1).FirstOrDefault() != null))
                {
                    // Declared inside the loop, so each task captures the date chosen for its own
                    // slot.
                    var relatedDate = stock.Relateddates.Where(m => m.day <= date).OrderByDescending(m => m.day).Skip((int)offset).Take(1).FirstOrDefault().day;
                    
                    tasks[i] = Task<List<TrendInfo>>.Factory.StartNew(() =>
                    {
                        var localData = new LocalMemoryDB();
                        // A day counts as stored when any stored row for the code has the same
                        // short date string as the related date converted with ToCenShortDate; if
                        // not, the multi-day splice request is used instead.
                        var local = localData.GetShareAllTrendInfos(stock.Code).Any(m => m.date.ToShortDateString() == relatedDate.FromWinFormatDate().ToCenShortDate());
                        var data = local ?
                            localData.GetAllTrendInfos(stock.Code, relatedDate.FromWinFormatDate().ConvertToMysqlDb()) : this.Get5TrendData(spotdata);
                        return data;

                    });
                }
                else tasks[i] = Task.Factory.StartNew(() => this.GetTrendData(spotdata, 0, (uint)5, crc, (uint)1));

                if (spotdata.MarketIndex != 0)
                    break;
                i++;
                offset = i * 2;
            }
            // Empty slots are filtered out because ContinueWhenAll rejects an array that contains
            // null tasks.
            Task.Factory.ContinueWhenAll(tasks.Where(t => t != null).ToArray(), (completedTasks) =>
            {
                List<TrendInfo> result = new List<TrendInfo>();
                foreach (Task<List<TrendInfo>> task in completedTasks)
                {
                    if (task.Result != null)
                        result.AddRange(task.Result);
                }
                if (callback != null)
                {
                    SaveToDataBase(result);
                    callback(result);
                }
            });
        }

        /// <summary>
        /// 五日分时
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="spotdata"></param>
        /// <param name="days"></param>
        /// <param name="callback"></param>
        private void RequestTrendFive(Stock stock, H5Common.SpotData spotdata, int days, Action<List<TrendInfo>> callback)
        {
            Task<List<TrendInfo>>[] tasks = new Task<List<TrendInfo>>[1];

            var relatedDates = stock.Relateddates.OrderByDescending(m => m.day);
            tasks[0] = Task<List<TrendInfo>>.Factory.StartNew(() =>
            {
                List<TrendInfo> stockTrendInfo = new List<TrendInfo>();
                // Returns null when nothing is left after skipping, for example 3 related dates
                // with days 3; the continuation then skips the null result.
                if (days >= relatedDates.Count())
                {
                    return null;
                }
                LocalMemoryDB localData = new LocalMemoryDB();
                List<uint> fomartDates = relatedDates.Skip(days).Select(m => m.day.FromWinFormatDate().ConvertToMysqlDb()).ToList();

                int index = 0;
                // For the date at position index, offset 1 + index goes to the service, so with
                // days 1 the second newest date is sent with offset 1 and the third newest with
                // offset 2.
                fomartDates.ForEach(m =>
                {
                    List<TrendInfo> local = localData.GetAllTrendInfos(stock.Code, m);

                    if (local.Count == 0)
                    {
                        //HqService
                        stockTrendInfo.AddRange(this.GetTrendData(spotdata, relatedDates.Skip(days + index).FirstOrDefault().day, (uint)(1 + index), (uint)0, (uint)1) ?? new List<TrendInfo>());
                    }
                    else
                    {
                        stockTrendInfo.AddRange(this.Query(m, stock.Code));
                    }
                    ++index;
                });
                return stockTrendInfo;
            });

            Task.Factory.ContinueWhenAll(tasks, (completedTasks) =>
            {
                List<TrendInfo> result = new List<TrendInfo>();
                foreach (Task<List<TrendInfo>> t in completedTasks)
                {
                    if (t.Result != null)
                    {
                        result.AddRange(t.Result);
                    }
                }
                // Here history rows are saved even when no callback is given, unlike the other
                // request methods.
                SaveToDataBase(result);
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// 多天 
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="spotdata"></param>
        /// <param name="firstDate"></param>
        /// <param name="firstOffset"></param>
        /// <param name="secondDate"></param>
        /// <param name="secondOffset"></param>
        /// <param name="crc"></param>
        /// <param name="min_time"></param>
        private void RequestTrendOneAndOne(Stock stock,
            H5Common.SpotData spotdata,
            uint firstDate, uint firstOffset,
            uint secondDate, uint secondOffset,
            uint crc,
            uint min_time,
            Action<List<TrendInfo>> callback)
        {
            // Runs two tasks, one for each date and offset pair, each reading stored rows when the
            // store has that date and otherwise asking the service. The second task uses spot2, a
            // new SpotData that copies only MarketIndex, Code and HaveQuotation from spotdata.
            Task<List<TrendInfo>>[] tasks = new Task<List<TrendInfo>>[2];

            H5Common.SpotData spot2 = new H5Common.SpotData();
            spot2.MarketIndex = spotdata.MarketIndex;
            spot2.Code = spotdata.Code;
            spot2.HaveQuotation = spotdata.HaveQuotation;

            tasks[0] = Task.Factory.StartNew(() =>
            {
                List<TrendInfo> localdata = new LocalMemoryDB().GetShareAllTrendInfos(spotdata.Code);

                bool local = localdata.Any(m => m.date.ToShortDateString() == firstDate.FromWinFormatDate().ToCenShortDate());


                List<TrendInfo> firstData;
                //先读取本地数据，如果没有，再读取网络数据
                if (local)
                {
                    firstData = new LocalMemoryDB().GetAllTrendInfos(stock.Code, firstDate.FromWinFormatDate().ConvertToMysqlDb());
                }
                else
                {
                    firstData = this.GetTrendData(spotdata, firstDate, firstOffset, crc, min_time);
                }

                return firstData;
            });

            tasks[1] = Task.Factory.StartNew(() =>
            {
                List<TrendInfo> localdata = new LocalMemoryDB().GetShareAllTrendInfos(spot2.Code);

                bool local = localdata.Any(m => m.date.ToShortDateString() == secondDate.FromWinFormatDate().ToCenShortDate());

                List<TrendInfo> secondData;
                if (local)
                {
                    secondData = new LocalMemoryDB().GetAllTrendInfos(stock.Code, secondDate.FromWinFormatDate().ConvertToMysqlDb());
                }
                else
                {
                    secondData = this.GetTrendData(spot2, secondDate, secondOffset, crc, min_time);
                }

                return secondData;
            });
            // Filled only inside the continuation, first task first, so the callback gets the
            // first pair's rows and then the second pair's.
            List<TrendInfo> result = new List<TrendInfo>();


            Task.Factory.ContinueWhenAll(tasks, (completedTasks) =>
            {
                foreach (Task<List<TrendInfo>> task in completedTasks)
                {
                    if (task.Result != null)
                        result.AddRange(task.Result);
                }
                if (callback != null)
                {
                    SaveToDataBase(result);
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Only rows whose TrendType is exactly "HistoryTrend" are inserted; all other rows are
        /// skipped, and a null list throws when the loop starts.
        /// </summary>
        private void SaveToDataBase(List<TrendInfo> trendInfoList)
        {
            //对历史记录进行插入
            foreach (var ti in trendInfoList)
            {
                var localDb = new LocalMemoryDB();
                if (ti.TrendType == "HistoryTrend")
                {
                    localDb.Insert(ti);
                }
            }
        }

        /// <summary>
        /// 请求单天的数据
        /// </summary>
        /// <param name="spotdata">股票行情</param>
        /// <param name="date">日期</param>
        /// <param name="offset">单天的偏移</param>
        /// <param name="crc">交易额</param>
        /// <param name="min_time">时间</param>
        /// <returns></returns>
        private List<TrendInfo> GetTrendData(H5Common.SpotData spotdata, uint date, uint offset, uint crc, uint min_time)
        {
            // The response is used as soon as Await returns, so this runs on the calling task's
            // thread. It returns null when no response context has the merge response type, and
            // otherwise converts TrendList through copy using CurrentStock.
            Request request = new Request();
            var context = new GetShareTrendMergeRequestContext(spotdata.MarketIndex, spotdata.Code, date, offset, crc, min_time);
            request.Context = request.WithNextContext(context);
            var response = request.Await();

            GetShareTrendMergeResponseContext responseContext = response.Context
                       .FirstOrDefault(m => GetShareTrendMergeResponseContext.Type.Equals((m as ResponseContext).Type))
                       as GetShareTrendMergeResponseContext;
            return responseContext == null ? null : this.copy(responseContext.TrendList, CurrentStock);
        }

        /// <summary>
        /// 读取5日分时的数据
        /// </summary>
        /// <param name="spotdata"></param>
        /// <returns></returns>
        private List<TrendInfo> Get5TrendData(H5Common.SpotData spotdata)
        {
            // Uses the splice request, which sends only the market index and code; a missing
            // response, a null list or an empty list all give null, so callers must handle null.
            Request request = new Request();
            var context = new GetShareSpliceTrendMergeRequestContext(spotdata.MarketIndex, spotdata.Code);
            request.Context = request.WithNextContext(context);
            var response = request.Await();

            GetShareSpliceTrendMergeResponseContext responseContext = response.Context
                                                                        .FirstOrDefault(m => GetShareSpliceTrendMergeResponseContext.Type.Equals((m as ResponseContext).Type))
                                                                        as GetShareSpliceTrendMergeResponseContext;
            return (responseContext == null
                || responseContext.TrendList == null
                || responseContext.TrendList.Count == 0) ? null : copy(responseContext.TrendList, CurrentStock);
        }

        #endregion

        #region 根据分时图的类型获取数据
        /// <summary>
        /// spotdata is built here with MarketIndex 0, so RequestTrendFiveAndOne always takes its
        /// per-day branch. Each enum value has its own request, and only OneDay passes its result
        /// on to GetTrendOneDay. NineDay calls RequestTrendFive with 8 recent days skipped, and an
        /// unnamed value requests nothing.
        /// </summary>
        public void GetTrendDataByTrendTypeChange(Stock curstock)
        {
            var localDb = new LocalMemoryDB();

            List<TrendInfo> localData = localDb.GetMarketAllTrendInfos(curstock);

            H5Common.SpotData spotdata = new SpotData();
            spotdata.MarketIndex = 0;
            spotdata.Code = curstock.Code;
            switch (this.CurTrendType)
            {
                case TrendType.OneDay:
                    this.RequestTrendOneAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), (uint)1, this.MarketDate.ToWinFormatCrossZero(), (uint)235, (uint)localData.Count, 1437, (resultData) =>
                    {
                        this.GetTrendOneDay(localData, curstock, resultData);
                    });
                    break;
                case TrendType.TwoDay:
                    this.RequestTrendOneAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), (uint)1, this.MarketDate.ToWinFormatCrossZero(), 2, 1437, 1439, (resultData) =>
                    {
                    });
                    break;
                case TrendType.ThreeDay:
                    this.RequestTrendFiveAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), 1, 1437, 1439, (resultData) =>
                    {
                    });
                    break;
                case TrendType.FourDay:
                    this.RequestTrendFiveAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), 2, 1437, 1439, (resultData) =>
                    {
                    });
                    break;
                case TrendType.FiveDay:
                    this.RequestTrendFiveAndFive(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), 5, 1437, 1439, (resultData) =>
                    {
                    });
                    break;
                case TrendType.SixDay:
                    this.RequestTrendFiveAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), 0, 1437, 1442, (resultData) =>
                    {
                    });
                    break;
                case TrendType.SevenDay:
                    this.RequestTrendFiveAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), 1, 1437, 1439, (resultData) =>
                    {
                    });
                    break;
                case TrendType.EightDay:
                    this.RequestTrendFiveAndOne(curstock, spotdata, this.MarketDate.ToWinFormatCrossZero(), 2, 1437, 1439, (resultData) =>
                    {
                    });
                    break;
                case TrendType.NineDay:
                    this.RequestTrendFive(curstock, spotdata, 8, (resultData) =>
                    {
                    });
                    break;
                default: break;
            }
        }
        #endregion
        #region 分时类型Dictionary
        public void SetCurTrendType(string typeName)
        {
            // An unknown label has index -1 and gives (TrendType)0, which matches no named member;
            // "5日" at index 4 gives FiveDay (5).
            this.CurTrendType = (TrendType)(this.TrendTypes.IndexOf(typeName) + 1);
        }


        #endregion
        #region 周期类型Dictionary
        //把周期选项卡中文转换成线型切换时使用的类型
        public MulteType ConvertToMulteType(string str_Type)
        {

            // Works in two steps: each label becomes an integer code, then the code is compared
            // with Period.Type values in a fixed order and the first match decides. The case
            // labels must be compile-time constants, an unknown label returns sz1 at once, and a
            // code that matches no check falls through to Minute30.
            int int_Type;
            switch (str_Type)
            {
                case str_Month:
                    int_Type = 4;
                    break;
                case str_Week:
                    int_Type = 3;
                    break;
                case str_Day:
                    int_Type = 0;
                    break;
                case str_Min:
                    int_Type = 6;
                    break;
                case str_Minute30:
                    int_Type = 3;
                    break;
                case str_Hour:
                    int_Type = 6;
                    break;
                case str_TwoHour:
                    int_Type = 2;
                    break;
                case str_OneHour:
                    int_Type = 2;
                    break;
                case str_Minute1:
                    int_Type = 7;
                    break;
                case str_Minute5:
                    int_Type = 6;
                    break;
                case str_Minute15:
                    int_Type = 5;
                    break;
                case str_FiveMinute:
                    int_Type = 6;
                    break;
                case str_LargeTime:
                    int_Type = 9;
                    break;
                case str_DayMixOneHour:
                    int_Type = 2;
                    break;
                case str_WeekMixTFM:
                    int_Type = 3;
                    break;
                case str_DayMixTFM:
                    int_Type = 1;
                    break;
                default: return MulteType.sz1;

            }

            // Several labels share a code, so str_Min, str_Hour, str_Minute5 and str_FiveMinute
            // all map to 6 and return the same MulteType; reordering these checks can change which
            // MulteType a shared code gets.
            int retInt = (int)Period.Type.Minute5;
            if (retInt == int_Type)
            {
                return MulteType.Minute5;
            }

            retInt = (int)Period.Type.Minute15;
            if (retInt == int_Type)
            {
                return MulteType.Minute15;
            }

            retInt = (int)Period.Type.Minute30;
            if (retInt == int_Type)
            {
                return MulteType.Minute30;
            }

            retInt = (int)Period.Type.Hour;
            if (retInt == int_Type)
            {
                return MulteType.Hour;
            }

            retInt = (int)Period.Type.Day;
            if (retInt == int_Type)
            {
                return MulteType.Day;
            }

            retInt = (int)Period.Type.Week;
            if (retInt == int_Type)
            {
                return MulteType.Week;
            }

            retInt = (int)Period.Type.Month;
            if (retInt == int_Type)
            {
                return MulteType.Month;
            }

            retInt = (int)Period.Type.QuarterYear;
            if (retInt == int_Type)
            {
                return MulteType.QuarterYear;
            }

            retInt = (int)Period.Type.HalfYear;
            if (retInt == int_Type)
            {
                return MulteType.HalfYear;
            }

            retInt = (int)Period.Type.Year;
            if (retInt == int_Type)
            {
                return MulteType.Year;
            }

            retInt = (int)Period.Type.Minute10;
            if (retInt == int_Type)
            {
                return MulteType.Minute10;
            }

            retInt = (int)Period.Type.Minute1;
            if (retInt == int_Type)
            {
                return MulteType.Minute1;
            }
            retInt = (int)Period.Type.FiveMinuteWithTrendAxis;
            if (retInt == int_Type)
            {
                return MulteType.FiveMinuteWithTrendAxis;
            }
            retInt = (int)Period.Type.LargeTime;
            if (retInt == int_Type)
            {
                return MulteType.LargeTime;
            }
            //WeekAndMinut30Chart
            retInt = (int)Period.Type.WeekAndMinut30Chart;
            if (retInt == int_Type)
            {
                return MulteType.W30;
            }

            //两小时混合K线
            retInt = (int)Period.Type.HourAndMinut120Chart;
            if (retInt == int_Type)
            {
                return MulteType.W120;
            }

            //分时走势
            retInt = (int)Period.Type.FiveMinuteWithTrendAxis;
            if (retInt == int_Type)
            {
                return MulteType.sz1;

            }

            //混合K线 周线add5min 
            retInt = (int)Period.Type.WeekAndMinut5Chart;
            if (retInt == int_Type)
            {
                return MulteType.W5;
            }

            return MulteType.Minute30;
        }
        #endregion

        /// <summary>
        /// 设置对象的样式
        /// </summary>
        /// <param name="chart">对象</param>
        public void SetStyle(ModulusFE.StockChartX chart)
        {
            foreach (ModulusFE.ChartPanel panel in chart.Panels)
            {
                this.SetStyle(panel);
                foreach (var titleItem in panel.TitleBar.Items)
                {
                    if (titleItem != null
                        && titleItem is IChartSettings)
                    {
                        if (titleItem is CandleStickSeries
                            || titleItem is OhlcSeries
                            || titleItem is HlcSeries)
                        {
                            (titleItem as IChartSettings).Close();
                            panel.TitleBar.Items.Remove(titleItem);

                            LineSeries lineSeries = panel.AddLineSeries(0);
                            SettingTools.Instance().SetLineSeriesValue(lineSeries, (titleItem as IChartSettings).Id);
                            lineSeries.YField = ("close").ToLower();
                            lineSeries.XField = "Date";
                            panel.TitleBar.Items.Add(lineSeries);
                            // Leaves the foreach right after the title bar's item collection has
                            // been changed, so at most one series per panel is replaced.
                            break;
                        }
                    }
                }
            }
            chart.Style.BackgroundBrush = TrendChartViewModel.ChartPanelBackground;
        }
        /// <summary>
        /// 设置Panel的样式
        /// </summary>
        /// <param name="panel">Panel</param>
        public void SetStyle(ModulusFE.ChartPanel panel)
        {

            panel.BackgroundBrush = TrendChartViewModel.ChartPanelBackground;
            panel.ScrollerTrackButtonsBackground = TrendChartViewModel.ScrollerTrackButtonsBackground;
            panel.ThumbBackground = TrendChartViewModel.ThumbBackground;
            panel.InfoPanelItemsOrientation = InfoPanelItemsOrientation.Horizontal;
            panel.CrosshairPopup.Background = TrendChartViewModel.CrosssHairBackgroudBrush;
            panel.CrosshairPopup.BorderBrush = TrendChartViewModel.CrosssHairStrokeBrush;

            panel.YGridStep = 6.0;
            panel.ScrollerHeight = 26;
            panel.YGridType = YGridStepType.Actual;
            panel.DisplayScaleText = false;
            panel.DisplayScaleTriangle = false;
            panel.IsRealTimeDataExpectedPlaceHolderVisible = false;
            panel.ShowTicks = false;
            panel.IsArrowKeysScrollEnabled = true;
            panel.IsTitleBarVisible = false;
            panel.UseKeyboard = true;
            panel.CrosshairLabelHeight = 20;
            panel.CrosshairLabelCornerRadii = new CornerRadius(3, 3, 3, 3);
            panel.CrosshairLabelHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            panel.CrosshairLabelVerticalAlignment = ModulusFE.VerticalAlignment.Top;
            panel.CrosshairLabelOffset = 93;
            panel.IsCrosshairValueDecimalsRespected = true;
            panel.IsCrosshairValueMarginEnabled = true;
            panel.CrosshairLineStyle = CrosshairLineStyleEnum.Dot;
            panel.CrosshairValueDecimalsCount = 3;
            panel.CrosshairValueMargin = new Thickness(2.0, 6.0, 0.0, 6.0);
            panel.CrosshairScaleLabelFontSize = 12;
            panel.ScaleAlignmentType = ScaleAlignmentTypeEnum.Right;
            panel.ScaleWidth = 37;
            panel.ScaleHeight = 20;
            panel.ScaleFontSize = 14.0;
            panel.ScaleTriangleDimension = 6;
            panel.ScaleTriangleOffset = 4;
            // Some properties are set twice and the later value stays: ScaleWidth ends at 50,
            // ScaleFontSize at 12 and CrosshairValueDecimalsCount at 2.
            panel.ScaleWidth = 50;
            panel.ScaleForeground = TrendChartViewModel.TrendStroke;
            panel.ScaleFontSize = 12.0;
            panel.CrosshairValueDecimalsCount = 2;

            panel.ShowCrosshairLabel = true;
            panel.YAxisLabelSpacing = 30;
            panel.TitleBarBorderBrush = TrendChartViewModel.TitleBarBorderBrush;
            panel.TitleBarBackgroundBrush = TrendChartViewModel.TitleBarBackground;
            panel.YAxisFontSize = 12.0;

        }

        /// <summary>
        /// Returns an empty list, never null, when trendList is null or empty. Duplicates are
        /// removed by tradeTime first, then each trend becomes a TrendInfo with close taken from
        /// openPosition and crc from tradeTime.
        /// </summary>
        public List<TrendInfo> copy(List<Trend> trendList, Stock curStock)
        {
            List<TrendInfo> local_list = new List<TrendInfo> { };

            if (trendList != null && trendList.Count > 0)
            {
                trendList = trendList.Distinct(new TrendComparer()).ToList();


                //将trendList转化为图需要的数据flist
                trendList.ForEach(trend =>
                {

                    preStock = curStock;
                    TrendInfo trendInfo = new TrendInfo();
                    int countChange = (int)trend.volume - (int)trend.openPosition;
                    // The difference is clamped at zero: volume 1200 with openPosition 1500 gives
                    // -300, which is stored as 0.
                    trendInfo.amount = (countChange >= 0) ? (uint)countChange : 0;
                    trendInfo.crc = trend.tradeTime;
                    trendInfo.date = trend.tradeDate;
                    trendInfo.open = (SystemCache.DisplayStatus == SystemCache.KLineDisplayStatus.UpClose) ? trend.upOrDown : 0;//闭区间后会有问题
                    trendInfo.close = trend.openPosition;

                    trendInfo.volume = trend.volume;
                    trendInfo.AvgPrice = trend.AvgPrice;
                    local_list.Add(trendInfo);
                });
                // When exactly one point arrives and it is older than the last published point,
                // that last TrendInfo object is changed in place (volume, average and amount set
                // to 0, high and low copied) and appended, so the list the chart already holds
                // changes too.
                if (local_list.Count == 1 && _trendInfo != null && _trendInfo.Count > 0 && Convert.ToDateTime(trendList[0].tradeDate) < _trendInfo.Last().date)
                {
                    TrendInfo replaceItem = _trendInfo.Last();
                    replaceItem.volume = 0;
                    replaceItem.AvgPrice = 0;
                    replaceItem.high = trendList[0].high;
                    replaceItem.low = trendList[0].low;
                    replaceItem.amount = 0;
                    local_list.Add(replaceItem);
                }
            }
            return local_list;
        }
        /// <summary>
        /// Checks membership by code through SystemCache.IfJoinOptional rather than by Stock
        /// equality; a null or empty result means the stock is not collected, and a null
        /// CurrentStock throws.
        /// </summary>
        public void SetOptionalBTContent()
        {

            List<Stock> stocks = SystemCache.IfJoinOptional(this.CurrentStock.Code);
            if (stocks == null || stocks.Count == 0)
            {
                this.OptionalBtContent = str_AddOptional;

            }
            else
            {
                this.OptionalBtContent = str_DeleteOptional;
            }
        }
        /// <summary>
        /// Sets the button text right away after asking WisdomChart to collect or uncollect;
        /// ChangeOptionalContentEvent sets it again from the cache when the confirmation event
        /// fires.
        /// </summary>
        public void ClickOptionalBT()
        {
            if (this.CurrentStock == null)
                return;
            if (SystemCache.OptionalStocks.Contains(this.CurrentStock))
            {
                WisdomChart.UnCollectOptional(this.CurrentStock.Code);
                this.OptionalBtContent = str_AddOptional;
            }
            else
            {
                WisdomChart.CollectOptional(this.CurrentStock.Code);
                this.OptionalBtContent = str_DeleteOptional;
            }
        }

        #region 导出实时
        public void AsyncExprotRealTime2Excel(string path)
        {
            //判断字符串是否为空
            if (String.IsNullOrEmpty(path))
            {
                // An empty or null path starts no task, so no busy flag is set.
                return;
            }
            // The continuation runs on the UI context whether or not the export faulted, so
            // DealVisibility always clears isExportBusy.
            Task.Factory.StartNew(() => SyncExprotRealTime(path)).ContinueWith(
                   t => this.DealVisibility(String.Format("{0}{1}", this.FindResource("Str_SuccessExport"), t.Exception == null ? "" : ":" + t.Exception.Message))
                  , System.Threading.CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Uses every value in IndexList as a float grid, switches CurMulteType to sz1, fills
        /// WisdomChart.CurStock when it is unset, and loads chart data from the file when none is
        /// loaded. The file name is Name_Code_MarketDate_kline built from CurrentStock.
        /// </summary>
        private void SyncExprotRealTime(string path)
        {
            if (isExportBusy)
            {
                return;
            }
            isExportBusy = true;
            isTimeLineBusy = true;
            isFenbiBusy = true;

            List<float> grids = new List<float>();
            foreach (int iv in this.IndexList)
            {
                grids.Add(iv);
            }
            this.CurMulteType = MulteType.sz1;
            if (WisdomChart.CurStock == null)
            {
                WisdomChart.CurStock = this.CurrentStock;
            }
            uint date = CurrentStock.MarketDate;
            if (this.ChartDtList == null)
            {
                this.LoadDataFromDBFile();
            }
            baseView.GetIndexValueBySelectIndex(0, date);

            this.gird = baseView.ConvertIndexGridList(grids);
            this.ConvertToExcelExportData();

            string fileName = this.CurrentStock.Name + "_" + this.CurrentStock.Code + "_" + this.CurrentStock.MarketDate + "_" + "kline";
            baseView.ExportData2FileRealTime(path, fileName, grids.Count);
        }
        #endregion

        #region 导出分时
        /// <summary>
        /// 导出采用异步时必要的记忆文件名
        /// </summary>
        /// <param name="path"></param>
        public void AsyncExportTimeLine(string path)
        {
            //判断字符串是否为空
            if (String.IsNullOrEmpty(path))
            {
                return;
            }
            // TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException
            // when called on a thread without a synchronization context, so this must be called
            // from the UI thread.
            Task.Factory.StartNew(() => SyncExportTimeLine(path)).ContinueWith(
                   t => this.DealVisibility(String.Format("{0}{1}", this.FindResource("Str_SuccessExport"), t.Exception == null ? "" : ":" + t.Exception.Message))
                  , System.Threading.CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// preStock may be the Stock object copy() last received, so the assignments below write
        /// into that object. Only rows whose date converts to CurrentStock.MarketDate are exported,
        /// under the name Name_Code_MarketDate_time.
        /// </summary>
        private void SyncExportTimeLine(string path)
        {
            if (isExportBusy)
            {
                return;
            }
            isExportBusy = true;
            isTimeLineBusy = true;
            isFenbiBusy = true;

            if (this.preStock == null)
            {
                this.preStock = new Stock();
            }
            this.preStock.Preclose = this.Open;
            this.preStock.Code = this.CurrentStock.Code;
            this.preStock.Name = this.CurrentStock.Name;
            // The opening value is scaled by 100 and truncated, so an Open of "10.5" gives 1050.
            preStock.Security_open = (int)(Convert.ToDouble(this.Open) * 100.0);
            int preclose_spotlastprice = 0;
            double d = 0;
            // When neither Open nor Preclose parses as a number, d stays 0 and the exported
            // previous-close value is 0.
            if (!(Double.TryParse(this.Open, out d)))
            {
                Double.TryParse(this.preStock.Preclose, out d);
            }
            preclose_spotlastprice = (int)(d * 100.0);
            _marketDdate = this.CurrentStock.MarketDate.FromWinFormatDate();
            uint date = this.CurrentStock.MarketDate;
            List<TrendInfo> _stockTrendInfo = this.CurTrendInfoList.FindAll(x => x.date.ToWinFormatCrossZero() == date);
            baseView.ExportObject.CalculateTimeLineIndices(_stockTrendInfo);
            this.TimeLineList = baseView.ExportData2FromTimeLine(preStock, preclose_spotlastprice);

            string fileName = this.CurrentStock.Name + "_" + this.CurrentStock.Code + "_" + this.CurrentStock.MarketDate + "_" + "time";
            baseView.ExportData2FileTimeLine(path, fileName);
        }

        /// <summary>
        /// Clears isExportBusy and isTimeLineBusy, which lets the next export of any kind start,
        /// because every Sync method checks only isExportBusy; isFenbiBusy stays as it was.
        /// </summary>
        internal void DealVisibility(string txt)
        {
            this.isExportBusy = false;
            this.isTimeLineBusy = false;
        }
        #endregion

        #region 导出到分笔表格
        public void AsyncExprotFenBi2Excel(string fileName)
        {
            // The file name is passed on unchecked; the continuation runs on the UI context and
            // clears the busy flags whether or not the export threw.
            Task.Factory.StartNew(() => SyncExportFenbi2Excel(fileName)).ContinueWith(
                   t => this.DealVisibility(String.Format("{0}{1}", this.FindResource("Str_SuccessExport"), t.Exception == null ? "" : ":" + t.Exception.Message))
                  , System.Threading.CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Writes a header row from fenbiTitleW0 and fenbiTitleW1, then one row per tick with its
        /// Time and TransPrice; with no ticks the file holds only the header row.
        /// </summary>
        private void SyncExportFenbi2Excel(string fileName)
        {
            if (isExportBusy)
            {
                return;
            }
            isExportBusy = true;
            isTimeLineBusy = true;
            isFenbiBusy = true;
            List<object[]> listExcelData = new List<object[]>();

            List<string> headers = new List<string>();
            for (int i = 0; i < 2; i++)
            {
                headers.Add(FindResource("fenbiTitleW" + i).ToString());
            }
            listExcelData.Add(headers.ToArray());
            for (int i = 0; i < this.CurFenbiList.Count; i++)
            {
                object[] data = new object[2];
                data[0] = this.CurFenbiList[i].Time;
                data[1] = this.CurFenbiList[i].TransPrice;

                listExcelData.Add(data);
            }
            ExcelHelper excelHelper = new ExcelHelper();
            excelHelper.SaveDataFile(listExcelData, fileName);
        }
        #endregion

        /// <summary>
        /// The value equals the number of days shown; SetCurTrendType adds one to a list index to
        /// get it, and RefreshCurrentStock subtracts one to choose a branch.
        /// </summary>
        public enum TrendType
        {
            OneDay = 1,
            TwoDay = 2,
            ThreeDay = 3,
            FourDay = 4,
            FiveDay = 5,
            SixDay = 6,
            SevenDay = 7,
            EightDay = 8,
            NineDay = 9
        }
    }

    /// <summary>
    /// Used by Distinct in copy() so that trends with the same tradeTime are treated as one point.
    /// </summary>
    public class TrendComparer : IEqualityComparer<Trend>
    {
        /// <summary>
        /// The same reference, including two nulls, is equal; a single null is never equal;
        /// otherwise only tradeTime is compared and every other field is ignored.
        /// </summary>
        public bool Equals(Trend x, Trend y)
        {
            if (Object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
            {
                return false;
            }
            return x.tradeTime == y.tradeTime;
        }

        public int GetHashCode(Trend obj)
        {
            return obj.ToString().GetHashCode();
        }
    }
}
