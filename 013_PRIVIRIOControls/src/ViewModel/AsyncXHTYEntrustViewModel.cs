/*
 * Extends the quick-amount model with account selection: the view supplies LstAccount and
 * SelectAccount, and each assignment of SelectAccount passes the account to OnSelectAccountChange
 * for subclasses. CheckInput refuses to continue without a selected account and moves focus to the
 * account field through the same focus mechanism the base uses for code, price and amount.
 */
using System.Collections.Generic;
using System.Windows;
using COM.Model;

namespace PRIVIRIO.Controls.ViewModel
{
    public partial class AsyncXHTYEntrustViewModel : AsyncExEntrustViewModel
    {
        private bool focusAccount;
        public bool FocusAccount { get {return focusAccount; } set { focusAccount = value; OnPropertyChanged("FocusAccount"); } }

        public List<TradeAccountModel> LstAccount { get; set; }

        private TradeAccountModel selectAccount;
        public TradeAccountModel SelectAccount
        {
            get { return selectAccount; }
            set
            {
                selectAccount = value;
                OnPropertyChanged("SelectAccount");
                // The hook runs on every set, even when the same account is assigned again, unlike
                // the changed checks in EntrustViewModel.
                OnSelectAccountChange(value);
            }
        }

        public decimal PriceStep { get; set; }

        public AsyncXHTYEntrustViewModel()
        {
        }

        protected virtual void OnSelectAccountChange(TradeAccountModel model)
        {
           
        }

        #region 验证输入信息
        protected override bool CheckInput()
        {
            // The account is checked before code, name, price and amount, so when it is missing,
            // its message is the only one shown.
            if (this.SelectAccount == null)
            {
                ShowMsg("请选择账户！");
                SetAccountFocus();
                return false;
            }

            var success = base.CheckInput();
            return success;
        }
        #endregion


        /// <summary>
        /// 交易输入错误之后 Focus使用。
        /// </summary>
        protected void SetAccountFocus()
        {
            ViewModelFocus vmFocus = new ViewModelFocus("FocusAccount");
            SetFoucs(vmFocus);
        }

    }
}
