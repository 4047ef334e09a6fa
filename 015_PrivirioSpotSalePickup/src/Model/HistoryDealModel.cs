/*
 * Holds one historical order-and-fill record: exchange, futures account, order number, product
 * code and name, occurrence date, entrust way, entrusted quantity and price, filled quantity,
 * price and amount, plus five spare strings. Each property reads and writes its own private field
 * without validation, and no property is derived from another. Unlike the delivery record, this
 * class is public and derives from ModelBase, but none of its setters call into that base, so
 * changes raise nothing from here.
 */
using Privirio.SpotSale.ViewModelBase;
using System;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// 历史持仓数据实体
    /// </summary>
    public class HistoryDealModel : ModelBase
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string MarketID
        {
            set { fn = value; }
            get { return fn; }
        }
        private string fn;
        /// <summary>
        /// 期货账号
        /// </summary>
        public string TradeAccount
        {
            set { fo = value; }
            get { return fo; }
        }
        private string fo;
        /// <summary>
        /// 报单编号
        /// </summary>
        public string DealNo
        {
            set { fp = value; }
            get { return fp; }
        }
        private string fp;
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode
        {
            set { fq = value; }
            get { return fq; }
        }
        private string fq;
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName
        {
            set { fr = value; }
            get { return fr; }
        }
        private string fr;
        /// <summary>
        /// 发生日期
        /// </summary>
        public DateTime OccurDate
        {
            // OccurDate is a DateTime value type, so a record whose date was never set reads as
            // DateTime.MinValue rather than null.
            set { fs = value; }
            get { return fs; }
        }
        private DateTime fs;
        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustWay
        {
            set { ft = value; }
            get { return ft; }
        }
        private string ft;
        /// <summary>
        /// 委托数量
        /// </summary>
        public decimal EntrustAmount
        {
            set { fu = value; }
            get { return fu; }
        }
        private decimal fu;
        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal EntrustPrice
        {
            set { fv = value; }
            get { return fv; }
        }
        private decimal fv;
        /// <summary>
        /// 成交数量
        /// </summary>
        public int DealAmount
        {
            // DealAmount is an int while EntrustAmount is decimal, so a filled quantity cannot
            // hold a fraction; an explicit cast from decimal drops it, for example 2.7 becomes 2.
            set { fw = value; }
            get { return fw; }
        }
        private int fw;
        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal DealPrice
        {
            set { fx = value; }
            get { return fx; }
        }
        private decimal fx;
        /// <summary>
        /// 成交金额
        /// </summary>
        public decimal DealMoney
        {
            // DealMoney is stored, not computed: with DealAmount 3 and DealPrice 10.5 it still
            // holds only what the caller set, such as 31.5 if the source supplied that, and stays
            // 0 if never assigned.
            set { fy = value; }
            get { return fy; }
        }
        private decimal fy;
        /// <summary>
        /// 扩展字段1
        /// </summary>
        public string ExtraStr1
        {
            // ExtraStr1 to ExtraStr5 hold free-form text with no meaning fixed by this class; each
            // is null until assigned.
            set { fz = value; }
            get { return fz; }
        }
        private string fz;
        /// <summary>
        /// 扩展字段2
        /// </summary>
        public string ExtraStr2
        {
            set { ga = value; }
            get { return ga; }
        }
        private string ga;
        /// <summary>
        /// 扩展字段3
        /// </summary>
        public string ExtraStr3
        {
            set { gb = value; }
            get { return gb; }
        }
        private string gb;
        /// <summary>
        /// 扩展字段4
        /// </summary>
        public string ExtraStr4
        {
            set { gc = value; }
            get { return gc; }
        }
        private string gc;
        /// <summary>
        /// 扩展字段5
        /// </summary>
        public string ExtraStr5
        {
            set { gd = value; }
            get { return gd; }
        }
        private string gd;
    }
}
