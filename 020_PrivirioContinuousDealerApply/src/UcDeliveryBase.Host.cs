/*
 * Lets a host plug its submit handler into the panel's submit button ahead of the built-in reset.
 */
namespace Privirio.Continuous.DealerApply
{
    using System.Windows;

    public partial class UcDeliveryBase
    {
        /// <summary>
        /// 宿主的提交: 在面板清空 (提交按钮自带的重置) 之前运行
        /// </summary>
        public void SetSubmit(RoutedEventHandler submit)
        {
            // Click handlers run in subscription order, so re-adding Btn_Reset_Click puts it after
            // submit.
            this.btnSubmit.Click -= this.Btn_Reset_Click;
            this.btnSubmit.Click += submit;
            this.btnSubmit.Click += this.Btn_Reset_Click;
        }
    }
}
