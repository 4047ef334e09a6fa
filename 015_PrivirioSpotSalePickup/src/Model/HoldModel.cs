/*
 * Defines three property-bag models for position data shown in a WPF view: HoldSumModel carries
 * account-level totals, HoldModel carries one holding row, and SellerHoldModel carries one
 * receipt-style row for a seller-side list. Every public property is a private field plus a setter
 * that stores the value and then announces the change by a literal name. Most setters announce
 * through NotifyPropertyChanged, inherited from the base class. The RowForeground setters use
 * Refresh instead. No property is computed from another, so whoever fills these objects must set
 * each related amount, price, market value and profit itself. No setter compares the old and new
 * values before notifying, and none checks range, sign or null.
 */
using System.Windows;
using System.Windows.Media;
using COM.T2;

namespace Privirio.SpotSale.Pickup.Model
{
    /// <summary>
    ///  持仓汇总
    /// </summary>
    public class HoldSumModel : TORREBEX.WPF.Core.ViewModelBase
    {
        #region 属性

        /// <summary>
        /// CurAmount and CurrentAmount are two separate int fields with separate notifications, so
        /// setting one leaves the other unchanged; a caller filling the summary must set each one
        /// it uses.
        /// </summary>
        private int curAmount;
        /// <summary>
        /// 当前数量
        /// </summary>
        public int CurAmount
        {
            get { return curAmount; }
            set
            {
                // The value is stored before the notification is raised, so any handler that reads
                // CurAmount while handling the notification sees the new value, not the old one.
                curAmount = value;
                // The name is a literal string, so renaming the property without also changing
                // this string leaves the notification carrying the old name; the same holds for
                // every setter in this document.
                NotifyPropertyChanged("CurAmount");
            }
        }

        private int currentAmount;
        /// <summary>
        /// 仓位
        /// </summary>
        public int CurrentAmount
        {
            get { return currentAmount; }
            set
            {
                currentAmount = value;
                NotifyPropertyChanged("CurrentAmount");
            }
        }

        private int canUseAmount;
        /// <summary>
        /// 可用数量
        /// </summary>
        public int CanUseAmount
        {
            get { return canUseAmount; }
            set
            {
                canUseAmount = value;
                NotifyPropertyChanged("CanUseAmount");
            }
        }

        private decimal costPrice;
        /// <summary>
        /// 成本价
        /// </summary>
        public decimal CostPrice
        {
            get { return costPrice; }
            set
            {
                costPrice = value;
                NotifyPropertyChanged("CostPrice");
            }
        }

        /// <summary>
        /// MarketValue is stored exactly as assigned; nothing here recomputes it from CurAmount or
        /// CostPrice, so after a price or amount change the caller must assign it again.
        /// </summary>
        private decimal marketValue;
        /// <summary>
        /// 市值
        /// </summary>
        public decimal MarketValue
        {
            get { return marketValue; }
            set
            {
                marketValue = value;
                NotifyPropertyChanged("MarketValue");
            }
        }

        private decimal profitAndLoss;
        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public decimal ProfitAndLoss
        {
            get { return profitAndLoss; }
            set
            {
                profitAndLoss = value;
                NotifyPropertyChanged("ProfitAndLoss");
            }
        }

        /// <summary>
        /// Pledge is a plain decimal with no range check, so any value, including a negative one,
        /// is stored and announced unchanged.
        /// </summary>
        private decimal pledge;
        /// <summary>
        /// 质押占资
        /// </summary>
        public decimal Pledge
        {
            get { return pledge; }
            set
            {
                pledge = value;
                NotifyPropertyChanged("Pledge");
            }
        }

        /// <summary>
        /// 冻结数量、浮动盈亏合计
        /// </summary>
        private int freezeAmount;
        /// <summary>
        /// The summary above is attached to the freezeAmount field and names two values, so it
        /// documents this property and IncomeBalance below together; neither property has a summary
        /// of its own.
        /// </summary>
        public int FreezeAmount
        {
            get { return freezeAmount; }
            set
            {
                freezeAmount = value;
                NotifyPropertyChanged("FreezeAmount");
            }
        }

