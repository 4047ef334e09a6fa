// Functions of the T2 trading server stand-in (see T2Server.cs) for the continuous-trading query
// pages (018); their numbers are in T2ServerData.xml. Rules:
//   summary  313674: one row per goods the account dealt in today: its price (NEW_PRICE), the
//            best open buy and sell order of the book and their rest amount (BID_*/ASK_*, 0 when
//            none), today's first/highest/lowest/average deal price (each fill counted once; the
//            average is also the settlement price), amount and turnover, the goods' holdings
//            (OPEN_INTEREST), its price limits and NEW_PRICE less the first deal price (UPDOWN).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
        partial void RunContinuousQuery(XElement f, Row req, ref IEnumerable<Row> rows);

        partial void RunContinuousQuery(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "summary")
                return;
            Row acc = Account(req.S("fund_account"));
            var list = new List<Row>();
            foreach (string code in tables["deal"].Where(d => d.S("fund_account") == acc.S("fund_account") && d.S("init_date") == today)
                .Select(d => d.S("prod_code")).Distinct())
            {
                Row g = Goods(code);
                var fills = tables["deal"].Where(d => d.S("prod_code") == code && d.S("init_date") == today && d.S("entrust_bs") == "1").ToList();
                var book = tables["order"].Where(o => o.S("prod_code") == code && Open(o)).ToList();
                Row bid = book.Where(o => o.S("entrust_bs") == "1").OrderByDescending(o => o.D("entrust_price")).FirstOrDefault();
                Row ask = book.Where(o => o.S("entrust_bs") == "2").OrderBy(o => o.D("entrust_price")).FirstOrDefault();
                decimal amount = fills.Sum(d => d.D("business_amount")), turnover = fills.Sum(d => d.D("business_balance"));
                decimal open = fills.Count == 0 ? 0m : fills[0].D("business_price");
                decimal average = amount == 0 ? 0m : Math.Round(turnover / amount, 4);
                list.Add(new Row
                {
                    ["MARKET_ID"] = g.S("market_id"),
                    ["TRADE_ACCOUNT"] = acc.S("fund_account"),
                    ["GOODS_CODE"] = code,
                    ["GOODS_NAME"] = g.S("prod_name"),
                    ["NEW_PRICE"] = g.D("price"),
                    ["BID_PRICE"] = bid == null ? 0m : bid.D("entrust_price"),
                    ["BID_VOLUME"] = bid == null ? 0m : Rest(bid),
                    ["ASK_PRICE"] = ask == null ? 0m : ask.D("entrust_price"),
                    ["ASK_VOLUME"] = ask == null ? 0m : Rest(ask),
                    ["AVERAGE_PRICE"] = average,
                    ["OPEN_PRICE"] = open,
                    ["HIGHEST_PRICE"] = fills.Count == 0 ? 0m : fills.Max(d => d.D("business_price")),
                    ["LOWEST_PRICE"] = fills.Count == 0 ? 0m : fills.Min(d => d.D("business_price")),
                    ["SETTLEMENT_PRICE"] = average,
                    ["BUSINESS_AMOUNT"] = amount,
                    ["BUSINESS_TURNOVER"] = turnover,
                    ["OPEN_INTEREST"] = tables["hold"].Where(h => h.S("prod_code") == code).Sum(h => h.D("current_amount")),
                    ["LIMIT_UP"] = g.D("up_price"),
                    ["LIMIT_DOWN"] = g.D("down_price"),
                    ["UPDOWN"] = g.D("price") - open,
                });
            }
            rows = list;
        }
    }
}
