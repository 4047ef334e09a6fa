/*
 * A dialog for placing an after-hours transfer order against one holding. The detailed constructor
 * fills in the holding's fields and the account and holding number for later submission. It also
 * picks a default price from a spot quote and a price step from the goods list. The confirm button
 * passes the stored direction to transfEntrust, which checks the price and amount, submits the
 * order through T2Service and shows the returned message.
 */
namespace Privirio.Continuous.Query
{
    using System;
    using System.Linq;
    using System.Windows;
    using Privirio.Continuous.T2;
    using TORREBEX.WPF.Controls;
    using Alnonex.Framework.H5Common;
    using Alnonex.Framework.H5Service;
    using COM.Model;
    using DB.Database;
    using System.Windows.Controls;
    using TORREBEX.WPF.Core;

    /// <summary>
    /// TransferHold.xaml 的交互逻辑
    /// </summary>
    public partial class TransferHold
    {
        private string entrustbs = "";
        private string tradeAccount = "";
        private string holdDetailno = "";

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public TransferHold()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        /// <param name="stockCode">证券代码。</param>
        /// <param name="stockName">证券名称。</param>
        /// <param name="price">现价。</param>
        /// <param name="amount">可转手数。</param>
        /// <param name="entrustBS">买卖方向。</param>
        /// <param name="userTradeAccount">交易账号。</param>
        /// <param name="holdDetailNo">持仓序列。</param>
        public TransferHold(decimal amount, decimal price, string stockCode, string stockName, string entrustBS, string userTradeAccount, string holdDetailNo)
        {
            this.InitializeComponent();
            txtStockCode.Text = stockCode;
            txtStockName.Text = stockName;
            nmbAmount.Value = amount;
            tradeAccount = userTradeAccount;
            holdDetailno = holdDetailNo;

            // The market comes from the prefix before the first '.' of the globally selected
            // quote's HqTypeCode, not from stockCode; "A.B" gives "A". A prefix missing from
            // MicMarketNoDic makes the indexer throw, and the constructor fails.
            string hqTypeCode = DB.Database.Database.QuoteStock.HqTypeCode.Split('.').First();
            int marketNo = H5CommonData.MicMarketNoDic[hqTypeCode];
            SpotData spot = H5ServiceCaller.GetSpotQuoteOne(stockCode, marketNo);
            // The price falls back in order: the last price if it is positive, else the previous
            // close, else the caller's price. For example, last 0 and preClose 10.5 give 10.5; no
            // quote at all gives the passed price.
            if (spot == null)
            {
                nmbPrice.Value = price;
            }
            else if (spot.last > 0)
            {
                nmbPrice.Value = spot.last;
            }
            else
            {
                nmbPrice.Value = spot.preClose;
            }

            // Only the first goods entry with a matching code sets the price step; with no match
            // the control keeps its default interval.
            foreach (GoodsInfo g in COM.Model.GlobalData.goodInfoList)
            {
                if (g.GoodsCode == stockCode)
                {
                    nmbPrice.Interval = g.MinimumSpread;
                    break;
                }
            }

            // This keeps the original transferable amount as the upper bound, while nmbAmount
            // holds the editable order amount.
            nmbTransAmount.Text = amount.ToString();
            entrustbs = entrustBS;
            // Only "1" and "2" set the direction text; any other value leaves txtTransBS as it
            // was, though the raw value is still submitted.
            if (entrustbs == "1")
            {
                txtTransBS.Text = "买入";
            }
            else if (entrustbs == "2")
            {
                txtTransBS.Text = "卖出";
            }

        }

        /// <summary>
        /// 处理确定按钮事件。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void HsButton_Click(object sender, RoutedEventArgs e)
        {
            transfEntrust(entrustbs);
        }


        /// <summary>
        /// 发送盘后转让单
        /// </summary>
        /// <param name="direction">买卖方向。</param>
        private void transfEntrust(string direction)
        {
            try
            {
                decimal dmacttry;
                dmacttry = 0;
                dmacttry = Convert.ToDecimal(nmbPrice.Value);
                // A zero or negative price moves focus back to the price field and stops before
                // submitting.
                if (dmacttry <= 0)
                {
                    HsMessageBox.Show("平仓价格必须大于0。");
                    nmbPrice.Focus();
                    return;
                }

                decimal dmactnum;
                dmactnum = 0;
                dmactnum = Convert.ToDecimal(nmbAmount.Value);

                decimal dmnewnum;
                dmnewnum = 0;
                // Text that cannot be parsed as a decimal throws here, and the catch below reports
                // it.
                dmnewnum = Convert.ToDecimal(nmbTransAmount.Text);

                // Equal amounts are allowed: with 5 transferable, 5 passes and 6 is rejected.
                if (dmactnum > dmnewnum)
                {
                    HsMessageBox.Show("平仓手数必须 <= 可转手数。");
                    nmbAmount.Focus();
                    return;
                }
                string warnInfo = "";
                // The price and amount are read from the controls again rather than taken from the
                // checked values, and warnInfo receives the service's message by reference.
                T2Service.SubmitEntrust(tradeAccount, txtStockCode.Text, "2", direction, System.Convert.ToDecimal(nmbPrice.Value)
                    , System.Convert.ToDecimal(nmbAmount.Value), holdDetailno, null, "0", 0, ref warnInfo);

                HsMessageBox.Show(warnInfo);

            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user, and the dialog stays open.
                UcfContext.LogInfo("平仓按钮异常日志：" + ex.Message);
                HsMessageBox.Show("平仓委托失败：" + ex.Message);
                return;
            }
            // The dialog closes after a submission, but an exception or a failed price or amount
            // check returns before this, leaving it open for correction.
            Close();
        }
    }
}
