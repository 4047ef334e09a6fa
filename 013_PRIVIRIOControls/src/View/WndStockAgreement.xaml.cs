/*
 * Shows a list of agreements in a dialog for either signing or releasing them. The mode string
 * "Agree" or "Release" sets the title, the checkbox text and which bulk button is visible. Each
 * action sends an asynchronous T2 request made of parallel key and value lists, and its callback
 * reports the outcome. After a single signing, AgreeManger queries again and hands fresh data and
 * a mode back through UpdateSource. A successful bulk sign or release clears isCloseApl before
 * closing. Any other close asks whether to shut the application down.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using EControl.Util;
using TORREBEX.Communication;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using PRIVIRIO.Controls.ViewModel;
using COM.Layout;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// WndStockAgreement.xaml 的交互逻辑
    /// </summary>
    public partial class WndStockAgreement : HsWindow
    {
        private const string pathTemplate = @"Config\sys\Resources\AgreeTemplate.doc";
        /// <summary>
        /// 协议书管理
        /// </summary>
        private AgreeManger agrees;
        /// <summary>
        /// 显示的按钮
        /// </summary>
        private string ShowBtn;
        /// <summary>
        /// 上一次查询的信息
        /// </summary>
        private AgreeModel lastQueryModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WndStockAgreement(List<AgreeModel> model, string showBtn)
        {
            InitializeComponent();
            lvAgree.ItemsSource = model;
            ShowBtn = showBtn;
            // AgreeManger reports its query results through UpdateSource, so a later QueryAgree
            // refreshes this same window's list and mode.
            agrees = new AgreeManger(UpdateSource);
            // Any string other than "Agree" or "Release" matches neither branch, so the title,
            // checkbox text and buttons are left unchanged.
            if(ShowBtn == "Agree")
            {
                this.Title = "协议书签订";
                this.chk.Content = "我已阅读协议书并同意签订协议书";
                btnAgreeall.Visibility = Visibility.Visible;
            }
            if (ShowBtn == "Release")
            {
                this.Title = "协议书解除";
                this.chk.Content = "我已阅读协议书并同意解除协议书";
                btnReleaseall.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        private void UpdateSource(List<AgreeModel> model, string showBtn)
        {
            // BeginInvoke queues the work on the window's dispatcher, so the list and controls are
            // changed on the UI thread, whichever thread delivers the query result.
            Dispatcher.BeginInvoke(new Action(
                () =>
                                       {
                                           lvAgree.ItemsSource = model;
                                           ShowBtn = showBtn;
                                           if (ShowBtn == "Agree")
                                           {
                                               this.Title = "协议书签订";
                                               this.chk.Content = "我已阅读协议书并同意签订协议书";
                                               btnAgreeall.Visibility = Visibility.Visible;
                                           }
                                           if (ShowBtn == "Release")
                                           {
                                               this.Title = "协议书解除";
                                               this.chk.Content = "我已阅读协议书并同意解除协议书";
                                               btnReleaseall.Visibility = Visibility.Visible;
                                           }
                                       }));
       }
        /// <summary>
        /// 签订协议书
        /// </summary>
        private void  Btn_Agree_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            AgreeModel select = lvAgree.SelectedItem as AgreeModel;
            // The agreement must be selected and the checkbox ticked; GetValueOrDefault treats an
            // indeterminate (null) checkbox as unticked.
            if (select == null)
            {
                UIElementHelper.ShowWarning("请选择要签订的协议书！", this);
            }
            else if(chk.IsChecked.GetValueOrDefault())
            {
                // Stays disabled until CallBackAgree re-enables it, which blocks a second
                // submission while a request is pending.
                btnAgree.IsEnabled = false;
                // Keys and values pair up by position, so both lists must keep the same order and
                // length.
                List<string> key = new List<string> {
                    "user_account",
                    "trade_account",
                    "goods_code",
                    "ip_address",
                    "mac_address"
                };
                List<object> value = new List<object> {
                    GlobalData.CurrentUser.RootUserAccount,
                    select.TradeAccount,
                    select.StockCode,
                    GlobalData.IpAddress,
                    GlobalData.MacAddress
                };
                SendT2Msg.AsyncSendT2(305625, key, value, CallBackAgree, "协议书", true);
            }
            else
            {
                UIElementHelper.ShowWarning("请阅读协议书并同意签订协议书！", this);
            }           
        }
        /// <summary>
        /// 签订成功回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallBackAgree(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            string warning;
            // A null or empty table is treated as failure, and the error text is taken from the
            // message itself.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                warning = T2Operate.GetErrorInfo(esbmsg);
            }
            else
            {
                warning = string.Format("签订成功！\r\n协议书编号{0}", dataTable.Rows[0]["agreement_no"].ToString());
            }
            UIElementHelper.ShowWarning(warning, this);
            // The agreement list is queried again whether the signing succeeded or failed, so the
            // window's list and mode follow the server's current state.
            agrees.QueryAgree();
            Dispatcher.BeginInvoke(new Action(()=>btnAgree.IsEnabled = true));
        }
        /// <summary>
        /// 显示详细协议书
        /// </summary>
        private void ShowAgree(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
            AgreeModel select = lvAgree.SelectedItem as AgreeModel;
            // Assigned before the null check, so clicking with nothing selected sets it to null.
            lastQueryModel = select;
            if (select == null)
            {
                return;
            }
            ShowAgreeContent(select);
        }
        /// <summary>
        /// 显示协议书内容
        /// </summary>
        private void ShowAgreeContent(AgreeModel model)
        {
            lastQueryModel = model;
            // Signing mode fetches the template text by template number (301445). Release mode
            // fetches the signed text by market and goods code (307093). Both replies go to
            // CallbackContent.
            if (ShowBtn == "Agree")
            {
                List<string> key = new List<string> {
                    "user_id",
                    "user_account",
                    "goods_code",
                    "agreement_template_no"
                };
                List<object> value = new List<object> {
                    GlobalData.CurrentUser.UserID,
                    GlobalData.CurrentUser.Account,
                    model.StockCode,
                    model.TempleteNo
                };
                SendT2Msg.AsyncSendT2(301445, key, value, CallbackContent, "协议书内容", true);
            }
            if (ShowBtn == "Release")
            {
                List<string> key = new List<string> {
                    "user_id",
                    "market_id",
                    "goods_code"
                };
                // Indexing LoginMarkets[0] requires at least one login market.
                List<object> value = new List<object> {
                    GlobalData.CurrentUser.UserID,
                    GlobalData.LoginMarkets[0].MarketID,
                    model.StockCode
                };
                SendT2Msg.AsyncSendT2(307093, key, value, CallbackContent, "协议书内容", true);
            }
        }
        /// <summary>
        /// 显示详细内容
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackContent(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                UIElementHelper.ShowWarning(T2Operate.GetErrorInfo(esbmsg), this);
                return;
            }
            System.Data.DataRow row = dataTable.Rows[0];
            // Only the first row is used; its agreement_clob text is passed straight to the detail
            // window.
            string templete = row["agreement_clob"].ToString();
            // The detail window is owned by this dialog and shown modally from the dispatcher.
            Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    AgreeDetail ad = new AgreeDetail(templete);
                    ad.Owner = this;
                    ad.ShowDialog();
                }
                ));
        }

        /// <summary>
        /// 签订所有协议书
        /// </summary>
        private void Btn_Agreeall_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (chk.IsChecked.GetValueOrDefault())
            {
                btnAgree.IsEnabled = false;
                List<string> key = new List<string> {
                    "user_account",
                    "ip_address",
                    "mac_address"
                };
                List<object> value = new List<object> {
                    GlobalData.CurrentUser.RootUserAccount,
                    GlobalData.IpAddress,
                    GlobalData.MacAddress
                };
                // This uses the same function number as a single signing, but without
                // trade_account and goods_code.
                SendT2Msg.AsyncSendT2(305625, key, value, CallBackAllAgree, "协议书", true);
            }
            else
            {
                UIElementHelper.ShowWarning("请阅读协议书并同意签订协议书！", this);
            }
        }

        private void CallBackAllAgree(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            bool isOK = false;
            string warning;
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                warning = T2Operate.GetErrorInfo(esbmsg);
            }
            else
            {
                isOK = true;
                // Cleared before the queued Close runs, so OnClosing skips the shutdown prompt
                // after a successful bulk action.
                isCloseApl = false;
                warning = string.Format("签订成功！");
            }
            UIElementHelper.ShowWarning(warning, this);
            // isOK is captured by the lambda, so the window closes only on success; the button is
            // re-enabled either way.
            Dispatcher.BeginInvoke(new Action(() => { btnAgree.IsEnabled = true; if (isOK) { Close(); } }));
        }
        /// <summary>
        /// 解除所有协议书
        /// </summary>
        private void Btn_Releaseall_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (chk.IsChecked.GetValueOrDefault())
            {
                btnAgree.IsEnabled = false;
                List<string> key = new List<string> {
                    "user_id",
                    "market_id",
                    "ip_address",
                    "mac_address"
                };
                List<object> value = new List<object> {
                    GlobalData.CurrentUser.UserID,
                    GlobalData.LoginMarkets[0].MarketID,
                    GlobalData.IpAddress,
                    GlobalData.MacAddress
                };
                // The release-all request identifies the user by user ID and first login market,
                // not by account.
                SendT2Msg.AsyncSendT2(307094, key, value, CallBackAllRelease, "协议书", true);
            }
            else
            {
                UIElementHelper.ShowWarning("请阅读协议书并同意解除协议书！", this);
            }            
        }

        private void CallBackAllRelease(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            bool isOK = false;
            string warning;
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                warning = T2Operate.GetErrorInfo(esbmsg);
            }
            else
            {
                isOK = true;
                isCloseApl = false;
                warning = string.Format("解除成功！");
            }
            UIElementHelper.ShowWarning(warning, this);
            Dispatcher.BeginInvoke(new Action(() => { btnAgree.IsEnabled = true; if (isOK) { Close(); } }));
        }

        /// <summary>
        /// Starts true, so every close prompts except one that follows a successful bulk sign or
        /// release.
        /// </summary>
        private bool isCloseApl = true;
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // The owner is brought forward before the prompt, whatever the user then answers.
            COM.Model.LoadingHelper.BringOwnerFront(Owner);
            if (isCloseApl)
            {
                var result = (UIElementHelper.ShowWarning(XmlGrobal.GB_MessageBoxDic["ConfirmSignSys"], MessageBoxButton.YesNo, this));
                // Dismissing the prompt (None) counts as No and cancels the close. Any other
                // answer shuts down the whole application.
                if (result == MessageBoxResult.No || result == MessageBoxResult.None)
                {
                    e.Cancel = true;
                }
                else Application.Current.Shutdown();
            }
        }
    }
}
