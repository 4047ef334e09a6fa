// Stand-in (stream I17) for the platform's named message channel (TORREBEX.WPF.Core.MessageManager):
// handlers register for a message name and type and are removed again; Send hands a value to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORREBEX.WPF.Core
{
    public class MessageManager
    {
        public static MessageManager Instance { get; } = new MessageManager();

        private readonly Dictionary<string, List<object>> handlers = new Dictionary<string, List<object>>();

        public void RegisterHandle<T>(string name, IHandle<T> handle)
        {
            lock (handlers)
            {
                List<object> list;
                if (!handlers.TryGetValue(name, out list))
                    handlers[name] = list = new List<object>();
                if (!list.Contains(handle))
                    list.Add(handle);
            }
        }

        public void RemoveHandle<T>(string name, IHandle<T> handle)
        {
            lock (handlers)
            {
                List<object> list;
                if (handlers.TryGetValue(name, out list))
                    list.Remove(handle);
            }
        }

        public void Send<T>(string name, T value, string srcHandleID)
        {
            List<IHandle<T>> list;
            lock (handlers)
                list = handlers.TryGetValue(name, out var all) ? all.OfType<IHandle<T>>().ToList() : new List<IHandle<T>>();
            list.ForEach(h => h.MsgHandle(value, srcHandleID));
        }
    }
}
