namespace PRIVIRIO.Controls.Dialog.Model
{
    /// <summary>
    /// 一笔挂牌委托 (挂牌列表的一行): 摘牌确认 (WinHangDetail) 以它为对手委托.
    /// </summary>
    public class HangTradeModel
    {
        public string EntrustNo { get; set; }
        /// <summary>挂牌方的交易账户</summary>
        public string TradeAccount { get; set; }
        public string StockCode { get; set; }
        public string StockName { get; set; }
        /// <summary>挂牌方向: 1 买 2 卖</summary>
        public string EntrustBs { get; set; }
        public decimal Price { get; set; }
        /// <summary>挂牌剩余数量</summary>
        public int Amount { get; set; }
    }
}
