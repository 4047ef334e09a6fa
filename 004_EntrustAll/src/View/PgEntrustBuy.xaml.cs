/*
 * A buy-order entry page: a HangBuyViewModel backs the fields, and the page fills its labels and
 * function list from the text tables IniOperate returns. It sends price clicks from the time-share
 * and position controls to the view model. Five grids get column layouts by name and their own
 * view-model sources, and ListingJoin then links the entry controls and grids. Typing or spinning
 * the price turns off price following, and an amount that fails the minimum check is cleared and
 * refocused. The combo box pushes account changes to the view model, and the tradeAcconutChange
 * event selects the matching combo entry.
 */
using EntrustAll.ViewModel;
using TORREBEX.WPF.Controls;
using COM.TradeCore;
using COM.XmlOperate;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ContrlOperate;
using Galriro.SpotSale.T2;
using Privirio.Trade.HangCtrl;
using COM.Interface;
using COM.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace EntrustAll.View
{
    public partial class PgEntrustBuy : Page
        , IUpdataUC
    {
        /// <summary>
        /// One view model per page instance, shared by the bindings, the grids and every handler
        /// below.
        /// </summary>
        private HangBuyViewModel vm = new HangBuyViewModel();
        public PgEntrustBuy()
        {
            InitializeComponent();
            InitBuyContent();
            if (!GlobalData.CanNoName)
            {
                chkShowName.Visibility = Visibility.Hidden;
            }
            if (!PrivirioConfig.ShowFollow)
            {
                chkFollow.Visibility = Visibility.Collapsed;
                // With the follow checkbox collapsed, the price box's width follows the code box's
                // rendered width one-way.
                txtPrice.SetBinding(WidthProperty, new Binding
                {
                    Mode = BindingMode.OneWay,
                    Path = new PropertyPath("ActualWidth"),
                    Source = txtCode
                });
            }
            // Set after InitBuyContent and the visibility checks; the grids below override this
            // inherited DataContext with their own sources.
            DataContext = vm;
            vm.SetPriceFocus();
            ctrlTime.PriceClick += vm.DealClick;
            ctrlTime.Close += UpdateTradeSetting;
            ctrlPostion.PriceClick += vm.DealClick;
            //设置是否关注最新价
            txtPrice.KeyDown += TxtPrice_KeyDown;
            FormatterHelper.DisplayDatagrid(dgDeal.Columns, "dgvHangDeal", T2FuncCons.QueryTodayDeal);
            FormatterHelper.DisplayDatagrid(dgAsset.Columns, "dgvSpotSaleQuery", T2FuncCons.QueryAsset);
            FormatterHelper.DisplayDatagrid(dgHold.Columns, "dgvHangHold", T2FuncCons.QueryHold);
            FormatterHelper.DisplayDatagrid(dgOrder.Columns, "dgvHangOrder", T2FuncCons.QueryTodayOrder);
            FormatterHelper.DisplayDatagrid(dgSellerHold.Columns, "dgvSellerHold", T2FuncCons.QuerySellerHold);
            // The hold and asset grids share vm.EntrustDg, so the EntrustDg.Refresh in
            // RefreshContent affects both.
            dgHold.DataContext = vm.EntrustDg;
            dgSellerHold.DataContext = vm.VmSellerHold;
            dgAsset.DataContext = vm.EntrustDg;
            dgDeal.DataContext = vm.VmDeal;
            dgOrder.DataContext = vm.VmOrder;
            ListingJoin.Entry(txtCode, txtName, tradeaccount_cmb, txtPrice, txtAmount, txtBalanceValue, chkFollow, chkShowName, btnSubmit, vm.SubmitTradeCmd, vm.QuickAmountCmd, btnAll, btn2, btn3, btn4);
            ListingJoin.Grids(lstBoxFunc, dgHold, dgSellerHold, dgOrder, dgAsset, dgDeal);
            // Removing before adding keeps at most one subscription of this handler on the event.
            vm.tradeAcconutChange -= TradeAccountChange;
            vm.tradeAcconutChange += TradeAccountChange;
        }

        private void UpdateTradeSetting()
        {
            // Runs when the time-share control closes and stores false for the Hang
            // IsShowTimePostion setting.
            XmlGrobal.OrdRansact["Hang"]["IsShowTimePostion"] = false;
        }

        /// <summary>
        /// 用户编辑价格时不再关注最新价
        /// </summary>
        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            //是否是数字或者数字键盘输入数字
            if (PriceHelper.IsNumberKey(e.Key))
            {
                // Only digit keys, from the main row or the numeric keypad, stop price following;
                // navigation keys leave it on.
                vm.IsFollow = false;
            }      
        }
        private void InitBuyContent()
        {
            txtCode.LabelFontBrush = Application.Current.Resources["ssBuyColor"] as SolidColorBrush;
            // If the Buy section is null, the method returns before setting any label or adding
            // any function list item.
            List<Tuple<string, string>> ls = IniOperate.GetPagePartList(enumBizType.Entrust, "Buy");
            if (ls == null) { return; }
            txtCode.LabelContent = IniOperate.GetContentStr(ls, "Code");
            txtName.Text = IniOperate.GetContentStr(ls, "Name");
            txtPrice.LabelContent = IniOperate.GetContentStr(ls, "Price");
            txtBalance.Text = IniOperate.GetContentStr(ls, "CanUseBalance");
            txtAmount.LabelContent = IniOperate.GetContentStr(ls, "Amount");
            txtCanAmount.Text = IniOperate.GetContentStr(ls, "CanEntrustAmount");
            btnAll.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmountAll");
            btn2.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount2");
            btn3.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount3");
            btn4.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount4");
            btnSubmit.Content = IniOperate.GetContentStr(ls, "BtnSubmit");
            // Without the base list, the function list stays empty and the anonymous checkbox
            // keeps its default text.
            if(CNResource.LstEntrustBase==null){return;}
            // Item order is Hold, SellerHold (sellers only), Order, Asset, Deal. Index 1 is
            // therefore SellerHold for a seller but Order for anyone else.
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Hold"));
            //持仓页条件
            if (GlobalData.IsSeller)
            {
                lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "SellerHold"));
            }
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Order"));
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Asset"));
            lstBoxFunc.Items.Add(IniOperate.GetContentStr(CNResource.LstEntrustBase, "Deal"));
            chkShowName.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "NoName");
        }
                
        #region IUpdataUC 成员

        public void RefreshContent()
        {
            if (lstBoxFunc != null)
            {
                // InitBuyContent only appends items, so clearing first stops a refresh from
                // listing each entry twice.
                lstBoxFunc.Items.Clear();
                InitBuyContent();
                // Resets the selection to the first function entry, Hold, before the shared grid
                // view is refreshed.
                vm.DgIndex = 0;
                vm.EntrustDg.Refresh();
            }
        }
        private void LoadBase(object sender, RoutedEventArgs e)
        {
            Update();
            // Focusing the code box and selecting its text lets the user's first keystrokes
            // replace any old code.
            txtCode.Focus();
            //全选code
            txtCode.SelectAll();
            vm.refreshTrans();
        }
        public void Update()
        {
            PriceHelper.ShowHide(ctrlPostion, HangSettings.IsShowFivePostion);
            // Shows or hides the position and time-share panels according to the current Hang
            // settings.
            PriceHelper.ShowHide(ctrlTime, HangSettings.IsShowTimePostion);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            var t = e.OriginalSource as UIElement;
            if (!(t is Button))
            {
                // Enter on any non-button element moves focus to the next control, like Tab.
                // Buttons keep Enter for clicking, and the anonymous checkbox keeps it too.
                if (e.Key == Key.Return && !(chkShowName.IsKeyboardFocusWithin))
                {
                    e.Handled = true;
                    t.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
        #endregion

        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (HangSettings.IsUseKeyboard)
            {
                // Runs only when keyboard entry is enabled in the Hang settings, and it passes
                // vm.Update as the callback.
                PRIVIRIO.Controls.ContrlOperate.TradeOperate.ShowKeyboardWizard(txtCode, e.Key, vm.Update, "", 1);
            }
        }

        /// <summary>
        /// 双击dg填充code
        /// </summary>
        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Any exception from DgDoubleClick is swallowed, and the event is then left unhandled.
            try
            {
                vm.DgDoubleClick(dgHold.SelectedItem);
                e.Handled = true;
            }
            catch
            {
            }
        }

        private void txtPrice_ValueDecremented(object sender, NumericUpDownChangedRoutedEventArgs args)
        {
            vm.IsFollow = false;
        }
        private void txtPrice_ValueIncremented(object sender, NumericUpDownChangedRoutedEventArgs args)
        {
            vm.IsFollow = false;
        }

        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.CheckMinAmount())
            {
                // The nested BeginInvoke delays the reset by two dispatcher passes, so the focus
                // change that caused LostFocus completes first. Without it, that change would take
                // focus back from txtAmount.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The rejected amount becomes 0 before focus returns to the amount box.
                        txtAmount.Value = default(decimal);
                        txtAmount.Focus();
                    }));
                }));
            }
        }
        private void TradeAccountChange(string strTradeAccount)
        {

            // The search compares each account's ToString with the given string. The first match
            // selects that index and refreshes balance and maximum amount; with no match, the
            // selection and figures are left unchanged.
            for (int i = 0; i < vm.LstAccount.Count; i++)
            {
                if (strTradeAccount == vm.LstAccount[i].ToString())
                {
                    tradeaccount_cmb.SelectedIndex = i;
                    vm.RefreshtBalanceAndMaxEntrust();
                    return;
                }
            }
        }
        private void cmb_tradeaccount_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then the view model is not
            // updated.
            if (tradeaccount_cmb.SelectedIndex >= 0)
            {
                vm.TradeAccount = tradeaccount_cmb.Text;
                vm.RefreshtBalanceAndMaxEntrust();
            }
        }

    }
}
