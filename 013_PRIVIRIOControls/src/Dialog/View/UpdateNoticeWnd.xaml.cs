/*
 * Two-value result; Cancel is 0, so it is also the default value.
 */
using System.Windows;

namespace PRIVIRIO.Controls.Dialog.View
{
    public enum UpdateNoticeState
    {
        Cancel,
        Ok
    }
}
