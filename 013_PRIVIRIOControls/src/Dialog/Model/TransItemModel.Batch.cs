/*
 * Adds the batch trading row shape to TransItemModel: a constructor from a client account, a
 * selection flag and side flags, a code, amounts and fund figures. State and Oa are stored through
 * GetValue/SetValue, unlike the plain auto-properties beside them.
 */
using PRIVIRIO.Controls.Dialog.Presenter;

namespace PRIVIRIO.Controls.Dialog.Model
{
    /// <summary>
    /// 批量交易窗口的一行: 账户, 勾选与买卖, 代码, 数量, 资金
    /// </summary>
    public partial class TransItemModel
    {
        /// <summary>批量交易的一个账户的行</summary>
        public TransItemModel(ClientAccountModel account)
            : this(account?.AccountModel?.MarketID, account?.AccountModel?.TradeAccount, null, null, null, 0, 0, null)
        {
            // If account or its AccountModel is null, null-conditional access passes null market
            // and null trade account to the chained constructor. The account itself is still
            // stored, so ClientAccountModel may be null.
            ClientAccountModel = account;
        }

        public ClientAccountModel ClientAccountModel { get; private set; }

        /// <summary>勾选</summary>
        public bool State
        {
            get { return GetValue(() => State); }
            set { SetValue(() => State, value); }
        }

        public bool BuyState { get; set; }

        public bool SellState { get; set; }

        /// <summary>代码</summary>
        public string ExCode { get; set; }

        /// <summary>委托数量</summary>
        public int Oa
        {
            get { return GetValue(() => Oa); }
            set { SetValue(() => Oa, value); }
        }

        /// <summary>当前数量</summary>
        public int Curr { get; set; }

        /// <summary>可卖数量</summary>
        public int OnSale { get; set; }

        /// <summary>每元成交所需资金</summary>
        public decimal FirstFund { get; set; }

        /// <summary>每笔固定费用</summary>
        public decimal LastFund { get; set; }

        public decimal AvailableFunds { get; set; }

        public bool IsUserReadOnly { get; set; }

        public int SelectedIndex { get; set; }

        /// <summary>买卖方式</summary>
        public string Mm { get; set; }

        /// <summary>下单的股东信息 (账户与代码)</summary>
        public ShareHolderInfo SelectedGDInfo
        {
            // Built fresh on every read from HoldTradeAccount and ExCode, so it always carries
            // their current values.
            get { return new ShareHolderInfo { FundAccount = HoldTradeAccount, StockCode = ExCode }; }
        }
    }
}
