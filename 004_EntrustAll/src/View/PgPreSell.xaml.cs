/*
 * Code-behind for a pre-sell order entry page. The constructor fills labels from page
 * configuration and hides the anonymous and follow checkboxes according to global flags. It sets
 * up the hold grid columns and creates a PreSellViewModel as the DataContext. It then hands the
 * input controls and that view model's commands to ListingJoin, and sends price clicks from the
 * time and depth panels to the view model. Key handlers make Enter move to the next field and let
 * a typed digit turn off following. Double-clicking a grid row submits that row, and Update
 * toggles the two quote panels from HangSettings.
 */
using COM.Model;
using COM.XmlOperate;
using Privirio.Trade.HangCtrl;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ContrlOperate;
using EntrustAll.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using COM.Interface;

namespace EntrustAll.View
{
    /// <summary>
    /// PgPreSell.xaml 的交互逻辑
    /// </summary>
    public partial class PgPreSell : Page,IUpdataUC
    {
        /// <summary>
        /// Created in the constructor before any handler is attached, so the key, click and grid
        /// handlers below can use it once the page is built.
        /// </summary>
        PreSellViewModel vm = null;
        public PgPreSell()
        {
            InitializeComponent();
            InitContent();
            // Hidden rather than Collapsed, so the checkbox still keeps its space in the layout.
            if (!GlobalData.CanNoName)
            {
                chkShowName.Visibility = System.Windows.Visibility.Hidden;
            }
            if (!PrivirioConfig.ShowFollow)
            {
                chkFollow.Visibility = Visibility.Collapsed;
                // With the follow checkbox collapsed, the price box width is bound one-way to the
                // code box's ActualWidth, so both fields stay the same width.
                txtPrice.SetBinding(WidthProperty, new Binding("ActualWidth") { Source = txtCode, Mode = BindingMode.OneWay });
            }
            FormatterHelper.DisplayDatagrid(this.dgHold.Columns, "dgvHangPreEntrust", 990000);

            // The view model must exist before the ListingJoin calls, because they receive its
            // command objects.
            vm = new PreSellViewModel();
            DataContext = vm;
            ListingJoin.Entry(txtCode, txtName, cmbAccount, txtPrice, txtAmount, txtBalanceValue, chkFollow, chkShowName, btnSubmit, vm.CmdSubmitLocal, vm.QuickAmountCmd, btnAll, btn2, btn3, btn4);
            ListingJoin.PreList(dgHold, vm.SubmitPreCmd, vm.SelectCmd, vm.CancelCmd);
            ctrlTime.PriceClick += vm.DealClick;
            // Closing the time panel clears its show flag through UpdateTradeSetting.
            ctrlTime.Close += this.UpdateTradeSetting;
            ctrlPostion.PriceClick += vm.DealClick;

            txtPrice.KeyDown += TxtPrice_KeyDown;
        }

        void UpdateTradeSetting()
        {
            // Writes false under the "Hang" section, key "IsShowTimePostion", of the OrdRansact
            // settings.
            XmlGrobal.OrdRansact["Hang"]["IsShowTimePostion"] = false;
        }

        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // Only number keys clear IsFollow, so moving the caret or deleting characters leaves
            // following unchanged.
            if (PriceHelper.IsNumberKey(e.Key))
            {
                vm.IsFollow = false;
            }
        }

        private void InitContent()
        {
            List<Tuple<string, string>> list = IniOperate.GetPagePartList(enumBizType.SpotSale_Hang, "Sell");
            // With no configuration list, every label keeps its XAML default.
            if (list == null) return;
            txtCode.LabelContent = IniOperate.GetContentStr(list, "Code");
            txtName.Text = IniOperate.GetContentStr(list, "Name");
            cmbAccount.LabelContent = IniOperate.GetContentStr(list, "Account");
            txtPrice.LabelContent = IniOperate.GetContentStr(list, "Price");
            txtBalance.Text = IniOperate.GetContentStr(list, "CanUseBalance");
            txtAmount.LabelContent = IniOperate.GetContentStr(list, "Amount");
            txtCanAmount.Text = IniOperate.GetContentStr(list, "CanEntrustAmount");
            // The quick-amount buttons and the anonymous checkbox take their text from the shared
            // CNResource.LstEntrustBase list, not from the page list.
            btnAll.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmountAll");
            btn2.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount2");
            btn3.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount3");
            btn4.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount4");
            btnSubmit.Content = IniOperate.GetContentStr(list, "BtnSubmit");
            chkShowName.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "NoName");
        }

        private void LoadBase(object sender, RoutedEventArgs e)
        {
            // The quote panels are refreshed first, then the code box gets focus with its text
            // selected, so typing replaces the old code.
            Update();
            txtCode.Focus();
            txtCode.SelectAll();
        }

        public void Update()
        {
            PriceHelper.ShowHide(ctrlPostion, HangSettings.IsShowFivePostion);
            PriceHelper.ShowHide(ctrlTime, HangSettings.IsShowTimePostion);
        }

        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            // Runs only when keyboard input is enabled in HangSettings; vm.Update is passed as the
            // callback for the wizard.
            if (HangSettings.IsUseKeyboard)
            {
                TradeOperate.ShowKeyboardWizard(txtCode, e.Key, vm.Update);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            UIElement uie = e.OriginalSource as UIElement;
            // Enter is left alone on buttons so it still clicks them, and inside the anonymous
            // checkbox. Every other key passes through untouched.
            if (uie is Button || e.Key != Key.Return || chkShowName.IsKeyboardFocusWithin) return;

            // Marking Enter handled stops it from also reaching the focused control, so it behaves
            // like Tab.
            e.Handled = true;
            uie.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));   
        }

        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Each guard quietly ignores the double-click: no view model, no selected row, or a
            // row that is not a HangPreBuyModel.
            if (this.vm == null)
            {
                return;
            }
            object o = dgHold.SelectedItem;
            if (o == null)
            {
                return;
            }
            var hold = o as COM.Model.TradeModel.HangPreBuyModel;
            if (hold == null)
            {
                return;
            }
            this.vm.SubmitSelect(hold);
        }
    }
}
