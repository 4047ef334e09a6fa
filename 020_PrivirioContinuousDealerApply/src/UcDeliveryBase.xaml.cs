/*
 * Code-behind for a delivery entry control with a buy/sell choice, account, stock code, amount and
 * a warehouse receipt list, plus a small model for one receipt's number and available amount. The
 * constructor builds the visual tree and then saves the submit button's starting background. The
 * focus handlers swap that background with the system highlight brush and put it back. Reset, or
 * Enter pressed on a button, returns the inputs to defaults. Letter and digit keys typed while an
 * input method is active are passed to the text box's command.
 */
namespace Privirio.Continuous.DealerApply
{
    using COM.XmlOperate;
    using DB.Database;
    using TORREBEX.WPF.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Runtime.CompilerServices;

    public partial class UcDeliveryBase : UserControl
    {
        /// <summary>
        /// Starting submit background, saved in InitContent so btnSubmit_LostFocus can restore it
        /// after the focus highlight. It stays null if reading it threw.
        /// </summary>
        private Brush btnEntrustBackgruoudBrush;
        private RbtnSell_ClickDelegate RbtnSell_Click;

        private void Btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            this.ClearAllData();
        }

        private void Btn_Submit_GotFocus(object sender, RoutedEventArgs e)
        {
            this.btnSubmit.Background = SystemColors.HighlightBrush;
        }

        private void btnSubmit_LostFocus(object sender, RoutedEventArgs e)
        {
            this.btnSubmit.Background = this.btnEntrustBackgruoudBrush;
        }

        public HsRadioButton RbtnBuy
        {
            get
            {
                return this.rbtnBuy;
            }
            set
            {
                this.rbtnBuy = value;
            }
        }

        public HsRadioButton RbtnSell
        {
            get
            {
                return this.rbtnSell;
            }
            set
            {
                this.rbtnSell = value;
            }
        }

        public HsButton BtnSubmit
        {
            get
            {
                return this.btnSubmit;
            }
            set
            {
                this.btnSubmit = value;
            }
        }

        public HsComboBox CmbWarehouseReceipt
        {
            get
            {
                return this.cmbWarehouseReceipt;
            }
            set
            {
                this.cmbWarehouseReceipt = value;
            }
        }

        public UcDeliveryBase()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, because btnSubmit exists only once the markup has
            // loaded.
            this.InitContent();
        }

        private void ClearAllData()
        {
            this.cmbStockCode.Text = "";
            this.txtName.Text = "";
            this.txtStockName.Text = "";
            // The account goes back to the first entry only when one was already selected; an
            // account box with no selection stays empty.
            if (this.cmbAccount.SelectedItem != null)
            {
                this.cmbAccount.SelectedIndex = 0;
            }
            this.rbtnBuy.IsChecked = true;
            this.txtAmount.Value = 0;
            this.txtCanAmount.Text = "0";
            // Setting ItemsSource to null empties the receipt list, so receipts from the previous
            // stock do not remain.
            this.cmbWarehouseReceipt.ItemsSource = null;
        }

        private void InitContent()
        {
            try
            {
                this.btnEntrustBackgruoudBrush = this.btnSubmit.Background;
            }
            catch (Exception)
            {
            }
        }

        private void KeyEnterDown(object sender, KeyEventArgs e)
        {
            // Enter on any HsButton clears the form through the reset handler, not the submit
            // path.
            if (e.Key == Key.Enter && sender is HsButton)
            {
                this.Btn_Reset_Click(null, null);
            }
        }

        private bool IsLetterOrNum(Key key)
        {
            // Covers top-row digits, A to Z and numpad digits; Key.F1 or Key.Space, for example,
            // returns false.
            return ((((key >= Key.D0) && (key <= Key.D9)) || ((key >= Key.A) && (key <= Key.Z))) || ((key >= Key.NumPad0) && (key <= Key.NumPad9)));
        }

        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            // While an input method handles a keystroke, e.Key reads ImeProcessed and the real key
            // is in ImeProcessedKey. So only letters and digits typed through the input method
            // reach the sender's command.
            if (Keyboard.IsKeyDown(Key.ImeProcessed) && this.IsLetterOrNum(e.ImeProcessedKey))
            {
                ((HsTextBox) sender).DoCommand(HsCommandType.Control, this, e.ImeProcessedKey);
            }
        }

        private void txtCode_KeyDown(object sender, KeyEventArgs e)
        {
            this.ShowKeyboardWizard(sender, e);
        }

        private void txtCode_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void cmbStockCode_LockChanged(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Sends every key the control previews through the wizard with the stock code box as
            // the target, whichever element has focus.
            this.ShowKeyboardWizard(this.cmbStockCode, e);
        }
    }
}


namespace Privirio.Continuous.DealerApply
{
    using DB.Database;
    using TORREBEX.WPF.Core;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Holds one warehouse receipt's number and available amount; the setters only store the value.
    /// </summary>
    public class WarehouseReceiptModel : ViewModelBase
    {
        private string warehouseReceiptNo;
        private decimal enableAmount;

        public string WarehouseReceiptNo
        {
            get
            {
                return this.warehouseReceiptNo;
            }
            set
            {
                this.warehouseReceiptNo = value;
            }
        }

        public decimal EnableAmount
        {
            get
            {
                return this.enableAmount;
            }
            set
            {
                this.enableAmount = value;
            }
        }
    }
}
