// Stand-in for the H5 market-data server, in process behind ISession (no network). It listens on
// this machine's loopback address (any port) and quotes what the trading server stand-in
// (TORREBEX.Communication.T2Server) trades: its seeded markets, one quote type a market, and as
// instruments its goods (market_id = the market number), with their limit prices and pinyin
// initials. Each instrument's past is made at start (one trade a minute in the sessions 09:30-11:30
// and 13:00-15:00 of the weekdays of the last four weeks, a walk of -2..2 price steps that ends at
// the goods' price); today's trades are the trading server's fills (direction 0 buy, 1 sell), and
// the levels are its open orders by price, best first, only those that exist and at most five a
// side (a side with no open order sends one level of price 0 and amount 0). Every PushInterval ms
// subscribers get snapshots (3001, after 4001) and the new trades (3003, after 4002). Everything
// else is computed from that series on request:
//   1001 login (any non-empty user; pushes 1004 after it), 1004 server info, 2001 file (from the
//   h5files folder beside the program), 2002 market info with price scale (tag 20024), 2003 code
//   list, 3001 snapshots, 3002 keyboard wizard (code or pinyin prefix), 5001 sort (field = a
//   snapshot tag number as text; 102: 0 ascending, 1 descending), 6001 trend, 6002/6003 K-lines,
//   6004/6005 trades, 6007 five-day trend.
// Prices are integers times the price scale, the change rate (20038) whole percent (the client
// reads it unscaled); periods (20044) 1 tick, 2/3/4/5/6 = 1/5/15/30/60
// minutes, 7 day, 8 week, 9 month, 10 year; direction (20046) 1 from the first, 2 from the latest; date 0 =
// latest day. An unknown function, market or instrument code answers with the SDK's error number
// and text in head items 19 and 20.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Alnonex.Framework.H5Common;
using TORREBEX.Communication;

namespace Alnonex.H5.SDK
{
    public partial class QuoteServer
    {
        /// <summary>Milliseconds between two pushes (each takes the trading server's new fills first).</summary>
        public static int PushInterval { get; set; } = 3000;

        internal const int Scale = 1000;
        private const int AnswerPacket = 1, PushPacket = 4;
        private static readonly int[][] Sections = { new[] { 570, 690 }, new[] { 780, 900 } };
        // market code, market number, name, quote type code, quote type name (the trading server's markets)
        private static readonly string[][] MarketSeed = T2Server.Instance.Markets()
            .Select(m => new[] { m.Code, m.MarketId, m.Name, m.HqTypeCode, m.HqTypeName }).ToArray();

        private static readonly Lazy<QuoteServer> instance = new Lazy<QuoteServer>(() => new QuoteServer());
        private readonly List<Instrument> instruments = new List<Instrument>();
        private readonly Dictionary<SdkSession, Subscriptions> links = new Dictionary<SdkSession, Subscriptions>();
        private readonly Timer timer;

        private QuoteServer()
        {
            DateTime now = DateTime.Now;
            foreach (var g in T2Server.Instance.MarketGoods())
            {
                var market = MarketSeed.First(m => m[1] == g.MarketId);
                var inst = new Instrument
                {
                    Code = g.Code, Name = g.Name, Pinyin = g.Pinyin, Mic = market[0], Type = market[3],
                    Rnd = new Random(g.Code.Aggregate(0, (h, c) => h * 31 + c)), Step = Px(g.PriceStep), UpPx = Px(g.UpPrice), DownPx = Px(g.DownPrice),
                    Unit = Math.Max(1, (long)g.ExchangeUnit)
                };
                var slots = new List<int[]>();
                for (DateTime day = now.Date.AddDays(-28); day < now.Date; day = day.AddDays(1))
                {
                    if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                    {
                        continue;
                    }
                    foreach (var sec in Sections)
                    {
                        for (int m = sec[0]; m < sec[1]; m++)
                        {
                            slots.Add(new[] { Date(day), (m / 60) * 10000 + (m % 60) * 100 });
                        }
                    }
                }
                int price = Px(g.Price);
                var past = new Trade[slots.Count];
                for (int i = slots.Count - 1; i >= 0; i--)
                {
                    past[i] = inst.Walk(slots[i][0], slots[i][1], price);
                    price = Math.Max(inst.DownPx, Math.Min(inst.UpPx, price + inst.Rnd.Next(-2, 3) * inst.Step));
                }
                inst.Trades.AddRange(past);
                instruments.Add(inst);
            }
            timer = new Timer(OnTimer, null, PushInterval, Timeout.Infinite);
        }

