// Stand-in for the analysis framework's shared state (Alnonex.Framework: the watchlist cache
// SystemCache, the chart window's watchlist commands WisdomChart, XmlOperateTools, ExcelHelper)
// and the client globals PRIVIRIO.AppGlobal that the analysis view models (014) read.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using COM.Model;
using DB.Database;

namespace Alnonex.Framework
{
    public static class SystemCache
    {
        public enum KLineDisplayStatus { UpClose, Normal }

        /// <summary>How K-line and trend points are shown.</summary>
        public static KLineDisplayStatus DisplayStatus { get; set; } = KLineDisplayStatus.Normal;

        /// <summary>The watchlist.</summary>
        public static ObservableCollection<Stock> OptionalStocks { get; } = new ObservableCollection<Stock>();

        /// <summary>The watchlist entries of a code.</summary>
        public static List<Stock> IfJoinOptional(string code)
        {
            return OptionalStocks.Where(s => s.ProdCode == code).ToList();
        }
    }

    public static class WisdomChart
    {
        /// <summary>The watchlist changed.</summary>
        public static event EventHandler ConfirmedOptionalBT;

        public static Stock CurStock { get; set; }

        public static void CollectOptional(string code)
        {
            var stock = XmlOperateTools.CreateStock(code);
            if (!SystemCache.OptionalStocks.Any(s => s.ProdCode == code))
                SystemCache.OptionalStocks.Add(stock);
            ConfirmedOptionalBT?.Invoke(stock, EventArgs.Empty);
        }

        public static void UnCollectOptional(string code)
        {
            foreach (var s in SystemCache.IfJoinOptional(code))
                SystemCache.OptionalStocks.Remove(s);
            ConfirmedOptionalBT?.Invoke(null, EventArgs.Empty);
        }
    }

    public static class XmlOperateTools
    {
        /// <summary>The product of a code from the product list, else a record with only the code.</summary>
        public static Stock CreateStock(string code)
        {
            return Database.AllStockList?.FirstOrDefault(s => s.ProdCode == code) ?? new Stock { ProdCode = code, ProdName = code };
        }
    }

    /// <summary>Rows to a comma-separated file.</summary>
    public class ExcelHelper
    {
        public void SaveDataFile(List<object[]> rows, string fileName)
        {
            File.WriteAllLines(fileName, rows.Select(r => string.Join(",", r)), Encoding.UTF8);
        }
    }
}

namespace PRIVIRIO
{
    public static class AppGlobal
    {
        public static string ClientPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        public const string UserSettingFile = "config/UserSetting.xml";
        public const string XmlFile_Optss = "Optss";
    }
}
