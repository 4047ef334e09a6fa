// Stand-in for the platform's code box (TORREBEX.WPF.Controls.HsTextBox): the keyboard-wizard
// command and the lock notice of the continuous trading panels, the captions the listing and query
// pages (004, 015, 016) set (kept; the stand-in controls have no template to show them in), and the
// order panel's (009) product fields and stepping through its code list.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsTextBox : TextBox
    {
        public static readonly RoutedEvent LockChangedEvent = EventManager.RegisterRoutedEvent("LockChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HsTextBox));

        /// <summary>Raised when the box locks onto (or lets go of) a chosen code.</summary>
        public event RoutedEventHandler LockChanged
        {
            add { AddHandler(LockChangedEvent, value); }
            remove { RemoveHandler(LockChangedEvent, value); }
        }

        /// <summary>Control command: the key typed elsewhere starts the code lookup here, so its
        /// letter or digit is appended to the box, which takes the focus.</summary>
        public void DoCommand(HsCommandType type, object owner, Key key)
        {
            string text = key >= Key.D0 && key <= Key.D9 ? ((char)('0' + key - Key.D0)).ToString()
                : key >= Key.NumPad0 && key <= Key.NumPad9 ? ((char)('0' + key - Key.NumPad0)).ToString()
                : key >= Key.A && key <= Key.Z ? ((char)('A' + key - Key.A)).ToString() : null;
            if (type != HsCommandType.Control || text == null)
                return;
            Text += text;
            CaretIndex = Text.Length;
            Focus();
        }

        public Brush LabelFontBrush { get; set; }

        public object LabelContent { get; set; }

        /// <summary>证券类别</summary>
        public string Type { get; set; } = string.Empty;
        public string StockName { get; set; } = string.Empty;
        public string Market { get; set; } = string.Empty;
        /// <summary>短线交易品种 (否: Web* 为空)</summary>
        public bool IsWebStock { get; set; }
        public string WebCode { get; set; }
        public string WebType { get; set; }
        public string WebName { get; set; }
        public string WebMarket { get; set; }

        private bool isLocked;

        /// <summary>锁定所选代码; 改变时发出 LockChanged</summary>
        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                if (isLocked == value)
                    return;
                isLocked = value;
                RaiseEvent(new RoutedEventArgs(LockChangedEvent, this));
            }
        }

        /// <summary>上下键可选的代码</summary>
        public IList<string> StockCodes { get; set; } = new List<string>();

        /// <summary>选下一个代码 (sourceType 为代码来源, 本控件只有一个来源)</summary>
        public void SelectNextStock(int sourceType)
        {
            Step(1);
        }

        public void SelectPreStock(int sourceType)
        {
            Step(-1);
        }

        private void Step(int delta)
        {
            if (StockCodes.Count == 0)
                return;
            int i = StockCodes.IndexOf(Text) + delta;
            Text = StockCodes[(i % StockCodes.Count + StockCodes.Count) % StockCodes.Count];
        }
    }
}