        /// <summary>The markets held, with their market numbers.</summary>
        internal static Dictionary<string, int> Markets { get { return MarketSeed.ToDictionary(m => m[0], m => int.Parse(m[1])); } }

        internal static QuoteServer Listening(string ip, ushort port)
        {
            IPAddress address;
            // Only "localhost" or a loopback address gives the one in-process instance, whatever
            // the port. Any other address gives null, so a session aimed at a remote host finds no
            // server here, where the real SDK would try to reach it over the network.
            return ip == "localhost" || IPAddress.TryParse(ip, out address) && IPAddress.IsLoopback(address) ? instance.Value : null;
        }

        internal int Ping()
        {
            var watch = Stopwatch.StartNew();
            // The ping time here is only how long it takes to build one local server-info answer.
            // It includes no network round trip, as a ping to a real remote server would, so it is
            // normally near zero.
            Answer(null, new HsCommMessage(3, 1004, 0));
            return (int)watch.ElapsedMilliseconds;
        }

        internal void Attach(SdkSession session)
        {
            lock (this)
            {
                links[session] = new Subscriptions();
            }
        }

        internal void Detach(SdkSession session)
        {
            lock (this)
            {
                links.Remove(session);
            }
        }

        /// <summary>The answer to a request, or null when the function has none (subscriptions).</summary>
        internal HsCommMessage Answer(SdkSession session, HsCommMessage request)
        {
            var answer = new HsCommMessage(3, (int)request.FunctionID, AnswerPacket);
            HsRecord q = request.Body, a = answer.Body;
            lock (this)
            {
                try
                {
                    instruments.ForEach(Sync);
                    switch (request.FunctionID)
                    {
                        case 1001: Login(session, q); break;
                        case 1004: ServerInfo(a); break;
                        case 2001: File(q, a); break;
                        case 2002: MarketInfo(q, a); break;
                        case 2003: CodeList(q, a); break;
                        case 3001:
                            foreach (var inst in Named(q.GetGroup(20030)))
                            {
                                Snapshot(a.SetGroup(20030).AddRecord(), inst);
                            }
                            break;
                        case 3002: Wizard(q, a); break;
                        case 4001:
                        case 4002: Subscribe(session, request); return null;
                        case 5001: Sort(q, a); break;
                        case 6001: Trend(q, a); break;
                        case 6002:
                        case 6003: Kline(q, a); break;
                        case 6004:
                        case 6005: Trades(q, a); break;
                        case 6007: FiveDayTrend(q, a); break;
                        default: throw new Refused(H5SDK.ErrorCode.FunctionNotSupported, "不支持的功能号:" + request.FunctionID);
                    }
                }
                catch (Refused r)
                {
                    answer = new HsCommMessage(3, (int)request.FunctionID, AnswerPacket);
                    answer.Head.Item(19).SetInt32((uint)r.Code);
                    answer.Head.Item(20).SetString(r.Message);
                }
            }
            return answer;
        }

        private void Login(SdkSession session, HsRecord q)
        {
            if (string.IsNullOrEmpty(q.GetItem(20001).GetString()))
            {
                throw new Refused(H5SDK.ErrorCode.LoginFailed, "用户名或密码错误");
            }
            var info = new HsCommMessage(3, 1004, PushPacket);
            ServerInfo(info.Body);
            session.Push(info);
        }

        private void ServerInfo(HsRecord a)
        {
            DateTime now = DateTime.Now;
            a.Item(20007).SetString("H5 stand-in");
            a.Item(20008).SetInt64(long.Parse(now.ToString("yyyyMMddHHmmss")));
            foreach (var market in MarketSeed)
            {
                var r = a.SetGroup(20052).AddRecord();
                r.Item(20018).SetString(market[0]);
                r.Item(20019).SetString(market[2]);
                r.Item(75).SetInt64(Date(now));
                r.Item(20014).SetInt64(Time(now));
                r.Item(20146).SetInt64(Time(now));
            }
        }

