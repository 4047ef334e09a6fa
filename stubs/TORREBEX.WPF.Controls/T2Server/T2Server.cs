// Stand-in for the T2 trading server: runs in process behind the T2 client API stand-in
// (T2Client / UcfContext.T2). It keeps markets, accounts, funds, goods, holdings, orders, deals and
// application records (transfers, deliveries, locks, pledges …) in memory, seeded from
// T2ServerData.xml beside it (copied to <output>/T2Server/). That file also lists the function
// numbers it serves: <func no=".." op=".."/> with op one of
//   entrust  place an order that keeps the goods' rules (the order rules in the class): a buy freezes
//            price*amount and its fee of the enabled funds, a sell freezes the
//            amount of the holding; then it fills against resting orders of other accounts in
//            the same goods book whose price crosses (best price, then oldest first) at the
//            resting order's price (a deal row for each side, with its order's state after the
//            fill); opp_entrust_no restricts the fill to that one order
//   cancel   cancel an open order (reported or part filled): releases what is still frozen;
//            a filled or cancelled order is refused
//   orders / deals / holds / funds / goods / accounts / records (kind=..)   queries
//            (orders: action_in 1 keeps the open ones, reported or part filled; 0 or none all)
//   max      enabled buy/sell amounts and fees for an account, goods and price
//   apply    record an application of a kind; one that names goods (prod_code) needs known goods and
//            an amount above 0 (freeze="1": freezes the holding amount)
//   revoke   revoke an open application of a kind (releases its freeze; a second is refused)
// and the ops of single parts, each listed above the code that runs it (captcha, agreements,
// password, ration, balance_sheet, summary, lock, unlock, quota, detail).
// A query keeps the rows whose fields equal the non-empty text request fields of the same name
// (fields a row lacks, and those in ignore="..", are not used), book="1" keeps the open orders of
// all accounts, today="1" keeps today's rows, begin_date/end_date give a
// date range, position_str/request_num a page. The answer carries every field of the row plus
// the aliases in out="Alias=field Alias2=field*100 .." (the names the callers read; *100 for the
// ones read in fen), or, with pack="col", one row holding the table packed into column col.
// Fields named in numeric=".." on the root are kept as numbers; numbers are answered without
// trailing zeros (52.0 as 52). Errors come back as error number and text; no answer is canned.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
        public const string DataFile = "T2Server\\T2ServerData.xml";

        private static T2Server instance;

        private readonly Dictionary<int, XElement> funcs = new Dictionary<int, XElement>();
        private readonly HashSet<string> numeric;
        private readonly Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();
        private readonly string today = DateTime.Today.ToString("yyyyMMdd");
        private long lastNo = 100000;

        private class Row : Dictionary<string, object>
        {
            public Row() : base(StringComparer.OrdinalIgnoreCase) { }

            public Row(IDictionary<string, object> r) : base(r, StringComparer.OrdinalIgnoreCase) { }

            public string GetText(string k)
            {
                object v;
                return TryGetValue(k, out v) && v != null ? Convert.ToString(Plain(v), CultureInfo.InvariantCulture) : "";
            }

            public decimal GetNumber(string k)
            {
                return Dec(GetText(k));
            }
        }

        /// <summary>服务端 (第一次使用时从数据文件载入)</summary>
        public static T2Server Instance
        {
            get
            {
                lock (typeof(T2Server))
                {
                    return instance ?? (instance = new T2Server(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                        DataFile.Replace('\\', Path.DirectorySeparatorChar))));
                }
            }
        }

        private T2Server(string file)
        {
            foreach (string t in new[] { "market", "account", "goods", "hold", "order", "deal", "record" })
                tables[t] = new List<Row>();
            XElement root = XDocument.Load(file).Root;
            numeric = new HashSet<string>(((string)root.Attribute("numeric")).Split(' '), StringComparer.OrdinalIgnoreCase);
            foreach (XElement e in root.Elements())
            {
                if (e.Name == "func")
                {
                    funcs[(int)e.Attribute("no")] = e;
                    continue;
                }
                var r = new Row();
                foreach (XAttribute a in e.Attributes())
                    r[a.Name.LocalName] = Value(a.Name.LocalName, a.Value);
                if (e.Name == "order" && r.GetText("init_date") == "")
                    Entrust(r);  // 挂单: 与下单同样冻结
                else
                    tables[e.Name.LocalName].Add(r);
            }
        }

        /// <summary>处理一个请求, 把应答 (或错误号和错误信息) 写回消息</summary>
        public void Handle(T2ESBMessage msg)
        {
            lock (this)
            {
                XElement f;
                if (!funcs.TryGetValue(msg.FunctionID, out f))
                {
                    msg.SetAnswer(-1, "功能号[" + msg.FunctionID + "]不存在", null);
                    return;
                }
                var req = new Row();
                foreach (var p in msg.Params)
                    req[p.Key] = p.Value is byte[] ? p.Value : Value(p.Key, Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                try
                {
                    msg.SetAnswer(0, "", ToTable(Run(f, req), f));
                }
                catch (T2Exception e)
                {
                    msg.SetAnswer(e.ErrorNo, e.ErrorInfo, null);
                }
            }
        }

        private IEnumerable<Row> Run(XElement f, Row req)
        {
            string kind = (string)f.Attribute("kind");
            switch ((string)f.Attribute("op"))
            {
                case "entrust": return new[] { Entrust(req) };
                case "cancel": return new[] { Cancel(req) };
                case "max": return new[] { Max(req) };
                case "apply": return new[] { Apply(req, kind, (string)f.Attribute("freeze") == "1") };
                case "revoke": return new[] { Revoke(req, kind) };
                case "orders": return Select("order", req, f);
                case "deals": return Select("deal", req, f);
                case "holds": return Select("hold", req, f);
                case "funds": return Select("account", req, f);
                case "goods": return Select("goods", req, f);
                case "records": return Select("record", req, f);
                case "accounts":
                    string market = req.GetText("prod_code") == "" ? "" : Goods(req.GetText("prod_code")).GetText("market_id");
                    return Select("account", req, f).Where(r => market == "" || r.GetText("market_id") == market);
            }
            IEnumerable<Row> more = null;
            RunControls(f, req, ref more);
            RunRation(f, req, ref more);
            RunContinuous(f, req, ref more);
            RunContinuousQuery(f, req, ref more);
            if (more != null)
                return more;
            throw new T2Exception(-1, "功能号[" + (string)f.Attribute("no") + "]未配置处理");
        }

        #region 委托/撤单/成交

        private Row Entrust(Row req)
        {
            Row acc = Account(req.GetText("fund_account"));
            Row g = Goods(req.GetText("prod_code"));
            string bs = req.GetText("entrust_bs");
            decimal amount = req.GetNumber("entrust_amount"), price = req.GetNumber("entrust_price");
            if (bs != "1" && bs != "2")
                throw new T2Exception(1011, "买卖方向[" + bs + "]错误");
            if (amount <= 0)
                throw new T2Exception(1003, "委托数量必须大于0");
            if (price <= 0)
                throw new T2Exception(1004, "委托价格必须大于0");
            CheckRules(acc, g, price, amount);
            string opp = req.GetText("opp_entrust_no");
            if (opp != "" && !tables["order"].Any(r => r.GetText("entrust_no") == opp && r.GetText("prod_code") == g.GetText("prod_code") && r.GetText("entrust_bs") != bs && Open(r)))
                throw new T2Exception(1009, "对手委托[" + opp + "]不存在或已成交");
            if (bs == "1")
            {
                decimal freeze = BuyFreeze(new Row { ["prod_code"] = g.GetText("prod_code"), ["entrust_price"] = price }, amount);
                if (acc.GetNumber("current_balance") - acc.GetNumber("frozen_balance") < freeze)
                    throw new T2Exception(1005, "可用资金不足");
                acc["frozen_balance"] = acc.GetNumber("frozen_balance") + freeze;
            }
            else
            {
                Row h = Hold(acc.GetText("fund_account"), g.GetText("prod_code"), false);
                if (h == null || h.GetNumber("current_amount") - h.GetNumber("frozen_amount") < amount)
                    throw new T2Exception(1006, "可用持仓不足");
                h["frozen_amount"] = h.GetNumber("frozen_amount") + amount;
            }
            var o = new Row(req);
            o["entrust_no"] = (++lastNo).ToString();
            o["fund_account"] = acc.GetText("fund_account");
            o["prod_code"] = g.GetText("prod_code");
            o["entrust_price"] = price;
            o["entrust_amount"] = amount;
            o["business_amount"] = 0m;
            o["withdraw_amount"] = 0m;
            o["entrust_status"] = "2";
            o["init_date"] = today;
            o["entrust_time"] = DateTime.Now.ToString("HHmmss");
            tables["order"].Add(o);

            var book = tables["order"].Where(r => r.GetText("fund_account") != o.GetText("fund_account") && r.GetText("prod_code") == g.GetText("prod_code") && r.GetText("entrust_bs") != bs
                    && Open(r) && (opp == "" || r.GetText("entrust_no") == opp))
                .OrderBy(r => bs == "1" ? r.GetNumber("entrust_price") : -r.GetNumber("entrust_price")).ThenBy(r => r.GetNumber("entrust_no")).ToList();
            foreach (Row r in book)
            {
                decimal p = r.GetNumber("entrust_price");
                if (Rest(o) <= 0 || (bs == "1" ? p > price : p < price))
                    break;
                Fill(bs == "1" ? o : r, bs == "1" ? r : o, Math.Min(Rest(o), Rest(r)), p);
            }
            return o;
        }

        private void Fill(Row buy, Row sell, decimal qty, decimal price)
        {
            string code = buy.GetText("prod_code");
            Row buyer = Account(buy.GetText("fund_account")), seller = Account(sell.GetText("fund_account"));
            buyer["frozen_balance"] = buyer.GetNumber("frozen_balance") - BuyFreeze(buy, qty);
            buyer["current_balance"] = buyer.GetNumber("current_balance") - qty * price;
            seller["current_balance"] = seller.GetNumber("current_balance") + qty * price;
            Row bh = Hold(buyer.GetText("fund_account"), code, true), sh = Hold(seller.GetText("fund_account"), code, false);
            bh["cost_price"] = Math.Round((bh.GetNumber("current_amount") * bh.GetNumber("cost_price") + qty * price) / (bh.GetNumber("current_amount") + qty), 4);
            bh["current_amount"] = bh.GetNumber("current_amount") + qty;
            sh["frozen_amount"] = sh.GetNumber("frozen_amount") - qty;
            sh["current_amount"] = sh.GetNumber("current_amount") - qty;
            Goods(code)["price"] = price;
            foreach (Row o in new[] { buy, sell })
            {
                o["business_amount"] = o.GetNumber("business_amount") + qty;
                o["entrust_status"] = Rest(o) > 0 ? "7" : "8";
                tables["deal"].Add(new Row
                {
                    ["business_no"] = (++lastNo).ToString(),
                    ["entrust_no"] = o.GetText("entrust_no"),
                    ["fund_account"] = o.GetText("fund_account"),
                    ["opp_fund_account"] = (o == buy ? sell : buy).GetText("fund_account"),
                    ["buyer_id"] = buy.GetText("fund_account"),
                    ["seller_id"] = sell.GetText("fund_account"),
                    ["prod_code"] = code,
                    ["entrust_bs"] = o.GetText("entrust_bs"),
                    ["entrust_prop"] = o.GetText("entrust_prop"),
                    ["entrust_time"] = o.GetText("entrust_time"),
                    ["entrust_price"] = o.GetNumber("entrust_price"),
                    ["entrust_amount"] = o.GetNumber("entrust_amount"),
                    ["entrust_status"] = o.GetText("entrust_status"),
                    ["business_price"] = price,
                    ["business_amount"] = qty,
                    ["business_balance"] = qty * price,
                    ["init_date"] = today,
                    ["business_time"] = DateTime.Now.ToString("HHmmss"),
                });
            }
            Filled(buy, sell, qty, price);  // fees, fund movements, tape
        }

        private Row Cancel(Row req)
        {
            Row acc = Account(req.GetText("fund_account"));
            Row o = tables["order"].FirstOrDefault(r => r.GetText("entrust_no") == req.GetText("entrust_no") && r.GetText("fund_account") == acc.GetText("fund_account"));
            if (o == null)
                throw new T2Exception(1007, "委托[" + req.GetText("entrust_no") + "]不存在");
            if (!Open(o))
                throw new T2Exception(1008, "委托[" + o.GetText("entrust_no") + "]已成交或已撤单，不能撤单");
            decimal rest = Rest(o);
            if (o.GetText("entrust_bs") == "1")
            {
                acc["frozen_balance"] = acc.GetNumber("frozen_balance") - BuyFreeze(o, rest);
                Movement(acc, o.GetText("prod_code"), "撤单解冻", 0, -BuyFreeze(o, rest), acc.GetNumber("current_balance"));
            }
            else
            {
                Row h = Hold(acc.GetText("fund_account"), o.GetText("prod_code"), false);
                h["frozen_amount"] = h.GetNumber("frozen_amount") - rest;
            }
            o["withdraw_amount"] = rest;
            o["entrust_status"] = o.GetNumber("business_amount") > 0 ? "5" : "6";
            return o;
        }

        private static bool Open(Row o)
        {
            return o.GetText("entrust_status") == "2" || o.GetText("entrust_status") == "7";
        }

        private static decimal Rest(Row o)
        {
            return o.GetNumber("entrust_amount") - o.GetNumber("business_amount") - o.GetNumber("withdraw_amount");
        }

        #endregion

        #region 可委托量/申请

        private Row Max(Row req)
        {
            Row acc = Account(req.GetText("fund_account"));
            Row g = Goods(req.GetText("prod_code"));
            decimal price = req.GetNumber("entrust_price") > 0 ? req.GetNumber("entrust_price") : g.GetNumber("price");
            decimal unit = Math.Max(1, g.GetNumber("exchange_unit")), amount = req.GetNumber("entrust_amount");
            decimal enableBalance = acc.GetNumber("current_balance") - acc.GetNumber("frozen_balance");
            decimal buy = price > 0 ? Math.Floor(enableBalance / (price * (1 + g.GetNumber("fee_rate"))) / unit) * unit : 0;
            Row h = Hold(acc.GetText("fund_account"), g.GetText("prod_code"), false);
            decimal sell = h == null ? 0 : h.GetNumber("current_amount") - h.GetNumber("frozen_amount");
            var r = new Row(g);
            r["fund_account"] = acc.GetText("fund_account");
            r["enable_balance"] = enableBalance;
            r["enable_buy"] = r["enable_buy_h"] = buy;
            r["enable_sell"] = r["enable_sell_h"] = sell;
            r["min_limit_amount_h"] = g.GetNumber("min_limit_amount");
            r["swap_fee"] = price * amount * g.GetNumber("fee_rate");
            r["delivery_fee"] = amount * g.GetNumber("delivery_fee");
            return r;
        }

        private Row Apply(Row req, string kind, bool freeze)
        {
            Row acc = Account(req.GetText("fund_account"));
            var rec = new Row(req);
            decimal amount = req.GetNumber("amount");
            if (req.ContainsKey("prod_code"))
            {
                rec["prod_name"] = Goods(req.GetText("prod_code")).GetText("prod_name");
                if (amount <= 0)
                    throw new T2Exception(1003, "数量必须大于0");
            }
            if (freeze)
            {
                Row h = Hold(acc.GetText("fund_account"), req.GetText("prod_code"), false);
                if (h == null || h.GetNumber("current_amount") - h.GetNumber("frozen_amount") < amount)
                    throw new T2Exception(1006, "可用持仓不足");
                h["frozen_amount"] = h.GetNumber("frozen_amount") + amount;
                rec["frozen_amount"] = amount;
            }
            rec["kind"] = kind;
            rec["serial_no"] = (++lastNo).ToString();
            rec["status"] = "0";
            rec["init_date"] = today;
            rec["init_time"] = DateTime.Now.ToString("HHmmss");
            tables["record"].Add(rec);
            return rec;
        }

        private Row Revoke(Row req, string kind)
        {
            Row rec = Filter(tables["record"], req).FirstOrDefault(r => r.GetText("kind") == kind && r.GetText("status") == "0");
            if (rec == null)
                throw new T2Exception(1010, "申请记录不存在或已撤销");
            if (rec.GetNumber("frozen_amount") > 0)
            {
                Row h = Hold(rec.GetText("fund_account"), rec.GetText("prod_code"), false);
                h["frozen_amount"] = h.GetNumber("frozen_amount") - rec.GetNumber("frozen_amount");
            }
            rec["status"] = "1";
            return rec;
        }

        #endregion

        #region 查询

        private IEnumerable<Row> Select(string table, Row req, XElement f)
        {
            IEnumerable<Row> rows = Filter(tables[table], req, ((string)f.Attribute("ignore") ?? "").Split(' '));
            if ((string)f.Attribute("book") == "1" || table == "order" && req.GetText("action_in") == "1")
                rows = rows.Where(Open);
            if (table == "hold")
                rows = rows.Where(r => r.GetNumber("current_amount") > 0 || r.GetNumber("frozen_amount") > 0);
            if (table == "record")
                rows = rows.Where(r => r.GetText("kind") == (string)f.Attribute("kind"));
            if ((string)f.Attribute("today") == "1")
                rows = rows.Where(r => r.GetText("init_date") == today);
            string begin = Date(req.GetText("begin_date"), "01"), end = Date(req.GetText("end_date"), "31");
            if (begin != "")
                rows = rows.Where(r => string.CompareOrdinal(r.GetText("init_date"), begin) >= 0);
            if (end != "")
                rows = rows.Where(r => string.CompareOrdinal(r.GetText("init_date"), end) <= 0);
            rows = rows.Select(r => Enrich(table, r)).ToList().Skip((int)req.GetNumber("position_str"));
            return req.GetNumber("request_num") > 0 ? rows.Take((int)req.GetNumber("request_num")) : rows;
        }

        private IEnumerable<Row> Filter(IEnumerable<Row> rows, Row req, params string[] ignore)
        {
            foreach (var p in req.Where(p => p.Key != "position_str" && p.Key != "request_num" && !ignore.Contains(p.Key)
                && !numeric.Contains(p.Key) && p.Value is string && (string)p.Value != ""))
                rows = rows.Where(r => !r.ContainsKey(p.Key) || r.GetText(p.Key) == req.GetText(p.Key));
            return rows;
        }

        /// <summary>加上商品名称、现价、可用、市值等算出的字段</summary>
        private Row Enrich(string table, Row row)
        {
            var r = new Row(row);
            Row g = tables["goods"].FirstOrDefault(x => x.GetText("prod_code") == row.GetText("prod_code"));
            if (g != null && table != "goods")
            {
                r["prod_name"] = g.GetText("prod_name");
                r["market_id"] = g.GetText("market_id");
                r["last_price"] = g.GetNumber("price");
            }
            if (table == "hold")
            {
                r["enable_amount"] = r.GetNumber("current_amount") - r.GetNumber("frozen_amount");
                r["market_value"] = r.GetNumber("current_amount") * r.GetNumber("last_price");
                r["float_value"] = (r.GetNumber("last_price") - r.GetNumber("cost_price")) * r.GetNumber("current_amount");
                r["float_rate"] = r.GetNumber("cost_price") == 0 ? 0 : Math.Round((r.GetNumber("last_price") / r.GetNumber("cost_price") - 1) * 100, 2);
            }
            else if (table == "account")
            {
                decimal mv = tables["hold"].Where(h => h.GetText("fund_account") == row.GetText("fund_account"))
                    .Sum(h => h.GetNumber("current_amount") * Goods(h.GetText("prod_code")).GetNumber("price"));
                r["enable_balance"] = r.GetNumber("current_balance") - r.GetNumber("frozen_balance");
                r["market_value"] = mv;
                r["total_asset"] = r.GetNumber("current_balance") + mv;
            }
            return r;
        }

        private DataTable ToTable(IEnumerable<Row> rows, XElement f)
        {
            var list = rows.Select(r => new Row(r)).ToList();
            string[] outs = ((string)f.Attribute("out") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (Row r in list)
                foreach (string o in outs)
                {
                    string[] kv = o.Split('=');
                    bool fen = kv[1].EndsWith("*100");
                    string field = fen ? kv[1].Substring(0, kv[1].Length - 4) : kv[1];
                    if (r.ContainsKey(field))
                        r[kv[0]] = fen ? (object)(r.GetNumber(field) * 100) : r[field];
                }
            var dt = new DataTable("T2Answer");
            foreach (string c in list.SelectMany(r => r.Keys).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                var vals = list.Select(r => r.ContainsKey(c) ? r[c] : null).Where(v => v != null).ToList();
                dt.Columns.Add(c, vals.All(v => v is decimal) ? typeof(decimal) : vals.All(v => v is byte[]) ? typeof(byte[]) : typeof(string));
            }
            foreach (Row r in list)
            {
                DataRow dr = dt.NewRow();
                foreach (var kv in r)
                    dr[kv.Key] = dt.Columns[kv.Key].DataType == typeof(string) ? Convert.ToString(Plain(kv.Value), CultureInfo.InvariantCulture) : Plain(kv.Value);
                dt.Rows.Add(dr);
            }
            string pack = (string)f.Attribute("pack");
            if (pack == null)
                return dt;
            var packed = new DataTable("T2Answer");
            packed.Columns.Add(pack, typeof(byte[]));
            using (var ms = new MemoryStream())
            {
                dt.WriteXml(ms, XmlWriteMode.WriteSchema);
                packed.Rows.Add(ms.ToArray());
            }
            return packed;
        }

        #endregion

        private Row Account(string fundAccount)
        {
            Row r = tables["account"].FirstOrDefault(a => a.GetText("fund_account") == fundAccount);
            if (r == null)
                throw new T2Exception(1001, "资金账号[" + fundAccount + "]不存在");
            return r;
        }

        private Row Goods(string code)
        {
            Row r = tables["goods"].FirstOrDefault(g => g.GetText("prod_code") == code);
            if (r == null)
                throw new T2Exception(1002, "商品代码[" + code + "]不存在");
            return r;
        }

        private Row Hold(string fundAccount, string code, bool create)
        {
            Row h = tables["hold"].FirstOrDefault(x => x.GetText("fund_account") == fundAccount && x.GetText("prod_code") == code);
            if (h == null && create)
                tables["hold"].Add(h = new Row { ["fund_account"] = fundAccount, ["prod_code"] = code });
            return h;
        }

        /// <summary>数值字段 (根节点 numeric 所列) 存为 decimal</summary>
        private object Value(string field, string value)
        {
            return numeric.Contains(field) ? (object)Dec(value) : value;
        }

        private static string Date(string s, string day)
        {
            s = new string(s.Where(char.IsDigit).ToArray());
            return s.Length == 6 ? s + day : s;
        }

        /// <summary>数值不带末尾的 0 (52.0 为 52), 如 T2 服务器的应答</summary>
        private static object Plain(object v)
        {
            return v is decimal ? (decimal)v / 1.000000000000000000000000000000000m : v;
        }

        private static decimal Dec(string s)
        {
            decimal d;
            return decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        // For the continuous-trading query view models (018):
        //   balance_sheet  306356: the balance sheet of fund_account, worked out from its funds and
        //                  holdings: one row an item, sploantype = indent digit and item name,
        //                  OfBalanceOfTustees = amount: 银行存款 (enabled funds), 冻结资金 (frozen funds),
        //                  商品市值 (holdings at the last price), 合计 (total assets), 净值 (total assets).
        private void RunContinuous(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "balance_sheet")
                return;
            Row acc = Enrich("account", Account(req.GetText("fund_account")));
            var items = new List<Row>();
            foreach (var item in new[] { new[] { "1银行存款", "enable_balance" }, new[] { "1冻结资金", "frozen_balance" },
                new[] { "1商品市值", "market_value" }, new[] { "0合计", "total_asset" }, new[] { "0净值", "total_asset" } })
            {
                items.Add(new Row { ["fund_account"] = acc.GetText("fund_account"), ["sploantype"] = item[0], ["OfBalanceOfTustees"] = acc.GetText(item[1]) });
            }
            rows = items;
        }

        // For the continuous-trading query pages (018):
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
        private void RunContinuousQuery(XElement f, Row req, ref IEnumerable<Row> rows)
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
            Row acc = Enrich("account", Account(req.GetText("fund_account")));
            return tables["goods"].Where(g => g.GetText("market_id") == acc.GetText("market_id") && (req.GetText("prod_code") == "" || g.GetText("prod_code") == req.GetText("prod_code")))
                .Select(g => new Row(acc)
                {
                    ["prod_code"] = g.GetText("prod_code"), ["prod_name"] = g.GetText("prod_name"), ["price"] = g.GetNumber("price"),
                    ["purchase_quota"] = g.GetNumber("price") > 0 ? Math.Floor(acc.GetNumber("enable_balance") / g.GetNumber("price")) : 0m,
                }).ToList();
        }

        private List<Row> Detail(XElement f, Row req)
        {
            var list = Select((string)f.Attribute("of"), req, f).Where(r => (string)f.Attribute("open") != "1" || r.GetText("status") == "0").ToList();
            foreach (Row r in list)
            {
                Row acc = tables["account"].FirstOrDefault(a => a.GetText("fund_account") == r.GetText("fund_account"));
                Row g = tables["goods"].FirstOrDefault(x => x.GetText("prod_code") == r.GetText("prod_code"));
                r["client_name"] = acc == null ? "" : acc.GetText("client_name");
                if (!r.ContainsKey("variety_code"))
                    r["variety_code"] = g == null ? "" : g.GetText("variety_code");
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
            rec["amount"] = req.GetNumber("amount");
            rec["side"] = "1";
            rec["released_amount"] = 0m;
            rec["lock_type"] = "持仓锁定";
            rec["apply_subsystem"] = rec["confirm_subsystem"] = "c";
            rec["apply_oper"] = rec["confirm_oper"] = rec.GetText("fund_account");
            rec["apply_event"] = "申请锁定";
            rec["confirm_event"] = "锁定确认";
            rec["confirm_time"] = now;
            rec["remark"] = "";
            return rec;
        }

        private List<Row> Unlock(Row req)
        {
            Row acc = Account(req.GetText("fund_account"));
            var locks = tables["record"].Where(r => r.GetText("kind") == "lock" && r.GetText("fund_account") == acc.GetText("fund_account") && r.GetText("status") != "1"
                && (req.GetText("serial_no") == "" || r.GetText("serial_no") == req.GetText("serial_no")) && (req.GetText("prod_code") == "" || r.GetText("prod_code") == req.GetText("prod_code"))).ToList();
            decimal locked = locks.Sum(r => r.GetNumber("frozen_amount"));
            decimal left = req.GetNumber("unlock_amount") > 0 ? req.GetNumber("unlock_amount") : locked;
            if (locked <= 0)
                throw new T2Exception(1016, "没有可解锁的锁定记录");
            if (left > locked)
                throw new T2Exception(1017, "解锁数量超过未解锁数量" + locked);
            var done = new List<Row>();
            foreach (Row r in locks.Where(r => r.GetNumber("frozen_amount") > 0))
            {
                decimal take = Math.Min(left, r.GetNumber("frozen_amount"));
                if (take <= 0)
                    break;
                left -= take;
                Row h = Hold(r.GetText("fund_account"), r.GetText("prod_code"), false);
                h["frozen_amount"] = h.GetNumber("frozen_amount") - take;
                r["frozen_amount"] = r.GetNumber("frozen_amount") - take;
                r["released_amount"] = r.GetNumber("released_amount") + take;
                r["status"] = r.GetNumber("frozen_amount") == 0 ? "1" : "2";
                var un = new Row
                {
                    ["kind"] = "unlock", ["serial_no"] = (++lastNo).ToString(), ["lock_no"] = r.GetText("serial_no"), ["fund_account"] = r.GetText("fund_account"),
                    ["prod_code"] = r.GetText("prod_code"), ["side"] = r.GetText("side"), ["amount"] = take, ["status"] = "1", ["priority"] = "2",
                    ["apply_subsystem"] = "c", ["confirm_subsystem"] = "c", ["apply_oper"] = r.GetText("fund_account"), ["confirm_oper"] = r.GetText("fund_account"),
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
            Row acc = Account(req.GetText("fund_account"));
            var list = new List<Row>();
            foreach (string code in tables["deal"].Where(d => d.GetText("fund_account") == acc.GetText("fund_account") && d.GetText("init_date") == today)
                .Select(d => d.GetText("prod_code")).Distinct())
            {
                Row g = Goods(code);
                var fills = tables["deal"].Where(d => d.GetText("prod_code") == code && d.GetText("init_date") == today && d.GetText("entrust_bs") == "1").ToList();
                var book = tables["order"].Where(o => o.GetText("prod_code") == code && Open(o)).ToList();
                Row bid = book.Where(o => o.GetText("entrust_bs") == "1").OrderByDescending(o => o.GetNumber("entrust_price")).FirstOrDefault();
                Row ask = book.Where(o => o.GetText("entrust_bs") == "2").OrderBy(o => o.GetNumber("entrust_price")).FirstOrDefault();
                decimal amount = fills.Sum(d => d.GetNumber("business_amount")), turnover = fills.Sum(d => d.GetNumber("business_balance"));
                decimal open = fills.Count == 0 ? 0m : fills[0].GetNumber("business_price");
                decimal average = amount == 0 ? 0m : Math.Round(turnover / amount, 4);
                list.Add(new Row
                {
                    ["MARKET_ID"] = g.GetText("market_id"),
                    ["TRADE_ACCOUNT"] = acc.GetText("fund_account"),
                    ["GOODS_CODE"] = code,
                    ["GOODS_NAME"] = g.GetText("prod_name"),
                    ["NEW_PRICE"] = g.GetNumber("price"),
                    ["BID_PRICE"] = bid == null ? 0m : bid.GetNumber("entrust_price"),
                    ["BID_VOLUME"] = bid == null ? 0m : Rest(bid),
                    ["ASK_PRICE"] = ask == null ? 0m : ask.GetNumber("entrust_price"),
                    ["ASK_VOLUME"] = ask == null ? 0m : Rest(ask),
                    ["AVERAGE_PRICE"] = average,
                    ["OPEN_PRICE"] = open,
                    ["HIGHEST_PRICE"] = fills.Count == 0 ? 0m : fills.Max(d => d.GetNumber("business_price")),
                    ["LOWEST_PRICE"] = fills.Count == 0 ? 0m : fills.Min(d => d.GetNumber("business_price")),
                    ["SETTLEMENT_PRICE"] = average,
                    ["BUSINESS_AMOUNT"] = amount,
                    ["BUSINESS_TURNOVER"] = turnover,
                    ["OPEN_INTEREST"] = tables["hold"].Where(h => h.GetText("prod_code") == code).Sum(h => h.GetNumber("current_amount")),
                    ["LIMIT_UP"] = g.GetNumber("up_price"),
                    ["LIMIT_DOWN"] = g.GetNumber("down_price"),
                    ["UPDOWN"] = g.GetNumber("price") - open,
                });
            }
            return list;
        }

        // For the shared controls (013):
        //   captcha           314322: a new 4-digit login captcha for the token; answers token, check_code
        //   captcha_needed    314521: result "true" when the account (fund account or user id) has
        //                     need_captcha="1", else "false"
        //   agreements        305646/307092: the agreement records (kind agreement) in the func's status
        //                     (0 to sign, 1 signed) that match the request fields
        //   agreement_text    301445/307093: agreement_clob of the first such agreement's template
        //                     (kind agreement_template)
        //   agreement_sign    305625: signs the matching unsigned agreements (status 1, with the request's
        //                     ip_address and mac_address); none left is an error
        //   agreement_release 307094: releases the matching signed agreements (status 2); none is an error
        private readonly Random captchaRandom = new Random();

        private void RunControls(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            string status = (string)f.Attribute("status");
            switch ((string)f.Attribute("op"))
            {
                case "captcha":
                    rows = new[] { new Row { ["token"] = req.GetText("token"), ["check_code"] = captchaRandom.Next(10000).ToString("D4") } };
                    break;
                case "captcha_needed":
                    string account = req.GetText("account");
                    bool needed = tables["account"].Any(a => (a.GetText("fund_account") == account || a.GetText("user_id") == account) && a.GetText("need_captcha") == "1");
                    rows = new[] { new Row { ["result"] = needed ? "true" : "false" } };
                    break;
                case "agreements":
                    rows = Agreements(req, status).ToList();
                    break;
                case "agreement_text":
                    Row agreement = Agreements(req, status).FirstOrDefault();
                    Row template = agreement == null ? null : tables["record"].FirstOrDefault(r => r.GetText("kind") == "agreement_template"
                        && r.GetText("agreement_template_no") == agreement.GetText("agreement_template_no"));
                    if (template == null)
                        throw new T2Exception(1012, "协议书不存在");
                    rows = new[] { new Row { ["agreement_no"] = agreement.GetText("agreement_no"), ["agreement_clob"] = template.GetText("agreement_clob") } };
                    break;
                case "agreement_sign":
                    rows = Mark(req, "0", "1", "没有待签订的协议书");
                    break;
                case "agreement_release":
                    rows = Mark(req, "1", "2", "没有可解除的协议书");
                    break;
                default:
                    RunPassword(f, req, ref rows);
                    break;
            }
        }

        private IEnumerable<Row> Agreements(Row req, string status)
        {
            return Filter(tables["record"], req).Where(r => r.GetText("kind") == "agreement" && r.GetText("status") == status);
        }

        private IEnumerable<Row> Mark(Row req, string from, string to, string none)
        {
            var list = Agreements(req, from).ToList();
            if (list.Count == 0)
                throw new T2Exception(1013, none);
            foreach (Row r in list)
            {
                r["status"] = to;
                r["op_ip_address"] = req.GetText("ip_address");
                r["op_mac_address"] = req.GetText("mac_address");
                r["op_date"] = today;
            }
            return list.Select(r => new Row(r)).ToList();
        }

        // For the spot-sale entrust pages (003):
        //   password  331161: changes the password of a kind (password_type) of fund_account: the
        //             record (kind password) must hold old_password; it then holds new_password.
        //             A wrong old password, or an account without such a record, is an error.
        private void RunPassword(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "password")
                return;
            Row acc = Account(req.GetText("fund_account"));
            Row pwd = tables["record"].FirstOrDefault(r => r.GetText("kind") == "password" && r.GetText("fund_account") == acc.GetText("fund_account")
                && r.GetText("password_type") == req.GetText("password_type"));
            if (pwd == null || pwd.GetText("password") != req.GetText("old_password"))
                throw new T2Exception(1014, "原" + req.GetText("password_type") + "错误");
            pwd["password"] = req.GetText("new_password");
            rows = new[] { new Row { ["fund_account"] = acc.GetText("fund_account"), ["password_type"] = req.GetText("password_type") } };
        }

        // The order rules, fees and fund movements, and what the market-data stand-in (Alnonex.H5.SDK
        // QuoteServer), which quotes this server's markets and goods, is told:
        //   rules      an order must be for goods of the account's market, priced within the goods'
        //              down_price..up_price and on its price_step, for at least min_limit_amount and in
        //              whole exchange_unit amounts; else error 1016-1020 with the text the client shows
        //   fees       each fill charges fee_rate of its value to the buyer and to the seller; a buy
        //              freezes its value plus that fee (released as it fills or is cancelled)
        //   movements  fills (trade value and fee), cancels of buys (released freeze) and rations add
        //              records of kind funds_detail (business_name, occur_balance: change of the balance,
        //              occur_frozen: change of the freeze, post_balance), which 330034 answers
        //   market     Markets (the seed's markets: number, code, name, quote type code and name),
        //              MarketGoods (goods, price, limits, pinyin initials), Depth (open orders by price) and
        //              Tape (today's fills; direction 0 when the buy came last and took the sell, 1 the other way)
        /// <summary>A market of the trading server, as the market-data server quotes it.</summary>
        public sealed class MarketInfo
        {
            public string MarketId, Code, Name, HqTypeCode, HqTypeName;
        }

        /// <summary>A goods of the trading server, as the market-data server quotes it.</summary>
        public sealed class MarketGoodsInfo
        {
            public string Code, Name, MarketId, Pinyin;
            public decimal Price, PriceStep, UpPrice, DownPrice, ExchangeUnit;
        }

        /// <summary>A fill: time (HHmmss), price, amount and direction (0 buy, 1 sell).</summary>
        public sealed class TapeEntry
        {
            public int Date, Time, Direction;
            public decimal Price, Amount;
        }

        private readonly Dictionary<string, List<TapeEntry>> tape = new Dictionary<string, List<TapeEntry>>();

        public List<MarketInfo> Markets()
        {
            lock (this)
            {
                return tables["market"].Select(m => new MarketInfo
                {
                    MarketId = m.GetText("market_id"), Code = m.GetText("market_code"), Name = m.GetText("market_name"),
                    HqTypeCode = m.GetText("hq_type_code"), HqTypeName = m.GetText("hq_type_name")
                }).ToList();
            }
        }

        public List<MarketGoodsInfo> MarketGoods()
        {
            lock (this)
            {
                return tables["goods"].Select(g => new MarketGoodsInfo
                {
                    Code = g.GetText("prod_code"), Name = g.GetText("prod_name"), MarketId = g.GetText("market_id"), Pinyin = g.GetText("pinyin"), Price = g.GetNumber("price"),
                    PriceStep = g.GetNumber("price_step"), UpPrice = g.GetNumber("up_price"), DownPrice = g.GetNumber("down_price"), ExchangeUnit = g.GetNumber("exchange_unit")
                }).ToList();
            }
        }

        /// <summary>The open orders of a goods on one side (1 buy, 2 sell) by price, best first: price and amount left.</summary>
        public List<KeyValuePair<decimal, decimal>> Depth(string code, string bs, int levels)
        {
            lock (this)
            {
                var side = tables["order"].Where(o => o.GetText("prod_code") == code && o.GetText("entrust_bs") == bs && Open(o))
                    .GroupBy(o => o.GetNumber("entrust_price")).Select(p => new KeyValuePair<decimal, decimal>(p.Key, p.Sum(Rest)));
                return (bs == "1" ? side.OrderByDescending(p => p.Key) : side.OrderBy(p => p.Key)).Take(levels).ToList();
            }
        }

        /// <summary>Today's fills of a goods from the given index on.</summary>
        public List<TapeEntry> Tape(string code, int from)
        {
            lock (this)
            {
                List<TapeEntry> list;
                return tape.TryGetValue(code, out list) ? list.Skip(from).ToList() : new List<TapeEntry>();
            }
        }

        private void CheckRules(Row acc, Row g, decimal price, decimal amount)
        {
            string code = g.GetText("prod_code");
            if (g.GetText("market_id") != acc.GetText("market_id"))
                throw new T2Exception(1016, "商品[" + code + "]不在资金账号[" + acc.GetText("fund_account") + "]的市场交易");
            if (g.GetNumber("up_price") > 0 && price > g.GetNumber("up_price") || price < g.GetNumber("down_price"))
                throw new T2Exception(1017, "委托价格[" + Text(price) + "]超出涨跌停价[" + Text(g.GetNumber("down_price")) + "-" + Text(g.GetNumber("up_price")) + "]");
            if (g.GetNumber("price_step") > 0 && price % g.GetNumber("price_step") != 0)
                throw new T2Exception(1018, "委托价格[" + Text(price) + "]不是最小变动价位[" + Text(g.GetNumber("price_step")) + "]的整数倍");
            if (amount < g.GetNumber("min_limit_amount"))
                throw new T2Exception(1019, "委托数量[" + Text(amount) + "]小于最小委托数量[" + Text(g.GetNumber("min_limit_amount")) + "]");
            if (g.GetNumber("exchange_unit") > 0 && amount % g.GetNumber("exchange_unit") != 0)
                throw new T2Exception(1020, "委托数量[" + Text(amount) + "]不是交易单位[" + Text(g.GetNumber("exchange_unit")) + "]的整数倍");
        }

        /// <summary>What a buy order freezes for the amount: its value at the order price and the fee on it.</summary>
        private decimal BuyFreeze(Row order, decimal amount)
        {
            return amount * order.GetNumber("entrust_price") * (1 + Goods(order.GetText("prod_code")).GetNumber("fee_rate"));
        }

        /// <summary>After a fill has moved money and goods: fees, fund movements and the tape.</summary>
        private void Filled(Row buy, Row sell, decimal qty, decimal price)
        {
            string code = buy.GetText("prod_code");
            decimal value = qty * price, fee = Math.Round(value * Goods(code).GetNumber("fee_rate"), 2);
            foreach (Row o in new[] { buy, sell })
            {
                Row acc = Account(o.GetText("fund_account"));
                bool isBuy = o == buy;
                decimal balance = acc.GetNumber("current_balance");
                Movement(acc, code, isBuy ? "买入成交" : "卖出成交", isBuy ? -value : value, isBuy ? -BuyFreeze(buy, qty) : 0, balance);
                acc["current_balance"] = balance - fee;
                if (fee > 0)
                    Movement(acc, code, "手续费", -fee, 0, balance - fee);
            }
            List<TapeEntry> list;
            if (!tape.TryGetValue(code, out list))
                tape[code] = list = new List<TapeEntry>();
            DateTime now = DateTime.Now;
            list.Add(new TapeEntry
            {
                Date = int.Parse(today), Time = now.Hour * 10000 + now.Minute * 100 + now.Second, Price = price, Amount = qty,
                Direction = buy.GetNumber("entrust_no") > sell.GetNumber("entrust_no") ? 0 : 1
            });
        }

        private void Movement(Row acc, string code, string name, decimal balanceChange, decimal frozenChange, decimal post)
        {
            tables["record"].Add(new Row
            {
                ["kind"] = "funds_detail",
                ["serial_no"] = (++lastNo).ToString(),
                ["fund_account"] = acc.GetText("fund_account"),
                ["prod_code"] = code,
                ["init_date"] = today,
                ["business_name"] = name,
                ["occur_balance"] = balanceChange.ToString("0.00", CultureInfo.InvariantCulture),
                ["occur_frozen"] = frozenChange.ToString("0.00", CultureInfo.InvariantCulture),
                ["post_balance"] = post.ToString("0.00", CultureInfo.InvariantCulture),
            });
        }

        private static string Text(decimal d)
        {
            return d.ToString("0.####", CultureInfo.InvariantCulture);
        }

        // For the ration page (006):
        //   ration  330014: subscribes the whole rest of the account's ration record serial_no (records
        //           of kind ration: price, amount left, entrust_num subscribed): pays price*amount from
        //           the enabled funds into a holding of the goods; none left or too little money is an
        //           error. Answers the account's ration records, as the ration query does.
        private void RunRation(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "ration")
                return;
            Row acc = Account(req.GetText("fund_account"));
            Row r = tables["record"].FirstOrDefault(x => x.GetText("kind") == "ration" && x.GetText("fund_account") == acc.GetText("fund_account") && x.GetText("serial_no") == req.GetText("serial_no"));
            if (r == null)
                throw new T2Exception(1014, "配售[" + req.GetText("serial_no") + "]不存在");
            decimal amount = r.GetNumber("amount"), cost = amount * r.GetNumber("price");
            if (amount <= 0)
                throw new T2Exception(1015, "配售[" + r.GetText("serial_no") + "]已认购");
            if (acc.GetNumber("current_balance") - acc.GetNumber("frozen_balance") < cost)
                throw new T2Exception(1005, "可用资金不足");
            acc["current_balance"] = acc.GetNumber("current_balance") - cost;
            Movement(acc, r.GetText("prod_code"), "配售认购", -cost, 0, acc.GetNumber("current_balance"));
            Row h = Hold(acc.GetText("fund_account"), r.GetText("prod_code"), true);
            h["cost_price"] = Math.Round((h.GetNumber("current_amount") * h.GetNumber("cost_price") + cost) / (h.GetNumber("current_amount") + amount), 4);
            h["current_amount"] = h.GetNumber("current_amount") + amount;
            r["entrust_num"] = (Dec(r.GetText("entrust_num")) + amount).ToString(CultureInfo.InvariantCulture);
            r["amount"] = 0m;
            r["status"] = "1";
            rows = Select("record", new Row { ["fund_account"] = acc.GetText("fund_account") }, f);
        }
    }
}
