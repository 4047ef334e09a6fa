/*
 * A confirmation window for a buy or sell order. The constructor first fills the single account
 * line in cmbAccount, then creates EntrustDetailViewModel with this window and the order data and
 * binds to it; the view model owns submission, which Enter in the amount box also triggers. Each
 * window reopens at the screen position where the previous one closed, and on closing it copies
 * the chkShowName state into IsCheckShowName for the caller to read.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using PRIVIRIO.Controls.Dialog.ViewModel;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// WinEntrustDetail.xaml 的交互逻辑
    /// </summary>
    public partial class WinEntrustDetail : HsWindow
    {
        #region 字段

        private EntrustDetailViewModel vm;
        /// <summary>
        /// Shared by all instances; -1 means no position has been recorded yet, so the first window
        /// is centred on its owner and later ones open at the stored spot.
        /// </summary>
        private static double winLeft = -1;
        private static double winTop = -1;
        /// <summary>
        /// Set only in OnClosing, so it reflects the checkbox only once the window has begun to
        /// close.
        /// </summary>
        public bool IsCheckShowName = false;
        #endregion 字段

        #region 构造
        //说明：根据买卖参数确定确认界面中需要显示的确认信息内容
        public WinEntrustDetail(EntrustInfoModel model, string entrustWay, bool isMulty = false, int totalAmount = 0)
        {
            InitializeComponent();

            InitBuyContent();
            vm = new EntrustDetailViewModel(this, model, entrustWay, isMulty, totalAmount);
            this.DataContext = vm;

            this.chkShowName.IsChecked = false;
            // The checkbox starts unticked and follows the OpenSafeCheck switch's Enable flag only
            // when that switch is configured.
            if (PRIVIRIO.Controls.HsConfig.HsApolloConfig.Instance().ControlSwitchs.ContainsKey("OpenSafeCheck"))
            {
                this.chkShowName.IsChecked = PRIVIRIO.Controls.HsConfig.HsApolloConfig.Instance().ControlSwitchs["OpenSafeCheck"].Enable;
            }
            #region 说明：窗口位置固定，且位置对称

            if (winLeft != -1 && winTop != -1)
            {
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = winLeft;
                this.Top = winTop;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                winLeft = this.Left;
                winTop = this.Top;

            } 
            #endregion
        } 
        #endregion

        #region 方法
        protected override void OnClosing(CancelEventArgs e)
        {
            // Recording the position here is what makes the next window open where this one
            // closed.
            winLeft = this.Left;
            winTop = this.Top;
            if (chkShowName.IsChecked == true)
            {
                this.IsCheckShowName = true;
            }
            else
            {
                this.IsCheckShowName = false;
            }
            base.OnClosing(e);
        }

        //买入卖出资金显示
        private void InitBuyContent()
        {
            string convNo;
            string accNo;
            if (PRIVIRIO.Controls.HsConfig.HsApolloConfig.Instance().ControlSwitchs.ContainsKey("OpenSafeCheck"))
            {
                // YwCode is used only when the OpenSafeCheck switch exists, is enabled and the
                // trade right code for that key is configured; every other case falls back to
                // YybCode.
                if (PRIVIRIO.Controls.HsConfig.HsApolloConfig.Instance().ControlSwitchs["OpenSafeCheck"].Enable && TradeConfigManager.Instance().GetTradeRightCode("高危产品分配码") != null)
                {
                    convNo = LoginManager.Instance().m_fundInfoModel.YwCode;
                }
                else
                {
                    convNo = LoginManager.Instance().m_fundInfoModel.YybCode;
                }
            }
            else
            {
                convNo = LoginManager.Instance().m_fundInfoModel.YybCode;
            }
            // The shareholder account replaces the fund account only when DataFlag is 3 and
            // SallFlag is 1 together.
            if (TradeConfigManager.Instance().DataFlag == 3 && TradeConfigManager.Instance().SallFlag == 1)
            {
                accNo = LoginManager.Instance().m_fundInfoModel.ShareholderAcc;
            }
            else
            {
                accNo = LoginManager.Instance().PubTotalInfoModel.FundAccount;
            }
            // Rule text 16 is used as a format string, with convNo, YybName and accNo as arguments
            // 0, 1 and 2; this line is the only item, so index 0 selects it.
            cmbAccount.Items.Add(string.Format(GetTradeRuleText.GetTradeRuleText.GetRuleText(16), convNo, LoginManager.Instance().m_fundInfoModel.YybName, accNo));
            cmbAccount.SelectedIndex = 0;
        }

        //窗口关闭时，关闭当前窗口并进行相应处理
        private void CloseCurWin()
        {
            this.Close();
        }

        public EntrustDetailViewModel GetVM()
        {
            return vm;
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 窗口加载事件，设置锁定光标范围
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Load_SetFocus(object sender, RoutedEventArgs e)
        {
            // A disabled amount box cannot take focus, so focus goes to ZhaiCode instead.
            if (txtAmount.IsEnabled)
            {
                txtAmount.Focus();
            }
            else
            {
                ZhaiCode.Focus();
            }
        }

        #endregion
        #region 回车提交委托
        /// <summary>
        /// 回车提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter calls the view model's SubmitCommand with a null parameter.
                vm.SubmitCommand.Execute(null);
            }
        }
        #endregion 回车提交委托
        #region 数量框失去焦点事件
        /// <summary>
        /// 数量框失去焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            Double amount = this.txtAmount.Value;
            // Only whole multiples of 100 enable submission: 300 leaves remainder 0 and enables
            // btnSubmit, while 250 leaves 50 and disables it; the check runs only when the box
            // loses focus.
            if (amount % 100 != 0)
            {
                this.btnSubmit.IsEnabled = false;
            }
            else
            {
                this.btnSubmit.IsEnabled = true;
            }
        }
        #endregion 数量框失去焦点事件
        #region 做市选择
        private void rbtnMaker_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion 做市选择
    }
}
