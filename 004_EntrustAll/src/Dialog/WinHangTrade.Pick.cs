/*
 * Adds the order side of the hang window: a constructor that also shows a given trade account,
 * binding of the hang list to the grid on load, picking a selected listing, and placing buy or
 * sell hangs. When EnableTrade is set, a pick goes straight through the view model. Otherwise a
 * pick opens a WinHangDetail dialog, and the list is reloaded once the dialog closes. OnHangTrade
 * keeps the view model of the last loaded window in a static instance, so F1 and F2 handled
 * elsewhere can place a hang for that window's product. WinHangTradeRecord shows today's orders,
 * filtered to one product.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;
using PRIVIRIO.Controls.Dialog.ViewModel;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 挂牌窗口的委托部分: 带账户的构造 (摘牌窗口的五档), 摘牌 (经 WinHangDetail 确认, 或 EnableTrade 时直接), 挂买/挂卖.
    /// </summary>
    public partial class WinHangTrade
    {
        /// <summary>
        /// Passes 0 for the argument between showDetail and hangAmount. A null account keeps
        /// whatever account the other constructor chose.
        /// </summary>
        public WinHangTrade(Stock curStock, string entrustWay, bool enableTrade, int postionIndex, bool showDetail, int hangAmount, TradeAccountModel account)
            : this(curStock, entrustWay, enableTrade, postionIndex, showDetail, 0, hangAmount)
        {
            if (account != null)
                this.vm.ShowTradeAccount(this.vm.TradeHang, account.TradeAccount, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 挂牌列表进表格; 筛选换掉的表格内容在列表重新查询后换回
            this.vm.PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == "HangData")
                    Dispatcher.BeginInvoke(new Action(() => dgData.ItemsSource = this.vm.HangData));
            };
            dgData.ItemsSource = this.vm.HangData;
            // This makes this window the target of the F1/F2 shortcuts; the window loaded last
            // wins.
            OnHangTrade.HangOrder.Current = this.vm;
        }

        private void Btn_Pick_Click(object sender, RoutedEventArgs e)
        {
            var row = lstHang.SelectedItem as DataRowView;
            if (row == null)
            {
                CGridTabShow.ShowMsg("请选择要摘牌的挂牌委托");
                return;
            }
            // The model's Amount is the listing's remaining amount, taken from the row.
            var model = this.vm.GetHangTradeModel(row.Row);
            // With EnableTrade the pick is submitted at once. Success or failure is reported
            // through the view model's callbacks, so the result is not used here.
            if (this.vm.TradeHang.EnableTrade)
            {
                string result;
                this.vm.Pick(model, out result);
                return;
            }
            // A typed amount caps the pick. For example, with 500 remaining, a typed 200 picks 200
            // and a typed 800 keeps 500. The cast drops any fraction.
            if (this.vm.TradeHang.HangAmount > 0)
                model.Amount = Math.Min(model.Amount, (int)this.vm.TradeHang.HangAmount);
            new WinHangDetail(model, this.hangEntrustWay) { Owner = this }.ShowDialog();
            // The list is reloaded after the modal dialog closes, whether or not anything was
            // submitted.
            this.vm.LoadHangTradeData();
        }

        private void Btn_Hang_Click(object sender, RoutedEventArgs e)
        {
            string result;
            // The button's Tag carries the direction, 1 for buy or 2 for sell, as Hang expects.
            this.vm.Hang((string)((FrameworkElement)sender).Tag, out result);
        }
    }

    /// <summary>挂牌窗口的快捷键: F1 挂买, F2 挂卖 (当前打开的挂牌窗口)</summary>
    public class OnHangTrade
    {
        public static readonly OnHangTrade HangOrder = new OnHangTrade();

        public WinHangTradeViewModel Current { get; set; }

        public void OnKeyboardShortCutDo(KeyEventArgs e, Stock stock, decimal price, decimal amount)
        {
            // Any key other than F1 or F2 maps to null and is left unhandled.
            string bs = e.Key == Key.F1 ? "1" : e.Key == Key.F2 ? "2" : null;
            // The shortcut acts only when a window is registered and its product equals the given
            // stock under Stock's != operator.
            if (bs == null || Current == null || Current.TradeHang.HangStock != stock)
                return;
            e.Handled = true;
            // The price and amount parameters are not used; the hang takes its price and amount
            // from the window's own entry.
            Current.Hang(bs, out _);
        }
    }

    /// <summary>挂牌窗口的提示</summary>
    public static class CGridTabShow
    {
        public static void ShowMsg(string msg)
        {
            HsMessageBox.Show(msg);
        }
    }

    /// <summary>更多委托记录: 本账户当日该商品的委托 (001 QueryTodayOrder)</summary>
    public class WinHangTradeRecord : HsWindow
    {
        public Stock _stock;
        public string entrustWay;
        private readonly DataGrid grid = new DataGrid { IsReadOnly = true };

        public WinHangTradeRecord()
        {
            Title = "委托记录";
            Width = 640;
            Height = 360;
            Content = grid;
            // All of today's orders are queried with an empty first argument and filtered on the
            // client. The grid is filled through the dispatcher.
            Loaded += (s, e) => Galriro.SpotSale.T2.T2Func.QueryTodayOrder("", (msg, dt) => Dispatcher.BeginInvoke(new Action(() =>
            {
                DataTable table = HangConvert.ToRecordTable(dt);
                // _stock is read when the reply arrives, so it has to be set before the window
                // loads. A null _stock shows every row.
                var rows = table.AsEnumerable().Where(r => _stock == null || r.Field<string>(HangTradeRecordField.__code) == _stock.ProdCode).ToList();
                // CopyToDataTable throws on an empty sequence, so an empty match shows the empty
                // schema from Clone instead.
                grid.ItemsSource = (rows.Count > 0 ? rows.CopyToDataTable() : table.Clone()).DefaultView;
            })));
        }
    }
}
