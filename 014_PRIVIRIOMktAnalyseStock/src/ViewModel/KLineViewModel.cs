using System;
using System.Collections.Generic;
using System.Text;
using ModulusFE;
using System.Windows.Media;
using System.Windows;
using System.Collections.ObjectModel;
using ModulusFE.Controls;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using COM.Model;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.AutoServer;
using PRIVIRIO.Mkt.AnalyseStock.Model;
using DB.DbOperate;
using System.Data;
using COM.XmlOperate;
using ModulusFE.Controls.BasicChart;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    using Peroid = Alnonex.Framework.H5Common.Peroid;

    public partial class KLineViewModel : PRIVIRIO.Controls.BaseClass.KLineBase
    {
        /// <summary>
        /// Event of delegate type InitialComplete that subscribers can attach to; nothing in this
        /// class body raises it.
        /// </summary>
        public event InitialComplete initialComplete;

        public const int KLineMax = 10000;

        private bool isExportBusy;

        private bool isKLineBusy;

        /// <summary>
        /// The stock whose chart is shown. RefreshCurrentStock reads its ProdCode without a null
        /// check, so it must be set before that method runs.
        /// </summary>
        private Stock _CurrentStock;
        public Stock CurrentStock
        {
            get { return _CurrentStock; }
            set { _CurrentStock = value; }
        }

        /// <summary>
        /// The only property in this class whose setter calls Notify, so it is the only one here
        /// whose changes reach bindings after they first read it.
        /// </summary>
        private string _CurStockName;
        public string CurStockName
        {
            get { return _CurStockName; }
            set { _CurStockName = value; Notify("CurStockName"); }
        }

        /// <summary>
        /// 股票K线数据
        /// </summary>
        private KLine _StockKLineInfo;
        /// <summary>
        /// Filled by OnKLineLoaded from a finished task, and directly by the constructor's
        /// default-stock path through GetStockCKLineInfo.
        /// </summary>
        public KLine StockKLineInfo
        {
            get { return _StockKLineInfo; }
            set { _StockKLineInfo = value; }
        }
        
        private ObservableCollection<string> _StrKLineTypeList;
        public ObservableCollection<string> StrKLineTypeList
        {
            get { return _StrKLineTypeList; }
            set { _StrKLineTypeList = value; }
        }
        
        private ObservableCollection<string> _StrAnalyseCountList;
        public ObservableCollection<string> StrAnalyseCountList
        {
            get { return _StrAnalyseCountList; }
            set { _StrAnalyseCountList = value; }
        }
        
        private ObservableCollection<string> _StrMulteTypeList;
        public ObservableCollection<string> StrMulteTypeList
        {
            get { return _StrMulteTypeList; }
            set { _StrMulteTypeList = value; }
        }


        /// <summary>
        /// Set in RefreshCurrentStock by ConvertToMulteType from the current multi-period label.
        /// </summary>
        public MulteType CurMulteType;
        /// <summary>
        /// 添加或删除到自选按钮
        /// </summary>
        private string str_Optional;
        /// <summary>
        /// 添加到自选股
        /// </summary>
        private string str_AddOptional;
        /// <summary>
        /// 从自选股删除
        /// </summary>
        private string str_DeleteOptional;

        /// <summary>
        /// 添加自选股过
        /// </summary>
        private string str_menuAddOptn;
        /// <summary>
        /// 删除自选股过
        /// </summary>
        private string str_menuDeleteOptn;

        /// <summary>
        /// 添加或删除到自选
        /// </summary>
        private string _OptionalBtContent;
        /// <summary>
        /// Holds one of str_AddOptional, str_DeleteOptional, str_menuAddOptn or str_menuDeleteOptn.
        /// ClickOptionalBT adds a favorite only when it equals str_AddOptional and deletes in every
        /// other case, so the value set here decides the next click.
        /// </summary>
        public string OptionalBtContent
        {
            get { return _OptionalBtContent; }
            set { _OptionalBtContent = value; }
        }
        
        /// <summary>
        /// 指标标题
        /// </summary>
        private string _MIHeader;
        public string MIHeader
        {
            get { return _MIHeader; }
            set { _MIHeader = value; }
        }
        
        private string _DrawLineTool;
        public string DrawLineTool
        {
            get { return _DrawLineTool; }
            set { _DrawLineTool = value; }
        }

        private List<TradeSection> _TradeSectList;
        public List<TradeSection> TradeSectList
        {
            get { return _TradeSectList; }
            set { _TradeSectList = value; }
        }

        /// <summary>
        /// Maps each period label to "0", "1" or "2" in day, week, month order.
        /// </summary>
        private Dictionary<string, string> PeriodTypeDic;

        /// <summary>
        /// Maps the two-, three- and four-picture labels to "0", "1" and "2".
        /// </summary>
        private Dictionary<string, string> MultePicDic;

        /// <summary>
        /// Uses the same period labels as PeriodTypeDic but in a different order: month is "0", the
        /// day-type label is "1" and week is "2".
        /// </summary>
        private Dictionary<string, string> MulteTypeDic;
        
        private Dictionary<string, string> KLineOutExcel;
        
        /// <summary>
        /// Period choices shown in the view. The str_narKline entry is paired with Peroid.Peroid1
        /// and starts checked; the week and month entries start unchecked.
        /// </summary>
        private ObservableCollection<PRIVIRIO.Mkt.AnalyseStock.Model.PeriodModel> _OblistPeriod;
        public ObservableCollection<PRIVIRIO.Mkt.AnalyseStock.Model.PeriodModel> OblistPeriod
        {
            get { return _OblistPeriod; }
            set { _OblistPeriod = value; }
        }
        #region Xaml要绑定的Model

        /// <summary>
        /// Show/hide choice for the amount display, with both entries using Type 0 and the show
        /// entry checked first.
        /// </summary>
        private ObservableCollection<PRIVIRIO.Mkt.AnalyseStock.Model.PeriodModel> _OblistAmount;
        public ObservableCollection<PRIVIRIO.Mkt.AnalyseStock.Model.PeriodModel> OblistAmount
        {
            get { return _OblistAmount; }
            set { _OblistAmount = value; }
        }


        /// <summary>
        /// In-memory list of favorites group 101. ClickOptionalBT adds to it and removes from it,
        /// and the constructor fills it on startup.
        /// </summary>
        private ObservableCollection<Stock> _OptionalStocks;
        public ObservableCollection<Stock> OptionalStocks
        {
            get { return _OptionalStocks; }
            set { _OptionalStocks = value; }
        }

        #endregion

        /// <summary>
        /// 上一只“看的”股票
        /// </summary>
        private Stock preStock;

        /// <summary>
        /// Period used when requesting chart data; RefreshCurrentStock sets it from the current
        /// period label before calling InitialKLineData.
        /// </summary>
        private Peroid _KlineType;
        public Peroid KlineType
        {
            get { return _KlineType; }
            set { _KlineType = value; }
        }

        /// <summary>
        /// Number of stacked pictures, set by GetPicCount from the current picture-count label.
        /// </summary>
        private PICTURE_COUNT _PictureCount;
        public PICTURE_COUNT PictureCount
        {
            get { return _PictureCount; }
            set { _PictureCount = value; }
        }
        


        #region  Graphic相关属性
        
        /// <summary>
        /// Brushes and colors are static, so every instance shares the objects created once in the
        /// static constructor.
        /// </summary>
        static readonly Brush InfoPanelBackground;
        static readonly Brush InfoPanelForeground;
        static readonly Brush ScrollerTrackButtonsBackground;
        static readonly Brush TrendStroke;
        static readonly Brush ThumbBackground;
        static readonly Brush DefaultBackground;
        static readonly Brush TitleBarBorderBrush;
        static readonly Brush GridStrokeBrush;
        static readonly Color DownColor;
        static readonly Color UpColor;
        static readonly Brush CrosssHairBackgroudBrush;
        static readonly Brush CrosssHairBoderBrush;
        static readonly Brush infoPanelBackgroundBrush;
        static readonly Brush infoPanelBorderBrush;

        /// <summary>
        /// Runs the first time the type is used. It needs Application.Current to exist at that
        /// moment, because the first assignment reads its resource dictionary.
        /// </summary>
        static KLineViewModel()
        {
            // Looks up a resource keyed by the DataTemplateKey of IDataRangeSelector; the cast
            // throws InvalidCastException if that resource is present but not a Brush.
            DefaultBackground = (Brush)Application.Current.Resources[new DataTemplateKey(typeof(IDataRangeSelector))];
            InfoPanelBackground = new SolidColorBrush(Color.FromRgb(17, 17, 17));
            InfoPanelForeground = new SolidColorBrush(Color.FromRgb(152, 153, 147));
            ScrollerTrackButtonsBackground = new SolidColorBrush(Color.FromArgb(120, 58, 62, 69));
            TrendStroke = new SolidColorBrush(Color.FromRgb(127, 129, 132));
            ThumbBackground = new SolidColorBrush(Color.FromArgb(80, 172, 166, 166));
            TitleBarBorderBrush = new SolidColorBrush(Color.FromRgb(39, 44, 50));
            GridStrokeBrush = new SolidColorBrush(Color.FromRgb(39, 44, 50));
            // UpColor is a red (255,84,84) and DownColor a cyan (84,255,255), given as RGB bytes.
            DownColor = Color.FromRgb(84, 255, 255);
            UpColor = Color.FromRgb(255, 84, 84);
            CrosssHairBackgroudBrush = new SolidColorBrush(Color.FromArgb(255, 23, 43, 85));
            CrosssHairBoderBrush = new SolidColorBrush(Color.FromRgb(46, 66, 109));
            infoPanelBackgroundBrush = new SolidColorBrush(Color.FromRgb(33, 33, 33));
            infoPanelBorderBrush = new SolidColorBrush(Color.FromRgb(170, 162, 162));
        }
        #endregion
        /// <summary>
        /// 初始化右键菜单信息
        /// </summary>
        private void InitContextMenu()
        {
            // Reads the node named by XmlFile_Optss from the user settings file into a dictionary.
            // All four keys below must be present, or the indexer throws KeyNotFoundException and
            // the constructor fails, because this method runs first there.
            Dictionary<string, object> dicOptss = XmlProcess.GetNodeToDic(PRIVIRIO.AppGlobal.ClientPath + PRIVIRIO.AppGlobal.UserSettingFile, PRIVIRIO.AppGlobal.XmlFile_Optss);

            str_AddOptional = dicOptss["STR_ADD_OPTN"].ToString();
            str_DeleteOptional = dicOptss["STR_DEL_OPTN"].ToString();
            str_menuAddOptn = dicOptss["STR_MENU_ADD_OPTN"].ToString();
            str_menuDeleteOptn = dicOptss["STR_MENU_DEL_OPTN"].ToString();
        }

        public void DealVisibility(string str)
        {
        }

        public void DealAmountVisibility(string str)
        {
        }

        #region 改变添加或删除到自选股

        /// <summary>
        /// 改变添加或删除到自选股
        /// </summary>
        public void ChangeOptionalContentEvent(object sender, EventArgs e)
        {
            // Toggles only while the crosshair is visible. The add-button label or the menu-delete
            // label becomes the delete-button label; any other value, such as the menu-add label,
            // becomes the add-button label. For example, after SetOptionalBTContent finds the
            // stock in group 101 and sets str_menuDeleteOptn, this sets str_DeleteOptional, so the
            // next ClickOptionalBT deletes.
            if (Chart.UIContext.CrosshairCursorModel.CrosshairVisibility == Visibility.Visible)
            {
                if (OptionalBtContent == str_AddOptional || OptionalBtContent == str_menuDeleteOptn)
                {
                    OptionalBtContent = str_DeleteOptional;
                }
                else
                {
                    OptionalBtContent = str_AddOptional;
                }
            }
        }
        #endregion
        #region 刷新当前股票（左侧导航用的）
        /// <summary>
        /// 刷新当前股票（左侧导航用的）
        /// </summary>
        /// <param name="curstock">当前股票</param>
        public void RefreshCurrentStock(Stock curstock)
        {
            // Reloads only when the product code changes. Picking the same stock again does
            // nothing, even if the period labels have changed since. CurrentStock must not be null
            // here.
            if (curstock.ProdCode != CurrentStock.ProdCode)
            {
                CurrentStock = curstock;
                //获取值显示的名字
                CurStockName = CurrentStock.ProdName.ToString();
                //但是左侧导航不是这个返回值，所以用 CurStockName
                RefreshStockName(CurrentStock);
                //获取K线类型
                KlineType = GetKLineType(str_curKLineType);
                //获得K数量
                PictureCount = GetPicCount(str_analyse);
                //获得综合类型
                CurMulteType = ConvertToMulteType(str_cursor);
                //对照
                SetAlign();
                //获取对应的K线图数据
                InitialKLineData(KlineType, CurrentStock.ProdCode,
                          CurrentStock.HQTypeCode, CurrentStock.SharesPerHand);
            }
        }
        #endregion

        /// <summary>
        /// The order matters: InitContextMenu runs first so the label strings exist before any
        /// later code compares OptionalBtContent against them.
        /// </summary>
        public KLineViewModel()
        {
            //初始化右键菜单
            InitContextMenu();

            // Dictionary.Add throws ArgumentException on a null or repeated key, so the period
            // labels used as keys must all be distinct and non-null.
            PeriodTypeDic = new Dictionary<string, string>();
            PeriodTypeDic.Add(str_narKline, 0.ToString());
            PeriodTypeDic.Add(str_weekKline, 1.ToString());
            PeriodTypeDic.Add(str_mouthKline, 2.ToString());

            MulteTypeDic = new Dictionary<string, string>();
            MulteTypeDic.Add(str_mouthKline, "0");
            MulteTypeDic.Add(str_narKline, "1");
            MulteTypeDic.Add(str_weekKline, "2");
            // Same rule for the picture-count labels: three distinct keys are needed or
            // construction fails.
            MultePicDic = new Dictionary<string, string>();
            MultePicDic.Add(str_TwoKline, "0");
            MultePicDic.Add(str_ThreeKline, "1");
            MultePicDic.Add(str_FourKline, "2");

            // The collection initializer adds the three models in day-type, week, month order;
            // views bound to it show them in that order.
            OblistPeriod = new ObservableCollection<PeriodModel>()
               {
                   new PeriodModel{Name=str_narKline,Type=Peroid.Peroid1,IsChecked=true},
                   new PeriodModel{Name=str_weekKline,Type=Peroid.PeroidWeek,IsChecked=false},
                   new PeriodModel{Name=str_mouthKline,Type=Peroid.PeroidMonth,IsChecked=false},
               };

            // Both entries carry Type 0, so only Name and IsChecked tell them apart.
            OblistAmount = new ObservableCollection<PeriodModel>()
               {
                   new PeriodModel{Name=str_Show,Type=0,IsChecked=true},
                   new PeriodModel{Name=str_Hide,Type=0,IsChecked=false}
               };

            #region 从本地数据库获取给Stock赋值并且获取NoticeInfo
            // Started empty so that both the table branch and the default-stock branch have a
            // list; the XML branch replaces it with a new collection.
            OptionalStocks = new ObservableCollection<Stock>();
            //获取数据
            if (PublicSqlite.H5Sqlite.TableExists(PublicSqlite._TCommonStockGroup))
            {
                #region 从数据库中读取
                // The table exists, so favorites come from it: every row of S_T_Common_Stock_Group
                // with STKGROUPID "101" is read through the shared reader field.
                best.sys_t_my_stkQ = PublicSqlite.H5Sqlite.Query(Builder.GetDataTable(new SelectClause<S_T_Common_Stock_Group>().SelectAll().From().Where(Condition.Eq("STKGROUPID", "101"))));
                // Any exception while reading rows or sending the request is caught and ignored.
                // OptionalStocks then keeps the rows read so far, and the reader is still closed
                // below.
                try
                {
                    StringBuilder strb = new StringBuilder();
                    List<string> list=new List<string>();
                    while (best.sys_t_my_stkQ.Read())
                    {
                        // Builds the stkcodes value as pairs of "2" and a code, joined by commas.
                        // For codes A and B it gives "2,A,2,B"; the length check keeps a comma off
                        // the front of the first pair.
                        strb.Append((strb.Length != 0 ? "," : "") + "2,"+best.sys_t_my_stkQ["STKCODE"].ToString());
                        list.Add(best.sys_t_my_stkQ["STKCODE"].ToString());
                        // Each row becomes a Stock, with the table's columns copied under the
                        // names used here, STKCODEMAKRET included.
                        Stock stock = new Stock();
                        stock.ProdCode = best.sys_t_my_stkQ["STKCODE"].ToString();
                        stock.ProdName = best.sys_t_my_stkQ["STKNAME"].ToString();
                        stock.MarketCode = best.sys_t_my_stkQ["STKCODEMAKRET"].ToString();
                        stock.PyjG = best.sys_t_my_stkQ["PYCODE"].ToString();
                        stock.ProdClass = best.sys_t_my_stkQ["PRODCLASS"].ToString();
                        stock.ProdClass1 = best.sys_t_my_stkQ["PROPERTY"].ToString();
                        stock.AddProdName = best.sys_t_my_stkQ["EXT_PROD_NAME"].ToString();

                        OptionalStocks.Add(stock);
                    }
                    // The favorites are registered with the gateway only when a login exists, the
                    // gateway is connected and at least one code was read. Otherwise they stay
                    // local.
                    if (App.H5Login != null)
                    {
                        if (H5SdkService.GetInstance(App.H5Login.GwIP).IsConnect())
                        {
                            // An empty table leaves strb empty, and no addUrl request is sent.
                            if (strb.Length != 0)
                            {
                                //URL代码格式：addUrl?groupid=101&groupname=自选&stkcodes=1,600081,1,600007,1,3000991,1,600354
                                string url = string.Format("addUrl?groupid={0}&groupname={1}&stkcodes={2}", 101, "自选股", strb.ToString());
                                //根据首次取的文件来初始化 已添加到自选
                                H5SdkService.GetInstance(App.H5Login.GwIP).Hq.Req.RealTime.SendPushRequest(App.RealTimeReqHandler, url);
                            }
                        }
                    }
                }
                catch
                {
                }
                // Closing and nulling the shared reader lets SetOptionalBTContent tell whether a
                // reader is still open.
                best.sys_t_my_stkQ.Close();
                best.sys_t_my_stkQ = null;
                #endregion
            }
            else
            {
                #region 首次取文件的
                // No table yet: look for favorite_stock.xml in the inter_data folder under
                // App.AppPath.
                string path = App.AppPath + "\\inter_data\\favorite_stock.xml";
                if (File.Exists(path))
                {
                    #region 文件存在就先读取所有内容再删除再初始化数据库

                    // The stocks are read from the file before CreateTableAndInsert is called with
                    // the same path, so the in-memory list reflects the file as it stood at that
                    // point.
                    OptionalStocks = OptionalControl.ReadFavoriteXmlToStocks(path);

                    BulidOptionalXml.CreateTableAndInsert(path);
                    #endregion
                }
                else
                {
                    #region 安装包发布之初没有文件
                    //初始化空的K线图
                    this.CurrentStock = new Stock();
                    // The first load runs with an empty Stock and any exception it throws is
                    // ignored; the second call below, made after the fields are filled, has no
                    // such guard and can throw out of the constructor.
                    try
                    {
                        StockKLineInfo = GetStockCKLineInfo(Peroid.Peroid1);
                    }
                    catch
                    {
                    }
                    // Hard-coded product code, name and HQ type code used as the starting chart
                    // when neither the favorites table nor the XML file exists.
                    _CurrentStock.ProdCode = "600362";
                    _CurrentStock.ProdName = "江西铜业";
                    _CurrentStock.HQTypeCode = "T2";

                    StockKLineInfo = GetStockCKLineInfo(Peroid.Peroid1);

                    // KlineType is never assigned in the constructor, so this passes the enum's
                    // default value.
                    InitialKLineData(KlineType, CurrentStock.ProdCode, CurrentStock.HQTypeCode, CurrentStock.SharesPerHand);
                    #endregion
                }
                #endregion
            }
            #endregion
        }

        #region 连接热点数据库，初始化热点数据

        /// <summary>
        /// 获取数据生成K线图Task
        /// </summary>
        /// <returns></returns>
        KLine GetKLineData(Peroid klineType, string prodCode, string hqTypeCode)
        {
            // Returns null only if neither branch produces data. App.H5Login is dereferenced here
            // without a check, so a login must exist.
            KLine kLine = null;
            
            if (H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
            {
                // Connected: asks the gateway for K-line data of this period, code and quote type
                // up to the present.
                kLine = H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.Req.KLine.GetKLineTillNow(
                     klineType, prodCode, hqTypeCode);
            }
            else
            {
                // Not connected: falls back to local reload data selected by period only; prodCode
                // and hqTypeCode are not used on this path.
                kLine = LocalData.GetKLineReload(klineType);
            }
            return kLine;
        }

        /// <summary>
        /// 获取数据生成K线图Task完成的时候
        /// </summary>
        /// <param name="t"></param>
        void OnKLineLoaded(Task<KLine> t)
        {
            // A faulted task falls back to the Peroid1 chart from GetStockCKLineInfo. A canceled
            // task is not faulted, so t.Result would throw an AggregateException here.
            this.StockKLineInfo = t.IsFaulted ? this.GetStockCKLineInfo(Peroid.Peroid1) : t.Result;
        }

        /// <summary>
        /// 获取筹码信息完成的时候
        /// </summary>
        /// <param name="antecedent"></param>
        void OnChipInfoLoaded(Task antecedent)
        {
            // Rebuilds the chart control for the current period and then clears the busy flag that
            // InitialKLineData set.
            ChangeKLineControl(KlineType);
            this.KLineBusy = false;
            #region 不管K线图的数据是请求的还是取的本地的，尽全力把其余现有数据取完显示
            // The remaining restore steps run only when the gateway is not connected; connected,
            // the method ends after clearing the flag.
            if (!H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
            {
                        this.SetAlign();

                        // Saved projection shapes are restored only if some were saved and no
                        // shape on the panel has a tooltip. For example, with 3 saved shapes and 2
                        // panel shapes without tooltips, the panel is cleared and gets the 3 saved
                        // ones; if any panel shape has a tooltip, the panel is left as it is.
                        if (CCV.Default_ProjectionGraphics.UIPoints.Count != 0)
                        {
                            bool s = true;
                            foreach (Shape shape in this.Chart.MainPanel.ProjectionGraphics)
                            {
                                if (shape.ToolTip != null)
                                {
                                    s = false;
                                    break;
                                }
                            }
                            if (s)
                            {
                                this.Chart.MainPanel.ProjectionGraphics.Clear();
                                foreach (var v in CCV.Default_ProjectionGraphics.UIPoints)
                                {
                                    this.Chart.MainPanel.ProjectionGraphics.Add(v);
                                }
                            }
                        }

                        // The Contains check adds the dynamic projection layer at most once,
                        // however often this runs.
                        if (!this.Chart.MainPanel.ProjectionGraphics.Contains(Chart.UIContext.DynamicProjectionGraphics))
                            this.Chart.MainPanel.ProjectionGraphics.Add(Chart.UIContext.DynamicProjectionGraphics);
                        // Crosshair line is set to a blue (62,89,163) at thickness 1 on each
                        // offline load.
                        this.Chart.UIContext.CrosshairCursorModel.CrosshairLineBrush = new SolidColorBrush(Color.FromRgb(62, 89, 163));
                        this.Chart.UIContext.CrosshairCursorModel.CrosshairLineThickness = 1;

                        // Remembers the stock just shown; only this offline path updates preStock.
                        preStock = CurrentStock;
                    }
                    #endregion
            }

        /// <summary>
        /// K线图已经生成然后要画其他线
        /// </summary>
        private void OnKLineDrawn(Task antecedent)
        {

        }
        #endregion

        #region 初始化数据
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="klineType"></param>
        /// <param name="prodCode"></param>
        /// <param name="hqTypeCode"></param>
        public void InitialKLineData(Peroid klineType, string prodCode, string hqTypeCode, int sharesPerHand)
        {
            //进度条
            this.KLineBusy = true;

            // The busy flag is set before this check and cleared here only when there is no login.
            // On the connected path it stays set; OnChipInfoLoaded is the other place in this
            // class that clears it.
            if (App.H5Login == null)
            {
                this.KLineBusy = false;
                return;
            }
            //连接上服务器
            if (H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
            {
                // The request string takes sharesnum as 0. string.Format writes the period as its
                // enum member name, for example peroid=PeroidDay.
                string str = string.Format("initDataUrl?prodcode={0}&hqtypecode={1}&peroid={2}&sharesnum={3}", prodCode, hqTypeCode, klineType, 0);
                // The reply arrives through App.RealTimeReqHandler, so the chart is filled later,
                // not by this call.
                H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.Req.RealTime.SendPushRequest(App.RealTimeReqHandler, str);
            }
            else//没连上服务器
            {
                // Offline, the chart is emptied: indicators, main-panel graphics, saved projection
                // points and chip-distribution entries are all cleared.
                this.Chart.Indicators.Clear();
                this.Chart.MainPanel.Graphics.Clear();
                CCV.Default_ProjectionGraphics.UIPoints.Clear();
                CCV.Default_ChipDistributionGraph.GraphContainer.GraphInformationList.Clear();
            }
        }

        #endregion

        /// <summary>
        /// 生成DB文件名称与路径
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="klinetype"></param>
        private string GetDBFileName(Stock stock, Peroid klinetype)
        {
            // 5分钟周线数据文件的结构："服务器端数据存放路径"\ProData\5周线文件。
            //  "服务器端数据存放路径": 由COM.AutoServer.LocalData的静态属性server_path_hq提供 
            //  周线标识的定义规则： 预留4个字符
            //      wk5       -      5分钟
            //      wk30     -     30分钟
            //      wkday   -     日
            //      wkmonth -     月

            switch (klinetype)
            {
                // Builds server_path_hq\ProData\wk_ followed by code, market code and quote type,
                // then a period folder. For code C, market M, type T and PeroidDay the result ends
                // in \ProData\wk_CMT\wkday.
                case Peroid.Peroid1:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wk1";
                case Peroid.Peroid5:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wk5";
                case Peroid.Peroid15:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wk15";
                case Peroid.Peroid30:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wk30";
                case Peroid.Peroid60:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wk60";
                case Peroid.PeroidDay:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wkday";
                case Peroid.PeroidMonth:
                    return LocalData.server_path_hq + @"\ProData\wk_" + stock.ProdCode + stock.MarketCode + stock.HQTypeCode + "\\wkmonth";
                // Periods without a case, PeroidWeek among them, return an empty string, so
                // callers must check for it before using the path.
                default:
                    return "";
            }
        }

        #region 初始化控件样式
        /// <summary>
        /// 初始化StockChart
        /// </summary>
        /// <param name="chart"></param>
        public void SetStyle(StockChartX chart)
        {
            // Grid lines use the shared grid brush, a free Y step, a default X step of 40 and
            // extra vertical grids, with step-based grids on both axes turned off.
            chart.UIContext.GlobalSettings.GridSettingsModel.GridStrokeBrush = GridStrokeBrush;
            chart.UIContext.GlobalSettings.GridSettingsModel.YGridStepType = YGridStepType.Free;
            chart.UIContext.GlobalSettings.GridSettingsModel.DefaultXGridStep = 40;
            chart.UIContext.GlobalSettings.GridSettingsModel.ShowAdditionVerticalGrids = true;
            chart.UIContext.GlobalSettings.GridSettingsModel.HorizontalGridStepEnabled = true;
            chart.UIContext.GlobalSettings.GridSettingsModel.VerticalGridStepEnabled = true;
            chart.UIContext.GlobalSettings.GridSettingsModel.XStepsGridEnabled = false;
            chart.UIContext.GlobalSettings.GridSettingsModel.YStepsGridEnabled = false;

            chart.UIContext.GlobalSettings.PriceStyle = PriceStyleEnum.Price;

            // Origin scale markers are hidden on every side, and the Y-scale origin foreground is
            // set to the default background brush.
            chart.UIContext.ShowRightOriginScaleMarker = false;
            chart.GlobalSettings.YScaleSettings.OriginForeground = DefaultBackground;
            chart.UIContext.ShowLeftOriginScaleMarker = false;
            chart.GlobalSettings.YScaleSettings.OriginForeground = DefaultBackground;
            chart.UIContext.ShowOriginScaleMarker = false;
            chart.UIContext.ScrollerVisibility = ScrollerVisibilityEnum.Visible;

            // Swaps the panel's first two projection layers. With [A,B,C] the steps give [B,C],
            // then [D,B,C], then [D,C], where D is the dynamic projection layer. The collection
            // must hold at least two entries, or RemoveAt throws ArgumentOutOfRangeException.
            chart.MainPanel.ProjectionGraphics.RemoveAt(0);
            chart.MainPanel.ProjectionGraphics.Insert(0, this.Chart.UIContext.DynamicProjectionGraphics);
            chart.MainPanel.ProjectionGraphics.RemoveAt(1);

            // The title bar is hidden, and the info panel text is set to normal-weight white 宋体,
            // offset 5 from the top.
            chart.UIContext.TitleBarVisibility = Visibility.Collapsed;
            chart.UIContext.GlobalSettings.InfoPanelFont.FontWeight = FontWeights.Normal;
            chart.UIContext.GlobalSettings.InfoPanelFont.FontFamily = new FontFamily("宋体");
            chart.UIContext.GlobalSettings.InfoPanelFont.Foreground = new SolidColorBrush(Colors.White);
            chart.UIContext.GlobalSettings.InfoPanelFont.TextYOffset = 5;

            // The info panel is a dark box with a 1-pixel light border, placed top-left with its
            // items stacked vertically.
            chart.UIContext.GlobalSettings.InfoPanelSettings.BackgroundBrush = infoPanelBackgroundBrush;
            chart.UIContext.GlobalSettings.InfoPanelSettings.BorderBrush = infoPanelBorderBrush;
            chart.UIContext.GlobalSettings.InfoPanelSettings.BorderThickness = 1;
            chart.UIContext.GlobalSettings.InfoPanelSettings.Margin = new Thickness(2);
            chart.UIContext.GlobalSettings.InfoPanelSettings.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            chart.UIContext.GlobalSettings.InfoPanelSettings.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            chart.UIContext.GlobalSettings.InfoPanelSettings.ItemsOrientation = InfoPanelItemsOrientation.Vertical;

            // The price scale sits on the right, 64 wide, and takes its font size from the grid
            // settings so both stay in step.
            chart.MainPanel.VerticalScale.ScaleAlignment = ScaleAlignmentTypeEnum.Right;
            chart.MainPanel.VerticalScale.Width = 64.0;
            chart.MainPanel.VerticalScale.ScaleFont.FontFamily = new FontFamily("Microsoft YaHei UI");
            chart.MainPanel.VerticalScale.ScaleFont.FontSize = chart.UIContext.GlobalSettings.GridSettingsModel.FontSize;
            chart.MainPanel.VerticalScale.ScaleFont.FontWeight = FontWeights.Medium;
            chart.MainPanel.VerticalScale.ScaleFont.Foreground = new SolidColorBrush(Color.FromRgb(255, 84, 84));
            chart.MainPanel.VerticalScale.ScaleFont.MinMaxBorderBrush = new SolidColorBrush(Color.FromRgb(255, 84, 84));
            chart.MainPanel.VerticalScale.ScaleFont.MinMaxBorderThickness = 1;
            
            // Min and max lines are drawn and refresh automatically as the visible range changes.
            chart.MainPanel.VerticalScale.MaximumLineVisibility = System.Windows.Visibility.Visible;
            chart.MainPanel.VerticalScale.MinimumLineVisibility = System.Windows.Visibility.Visible;
            chart.MainPanel.VerticalScale.IsAutoRefreshForMinMaxValue = true;
            chart.MainPanel.VerticalScale.MajorGridVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 改变股票K线图外观模式
        /// </summary>
        /// <param name="panel"></param>
        public void SetStyle(ChartPanel panel)
        {
            // Every panel gets zero padding, a 10.66666 grey scale font and a 45-wide scale; only
            // the chip-distribution panel gets the extra settings below.
            panel.PanelPadding = new Thickness(0);
            panel.VerticalScale.ScaleFont.FontFamily = new FontFamily("Adobe Heiti Std");
            panel.VerticalScale.ScaleFont.FontWeight = FontWeights.Normal;
            panel.VerticalScale.ScaleFont.FontSize = 10.66666;
            panel.VerticalScale.ScaleFont.Foreground = new SolidColorBrush(Color.FromRgb(152, 153, 147));
            panel.VerticalScale.ScaleFont.MinMaxBorderBrush = new SolidColorBrush(Color.FromRgb(52, 124, 196));
            panel.VerticalScale.ScaleFont.MinMaxBorderThickness = 1;
            panel.VerticalScale.Width = 45.0;
            // The panel is matched by name against CCV.Default_ChipDistributionPanelName, so a
            // renamed panel gets only the common style.
            if (panel.Name == CCV.Default_ChipDistributionPanelName)
            {
                #region 筹码分布改变的外观属性
                // The chip-distribution panel is fixed in place, cannot be selected or resized,
                // shows its axis in the grid brush and hides its grid with a transparent stroke.
                panel.VerticalScale.Orientation = ScaleOrientationEnum.Left;//筹码分布的y轴的刻度数值在左边
                panel.IsSelectable = false;
                panel.IsMovable = false;
                panel.IsResizable = false;
                panel.IsDatumPanel = false;
                panel.VerticalScale.AxisVisibility = Visibility.Visible;
                panel.VerticalScale.AxisBrush = GridStrokeBrush;
                panel.GlobalSettings.GridSettingsModel.GridStrokeBrush = Brushes.Transparent;
                #endregion
            }
        }
        #endregion
        #region K线周期选择
        /// <summary>
        /// K线周期选择
        /// </summary>
        /// <param name="klinename">K线周期名</param>
        /// <returns>K线周期类型</returns>
        public Peroid GetKLineType(string klinename)
        {
            // Any unmatched label, including null and "1分钟线", gives Peroid1. Every name that
            // GetKLineTypeName produces maps back to the same period, since its own default "1分钟线"
            // also lands on Peroid1 here.
            Peroid klinetype;
            switch (klinename)
            {
                case "5分钟线":
                    klinetype = Peroid.Peroid5;
                    break;
                case "15分钟线":
                    klinetype = Peroid.Peroid15;
                    break;
                case "30分钟线":
                    klinetype = Peroid.Peroid30;
                    break;
                case "60分钟线":
                    klinetype = Peroid.Peroid60;
                    break;
                case "日线":
                    klinetype = Peroid.PeroidDay;
                    break;
                case "周线":
                    klinetype = Peroid.PeroidWeek;
                    break;
                case "月线":
                    klinetype = Peroid.PeroidMonth;
                    break;
                default:
                    klinetype = Peroid.Peroid1;
                    break;
            }
            return klinetype;
        }
        /// <summary>
        /// K线周期类型转换为K线周期名
        /// </summary>
        /// <param name="peroid">K线周期类型</param>
        /// <returns>K线周期名</returns>
        public string GetKLineTypeName(Peroid peroid)
        {
            // Reverse of GetKLineType; any period without a case, Peroid1 included, is named
            // "1分钟线".
            string klinetype;
            switch (peroid)
            {
                case Peroid.Peroid5:
                    klinetype = "5分钟线";
                    break;
                case Peroid.Peroid15:
                    klinetype = "15分钟线";
                    break;
                case Peroid.Peroid30:
                    klinetype = "30分钟线";
                    break;
                case Peroid.Peroid60:
                    klinetype = "60分钟线";
                    break;
                case Peroid.PeroidDay:
                    klinetype = "日线";
                    break;
                case Peroid.PeroidWeek:
                    klinetype = "周线";
                    break;
                case Peroid.PeroidMonth:
                    klinetype = "月线";
                    break;
                default:
                    klinetype = "1分钟线";
                    break;
            }
            return klinetype;
        }
        /// <summary>
        /// 获取K线图数量
        /// </summary>
        /// <param name="str_analyse">K线图数量名</param>
        /// <returns>K线图数量枚举</returns>
        public PICTURE_COUNT GetPicCount(string str_analyse)
        {
            // Labels other than the 2-, 3- and 4-picture names, null included, give a single
            // picture.
            PICTURE_COUNT pc;
            switch (str_analyse)
            {
                case "2图形":
                    pc = PICTURE_COUNT.PicCount2;
                    break;
                case "3图形":
                    pc = PICTURE_COUNT.PicCount3;
                    break;
                case "4图形":
                    pc = PICTURE_COUNT.PicCount4;
                    break;
                default:
                    pc = PICTURE_COUNT.PicCount1;
                    break;
            }
            return pc;
        }
        /// <summary>
        /// 综合类型名转换为综合类型
        /// </summary>
        /// <param name="str_Type">综合类型名</param>
        /// <returns>综合类型</returns>
        public MulteType ConvertToMulteType(string str_Type)
        {
            // "月线" and "周线" are also GetKLineType labels, but here they map to multi-period
            // values; unmatched labels give the daily type.
            MulteType mulTp;
            switch (str_Type)
            {
                case "年线":
                    mulTp = MulteType.MulPeroidYear;
                    break;
                case "半年线":
                    mulTp = MulteType.MulPeroidHalfYear;
                    break;
                case "季线":
                    mulTp = MulteType.MulPeroidSeason;
                    break;
                case "月线":
                    mulTp = MulteType.MulPeroidMonth;
                    break;
                case "周线":
                    mulTp = MulteType.MulPeroidWeek;
                    break;
                default:
                    mulTp = MulteType.MulPeroidDayly;
                    break;
            }
            return mulTp;
        }
        #endregion

        #region 自选股

        /// <summary>
        /// 设置添加或删除到自选股上下文菜单的内容
        /// </summary>
        public void SetOptionalBTContent()
        {

            // Closes a reader left in the shared field by an earlier call, including one left by a
            // failed query below, before opening a new one.
            if (best.sys_t_my_stkQ != null)
            {
                best.sys_t_my_stkQ.Close();
                best.sys_t_my_stkQ = null;
            }

            try
            {
            // The stock code comes from the first entry of the crosshair's cursor information
            // list, so the result follows the bar under the cursor, not CurrentStock.
            best.sys_t_my_stkQ = PublicSqlite.H5Sqlite.Query(Builder.GetDataTable(QueryStockInGroupCondition.Select().Where(QueryStockInGroupCondition.And(QueryStockInGroupCondition.STKGROUPID, 101),
                                    QueryStockInGroupCondition.And(QueryStockInGroupCondition.STKCODE, Chart.UIContext.CrosshairCursorModel.CursorInformationStringList[0])
                                   )));
            //如果在自选股中
            if (best.sys_t_my_stkQ.Read())
            {
                // Any matching row in group 101 means the stock is already a favorite, so the menu
                // offers removal.
                OptionalBtContent = str_menuDeleteOptn;
            }
            else
            {
                OptionalBtContent = str_menuAddOptn;
            }
            best.sys_t_my_stkQ.Close();
            best.sys_t_my_stkQ = null;
            }
            catch
            {
                // Any failure, such as an empty cursor information list, falls back to offering
                // the add label.
                OptionalBtContent = str_menuAddOptn;
            }
        }
        #endregion

        #region 导出到EXCEL
        public void AsyncExprotRealTime2Excel(string path)
        {
            // Returns at once. Exceptions thrown in SyncExprotRealTime stay in the task and are
            // not seen by the caller.
            Task T = new Task(() => SyncExprotRealTime(path));
            T.Start();
        }
        private void SyncExprotRealTime(string path)
        {
            string totalcount;//总计个数
            string beginpos, endpos;//起始位置，结束位置

            // Connected: pages the quote list from the gateway; the Stock list type uses the
            // Level2 service, every other type uses Hq.
            if (H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
            {
                if (App.MainViewModel.SelectedQuotationListType == QuotationListType.Stock)
                {
                    // The total count comes back as a string; int.Parse below throws
                    // FormatException if it is not numeric.
                    totalcount = H5SdkService.GetInstance(this.App.H5Login.GwIP).Level2.H5_GetCount(
                            cModel.GroupType, cModel.G_BourseCode, cModel.ProductionType);
                }
                else
                {
                    totalcount = H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.H5_GetCount(
                        cModel.GroupType, cModel.G_BourseCode, cModel.ProductionType);
                }

                //总计个数为0的话返回
                if (int.Parse(totalcount) <= 0)
                {
                    return;
                }
                //获取当前的起始位置信息
                beginpos = "0";
                // Page size comes from the PageSum setting and defaults to 100 when that is empty;
                // a non-numeric setting makes int.Parse throw.
                string pageSum = App.GetConfigToSetting("PageSum");
                int pageSize = string.IsNullOrEmpty(pageSum) ? 100 : int.Parse(pageSum);
                // Only whole pages go through this loop, and the remainder is fetched after it.
                // For example, total 250 with pageSize 100 gives pageCount 2 and restCount 50.
                // With total below pageSize, pageCount is 0 and only the tail request runs.
                int pageCount = int.Parse(totalcount) / pageSize;
                for (int i = 0; i < pageCount; i++)
                {
                    // Reset to pageSize on every page; the non-Stock branch then turns it into an
                    // absolute end.
                    endpos = pageSize.ToString();

                    if (App.MainViewModel.SelectedQuotationListType == QuotationListType.Stock)
                    {
                        // Stock branch: beginpos is the start offset and endpos the number of rows
                        // to return.
                        H5SdkService.GetInstance(this.App.H5Login.GwIP).Level2.H5_GetDataStream(
                        cModel.GroupType, cModel.ProductionType, cModel.G_BourseCode,
                        cModel.SortGroupItem, cModel.SortType, beginpos, endpos,
                        cModel.CodeList, cModel.InitList, null);
                    }
                    else
                    {
                        // In this branch the server takes an absolute end position, not a count.
                        // The first page keeps end = pageSize. Later pages add the running start.
                        // For example, with pageSize = 100, page 0 asks 0..100 and page 1 asks
                        // 101..201.
                        if (i != 0)
                        {
                            endpos = (int.Parse(endpos) + int.Parse(beginpos)).ToString();
                        }
                        H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.H5_GetDataStream(
                        cModel.GroupType, cModel.ProductionType, cModel.G_BourseCode,
                        cModel.SortGroupItem, cModel.SortType, beginpos, endpos, null, cModel.CodeList, cModel.InitList, false);

                    }
                    // In the Stock branch the end is a count, so the next page starts pageSize
                    // past the current start. In the non-Stock branch the next page starts one
                    // past the absolute end just requested, so with pageSize = 100 the starts run
                    // 0, 101, 202.
                    beginpos = (App.MainViewModel.SelectedQuotationListType == QuotationListType.Stock ? int.Parse(beginpos) + pageSize : int.Parse(endpos) + 1).ToString();

                    // Both list types wait on the same ListViewModel.Model_All_DataRequest handle,
                    // which blocks this worker until that handle is signaled.
                    if (App.MainViewModel.SelectedQuotationListType == QuotationListType.Stock)
                    {
                        ListViewModel.Model_All_DataRequest.WaitOne();
                    }
                    else
                    {
                        ListViewModel.Model_All_DataRequest.WaitOne();
                    }

                    // 如果是行情右侧的话
                    if ((int)System.Windows.Application.Current.Dispatcher.Invoke(new Func<int>(() => Hsview_Mian.GetInstance().cb_ChangeAllReq.SelectedIndex)) != 1)
                    {
                        // The selected index is read through Dispatcher.Invoke because the combo
                        // box belongs to the UI thread. Any index other than 1 shows a message and
                        // ends the whole export, keeping pages already written.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show("“单列表”可操作“导出本页面”")));
                        return;
                    }

                    //把当前一百条数据取出，（先去掉title行），把head加上
                    List<string> lestHead = ReadRealTime.ReadAndRemoveHeadII();
                    // The header becomes comma-terminated fields followed by "\r", then one record
                    // per line. Headers a and b give "a,b,\r".
                    StringBuilder strb = new StringBuilder();
                    strb.Clear();
                    for (int m = 0; m < lestHead.Count; m++)
                    {
                        strb.Append(lestHead[m]);
                        strb.Append(",");
                    }
                    strb.Append("\r");
                    //数组中添加或者写进文件里面。
                    foreach (string record in this.AsynCount.ToArray())
                    {
                        // AsynCount is copied with ToArray before the loop, so the loop reads a
                        // snapshot of the page's records.
                        strb.Append(record);
                        strb.Append("\r");
                    }
                    // Each page is appended to the same export file; ReadAndRow runs only after
                    // the page is written.
                    ExportExcel.exportExcel_II(path, true, strb.ToString());
                    ReadRealTime.ReadAndRow();

                    //清空数组，保证最多只有100条数据，然后再#后面一条一条添加
                    this.AsynCount.Clear();
                    // Source and local file names both end with the selected market value, so both
                    // files belong to the market chosen in cb_HqAllMarket.
                    string New_decFile = LocalData.Client_HqRealtimeReq + App.cb_HqAllMarket.SelectedValue.ToString();
                    string New_decFileLocal = LocalData.Client_HqRealtimeReq_local + App.cb_HqAllMarket.SelectedValue.ToString();
                    strb2.Clear();
                    // Starts at index 1, so the title line is left out and the other lines are
                    // joined with "\r"; the file is read again for the condition and for each line
                    // taken.
                    for (int k = 1; k < File.ReadAllLines(New_decFile, Encoding.Default).Length; k++)
                    {
                        strb2.Append(File.ReadAllLines(New_decFile, Encoding.Default)[k]);
                        strb2.Append("\r");
                    }
                    // Overwrites the local copy with the title-less lines.
                    File.WriteAllText(New_decFileLocal, strb2.ToString(), Encoding.Default);
                }
                //最后不满一百条的结束位置
                int restCount = int.Parse(totalcount) % pageSize;
                // When the total is an exact multiple of the page size, restCount is 0. For
                // example, a total of 200 with a page size of 100 sends a tail request for 0 rows
                // in the Stock branch, or from beginpos to beginpos otherwise.
                endpos = restCount.ToString();
                if (App.MainViewModel.SelectedQuotationListType == QuotationListType.Stock)
                {
                    H5SdkService.GetInstance(this.App.H5Login.GwIP).Level2.H5_GetDataStream(
                            cModel.GroupType, cModel.ProductionType, cModel.G_BourseCode,
                            cModel.SortGroupItem, cModel.SortType, beginpos, endpos,
                            cModel.CodeList, cModel.InitList, null);
                }
                else
                {
                    // Non-Stock tail end is absolute. With a total of 250 and a page size of 100,
                    // beginpos is 202 after two pages and the tail asks 202..252.
                    endpos = (int.Parse(endpos) + int.Parse(beginpos)).ToString();
                    H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.H5_GetDataStream(
                        cModel.GroupType, cModel.ProductionType, cModel.G_BourseCode,
                        cModel.SortGroupItem, cModel.SortType, beginpos, endpos, null, cModel.CodeList, cModel.InitList, false);
                }
                // Waits for the tail response the same way the page loop does.
                if (App.MainViewModel.SelectedQuotationListType == QuotationListType.Stock)
                {
                    ListViewModel.Model_All_DataRequest.WaitOne();
                }
                else
                {
                    ListViewModel.Model_All_DataRequest.WaitOne();
                }

                // 如果是行情右侧的话
                if ((int)System.Windows.Application.Current.Dispatcher.Invoke(new Func<int>(() => Hsview_Mian.GetInstance().cb_ChangeAllReq.SelectedIndex)) != 1)
                {
                    // The same single-list check as in the loop, applied before the tail is
                    // written.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show("“单列表”可操作“导出本页面”")));
                    return;
                }

                //把当前一百条数据取出，（先去掉title行），把head加上
                List<string> lestHead_ = ReadRealTime.ReadAndRemoveHeadII();
                // Same header and record layout as each page; unlike the loop, this iterates
                // AsynCount directly, without a snapshot.
                StringBuilder strb_ = new StringBuilder();
                strb_.Clear();
                for (int m = 0; m < lestHead_.Count; m++)
                {
                    strb_.Append(lestHead_[m]);
                    strb_.Append(",");
                }
                strb_.Append("\r");
                //数组中添加或者写进文件里面。
                foreach (string s in this.AsynCount)
                {
                    strb_.Append(s);
                    strb_.Append("\r");
                }
                // The tail goes to the same export file after the full pages.
                ExportExcel.exportExcel_II(path, true, strb_.ToString());
                ReadRealTime.ReadAndRow();
                //清空数组，保证最多只有100条数据，然后再#后面一条一条添加
                this.AsynCount.Clear();
                string New_decFile_ = LocalData.Client_HqRealtimeReq + App.cb_HqAllMarket.SelectedValue.ToString();
                string New_decFileLocal_ = LocalData.Client_HqRealtimeReq_local + App.cb_HqAllMarket.SelectedValue.ToString();
                // Same title-less copy as in the loop, written to the local file for the selected
                // market.
                strb3.Clear();
                for (int k = 1; k < File.ReadAllLines(New_decFile_, Encoding.Default).Length; k++)
                {
                    strb3.Append(File.ReadAllLines(New_decFile_, Encoding.Default)[k]);
                    strb3.Append("\r");
                }
                File.WriteAllText(New_decFileLocal_, strb3.ToString(), Encoding.Default);
            }
            else//未连接
            {
                //当前文件
                string New_decFile = LocalData.Client_HqRealtimeReq + App.cb_HqAllMarket.SelectedValue.ToString();

                // Offline: exports the current market file as it is, title line included, with
                // each line ended by ",\r".
                strb4.Clear();
                //读取文件中的title行和百行数据，excel_write()函数中只添加了股票名称、最新价、涨跌、涨跌幅和总手
                for (int k = 0; k < File.ReadAllLines(New_decFile, Encoding.Default).Length; k++)
                {
                    strb4.Append(File.ReadAllLines(New_decFile, Encoding.Default)[k]);
                    //加换行之外再加用逗号分割的功能（方便导出exportexcel_ii处理）
                    strb4.Append(",\r");
                }
                // The path is tested with LocalData.AppExportExcel in front of it. When that file
                // does not exist, the final ",\r" is cut, so lines "h" and "r1" become "h,\rr1".
                if (!File.Exists(LocalData.AppExportExcel + path))
                {
                    strb4.Remove(strb4.Length - 2, 2);
                }
                // Written in one call; the offline path makes no gateway requests and does not
                // wait on the request handle.
                ExportExcel.exportExcel_II(path, true, strb4.ToString());

            }
        }
        #endregion

        #region 导出K线图数据
        public void AsyncExportKLine(string path)
        {
            // Same fire-and-forget pattern as the quote export; errors stay in the task.
            Task T = new Task(() => SyncExportKLine(path));
            T.Start();
        }
        /// <summary>
        /// 导出K线图数据
        /// </summary>
        private void SyncExportKLine(string path)
        {
            DataTable dataTable;
            // Only a connected client exports; offline this method writes nothing.
            if (H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
            {
                //把StockKHisInfo转换为DataTable
                dataTable = new DataTable();
                // The time column is typed DateDataNode while every price and volume column is a
                // string, so the sentinel text below fits.
                dataTable.Columns.Add(new DataColumn("时间", typeof(DateDataNode)));
                dataTable.Columns.Add(new DataColumn("开盘价", typeof(string)));
                dataTable.Columns.Add(new DataColumn("最高价", typeof(string)));
                dataTable.Columns.Add(new DataColumn("最低价", typeof(string)));
                dataTable.Columns.Add(new DataColumn("收盘价", typeof(string)));
                dataTable.Columns.Add(new DataColumn("成交量", typeof(string)));
                dataTable.Columns.Add(new DataColumn("成交额", typeof(string)));
                //有数据才添加
                if (StockKHisInfo_Original.KItems.Count > 0)
                {
                    // Values equal to -10000 are written as "---" instead of the number. An empty
                    // KItems list writes no file at all.
                    foreach (DataNode stock in StockKHisInfo_Original.KItems)
                    {
                        dataTable.Rows.Add(new object[]
                        {
                            stock.DateText,
                            stock.Price.Open == -10000 ? "---" :
                                           stock.Price.Open.ToString(),
                           stock.Price.High == -10000 ? "---" :
                                          stock.Price.High.ToString(),
                           stock.Price.Low == -10000 ? "---" :
                                         stock.Price.Low.ToString(),
                           stock.Price.Close == -10000 ? "---" :
                                         stock.Price.Close.ToString(),
                            stock.Volume == -10000 ? "---" :
                                           stock.Volume.ToString(),
                            stock.Amount == -10000 ? "---" :
                                           stock.Amount.ToString()

                        });
                    }
                    //取导出文件路径
                    string filepath = path;
                    //导出到文件
                    ExportExcel.ExportExcelKLine(dataTable, filepath);

                    //导出完了就删除NodeSqlite.DataTable里的.Rows;
                    dataTable.Rows.Clear();
                }
            }
        }
        #endregion
        /// <summary>
        /// 单击自选按钮命令
        /// </summary>
        public void ClickOptionalBT()
        {
            // Only the add-button label adds; every other value, menu labels and null included,
            // takes the delete path.
            if (OptionalBtContent == str_AddOptional)
            {
                #region 添加自选股

                #region 从数据库添加
                // Copies the current stock, replacing a null or empty pinyin, class, property or
                // extra name with "".
                Stock stock = new Stock();
                stock.ProdCode = this.CurrentStock.ProdCode;
                stock.ProdName = this.CurrentStock.ProdName;
                stock.MarketCode = this.CurrentStock.MarketCode;
                string pyjg = string.IsNullOrEmpty(this.CurrentStock.PyjG) ? "" : this.CurrentStock.PyjG;
                stock.PyjG = pyjg;
                string prodclass = string.IsNullOrEmpty(this.CurrentStock.ProdClass) ? "" : this.CurrentStock.ProdClass;
                stock.ProdClass = prodclass;
                string prodclass1 = string.IsNullOrEmpty(this.CurrentStock.ProdClass1) ? "" : this.CurrentStock.ProdClass1;
                stock.ProdClass1 = prodclass1;
                string extProeName = string.IsNullOrEmpty(this.CurrentStock.AddProdName) ? "" : this.CurrentStock.AddProdName;
                stock.AddProdName = extProeName;

                // Added to the list whether or not the gateway is connected, and without a
                // duplicate check, so two add clicks give two entries. This path does not write to
                // the local table.
                OptionalStocks.Add(stock);
                if (H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
                {
                    // The stkcodes value is the bare product code, without the "2," prefix the
                    // constructor adds.
                    string cmdInfo = string.Format("addUrl?groupid={0}&groupname={1}&stkcodes={2}", 101, "自选股", this.CurrentStock.ProdCode);
                    //添加自选股
                    H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.Req.RealTime.SendPushRequest(App.RealTimeReqHandler, cmdInfo);
                }
                #endregion
                #endregion
            }
            else
            {
                #region 删除自选股
                // Market code is set on the record, but the delete conditions below match only
                // stock code and group.
                S_T_Common_Stock_Group _stInfo = new S_T_Common_Stock_Group();
                _stInfo.StkCode = this.CurrentStock.ProdCode;
                _stInfo.StkCodeMakret = this.CurrentStock.MarketCode;
                _stInfo.StkGroupId = 101;

                // This first delete matches on stock code within group 101. Its row count
                // decides whether the in-memory list is updated below.
                int count = PublicSqlite.H5Sqlite.ExecuteNonQuery(Builder.GetDataTable(QueryStockInGroupCondition.Delete().Where(QueryStockInGroupCondition.And(QueryStockInGroupCondition.STKCODE, _stInfo.StkCode),
                       QueryStockInGroupCondition.And(QueryStockInGroupCondition.STKGROUPID, _stInfo.StkGroupId))));

                // Connected: the gateway is also told to drop the code from group 101.
                if (H5SdkService.GetInstance(this.App.H5Login.GwIP).IsConnect())
                {
                    string cmdInfo = string.Format("deleteUrl?groupid={0}&groupname={1}&stkcodes={2}", _stInfo.StkGroupId, "自选股", _stInfo.StkCode);
                    //删除自选股
                    H5SdkService.GetInstance(this.App.H5Login.GwIP).Hq.Req.RealTime.SendPushRequest(App.RealTimeReqHandler, cmdInfo);
                }
                else
                {
                    // Offline, a second delete restricted to group 101 runs, and its count
                    // is added to the first one, so the list entry is removed if either
                    // delete matched rows.
                    count += PublicSqlite.H5Sqlite.Update(Builder.GetDataTable(QueryStockInGroupCondition.Delete().Where(QueryStockInGroupCondition.And(QueryStockInGroupCondition.STKCODE, _stInfo.StkCode),
                       QueryStockInGroupCondition.And(QueryStockInGroupCondition.STKGROUPID, _stInfo.StkGroupId))));
                }

                // Only the first list entry with a matching product code is removed, so a code
                // added twice leaves one entry.
                if (count > 0)
                {
                    for (int i = 0; i < OptionalStocks.Count; i++)
                    {
                        if (OptionalStocks[i].ProdCode == _stInfo.StkCode)
                        {
                            OptionalStocks.RemoveAt(i);
                            break;
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// 加载股票名称
        /// </summary>
        #region 加载股票名称
        public void RefreshStockName(Stock stock)
        {
            // Resets the main view model before the stock changes, then publishes the new stock as
            // SelfCodeInfo for the header.
            App.MainViewModel.Reset();
            CurrentStock = null;
            // Set to null first and then to the stock; the value left in place is the argument
            // itself.
            CurrentStock = stock;
            //刷新头部股票名
            App.MainViewModel.SelfCodeInfo = CurrentStock;
        }
        #endregion
    }
}
