/*
 * Validates text and key input. A static constructor reads three regular-expression patterns from
 * resource strings once. IsNumber, IsIp and IsIpPoint each return false for null or empty input.
 * Otherwise they build a Regex from their pattern and call IsMatch, which accepts a match anywhere
 * in the input unless the pattern itself is anchored. IsNumberKey checks keystrokes rather than
 * text.
 */
using System.Windows.Input;
using System.Text.RegularExpressions;
using PRIVIRIO.Controls.UIHelp;
namespace PRIVIRIO.Controls.Rules
{
    public abstract class LegalInputHelper
    {
        /// <summary>
        /// 匹配数字
        /// </summary>
        private static string regexNumber;

        /// <summary>
        /// 匹配ip段的正则表达式
        /// </summary>
        private static string regexIpPoint;

        /// <summary>
        /// 匹配ip
        /// </summary>
        private static string regexIp;
        /// <summary>
        /// Runs once, before the first use of any member. If a resource lookup throws here, the
        /// type fails to initialize and every later call throws TypeInitializationException.
        /// </summary>
        static LegalInputHelper()
        {
            regexNumber = Resources.PRIVIRIO_MainWindow_NumberRegex;
            regexIpPoint = Resources.PRIVIRIO_MainWindow_IpPointRegex;
            regexIp = Resources.PRIVIRIO_MainWindow_IpRegex;
        }

        /// <summary>
        /// 是否是有效的数字
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool IsNumber(string number)
        {
            // Null or empty input is rejected without running the pattern.
            if (string.IsNullOrEmpty(number))
            {
                return false;
            }
            // A new Regex is built on each call, so the pattern is parsed again every time.
            return new Regex(regexNumber).IsMatch(number);
        }

        /// <summary>
        /// 是否是有效的数字键
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsNumberKey(Key key)
        {
            // && binds tighter than ||, so any of three cases passes: a top-row digit, a keypad
            // digit, or Backspace. For example, D7 and NumPad7 pass and OemPeriod fails. Key
            // carries no modifier state, so Shift+D1 still reports D1.
            return key >= Key.D0 && key <= Key.D9 || key >= Key.NumPad0 && key <= Key.NumPad9 || key == Key.Back;
        }

        /// <summary>
        /// 是否是有效的IP
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool IsIp(string ip)
        {
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            }
            return new Regex(regexIp).IsMatch(ip);
        }

        /// <summary>
        /// 匹配IP片段
        /// </summary>
        /// <param name="ipPoint"></param>
        /// <returns></returns>
        public static bool IsIpPoint(string ipPoint)
        {
            if (string.IsNullOrEmpty(ipPoint))
            {
                return false;
            }
            // Checks a single piece of an address against its own pattern, separate from the
            // whole-address check in IsIp.
            return new Regex(regexIpPoint).IsMatch(ipPoint);
        }
    }
}