        private decimal incomeBalance;
        /// <summary>
        /// IncomeBalance is the second item in that pair; like the other totals it is set from
        /// outside and not summed from HoldModel rows here.
        /// </summary>
        public decimal IncomeBalance
        {
            get { return incomeBalance; }
            set
            {
                incomeBalance = value;
                NotifyPropertyChanged("IncomeBalance");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public HoldSumModel()
        {
        }
        #endregion
    }

    /// <summary>
    /// 持仓记录
    /// </summary>
    public class HoldModel : Privirio.SpotSale.ViewModelBase.ModelBase
    {
        #region 属性

        /// <summary>
        /// Unlike every other setter in these classes, this one notifies through Refresh from
        /// ModelBase rather than NotifyPropertyChanged; the Brush reference is stored as given, and
        /// a null brush is accepted without a check.
        /// </summary>
        private Brush rowForeground;
        /// <summary>
        /// 行前景色
        /// </summary>
        public Brush RowForeground
        {
            get { return this.rowForeground; }
            set { this.rowForeground = value; this.Refresh("RowForeground"); }
        }

        /// <summary>
        /// The string fields in this class start as null until assigned, so code or bindings that
        /// read MarketId, TradeAccount, ProdCode or ProdName before the row is filled get null.
        /// </summary>
        private string marketId;
        /// <summary>
        /// 市场
        /// </summary>
        public string MarketId
        {
            get { return marketId; }
            set
            {
                marketId = value;
                NotifyPropertyChanged("MarketId");
            }
        }

        private string tradeAccount;
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get { return tradeAccount; }
            set
            {
                tradeAccount = value;
                NotifyPropertyChanged("TradeAccount");
            }
        }

        private string prodCode;
        /// <summary>
        /// 商品代码
        /// </summary>
        public string ProdCode
        {
            get { return prodCode; }
            set
            {
                prodCode = value;
                NotifyPropertyChanged("ProdCode");
            }
        }

        private string prodName;
        /// <summary>
        /// 商品名字
        /// </summary>
        public string ProdName
        {
            get { return prodName; }
            set
            {
                prodName = value;
                NotifyPropertyChanged("ProdName");
            }
        }

        /// <summary>
        /// The total, usable and frozen counts are independent ints; no setter checks that
        /// CanUseAmount or FreezeAmount stays within CurAmount, so any such rule must be kept by
        /// the code that fills the row.
        /// </summary>
        private int curAmount;
        /// <summary>
        /// 总持仓
        /// </summary>
        public int CurAmount
        {
            get { return curAmount; }
            set
            {
                curAmount = value;
                NotifyPropertyChanged("CurAmount");
            }
        }

        private int canUseAmount;
        /// <summary>
        /// 可用
        /// </summary>
        public int CanUseAmount
        {
            get { return canUseAmount; }
            set
            {
                canUseAmount = value;
                NotifyPropertyChanged("CanUseAmount");
            }
        }

        /// <summary>
        /// Setting LastPrice does not update MarketValue or ProfitAndLoss; with CurAmount at 100,
        /// moving LastPrice from 10 to 12 leaves MarketValue at whatever was last assigned, so a
        /// price update needs both of those set as well.
        /// </summary>
        private decimal lastPrice;
        /// <summary>
        /// 最新价
        /// </summary>
        public decimal LastPrice
        {
            get { return lastPrice; }
            set
            {
                lastPrice = value;
                NotifyPropertyChanged("LastPrice");
            }
        }

        private decimal costPrice;
        /// <summary>
        /// 开仓均价
        /// </summary>
        public decimal CostPrice
        {
            get { return costPrice; }
            set
            {
                costPrice = value;
                NotifyPropertyChanged("CostPrice");
            }
        }

        private decimal marketValue;
        /// <summary>
        /// 参考市值
        /// </summary>
        public decimal MarketValue
        {
            get { return marketValue; }
            set
            {
                marketValue = value;
                NotifyPropertyChanged("MarketValue");
            }
        }

        private decimal profitAndLoss;
        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public decimal ProfitAndLoss
        {
            get { return profitAndLoss; }
            set
            {
                profitAndLoss = value;
                NotifyPropertyChanged("ProfitAndLoss");
            }
        }

        /// <summary>
        /// This Pledge has the same name and type as HoldSumModel.Pledge but carries a different
        /// summary, and the two classes derive from different bases, so nothing links their values.
        /// </summary>
        private decimal pledge;
        /// <summary>
        /// 仓位占比
        /// </summary>
        public decimal Pledge
        {
            get { return pledge; }
            set
            {
                pledge = value;
                NotifyPropertyChanged("Pledge");
            }
        }

        /// <summary>
        /// These are five free-form string slots; nothing in this class gives them any meaning
        /// beyond their summaries, and each is stored and announced like any other string property.
        /// </summary>
        private string extraStr1;
        /// <summary>
        /// 扩展字段1
        /// </summary>
        public string ExtraStr1
        {
            get { return extraStr1; }
            set
            {
                extraStr1 = value;
                NotifyPropertyChanged("ExtraStr1");
            }
        }

        private string extraStr2;
        /// <summary>
        /// 扩展字段2
        /// </summary>
        public string ExtraStr2
        {
            get { return extraStr2; }
            set
            {
                extraStr2 = value;
                NotifyPropertyChanged("ExtraStr2");
            }
        }

        private string extraStr3;
        /// <summary>
        /// 扩展字段3
        /// </summary>
        public string ExtraStr3
        {
            get { return extraStr3; }
            set
            {
                extraStr3 = value;
                NotifyPropertyChanged("ExtraStr3");
            }
        }

        private string extraStr4;
        /// <summary>
        /// 扩展字段4
        /// </summary>
        public string ExtraStr4
        {
            get { return extraStr4; }
            set
            {
                extraStr4 = value;
                NotifyPropertyChanged("ExtraStr4");
            }
        }

        private string extraStr5;
        /// <summary>
        /// 扩展字段5
        /// </summary>
        public string ExtraStr5
        {
            get { return extraStr5; }
            set
            {
                extraStr5 = value;
                NotifyPropertyChanged("ExtraStr5");
            }
        }
        /// <summary>
        /// 商品类型、冻结数量、浮动盈亏、合同号
        /// </summary>
        private string prodType;
        /// <summary>
        /// The summary on the prodType field lists four items, so it documents this property
        /// together with FreezeAmount, IncomeBalance and ContractNo, which follow without summaries
        /// of their own.
        /// </summary>
        public string ProdType
        {
            get { return prodType; }
            set
            {
                prodType = value;
                NotifyPropertyChanged("ProdType");
            }
        }

        private int freezeAmount;
        /// <summary>
        /// HoldModel has both FreezeAmount here and FrozenAmount further down as separate fields;
        /// each setter announces only its own name, so assigning one does not refresh a binding to
        /// the other.
        /// </summary>
        public int FreezeAmount
        {
            get { return freezeAmount; }
            set
            {
                freezeAmount = value;
                NotifyPropertyChanged("FreezeAmount");
            }
        }

        private decimal incomeBalance;
        public decimal IncomeBalance
        {
            get { return incomeBalance; }
            set
            {
                incomeBalance = value;
                NotifyPropertyChanged("IncomeBalance");
            }
        }

        private string contractNo;
        public string ContractNo
        {
            get { return contractNo; }
            set
            {
                contractNo = value;
                NotifyPropertyChanged("ContractNo");
            }
        }
        /// <summary>
        /// 挂牌持仓 (016 HangAssetAndHoldViewModel): 商品类型、代码、名称、期初数量、可卖、冻结、不可卖、现价 (文本)、
        /// 浮动盈亏、盈亏比例、股东代码
        /// </summary>
        private string stockCode;
        /// <summary>
        /// The summary on the stockCode field covers the block from here through NotSellAmount,
        /// except EnableDeliveAmount, which has its own summary. Its list order differs from the
        /// declaration order: the type item matches StockType near the end, and the frozen item
        /// matches FrozenAmount, not FreezeAmount.
        /// </summary>
        public string StockCode
        {
            get { return stockCode; }
            set
            {
                stockCode = value;
                NotifyPropertyChanged("StockCode");
            }
        }

        private string stockName;
        public string StockName
        {
            get { return stockName; }
            set
            {
                stockName = value;
                NotifyPropertyChanged("StockName");
            }
        }

        private int initAmount;
        /// <summary>
        /// InitAmount is stored apart from CurAmount, so the opening quantity and the total
        /// position can differ, and neither is derived from the other.
        /// </summary>
        public int InitAmount
        {
            get { return initAmount; }
            set
            {
                initAmount = value;
                NotifyPropertyChanged("InitAmount");
            }
        }

        private int enableSellAmount;
        public int EnableSellAmount
        {
            get { return enableSellAmount; }
            set
            {
                enableSellAmount = value;
                NotifyPropertyChanged("EnableSellAmount");
            }
        }

        private int enableDeliveAmount;
        /// <summary>可提货数量 (016 提货持仓)</summary>
        public int EnableDeliveAmount
        {
            get { return enableDeliveAmount; }
            set
            {
                enableDeliveAmount = value;
                NotifyPropertyChanged("EnableDeliveAmount");
            }
        }

        private string currentPrice;
        /// <summary>
        /// Unlike the decimal LastPrice, this price is kept as a string, so it is shown as given
        /// with no numeric formatting here; any arithmetic on it requires parsing it first.
        /// </summary>
        public string CurrentPrice
        {
            get { return currentPrice; }
            set
            {
                currentPrice = value;
                NotifyPropertyChanged("CurrentPrice");
            }
        }

        private decimal floatValue;
        public decimal FloatValue
        {
            get { return floatValue; }
            set
            {
                floatValue = value;
                NotifyPropertyChanged("FloatValue");
            }
        }

        private decimal floatRate;
        /// <summary>
        /// FloatRate is stored with no scaling, so whether five percent arrives as 0.05 or as 5 is
        /// decided by the code that assigns it, not by this setter.
        /// </summary>
        public decimal FloatRate
        {
            get { return floatRate; }
            set
            {
                floatRate = value;
                NotifyPropertyChanged("FloatRate");
            }
        }

        private string shareholderCode;
        public string ShareholderCode
        {
            get { return shareholderCode; }
            set
            {
                shareholderCode = value;
                NotifyPropertyChanged("ShareholderCode");
            }
        }

        private string stockType;
        public string StockType
        {
            get { return stockType; }
            set
            {
                stockType = value;
                NotifyPropertyChanged("StockType");
            }
        }

        private int frozenAmount;
        public int FrozenAmount
        {
            get { return frozenAmount; }
            set
            {
                frozenAmount = value;
                NotifyPropertyChanged("FrozenAmount");
            }
        }

        private int notSellAmount;
        /// <summary>
        /// No setter ties NotSellAmount, EnableSellAmount and FrozenAmount to InitAmount or to each
        /// other; each count is stored independently, so the parts need not add up to a total.
        /// </summary>
        public int NotSellAmount
        {
            get { return notSellAmount; }
            set
            {
                notSellAmount = value;
                NotifyPropertyChanged("NotSellAmount");
            }
        }
        #endregion
    }

