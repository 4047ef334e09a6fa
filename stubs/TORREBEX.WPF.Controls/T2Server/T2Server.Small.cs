// Functions of the T2 trading server stand-in (see T2Server.cs) that only the ration page (006)
// uses; its numbers are listed in T2ServerData.xml. Rule:
//   ration  330014: subscribes the whole rest of the account's ration record serial_no (records
//           of kind ration: price, amount left, entrust_num subscribed): pays price*amount from
//           the enabled funds into a holding of the goods; none left or too little money is an
//           error. Answers the account's ration records, as the ration query does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
        private void RunSmall(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "ration")
                return;
            Row acc = Account(req.S("fund_account"));
            Row r = tables["record"].FirstOrDefault(x => x.S("kind") == "ration" && x.S("fund_account") == acc.S("fund_account") && x.S("serial_no") == req.S("serial_no"));
            if (r == null)
                throw new T2Exception(1014, "配售[" + req.S("serial_no") + "]不存在");
            decimal amount = r.D("amount"), cost = amount * r.D("price");
            if (amount <= 0)
                throw new T2Exception(1015, "配售[" + r.S("serial_no") + "]已认购");
            if (acc.D("current_balance") - acc.D("frozen_balance") < cost)
                throw new T2Exception(1005, "可用资金不足");
            acc["current_balance"] = acc.D("current_balance") - cost;
            Movement(acc, r.S("prod_code"), "配售认购", -cost, 0, acc.D("current_balance"));  // T2Server.Rules.cs
            Row h = Hold(acc.S("fund_account"), r.S("prod_code"), true);
            h["cost_price"] = Math.Round((h.D("current_amount") * h.D("cost_price") + cost) / (h.D("current_amount") + amount), 4);
            h["current_amount"] = h.D("current_amount") + amount;
            r["entrust_num"] = (Dec(r.S("entrust_num")) + amount).ToString(CultureInfo.InvariantCulture);
            r["amount"] = 0m;
            r["status"] = "1";
            rows = Select("record", new Row { ["fund_account"] = acc.S("fund_account") }, f);
        }
    }
}
