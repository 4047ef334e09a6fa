/*
 * Holds one row of the day's orders for display: market, account, order number, product, time,
 * status, way, price, quantity ordered and filled, type, two property codes, a row colour and five
 * spare text fields. Backing-field properties raise OnPropertyChanged from ModelBase under their
 * own names, and only when the value actually changes. EntrustPrice, EntrustAmount and
 * EntrustStatus read and write the same fields as OrderPrice, OrderAmount and OrderStatus, so code
 * using either set of names shares one value. The final five properties are plain auto-properties
 * that store values without raising any notification.
 */
using Privirio.SpotSale.ViewModelBase;
using System.Windows;
using System.Windows.Media;

namespace Privirio.SpotSale.Pickup.Model
{
    
    public class TodayEntrustModel:ModelBase
    {
        /// <summary>
        /// 行前景色
        /// </summary>
        private Brush rowForeground;
        /// <summary>
        /// Brush is compared by reference. A fresh brush of the same colour raises a change, but
        /// reassigning the same instance does not.
        /// </summary>
        public Brush RowForeground
        {
            get { return rowForeground; }
            set { if (rowForeground != value) { rowForeground = value; OnPropertyChanged("RowForeground"); } }
        }

        /// <summary>
        /// 市场代码
        /// </summary>
        private string marketID;
        public string MarketID
        {
            get { return marketID; }
            set
            {
                // The notified name must equal the property name. Bindings match on this string,
                // so a renamed property with an old string leaves its cells stale. Every setter
                // below follows the same rule.
                if (marketID != value) { marketID = value; OnPropertyChanged("MarketID"); }
            }
        }

        /// <summary>
        /// 交易账号
        /// </summary>
        private string tradeAccount;
        public string TradeAccount
        {
            get { return tradeAccount; }
            set
            {
                if (tradeAccount != value) { tradeAccount = value; OnPropertyChanged("TradeAccount"); }
            }
        }

        /// <summary>
        /// 委托编号
        /// </summary>
        private string orderNo;
        public string OrderNo
        {
            get { return orderNo; }
            set
            {
                if (orderNo != value) { orderNo = value; OnPropertyChanged("OrderNo"); }
            }
        }

