/*
 * Edits a server endpoint from a name, address and port. The change button, or Enter in an input
 * box, checks that no box is blank and that the port parses, then stores a new H5Endpoint in
 * changeH5Server, sets isChangeSuccess and closes, and the caller reads both fields after the
 * window closes. Invalid input shows a message and keeps the dialog open, and Cancel closes and
 * leaves isChangeSuccess false.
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
    /// ChagneServer.xaml 的交互逻辑
    /// </summary>
    public partial class ChagneServer : HsWindow
    {
        #region 变量
        private static ChagneServer Instance;

        /// <summary>
        /// 是否变更成功
        /// </summary>
        public bool isChangeSuccess = false;

        /// <summary>
        /// 变更后的服务节点 
        /// </summary>
        public H5Endpoint changeH5Server;

        #endregion

        #region C\C++
        #endregion

        #region 构造函数
        public ChagneServer()
        {
            InitializeComponent();
        }
        #endregion

        #region 界面方法
        /// <summary>
        /// 回车键响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnterKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // KeyEventArgs derives from RoutedEventArgs, so the key event args pass straight
                // to the click handler, which never reads them.
                BtChangeH5Server_Click(sender, e);
            }
        }
        #endregion

        #region 页面事件
        /// <summary>
        /// 取消按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //窗口关闭
            this.Close();
        }

        /// <summary>
        /// 更换地址
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtChangeH5Server_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtServerName.Text.Trim().Length == 0 || this.txtServerIp.Text.Trim().Length == 0 || this.txtServerPoint.Text.Trim().Length == 0)
            {
                MessageBox.Show("请输入完整的IP和端口信息.");
            }
            else
            {
                // The stored name and address are not trimmed, so leading or trailing spaces typed
                // in the boxes are kept.
                string serverName = this.txtServerName.Text;
                string serverIp = this.txtServerIp.Text;
                // Non-numeric or out-of-range ports (above 65535) show the message and keep the
                // dialog open.
                ushort port;
                // The default integer style lets TryParse accept surrounding spaces, so " 8080 "
                // yields 8080.
                if (!ushort.TryParse(this.txtServerPoint.Text, out port))
                {
                    MessageBox.Show("请输入完整的IP和端口信息.");
                    return;
                }

                changeH5Server = new H5Endpoint()
                {
                    Name = serverName,
                    Address = serverIp,
                    Port = port,
                };

                // This is the only place the flag becomes true, so a closed dialog with the flag
                // still false means nothing changed.
                isChangeSuccess = true;
                this.Close();
            }
        }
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
