// Stand-in for the sign-in fingerprint library (PRIVIRIO.T2.Interface.QueryNetData: mouse and key
// tracks sent with a relogin). The sign-in service is not rebuilt: nothing records a track here, so
// the lists stay empty and the helpers only join what they are given. LocalWndModel is the lock
// screen's account (the host's session account).
using System.Collections.Generic;
using System.Linq;
using COM.Model;

namespace PRIVIRIO.T2.Interface.QueryNetData
{
    public partial class MouseKeyTime
    {
        public MouseKeyTime(string xy, string millisecondTime)
        {
            XY = xy;
            MillisecondTime = millisecondTime;
        }

        public string XY { get; set; }
        public string MillisecondTime { get; set; }
    }

    public static partial class TrackPoint
    {
        public static List<MouseKeyTime> ListMouseKeytime = new List<MouseKeyTime>();
        public static MouseKeyTime PrevPassword = new MouseKeyTime("", "0");
        public static string strCapsLockFlag = "0", strNumberLockFlag = "0", strScrollFlag = "0";
        public static string btnClickTime = "";
        public static bool bEntered;

        public static void StartTrackPassword()
        {
            ListMouseKeytime.Clear();
            bEntered = false;
        }
    }

    public static partial class LoginCommon
    {
        public static void sendPasswordTrack(ref string elementXY, ref int elementTime, List<MouseKeyTime> track, object passwordBox)
        {
            elementXY = string.Concat(track.Select(t => t.XY));
            elementTime = track.Count;
        }

        public static string getMouseStaticSpeedfp(string xy, ref long count)
        {
            count = xy.Split(',').Length / 2;
            return count.ToString();
        }

        public static void getPasswordXYtime(ref string elementXY, ref int elementTime, bool imitate, string xy, ref string time, string staticFP, long count)
        {
            elementXY = xy + staticFP;
            elementTime = (int)count;
        }
    }

    public static partial class GenerateConnectionData
    {
        public static void getMouseKeyTime(MouseKeyTime first, MouseKeyTime last, ref string xy, ref string time, string capsLock, string numLock, string scrollLock)
        {
            xy = first.XY + last.XY;
            time = last.MillisecondTime;
        }
    }

    public partial class LocalWndModel
    {
        public string AccAccount { get; set; } = GlobalData.Account;
        public LocalAccInfo AccInfo { get; set; } = new LocalAccInfo();
    }

    public partial class LocalAccInfo
    {
        public string TerminalType { get; set; } = "pcClient";
    }
}
