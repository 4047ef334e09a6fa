/*
 * Declares a void delegate taking a string and a nullable bool, so callers may pass true, false or
 * null.
 */
namespace PRIVIRIO.Controls.Dialog.View
{
    public delegate void UpdateTradeUIDelegate(string pramId, bool? value);
}
