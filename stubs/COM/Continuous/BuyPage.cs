// Stand-ins for another terminal's framework (namespace COM) that the continuous buy page (005)
// uses: display and trade settings (all off), the event channel (EventSender; no listener here),
// the hot-key check (KeyConfig), product searches over DB.Database.Database's stock list
// (StockListSearch, TransferSearchAlg), the position-follow notice (TransferFacade), clearing
// helpers (commonMethod), the theme updater (a style resource of the element's type, when there is
// one); the layout grid MyDataGrid with its columns (MyGrid.Column).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using COM.Model;
using TORREBEX.WPF.Controls;

namespace COM
{
    public enum DispKey
    {
        CB_BUY_PANEL_BOTTOM,
        CB_AUTO_REPEAT,
        CB_AUTO_REPEAT_WHEN_REVOKE,
        CB_BUY_TRANSFER_MARK
    }

    public class DisplaySetting
    {
        public static DisplaySetting Instance { get; } = new DisplaySetting();

        /// <summary>显示选项: 都未开</summary>
        public bool Get(DispKey key)
        {
            return false;
        }
    }

    public class TradeSetting
    {
        public const string ENABLED_ENTRUST_RESIZE = "ENABLED_ENTRUST_RESIZE";

        public static TradeSetting Instance { get; } = new TradeSetting();

        /// <summary>交易设置: 都未设</summary>
        public bool? Get(string key)
        {
            return null;
        }
    }

    public static class EventNames
    {
        public const string AutoRepeat = "AutoRepeat";
    }

    public static class EventSender
    {
        /// <summary>发给终端的事件 (本宿主没有收听者)</summary>
        public static void Send(string name)
        {
        }
    }

    public static class KeyConfig
    {
        /// <summary>该键是否为打开并聚焦的热键</summary>
        public static bool OpenAndFocusOn(KeyEventArgs e, Key key)
        {
            return e.Key == key && Keyboard.Modifiers == ModifierKeys.None;
        }
    }

    public static class StockListSearch
    {
        private static List<Stock> All
        {
            get { return DB.Database.Database.AllStockList ?? new List<Stock>(); }
        }

        public static Stock GetStock(string code)
        {
            return All.FirstOrDefault(s => s.StockCode == code);
        }

        public static Stock ExactSearchStock(List<Stock> stocks, string code)
        {
            return stocks.FirstOrDefault(s => s.StockCode == code);
        }

        /// <summary>该市场可买商品中的第 index 个 (从 1 起) 起的列表</summary>
        public static List<Stock> GetBuyResultByMarket(string market, int index)
        {
            return TransferSearchAlg.searchStockByMarket(market).Skip(Math.Max(0, index - 1)).ToList();
        }
    }

    public static class TransferSearchAlg
    {
        public static List<Stock> searchStockByMarket(string market)
        {
            return (DB.Database.Database.AllStockList ?? new List<Stock>()).Where(s => s.Market == market).ToList();
        }
    }

    public static class TransferFacade
    {
        /// <summary>跟随持仓改变 (通知终端; 本宿主没有收听者)</summary>
        public static void OnRelPositionChanged()
        {
        }
    }

    public static class commonMethod
    {
        /// <summary>清空数字框、文本框与下拉框 (其他值不变)</summary>
        public static void MultiClear(params object[] items)
        {
            foreach (object item in items)
            {
                if (item is HsNumericUpDown)
                    ((HsNumericUpDown)item).Value = null;
                else if (item is HsComboBox)
                    ((HsComboBox)item).Clear();
                else if (item is System.Windows.Controls.TextBox)
                    ((System.Windows.Controls.TextBox)item).Clear();
            }
        }
    }

    /// <summary>布局表格的列</summary>
    public class MyGrid
    {
        public class Column
        {
            /// <summary>列头文本 (简称)</summary>
            public string headerText { get; set; }

            /// <summary>列名</summary>
            public string Name { get; set; }
        }
    }

    /// <summary>按布局显示的表格: 每列为布局中的一列</summary>
    public class MyDataGrid : HsDataGrid
    {
        public new List<MyGrid.Column> Columns { get; } = new List<MyGrid.Column>();
    }

    public static class HsControlsUpdater
    {
        public static void ChangeThemeForElement(params FrameworkElement[] elements)
        {
            foreach (FrameworkElement e in elements)
            {
                Style style = e.TryFindResource(e.GetType()) as Style;
                if (style != null)
                    e.Style = style;
            }
        }
    }
}
