// Stand-in for the trading client's local order-list store (COM.XmlOperate.SpotSaleXmlHelper): the
// listing screens' pre-order list of a direction ("Buy"/"Sell"), read from config/Pre<direction>.xml
// (rows <Row TradeAccount StockCode StockName OrderAmount OrderPrice IsNoName/>); none when the file is absent.
// The list of a direction is read once and kept: every later call returns it, with the rows the pages added.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using COM.Model.TradeModel;

namespace COM.XmlOperate
{
    public static partial class SpotSaleXmlHelper
    {
        private static readonly Dictionary<string, ObservableCollection<HangPreBuyModel>> lists = new Dictionary<string, ObservableCollection<HangPreBuyModel>>();

        public static ObservableCollection<HangPreBuyModel> GetPreLst(string direction)
        {
            ObservableCollection<HangPreBuyModel> list;
            if (lists.TryGetValue(direction, out list))
                return list;
            lists[direction] = list = new ObservableCollection<HangPreBuyModel>();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "Pre" + direction + ".xml");
            if (!File.Exists(file))
                return list;
            foreach (var row in XDocument.Load(file).Root.Elements("Row"))
                list.Add(new HangPreBuyModel
                {
                    TradeAccount = (string)row.Attribute("TradeAccount"),
                    StockCode = (string)row.Attribute("StockCode"),
                    StockName = (string)row.Attribute("StockName"),
                    OrderAmount = (int?)row.Attribute("OrderAmount") ?? 0,
                    OrderPrice = (decimal?)row.Attribute("OrderPrice") ?? 0,
                    IsNoName = (bool?)row.Attribute("IsNoName") ?? false
                });
            return list;
        }
    }
}
