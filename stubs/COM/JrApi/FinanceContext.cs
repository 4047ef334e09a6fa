// Stand-ins for the financing-centre client framework that the spot financing page
// (003 FinanceViewModel) reads beside its web service (see T2Services.cs): the session context
// (COM.Business.AppContext), the error queue shown to the user (Helper.AskQueue), product cache
// (DataBase.CacheData: an entry per goods code, made with no lock limits on first use),
// member type, log, message box, page-module settings and the quick-button dock event. Each is
// the plainest working form of what that page calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TORREBEX.WPF.Core;

namespace COM.Business
{
    /// <summary>会话上下文</summary>
    public class AppContext
    {
        public static AppContext Context { get; } = new AppContext();

        /// <summary>备注: 前 5 位为前缀, 其后为会话令牌</summary>
        public string memo { get; set; } = "jrapi";

        public string accIp { get; set; } = "127.0.0.1";

        /// <summary>提前交割锁定金额</summary>
        public decimal erelockamount { get; set; }

        public bool OpenZCBTMS { get; set; }

        public string ZCBTMSMaxQty { get; set; } = "0";

        public DateTime LasttipTime { get; set; }

        public DateTime ShowStopTradeTime { get; set; }

        public bool IsShowTip { get; set; }

        public bool IsFollow { get; set; }

        public bool IsUseRisk { get; set; }

        /// <summary>资金类型: "0" 时行情价格按乘数换算</summary>
        public string FundType { get; set; } = "1";

        public bool Expire { get; set; }
    }
}

namespace DataBase
{
    public class TradeStockData
    {
        public string erelockmultiple { get; set; } = "0";
        public string guaranteeRate { get; set; } = "0";
        public string erMultiplier { get; set; } = "1";
        public string ereMax { get; set; } = "0";
    }

    public static class CacheData
    {
        public static TradeStockDataCache TradeStockDataDic { get; } = new TradeStockDataCache();
    }

    /// <summary>按商品代码的缓存, 取不到时新建</summary>
    public class TradeStockDataCache
    {
        private readonly Dictionary<string, TradeStockData> items = new Dictionary<string, TradeStockData>();

        public TradeStockData this[string code]
        {
            get
            {
                lock (items)
                {
                    if (!items.TryGetValue(code ?? "", out TradeStockData d))
                        items[code ?? ""] = d = new TradeStockData();
                    return d;
                }
            }
        }
    }
}

namespace Helper
{
    public enum PublicErrorCode
    {
        request_analogue_price_false,
        unbelievable_buy_amount,
        unbelievable_buy_price,
        unbelievable_buy_price2
    }

    public enum BuyOrSell
    {
        Buy = 1,
        Sell = 2,
        PurBack = 3,
        CancelPurBack = 4
    }

    public enum ChineseMask
    {
        None,
        ScaleDown,
        JioqouBanner
    }

    public enum enum_Bstype
    {
        Long = 1
    }

    public static class EnumExtensions
    {
        public static double ToDouble(this Enum value)
        {
            return Convert.ToDouble(value);
        }

        public static double ToDouble(this decimal value)
        {
            return (double)value;
        }
    }

    /// <summary>会员类型</summary>
    public static class HuiYuanHelper
    {
        public static string HuiYuanType { get; set; } = "256";
    }

    /// <summary>每个用户的错误队列 (界面提示)</summary>
    public static class AskQueue
    {
        private static readonly Dictionary<string, string> errors = new Dictionary<string, string>();

        public static void SetError(PublicErrorCode code, string user, string branch, string msg)
        {
            lock (errors)
                errors[code + "|" + user + "|" + branch] = msg;
            UcfContext.LogInfo(msg);
        }

        public static void RemoveError(PublicErrorCode code, string user, string branch)
        {
            lock (errors)
                errors.Remove(code + "|" + user + "|" + branch);
        }

        public static bool hasError(PublicErrorCode code, string user, string branch)
        {
            lock (errors)
                return errors.ContainsKey(code + "|" + user + "|" + branch);
        }
    }
}

namespace COM.Utility
{
    public static class Log
    {
        public static void Error(string msg)
        {
            UcfContext.LogError(msg);
        }
    }

    /// <summary>带 List 查找的可通知集合</summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items)
            : base(items)
        {
        }

        public int FindIndex(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
                if (match(this[i]))
                    return i;
            return -1;
        }
    }
}

namespace COM.Control
{
    public enum MessageResult
    {
        OK,
        Cancel
    }

    public static class MsgBox
    {
        public static MessageResult ShowMessage(string msg)
        {
            System.Windows.MessageBox.Show(msg);
            return MessageResult.OK;
        }
    }
}

namespace TORREBEX.Framework
{
    public enum VisibileType
    {
        Visible,
        Hidden
    }

    /// <summary>快捷按钮停靠 (停靠栏显示或隐藏)</summary>
    public class QuickDoBtnDockEvent : UcfEvent<VisibileType>
    {
    }

    /// <summary>事件聚合: 按事件类型取事件</summary>
    public class EventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        public T GetEvent<T>() where T : new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(T), out object e))
                    events[typeof(T)] = e = new T();
                return (T)e;
            }
        }
    }

    public class UcfEvent<T>
    {
        /// <summary>发布事件 (本宿主没有收听者)</summary>
        public void Publish(T value)
        {
        }
    }

    /// <summary>行情模块设置</summary>
    public class StockModuleSet
    {
    }
}
