/*
 * Holds one row of the day's trade records for display: market, account, trade number, product,
 * time, price, quantity, way, amount, fee, a row colour and five spare text fields. Each property
 * has a private backing field, and its setter calls OnPropertyChanged from ModelBase with the
 * property's own name only when the new value differs from the stored one. A row bound in a WPF
 * list therefore refreshes just the cells whose values changed. No property depends on another,
 * and nothing is checked or computed here, so whoever fills the row supplies every value.
 */
using Privirio.SpotSale.ViewModelBase;
using System.Windows;
using System.Windows.Media;

namespace Privirio.SpotSale.Pickup.Model
{
    public class TodayDealModel : ModelBase
    {
        /// <summary>
        /// 行前景色
        /// </summary>
        private Brush rowForeground;
        /// <summary>
        /// Lets each row carry its own text colour. Brush has no value equality, so the setter
        /// compares references. Assigning a new brush of the same colour still raises a change,
        /// while assigning the same instance again does not.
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
                // The string passed to OnPropertyChanged must match the property name exactly,
                // because WPF bindings match on that string. If a property is renamed without its
                // string, its cells stop refreshing. This holds for every setter here.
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
        /// 成交编号
        /// </summary>
        private string dealNo;
        public string DealNo
        {
            get { return dealNo; }
            set
            {
                // String comparison is exact and ordinal, so null, an empty string and "A1 " with
                // a trailing space all differ from "A1", and each switch between them raises a
                // change.
                if (dealNo != value) { dealNo = value; OnPropertyChanged("DealNo"); }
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
        /// 成交时间
        /// </summary>
        private string dealTime;
        public string DealTime
        {
            get { return dealTime; }
            set
            {
                // The time is kept as text exactly as supplied, with no parsing or format check.
                // Any comparison of it is therefore textual.
                if (dealTime != value) { dealTime = value; OnPropertyChanged("DealTime"); }
            }
        }

        /// <summary>
        /// 成交价格
        /// </summary>
        private decimal dealPrice;
        public decimal DealPrice
        {
            get { return dealPrice; }
            set
            {
                // Decimal equality ignores scale. If 1.0 is stored and 1.00 is assigned, the two
                // count as equal, so the field keeps 1.0 and no change is raised. A cell that
                // formats the raw value keeps showing one decimal place.
                if (dealPrice != value) { dealPrice = value; OnPropertyChanged("DealPrice"); }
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
                // Any int is accepted, including zero and negative quantities; there is no range
                // check.
                if (dealAmount != value) { dealAmount = value; OnPropertyChanged("DealAmount"); }
            }
        }

        /// <summary>
        /// 成交方式
        /// </summary>
        private string dealWay;
        public string DealWay
        {
            get { return dealWay; }
            set
            {
                if (dealWay != value) { dealWay = value; OnPropertyChanged("DealWay"); }
            }
        }

        /// <summary>
        /// 发生金额
        /// </summary>
        private decimal dealMoney;
        public decimal DealMoney
        {
            get { return dealMoney; }
            set
            {
                // Stored as given and not derived from DealPrice and DealAmount. A row with price
                // 10 and quantity 3 can hold an amount other than 30.
                if (dealMoney != value) { dealMoney = value; OnPropertyChanged("DealMoney"); }
            }
        }

        /// <summary>
        ///  手续费
        /// </summary>
        private decimal farex;
        public decimal Farex
        {
            get { return farex; }
            set
            {
                // Same scale rule as DealPrice: 5.0 and 5.00 are treated as one value, and no
                // change is raised between them.
                if (farex != value) { farex = value; OnPropertyChanged("Farex"); }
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
                // The five spare fields have no fixed meaning in this class. They hold whatever
                // the filler puts in, and each raises its own change like the named fields.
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
                // The last spare field follows the same compare-then-notify rule, so assigning the
                // value it already holds raises nothing.
                if (extraStr5 != value) { extraStr5 = value; OnPropertyChanged("ExtraStr5"); }
            }
        }
    }
}
