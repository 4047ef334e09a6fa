using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace PRIVIRIO.Controls.Rules
{
    /// <summary>
    /// Unnumbered members take 0, 1, 2 in order, so CommonChar is the default; reordering changes
    /// stored or compared values.
    /// </summary>
    public enum SoftKeyboardKeys
    {
        /// <summary>
        /// 普通按键
        /// </summary>
        CommonChar,
        /// <summary>
        /// 退格
        /// </summary>
        Backspace,
        /// <summary>
        /// 关闭
        /// </summary>
        Close,
        K0, K1, K2, K3, K4, K5, K6, K7, K8, K9,
        CloseKeyboard
    }
}
