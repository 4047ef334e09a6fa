/*
 * Declares two void delegate types: one taking an Operator, the other a bool.
 */
using COM.Model;

namespace PRIVIRIO.Controls.View
{
    public delegate void ManyAccountLoginDelegate(Operator curOperator);
    public delegate void ManyAccountLoginBtnDelegate(bool isconfirm);
}
