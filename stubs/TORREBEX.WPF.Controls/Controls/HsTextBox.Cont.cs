// Stand-in members of the platform's code box (TORREBEX.WPF.Controls.HsTextBox) that the continuous
// trading panels use: the keyboard-wizard command and the lock notice.
using System.Windows;
using System.Windows.Input;

namespace TORREBEX.WPF.Controls
{
    public partial class HsTextBox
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
    }
}
