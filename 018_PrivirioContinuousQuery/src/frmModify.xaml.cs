/*
 * Builds a new entrust in the reverse direction of an existing one. initModifyInfo must be called
 * first: it stores the original entrust and fills the price, amount, code, account and direction
 * controls. The entrust button then builds the new entrust from a time-based number, the reversed
 * direction, the edited price and amount, and the original's number as CancelNo. A background task
 * sends it to T2 unless a setting turns sending off. The new entrust is also added to the list of
 * the view model from GetInstance.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using TORREBEX.Common;


namespace Privirio.Continuous.Query
{
    /// <summary>
    /// frmModify.xaml 的交互逻辑
    /// </summary>
    public partial class frmModify : Window
    {
        /// <summary>
        /// 页面对象
        /// </summary>
        private EntrustQueryViewModel vm;
        /// <summary>
        /// 委托指令model
        /// </summary>
        private EntrustInfoModel entrustModelRevoke = null;
        /// <summary>
        /// 委托指令实体
        /// </summary>
        private EntrustInfoModel entrustModel = new EntrustInfoModel();

        public frmModify()
        {
            InitializeComponent();
            vm = EntrustQueryViewModel.GetInstance();
        }

        /// <summary>
        /// 初始化修改实体
        /// </summary>
        /// <param name="m">委托指令model</param>
        public void initModifyInfo(EntrustInfoModel m)
        {
            // A null model leaves the form and both stored fields unchanged.
            if (null != m)
            {
                //保存传过来的值
                this.entrustModelRevoke = m;
                // entrustModelRevoke keeps the reference to m, while entrustModel gets
                // CopyFrom(m); the click handler later blanks only entrustModel's CancelNo.
                this.entrustModel.CopyFrom(m);
                //赋初始值
                this.cmbStockCode.Text = entrustModelRevoke.StockCode;
                this.numUPDPrice.Content = entrustModelRevoke.EntrustPrice;
                this.numUPDAmount.Content = entrustModelRevoke.EntrustAmount;
                this.cmbAccount.SelectedIndexChange(entrustModelRevoke.ProductA_CODE);
                this.txtStockName.Text = entrustModelRevoke.StockName;
                // Only "0" checks the maker button; any other value, including null, checks the
                // transfer button.
                if (entrustModelRevoke.TradeDirection == "0")
                {
                    rbtnMaker.IsChecked = true;
                }
                else
                {
                    rbtnTransfer.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 修改指令
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">点击事件</param>
        private void btnEntrust_Click(object sender, RoutedEventArgs e)
        {
            // The click needs initModifyInfo to have run with a non-null model; otherwise reading
            // entrustModelRevoke throws while the button is still disabled.
            this.btnEntrust.IsEnabled = false;

            EntrustInfoModel entrust = new EntrustInfoModel();
            // "HHmmssff0" writes hour, minute, second and hundredths, then a literal 0. For
            // example, 14:05:30.27 gives "140530270", which parses to 140530270.
            int sendTime = int.Parse(DateTime.Now.ToString("HHmmssff0"));//每次请求都使用不同的委托编号，以防后台拦截
            // Tracing 140530270: it is at least 23591700, so 24000000 is subtracted, giving
            // 116530270.
            if (sendTime >= 23591700)
                sendTime -= 24000000;
            entrust.EntrustNo = ContinuousSendMsg.eirtparams.EntrustNoHead + sendTime;
            // "-1" turns into "0", and every other value turns into "-1".
            entrust.TradeDirection = this.entrustModelRevoke.TradeDirection == "-1" ? "0" : "-1";
            entrust.EntrustPrice = this.numUPDPrice.Content;
            entrust.EntrustAmount = this.numUPDAmount.Content;
            entrust.ProductA_CODE = this.entrustModelRevoke.ProductA_CODE;
            entrust.SecurityType = this.entrustModelRevoke.SecurityType;
            entrust.SecurityBankAccount = this.entrustModelRevoke.SecurityBankAccount;
            entrust.EntrustProp = this.entrustModelRevoke.EntrustProp;
            entrust.EntrustWay = this.entrustModelRevoke.EntrustWay;
            // CancelNo carries the original entrust's number, tying the new entrust to the one it
            // reverses.
            entrust.CancelNo = this.entrustModelRevoke.EntrustNo;

            //向T2发送指令
            Task.Factory.StartNew(() =>
            {
                //根据指令控制预埋，是否向T2发送委托指令
                if (ContinuousSendMsg.eirtparams.IsSendEntrustMsgToT2 == -1)
                    vm.txtDataShow = "UC冲指令不发送到T2";
                else
                T2.EntrustUfxManage.ConinuousEntrust(entrust, 8);
            });

            //将cancelNo清空
            this.entrustModel.CancelNo = "";

            //界面展示
            this.vm.Add(entrust);
            // The button is re-enabled as soon as the send task is queued, without waiting for it
            // to finish.
            this.btnEntrust.IsEnabled = true;
        }
    }
}
