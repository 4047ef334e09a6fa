/*
 * Page for changing the trade password. The constructor loads the label and button texts from the
 * AllEntrustPage display settings. The confirm handler checks the three secure inputs in a fixed
 * order, asks for OK/Cancel, then sends the decoded old and new passwords through
 * T2Operate.ChangePayPwd. Each check stops at the first rule that fails and shows a configured
 * message. The reset button, Refresh and the end of a change attempt all clear the three inputs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Privirio.SpotSale.EntrustAll
{
    /// <summary>
    /// ResetLoginPassword.xaml 的交互逻辑
    /// </summary>
    public partial class ResetLoginPassword : Page
    {
        public ResetLoginPassword()
        {
            InitializeComponent();

            #region 设置控件内容
            stOldPassword.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "OriPassWord");
            stNewPassword.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "NewPassWord");
            stSurePassword.LabelContent = COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "SurePassWord");
            btnConfirm.Content = COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "Change"); ;
            // The cancel button works as a reset button, so its caption is the Reset text.
            btnCancel.Content =  COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "Reset"); 
            #endregion
        }

        #region 重置
        /// <summary>
        /// 重置事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            //清空数据
            stOldPassword.Clear();
            stNewPassword.Clear();
            stSurePassword.Clear();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            //清空数据
            stOldPassword.Clear();
            // Same clearing as the reset button, but public, so callers can empty the form without
            // a click event.
            stNewPassword.Clear();
            stSurePassword.Clear();
        }

        #endregion

        #region 确认
        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            string errInfo = String.Empty;

            #region 信息校验
            //检查原交易密码
            if (stOldPassword.Value == "")
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show(COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "oldPasswordError"));
                return;
            }
            //检查新交易密码
            if (stNewPassword.Value == "")
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show(COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "newPasswordError"));
                return;
            }
            // Reusing the old password is rejected before the confirmation is checked; only the
            // new and confirm inputs are cleared, so the old one need not be retyped.
            if (stNewPassword.Value == stOldPassword.Value)
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show(COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "PasswordError"));
                stNewPassword.Clear();
                stSurePassword.Clear();
                return;
            }
            //检查确认交易密码
            if (stSurePassword.Value == "")
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show(COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "turePasswordError"));
                return;
            }
            // The values are compared as the controls hold them, before any Decode; a mismatch
            // clears both new-password inputs.
            if (stNewPassword.Value != stSurePassword.Value)
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show(COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "PasswordTrueError"));
                stNewPassword.Clear();
                stSurePassword.Clear();
                return;
            }
            #endregion

            #region 执行修改交易密码
            MessageBoxResult result = TORREBEX.WPF.Controls.HsMessageBox.Show(COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "CancelEntrust"), "", MessageBoxButton.OKCancel);
            // None (dialog closed without a choice) and Cancel both stop here without sending
            // anything.
            if (result.Equals(MessageBoxResult.None) || result == MessageBoxResult.Cancel)
            {
                return;
            }

            // Decode turns the secure inputs' stored values into the plain values passed to
            // ChangePayPwd, which returns failure details through errInfo.
            var succeed = COM.T2.T2Operate.ChangePayPwd(TORREBEX.WPF.Controls.HsSecureTextBox.Decode(stOldPassword.Value), TORREBEX.WPF.Controls.HsSecureTextBox.Decode(stNewPassword.Value),
                "交易密码", ref errInfo);
            // The message is either (success text + separator) or (failure text + separator +
            // CurrTime tip), and errInfo is appended in both cases.
            TORREBEX.WPF.Controls.HsMessageBox.Show((succeed ? COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "OperateSucceed") + ",  " : COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "OperateFailed", COM.XmlOperate.enumBizType.error) + ",  " + COM.XmlOperate.IniOperate.GetDisplaySetting("AllEntrustPage", "CurrTime", COM.XmlOperate.enumBizType.tip)) + errInfo);
            #endregion
            //清空数据
            stOldPassword.Clear();
            // The inputs are cleared whether the change succeeded or failed.
            stNewPassword.Clear();
            stSurePassword.Clear();

            return;
        }
        #endregion

    }
}
