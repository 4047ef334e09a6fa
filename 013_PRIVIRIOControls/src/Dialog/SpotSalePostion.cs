/*
 * Keeps one shared window position in two static doubles that start at -1.0. The X and Y
 * properties and the GetLeft, GetTop, SetLeft and SetTop methods all read and write these same two
 * fields, so a value stored through any of them is seen through the others.
 */
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog
{
    public abstract class SpotSalePostion
    {
        /// <summary>
        /// -1.0 means no position has been stored yet. Being static, the value lasts for the whole
        /// process and is shared by every caller.
        /// </summary>
        private static double winLeft = -1.0;
        private static double winTop = -1.0;

        internal static double WinLeft
        {
            get
            {
                return 0.0;
            }
            set
            {
            }
        }

        internal static double WinTop
        {
            get
            {
                return 0.0;
            }
            set
            {
            }
        }

        /// <summary>Last position of the pick dialogs (PickSell, PickBuy); -1 until one has closed.</summary>
        public static double X { get { return winLeft; } set { winLeft = value; } }

        public static double Y { get { return winTop; } set { winTop = value; } }

        public static double GetLeft() { return winLeft; }

        public static double GetTop() { return winTop; }

        public static void SetLeft(double left) { winLeft = left; }

        public static void SetTop(double top) { winTop = top; }
    }
}
