using System.Windows;
using System.Windows.Input;
using IUV.Solution;
using PRIVIRIO.Controls.Dialog.View;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    /// <summary>
    /// 分析面板的按键：交给登记的分析视图（KeyBoardControl、KeyCommand）；字母或数字打开键盘精灵，
    /// 选中的证券成为行情证券，各页随之切换
    /// </summary>
    public partial class AnalyseMain
    {
        private void AnalysePlugin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyBoardControl.keyListDelegate?.Invoke(sender, e);
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            KeyCommand.Execute((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key), ShareData.CpKeyNo);

            string ch = null;
            if (key >= Key.A && key <= Key.Z)
                ch = key.ToString();
            else if (key >= Key.D0 && key <= Key.D9)
                ch = ((int)(key - Key.D0)).ToString();
            else if (key >= Key.NumPad0 && key <= Key.NumPad9)
                ch = ((int)(key - Key.NumPad0)).ToString();
            if (ch == null || e.OriginalSource is System.Windows.Controls.TextBox)
                return;
            var wizard = new KeyboardWizard() { Owner = Window.GetWindow(this) };
            wizard.ViewModel.StrStock = ch;
            wizard.ViewModel.filterDatas();
            wizard.Show();
            e.Handled = true;
        }
    }
}
