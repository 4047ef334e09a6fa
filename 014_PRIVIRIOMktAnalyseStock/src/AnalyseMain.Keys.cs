/*
 * Routes every key pressed in the analysis panel to registered listeners and the key-command
 * table, then may open the keyboard wizard.
 */
using System.Windows.Input;
using IUV.Solution;
using PRIVIRIO.Controls.ContrlOperate;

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
            // Alt combinations arrive as Key.System, with the real key in SystemKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            KeyCommand.Execute((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key), ShareData.CpKeyNo);

            // Keys typed into a TextBox skip the wizard, so text entry keeps working; the event is
            // marked handled only when the wizard opens.
            if (!(e.OriginalSource is System.Windows.Controls.TextBox) && TradeOperate.ShowKeyboardWizard(this, key, null, "", 0))
                e.Handled = true;
        }
    }
}
