/*
 * Lets the numeric keypad's + and − keys step the price box up or down by one tick, taking the key
 * from normal text input.
 */
using System.Windows.Input;
using TORREBEX.WPF.Controls;

namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 全键盘的价格快捷键: 价格框中小键盘 + 加一个价位, - 减一个价位
    /// </summary>
    public class QuanJianPanTrigger
    {
        public void inputPriceKeyEvent(object sender, KeyEventArgs e)
        {
            // The handler must be attached to an HsNumericUpDown, or the cast throws; setting
            // Handled stops the sign from being typed into the box.
            HsNumericUpDown price = (HsNumericUpDown)sender;
            if (e.Key == Key.Add)
            {
                price.Increase();
                e.Handled = true;
            }
            else if (e.Key == Key.Subtract)
            {
                price.Decrease();
                e.Handled = true;
            }
        }
    }
}
