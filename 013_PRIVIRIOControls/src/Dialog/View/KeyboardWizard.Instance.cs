/*
 * Keeps at most one shared KeyboardWizard. Instance creates it on first use and clears the field
 * when the window closes, so the next access builds a new window.
 */
namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 下单页共用的键盘精灵 (关闭后下次重新建)
    /// </summary>
    public partial class KeyboardWizard
    {
        private static KeyboardWizard instance;

        public static KeyboardWizard Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new KeyboardWizard();
                    // Without this reset, Instance would keep returning the closed window.
                    instance.Closed += (s, e) => instance = null;
                }
                return instance;
            }
        }

        /// <summary>
        /// 打开精灵的热键类别 (0 为无)
        /// </summary>
        public int Key { get; set; }
    }
}
