/*
 * Shows a stock-analysis view with tabbed pages (time-sharing chart, K-line chart, information
 * form, tick list and price breakdown) next to a quote panel. When the quoted product changes, the
 * quote service connects or the server finishes initialising, the handlers queue
 * RefreshCurrentStock on the UI thread, and it passes Database.QuoteStock to each page.
 * RegistEvent has to run before these updates can arrive. It is called from both Loaded and
 * InitialInterface, and it cancels first so handlers are not attached twice. Maximising the
 * information form hides the quote column, and restoring it brings back the saved width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Service.H5Sdk;


using PRIVIRIO.Controls;
using TORREBEX.WPF.Controls;

using COM.Interface;
using COM.Model;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using PRIVIRIO.Mkt.AnalyseStock.View;



using COM.Layout;

using DB.Database;
using COM.XmlOperate;



namespace PRIVIRIO.Mkt.AnalyseStock 
     
{
    ///<summary>
    /// 用户控件
    ///</summary>
    public partial class AnalyseMain : UserControl,RegeditViewModel,RegistEventIF, ShowPluginIntFace 
    {
        #region 视图模型
        public AnalyseMainViewModel ViewModel
        {
            get;
            set;
        }
        #endregion

  

        #region 宽度变化的相关变量
        /// <summary>
        /// Holds zero until the information form is first maximised, and restoring then falls back
        /// to Auto.
        /// </summary>
        private double _quoColWidth;                 // 行情的宽度列宽度
        #endregion 

        #region  构造函数

          public AnalyseMain()
        {
            // The analysis view models look their texts up in the application's resources.
            var resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/PRIVIRIO.Mkt.AnalyseStock;component/src/Themes/AnalyseResources.xaml") };
            // Merging is skipped when no application object exists, or when a "Str_Optional"
            // resource is already present.
            if (Application.Current != null && !Application.Current.Resources.Contains("Str_Optional"))
                Application.Current.Resources.MergedDictionaries.Add(resources);

            InitializeComponent();

            // The tab controls exist only after InitializeComponent, so their headers are set
            // here.
            TabChartTime.Header = "分时";
            TabKLine.Header = "K线";
            TabBasicData.Header = "资料";
            TabFOne.Header = "分笔";
            TabPrice.Header = "分价";
            ct_infomationForm.MaxActionClick += f10MaxActionClick;
            PreviewKeyDown += AnalysePlugin_PreviewKeyDown;
        }
          #region 事件
          private void onQuoteStockChangeEvent(object sender, EventArgs e)//行情联动响应事件
          {
              // The event may be raised off the UI thread, so the refresh is queued on the
              // dispatcher rather than run inline.
              Dispatcher.BeginInvoke(new Action(RefreshCurrentStock));
          }
          public void ServerInit_Success(object sender, EventArgs e)
          {
              // QuotationInited is raised before the refresh, and both run on the UI thread in
              // that order.
              Dispatcher.BeginInvoke(new Action(() =>
              {
                  IUV.Solution.GlobalEventControl.RaiseEvent(IUV.Solution.GlobalEventVars.QuotationInited, null);
                  RefreshCurrentStock();
              }));
          }
        #endregion
        private void f10MaxActionClick(object sender, InfomationForm.MaxEventArgs e)
        {
            // The information page takes the quote panel's width while maximised.
            if (e.IsMaxAction)
            {
                // ActualWidth is read before the width becomes zero, so restoring uses the
                // rendered width even if the column was sized as Auto or star.
                _quoColWidth = quoColumn.ActualWidth;
                quoColumn.Width = new GridLength(0);
            }
            else
            {
                // For example, a saved width of 320 restores a 320-pixel column.
                quoColumn.Width = _quoColWidth > 0 ? new GridLength(_quoColWidth) : GridLength.Auto;
            }
        }
   
        #endregion





        #region 保存快照相关
        #endregion

      

    
        #region 菜单切换相关函数
  

      

        #region  与PluginFramework 的接口方法实现
        public string viewModelName { get; set; }
        public int viewModelId { get; set; }

        public void InitialInterface()
        {
            RegistEvent();
            RefreshCurrentStock();
        }


        public void PanelChanged()
        {
            RefreshCurrentStock();
        }

        public void PanelSelectChanged()
        {
         
        }
        #endregion

     

      
        #endregion



        #region 修改指标栏选择变化事件函数
        private void listBoxSimpleMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void listBoxSimpleMenuSelectionChanged()
        {
 
        }

        #endregion


     
      
        #region 外部数据接口测试代码
        public  void RefreshCurrentStock()
        {
            // Each page follows the quoted product (Database.QuoteStock); the tick list gets it
            // through QuoteUtil on its own.
            var stock = DB.Database.Database.QuoteStock;
            // With no product or an empty code, the pages keep whatever they showed before.
            if (stock == null || string.IsNullOrEmpty(stock.ProdCode))
                return;
            ct_trendChart.ChangeStock(stock);
            ct_KLineChart.ChangeStock(stock);
            ct_infomationForm.LoadInfomation(stock);
            // The price page is updated through its view model instead of a ChangeStock call.
            ct_separatePrice.ViewModel.OnQuoteStockChanged(stock);
        }
        #endregion 
       
     
        #region 重载事件

        void AnalysePlugin_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Forwards resizes to the price page's view model, which handles its own layout.
            ct_separatePrice.ViewModel.AnalysePlugin_SizeChanged();
        }
        private void AnalysePlugin_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, and this is harmless because RegistEvent
            // unsubscribes before subscribing.
            RegistEvent();
            RefreshCurrentStock();
        }

  

        #endregion

      
       
        #region 改变各幅图的屏幕显示幅值
        /// <summary>
        /// 改变各幅图的屏幕显示幅值
        /// </summary>
        public void SetAnalyseZIndexFormer()
        {
            
        }
  
        #endregion



        #region 设置分析图的类型
        /// <summary>
        /// 根据当前的左右分屏标识，设置chartctrl 屏幕显示类型
        /// </summary>
        public void SetchartctrlMulteType()
        {
         
        }
        #endregion

        #region ShowPlugin接口实现
        public void SetQuotePanelContinueVisible(int menuId)
        {
            
        }

        public void AddObjectListData()
        {
        }

        public void ChangePlugin(int id)
        {
            // An out-of-range id is ignored. With three menu items, for example, id 3 leaves the
            // selection unchanged.
            if (id >= 0 && id < listBoxSimpleMenu.Items.Count)
                listBoxSimpleMenu.SelectedIndex = id;
        }
        #endregion

     
        #region 实现RegistEventIF

        public void RegistEvent()
        {
            // In C#, removing a handler that was never added does nothing, so cancelling first
            // prevents duplicate subscriptions on repeated calls.
            CancelEvent();
            DB.Database.Database.OnQuoteStockChangeEvent += onQuoteStockChangeEvent;
            QuoteService.OnConnectSuccess += onConnectSuccess;
            QuoteService.OnServerInitialized += ServerInit_Success;
            // The quote panel manages its own subscriptions and is passed null here.
            quoPanel.RegistEvent(null);
        }

        public void CancelEvent()
        {            
            // Each removal must mirror a subscription in RegistEvent, or the control keeps
            // receiving events after cancelling.
            DB.Database.Database.OnQuoteStockChangeEvent -= onQuoteStockChangeEvent;
            QuoteService.OnConnectSuccess -= onConnectSuccess;
            QuoteService.OnServerInitialized -= ServerInit_Success;
            quoPanel.CancelEvent();
        }

        private void onConnectSuccess(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(RefreshCurrentStock));
        }
        #endregion

        #region 设置k线权限

        public void SetKLineAuthority(bool bShowKline)
        {
            // Collapsed removes the K-line tab header entirely instead of leaving an empty slot.
            TabKLine.Visibility = bShowKline ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }
}
