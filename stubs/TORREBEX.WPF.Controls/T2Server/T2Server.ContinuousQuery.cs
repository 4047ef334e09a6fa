// Functions of the T2 trading server stand-in (see T2Server.cs) for the continuous-trading query
// pages (018); their numbers are in T2ServerData.xml. Rules:
//   summary  313674: one row per goods the account dealt in today: its price (NEW_PRICE), the
//            best open buy and sell order of the book and their rest amount (BID_*/ASK_*, 0 when
//            none), today's first/highest/lowest/average deal price (each fill counted once; the
//            average is also the settlement price), amount and turnover, the goods' holdings
//            (OPEN_INTEREST), its price limits and NEW_PRICE less the first deal price (UPDOWN).
//   lock     301550: a lock record (kind lock) of amount of the holding prod_code, frozen as an
//            application is (see apply), confirmed at once; side 1, released_amount 0.
//   unlock   301551: releases unlock_amount (all when 0) from the account's open locks, the one
//            serial_no or those of prod_code when given, oldest first: their frozen holding
//            comes free, released_amount grows, status becomes 2 (part) or 1 (all released).
//            Each lock touched gets an unlock record (kind unlock, lock_no); they are the answer.
//            No open lock, or more than is locked, is an error.
//   quota    313742: the account's funds (as funds) once for each goods of its market (prod_code
//            when given), with the goods' prod_code, prod_name and price and its purchase quota
//            purchase_quota = the enabled funds / the goods' price, rounded down (0 at no price).
//   detail   305636/315198/304392 (hold detail, pledges, receipts of the hold-detail page): the
//            rows of table of= (hold, or records of kind=; open="1" keeps status 0) with the
//            account's client_name and the goods' variety_code added, and every column named in
//            cols= (text, empty) and zero= (numbers, 0) that a row lacks.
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
            switch ((string)f.Attribute("op"))
            {
                case "summary":
                    rows = Summary(req);
                    break;
                case "lock":
                    rows = new[] { Lock(req) };
                    break;
                case "unlock":
                    rows = Unlock(req);
                    break;
                case "detail":
                    rows = Detail(f, req);
                    break;
                case "quota":
                    rows = Quota(req);
                    break;
            }
        }

        private List<Row> Quota(Row req)
        {
            Row acc = Enrich("account", Account(req.S("fund_account")));
            return tables["goods"].Where(g => g.S("market_id") == acc.S("market_id") && (req.S("prod_code") == "" || g.S("prod_code") == req.S("prod_code")))
                .Select(g => new Row(acc)
                {
                    ["prod_code"] = g.S("prod_code"), ["prod_name"] = g.S("prod_name"), ["price"] = g.D("price"),
                    ["purchase_quota"] = g.D("price") > 0 ? Math.Floor(acc.D("enable_balance") / g.D("price")) : 0m,
                }).ToList();
        }

        private List<Row> Detail(XElement f, Row req)
        {
            var list = Select((string)f.Attribute("of"), req, f).Where(r => (string)f.Attribute("open") != "1" || r.S("status") == "0").ToList();
            foreach (Row r in list)
            {
                Row acc = tables["account"].FirstOrDefault(a => a.S("fund_account") == r.S("fund_account"));
                Row g = tables["goods"].FirstOrDefault(x => x.S("prod_code") == r.S("prod_code"));
                r["client_name"] = acc == null ? "" : acc.S("client_name");
                if (!r.ContainsKey("variety_code"))
                    r["variety_code"] = g == null ? "" : g.S("variety_code");
                foreach (string c in ((string)f.Attribute("cols") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(c => !r.ContainsKey(c)))
                    r[c] = "";
                foreach (string c in ((string)f.Attribute("zero") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(c => !r.ContainsKey(c)))
                    r[c] = 0m;
            }
            return list;
        }

        private Row Lock(Row req)
        {
            Row rec = Apply(req, "lock", true);
            string now = DateTime.Now.ToString("HHmmss");
            rec["amount"] = req.D("amount");
            rec["side"] = "1";
            rec["released_amount"] = 0m;
            rec["lock_type"] = "持仓锁定";
            rec["apply_subsystem"] = rec["confirm_subsystem"] = "c";
            rec["apply_oper"] = rec["confirm_oper"] = rec.S("fund_account");
            rec["apply_event"] = "申请锁定";
            rec["confirm_event"] = "锁定确认";
            rec["confirm_time"] = now;
            rec["remark"] = "";
            return rec;
        }

        private List<Row> Unlock(Row req)
        {
            Row acc = Account(req.S("fund_account"));
            var locks = tables["record"].Where(r => r.S("kind") == "lock" && r.S("fund_account") == acc.S("fund_account") && r.S("status") != "1"
                && (req.S("serial_no") == "" || r.S("serial_no") == req.S("serial_no")) && (req.S("prod_code") == "" || r.S("prod_code") == req.S("prod_code"))).ToList();
            decimal locked = locks.Sum(r => r.D("frozen_amount"));
            decimal left = req.D("unlock_amount") > 0 ? req.D("unlock_amount") : locked;
            if (locked <= 0)
                throw new T2Exception(1016, "没有可解锁的锁定记录");
            if (left > locked)
                throw new T2Exception(1017, "解锁数量超过未解锁数量" + locked);
            var done = new List<Row>();
            foreach (Row r in locks.Where(r => r.D("frozen_amount") > 0))
            {
                decimal take = Math.Min(left, r.D("frozen_amount"));
                if (take <= 0)
                    break;
                left -= take;
                Row h = Hold(r.S("fund_account"), r.S("prod_code"), false);
                h["frozen_amount"] = h.D("frozen_amount") - take;
                r["frozen_amount"] = r.D("frozen_amount") - take;
                r["released_amount"] = r.D("released_amount") + take;
                r["status"] = r.D("frozen_amount") == 0 ? "1" : "2";
                var un = new Row
                {
                    ["kind"] = "unlock", ["serial_no"] = (++lastNo).ToString(), ["lock_no"] = r.S("serial_no"), ["fund_account"] = r.S("fund_account"),
                    ["prod_code"] = r.S("prod_code"), ["side"] = r.S("side"), ["amount"] = take, ["status"] = "1", ["priority"] = "2",
                    ["apply_subsystem"] = "c", ["confirm_subsystem"] = "c", ["apply_oper"] = r.S("fund_account"), ["confirm_oper"] = r.S("fund_account"),
                    ["apply_event"] = "申请解锁", ["confirm_event"] = "解锁确认", ["init_date"] = today, ["init_time"] = DateTime.Now.ToString("HHmmss"),
                    ["confirm_time"] = DateTime.Now.ToString("HHmmss"), ["remark"] = "",
                };
                tables["record"].Add(un);
                done.Add(new Row(un));
            }
            return done;
        }

        private List<Row> Summary(Row req)
        {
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
            return list;
        }
    }
}
