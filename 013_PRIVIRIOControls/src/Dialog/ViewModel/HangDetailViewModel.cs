/*
 * Backs the hang-detail confirmation: it picks an amount and one of the user's other trade
 * accounts, checks them, and sends the take order through SubmitHangEntrust. With isMulty the
 * limit is totalAmount and no counterpart entrust number or account is sent. Otherwise the limit
 * is the listing's own amount, and the listing's entrust number and account are passed.
 */
using System.Collections.Generic;
using System.Linq;
using COM.Model;
using COM.XmlOperate;
using PRIVIRIO.Controls.Dialog.Model;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    /// <summary>
    /// 摘牌确认 (WinHangDetail): 以选择的账户和数量摘一笔挂牌 (007 SubmitHangEntrust, 反方向, 对手委托号为挂牌的);
    /// isMulty 时摘多笔, 数量上限为 totalAmount, 不指定对手委托.
    /// </summary>
    public class HangDetailViewModel : ViewModelBase
    {
        private readonly bool isMulty;

        public HangDetailViewModel(object owner, HangTradeModel model, bool isMulty, int totalAmount)
        {
            Model = model;
            this.isMulty = isMulty;
            // Amount starts at the full limit, so a listing of 500 starts with 500.
            MaxAmount = isMulty ? totalAmount : model.Amount;
            Amount = MaxAmount;
            // The listing's own account is left out of the choices. If no account remains,
            // TradeAccount is null and Submit refuses.
            LstAccount = GlobalData.TradeAccountList.Select(a => a.TradeAccount).Where(a => a != model.TradeAccount).ToList();
            TradeAccount = LstAccount.FirstOrDefault();
        }

        public HangTradeModel Model { get; private set; }

        public int MaxAmount { get; private set; }

        public List<string> LstAccount { get; private set; }

        public string TradeAccount
        {
            get { return GetValue(() => TradeAccount); }
            set { SetValue(() => TradeAccount, value); }
        }

        public decimal Amount
        {
            get { return GetValue(() => Amount); }
            set { SetValue(() => Amount, value); }
        }

        public bool IsNoName { get; set; }

        /// <summary>检查数量和账户后摘牌; result 为提示或服务端的应答</summary>
        public bool Submit(out string result)
        {
            // The checks run in order and stop at the first failure, leaving its message in
            // result. For example, 600 against a limit of 500 fails the second check.
            if (Amount <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLT0");
                return false;
            }
            if (Amount > MaxAmount)
            {
                result = "摘牌数量[" + Amount + "]不能大于挂牌剩余数量[" + MaxAmount + "]！";
                return false;
            }
            if (string.IsNullOrEmpty(TradeAccount))
            {
                result = "请选择账户！";
                return false;
            }
            // Amount is truncated to an int, so 12.7 is sent as 12. The side sent is the opposite
            // of the listing's EntrustBs. The server's answer comes back through result and the
            // return value.
            return Privirio.Trade.HangT2.T2Func.SubmitHangEntrust(TradeAccount, Model.StockCode, (int)Amount, Model.Price, Model.EntrustBs == "1" ? "2" : "1", "2",
                IsNoName ? "2" : "1", isMulty ? string.Empty : Model.EntrustNo, isMulty ? string.Empty : Model.TradeAccount, out result, out _);
        }
    }
}
