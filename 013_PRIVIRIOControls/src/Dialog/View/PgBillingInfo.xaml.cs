/*
 * Shows the user's billing details: on load it copies each field of GlobalData.UserBillInfo into
 * its text box, and OK closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using COM.Model;
using COM.TradeCore;
using COM.XmlOperate;
using PRIVIRIO.Controls.ViewModel;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Interaction logic for PgBillingInfo.xaml
    /// </summary>
    public partial class PgBillingInfo
    {
        #region 实例化
        public PgBillingInfo()
        {
            InitializeComponent();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 加载窗口信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PgBillingInfo_Loaded(object sender, RoutedEventArgs e)
        {
            // When no billing info is loaded, the text boxes keep their XAML defaults.
            if (GlobalData.UserBillInfo != null)
            {
                txtInvoice.Text = GlobalData.UserBillInfo.Account;
                txtTaxNumber.Text = GlobalData.UserBillInfo.TaxRegister;
                txtInvoiceAddress.Text = GlobalData.UserBillInfo.Address;
                txtBillingCall.Text = GlobalData.UserBillInfo.Phone;
                txtOpenBank.Text = GlobalData.UserBillInfo.BankName;
                txtBankAccount.Text = GlobalData.UserBillInfo.BankAccount;
                txtBillingContact.Text = GlobalData.UserBillInfo.Contact;
                txtBillingContactTel.Text = GlobalData.UserBillInfo.ContactTelphone;
                txtBillingContactPhone.Text = GlobalData.UserBillInfo.ContactMobile;
            }
        }

        /// <summary>
        /// 完成修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Closes without reading the text boxes back, so edits made here are not stored by
            // this handler.
            this.Close();
        }
        #endregion        
    }
}