        /// <summary>
        /// 商品代码
        /// </summary>
        private string prodCode;
        public string ProdCode
        {
            get { return prodCode; }
            set
            {
                if (prodCode != value) { prodCode = value; OnPropertyChanged("ProdCode"); }
            }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        private string prodName;
        public string ProdName
        {
            get { return prodName; }
            set
            {
                if (prodName != value) { prodName = value; OnPropertyChanged("ProdName"); }
            }
        }

        /// <summary>
        /// 委托时间
        /// </summary>
        private string entrustTime;
        public string EntrustTime
        {
            get { return entrustTime; }
            set
            {
                // Kept as the supplied text, with no parsing or format check. Any comparison of it
                // is textual.
                if (entrustTime != value) { entrustTime = value; OnPropertyChanged("EntrustTime"); }
            }
        }

        /// <summary>
        /// 委托状态
        /// </summary>
        private string orderStatus;
        public string OrderStatus
        {
            get { return orderStatus; }
            set
            {
                // The status is free text with no set of allowed values checked here. Exact
                // ordinal comparison decides whether a change is raised.
                if (orderStatus != value) { orderStatus = value; OnPropertyChanged("OrderStatus"); }
            }
        }

        /// <summary>
        /// 委托方式
        /// </summary>
        private string entrustWay;
        public string EntrustWay
        {
            get { return entrustWay; }
            set
            {
                if (entrustWay != value) { entrustWay = value; OnPropertyChanged("EntrustWay"); }
            }
        }

        /// <summary>
        /// 委托价格
        /// </summary>
        private decimal orderPrice;
        public decimal OrderPrice
        {
            get { return orderPrice; }
            set
            {
                // Decimal equality ignores scale. With 2.5 stored, assigning 2.50 raises nothing
                // and keeps 2.5.
                if (orderPrice != value) { orderPrice = value; OnPropertyChanged("OrderPrice"); }
            }
        }

        /// <summary>
        /// 委托数量
        /// </summary>
        private int orderAmount;
        public int OrderAmount
        {
            get { return orderAmount; }
            set
            {
                // Ordered and filled quantities are set independently, and neither checks the
                // other. An order of 100 with 120 filled is accepted as is.
                if (orderAmount != value) { orderAmount = value; OnPropertyChanged("OrderAmount"); }
            }
        }

        /// <summary>
        /// 成交数量
        /// </summary>
        private int dealAmount;
        public int DealAmount
        {
            get { return dealAmount; }
            set
            {
                // Like OrderAmount, any int is taken, including zero and negatives.
                if (dealAmount != value) { dealAmount = value; OnPropertyChanged("DealAmount"); }
            }
        }

        /// <summary>
        /// 委托类型
        /// </summary>
        private string orderType;
        public string OrderType
        {
            get { return orderType; }
            set
            {
                if (orderType != value) { orderType = value; OnPropertyChanged("OrderType"); }
            }
        }

        /// <summary>
        /// 委托属性
        /// </summary>
        private string orderProp;
        public string OrderProp
        {
            get { return orderProp; }
            set
            {
                if (orderProp != value) { orderProp = value; OnPropertyChanged("OrderProp"); }
            }
        }

        /// <summary>
        /// 平仓属性
        /// </summary>
        private string entrustProp;
        public string EntrustProp
        {
            get { return entrustProp; }
            set
            {
                if (entrustProp != value) { entrustProp = value; OnPropertyChanged("EntrustProp"); }
            }
        }

        /// <summary>
        /// 额外字段1
        /// </summary>
        private string extraStr1;
        public string ExtraStr1
        {
            get { return extraStr1; }
            set
            {
                // The spare fields have no fixed meaning here. Each stores what it is given and
                // notifies under its own name.
                if (extraStr1 != value) { extraStr1 = value; OnPropertyChanged("ExtraStr1"); }
            }
        }

        /// <summary>
        /// 额外字段2
        /// </summary>
        private string extraStr2;
        public string ExtraStr2
        {
            get { return extraStr2; }
            set
            {
                if (extraStr2 != value) { extraStr2 = value; OnPropertyChanged("ExtraStr2"); }
            }
        }

        /// <summary>
        /// 额外字段3
        /// </summary>
        private string extraStr3;
        public string ExtraStr3
        {
            get { return extraStr3; }
            set
            {
                if (extraStr3 != value) { extraStr3 = value; OnPropertyChanged("ExtraStr3"); }
            }
        }

        /// <summary>
        /// 额外字段4
        /// </summary>
        private string extraStr4;
        public string ExtraStr4
        {
            get { return extraStr4; }
            set
            {
                if (extraStr4 != value) { extraStr4 = value; OnPropertyChanged("ExtraStr4"); }
            }
        }

        /// <summary>
        /// 额外字段5
        /// </summary>
        private string extraStr5;
        public string ExtraStr5
        {
            get { return extraStr5; }
            set
            {
                // Same compare-then-notify rule as the other spare fields.
                if (extraStr5 != value) { extraStr5 = value; OnPropertyChanged("ExtraStr5"); }
            }
        }

        /// <summary>
        /// 当日委托查询 (TodayOrderViewModel) 的名称: 委托价格、数量、状态即 OrderPrice、OrderAmount、OrderStatus;
        /// 另有买卖方向、合同号、撤单数量、委托编号
        /// </summary>
        public decimal EntrustPrice
        {
            // Shares OrderPrice's backing field. The change goes out as "OrderPrice" only, so a
            // binding on OrderPrice updates at once, while one on EntrustPrice shows the new value
            // only when it reads the row again.
            get { return OrderPrice; }
            set { OrderPrice = value; }
        }

        public int EntrustAmount
        {
            // Setting EntrustAmount to 50 makes OrderAmount read 50 as well. Only "OrderAmount" is
            // notified.
            get { return OrderAmount; }
            set { OrderAmount = value; }
        }

        public string EntrustStatus
        {
            // Same sharing as the two aliases above: writes land in OrderStatus and notify under
            // that name only.
            get { return OrderStatus; }
            set { OrderStatus = value; }
        }

        /// <summary>
        /// These five auto-properties raise no change notification. A bound cell shows the value
        /// present when it was read and does not follow later assignments.
        /// </summary>
        public string EntrustBs { get; set; }
        public string ContractNo { get; set; }
        /// <summary>
        /// Kept apart from OrderAmount and DealAmount; nothing here checks that cancelled plus
        /// filled stays within the ordered quantity.
        /// </summary>
        public int RevokeAmount { get; set; }
        /// <summary>
        /// EntrustNo, StrEntrustNo and OrderNo are three separate stores. Setting EntrustNo to 42
        /// leaves StrEntrustNo and OrderNo unchanged.
        /// </summary>
        public int EntrustNo { get; set; }
        public string StrEntrustNo { get; set; }
    }
}
