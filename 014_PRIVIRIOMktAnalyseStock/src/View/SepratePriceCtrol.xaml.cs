/*
 * Drives a price and volume split view that compares two stock slots held in
 * SepratePriceViewModel. On Loaded, the control adjusts the second grid's columns and seeds slot
 * one from the module's XML config. Incoming MarketKey messages fill slot one or slot two and then
 * call ChangeAnalyseStock, which loads cached history or starts downloads. Timed calculation
 * starts only when both slots are ready. When a quick history request completes, the handler
 * resets both slots, loads the product's first stock into slot one and requests quick history
 * again. Unloaded releases the timer, the singleton and the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Threading;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;
using System.Data.SqlClient;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using COM.Interface;
using DB.Database;
using COM.Model;
using COM.XmlOperate;
namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    /// <summary>
    /// SepratePriceCtrol.xaml 的交互逻辑
    /// </summary>
    public partial class SepratePriceCtrol : UserControl, IHandle<MarketKey>
    {
        public SepratePriceViewModel ViewModel { get; set; }

        private int IndexStock = 0;
        public SepratePriceCtrol()
        {
            InitializeComponent();
            ViewModel = new SepratePriceViewModel();
            ViewModel.GetQuickHisDataCompleted += PriceCtrlEventFunc;
            
        }

        /// <summary>
        /// 响应窗口關閉時消息注冊釋放的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SepratePriceCtrol_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded undoes the setup from the constructor and from Loaded, so the view model no
            // longer calls back into this control. This handler also removes itself, so it runs
            // only once.
            ViewModel.ClearSingleton();
            ViewModel.GetQuickHisDataCompleted -= PriceCtrlEventFunc;
            ViewModel.ClearTimerData();
            this.Loaded -= new RoutedEventHandler(sepratePriceCtrl_Loaded);
            this.Unloaded -= SepratePriceCtrol_Unloaded;
        }

        /// <summary>
        /// 价量分割函数回调方法
        /// </summary>
        private void PriceCtrlEventFunc(string strProduceCode)
        {
            // Both slots are cleared before the lookup. If the product has no stock, the method
            // returns with both market codes at 0, and ChangeAnalyseStock cannot start a
            // calculation until messages fill the slots again.
            ViewModel.DiffPriceOne.StockTypeCode = 0;
            ViewModel.DiffPriceOne.StockCode = "";
            ViewModel.DiffPriceTwo.StockTypeCode = 0;
            ViewModel.DiffPriceTwo.StockCode = "";
            // 首先清除掉原有数据
            ViewModel.DiffPriceOne.QuotationList.Clear();
            List<QuotationInfoModel> lisStock = ViewModel.GetMarketProductionInfo(strProduceCode);

            // 先检测数据库中是否包含有产品信息，如果包含则需要取出来
            if (lisStock == null || lisStock.Count <= 0)
                return; 
            // Only the first matching stock is used, with its Market value converted to the
            // integer market code.
            ViewModel.SetSingStockToList(ViewModel.DiffPriceOne, Convert.ToInt32(lisStock[0].Market), lisStock[0].Code);
            this.sepratePriceCtrl.DataContext = ViewModel;
            ViewModel.GetIfFocus(lisStock[0].Code);
            // Only slot one's fields are copied into the request here, so ITag2 and Stamp2 keep
            // whatever values they last held.
            ViewModel.HisDay.ITag1 = ViewModel.DiffPriceOne.StockTypeCode;
            ViewModel.HisDay.Stamp1 = ViewModel.DiffPriceOne.StockCode;
            ViewModel.HisDay.Adjustment = ViewModel.Adjustment;
            ViewModel.HisDay.Frequency = ViewModel.TimeType;
            ViewModel.HisDay.End = ViewModel.EndDate;
            ViewModel.GetQuickHisData();
        }

        private void sepratePriceCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            // Set up once: a tab shows the screen again and again, and the columns below are removed.
            this.Loaded -= new RoutedEventHandler(sepratePriceCtrl_Loaded);
            HsDataGridColumn priceTwo = this.dg_diffPriceTwo.Columns[1];
            priceTwo.CellTemplate.Resources["stockName"] = "成交额";
            HsDataGridColumn vTwo = this.dg_diffPriceTwo.Columns[2];
            vTwo.CellTemplate.Resources["stockName"] = "累计量";
            // Column 5 is removed before column 3 so that index 5 still points at the original
            // column. Removing column 3 first would shift that column to index 4, and RemoveAt(5)
            // would then drop a different column.
            this.dg_diffPriceTwo.Columns.RemoveAt(5);
            this.dg_diffPriceTwo.Columns.RemoveAt(3);
            // 读取XML信息
            ModuleInfo mInfo = XmlOperator.GetModuleInfoByPath(Module.GetCurrentModule().Path);
            // The module's config pointer is bound to an XML reader, and the list under the
            // mainCode node seeds slot one. If that list is null or empty, the slot stays unset.
            IntPtr jumpConfig = mInfo.GetParamValue("JumpTabDemo_Config");
            IXmlReader jumpXml = DLLImport.CreateXmlReader();
            jumpXml.BindData(jumpConfig, EnumXmlBindType.BindByPtr);

            // 读取主代码的部分
            IntPtr mainCode = jumpXml.GetSubNodePtrByName("mainCode");
            List<StockInfo> lisStock = jumpXml.GetNodeValue<List<StockInfo>>(mainCode, "main");
            if (lisStock == null || lisStock.Count <= 0)
                return;
            ViewModel.SetSingStockToList(ViewModel.DiffPriceOne, lisStock[0].StockType, lisStock[0].StockCode);

        }
        

        #region IHandle<MarketKey> 成员

        /// <summary>
        /// 收到消息
        /// </summary>
        /// <param name="value"></param>
        /// <param name="srcHandleID"></param>
        void IHandle<MarketKey>.MsgHandle(MarketKey value, string srcHandleID)
        {
            // Only messages whose Stamp is -3 are handled. ChannelType 1101 fills slot one and
            // marks the change as upward, and 1102 fills slot two. Any other channel type leaves
            // both slots unchanged but still refreshes focus and reruns the analysis.
            bool isUpward = false;
            // 通过上到下的导航有channel event
            if (value.Stamp == -3)
            {
                if (value.ChannelType == 1101)
                {
                    isUpward = true;
                    ViewModel.DiffPriceOne.StockCode = value.Code; 
                    ViewModel.DiffPriceOne.StockTypeCode = value.MarketType;
                    ViewModel.SetSingStockToList(ViewModel.DiffPriceOne, value.MarketType, value.Code);
                }
                else if (value.ChannelType == 1102)
                {
                    ViewModel.DiffPriceTwo.StockCode = value.Code;
                    ViewModel.DiffPriceTwo.StockTypeCode = value.MarketType;
                    ViewModel.SetSingStockToList(ViewModel.DiffPriceTwo, value.MarketType, value.Code);
                }
                ViewModel.GetIfFocus(value.Code);
                ChangeAnalyseStock(isUpward);                
            }
        }

        #endregion

        /// <summary>
        /// 有选中或者导航信息产生时更新数据
        /// </summary>
        private void ChangeAnalyseStock(bool isUpward)
        {
            // Both slots and the shared adjustment, frequency and end date are copied into HisDay
            // before any cache load or download begins.
            ViewModel.HisDay.ITag1 = ViewModel.DiffPriceOne.StockTypeCode;
            ViewModel.HisDay.Stamp1 = ViewModel.DiffPriceOne.StockCode;
            ViewModel.HisDay.ITag2 = ViewModel.DiffPriceTwo.StockTypeCode;
            ViewModel.HisDay.Stamp2 = ViewModel.DiffPriceTwo.StockCode;
            ViewModel.HisDay.Adjustment = ViewModel.Adjustment;
            ViewModel.HisDay.Frequency = ViewModel.TimeType;
            ViewModel.HisDay.End = ViewModel.EndDate;

            bool bBlnCalc = false;
            // For each slot without cached history, any pending GetHisData package is aborted
            // before a new download starts. Slot two is skipped when the change is upward.
            // Example: slot one is cached, slot two is not, and the change is not upward, so one
            // download starts and bBlnCalc becomes true.
            if (!ViewModel.LoadHisCacheData(1))
            {
                // 先计算是否需要下载数据
                ViewModel.GetChartCurveDataCompleted = false;
                CPackage pg = ViewModel.HisProvider.GetPackage("GetHisData");
                if (pg != null)
                    ViewModel.HisProvider.AbordPackage(pg);
                ViewModel.GetEverydayHisData();
                bBlnCalc = true;
            }
            if (!ViewModel.LoadHisCacheData(2) && isUpward == false)
            {
                // 先计算是否需要下载数据
                ViewModel.GetChartCurveDataCompleted = false;
                CPackage pg = ViewModel.HisProvider.GetPackage("GetHisData");
                if (pg!=null)
                    ViewModel.HisProvider.AbordPackage(pg);
                ViewModel.GetEverydayHisData();

                bBlnCalc = true;
            }
            if (bBlnCalc == false) // 有一支股票需要下载数据的情况下不能开启计算
            {
                // Calculation starts only when no download was begun and both slots have a nonzero
                // market type. In that case the cache flag is set first, then the timed task
                // starts.
                if (ViewModel.DiffPriceOne.StockTypeCode != 0 && ViewModel.DiffPriceTwo.StockTypeCode != 0)
                {
                    ViewModel.BStockExistCacheData = true;// 设置已存在缓存的数据
                    ViewModel.QuickHisTimerTask(0.01, -1); // 定时按照一定频度进行计算
                }
            }
        }
    }
}
