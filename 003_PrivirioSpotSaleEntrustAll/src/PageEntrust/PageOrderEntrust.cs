/*
 * Confirmation form for a single order. The constructor builds a message template from seven
 * configured text pieces, and GetMsg fills that template with the current order. SendEntrust
 * submits the order through T2Func.SubmitEntrust and stores the outcome in hasSend. GetResultStr
 * reads that flag to choose between the success and failure titles, so it returns the failure
 * title until a send has succeeded.
 */
using COM.TradeCore;
using COM.XmlOperate;
using PRIVIRIO.Controls.BizHelper;
using COM.Model;
using Privirio.Trade.HangCtrl;

namespace PageEntrust
{
    /// <summary>
    /// 确认框
    /// </summary>
    internal class PageOrderEntrust : EntrustFormBase
    {
        private string msgFormat;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PageOrderEntrust()
            : base(true)
        {
            // When the tip section is missing, the template stays empty, so GetMsg then returns an
            // empty string instead of failing.
            var msgItem = IniOperate.GetPagePartList(enumBizType.tip, "ZeroBuyOutDecoration");
            if (msgItem == null)
            {
                this.msgFormat = string.Empty;
                return;
            }
            this.msgFormat = PriceHelper.LinkString(
                IniOperate.GetContentStr(msgItem, "stockName"),
                IniOperate.GetContentStr(msgItem, "stockCode"),                
                IniOperate.GetContentStr(msgItem, "Amount"),
                IniOperate.GetContentStr(msgItem, "Account"),
                IniOperate.GetContentStr(msgItem, "AccountName"),
                IniOperate.GetContentStr(msgItem, "Money"),
                IniOperate.GetContentStr(msgItem, "Price"));
        }

        /// <summary>
        /// 获取成交的返回信息
        /// </summary>
        /// <returns></returns>
        public override string GetResultStr()
        {
            if (this.hasSend)
            {
                return IniOperate.GetDisplaySetting("ZeroBuyOutDecoration", "SucessTitle");
            }
            return IniOperate.GetDisplaySetting("ZeroBuyOutDecoration", "FailTitle");
        }

        /// <summary>
        /// 获取消息
        /// </summary>
        public override string GetMsg()
        {
            // The template's placeholders are filled by position: {0} code, {1} name, {2} trade
            // account, {3} price, {4} amount.
            return string.Format(msgFormat, this.StockCode, this.StockName,this.SelectAccount.TradeAccount, this.Price, this.Amount);
        }

        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="errorInfo">错误信息</param>
        public override bool SendEntrust(out string errorInfo)
        {
            // The price type's Remarks value goes in as the order's price-type argument, and
            // hasSend keeps the result for GetResultStr.
            this.hasSend =Galriro.SpotSale.T2.T2Func.SubmitEntrust(this.SelectAccount.TradeAccount,
                this.StockCode,
                this.Amount,
                this.Price,
                TradeSettings.PriceType.Remarks,
                string.Empty,
                string.Empty,
                out errorInfo);

            return this.hasSend;
        }
    }
}
