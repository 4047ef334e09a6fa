/*
 * Small helpers for the welcome page: whether to show its button, read from the local module
 * config, and where its html file lives under the application start folder.
 */
using System.IO;
using COM.TradeCore;

namespace PRIVIRIO.Controls.Dialog.View
{
    public partial class WelcomeInfo
    {
        /// <summary>
        /// 是否显示欢迎页的按钮: 公告设置为登录后显示欢迎时为 1, 否则为 0
        /// </summary>
        private int ShowTipFlag()
        {
            return T1BusinessSimple.moduleConfigLocal.IsShowWel ? 1 : 0;
        }

        /// <summary>
        /// 欢迎页文件 (WelcomeFileStr 的 html)
        /// </summary>
        private string WelcomeFilePath
        {
            // The path is rebuilt on every read, so a change to WelcomeFileStr takes effect at
            // once.
            get { return Path.Combine(System.Windows.Forms.Application.StartupPath, "ConfigFiles", "clientPages", "WelcomeInfo", "construct", "welcome", WelcomeFileStr + ".html"); }
        }
    }
}
