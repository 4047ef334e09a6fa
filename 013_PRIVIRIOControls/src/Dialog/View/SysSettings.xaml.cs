/*
 * Settings window whose data context is a new SysSetViewModel, created when the window raises
 * Loaded. The OK button handler has no body, so it changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using PRIVIRIO.Controls.Dialog.ViewModel;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// SysSettings.xaml 的交互逻辑
    /// </summary>
    public partial class SysSettings : HsWindow
    {
        #region 初始化

        #region 构造函数

        public SysSettings()
            : base()
        {
            InitializeComponent();
            //初始化相关参数
            this.Loaded += OnOptions_Loaded;
        }

        #endregion

        #region UI事件

        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnOptions_Loaded(object sender, RoutedEventArgs e)
        {
            // Each Loaded event builds a fresh view model and replaces any earlier DataContext.
            DataContext = new SysSetViewModel();
        }

        #endregion

        #region 按钮

        /// <summary>
        /// 确定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBtnOk_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #endregion

    }
}
