using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM.Model;
using Privirio.SpotSale.Pickup.Model;
using Privirio.Trade.HangT2;
using TORREBEX.Communication;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 提货申请 (ViewDelivery/DeliveryRT): 商品、账号、数量、日期、送货 (电话、地址) 或自提、备注;
    /// 可提货持仓为 DeliveryRTQueryViewModel, 提交为 T2Func.SubmitDelivery
    /// </summary>
    public class DeliveryRTViewModel : TORREBEX.WPF.Core.ViewModelBase
    {
        public DeliveryRTViewModel()
        {
            Clear();
        }

        /// <summary>可提货持仓 (页面加载时查询)</summary>
        public DeliveryRTQueryViewModel Holds { get; private set; }

        private string code;
        /// <summary>商品代码; 改变时查询可用的交易账号</summary>
        public string Code
        {
            get { return code; }
            set
            {
                if (code == value)
                    return;
                code = value;
                OnPropertyChanged("Code");
                QueryAccounts();
                QueryFee();
            }
        }

        private List<string> lstTradeAccount = new List<string>();
        /// <summary>可选交易账号</summary>
        public List<string> LstTradeAccount
        {
            get { return lstTradeAccount; }
            set { lstTradeAccount = value; OnPropertyChanged("LstTradeAccount"); }
        }

        private string tradeAccount;
        public string TradeAccount
        {
            get { return tradeAccount; }
            set { tradeAccount = value; OnPropertyChanged("TradeAccount"); }
        }

        private decimal availableAmount;
        /// <summary>可提货数量 (所选持仓)</summary>
        public decimal AvailableAmount
        {
            get { return availableAmount; }
            set { availableAmount = value; OnPropertyChanged("AvailableAmount"); }
        }

        private decimal amount;
        /// <summary>提货数量; 改变时查询提货费用</summary>
        public decimal Amount
        {
            get { return amount; }
            set
            {
                if (amount == value)
                    return;
                amount = value;
                OnPropertyChanged("Amount");
                QueryFee();
            }
        }

        private DateTime applyDate;
        /// <summary>提货日期</summary>
        public DateTime ApplyDate
        {
            get { return applyDate; }
            set { applyDate = value; OnPropertyChanged("ApplyDate"); }
        }

        private int pickWayIndex;
        /// <summary>0 送货, 1 自提 (页面的两个选项卡)</summary>
        public int PickWayIndex
        {
            get { return pickWayIndex; }
            set { pickWayIndex = value; OnPropertyChanged("PickWayIndex"); }
        }

        private string phone;
        public string Phone
        {
            get { return phone; }
            set { phone = value; OnPropertyChanged("Phone"); }
        }

        private string address;
        /// <summary>收货地址 (送货)</summary>
        public string Address
        {
            get { return address; }
            set { address = value; OnPropertyChanged("Address"); }
        }

        private string memo;
        public string Memo
        {
            get { return memo; }
            set { memo = value; OnPropertyChanged("Memo"); }
        }

        private string fee;
        /// <summary>提货费用</summary>
        public string Fee
        {
            get { return fee; }
            set { fee = value; OnPropertyChanged("Fee"); }
        }

        /// <summary>页面加载: 查询可提货持仓</summary>
        public void LoadPage()
        {
            Holds = new DeliveryRTQueryViewModel();
            OnPropertyChanged("Holds");
            refreshHolds = Holds.QueryLuck;
        }

        /// <summary>提交成功后重查持仓 (页面加载后; 委托: 持仓视图模型带 WPF 类型, Submit 不直接引用它)</summary>
        private Action refreshHolds;

        /// <summary>选中一条持仓: 带出商品、账号与可提货数量</summary>
        public void SelectHold(HoldModel hold)
        {
            if (hold == null)
                return;
            Code = hold.StockCode;
            TradeAccount = hold.TradeAccount;
            AvailableAmount = hold.EnableDeliveAmount;
        }

        /// <summary>提交提货申请; 成功后刷新持仓 (页面加载后)</summary>
        public bool Submit(out string result)
        {
            if (string.IsNullOrWhiteSpace(Code))
                result = "请输入商品代码";
            else if (Amount <= 0)
                result = "请输入提货数量";
            else if (PickWayIndex == 0 && string.IsNullOrWhiteSpace(Address))
                result = "请输入收货地址";
            else
            {
                int errorNo;
                string pickWay = PickWayIndex == 0 ? "送货" : "自提";
                if (!T2Func.SubmitDelivery(Code, GlobalData.UserId, GlobalData.UserId, TradeAccount, Amount, ApplyDate,
                    (PickWayIndex + 1).ToString(), PickWayIndex == 0 ? Address : "", pickWay, Phone, Memo, out result, out errorNo))
                    return false;
                result = "提货申请已提交";
                if (refreshHolds != null)
                    refreshHolds();
                return true;
            }
            return false;
        }

        /// <summary>清空输入</summary>
        public void Clear()
        {
            Code = string.Empty;
            TradeAccount = GlobalData.Account;
            AvailableAmount = 0;
            Amount = 0;
            ApplyDate = DateTime.Today;
            PickWayIndex = 0;
            Phone = Address = Memo = Fee = string.Empty;
        }

        private void QueryAccounts()
        {
            if (string.IsNullOrEmpty(Code))
                return;
            Galriro.SpotSale.T2.T2Func.GetGoodsAccount(Code, (msg, dt) =>
            {
                if (dt == null)
                    return;
                LstTradeAccount = dt.Rows.Cast<DataRow>().Select(r => r["fund_account"].ToString()).ToList();
                if (!LstTradeAccount.Contains(TradeAccount) && LstTradeAccount.Count > 0)
                    TradeAccount = LstTradeAccount[0];
            });
        }

        private void QueryFee()
        {
            if (string.IsNullOrEmpty(Code) || Amount <= 0)
            {
                Fee = string.Empty;
                return;
            }
            T2Func.QueryDeliveryFee(Amount, Code, (msg, dt) =>
            {
                Fee = dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("delivery_fee") ? dt.Rows[0]["delivery_fee"].ToString() : string.Empty;
            });
        }
    }
}