        private static void File(HsRecord q, HsRecord a)
        {
            string name = Encoding.GetEncoding("gbk").GetString(q.GetItem(16001).GetRawData());
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "h5files", Path.GetFileName(name));
            a.Item(20011).SetInt64(q.GetItem(20011).GetInt32());
            a.Item(16001).SetRawData(q.GetItem(16001).GetRawData());
            if (!System.IO.File.Exists(path))
            {
                a.Item(20016).SetInt64(1);
                return;
            }
            byte[] data = System.IO.File.ReadAllBytes(path);
            uint length = q.GetItem(20013).GetInt32();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            a.Item(20013).SetInt64(data.Length);
            a.Item(20012).SetInt64(0);
            a.Item(20015).SetInt64(~crc);
            a.Item(96).SetRawData(length == 0 || length >= data.Length ? data : data.Take((int)length).ToArray());
        }

        private void MarketInfo(HsRecord q, HsRecord a)
        {
            int today = Date(DateTime.Now);
            foreach (var market in Asked(q.GetGroup(30065), 20018))
            {
                var m = a.SetGroup(30065).AddRecord();
                m.Item(20018).SetString(market[0]);
                m.Item(20019).SetString(market[2]);
                m.Item(230).SetInt64(today);
                m.Item(75).SetInt64(today);
                m.Item(20020).SetInt64(8);
                m.Item(128).SetString("CST");
                m.Item(20021).SetInt64(0);
                var t = m.SetGroup(20022).AddRecord();
                t.Item(167).SetString(market[3]);
                t.Item(20023).SetString(market[4]);
                t.Item(20154).SetString("CNY");
                t.Item(20024).SetInt64(Scale);
                t.Item(71).SetInt64(2);
                t.Item(75).SetInt64(today);
                foreach (var sec in Sections)
                {
                    var s = t.SetGroup(20025).AddRecord();
                    s.Item(20026).SetInt64(sec[0] / 60 * 100 + sec[0] % 60);
                    s.Item(20027).SetInt64(sec[1] / 60 * 100 + sec[1] % 60);
                    s.Item(74).SetDouble(sec[0]);
                    s.Item(76).SetDouble(sec[1]);
                }
            }
        }

        private void CodeList(HsRecord q, HsRecord a)
        {
            string mic = CheckMic(q.GetItem(167).GetString())[0];
            a.Item(20018).SetString(mic);
            foreach (var inst in instruments.Where(x => x.Mic == mic))
            {
                var r = a.SetGroup(20030).AddRecord();
                r.Item(48).SetString(inst.Code);
                r.Item(167).SetString(inst.Type);
                r.Item(55).SetString(inst.Name);
                r.Item(20100).SetInt64(0);
                r.SetGroup(20122).AddRecord().Item(20119).SetString(inst.Pinyin);
            }
        }

        private void Wizard(HsRecord q, HsRecord a)
        {
            string key = q.GetItem(48).GetString().ToUpperInvariant();
            var mics = Asked(q.GetGroup(20022), 167).Select(m => m[0]).ToList();
            int max = (int)q.GetItem(20062).GetInt32();
            var found = instruments.Where(x => mics.Contains(x.Mic) && (x.Code.StartsWith(key) || x.Pinyin.StartsWith(key)));
            foreach (var inst in max > 0 ? found.Take(max) : found)
            {
                var r = a.SetGroup(20030).AddRecord();
                r.Item(48).SetString(inst.Code);
                r.Item(55).SetString(inst.Name);
                r.Item(167).SetString(inst.HqTypeCode);
                r.Item(20100).SetInt64(0);
            }
        }

        private void Subscribe(SdkSession session, HsCommMessage request)
        {
            Subscriptions subs;
            if (session == null || !links.TryGetValue(session, out subs))
            {
                return;
            }
            var set = request.FunctionID == 4001 ? subs.Spot : subs.Trans;
            var asked = request.Body.GetGroup(20030);
            for (int i = 0; asked != null && i < asked.RecordCount; i++)
            {
                var r = asked.GetRecord(i);
                var inst = instruments.FirstOrDefault(x => x.Code == r.GetItem(48).GetString());
                if (inst == null || H5CommonData.FormatMicString(r.GetItem(167).GetString()) != inst.Mic)
                {
                    continue;
                }
                if (request.Body.GetItem(13).GetInt32() == 2)
                {
                    set.Remove(inst);
                }
                else
                {
                    set.Add(inst);
                    if (set == subs.Spot)
                    {
                        var push = new HsCommMessage(3, 3001, PushPacket);
                        Snapshot(push.Body.SetGroup(20030).AddRecord(), inst);
                        session.Push(push);
                    }
                }
            }
        }

