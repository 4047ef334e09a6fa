/*
 * Shows a conditional-order panel for one stock, with a grid of the current orders and ways to
 * cancel them. The constructor builds a WinHangTradeViewModel, subscribes the stock and fills the
 * trade account label. Cancellations all go through vm.DelistBatch, with order numbers taken from
 * the grid's DataView: one row by button tag, every row in the cancellable state, or a timed
 * delist plan. The timer callback runs off the UI thread and writes its new schedule back through
 * vm.ModifyPlan. The time filter replaces the grid's ItemsSource with a copy drawn from
 * vm.HangData, and the reset button reloads it from the view model.
 */
using TORREBEX.WPF.Controls;
using COM.Model;
using COM.Layout;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using COM.TradeCore;
using PRIVIRIO.Controls.Dialog.ViewModel;
using COM.T2;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Data;
using System.Linq;
using TORREBEX.Tools;
using System.ComponentModel;
using System.Timers;
using System.Windows.Controls;
using COM.XmlOperate;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// WinHangTrade.xaml 的交互逻辑
    /// </summary>
    public partial class WinHangTrade : HsWindow
    {
        /// <summary>
        /// 用户的上次挂盘窗口位置记录
        /// </summary>
        public static double winLeft = -1;

        /// <summary>
        /// 用于记录挂盘窗口弹出的位置
        /// </summary>
        public static double winTop = -1;

        /// <summary>
        /// 委托方式
        /// </summary>
        string hangEntrustWay = "";

        /// <summary>
        /// 挂单VM
        /// </summary>
        WinHangTradeViewModel vm;

        /// <summary>
        /// 挂盘对应的股票信息
        /// </summary>
        private Stock _curStock = null;

        /// <summary>
        /// 自动撤单触发时间器
        /// </summary>
        System.Timers.Timer timerAutoDeslist = null;

        /// <summary>
        /// Positioning is set before InitializeComponent. The view model gets two callbacks: the
        /// first closes this window, the second does nothing.
        /// </summary>
        public WinHangTrade(Stock curStock, string entrustWay, bool enableTrade, int postionIndex, bool showDetail = true, decimal hangPrice = 0, int hangAmount = 0)
        {
            TORREBEX.WPF.Core.IWindow.SetWindowLeftCenter(this);
            InitializeComponent();
            _curStock = curStock;
            this.DataContext = this.vm = new WinHangTradeViewModel(this, curStock, (string x) => { this.CloseSelf(); }, (string x) => { });
            if (curStock != null)
            {
                // This repeats the _curStock assignment above and also tells the view model which
                // stock to follow.
                SubScribeStock(curStock);
            }
            this.hangEntrustWay = entrustWay;
            // A price or amount of 0 or less keeps whatever the view model already holds, so 0
            // means "not given".
            if (hangPrice > 0)
                this.vm.TradeHang.HangPrice = hangPrice;
            if (hangAmount > 0)
                this.vm.TradeHang.HangAmount = hangAmount;
            if (curStock != null && this.vm.TradeHang.DefaultAccounts.Contains(curStock.MarketIndex))
            {
                if (this.vm.TradeHang.DefaultAccounts[curStock.MarketIndex] == null)
                {
                    tradeAccountName.Text = "无默认账户，请双击设置资金账户";
                }
                else
                {
                    // When no trade account matches, the label is left empty.
                    tradeAccountName.Text = CommDefine.Custom.Tradeaccounts.Where(x => x.TradeAccount == this.vm.TradeHang.DefaultAccounts[curStock.MarketIndex].TradeAccount).Select(x => x.AccountName).FirstOrDefault();
                }
            }
            // These flags are applied after the stock and account are set up; with showDetail
            // false the window is cut down to the delist panel only.
            this.vm.TradeHang.EnableTrade = enableTrade;
            this.vm.TradeHang.PositionIndex = postionIndex;
            if (!showDetail)
            {
                ShowNoDetail();
            }
        }
        /// <summary>
        /// The view model updates its own account display first, then the label is recomputed.
        /// </summary>
        public void ShowTradeAccount(string strTradeAccount, bool bShow)
        {
            this.vm.ShowTradeAccount(this.vm.TradeHang, strTradeAccount, bShow);
            // On hiding, the label is refilled from the default account for the current stock's
            // market. With no current stock, or no entry for its market, the label is left as is
            // (as in the constructor); a null default account shows the prompt.
            if (bShow == false && _curStock != null && this.vm.TradeHang.DefaultAccounts.Contains(_curStock.MarketIndex))
            {
                tradeAccountName.Text = this.vm.TradeHang.DefaultAccounts[_curStock.MarketIndex] == null ? "无默认账户，请双击设置资金账户" : CommDefine.Custom.Tradeaccounts.Where(x => x.TradeAccount == this.vm.TradeHang.DefaultAccounts[_curStock.MarketIndex].TradeAccount).Select(x => x.AccountName).FirstOrDefault();
            }
        }

        /// <summary>
        /// 关闭闪电下单/挂单窗口
        /// </summary>
        private void CloseSelf()
        {
            this.Close();
        }

        /// <summary>
        /// 只显示挂盘部分
        /// </summary>
        private void ShowNoDetail()
        {
            // At 255 wide with resizing off, only the delist panel stays visible; the function
            // dock and filter are collapsed.
            this.Width = 255;
            this.ResizeMode = ResizeMode.NoResize;
            dpFunc.Visibility = Visibility.Collapsed;
            pnlDelist.Visibility = Visibility.Visible;
            pnlFilter.Visibility = Visibility.Collapsed;
            // The filter panel is put one Z level below the delist panel, or at 0 if the delist
            // panel's ZIndex is not an int, so the delist panel draws on top where they overlap.
            Panel.SetZIndex(pnlFilter, pnlDelist.GetValue(Panel.ZIndexProperty).GetType() == typeof(int) ? (int)pnlDelist.GetValue(Panel.ZIndexProperty) - 1 : 0);
        }

        /// <summary>
        /// 只撤销一次
        /// </summary>
        public void OnceDelist()
        {
            //撤销当前筛选出的委托记录
            this.vm.DelistBatch((this.dgData.ItemsSource as DataView)
                .Table.AsEnumerable()
                .Where(t => HangConvert.OrderDisplayToDbValue(t.Field<string>(HangTradeRecordField.__hangOrderState)) == COMField.__gdzt_2)
                .Select(t => t.Field<string>(HangTradeRecordField.__hangOrderNum)).ToArray());
        }

        /// <summary>
        /// 定时撤单计划计算器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TimerAutoDelist(object sender, ElapsedEventArgs e)
        {
            //当前定时撤单器运行计划内容
            HangDelistPlan currentDelist = null;
            // Called on a System.Timers.Timer thread, so the grid's ItemsSource is read through the
            // Dispatcher.
            foreach (HangDelistPlan delistPara in vm.GetValidAllDelistPlans())
            {
                // One timestamp is taken per plan, so every date built below comes from the same
                // moment.
                DateTime timeNow = DateTime.Now;
                //今日模式计划未执行过(ExecuteRefers == null)、今日开始时间处理
                if (!delistPara.Repeat && delistPara.ExecuteRefers == null)
                {
                    //任务准备执行(设置为null执行器准备状态)
                    delistPara.ExecuteRefers = null;
                    //如果开启时间小于现在时间，取这些时间段中的某个合适作为这次重试的开始时间
                    if (delistPara.StartTime.CompareTo(DateTime.Now.ToString("HH:mm:ss")) < 0)
                    {
                        //当前时间已经过了开始时间，则取现在时间后面一个小时时间定义为第一次程序运行时间
                        delistPara.StartTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, timeNow.AddHours(delistPara.Interval / 60).Hour, timeNow.AddHours(delistPara.Interval / 60).Minute, timeNow.AddHours(delistPara.Interval / 60).Second).ToString("HH:mm:ss");
                    }
                    //更改计划
                    vm.ModifyPlan(delistPara, false);
                }

                //3)今日模式计划未执行过&&现在时间大于应该开始执行的时间
                if (!delistPara.Repeat && delistPara.ExecuteRefers == null && timeNow.CompareTo(DateTime.Parse(delistPara.StartTime)) > 0 && delistPara.TaskType == 0)
                {
                    // Only rows whose displayed state equals the display text of __gdzt_2 are
                    // collected, the same set OnceDelist selects by converting the other way.
                    List<string> wtbhs = new List<string>();
                    //取当前委托中的委托编号
                    foreach (DataRow item in (this.Dispatcher.Invoke(new Func<object>(() => this.dgData.ItemsSource)) as DataView).Table.Rows)
                    {
                        // The rows are read from the grid's current view, so a time filter in
                        // effect limits which orders the plan cancels.
                        if (item.Field<string>(HangTradeRecordField.__hangOrderState).CompareTo(HangConvert.OrderStateDislay(COMField.__gdzt_2)) == 0)
                            wtbhs.Add(item.Field<string>(HangTradeRecordField.__hangOrderNum));
                    }
                    //发送撤单
                    this.vm.DelistBatch(wtbhs.ToArray());
                    //记录以及还没执行的，或者重复执行的计划
                    delistPara.ExecuteRefers = wtbhs;
                    // After this run ExecuteRefers is no longer null, so a non-repeating plan does
                    // not pass the checks above again. With Second at 0, its StartTime is also
                    // moved Interval / 60 hours past now and saved.
                    if (delistPara.Second == 0)
                    {
                        delistPara.StartTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, timeNow.AddHours(delistPara.Interval / 60).Hour, timeNow.AddHours(delistPara.Interval / 60).Minute, timeNow.AddHours(delistPara.Interval / 60).Second).ToString("HH:mm:ss");
                        vm.ModifyPlan(delistPara, false);
                    }
                }

                //4)重复模式计划未执行过&&现在时间大于应该开始执行的时间
                if (delistPara.Repeat && currentDelist == null && timeNow.CompareTo(DateTime.Parse(delistPara.StartTime)) > 0)
                {
                    //准备执行这个计划,之后执行完将会更改为NULL
                    currentDelist = delistPara;
                    // A repeating plan fires whenever the clock is past its StartTime, collecting
                    // cancellable orders the same way as the one-off branch.
                    List<string> wtbhs = new List<string>();
                    foreach (DataRow item in (this.Dispatcher.Invoke(new Func<object>(() => this.dgData.ItemsSource)) as DataView).Table.Rows)
                    {
                        if (item.Field<string>(HangTradeRecordField.__hangOrderState).CompareTo(HangConvert.OrderStateDislay(COMField.__gdzt_2)) == 0)
                            wtbhs.Add(item.Field<string>(HangTradeRecordField.__hangOrderNum));
                    }
                    this.vm.DelistBatch(wtbhs.ToArray());
                    //下次再执行的时间,如果是周末则跳过周末,例如周五20:00执行再设置下次执行的时间的话,此时变为周末,则跳过周末设置为下一周的时间

                    DateTime tomorrow = DateTime.Parse(delistPara.StartTime).AddHours(delistPara.Interval / 60).AddDays(1);
                    // A next run landing on a weekend is moved to Monday: Saturday adds 2 days,
                    // Sunday adds 1. Example: StartTime "20:00:00" on a Friday with Interval 0
                    // gives Saturday, then Monday.
                    if (tomorrow.DayOfWeek == DayOfWeek.Saturday || tomorrow.DayOfWeek == DayOfWeek.Sunday)
                    {
                        tomorrow = tomorrow.AddDays(tomorrow.DayOfWeek == DayOfWeek.Saturday ? 2 : 1);
                    }
                    // Only the time of day is kept, rebuilt from the old StartTime's hour, minute
                    // and second parts; AsInt(0) turns an unreadable part into 0.
                    delistPara.StartTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, delistPara.StartTime.Split(':')[0].AsInt(0), delistPara.StartTime.Split(':')[1].AsInt(0), delistPara.StartTime.Split(':')[2].AsInt(0)).ToString("HH:mm:ss");

                    //最后执行时间 = 此时时间
                    delistPara.ExecuteRefers = DateTime.Now.ToString("yyyy-MM-dd");
                    // ExecuteRefers now holds today's date as yyyy-MM-dd rather than a list of
                    // order numbers, and the plan is saved with true rather than false as in the
                    // one-off branch.
                    vm.ModifyPlan(delistPara, true);
                    currentDelist = null;
                }
            }
        }

        /// <summary>
        /// 撤销单笔委托
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">按键按下</param>
        private void Btn_DeList_Click(object sender, RoutedEventArgs e)
        {
            // Anything other than a RadioButton with a non-null Tag is ignored.
            var radioButton = sender as RadioButton;
            if (radioButton == null)
            {
                return;
            }

            var tag = radioButton.Tag;
            if (tag == null)
            {
                return;
            }
            // The first character of the tag picks the action; only '1' is handled. The rest of
            // the tag is the order number, e.g. tag "1123" builds the filter "WTBH = 123".
            switch (radioButton.Tag.ToString()[0])
            {
                case '1':
                    {
                        DataRow deleteRow = ((DataView)this.dgData.ItemsSource).Table.Select("WTBH = " + tag.ToString().Substring(1)).FirstOrDefault();
                        if (deleteRow != null)
                        {
                            string[] hangOrderNumArray = new string[1];
                            hangOrderNumArray[0] = deleteRow.Field<string>(HangTradeRecordField.__hangOrderNum);
                            vm.DelistBatch(hangOrderNumArray);
                            // The grid is reloaded after the single cancel so it shows the new
                            // state.
                            vm.LoadHangTradeData();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 批量撤单
        /// </summary>
        private void Btn_Multy_Click(object sender, RoutedEventArgs e)
        {
            // Sends every order number held in the static SpotHangTradeRecord.WTBHs list in one
            // batch.
            this.vm.DelistBatch(SpotHangTradeRecord.WTBHs.ToArray());//批量撤单接口
        }

        /// <summary>
        /// 重新订阅新的股票代码
        /// </summary>
        /// <param name="stock"></param>
        public void SubScribeStock(Stock stock)
        {
            this._curStock = stock;
            this.vm.ChangeStock(stock);
        }

        /// <summary>
        /// 窗口键盘事件
        /// </summary>
        /// <param name="e">按键事件参数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape closes the window but does not return, so the shortcut handler below still
            // sees the key.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
            // While the numeric keyboard is open, F4 arriving as a system key (as with Alt+F4)
            // only hides the keyboard, and shortcuts are skipped.
            if (vm.IsNumKeyBoardShow && e.SystemKey == Key.F4)
            {
                vm.IsNumKeyBoardShow = false;
                return;
            }
            OnHangTrade.HangOrder.OnKeyboardShortCutDo(e, vm.TradeHang.HangStock, vm.TradeHang.HangPrice, vm.TradeHang.HangAmount);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The last position is saved in the static fields before the base closing logic runs.
            WinHangTrade.winLeft = this.Left;
            WinHangTrade.winTop = this.Top;
            base.OnClosing(e);
        }

        /// <summary>
        /// 改变数字框的值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied box sets the lot amount back to 0 instead of leaving the old value.
            if (((HsNumericUpDown)sender).Text.IsNullOrEmpty())
            {
                this.vm.NumLotAmount = 0;
            }
        }

        private void HsWindow_Closed(object sender, EventArgs e)
        {
        }

        #region 委托筛选

        /// <summary>
        /// 重置筛选条件.
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">参数.</param>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            tmrStart.Clear();
            tmrEnd.Clear();
            this.vm.LoadHangTradeData();
        }

        /// <summary>
        /// 筛选按钮事件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">按键按下</param>
        private void btnFilter_Click(object sender, RoutedEventArgs e)
        {
            // Only hours and minutes are checked, so 10:30 to 10:15 is rejected while the same
            // minute with a later start second passes.
            if (tmrStart.SelectedTime.Hours > tmrEnd.SelectedTime.Hours ||
                (tmrStart.SelectedTime.Hours == tmrEnd.SelectedTime.Hours && tmrStart.SelectedTime.Minutes > tmrEnd.SelectedTime.Minutes))
            {
                CGridTabShow.ShowMsg("起始时间不能大于结束时间");
                return;
            }
            ((DataView)dgData.ItemsSource).Dispose();
            ((DataView)dgData.ItemsSource).Table.AcceptChanges();
            // The whole list is filtered, not the grid's last filtered copy, so a wider range
            // brings rows back. Times compare as "HHmmss" strings, which order correctly only
            // because every part is zero-padded.
            DataRow[] rows = this.vm.HangData.Table.Select(string.Format("{0} >= '{1}' AND {0} <= '{2}'", HangTradeRecordField.__hangOrderTime, this.DateTimeToInt(this.tmrStart.SelectedTime.Hours, this.tmrStart.SelectedTime.Minutes, this.tmrStart.SelectedTime.Seconds), this.DateTimeToInt(this.tmrEnd.SelectedTime.Hours, this.tmrEnd.SelectedTime.Minutes, this.tmrEnd.SelectedTime.Seconds)));
            // With no matches, an empty clone of the current table keeps the grid's columns in
            // place.
            dgData.ItemsSource = rows.Length > 0 ? rows.CopyToDataTable().DefaultView : ((DataView)dgData.ItemsSource).Table.Clone().DefaultView;
        }

        /// <summary>
        /// 将时分秒转换为 HHmmss 格式的字符串
        /// </summary>
        /// <param name="h">时</param>
        /// <param name="m">分</param>
        /// <param name="s">秒</param>
        /// <returns>HHmmss 格式的字符串</returns>
        private string DateTimeToInt(int h, int m, int s)
        {
            // Each part is padded to two digits, e.g. (9, 5, 7) gives "090507" and (13, 45, 0)
            // gives "134500", the form the filter compares against.
            if (h.ToString().Length == 1)
            {
                return string.Format("0{0}{1}{2}", h, m.ToString().Length == 1 ? "0" + m.ToString() : m.ToString(), s.ToString().Length == 1 ? "0" + s.ToString() : s.ToString());
            }
            else
            {
                return string.Format("{0}{1}{2}", h, m.ToString().Length == 1 ? "0" + m.ToString() : m.ToString(), s.ToString().Length == 1 ? "0" + s.ToString() : s.ToString());
            }
        }
        #endregion

        /// <summary>
        /// 显示更多委托记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //非账户中显示
            var dlg = new View.WinHangTradeRecord { Owner = this, _stock = this._curStock, entrustWay = this.hangEntrustWay };
            // The records dialog is modal and owned by this window, and it gets the same stock and
            // entrust way.
            dlg.WindowLocation = TORREBEX.WPF.Core.WindowLocation.ScreenCenter;
            dlg.ShowDialog();
        }
    }
}
