/*
 * Completes the entrust confirmation view model with the window constructor, price, busy flag and
 * submit command, plus two senders that differ only in the delivery type they send. The window
 * constructor chains to the model constructor with window.Close as the close action, then copies
 * the model's price. SubmitCommand validates the input and then the account, shows the first
 * failure message, and otherwise hands the whole view model to SingleTradeCore.SendSingleEntrust.
 */
namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    using System.Windows;
    using COM.Model;
    using COM.TradeCore;
    using Galriro.SpotSale.T2;
    using TORREBEX.WPF.Core;

    /// <summary>
    /// 委托确认的另一半: 窗口的构造, 价格, 忙状态, 提交命令与两种委托 (转让与标连) 的发送
    /// </summary>
    public partial class EntrustDetailViewModel
    {
        private UserCommand submitCommand;

        /// <summary>
        /// 窗口的视图模型: 委托发出后关闭窗口
        /// </summary>
        public EntrustDetailViewModel(Window window, EntrustInfoModel model, string entrsutWay, bool isMulty = false, int totalAmount = 0)
            : this(model, entrsutWay, window.Close, isMulty, totalAmount)
        {
            // Runs after the chained constructor has finished, so this value is the one left in
            // EntrustPrice.
            this.EntrustPrice = System.Convert.ToDecimal(model.EntrustPrice);
        }

        /// <summary>委托价格</summary>
        public decimal EntrustPrice { get; set; }

        /// <summary>发送中</summary>
        public bool IsBusy
        {
            get { return GetValue(() => IsBusy); }
            set { SetValue(() => IsBusy, value); }
        }

        /// <summary>显示提前交割选项 (标连)</summary>
        public bool IsShowAdvanceDeliveryDate { get; set; }

        /// <summary>提交: 依次检查代码, 价格, 数量与账户, 再确认并发送</summary>
        public UserCommand SubmitCommand
        {
            // Created on first read and then reused, so every binding sees the same command.
            get { return submitCommand ?? (submitCommand = new UserCommand(Submit)); }
        }

        private void Submit(object obj)
        {
            string result = null;
            // The account check runs only when the input check passes. Whichever check fails
            // writes its message into result.
            if (!CheckInputCore.CheckXHTYInput(this, this, ref result) || !CheckTradeAccount(ref result))
            {
                MessageBox.Show(result);
                return;
            }
            SingleTradeCore.SendSingleEntrust(this);
        }

        /// <summary>转让委托</summary>
        private void TraJSWT(out string result)
        {
            // The side is "1" when isBuy is set and "2" otherwise, and the delivery type is sent
            // empty.
            T2Func.SubmitEntrust(this.SelectAccount.TradeAccount, this.StockCode, this.EntrustAmount, this.EntrustPrice, "0", string.Empty,
                this.isBuy ? "1" : "2", out result);
        }

        /// <summary>标连委托 (带所选的提前交割类别)</summary>
        private void BJJSWT(out string result)
        {
            // Same as TraJSWT, except that the selected advance delivery item's TrsfGdTyp is sent,
            // or an empty string when nothing is selected.
            T2Func.SubmitEntrust(this.SelectAccount.TradeAccount, this.StockCode, this.EntrustAmount, this.EntrustPrice, "0",
                this.SelectAdvanceDeliveryDate == null ? string.Empty : this.SelectAdvanceDeliveryDate.TrsfGdTyp, this.isBuy ? "1" : "2", out result);
        }
    }
}
