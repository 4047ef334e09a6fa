// Stand-ins (stream I17) for the platform's message box with its message list (MsgBox,
// PopInformationList: each message with its image and the account it is about) and the numeric
// editors DecimalUpDown/IntegerUpDown/DoubleUpDown (a text box with a Value), as plain WPF.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public class PopInformationList : List<PopInformation>
    {
        public void Add(string msg, MessageBoxImage image, string title)
        {
            Add(new PopInformation { Message = msg, Image = image, Title = title });
        }
    }

    public class PopInformation
    {
        public string Message { get; set; }
        public MessageBoxImage Image { get; set; }
        public string Title { get; set; }
    }

    public static class MsgBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }

        public static MessageBoxResult Show(string text, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(text, string.Empty, button, image, defaultResult);
        }

        public static MessageBoxResult Show(PopInformationList list, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult, bool modal = true)
        {
            return Show(string.Join("\r\n", list.Select(i => "[" + i.Title + "] " + i.Message)), button, image, defaultResult);
        }
    }

    public class DecimalUpDown : TextBox
    {
        public decimal? Value
        {
            get { decimal d; return decimal.TryParse(Text, out d) ? d : (decimal?)null; }
            set { Text = value?.ToString(); }
        }
    }

    public class IntegerUpDown : TextBox
    {
        public int? Value
        {
            get { int i; return int.TryParse(Text, out i) ? i : (int?)null; }
            set { Text = value?.ToString(); }
        }
    }

    public class DoubleUpDown : TextBox
    {
        public double Value
        {
            get { double d; return double.TryParse(Text, out d) ? d : 0; }
            set { Text = value.ToString(); }
        }
    }
}
