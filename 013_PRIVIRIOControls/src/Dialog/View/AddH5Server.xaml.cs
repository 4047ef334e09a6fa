/*
 * Collects a name, address and port for a new server endpoint. The add button, or Enter in an
 * input box, validates the three boxes, builds an H5Endpoint into newH5Server, sets newSuccess and
 * closes, and the caller reads both fields after the window closes. Cancel closes without touching
 * them, so newSuccess stays false and newH5Server stays null.
 */
using COM.Model;
using TORREBEX.WPF.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// AddH5Server.xaml 的交互逻辑
    /// </summary>
    public partial class AddH5Server : HsWindow
    {
        #region 变量
        internal static AddH5Server Instance;

        /// <summary>
        /// 新的服务器
        /// </summary>
        public H5Endpoint newH5Server;

        /// <summary>
        /// It becomes true only after a valid endpoint is built, so callers check it before reading
        /// newH5Server.
        /// </summary>
        public bool newSuccess = false;
        #endregion

        #region C\C++
        #endregion

        #region 构造函数
        public AddH5Server()
        {
            InitializeComponent();
        }

        private void BtnAddH5Server_Click(object sender, RoutedEventArgs e)
        {
            // Trim is used only for this check, so whitespace-only input is rejected, while the
            // stored name and address keep their surrounding spaces.
            if (this.txtServerName.Text.Trim().Length == 0 || this.txtServerIp.Text.Trim().Length == 0 || this.txtServerPoint.Text.Trim().Length == 0)
            {
                MessageBox.Show("请输入完整的IP和端口信息.");
            }
            else
            {
                string serverName = this.txtServerName.Text;
                string serverIp = this.txtServerIp.Text;
                // The emptiness check allows untrimmed spaces and non-numbers, so text like "abc"
                // or "70000" fails ushort.TryParse and is reported; a valid port lies in 0 to 65535.
                ushort port;
                if (!ushort.TryParse(this.txtServerPoint.Text, out port))
                {
                    MessageBox.Show("请输入完整的IP和端口信息.");
                    return;
                }

                newH5Server = new H5Endpoint()
                {
                    Name = serverName,
                    Address = serverIp,
                    Port = port,
                };

                // The flag is set before Close so it is already true when the caller resumes after
                // the window closes.
                this.newSuccess = true;
                this.Close();
            }

        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 输入框相应回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnterKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Passing null event args works because the click handler never reads them.
                BtnAddH5Server_Click(sender, null);
            }
        }

        #endregion

        #region 界面方法
        #endregion

        #region 页面事件
        #endregion

        #region 消息处理

        #endregion

        #region 外部方法
        #endregion

        #region 单次事件定义 
        #endregion

        #region 周期事件定义
        #endregion

        #region 其它
        #endregion
    }
}
