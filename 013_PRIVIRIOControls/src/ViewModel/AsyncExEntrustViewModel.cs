/*
 * Adds limit prices, available funds and a quick-amount command to the async entry model.
 * QuickAmount validates the code and price, lets GetMaxAmount refresh MaxAmount, then sets Amount
 * to a percentage of that maximum in lots of 100. Setting Amount goes through the base setter, so
 * OnAmountChange fires when the value changes. The Check overrides pass straight through to the
 * base checks.
 */
using System;
using System.Windows;

using COM.Model;
using COM.TradeCore;

namespace PRIVIRIO.Controls.ViewModel
{
    public class AsyncExEntrustViewModel : AsyncEntrustViewModel
    {
        private UserCommand quickAmountCmd;

        public AsyncExEntrustViewModel()
        {
            // The command is created only here, so QuickAmountCmd returns the same instance bound
            // to QuickAmount every time.
            this.quickAmountCmd = new UserCommand(this.QuickAmount);
        }

        ///// <summary>
        ///// 验证输入信息
        ///// </summary>
        ///// <returns></returns>
        protected override bool CheckCode(string code, ref string result)
        {
            bool success = base.CheckCode(code, ref result);
            return success;
        }

        ///// <summary>
        ///// 验证输入信息
        ///// </summary>
        ///// <returns></returns>
        protected override bool CheckPrice(decimal price, ref string result)
        {
            var success = base.CheckPrice(price, ref result);

            return success;
        }

        /// <summary>
        /// 验证输入信息
        /// </summary>
        /// <returns></returns>
        protected override bool CheckAmount(decimal amount, ref string result)
        {
            var success = base.CheckAmount(amount, ref result);

            return success;
        }

        public UserCommand QuickAmountCmd { get { return quickAmountCmd; } }

        /// <summary>
        /// Needs a code and a nonzero price first; either failure shows a message and leaves Amount
        /// unchanged.
        /// </summary>
        protected virtual void QuickAmount(object obj)
        {
            if (string.IsNullOrEmpty(this.StockCode))
            {
                ShowMsg("请输入股票代码");
                return;
            }

            if (this.Price == 0)
            {
                ShowMsg("请输入股票价格");
                return;
            }

            // Runs before the calculation so an override can refresh MaxAmount; the base version
            // does nothing, leaving the current value.
            GetMaxAmount();

            // obj is a percentage and the result is rounded down to a multiple of 100, e.g.
            // MaxAmount 1550 with obj 50 gives 1550*50/100 = 775, then 7.75, floor 7, times 100 =
            // 700.
            this.Amount =(int) Math.Floor(this.MaxAmount * Convert.ToDecimal(obj) / 100 / 100)*100;
        }

        protected virtual void GetMaxAmount()
        {

        }

        private decimal upprice = 0;
        /// <summary>
        /// 涨停价
        /// </summary>
        public decimal UpPrice { get { return upprice; } set { upprice = value; OnPropertyChanged("UpPrice"); } }

        private decimal downPrice = 0;

        /// <summary>
        /// 跌停价
        /// </summary>
        public decimal DownPrice { get { return downPrice; } set { downPrice = value; OnPropertyChanged("DownPrice"); } }

        private decimal fund = 0;

        /// <summary>
        /// 股票买入时可用资金
        /// 股票卖出时可用持仓数
        /// </summary>
        public decimal Fund { get { return fund; } set { fund = value; OnPropertyChanged("Fund"); } }

        private int maxAmount = 0;

        /// <summary>
        /// 最大可委托数量
        /// </summary>
        public int MaxAmount
        {
            get { return maxAmount;  }
            set { maxAmount = value; OnPropertyChanged("MaxAmount"); }
        }
    }
}
