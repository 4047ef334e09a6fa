/*
 * Shows an account notice window whose text block holds a format template that is filled with Info
 * once the window loads. InitTimer arms a 30-minute DispatcherTimer whose Tick runs CloseInfo to
 * collapse and close the window.
 */
using TORREBEX.WPF.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// AccountNotice.xaml 的交互逻辑
    /// </summary>
    public partial class AccountNotice : HsWindow
    {
        private int count;
        private DispatcherTimer _timer;

        #region 实现单例

        private static AccountNotice instance;

        public AccountNotice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化计时器
        /// </summary>
        private void InitTimer()
        {
            _timer = new DispatcherTimer();

            //定时器触发时间为30分钟
            _timer.Interval = new TimeSpan(0, 30, 0);

            _timer.Tick += CloseInfo;

            _timer.Start();
        }

        /// <summary>
        /// 关闭消息通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseInfo(object sender, EventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;

            this.Close();
        }

        #endregion

        /// <summary>
        /// Info is a plain backing field with no change notification, so it must be set before
        /// Loaded to appear in the text.
        /// </summary>
        private string _info;
        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The XAML text is the template, so "Account {0} locked" with Info "A1" becomes
            // "Account A1 locked".
            this.txtInfo.Text = string.Format(this.txtInfo.Text, Info);
        }

    }
}
