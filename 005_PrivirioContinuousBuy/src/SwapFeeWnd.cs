/*
 * Shows a small dialog with the transfer mark and transfer fee of one item at its entered price
 * and amount, queried synchronously while the window is built.
 */
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using PRIVIRIO.Controls.Dialog.Model;
using Privirio.Continuous.T2;

namespace Privirio.Continuous.Buy
{
    /// <summary>
    /// 转让标志与手续费: 该商品按所填价格和数量的转让标志及转让手续费 (T2Service.TransMarkInfoQuery2)
    /// </summary>
    public class SwapFeeWnd : Window
    {
        public SwapFeeWnd(TransItemModel item)
        {
            Title = "转让手续费";
            Width = 260;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SwapFeeMode mode = null;
            // The query fills mode through ref and is read only when the query succeeds; otherwise
            // only a fixed failure text is shown. The fee uses N2, e.g. 1234.5 shows as 1,234.50.
            string text = T2Service.TransMarkInfoQuery2(item.StockCode, item.EntrustDirection, item.Price, item.Amount, item.HoldTradeAccount, ref mode)
                ? string.Format("商品: {0} {1}\n转让标志: {2}\n转让手续费: {3:N2}", item.StockCode, item.StockName, mode.TransMark, mode.SwapFee)
                : "转让标志查询失败";
            Content = new TextBlock { Text = text, Margin = new Thickness(12) };
        }
    }
}
