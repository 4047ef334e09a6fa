// Stand-ins for the trading-client framework pieces that the continuous order view model (009)
// uses: the busy form, the order panel's columns, the prompt dialog (DialogHelper.CreateErrorPrompt: shows the text, true when
// confirmed) and the string comparison extension EQU.
using System.Windows;

namespace COM.Interface
{
    /// <summary>等待窗 (下单中)</summary>
    public class WaitForm
    {
    }
}

namespace PRIVIRIO.Controls.Dialog
{
    public static class DialogHelper
    {
        public static bool CreateErrorPrompt(string text)
        {
            return MessageBox.Show(text, "提示", MessageBoxButton.OK) == MessageBoxResult.OK;
        }
    }
}

namespace COM.XmlOperate
{
    /// <summary>下单面板的列</summary>
    public enum enumEntrustColumns
    {
        SecuritiesType,
        CashAmount,
        RzPrice
    }

    public static class StringCompareExtensions
    {
        /// <summary>相等 (null 与空串相同)</summary>
        public static bool EQU(this string a, string b)
        {
            return (a ?? string.Empty) == (b ?? string.Empty);
        }
    }
}