        private void Sort(HsRecord q, HsRecord a)
        {
            var mics = Asked(q.GetGroup(20071), 167).Select(m => m[0]).ToList();
            var list = q.GetGroup(20070) == null ? instruments.Where(x => mics.Contains(x.Mic)).ToList() : Named(q.GetGroup(20070));
            int tag;
            var keyed = list.Select(x => { var r = new HsRecord(); Snapshot(r, x); return new { x, r }; }).ToList();
            var sorted = int.TryParse(q.GetItem(20066).GetString(), out tag)
                ? keyed.OrderBy(k => (long)k.r.GetItem(tag).GetInt64()).ThenBy(k => k.x.Code)
                : keyed.OrderBy(k => k.x.Code);
            var ordered = q.GetItem(102).GetInt8() == 1 ? sorted.Reverse() : sorted;
            int count = (int)q.GetItem(20047).GetInt32();
            foreach (var k in ordered.Skip((int)q.GetItem(50002).GetInt32()).Take(count > 0 ? count : int.MaxValue))
            {
                var r = a.SetGroup(20070).AddRecord();
                r.Item(48).SetString(k.x.Code);
                r.Item(167).SetString(k.x.HqTypeCode);
                r.Item(55).SetString(k.x.Name);
            }
        }

        private void Trend(HsRecord q, HsRecord a)
        {
            var inst = Named(q);
            var dates = inst.Dates();
            uint date = q.GetItem(20041).GetInt32();
            int index = (date == 0 ? dates.Count - 1 : dates.IndexOf((int)date)) - (int)q.GetItem(20042).GetInt32();
            a.Item(72).SetInt64(Instrument.Lot);
            if (index < 0)
            {
                return;
            }
            uint from = q.GetItem(10014).GetInt32();
            foreach (var p in inst.TrendOf(dates[index]).Where(p => p.MinTime >= from))
            {
                var r = a.SetGroup(20043).AddRecord();
                r.Item(230).SetInt64(p.Date);
                r.Item(10014).SetInt64(p.MinTime);
                r.Item(44).SetInt64(p.Close);
                r.Item(49).SetInt64(p.Average);
                r.Item(50).SetInt64(p.Average);
                r.Item(8504).SetInt64(p.Balance);
                r.Item(387).SetInt64(p.Volume);
            }
        }

        private void FiveDayTrend(HsRecord q, HsRecord a)
        {
            var inst = Named(q);
            var dates = inst.Dates();
            foreach (var p in dates.Skip(Math.Max(0, dates.Count - 5)).SelectMany(inst.TrendOf))
            {
                var r = a.SetGroup(20043).AddRecord();
                r.Item(20041).SetInt64(p.Date);
                r.Item(10014).SetInt64(p.MinTime);
                r.Item(44).SetInt64(p.Close);
                r.Item(50).SetInt64(p.Average);
                r.Item(8504).SetInt64(p.Balance);
                r.Item(387).SetInt64(p.Volume);
            }
        }

        private void Kline(HsRecord q, HsRecord a)
        {
            var inst = Named(q);
            var bars = inst.Bars((int)q.GetItem(20044).GetInt32());
            int total = bars.Count;
            if (q.GetItem(20048).GetInt32() != 0 || q.GetItem(20049).GetInt32() != 0)
            {
                bars = bars.Where(b => b.Date >= q.GetItem(20048).GetInt32() && b.Date <= q.GetItem(20049).GetInt32()).ToList();
            }
            bars = Take(bars, q);
            a.Item(48).SetString(inst.Code);
            a.Item(115).SetInt64(bars.Count == total ? 1 : 0);
            foreach (var b in bars)
            {
                var r = a.SetGroup(20050).AddRecord();
                r.Item(20041).SetInt64(b.Date);
                r.Item(10014).SetInt64(b.MinTime);
                r.Item(10018).SetInt64(b.Open);
                r.Item(10204).SetInt64(b.Close);
                r.Item(332).SetInt64(b.High);
                r.Item(333).SetInt64(b.Low);
                r.Item(27).SetInt64(b.Close);
                r.Item(387).SetInt64(b.Volume);
                r.Item(8504).SetInt64(b.Balance);
            }
        }

