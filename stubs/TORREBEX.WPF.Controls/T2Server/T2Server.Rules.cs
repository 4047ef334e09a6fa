// The T2 trading server stand-in's order rules, fees and fund movements (see T2Server.cs), and
// what it tells the market-data stand-in (Alnonex.H5.SDK QuoteServer), which quotes this one market:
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
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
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
                    MarketId = m.S("market_id"), Code = m.S("market_code"), Name = m.S("market_name"),
                    HqTypeCode = m.S("hq_type_code"), HqTypeName = m.S("hq_type_name")
                }).ToList();
            }
        }

        public List<MarketGoodsInfo> MarketGoods()
        {
            lock (this)
            {
                return tables["goods"].Select(g => new MarketGoodsInfo
                {
                    Code = g.S("prod_code"), Name = g.S("prod_name"), MarketId = g.S("market_id"), Pinyin = g.S("pinyin"), Price = g.D("price"),
                    PriceStep = g.D("price_step"), UpPrice = g.D("up_price"), DownPrice = g.D("down_price"), ExchangeUnit = g.D("exchange_unit")
                }).ToList();
            }
        }

        /// <summary>The open orders of a goods on one side (1 buy, 2 sell) by price, best first: price and amount left.</summary>
        public List<KeyValuePair<decimal, decimal>> Depth(string code, string bs, int levels)
        {
            lock (this)
            {
                var side = tables["order"].Where(o => o.S("prod_code") == code && o.S("entrust_bs") == bs && Open(o))
                    .GroupBy(o => o.D("entrust_price")).Select(p => new KeyValuePair<decimal, decimal>(p.Key, p.Sum(Rest)));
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
            string code = g.S("prod_code");
            if (g.S("market_id") != acc.S("market_id"))
                throw new T2Exception(1016, "商品[" + code + "]不在资金账号[" + acc.S("fund_account") + "]的市场交易");
            if (g.D("up_price") > 0 && price > g.D("up_price") || price < g.D("down_price"))
                throw new T2Exception(1017, "委托价格[" + Text(price) + "]超出涨跌停价[" + Text(g.D("down_price")) + "-" + Text(g.D("up_price")) + "]");
            if (g.D("price_step") > 0 && price % g.D("price_step") != 0)
                throw new T2Exception(1018, "委托价格[" + Text(price) + "]不是最小变动价位[" + Text(g.D("price_step")) + "]的整数倍");
            if (amount < g.D("min_limit_amount"))
                throw new T2Exception(1019, "委托数量[" + Text(amount) + "]小于最小委托数量[" + Text(g.D("min_limit_amount")) + "]");
            if (g.D("exchange_unit") > 0 && amount % g.D("exchange_unit") != 0)
                throw new T2Exception(1020, "委托数量[" + Text(amount) + "]不是交易单位[" + Text(g.D("exchange_unit")) + "]的整数倍");
        }

        /// <summary>What a buy order freezes for the amount: its value at the order price and the fee on it.</summary>
        private decimal BuyFreeze(Row order, decimal amount)
        {
            return amount * order.D("entrust_price") * (1 + Goods(order.S("prod_code")).D("fee_rate"));
        }

        /// <summary>After a fill has moved money and goods: fees, fund movements and the tape.</summary>
        private void Filled(Row buy, Row sell, decimal qty, decimal price)
        {
            string code = buy.S("prod_code");
            decimal value = qty * price, fee = Math.Round(value * Goods(code).D("fee_rate"), 2);
            foreach (Row o in new[] { buy, sell })
            {
                Row acc = Account(o.S("fund_account"));
                bool isBuy = o == buy;
                decimal balance = acc.D("current_balance");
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
                Direction = buy.D("entrust_no") > sell.D("entrust_no") ? 0 : 1
            });
        }

        private void Movement(Row acc, string code, string name, decimal balanceChange, decimal frozenChange, decimal post)
        {
            tables["record"].Add(new Row
            {
                ["kind"] = "funds_detail",
                ["serial_no"] = (++lastNo).ToString(),
                ["fund_account"] = acc.S("fund_account"),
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
    }
}
