/*
 * Drives the pre-buy entry page. It fills the buy panel's labels from text resources, hides
 * optional controls according to global flags, and wires the entry controls and the pre-entrust
 * grid to commands on a PreBuyViewModel. The view model is created in the constructor after
 * InitializeComponent and the label setup, then becomes the DataContext and is passed to
 * ListingJoin along with the controls. Price clicks from the time and five-position panels go to
 * the view model, a number key in the price box turns following off, and double-clicking a grid
 * row submits that row through the view model.
 */
using COM.Interface;
using COM.Model;
using COM.Model.TradeModel;
using COM.XmlOperate;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ContrlOperate;
using EntrustAll.ViewModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Galriro.SpotSale.T2;
using System.Windows.Data;
using Privirio.Trade.HangCtrl;
using TORREBEX.WPF.Controls;
using System;

namespace EntrustAll.View
{
    /// <summary>
    /// Interaction logic for PgPreBuy.xaml
    /// </summary>
    public partial class PgPreBuy : Page, IUpdataUC
    {
        #region 字段
        /// <summary>
        /// 视图对象
        /// </summary>
        private PreBuyViewModel vm;
        #endregion

        #region 构造函数
        /// <summary>
        /// Hidden keeps the anonymous-name box's layout space when names cannot be omitted, while
        /// Collapsed removes the follow box entirely when following is turned off.
        /// </summary>
        public PgPreBuy()
        {
            InitializeComponent();

            this.InitBuyContent();
            if (!GlobalData.CanNoName)
            {
                this.chkShowName.Visibility = Visibility.Hidden;
            }
            if (!PrivirioConfig.ShowFollow)
            {
                this.chkFollow.Visibility = Visibility.Collapsed;
                // Without the follow box, the price box width is bound one-way to the code box's
                // actual width, so the two stay the same width as the code box resizes.
                Binding bind = new Binding();
                bind.Path = new PropertyPath(ActualWidthProperty);
                bind.Source = txtCode;
                bind.Mode = BindingMode.OneWay;
                this.txtPrice.SetBinding(WidthProperty, bind);
            }
            dgHold.Columns.DisplayDatagrid("dgvHangPreEntrust", 990000);

            // The view model is created only after the labels are set, so InitBuyContent must not
            // use vm.
            vm = new PreBuyViewModel();
            this.DataContext = vm;
            ListingJoin.Entry(txtCode, txtName, cmbAccount, txtPrice, txtAmount, txtBalanceValue, chkFollow, chkShowName, btnSubmit, vm.CmdSubmitLocal, vm.QuickAmountCmd, btnAll, btn2, btn3, btn4);
            ListingJoin.PreList(dgHold, vm.SubmitPreCmd, vm.SelectCmd, vm.CancelCmd);
            
            ctrlTime.PriceClick += vm.DealClick;
            // Closing the time panel writes false into the Hang section's IsShowTimePostion
            // setting.
            ctrlTime.Close += new Action(UpdateTradeSetting);
            ctrlPostion.PriceClick += vm.DealClick;

            this.txtPrice.KeyDown += TxtPrice_KeyDown;
        }

        /// <summary>
        /// 显示锁定
        /// </summary>
        private void UpdateTradeSetting()
        {
            XmlGrobal.OrdRansact["Hang"]["IsShowTimePostion"] = false;
        }

        /// <summary>
        /// 价格输入按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // A number key means the price is being typed by hand, so following is switched off.
            if (PriceHelper.IsNumberKey(e.Key))
            {
                vm.IsFollow = false;
            }
        }

        /// <summary>
        /// 初始化买入面板
        /// </summary>
        private void InitBuyContent()
        {
            // The code label's brush comes from the ssBuyColor application resource and is set
            // before the early return, so it applies even when the PreBuy section is missing.
            txtCode.LabelFontBrush = Application.Current.Resources["ssBuyColor"] as SolidColorBrush;
            var itemList = IniOperate.GetPagePartList(enumBizType.pickup, "PreBuy");
            if (itemList == null)
            {
                return;
            }
            this.txtCode.LabelContent = IniOperate.GetContentStr(itemList, "Code");
            this.txtName.Text = IniOperate.GetContentStr(itemList, "Name");
            this.cmbAccount.LabelContent = IniOperate.GetContentStr(itemList, "Account");
            this.txtPrice.LabelContent = IniOperate.GetContentStr(itemList, "Price");
            this.txtBalance.Text = IniOperate.GetContentStr(itemList, "CanUseBalance");
            this.txtAmount.LabelContent = IniOperate.GetContentStr(itemList, "Amount");
            this.txtCanAmount.Text = IniOperate.GetContentStr(itemList, "CanEntrustAmount");
            this.btnAll.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmountAll");
            this.btn2.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount2");
            this.btn3.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount3");
            this.btn4.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount4");
            this.btnSubmit.Content = IniOperate.GetContentStr(itemList, "BtnSubmit");
            
            this.chkShowName.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "NoName");
        }

        /// <summary>
        /// 点击键盘精灵输入对应代码
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (!HangSettings.IsUseKeyboard)
            {
                return;
            }
            TradeOperate.ShowKeyboardWizard(this.txtCode, e.Key, vm.Update, "", 1);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            var element = e.OriginalSource as UIElement;
            // Enter on a non-button control is consumed and moves focus to the next element,
            // giving field-to-field entry. Buttons keep Enter so they can be activated, and the
            // show-name box is excluded as well.
            if ((element is Button) == false && e.Key == Key.Return && !this.chkShowName.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 初始化光标位置，自动填充
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies panel visibility, then focuses the code box and selects its text so that
            // typing replaces it.
            Update();
            //光标点击控件
            this.txtCode.Focus();
            this.txtCode.SelectAll();
        }

        public void Update()
        {
            PriceHelper.ShowHide(ctrlPostion, HangSettings.IsShowFivePostion);
            PriceHelper.ShowHide(ctrlTime, HangSettings.IsShowTimePostion);

        }


        /// <summary>
        /// 双击dg中的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Each guard returns early: when there is no view model, when nothing is selected, or
            // when the row is not a HangPreBuyModel. Only pre-buy rows reach SubmitSelect.
            if (vm == null)
            {
                return;
            }
            var model = this.dgHold.SelectedItem;
            if (model == null)
            {
                return;
            }
            var selectmodel = model as HangPreBuyModel;
            if (selectmodel == null)
            {
                return;
            }
            vm.SubmitSelect(selectmodel);
        }
        #endregion
    }
}