    /// <summary>
    /// 委托买家的持仓记录
    /// </summary>
    public class SellerHoldModel : Privirio.SpotSale.ViewModelBase.ModelBase
    {
        #region 属性

        /// <summary>
        /// This class repeats HoldModel's RowForeground, MarketId and TradeAccount pattern,
        /// including the Refresh-based brush setter, but names its product fields GoodsCode and
        /// GoodsName; the two classes share no base or product property names, so moving data
        /// between them means mapping each field by hand.
        /// </summary>
        private Brush rowForeground;
        /// <summary>
        /// 行前景色
        /// </summary>
        public Brush RowForeground
        {
            get { return this.rowForeground; }
            set { this.rowForeground = value; this.Refresh("RowForeground"); }
        }

        private string marketId;
        /// <summary>
        /// 市场
        /// </summary>
        public string MarketId
        {
            get { return marketId; }
            set
            {
                marketId = value;
                NotifyPropertyChanged("MarketId");
            }
        }

        private string tradeAccount;
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get { return tradeAccount; }
            set
            {
                tradeAccount = value;
                NotifyPropertyChanged("TradeAccount");
            }
        }


        private string goodsCode;
        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCode 
        {
            get { return goodsCode; }
            set
            {
                goodsCode = value;
                NotifyPropertyChanged("GoodsCode");
            }
        }
 
