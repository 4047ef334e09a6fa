/*
 * Code-behind for a sell-order entry page. The constructor loads label text, hides optional
 * controls according to global settings, and hands the entry controls and the five result grids to
 * ListingJoin. One HangSellViewModel instance is the data context for the page and for each grid.
 * Price clicks from the two quote controls go straight to the view model, and typing or stepping
 * the price turns off its IsFollow flag. Account changes flow both ways: the combo box writes the
 * chosen account into the view model, the view model's tradeAcconutChange event selects the
 * matching combo item, and both paths then refresh balance and maximum amount.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using EntrustAll.ViewModel;
using COM.XmlOperate;
using Privirio.Trade.HangCtrl;
using COM.Interface;
using Galriro.SpotSale.T2;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ContrlOperate;
using COM.Model;
using TORREBEX.WPF.Controls;

namespace EntrustAll.View
{
     public partial class PgEntrustSell : Page, IUpdataUC
     {
         /// <summary>
         /// Created at field initialisation, so it already exists when the constructor wires its
         /// handlers and commands.
         /// </summary>
         private HangSellViewModel vm = new HangSellViewModel();

         public PgEntrustSell()
         {
             this.InitializeComponent();
             this.InitContent();

             // Hidden, unlike Collapsed below, keeps the checkbox's layout space.
             if (!GlobalData.CanNoName)
                 this.chkShowName.Visibility = Visibility.Hidden;

             if (!PrivirioConfig.ShowFollow)
             {
                 this.chkFollow.Visibility = Visibility.Collapsed;
                 // With the follow checkbox collapsed, the price box is bound one-way to the code
                 // box's ActualWidth so both boxes stay the same width.
                 this.txtPrice.SetBinding(WidthProperty, new Binding() { Path = new PropertyPath("ActualWidth"), Source = txtCode, Mode = BindingMode.OneWay });
             }

             this.DataContext = this.vm;
             this.ctrlTime.PriceClick += this.vm.DealClick;
             // Closing the time control records in the saved settings that the time panel should
             // not be shown.
             this.ctrlTime.Close += this.UpdateTradeSetting;
             this.ctrlPostion.PriceClick += this.vm.DealClick;
             this.txtPrice.KeyDown += TxtPrice_KeyDown;


             #region DataGrid标题
             //==成交查询 ,今日委托，资产查询，当前持仓列表
             FormatterHelper.DisplayDatagrid(this.dgDeal.Columns, "dgvHangDeal", T2FuncCons.QueryTodayDeal);
             FormatterHelper.DisplayDatagrid(this.dgAsset.Columns, "dgvSpotSaleQuery", T2FuncCons.QueryAsset);
             FormatterHelper.DisplayDatagrid(this.dgHold.Columns, "dgvHangHold", T2FuncCons.QueryHold);//当前持仓
             FormatterHelper.DisplayDatagrid(this.dgOrder.Columns, "dgvHangOrder", T2FuncCons.QueryTodayOrder);//今日委托
             FormatterHelper.DisplayDatagrid(this.dgSellerHold.Columns, "dgvSellerHold", T2FuncCons.QuerySellerHold);
             #endregion

             #region
             // The hold and asset grids share the same EntrustDg source.
             this.dgHold.DataContext = this.vm.EntrustDg;
             this.dgSellerHold.DataContext = this.vm.VmSellerHold;
             this.dgAsset.DataContext = this.vm.EntrustDg;
             this.dgDeal.DataContext = this.vm.VmDeal;
             this.dgOrder.DataContext = this.vm.VmOrder;
             ListingJoin.Entry(txtCode, txtName, tradeaccount_cmb, txtPrice, txtAmount, txtBalanceValue, chkFollow, chkShowName, btnSubmit, vm.SubmitTradeCmd, vm.QuickAmountCmd, btnAll, btn2, btn3, btn4);
             ListingJoin.Grids(lstBoxFunc, dgHold, dgSellerHold, dgOrder, dgAsset, dgDeal);
             #endregion

             #region 公用事件
             // Removing before adding keeps this handler subscribed at most once.
             this.vm.tradeAcconutChange -= this.TradeAccountChange;
             this.vm.tradeAcconutChange += this.TradeAccountChange;
             #endregion
         }

         private void UpdateTradeSetting()
         {
             XmlGrobal.OrdRansact["Hang"]["IsShowTimePostion"] = false;
         }

         private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
         {
             // Only digit keys clear IsFollow, so navigation or editing keys leave the follow
             // state as it was.
             if (PriceHelper.IsNumberKey(e.Key))
                 this.vm.IsFollow = false;
         }

         private void InitContent()
         {
             // If the page resource list is missing, every label keeps its XAML default and the
             // function list stays empty.
             var lstWeb = IniOperate.GetPagePartList(enumBizType.T2, "Sell");
             if (lstWeb == null) return;

             #region 左侧

             txtCode.LabelContent = IniOperate.GetContentStr(lstWeb, "Code");
             txtName.Text = IniOperate.GetContentStr(lstWeb, "Name");
             txtPrice.LabelContent = IniOperate.GetContentStr(lstWeb, "Price");
             txtBalance.Text = IniOperate.GetContentStr(lstWeb, "CanUseBalance");
             txtAmount.LabelContent = IniOperate.GetContentStr(lstWeb, "Amount");
             txtCanAmount.Text = IniOperate.GetContentStr(lstWeb, "CanEntrustAmount");
             btnAll.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmountAll");
             btn2.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount2");
             btn3.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount3");
             btn4.Content = IniOperate.GetContentStr(CNResource.LstEntrustBase, "BtnAmount4");
             btnSubmit.Content = "卖出挂牌";
             #endregion

             var lstBase = CNResource.LstEntrustBase;   //公共资源
             if (lstBase == null) return;

             #region 右侧
             this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(lstBase, "Hold"));
             // The seller item shifts the positions of the later entries: Order is index 2 for a
             // seller and index 1 otherwise.
             if (GlobalData.IsSeller)
             {
                 this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(lstBase, "SellerHold"));
             }
             this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(lstBase, "Order"));
             this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(lstBase, "Asset"));
             this.lstBoxFunc.Items.Add(IniOperate.GetContentStr(lstBase, "Deal"));
             #endregion

             #region 底部
             this.chkShowName.Content = IniOperate.GetContentStr(lstBase, "NoName");
             #endregion  
         }

         public void RefreshContent()
         {
             if (this.lstBoxFunc != null)
             {
                 // InitContent only appends items, so the list is cleared first to avoid duplicate
                 // entries.
                 this.lstBoxFunc.Items.Clear();
                 this.InitContent();
                 // Resets the view model's grid index to 0 after the list is rebuilt.
                 this.vm.DgIndex = 0;
             }
         }

         private void LoadBase(object sender, RoutedEventArgs e)
         {
             // Applies panel visibility first, then selects all text in the code box so that
             // typing replaces it.
             this.Update();
             this.txtCode.Focus();
             this.txtCode.SelectAll();
             this.vm.refreshTrans();
         }

         public void Update()
         {
             PriceHelper.ShowHide(ctrlPostion, HangSettings.IsShowFivePostion);
             PriceHelper.ShowHide(ctrlTime, HangSettings.IsShowTimePostion);
         }

         protected override void OnPreviewKeyDown(KeyEventArgs e)
         {
             base.OnPreviewKeyDown(e);
             UIElement element = e.OriginalSource as UIElement;

             //回车键切换下一个焦点
             if (!(element is Button) && e.Key == Key.Return && !this.chkShowName.IsKeyboardFocusWithin)
             {
                 // Runs in the preview phase, so the focused control never sees this Enter.
                 // Buttons still receive Enter, and so does the no-name checkbox.
                 e.Handled = true;
                 element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
             }
         }

         /// <summary>
         /// 显示虚拟键盘小键盘
         /// </summary>
         private void ShowKeyboardWizard(object sender, KeyEventArgs e)
         {
             if (HangSettings.IsUseKeyboard)
             {
                 // Only active when the keyboard setting is on. The view model's Update is passed
                 // as the callback.
                 TradeOperate.ShowKeyboardWizard(this.txtCode, e.Key, this.vm.Update, "", 1);
             }
         }

         #region 持仓双击事件卖出
         private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
         {
             try
             {
                 // Marked handled before the view model call, so the event stays handled even when
                 // that call throws and the exception is discarded.
                 e.Handled = true;
                 this.vm.DgDoubleClick(this.dgHold.SelectedItem);
             }
             catch { }
         }
         #endregion

         #region 价格

         private void txtPrice_ValueDecremented(object sender, NumericUpDownChangedRoutedEventArgs args)
         {
             // Stepping the price with the arrows ends following, the same as typing a digit.
             this.vm.IsFollow = false;
         }

         private void txtPrice_ValueIncremented(object sender, NumericUpDownChangedRoutedEventArgs args)
         {
             this.vm.IsFollow = false;
         }
         #endregion

         #region 卖出量
         private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
         {
             // When the entered amount fails the view model's minimum check, the box is reset to
             // zero and refocused.
             if (!this.vm.CheckMinAmount())
             {
                 // Deferred through the dispatcher so the reset and refocus run after the current
                 // focus change has finished, not inside the LostFocus handler.
                 this.Dispatcher.BeginInvoke(new Action(() =>
                 {
                     this.txtAmount.Value = default(decimal);
                     this.txtAmount.Focus();
                 }));
             }
         }
         #endregion

         private void TradeAccountChange(string strTradeAccount)
         {
             // Linear search comparing each account's ToString. The first match wins; with no
             // match, the selection and balance stay unchanged.
             for (int i = 0; i < this.vm.LstAccount.Count; i++)
             {
                 if (strTradeAccount == this.vm.LstAccount[i].ToString())
                 {
                     this.tradeaccount_cmb.SelectedIndex = i;
                     this.vm.RefreshtBalanceAndMaxEntrust();
                     break;
                 }
             }
         }

         private void cmb_tradeaccount_SelectionChanged(object sender, EventArgs e)
         {
             // SelectedIndex is -1 when nothing is selected, so the view model is not updated with
             // an empty account.
             if (this.tradeaccount_cmb.SelectedIndex >= 0)
             {
                 // The account is taken from the combo box's Text rather than from SelectedItem.
                 vm.TradeAccount = tradeaccount_cmb.Text;
                 vm.RefreshtBalanceAndMaxEntrust();
             }
         }
     }
}
