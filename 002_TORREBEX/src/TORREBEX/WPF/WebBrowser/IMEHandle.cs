/*
 * Switches keyboard input between the en_US and en_CN layout identifiers by loading the layout and
 * broadcasting an input-language change request to top-level windows.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Threading;

namespace TORREBEX.WPF.WebBrowser
{
    class IMEHandle
    {
        /// <summary>
        /// Tracks the last requested layout in _preInput so a repeated call with the same flag
        /// posts nothing; on a first call, with _preInput still empty, disabling posts en_US but
        /// enabling posts nothing.
        /// </summary>
        public void EnableIME(bool enable)
        {
            if (!enable)
            {
                if (_preInput != en_US)
                    SetInput(en_US);
                _preInput = en_US;
            }
            else
            {
                if (_preInput == en_US)
                    SetInput(en_CN);
                _preInput = en_CN;
            }
        }

        private void SetInput(string InputID)
        {
            // LoadKeyboardLayout with KLF_ACTIVATE returns the layout handle, which is broadcast
            // as lParam of WM_INPUTLANGCHANGEREQUEST.
            bool bReturn = PostMessage(HWND_BROADCAST, WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, LoadKeyboardLayout(InputID, KLF_ACTIVATE));
        }

        private string en_US = "00000409";
        private string en_CN = "00000804";
        private string _pre = string.Empty;
        private string _preInput = string.Empty;

        #region Import
        [DllImport("user32.dll")]
        private static extern IntPtr LoadKeyboardLayout(string pwszKLID, uint Flags);

        [DllImport("user32.dll")]
        static extern bool PostMessage(int hhwnd, uint msg, IntPtr wparam, IntPtr lparam);
        static uint WM_INPUTLANGCHANGEREQUEST = 0x0050;
        static int HWND_BROADCAST = 0xffff;
        static uint KLF_ACTIVATE = 1;
        #endregion
    }
}