        private string goodsName;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName 
        {
            get { return goodsName; }
            set
            {
                goodsName = value;
                NotifyPropertyChanged("GoodsName");
            }
        }


        /// <summary>
        /// ExchangeUnit is decimal while CurrentAmount is int; in C# their product is decimal, so
        /// 20 receipts times 1.5m gives 30.0m with no float rounding, but nothing in this class
        /// computes that product.
        /// </summary>
        private decimal exchangeUnit;
        /// <summary>
        /// 交收统一字
        /// </summary>
        public decimal ExchangeUnit 
        {
            get { return exchangeUnit; }
            set
            {
                exchangeUnit = value;
                NotifyPropertyChanged("ExchangeUnit");
            }
        }


        private int currentAmount;
        /// <summary>
        /// 仓单数量
        /// </summary>
        public int CurrentAmount
        {
            get { return currentAmount; }
            set
            {
                currentAmount = value;
                NotifyPropertyChanged("CurrentAmount");
            }
        }


        /// <summary>
        /// SalePrice is independent of any market price held elsewhere; assigning it triggers no
        /// recalculation.
        /// </summary>
        private decimal salePrice;
        /// <summary>
        /// 销售价
        /// </summary>
        public decimal SalePrice
        {
            get { return salePrice; }
            set
            {
                salePrice = value;
                NotifyPropertyChanged("SalePrice");
            }
        }


        /// <summary>
        /// The summary describes a pledged quantity; the value is stored independently of
        /// CurrentAmount, and no check keeps it at or below that count.
        /// </summary>
        private int positionInt;
        /// <summary>
        /// 质押数量
        /// </summary>
        public int PositionInt
        {
            get { return positionInt; }
            set
            {
                positionInt = value;
                NotifyPropertyChanged("PositionInt");
            }
        }

        #endregion
    }
}