        private void Trades(HsRecord q, HsRecord a)
        {
            var inst = Named(q);
            var dates = inst.Dates();
            uint date = q.GetItem(20041).GetInt32();
            var day = inst.Trades.Where(t => t.Date == (date == 0 ? dates.Last() : (int)date)).ToList();
            foreach (var t in Take(day, q))
            {
                AddTrade(a.SetGroup(106), t);
            }
        }

        /// <summary>The count asked (20047, 0 = all) from the first (20046 = 1) or the latest.</summary>
        private static List<T> Take<T>(List<T> items, HsRecord q)
        {
            int count = (int)q.GetItem(20047).GetInt32();
            if (count <= 0 || count >= items.Count)
            {
                return items;
            }
            return q.GetItem(20046).GetInt32() == 1 ? items.Take(count).ToList() : items.Skip(items.Count - count).ToList();
        }

        private void Snapshot(HsRecord r, Instrument inst)
        {
            DateTime now = DateTime.Now;
            var day = inst.Trades.Where(t => t.Date == Date(now)).ToList();
            int pre = inst.PreClose(Date(now)), last = day.Count > 0 ? day.Last().Price : pre;
            long vol = day.Sum(t => t.Volume), turnover = day.Sum(t => t.Price * t.Volume);
            r.Item(72).SetInt64(inst.Unit);
            r.Item(48).SetString(inst.Code);
            r.Item(55).SetRawData(Encoding.UTF8.GetBytes(inst.Name));
            r.Item(167).SetString(inst.HqTypeCode);
            r.Item(10204).SetInt64(last);
            r.Item(10018).SetInt64(day.Count > 0 ? day[0].Price : last);
            r.Item(332).SetInt64(day.Count > 0 ? day.Max(t => t.Price) : last);
            r.Item(333).SetInt64(day.Count > 0 ? day.Min(t => t.Price) : last);
            r.Item(30).SetInt64(day.Count > 0 ? day.Last().Volume : 0);
            r.Item(31).SetInt64(last);
            r.Item(140).SetInt64(pre);
            r.Item(20037).SetInt64(last - pre);
            r.Item(20038).SetInt64(pre > 0 ? (last - pre) * 100L / pre : 0);
            r.Item(20028).SetInt64(inst.UpPx);
            r.Item(20029).SetInt64(inst.DownPx);
            r.Item(50).SetInt64(vol > 0 ? turnover / vol : last);
            r.Item(20033).SetInt64(day.Where(t => t.Direction == 1).Sum(t => t.Volume));
            r.Item(20034).SetInt64(day.Where(t => t.Direction == 0).Sum(t => t.Volume));
            r.Item(387).SetInt64(vol);
            r.Item(20150).SetInt64(turnover);
            r.Item(10178).SetInt64(day.Count > 0 ? day.Last().Date * 1000000L + day.Last().Time : Date(now) * 1000000L + Time(now));
            r.Item(20059).SetInt64(day.Select(t => t.Time / 100).Distinct().Count());
            r.Item(10135).SetString("交易");
            var book = new[] { T2Server.Instance.Depth(inst.Code, "1", 5), T2Server.Instance.Depth(inst.Code, "2", 5) };
            foreach (var side in new[] { 10068, 10069 })
            {
                var orders = book[side == 10068 ? 0 : 1];
                for (int level = 1; level <= Math.Max(1, orders.Count); level++)
                {
                    var d = r.SetGroup(side).AddRecord();
                    int px = level <= orders.Count ? Px(orders[level - 1].Key) : 0;
                    long amount = level <= orders.Count ? (long)orders[level - 1].Value : 0;
                    d.Item(44).SetInt64(px);
                    d.Item(20067).SetInt64(px);
                    d.Item(39).SetInt64(amount);
                    r.Item(side == 10068 ? 10043 : 10044).SetInt64((long)r.GetItem(side == 10068 ? 10043 : 10044).GetInt64() + amount);
                }
            }
        }

