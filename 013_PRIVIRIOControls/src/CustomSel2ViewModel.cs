/*
 * Lists stock groups and the stocks in a chosen group or market for a selection view. The
 * constructor creates StockDataSource and fills CustomerTempList from the keys of
 * Database.OptionStockList. Later, GetStockByTemp or GetStockByMarket picks the source. Both route
 * through SetStocks, which refills the one shared StockDataSource collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ConnectControl;
using DB.Database;
using COM.Model;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls
{
    public class CustomSel2ViewModel : ViewModelBase
    {
        /// <summary> 选择的模板列表项</summary>
        private string curlistBoxItem;
        public string CurListBoxItem
        {
            get { return curlistBoxItem; }
            set
            {
                curlistBoxItem = value;
            }
        }

        /// <summary> 自选模板内的股票项</summary>
        public ObservableCollection<Stock> StockDataSource { get; set; }
        /// <summary> 自选模板列表</summary>
        public List<TempLateEntity> CustomerTempList;

        /// <summary> 市场模板列表</summary>
        public List<TempLateEntity> MarketList;

        public CustomSel2ViewModel()
        {
            StockDataSource = new ObservableCollection<Stock>();
            InitialTemplate();
        }

        /// <summary>
        /// 初始化备选模板: 自选分组
        /// </summary>
        public void InitialTemplate()
        {
            // Each key becomes one entry whose ID and Name are both that key, in the order the key
            // collection enumerates.
            CustomerTempList = Database.OptionStockList.Keys.Select(k => new TempLateEntity { ID = k, Name = k }).ToList();
        }


        public void GetStockByTemp(string selectTemp)
        {
            // selectTemp is looked up directly by key, so it should be one of the names loaded by
            // InitialTemplate.
            SetStocks(Database.OptionStockList[selectTemp]);
        }

        public void GetStockByMarket(MarketClassCode selectMarket)
        {
            // A null AllStockList is treated as empty, which leaves StockDataSource cleared.
            // Stocks match when StockMarket equals the enum member's name from ToString.
            SetStocks((Database.AllStockList ?? new List<Stock>()).Where(s => s.StockMarket == selectMarket.ToString()));
        }

        /// <summary>
        /// The same collection instance is cleared and refilled rather than replaced, so views
        /// bound to StockDataSource keep receiving change notifications.
        /// </summary>
        private void SetStocks(IEnumerable<Stock> stocks)
        {
            StockDataSource.Clear();
            foreach (Stock stock in stocks)
                StockDataSource.Add(stock);
        }
    }
}
