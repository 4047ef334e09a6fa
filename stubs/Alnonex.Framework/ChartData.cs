// Stand-ins for the chart data framework the intraday chart (013 ChartTimeCtrl) is written
// against (namespaces Tools and Constant): the day's trend and spot subscription of a product by
// code or list index, the quote-stock change event, the trading sections and minute helpers, and
// the chart colours. Data come from the market-data client (QuoteService).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using TORREBEX.WPF.Core;
using Store = DB.Database.Database;

namespace Tools
{
    public enum DataSourceMode
    {
        ModeSpot
    }

    public static partial class DataSource
    {
        /// <summary>The trend of one day (yyyyMMdd) of a product by code; empty for an unknown product.</summary>
        public static List<Trend> GetTrendOneDay(string prodCode, string date)
        {
            Stock stock = Store.AllStockList?.FirstOrDefault(s => s.ProdCode == prodCode);
            if (stock == null)
                return new List<Trend>();
            uint day = date == DateTime.Today.ToString("yyyyMMdd") ? 0 : uint.Parse(date);
            return QuoteService.SyncGetTrend(stock.HqTypeCode, prodCode, day, 0, 0, false) ?? new List<Trend>();
        }

        public static void Subscribe(DataSourceMode mode, int prodCodeIndex, Action<SpotData> callback)
        {
            var secu = Secu(prodCodeIndex);
            if (secu != null)
                QuoteService.AddSpotSubList(new List<SpotSecu> { secu }, callback);
        }

        public static void Unsubscribe(DataSourceMode mode, int prodCodeIndex, Action<SpotData> callback)
        {
            var secu = Secu(prodCodeIndex);
            if (secu != null)
                QuoteService.CancelSpotSubList(new List<SpotSecu> { secu }, callback);
        }

        private static SpotSecu Secu(int index)
        {
            var all = Store.AllStockList;
            return all == null || index < 0 || index >= all.Count ? null : new SpotSecu(all[index].ProdCode, all[index].StockMarket);
        }
    }

    public partial class StockManager
    {
        private static readonly StockManager instance = new StockManager();

        private StockManager()
        {
            global::DB.Database.Database.OnQuoteStockChangeEvent += (s, e) => QuoteStockChanged?.Invoke(s, e);
        }

        public static StockManager Instance()
        {
            return instance;
        }

        /// <summary>Raised when the quote stock changes (Database.QuoteStock).</summary>
        public event EventHandler QuoteStockChanged;
    }

    public static partial class CommFunctions
    {
        public static Stock GetCurSelectQuoteStock()
        {
            return Store.QuoteStock;
        }
    }

    public static partial class Log4
    {
        public static void WriteException(Exception ex)
        {
            UcfContext.LogException(ex, ex.Message);
        }
    }

    /// <summary>A trading section of a day.</summary>
    public partial class TrendSection
    {
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public static partial class BarUtil
    {
        /// <summary>Minutes since midnight of a time ("2024-01-02 10:15:00", "10:15" …); now for other text.</summary>
        public static int GetTime(string time)
        {
            DateTime t;
            if (!DateTime.TryParse(time, CultureInfo.CurrentCulture, DateTimeStyles.None, out t))
                t = DateTime.Now;
            return t.Hour * 60 + t.Minute;
        }

        /// <summary>Today's trading sections of a market, from its market info.</summary>
        public static List<TrendSection> GetTrendSu(string market)
        {
            return Sections(market).Select(s => new TrendSection
            {
                BeginDate = DateHelper.GetCurrentDate().AddMinutes(s.OpenTime / 100 * 60 + s.OpenTime % 100),
                EndDate = DateHelper.GetCurrentDate().AddMinutes(s.CloseTime / 100 * 60 + s.CloseTime % 100)
            }).ToList();
        }

        internal static List<TradeSection> Sections(string market)
        {
            var info = QuoteService.GetMarketInfos(new List<string> { H5CommonData.FormatMicString(market) })?.FirstOrDefault();
            var type = info?.HQTypeGroup?.FirstOrDefault();
            return type?.TradeSectionGroup ?? new List<TradeSection>();
        }
    }

    public static partial class DateHelper
    {
        public static DateTime GetCurrentDate()
        {
            return DateTime.Today;
        }
    }

    public static partial class StringConvert
    {
        /// <summary>The text as a T (invariant culture); default(T) when it is none.</summary>
        public static T ConvertTo<T>(this string text)
        {
            try
            {
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}

namespace Constant
{
    public partial class TipBorderColors
    {
        public Color PlateContentCtrlLineColor { get; set; } = Color.FromArgb(0x30, 0x30, 0x30);
        public Color CtrlBroundLightBackGroundColor { get; set; } = Color.FromArgb(0x1C, 0x1C, 0x1C);
        public Color CtrlBroundDarkBackGroundColor { get; set; } = Color.FromArgb(0x10, 0x10, 0x10);
    }

    public static partial class PubConstant
    {
        /// <summary>1: the charts take their data from the H5 quote server.</summary>
        public static int DataSourcetype { get; set; } = 1;

        private static readonly TipBorderColors colors = new TipBorderColors();

        public static TipBorderColors GetTipBrorderColorString()
        {
            return colors;
        }

        /// <summary>Minutes from 09:00 to the market's last close.</summary>
        public static int GetTotalMinuteCount(string market)
        {
            var sections = Tools.BarUtil.Sections(market);
            return sections.Count == 0 ? 6 * 60 : sections.Max(s => s.CloseTime / 100 * 60 + s.CloseTime % 100) - 9 * 60;
        }
    }
}
