/*
 * Delivery apply page that hosts a UcDeliveryBase panel. The account combo offers only the current
 * account, and typing a product code or switching buy/sell re-runs two asynchronous lookups that
 * fill the product name, the available amount and the receipt choices. Submit reads the panel,
 * sends one delivery apply through T2Service and shows its result text, after which the panel's
 * own reset handler runs.
 */
namespace Privirio.Continuous.DealerApply
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Privirio.Continuous.T2;

    /// <summary>
    /// 交收申请页: 放入交收面板, 输入商品代码后查可用数量与仓单, 提交经 021 发出交收申请
    /// </summary>
    public class PgDealerApply : Page
    {
        private readonly UcDeliveryBase panel = new UcDeliveryBase();

        public PgDealerApply()
        {
            this.Content = this.panel;
            this.panel.cmbAccount.ItemsSource = new[] { T2Service.Account };
            this.panel.cmbAccount.SelectedIndex = 0;
            this.panel.cmbStockCode.TextChanged += delegate { this.RefreshCode(); };
            this.panel.RbtnBuy.Checked += delegate { this.RefreshCode(); };
            this.panel.RbtnSell.Checked += delegate { this.RefreshCode(); };
            this.panel.SetSubmit(this.Submit);
        }

        /// <summary>
        /// 商品名称、可用数量 (买: 可买, 卖: 可卖) 与该商品的仓单
        /// </summary>
        private void RefreshCode()
        {
            string code = this.panel.cmbStockCode.Text.Trim();
            bool sell = this.panel.RbtnSell.IsChecked == true;
            // A blank code leaves the previous name, amount and receipts on screen instead of
            // clearing them.
            if (code.Length == 0)
            {
                return;
            }
            // Both answers arrive through callbacks and are marshalled with BeginInvoke before
            // they touch controls. sell is captured when the query starts, so a radio change made
            // afterwards does not affect this answer.
            T2Service.EnableAmountQuery(code, (msg, dt) => this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataRow row = dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
                this.panel.txtStockName.Text = row == null ? "" : row["prod_name"].ToString();
                // A missing row shows "0"; otherwise enable_sell is read when selling and
                // enable_buy when buying.
                this.panel.txtCanAmount.Text = row == null ? "0" : row[sell ? "enable_sell" : "enable_buy"].ToString();
            })));
            // All receipts are requested with an empty filter and narrowed here to rows whose
            // prod_code equals the typed code exactly, so code "A1" keeps only rows with prod_code
            // "A1". Convert.ToDecimal throws on a DBNull amount.
            T2Service.WarehouseReceiptQuery("", (msg, dt) => this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.panel.CmbWarehouseReceipt.ItemsSource = dt == null ? null : dt.Rows.Cast<DataRow>()
                    .Where(r => r["prod_code"].ToString() == code)
                    .Select(r => new WarehouseReceiptModel { WarehouseReceiptNo = r["receipt_no"].ToString(), EnableAmount = Convert.ToDecimal(r["amount"]) })
                    .ToList();
            })));
        }

        private void Submit(object sender, RoutedEventArgs e)
        {
            string code = this.panel.cmbStockCode.Text.Trim();
            // An empty amount box is sent as 0, and no selected receipt sends an empty receipt
            // number. The direction is "2" when sell is checked and "1" otherwise.
            decimal amount = this.panel.txtAmount.Value ?? 0;
            WarehouseReceiptModel receipt = this.panel.CmbWarehouseReceipt.SelectedItem as WarehouseReceiptModel;
            string result;
            T2Service.SubmitDeliveryApply(this.panel.cmbAccount.Text, code, receipt == null ? "" : receipt.WarehouseReceiptNo, "0", 0, amount,
                this.panel.RbtnSell.IsChecked == true ? "2" : "1", "0", "", out result);
            // The result text is shown whatever SubmitDeliveryApply returned.
            MessageBox.Show(result);
        }
    }
}
