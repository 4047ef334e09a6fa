using System;
using System.Windows;
using System.Windows.Controls;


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
        /// <summary>
        /// Has a public setter with no default, so it stays null until a caller assigns it.
        /// </summary>
        public AnalyseMainViewModel ViewModel
        {
            get;
            set;
        }
        #endregion

  

        #region 宽度变化的相关变量
        /// <summary>
        /// Holds a width for quoColumn. In XAML that column is Auto-sized and the splitter beside
        /// it resizes it.
        /// </summary>
        private double _quoColWidth;                 // 行情的宽度列宽度
        #endregion 

        #region  构造函数

          public AnalyseMain()
        {
            // Must run before any named element such as quoPanel or quoColumn is used. Those
            // fields are null until then.
            InitializeComponent();

        }
          #region 事件
          private void onQuoteStockChangeEvent(object sender, EventArgs e)//行情联动响应事件
          {
             
          }
          public void ServerInit_Success(object sender, EventArgs e)
          {
              
          }
        #endregion
        private void f10MaxActionClick(object sender, InfomationForm.MaxEventArgs e)
        {
           
        }
   
        #endregion





        #region 保存快照相关
        #endregion

      

    
        #region 菜单切换相关函数
  

      

        #region  与PluginFramework 的接口方法实现
        /// <summary>
        /// Along with viewModelId, this is part of RegeditViewModel, which the host uses to
        /// identify this view.
        /// </summary>
        public string viewModelName { get; set; }
        public int viewModelId { get; set; }

        public void InitialInterface()
        {
      
        }


        public void PanelChanged()
        {
            
        }

        public void PanelSelectChanged()
        {
         
        }
        #endregion

     

      
        #endregion



        #region 修改指标栏选择变化事件函数
        /// <summary>
        /// Bound to the tab control's SelectionChanged in XAML. That routed event bubbles, so
        /// selectors inside the tab pages can also raise it here, not just tab switches.
        /// </summary>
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
            
        }
        #endregion 
       
     
        #region 重载事件

        /// <summary>
        /// Wired to the control's SizeChanged in XAML. Renaming this handler breaks the markup.
        /// </summary>
        void AnalysePlugin_SizeChanged(object sender, SizeChangedEventArgs e)
        {
          
        }
        /// <summary>
        /// Wired to Loaded in XAML. The named child controls exist by then, but the host may not
        /// have set ViewModel yet.
        /// </summary>
        private void AnalysePlugin_Loaded(object sender, RoutedEventArgs e)
        {
           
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
        }
        #endregion

     
        #region 实现RegistEventIF

        /// <summary>
        /// RegistEvent and CancelEvent are the RegistEventIF pair. Keep them symmetric so each
        /// subscription made here is removed there.
        /// </summary>
        public void RegistEvent()
        {
        }

        public void CancelEvent()
        {            
        }

        private void onConnectSuccess(object sender, EventArgs e)
        {

        }
        #endregion

        #region 设置k线权限

        public void SetKLineAuthority(bool bShowKline)
        {
           
        }

        #endregion
    }
}