        private static void AddTrade(HsGroup group, Trade t)
        {
            var r = group.AddRecord();
            r.Item(20014).SetInt64(t.Time);
            r.Item(44).SetInt64(t.Price);
            r.Item(387).SetInt64(t.Volume);
            r.Item(8503).SetInt64(1);
            r.Item(109).SetInt64(t.Direction);
            r.Item(20135).SetInt64(0);
        }

        /// <summary>The trading server's new fills of every instrument, then the pushes to its subscribers.</summary>
        private void OnTimer(object state)
        {
            lock (this)
            {
                instruments.ForEach(Sync);
                foreach (var link in links)
                {
                    if (link.Value.Spot.Count > 0)
                    {
                        var push = new HsCommMessage(3, 3001, PushPacket);
                        foreach (var inst in link.Value.Spot)
                        {
                            Snapshot(push.Body.SetGroup(20030).AddRecord(), inst);
                        }
                        link.Key.Push(push);
                    }
                    foreach (var inst in link.Value.Trans.Where(x => x.Pushed < x.Trades.Count))
                    {
                        var push = new HsCommMessage(3, 3003, PushPacket);
                        var r = push.Body.SetGroup(20030).AddRecord();
                        r.Item(48).SetString(inst.Code);
                        r.Item(55).SetRawData(Encoding.UTF8.GetBytes(inst.Name));
                        r.Item(167).SetString(inst.HqTypeCode);
                        foreach (var t in inst.Trades.Skip(inst.Pushed))
                        {
                            AddTrade(r.SetGroup(20134), t);
                        }
                        link.Key.Push(push);
                    }
                }
                instruments.ForEach(x => x.Pushed = x.Trades.Count);
            }
            timer.Change(PushInterval, Timeout.Infinite);
        }

        private static string[] CheckMic(string mic)
        {
            var market = MarketSeed.FirstOrDefault(m => m[0] == H5CommonData.FormatMicString(mic));
            if (market == null)
            {
                throw new Refused(H5SDK.ErrorCode.ProductNotFound, "市场不存在:" + mic);
            }
            return market;
        }

        /// <summary>The markets named in a group (every market when there is none).</summary>
        private static List<string[]> Asked(IGroup group, int tag)
        {
            var list = new List<string[]>();
            for (int i = 0; group != null && i < group.RecordCount; i++)
            {
                list.Add(CheckMic(group.GetRecord(i).GetItem(tag).GetString()));
            }
            return group == null ? MarketSeed.ToList() : list;
        }

        private List<Instrument> Named(IGroup group)
        {
            var list = new List<Instrument>();
            for (int i = 0; group != null && i < group.RecordCount; i++)
            {
                list.Add(Named(group.GetRecord(i)));
            }
            return list;
        }

        private Instrument Named(IRecord r)
        {
            string code = r.GetItem(48).GetString();
            var inst = instruments.FirstOrDefault(x => x.Code == code);
            if (inst == null || H5CommonData.FormatMicString(r.GetItem(167).GetString()) != inst.Mic)
            {
                throw new Refused(H5SDK.ErrorCode.ProductNotFound, "代码不存在:" + code);
            }
            return inst;
        }

        /// <summary>Today's new fills of the trading server, as trades.</summary>
        private static void Sync(Instrument inst)
        {
            foreach (var f in T2Server.Instance.Tape(inst.Code, inst.Taken))
            {
                inst.Trades.Add(new Trade { Date = f.Date, Time = f.Time, Price = Px(f.Price), Volume = (long)f.Amount, Direction = f.Direction });
                inst.Taken++;
            }
        }

        private static int Px(decimal price) { return (int)Math.Round(price * Scale); }

        private static int Date(DateTime t) { return t.Year * 10000 + t.Month * 100 + t.Day; }
        private static int Time(DateTime t) { return t.Hour * 10000 + t.Minute * 100 + t.Second; }

        private sealed class Refused : Exception
        {
            public Refused(H5SDK.ErrorCode code, string text) : base(text) { Code = code; }
            public H5SDK.ErrorCode Code { get; private set; }
        }

