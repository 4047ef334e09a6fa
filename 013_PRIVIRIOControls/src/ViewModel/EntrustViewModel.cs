/*
 * Holds the order-entry fields and the submit flow shared by the derived entry models.
 * SubmitTradeCmd runs SubmitTrade, which calls CheckInput (code, name, price, amount, each through
 * an overridable check), refuses a zero price, and then calls SendEntrust, which does nothing
 * here. Changing the code, price or amount raises a notification and then calls a virtual hook.
 * Errors go through ShowMsg, and the SetXxxFocus helpers ask the base to focus a named Focus
 * property.
 */
using COM.Model;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.ViewModel
{
    public class EntrustViewModel : ViewModelBase
    {
        private string strCodeError;
        private bool focusCode;
        private bool focusAmount;
        private bool focusPrice;
        private string stockCode;
        private string stockName;
        private decimal price;
        private int amount;
        private UserCommand submitTradeCmd;

        /// <summary>
        /// Holds the last text passed to ShowMsg, whether it is a validation error or a send
        /// result.
        /// </summary>
        public string StrCodeError { get { return strCodeError; } set { strCodeError = value; OnPropertyChanged("StrCodeError"); } }

        public bool FocusCode { get { return focusCode; } set { focusCode = value; OnPropertyChanged("FocusCode"); } }
        public bool FocusAmount { get { return focusAmount; } set { focusAmount = value; OnPropertyChanged("FocusAmount"); } }
        public bool FocusPrice { get { return focusPrice; } set { focusPrice = value; OnPropertyChanged("FocusPrice"); } }

        /// <summary>
        /// 股票代码
        /// </summary>
        public string StockCode
        {
            get { return stockCode; }
            // The hook runs after the notification and only when the value differs, so assigning
            // the same code again does not repeat OnStockCodeChange.
            set { bool changed = stockCode != value; stockCode = value; OnPropertyChanged("StockCode"); if (changed) OnStockCodeChange(value); }
        }

        /// <summary>
        /// 股票名称
        /// </summary>
        public string StockName
        {
            get { return stockName; }
            set { stockName = value; OnPropertyChanged("StockName"); }
        }

        /// <summary>
        /// 股票价格
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { bool changed = price != value; price = value; OnPropertyChanged("Price"); if (changed) OnPriceChange(value); }
        }

        /// <summary>
        /// 股票数量
        /// </summary>
        public int Amount
        {
            get { return amount; }
            set { bool changed = amount != value; amount = value; OnPropertyChanged("Amount"); if (changed) OnAmountChange(value); }
        }

        /// <summary>
        /// 提交交易命令
        /// </summary>
        public UserCommand SubmitTradeCmd { get { return submitTradeCmd; } }

        public EntrustViewModel()
        {
            // stockCode starts null, so this assignment counts as a change and calls the virtual
            // OnStockCodeChange with an empty string before any derived constructor body has run;
            // Price and Amount start at 0 and fire no hook.
            StockCode = string.Empty;
            StockName = string.Empty;
            Price = 0;
            Amount = 0;
          
            this.submitTradeCmd = new UserCommand(this.SubmitTrade);
        }

        #region 验证输入信息
        protected virtual bool CheckCode(string code, ref string result)
        {
            if (string.IsNullOrEmpty(code))
            {
                result = "股票代码不能为空！";
                SetCodeFocus();
                return false;
            }
            return true;
        }
        /// <summary>
        /// An empty name is reported as a wrong code and moves focus to the code box.
        /// </summary>
        protected virtual bool CheckName(string name, ref string result)
        {
            if (string.IsNullOrEmpty(name))
            {
                result = "请输入正确的股票代码！";
                SetCodeFocus();
                return false;
            }
            return true;
        }
        protected virtual bool CheckAmount(decimal amount, ref string result)
        {
            return true;
        }
        protected virtual bool CheckPrice(decimal price, ref string result)
        {
            return true;
        }
        #endregion
        protected virtual void OnStockCodeChange(string code)
        {

        }

        protected virtual void OnPriceChange(decimal value)
        {

        }

        protected virtual void OnAmountChange(decimal value)
        {

        }

        #region 发送交易命令
        /// <summary>
        /// A price of 0 passes the base CheckPrice but is still refused here, after CheckInput
        /// succeeds, so the zero-price message appears only once the other fields are valid.
        /// </summary>
        protected virtual void SubmitTrade(object obj)
        {
            if (CheckInput() == false)
            {
                return;
            }
            if (Price==0)
            {
                ShowMsg("委托价格不能为0，悬挂类委托可通过闪电下单使用！");
                SetPriceFocus();
                return;
            }
            SendEntrust();
        }

        /// <summary>
        /// The checks run in the order code, name, price, amount; the first failure shows its
        /// message and stops, and result is set only by a failing check.
        /// </summary>
        protected virtual bool CheckInput()
        {
            string result = null;
            if (this.CheckCode(this.StockCode, ref result) == false)
            {
                this.ShowMsg(result);
                return false;
            }
            if (this.CheckName(this.StockName, ref result) == false)
            {
                this.ShowMsg(result);
                return false;
            }
            if (this.CheckPrice(this.Price, ref result) == false)
            {
                this.ShowMsg(result);
                return false;
            }
            if (this.CheckAmount(this.Amount, ref result) == false)
            {
                this.ShowMsg(result);
                return false;
            }
            return true;
        }

        protected virtual void SendEntrust()
        {
   
        }
        #endregion

        protected void ShowMsg(string msg)
        {
            // Updating StrCodeError notifies its bindings, and the same text is also passed to
            // QCom.ShowTip.
            this.StrCodeError = msg;
            QCom.ShowTip(msg);
        }

        #region 聚焦
        protected void SetCodeFocus()
        {
            // The name passed matches the FocusCode property above; the amount, price and account
            // helpers follow the same pattern.
            ViewModelFocus vmFocus = new ViewModelFocus("FocusCode");
            SetFoucs(vmFocus);
        }
        protected void SetAmountFocus()
        {
            ViewModelFocus vmFocus = new ViewModelFocus("FocusAmount");
            SetFoucs(vmFocus);
        }
        public void SetPriceFocus()
        {
            ViewModelFocus vmFocus = new ViewModelFocus("FocusPrice");
            SetFoucs(vmFocus);
        }
        #endregion

    }


}
