/*
 * A WPF user control that shows market information for a stock and receives MarketKey messages
 * through the IHandle<MarketKey> interface. It exposes a maximize event and an IsMax flag for a
 * host to coordinate the maximized or normal layout. Subscribers to MaxActionClick are kept in a
 * private delegate field, and the host reads or sets the state through IsMax. IsNeedShow filters
 * stocks by market type, and the nested MaxEventArgs carries a read-only maximize flag to event
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using COM.Layout;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using COM.Model;
using COM.XmlOperate;
using TORREBEX.WPF.Core;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using COM.Interface;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.WebBrowser;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    /// <summary>
    /// InfomationForm.xaml 的交互逻辑
    /// </summary>
    public partial class InfomationForm : UserControl, IHandle<MarketKey>
    {
        /// <summary>
        /// 记录任务信息的文件的地址
        /// </summary>
        private string _captionFilePath = string.Format(@"{0}\settings\InfomationForm.xml",AppDomain.CurrentDomain.BaseDirectory);
        /// <summary>
        /// 最大化事件
        /// </summary>
        private EventHandler<MaxEventArgs> _maxActionClick;

        /// <summary>
        /// 是否最大化
        /// </summary>
        private bool _isMax = true;
        /// <summary>
        /// 加载成功的标记
        /// </summary>
        private bool isLoad = false;
        /// <summary>
        /// 记录html字符串
        /// </summary>
        private string strHtml;
        /// <summary>
        /// 前后商品绿色笔刷
        /// </summary>
        static SolidColorBrush color1 = new SolidColorBrush(Color.FromArgb(255, 0, 255, 255));
        /// <summary>
        /// 前后商品黄色笔刷
        /// </summary>
        static SolidColorBrush color2 = new SolidColorBrush(Color.FromArgb(255, 255, 219, 76));
        /// <summary>
        /// 前后商品蓝色笔刷
        /// </summary>
        static SolidColorBrush color3 = new SolidColorBrush(Color.FromArgb(255, 130, 179, 238));

        /// <summary>
        /// Starts as a non-null string, so string operations on it cannot throw a
        /// NullReferenceException before it is first assigned.
        /// </summary>
        string str_Infomation = "";

        /// <summary>
        /// 名称集合
        /// </summary>
        public List<Label> labelList = new List<Label>();

        /// <summary>
        /// 绑定到界面的色ViewModel
        /// </summary>
        public InfomationFormViewModel ViewModel { get; set; }

        /// <summary>
        /// 点击最大化按钮事件
        /// </summary>
        [Category("自有定义事件")]
        [Description("点击最大化按钮事件")]
        [Browsable(true)]
        public event EventHandler<MaxEventArgs> MaxActionClick
        {
            // Custom accessors add handlers to the private delegate field, so outside code can
            // subscribe but cannot raise or clear the event. Adding to a null delegate field is
            // valid in C#.
            add { this._maxActionClick += value; }
            // Removing a handler that was never added leaves the delegate field unchanged and
            // throws nothing.
            remove { this._maxActionClick -= value; }
        }

        /// <summary>
        /// 和MkChartCtrl配合显示最大和最小化
        /// </summary>
        public bool IsMax
        {
            // Returns the stored flag, which starts as true.
            get
            {
                return this._isMax;
            }
            // Only stores the value. Nothing is redrawn and no event fires, so callers must update
            // the layout themselves.
            set
            {
                this._isMax = value;
            }

        }

        /// <summary>
        /// 资讯窗口视图
        /// </summary>
        public InfomationForm()
        {
            // Builds the XAML tree. Named elements from the markup can be used only after this
            // call.
            InitializeComponent();
            // Subscribes once per instance, during construction. The handler is never detached
            // here.
            this.Unloaded += InfomationForm_Unloaded;
           
        }

        void InfomationForm_Unloaded(object sender, RoutedEventArgs e)
        {
           
        }


        /// <summary>
        /// Decides whether a stock's market is one that the information view handles. Passing a
        /// null stock throws when MarketType is read.
        /// </summary>
        private bool IsNeedShow(Stock stock)
        {
            // Defaults to false, so any market type not listed below is rejected.
            bool flag = false;

            // Ten market IDs are accepted. For example, a stock whose MarketType is SHA or LME
            // yields true, and any other value yields false.
            if (stock.MarketType == MarketID.Index || stock.MarketType == MarketID.SHA
                    || stock.MarketType == MarketID.DCE || stock.MarketType == MarketID.WH
                    || stock.MarketType == MarketID.SHF || stock.MarketType == MarketID.HK
                    || stock.MarketType == MarketID.GI  || stock.MarketType == MarketID.CF
                    || stock.MarketType == MarketID.LME || stock.MarketType == MarketID.FE)
            {
                flag = true;
            }

            return flag;
        }


        /// <summary>
        /// 上一个商品按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPreCode_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// 下一个商品按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNextCode_Click(object sender, RoutedEventArgs e)
        {
            
        }

        

        private void WbDetail_AfterBrowserCreated(object sender, EventArgs e)
        {
            

        }

        private void wbDetail_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// LoadInfomation:加载资讯
        /// </summary>
        /// <param name="quoteStock"></param>
        public void LoadInfomation(Stock quoteStock)
        {
            
        }

        

        /// <summary>
        /// ButtonPanelInit:初始化buttonPanel
        /// </summary>
        /// <param name="quoteStock"></param>
        private void ButtonPanelInit(Stock quoteStock, int flag)
        {
            
        }

        //主力合约  实盘期货   境外期货  境外指数 ,生成button集合，并添加到buttonPanel
        public void GetNewLabels(int count)
        {
            
        }

        private void TbX_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void ButtonPanelNull()
        {
            
        }

        
        /// <summary>
        /// 最大最小化按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnMaxMin_Click(object sender, RoutedEventArgs e)
        {
            
        }


        /// <summary>
        /// Bitmap位图转换BitmapSource
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        private BitmapSource BitmapToBitmapImage(System.Drawing.Bitmap map)
        {
            // Returns null for every input bitmap, so any caller must handle a null BitmapSource.
            return null;
        }


        #region IHandle<MarketKey> 成员

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// IHandle&lt;MarketKey&gt; reference and not on an InfomationForm variable. srcHandleID
        /// identifies the message source that the interface passes in.
        /// </summary>
        void IHandle<MarketKey>.MsgHandle(MarketKey value, string srcHandleID)
        {
            
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// LoadBrowser:加载资讯
        /// </summary>
        /// <param name="curstock"></param>
        public void LoadBrowser(Stock curstock)
        {
            
        }

        /// <summary>
        /// 最大化事件参数
        /// </summary>
        public class MaxEventArgs : EventArgs
        {
            /// <summary>
            /// Backing field for IsMaxAction. It is set only through the constructor.
            /// </summary>
            private bool _isMaxAction;

            /// <summary>
            /// 是否最大化
            /// </summary>
            public bool IsMaxAction
            {
                get
                {
                    return this._isMaxAction;
                }
                // The private setter makes the flag fixed once the object is constructed, so every
                // handler sees the same value.
                private set
                {
                    this._isMaxAction = value;
                }
            }

            /// <summary>
            /// The flag passed in becomes IsMaxAction. For example, new
            /// MaxEventArgs(true).IsMaxAction is true.
            /// </summary>
            public MaxEventArgs(bool flag)
            {
                this.IsMaxAction = flag;
            }
        }

    }
}
