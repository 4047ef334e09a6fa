/*
 * Holds one delivery record for display: exchange code, futures fund account, product, delivery
 * date, quantity, status, remarks and five spare string fields. Each property except Index reads
 * and writes its own private field with no checks or conversion, and nothing in this class raises
 * a change notification, so callers set values before the record is shown. The class has no access
 * modifier and is therefore internal to its assembly.
 */
using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    /// 交割单数据实体
    /// </summary>
    class DeliveryModel : TORREBEX.WPF.Core.ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Index is an auto-property that starts at 0; nothing here assigns it, so any row
        /// numbering is left to the code that fills the record.
        /// </summary>
        public int Index
        {
            set; get;
        } = 0;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string MarketID
        {
            set { fb = value; }
            get { return fb; }
        }
        private string fb;
        /// <summary>
        /// 期货资金账户
        /// </summary>
        public string TradeAccount
        {
            set { fc = value; }
            get { return fc; }
        }
        private string fc;
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode
        {
            set { fd = value; }
            get { return fd; }
        }
        private string fd;
        /// <summary>
        /// 交割日期
        /// </summary>
        public string DeliveyDate
        {
            // DeliveyDate keeps the date as a plain string, so no format is checked and any text,
            // null included, is stored as given.
            set { fe = value; }
            get { return fe; }
        }
        private string fe;
        /// <summary>
        /// 交割数量
        /// </summary>
        public decimal DeliveryAmount
        {
            // The quantity is decimal, so fractional amounts are kept exactly; it reads 0 until a
            // value is set.
            set { ff = value; }
            get { return ff; }
        }
        private decimal ff;
        /// <summary>
        /// 交割状态
        /// </summary>
        public string DeliveryStatus
        {
            set { fg = value; }
            get { return fg; }
        }
        private string fg;
        /// <summary>
        /// 说明
        /// </summary>
        public string Remarks
        {
            set { fh = value; }
            get { return fh; }
        }
        private string fh;
        /// <summary>
        /// 扩展字段1
        /// </summary>
        public string ExtraStr1
        {
            // ExtraStr1 to ExtraStr5 carry free-form text with no meaning fixed by this class;
            // each stays null until assigned.
            set { fi = value; }
            get { return fi; }
        }
        private string fi;
        /// <summary>
        /// 扩展字段2
        /// </summary>
        public string ExtraStr2
        {
            set { fj = value; }
            get { return fj; }
        }
        private string fj;
        /// <summary>
        /// 扩展字段3
        /// </summary>
        public string ExtraStr3
        {
            set { fk = value; }
            get { return fk; }
        }
        private string fk;
        /// <summary>
        /// 扩展字段4
        /// </summary>
        public string ExtraStr4
        {
            set { fl = value; }
            get { return fl; }
        }
        private string fl;
        /// <summary>
        /// 扩展字段5
        /// </summary>
        public string ExtraStr5
        {
            set { fm = value; }
            get { return fm; }
        }
        private string fm;
        #endregion
    }
}
