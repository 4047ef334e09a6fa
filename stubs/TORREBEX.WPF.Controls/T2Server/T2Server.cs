// Stand-in for the T2 trading server: runs in process behind the T2 client API stand-in
// (T2Client / UcfContext.T2). It keeps markets, accounts, funds, goods, holdings, orders, deals and
// application records (transfers, deliveries, locks, pledges …) in memory, seeded from
// T2ServerData.xml beside it (copied to <output>/T2Server/). That file also lists the function
// numbers it serves: <func no=".." op=".."/> with op one of
//   entrust  place an order that keeps the goods' rules (T2Server.Rules.cs): a buy freezes
//            price*amount and its fee of the enabled funds, a sell freezes the
//            amount of the holding; then it fills against resting orders of other accounts in
//            the same goods book whose price crosses (best price, then oldest first) at the
//            resting order's price (a deal row for each side, with its order's state after the
//            fill); opp_entrust_no restricts the fill to that one order
//   cancel   cancel an open order (reported or part filled): releases what is still frozen;
//            a filled or cancelled order is refused
//   orders / deals / holds / funds / goods / accounts / records (kind=..)   queries
//   max      enabled buy/sell amounts and fees for an account, goods and price
//   apply    record an application of a kind; one that names goods (prod_code) needs known goods and
//            an amount above 0 (freeze="1": freezes the holding amount)
//   revoke   revoke an open application of a kind (releases its freeze; a second is refused)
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

            public string S(string k)
            {
                object v;
                return TryGetValue(k, out v) && v != null ? Convert.ToString(Plain(v), CultureInfo.InvariantCulture) : "";
            }

            public decimal D(string k)
            {
                return Dec(S(k));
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
                if (e.Name == "order" && r.S("init_date") == "")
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

        partial void RunMore(XElement f, Row req, ref IEnumerable<Row> rows);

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
                    string market = req.S("prod_code") == "" ? "" : Goods(req.S("prod_code")).S("market_id");
                    return Select("account", req, f).Where(r => market == "" || r.S("market_id") == market);
            }
            IEnumerable<Row> more = null;
            RunMore(f, req, ref more);  // ops of other streams' partial files (T2Server.*.cs)
            RunSmall(f, req, ref more);  // T2Server.Small.cs
            RunContinuous(f, req, ref more);  // T2Server.Continuous.cs
            RunContinuousQuery(f, req, ref more);  // T2Server.ContinuousQuery.cs
            if (more != null)
                return more;
            throw new T2Exception(-1, "功能号[" + (string)f.Attribute("no") + "]未配置处理");
        }

        #region 委托/撤单/成交

        private Row Entrust(Row req)
        {
            Row acc = Account(req.S("fund_account"));
            Row g = Goods(req.S("prod_code"));
            string bs = req.S("entrust_bs");
            decimal amount = req.D("entrust_amount"), price = req.D("entrust_price");
            if (bs != "1" && bs != "2")
                throw new T2Exception(1011, "买卖方向[" + bs + "]错误");
            if (amount <= 0)
                throw new T2Exception(1003, "委托数量必须大于0");
            if (price <= 0)
                throw new T2Exception(1004, "委托价格必须大于0");
            CheckRules(acc, g, price, amount);  // T2Server.Rules.cs
            string opp = req.S("opp_entrust_no");
            if (opp != "" && !tables["order"].Any(r => r.S("entrust_no") == opp && r.S("prod_code") == g.S("prod_code") && r.S("entrust_bs") != bs && Open(r)))
                throw new T2Exception(1009, "对手委托[" + opp + "]不存在或已成交");
            if (bs == "1")
            {
                decimal freeze = BuyFreeze(new Row { ["prod_code"] = g.S("prod_code"), ["entrust_price"] = price }, amount);
                if (acc.D("current_balance") - acc.D("frozen_balance") < freeze)
                    throw new T2Exception(1005, "可用资金不足");
                acc["frozen_balance"] = acc.D("frozen_balance") + freeze;
            }
            else
            {
                Row h = Hold(acc.S("fund_account"), g.S("prod_code"), false);
                if (h == null || h.D("current_amount") - h.D("frozen_amount") < amount)
                    throw new T2Exception(1006, "可用持仓不足");
                h["frozen_amount"] = h.D("frozen_amount") + amount;
            }
            var o = new Row(req);
            o["entrust_no"] = (++lastNo).ToString();
            o["fund_account"] = acc.S("fund_account");
            o["prod_code"] = g.S("prod_code");
            o["entrust_price"] = price;
            o["entrust_amount"] = amount;
            o["business_amount"] = 0m;
            o["withdraw_amount"] = 0m;
            o["entrust_status"] = "2";
            o["init_date"] = today;
            o["entrust_time"] = DateTime.Now.ToString("HHmmss");
            tables["order"].Add(o);

            var book = tables["order"].Where(r => r.S("fund_account") != o.S("fund_account") && r.S("prod_code") == g.S("prod_code") && r.S("entrust_bs") != bs
                    && Open(r) && (opp == "" || r.S("entrust_no") == opp))
                .OrderBy(r => bs == "1" ? r.D("entrust_price") : -r.D("entrust_price")).ThenBy(r => r.D("entrust_no")).ToList();
            foreach (Row r in book)
            {
                decimal p = r.D("entrust_price");
                if (Rest(o) <= 0 || (bs == "1" ? p > price : p < price))
                    break;
                Fill(bs == "1" ? o : r, bs == "1" ? r : o, Math.Min(Rest(o), Rest(r)), p);
            }
            return o;
        }

        private void Fill(Row buy, Row sell, decimal qty, decimal price)
        {
            string code = buy.S("prod_code");
            Row buyer = Account(buy.S("fund_account")), seller = Account(sell.S("fund_account"));
            buyer["frozen_balance"] = buyer.D("frozen_balance") - BuyFreeze(buy, qty);
            buyer["current_balance"] = buyer.D("current_balance") - qty * price;
            seller["current_balance"] = seller.D("current_balance") + qty * price;
            Row bh = Hold(buyer.S("fund_account"), code, true), sh = Hold(seller.S("fund_account"), code, false);
            bh["cost_price"] = Math.Round((bh.D("current_amount") * bh.D("cost_price") + qty * price) / (bh.D("current_amount") + qty), 4);
            bh["current_amount"] = bh.D("current_amount") + qty;
            sh["frozen_amount"] = sh.D("frozen_amount") - qty;
            sh["current_amount"] = sh.D("current_amount") - qty;
            Goods(code)["price"] = price;
            foreach (Row o in new[] { buy, sell })
            {
                o["business_amount"] = o.D("business_amount") + qty;
                o["entrust_status"] = Rest(o) > 0 ? "7" : "8";
                tables["deal"].Add(new Row
                {
                    ["business_no"] = (++lastNo).ToString(),
                    ["entrust_no"] = o.S("entrust_no"),
                    ["fund_account"] = o.S("fund_account"),
                    ["opp_fund_account"] = (o == buy ? sell : buy).S("fund_account"),
                    ["buyer_id"] = buy.S("fund_account"),
                    ["seller_id"] = sell.S("fund_account"),
                    ["prod_code"] = code,
                    ["entrust_bs"] = o.S("entrust_bs"),
                    ["entrust_prop"] = o.S("entrust_prop"),
                    ["entrust_time"] = o.S("entrust_time"),
                    ["entrust_price"] = o.D("entrust_price"),
                    ["entrust_amount"] = o.D("entrust_amount"),
                    ["entrust_status"] = o.S("entrust_status"),
                    ["business_price"] = price,
                    ["business_amount"] = qty,
                    ["business_balance"] = qty * price,
                    ["init_date"] = today,
                    ["business_time"] = DateTime.Now.ToString("HHmmss"),
                });
            }
            Filled(buy, sell, qty, price);  // fees, fund movements, tape: T2Server.Rules.cs
        }

        private Row Cancel(Row req)
        {
            Row acc = Account(req.S("fund_account"));
            Row o = tables["order"].FirstOrDefault(r => r.S("entrust_no") == req.S("entrust_no") && r.S("fund_account") == acc.S("fund_account"));
            if (o == null)
                throw new T2Exception(1007, "委托[" + req.S("entrust_no") + "]不存在");
            if (!Open(o))
                throw new T2Exception(1008, "委托[" + o.S("entrust_no") + "]已成交或已撤单，不能撤单");
            decimal rest = Rest(o);
            if (o.S("entrust_bs") == "1")
            {
                acc["frozen_balance"] = acc.D("frozen_balance") - BuyFreeze(o, rest);
                Movement(acc, o.S("prod_code"), "撤单解冻", 0, -BuyFreeze(o, rest), acc.D("current_balance"));
            }
            else
            {
                Row h = Hold(acc.S("fund_account"), o.S("prod_code"), false);
                h["frozen_amount"] = h.D("frozen_amount") - rest;
            }
            o["withdraw_amount"] = rest;
            o["entrust_status"] = o.D("business_amount") > 0 ? "5" : "6";
            return o;
        }

        private static bool Open(Row o)
        {
            return o.S("entrust_status") == "2" || o.S("entrust_status") == "7";
        }

        private static decimal Rest(Row o)
        {
            return o.D("entrust_amount") - o.D("business_amount") - o.D("withdraw_amount");
        }

        #endregion

        #region 可委托量/申请

        private Row Max(Row req)
        {
            Row acc = Account(req.S("fund_account"));
            Row g = Goods(req.S("prod_code"));
            decimal price = req.D("entrust_price") > 0 ? req.D("entrust_price") : g.D("price");
            decimal unit = Math.Max(1, g.D("exchange_unit")), amount = req.D("entrust_amount");
            decimal enableBalance = acc.D("current_balance") - acc.D("frozen_balance");
            decimal buy = price > 0 ? Math.Floor(enableBalance / (price * (1 + g.D("fee_rate"))) / unit) * unit : 0;
            Row h = Hold(acc.S("fund_account"), g.S("prod_code"), false);
            decimal sell = h == null ? 0 : h.D("current_amount") - h.D("frozen_amount");
            var r = new Row(g);
            r["fund_account"] = acc.S("fund_account");
            r["enable_balance"] = enableBalance;
            r["enable_buy"] = r["enable_buy_h"] = buy;
            r["enable_sell"] = r["enable_sell_h"] = sell;
            r["min_limit_amount_h"] = g.D("min_limit_amount");
            r["swap_fee"] = price * amount * g.D("fee_rate");
            r["delivery_fee"] = amount * g.D("delivery_fee");
            return r;
        }

        private Row Apply(Row req, string kind, bool freeze)
        {
            Row acc = Account(req.S("fund_account"));
            var rec = new Row(req);
            decimal amount = req.D("amount");
            if (req.ContainsKey("prod_code"))
            {
                rec["prod_name"] = Goods(req.S("prod_code")).S("prod_name");
                if (amount <= 0)
                    throw new T2Exception(1003, "数量必须大于0");
            }
            if (freeze)
            {
                Row h = Hold(acc.S("fund_account"), req.S("prod_code"), false);
                if (h == null || h.D("current_amount") - h.D("frozen_amount") < amount)
                    throw new T2Exception(1006, "可用持仓不足");
                h["frozen_amount"] = h.D("frozen_amount") + amount;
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
            Row rec = Filter(tables["record"], req).FirstOrDefault(r => r.S("kind") == kind && r.S("status") == "0");
            if (rec == null)
                throw new T2Exception(1010, "申请记录不存在或已撤销");
            if (rec.D("frozen_amount") > 0)
            {
                Row h = Hold(rec.S("fund_account"), rec.S("prod_code"), false);
                h["frozen_amount"] = h.D("frozen_amount") - rec.D("frozen_amount");
            }
            rec["status"] = "1";
            return rec;
        }

        #endregion

        #region 查询

        private IEnumerable<Row> Select(string table, Row req, XElement f)
        {
            IEnumerable<Row> rows = Filter(tables[table], req, ((string)f.Attribute("ignore") ?? "").Split(' '));
            if ((string)f.Attribute("book") == "1")
                rows = rows.Where(Open);
            if (table == "hold")
                rows = rows.Where(r => r.D("current_amount") > 0 || r.D("frozen_amount") > 0);
            if (table == "record")
                rows = rows.Where(r => r.S("kind") == (string)f.Attribute("kind"));
            if ((string)f.Attribute("today") == "1")
                rows = rows.Where(r => r.S("init_date") == today);
            string begin = Date(req.S("begin_date"), "01"), end = Date(req.S("end_date"), "31");
            if (begin != "")
                rows = rows.Where(r => string.CompareOrdinal(r.S("init_date"), begin) >= 0);
            if (end != "")
                rows = rows.Where(r => string.CompareOrdinal(r.S("init_date"), end) <= 0);
            rows = rows.Select(r => Enrich(table, r)).ToList().Skip((int)req.D("position_str"));
            return req.D("request_num") > 0 ? rows.Take((int)req.D("request_num")) : rows;
        }

        private IEnumerable<Row> Filter(IEnumerable<Row> rows, Row req, params string[] ignore)
        {
            foreach (var p in req.Where(p => p.Key != "position_str" && p.Key != "request_num" && !ignore.Contains(p.Key)
                && !numeric.Contains(p.Key) && p.Value is string && (string)p.Value != ""))
                rows = rows.Where(r => !r.ContainsKey(p.Key) || r.S(p.Key) == req.S(p.Key));
            return rows;
        }

        /// <summary>加上商品名称、现价、可用、市值等算出的字段</summary>
        private Row Enrich(string table, Row row)
        {
            var r = new Row(row);
            Row g = tables["goods"].FirstOrDefault(x => x.S("prod_code") == row.S("prod_code"));
            if (g != null && table != "goods")
            {
                r["prod_name"] = g.S("prod_name");
                r["market_id"] = g.S("market_id");
                r["last_price"] = g.D("price");
            }
            if (table == "hold")
            {
                r["enable_amount"] = r.D("current_amount") - r.D("frozen_amount");
                r["market_value"] = r.D("current_amount") * r.D("last_price");
                r["float_value"] = (r.D("last_price") - r.D("cost_price")) * r.D("current_amount");
                r["float_rate"] = r.D("cost_price") == 0 ? 0 : Math.Round((r.D("last_price") / r.D("cost_price") - 1) * 100, 2);
            }
            else if (table == "account")
            {
                decimal mv = tables["hold"].Where(h => h.S("fund_account") == row.S("fund_account"))
                    .Sum(h => h.D("current_amount") * Goods(h.S("prod_code")).D("price"));
                r["enable_balance"] = r.D("current_balance") - r.D("frozen_balance");
                r["market_value"] = mv;
                r["total_asset"] = r.D("current_balance") + mv;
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
                        r[kv[0]] = fen ? (object)(r.D(field) * 100) : r[field];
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
            Row r = tables["account"].FirstOrDefault(a => a.S("fund_account") == fundAccount);
            if (r == null)
                throw new T2Exception(1001, "资金账号[" + fundAccount + "]不存在");
            return r;
        }

        private Row Goods(string code)
        {
            Row r = tables["goods"].FirstOrDefault(g => g.S("prod_code") == code);
            if (r == null)
                throw new T2Exception(1002, "商品代码[" + code + "]不存在");
            return r;
        }

        private Row Hold(string fundAccount, string code, bool create)
        {
            Row h = tables["hold"].FirstOrDefault(x => x.S("fund_account") == fundAccount && x.S("prod_code") == code);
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
    }
}
