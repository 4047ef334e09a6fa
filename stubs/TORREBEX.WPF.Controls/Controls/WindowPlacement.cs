// Stand-ins for the platform's window placement and time box that the listing window (004
// WinHangTrade) uses: WindowLocation (where a window opens, HsWindow.WindowLocation),
// IWindow.SetWindowLeftCenter (opens a window at its last left position, centred), HsTimePicker (a
// text box of a time of day, "HH:mm:ss"), and the string helpers IsNullOrEmpty/AsInt (TORREBEX.Tools).
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core
{
    public enum WindowLocation
    {
        Default,
        ScreenCenter,
        OwnerCenter
    }

    public static class IWindow
    {
        public static void SetWindowLeftCenter(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}

namespace TORREBEX.WPF.Controls
{
    /// <summary>Time of day typed as HH:mm[:ss]; an empty or unreadable text is 00:00:00.</summary>
    public class HsTimePicker : TextBox
    {
        public TimeSpan SelectedTime
        {
            get { TimeSpan t; return TimeSpan.TryParse(Text, out t) ? t : TimeSpan.Zero; }
            set { Text = value.ToString(@"hh\:mm\:ss"); }
        }
    }
}

namespace TORREBEX.Tools
{
    public static class StringExtension
    {
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        public static int AsInt(this string text, int defaultValue)
        {
            int value;
            return int.TryParse(text, out value) ? value : defaultValue;
        }
    }
}
