/*
 * Builds the data for a price-distribution chart of one stock's trades. InitialTransactionViewData
 * asks DataQurey for the current stock and its trade list, stores them, and passes the trades to
 * TransactionConvertToSepratePrice. That method adds up volume per price, orders the prices from
 * high to low through SortDictionary_Desc, and scales each volume into a bar ratio. The
 * RefreshCurrentStock overloads start that reload only when the stock passed in differs from
 * CurrentStock. Every method works on the shared CurrentStock, AllTransactions and
 * SepratePriceCollection properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel; 
using TORREBEX.WPF.Core;
using COM.Model;
using PRIVIRIO.Mkt.AnalyseStock.Model; 
using TORREBEX.WPF.Common;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分价图视图模型
    /// </summary>
    public partial class SepratePriceViewModel : ViewModelBase
    {
        #region 成员

        /// <summary>
        /// 当前证券名称
        /// </summary>
        public string CurrentStockName { get; set; }

        /// <summary>
        /// 当前证券
        /// </summary>
        public Stock CurrentStock { get; set; }

        /// <summary>
        /// 全部成交明细信息
        /// </summary>
        public ObservableCollection<TransactionInfo> AllTransactions { get; set; }

        /// <summary>
        /// 整体分价图数据个数
        /// </summary>
        public decimal AllAmount;

        /// <summary>
        /// 当前页数
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// 分页控件中传入的整个数据集合的个数
        /// </summary>
        public int AllSepratePriceCount { get; set; }

        /// <summary>
        /// 分页 每页显示数量
        /// </summary>
        public int PaginationPageSize { get; set; }        

        /// <summary>
        /// Scale factor that turns a volume-to-maximum fraction into a percentage bar length.
        /// </summary>
        public const int Hundred = 100;
        /// <summary>
        /// 整个的数据
        /// </summary>
        public ObservableCollection<SepratePriceData> SepratePriceCollection { get; set; }
        /// <summary>
        /// 左侧GridView的数据源
        /// </summary>
        public ObservableCollection<SepratePriceData> SepratePriceCollectOne { get; set; }
        /// <summary>
        /// 右侧GridView的数据源
        /// </summary>
        public ObservableCollection<SepratePriceData> SepratePriceCollectTwo { get; set; }
        #endregion

        #region 逻辑

        /// <summary>
        /// 更新证券
        /// </summary>
        /// <param name="curstock">此次点击获得的证券</param>
        public void RefreshCurrentStock(Stock curstock)
        {
            // The reload only runs when != reports a difference; it then takes the stock from
            // DataQurey.GetCurrentStockInfo, not from curstock.
            if (CurrentStock != curstock)
            {                
                InitialTransactionViewData();
            }
           
        }


        /// <summary>
        /// Same as the Stock overload, but first looks the stock up by its product code through
        /// DataQurey.
        /// </summary>
        public void RefreshCurrentStock(string strProduceCode)
        {
            Stock stock = DataQurey.CurrentInstance.GetStockInfo(strProduceCode);
            // The stock found by code is used only for this comparison; the reload reads the
            // current stock again itself.
            if (CurrentStock != stock)
            {
                InitialTransactionViewData();
            }
        }

        /// <summary>
        /// 用假数据 初始化 视图
        /// </summary>
        public void InitialTransactionView()
        {
            // Replaces any loaded trades with a fixed set of four sample trades, so calling this
            // after InitialTransactionViewData discards the real data.
            this.AllTransactions = new ObservableCollection<TransactionInfo>();

            TransactionInfo transactionInfo;
            transactionInfo = new TransactionInfo();
            transactionInfo.Quantity = "200";
            transactionInfo.Precent = "5.8%";
            transactionInfo.Price = "12.69";
            AllTransactions.Add(transactionInfo);

            transactionInfo = new TransactionInfo();
            transactionInfo.Quantity = "200";
            transactionInfo.Precent = "4.9%";
            transactionInfo.Price = "12.49";
            AllTransactions.Add(transactionInfo);

            transactionInfo = new TransactionInfo();
            transactionInfo.Quantity = "2022222";
            transactionInfo.Precent = "4.8%";
            transactionInfo.Price = "13.49";
            AllTransactions.Add(transactionInfo);

            // This sample sets no Precent value, unlike the three before it.
            transactionInfo = new TransactionInfo();
            transactionInfo.Quantity = "200";
            transactionInfo.Price = "18.79";
            AllTransactions.Add(transactionInfo);
        }

        /// <summary>
        /// 更新证券的姓名
        /// </summary>
        public void RefreshStockName(Stock curstock)
        {
            // A null stock leaves CurrentStockName as it was.
            if (curstock != null)
            {
                CurrentStockName = curstock.SymbolName;
            }
        }

        public void AnalysePlugin_SizeChanged()
        {

        }
        /// <summary>
        /// 将成交量明细数据转换成分价图的数据
        /// </summary>
        public ObservableCollection<SepratePriceData> TransactionConvertToSepratePrice()
        {
            // Keyed by price, so trades at the same price merge into one entry; for example 200 at
            // 12.69 plus 100 at 12.69 give a single 12.69 entry of 300.
            Dictionary<decimal, SepratePriceData> dicSeq = new Dictionary<decimal, SepratePriceData>();
            //分别对应的是价格 和数量
            decimal price, quantity;

            // AllTransactions must not be null here; InitialTransactionViewData calls this method
            // only when the list has at least one trade.
            foreach (var item in AllTransactions)
            {
                price = GConvert.ToDecimal(item.Price);
                quantity = GConvert.ToDecimal(item.Quantity);
                if (dicSeq.ContainsKey(price))
                {
                    dicSeq[price].Quantity += quantity;
                }
                else
                {
                    SepratePriceData sp;
                    //如果此价格 是 DIC中第一个
                    sp = new SepratePriceData();
                    sp.Price = price;
                    sp.Quantity = quantity;
                    // The new entry holds the quantity of its first trade, and later trades at
                    // this price add to it in the branch above.
                    dicSeq.Add(price, sp);
                }
            }

            //将其排序
            Dictionary<decimal, SepratePriceData> dic = SortDictionary_Desc(dicSeq);
            
            //将其转换成分价图数据 
            ObservableCollection<SepratePriceData> sepratePriceCollection = new ObservableCollection<SepratePriceData>();
            // Stays 0 until the first pass of the loop sets it.
            decimal maxamongThisTransaction = 0;//本次成交量明细中的最大值

            foreach (var item in dic)
            {
                //如果是首次
                if (item.Key == dic.First().Key)
                {
                    // The first key is the highest price, not necessarily the largest volume, so
                    // the maximum is taken over the quantities of all prices; each ratio is
                    // measured against the largest volume.
                    maxamongThisTransaction = dic.Values.Max(v => v.Quantity);
                }
                // Starting value only; the ratio is always recomputed below.
                decimal ratio = 1;


                    SepratePriceData sepratePriceDataTemp = new SepratePriceData();
                    sepratePriceDataTemp.Price = item.Value.Price;
                    sepratePriceDataTemp.Quantity = item.Value.Quantity;

                    // Example: quantity 50 against a maximum of 400 gives 50 / 400 * 100 = 12.5;
                    // quantity 30 gives 7.5, which the floor raises to 10. A maximum of zero gives
                    // a ratio of zero.
                    ratio = maxamongThisTransaction == 0 ? 0 : GConvert.ToDecimal(sepratePriceDataTemp.Quantity) / GConvert.ToDecimal(maxamongThisTransaction) * Hundred;
                    // The floor also applies to a zero ratio, so every bar gets a Ratio of at
                    // least 10, and the price with the largest volume gets exactly 100.
                    if (ratio <= 10)
                        sepratePriceDataTemp.Ratio = 10;
                    else
                        sepratePriceDataTemp.Ratio = ratio;
                    // Entries are added in the order of the sorted dictionary, so the collection
                    // runs from the highest price to the lowest.
                    sepratePriceCollection.Add(sepratePriceDataTemp);
            }

            return sepratePriceCollection;
        }

        /// <summary>
        /// (降序)排序字典类型
        ///  将其先以Key 排列也就是以价格排列。
        /// </summary>
        protected Dictionary<decimal, SepratePriceData> SortDictionary_Desc(Dictionary<decimal,SepratePriceData>dic)
        {            
            // Keys come from a dictionary, so they are unique and the Add calls below cannot hit a
            // duplicate.
            List<KeyValuePair<decimal, SepratePriceData>> list = dic.ToList();
            //对于List分类整理根据Key的值对其进行排序,s如果你的key是string 的可以根据String
            list.Sort(delegate(KeyValuePair<decimal, SepratePriceData> s1, KeyValuePair<decimal, SepratePriceData> s2)
            {
                    // Compares the second key with the first, which puts higher prices first; for
                    // example 12.49, 13.49 and 12.69 become 13.49, 12.69, 12.49.
                    return s2.Key.CompareTo(s1.Key);
            });

            Dictionary<decimal, SepratePriceData> dicTemp = new Dictionary<decimal, SepratePriceData>();
            foreach (var item in list)
            {
                // The new dictionary gets its entries in sorted order, and
                // TransactionConvertToSepratePrice enumerates it expecting that order.
                dicTemp.Add(item.Key, item.Value);
            }
            return dicTemp;
        }

        /// <summary>        
        ///  (升序)排序字典类型
        ///  将其先以Key 排列也就是以价格排列。
        /// </summary>
        protected Dictionary<decimal, SepratePriceData> SortDictionary_Asc(Dictionary<decimal, SepratePriceData> dic)
        {
            List<KeyValuePair<decimal, SepratePriceData>> list = dic.ToList();
            list.Sort(delegate(KeyValuePair<decimal, SepratePriceData> s1, KeyValuePair<decimal, SepratePriceData> s2)
            {
                // Compares the first key with the second, so the lowest price comes first.
                return s1.Key.CompareTo(s2.Key);
            });

            Dictionary<decimal, SepratePriceData> dicTemp = new Dictionary<decimal, SepratePriceData>();
            foreach (var item in list)
            {
                dicTemp.Add(item.Key, item.Value);
            }
            return dicTemp;
        }

        /// <summary>
        /// 根据用户的配置 设定分价图的排序方式
        /// </summary>
        public void SetOrder()
        {

        }
  
        /// <summary>
        /// 初始化成交量明细的数据
        /// </summary>
        public void InitialTransactionViewData()
        {
            // Resets the page count; nothing shown here sets it again.
            AllSepratePriceCount = 0;
            // CurrentStock is taken from DataQurey, and SymbolName is read from it on the next
            // line, so a null result would throw there.
            CurrentStock = DataQurey.CurrentInstance.GetCurrentStockInfo(); 
            //当前股票
            CurrentStockName = CurrentStock.SymbolName; 

            //首先加载分笔成交数据
            ObservableCollection<TransactionInfo> allTransactions;
            // The return value goes to AllAmount, and the trade list comes back through the out
            // parameter.
            AllAmount= DataQurey.CurrentInstance.GetTransactions2(CurrentStock, out allTransactions);
            AllTransactions = allTransactions;
            // Starts empty, so SepratePriceCollection is never null after this method, even when
            // there are no trades.
            SepratePriceCollection = new ObservableCollection<SepratePriceData>(); 
                if(AllTransactions!=null&&AllTransactions.Count>0)
                    SepratePriceCollection = TransactionConvertToSepratePrice();       
 
            // Calls GetCurrentStockInfo a second time to record the code of the last selected
            // stock.
            serKeepSelectedStockCode = DataQurey.CurrentInstance.GetCurrentStockInfo().SymbolCode;
        }

        /// <summary>
        /// 构建方法
        /// </summary>
        public SepratePriceViewModel()
        {   
        }

        /// <summary>
        /// 最后选中的证券代码
        /// </summary>
        private string serKeepSelectedStockCode;

        /// <summary>
        /// LINQ Max throws InvalidOperationException on an empty list, so callers must pass at
        /// least one value.
        /// </summary>
        private decimal GetMaxVaule(List<decimal> values)
        {
            return values.Max();
        }
        #endregion
    }
}
