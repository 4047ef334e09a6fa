// Stand-in for the maker's WPF control library (WpfControlLib): the confirm window and the message
// box as plain WPF message boxes, and the business-activity manager factory the confirm window
// takes (it only carries the form it was made for).
using System.Windows;

namespace WpfControlLib
{
    public static partial class BizActiveManagerFactory
    {
        public static COM.XmlOperate.BizActiveManager CreateBizActiveManager(InjectPropertyValue.FrmInfo frmInfo)
        {
            return new COM.XmlOperate.BizActiveManager { FrmInfo = frmInfo };
        }
    }

    public static partial class ConfirmWindow
    {
        public class ConfrimResult
        {
            public bool? IsConfirmed { get; set; }
        }

        /// <summary>确认框: 是 → IsConfirmed 为 true</summary>
        public static ConfrimResult ConfirmCommand(string text, COM.XmlOperate.BizActiveManager bizActiveManager)
        {
            return new ConfrimResult { IsConfirmed = MessageBox.Show(text, "确认", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes };
        }
    }

    public static partial class MessageBoxEx
    {
        public static MessageBoxResult Show(string text, string caption = "提示", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
        {
            return MessageBox.Show(text, caption, button, icon);
        }
    }
}
