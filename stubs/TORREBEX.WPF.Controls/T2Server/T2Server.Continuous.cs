// Functions of the T2 trading server stand-in (see T2Server.cs) for the continuous-trading query
// view models (018); their numbers are in T2ServerData.xml. Rule:
//   balance_sheet  306356: the balance sheet of fund_account, worked out from its funds and
//                  holdings: one row an item, sploantype = indent digit and item name,
//                  OfBalanceOfTustees = amount: 银行存款 (enabled funds), 冻结资金 (frozen funds),
//                  商品市值 (holdings at the last price), 合计 (total assets), 净值 (total assets).
using System.Collections.Generic;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
        private void RunContinuous(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "balance_sheet")
                return;
            Row acc = Enrich("account", Account(req.S("fund_account")));
            var items = new List<Row>();
            foreach (var item in new[] { new[] { "1银行存款", "enable_balance" }, new[] { "1冻结资金", "frozen_balance" },
                new[] { "1商品市值", "market_value" }, new[] { "0合计", "total_asset" }, new[] { "0净值", "total_asset" } })
            {
                items.Add(new Row { ["fund_account"] = acc.S("fund_account"), ["sploantype"] = item[0], ["OfBalanceOfTustees"] = acc.S(item[1]) });
            }
            rows = items;
        }
    }
}
