// Stand-in for the platform's UI helpers (EControl.Util.UIElementHelper): thread check and
// warning boxes over a window.
using System.Windows;
using System.Windows.Threading;

namespace EControl.Util
{
    public static partial class UIElementHelper
    {
        /// <summary>Whether the caller runs on the element's UI thread.</summary>
        public static bool IsThreadRight(DispatcherObject element)
        {
            return element.Dispatcher.CheckAccess();
        }

        public static MessageBoxResult ShowWarning(string text, Window owner)
        {
            return ShowWarning(text, MessageBoxButton.OK, owner);
        }

        public static MessageBoxResult ShowWarning(string text, MessageBoxButton button, Window owner)
        {
            if (owner != null && !owner.Dispatcher.CheckAccess())
                return (MessageBoxResult)owner.Dispatcher.Invoke(new System.Func<MessageBoxResult>(() => ShowWarning(text, button, owner)));
            return owner == null ? MessageBox.Show(text, "提示", button) : MessageBox.Show(owner, text, "提示", button);
        }
    }
}