        private sealed class Subscriptions
        {
            public readonly HashSet<Instrument> Spot = new HashSet<Instrument>();
            public readonly HashSet<Instrument> Trans = new HashSet<Instrument>();
        }

        private struct Trade
        {
            public int Date, Time, Price, Direction;
            public long Volume;
        }

        private sealed class Bar
        {
            public int Date, MinTime, Open, High, Low, Close, Average;
            public long Volume, Turnover;
            public long Balance { get { return Turnover / Scale; } }
        }

        private sealed class Instrument
        {
            public const int Lot = 100;
            public string Code, Name, Pinyin, Mic, Type;
            public Random Rnd;
            public int Step, UpPx, DownPx, Taken, Pushed;
            public long Unit;
            public readonly List<Trade> Trades = new List<Trade>();

            public string HqTypeCode { get { return Mic + "." + Type; } }

            /// <summary>A past trade at the price, of a random volume and direction (0 buy, 1 sell).</summary>
            public Trade Walk(int date, int time, int price)
            {
                return new Trade { Date = date, Time = time, Price = price, Volume = Lot * Rnd.Next(1, 10), Direction = Rnd.Next(0, 2) };
            }

            public int PreClose(int date)
            {
                var before = Trades.LastOrDefault(t => t.Date < date);
                return before.Volume > 0 ? before.Price : Trades.Count > 0 ? Trades[0].Price : 0;
            }

            public List<int> Dates()
            {
                return Trades.Select(t => t.Date).Distinct().ToList();
            }

            /// <summary>Minute points of a day with running volume, balance and average price.</summary>
            public IEnumerable<Bar> TrendOf(int date)
            {
                long volume = 0, turnover = 0;
                foreach (var bar in Group(Trades.Where(t => t.Date == date), t => t.Time / 100))
                {
                    volume += bar.Volume;
                    turnover += bar.Turnover;
                    yield return new Bar { Date = date, MinTime = bar.MinTime, Close = bar.Close, Volume = volume, Turnover = turnover, Average = (int)(turnover / volume) };
                }
            }

            public List<Bar> Bars(int period)
            {
                int[] minutes = { 0, 0, 1, 5, 15, 30, 60 };
                if (period >= (int)Peroid.minutes1 && period <= (int)Peroid.minutes60)
                {
                    int n = minutes[period];
                    return Group(Trades, t => { int m = (t.Time / 10000 * 60 + t.Time / 100 % 100) / n * n; return m / 60 * 100 + m % 60; });
                }
                switch (period)
                {
                    case (int)Peroid.day: return Group(Trades, t => 0);
                    case (int)Peroid.week: return Group(Trades, t => -Week(t.Date));
                    case (int)Peroid.month: return Group(Trades, t => -(t.Date / 100));
                    case (int)Peroid.YEARLINE: return Group(Trades, t => -(t.Date / 10000));
                    default: return Group(Trades, t => t.Time);
                }
            }

            private static int Week(int date)
            {
                var d = new DateTime(date / 10000, date / 100 % 100, date % 100);
                return Date(d.AddDays(-(((int)d.DayOfWeek + 6) % 7)));
            }

            /// <summary>
            /// Consecutive trades with the same day and key make one bar. A negative key groups
            /// across days (week, month): the bar then carries its last day and minute time 0.
            /// </summary>
            private static List<Bar> Group(IEnumerable<Trade> trades, Func<Trade, int> key)
            {
                var bars = new List<Bar>();
                int lastKey = 0, lastDate = 0;
                foreach (var t in trades)
                {
                    int k = key(t);
                    Bar bar = bars.LastOrDefault();
                    if (bar == null || k != lastKey || k >= 0 && t.Date != lastDate)
                    {
                        bars.Add(bar = new Bar { MinTime = Math.Max(k, 0), Open = t.Price, High = t.Price, Low = t.Price });
                    }
                    bar.Date = t.Date;
                    bar.High = Math.Max(bar.High, t.Price);
                    bar.Low = Math.Min(bar.Low, t.Price);
                    bar.Close = t.Price;
                    bar.Volume += t.Volume;
                    bar.Turnover += t.Price * t.Volume;
                    lastKey = k;
                    lastDate = t.Date;
                }
                return bars;
            }
        }
    }
}
