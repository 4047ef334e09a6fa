/*
 * Declares two void delegate types: one taking a NewsInfo, one taking no arguments.
 */
using COM.Model;

namespace PRIVIRIO.Controls
{
    public delegate void SetNewsInfoDelegate(NewsInfo info);
    public delegate void RefreshNoticInfoDelegate();
}
