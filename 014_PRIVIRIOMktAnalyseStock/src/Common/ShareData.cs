using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Input;
using Alnonex.Framework.H5Common;
using Peroid = PRIVIRIO.Mkt.AnalyseStock.Peroid;

namespace IUV.Solution
{
    /// <summary>
    /// Settings the analysis views share: the chart period and the number of charts.
    /// </summary>
    public class ShareData
    {
        public static readonly ShareData MkShareObj = new ShareData();

        /// <summary>Key-command group of the chart views.</summary>
        public const int CpKeyNo = 1;

        /// <summary>Period of the K-line charts; null until one is chosen.</summary>
        public Peroid CurPeriod { get; set; }

        public AnalyseMultePic CurMultePicType { get; set; } = AnalyseMultePic.SINGLE;
    }

    /// <summary>
    /// Names of the analysis views' events.
    /// </summary>
    public static class GlobalEventVars
    {
        public const string ChangePeriod = "ChangePeriod";
        public const string QuotationInited = "QuotationInited";
    }

    /// <summary>
    /// Events between the analysis views: a handler is registered under an event and a key (one
    /// handler a key), and raising the event calls each handler with the argument.
    /// </summary>
    public static class GlobalEventControl
    {
        private static readonly Dictionary<string, Dictionary<string, Action<object>>> events = new Dictionary<string, Dictionary<string, Action<object>>>();

        public static void RegistEvent(string eventName, string key, Action<object> handler)
        {
            lock (events)
            {
                if (!events.ContainsKey(eventName))
                    events[eventName] = new Dictionary<string, Action<object>>();
                events[eventName][key] = handler;
            }
        }

        public static void RaiseEvent(string eventName, object arg)
        {
            List<Action<object>> handlers;
            lock (events)
            {
                Dictionary<string, Action<object>> h;
                if (!events.TryGetValue(eventName, out h))
                    return;
                handlers = new List<Action<object>>(h.Values);
            }
            foreach (var handler in handlers)
                handler(arg);
        }
    }

    /// <summary>
    /// Key commands of the analysis views: a key that matches runs the command of its group.
    /// </summary>
    public static class KeyCommand
    {
        private class Command
        {
            public Func<Keys, bool> Match;
            public Action<Keys> Run;
            public int KeyNo;
        }

        private static readonly List<Command> commands = new List<Command>();

        public static void Register(Func<Keys, bool> match, Action<Keys> run, int keyNo, object owner)
        {
            commands.Add(new Command { Match = match, Run = run, KeyNo = keyNo });
        }

        /// <summary>Runs the commands of the group that the key matches.</summary>
        public static void Execute(Keys key, int keyNo)
        {
            foreach (var c in commands.ToArray())
                if (c.KeyNo == keyNo && c.Match(key))
                    c.Run(key);
        }
    }

    /// <summary>
    /// The keys pressed in the analysis panel, handed to the views that listen.
    /// </summary>
    public static class KeyBoardControl
    {
        public static System.Windows.Input.KeyEventHandler keyListDelegate;
    }
}
