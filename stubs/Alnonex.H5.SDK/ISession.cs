// Stand-in for the quote SDK's session (Alnonex.H5.SDK.ISession): one link to the market-data
// server stand-in (QuoteServer). Start/AsyncConnect try the lines in order and raise OnStartEvent
// on the first reachable one, or OnCoreEvent when none is. SyncCall answers at once (null when not
// connected); AsyncSend hands the request over before it returns and delivers any answer later.
// Every event is raised on the session's own queue, one after the other, as a network thread would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Alnonex.H5.SDK
{
    public interface ISession
    {
        event Action<ISession> OnStartEvent;
        event Action<ISession, H5SDK.ErrorCode> OnCloseEvent;
        event Action<ISession, H5SDK.ErrorCode> OnErrorEvent;
        event Action<ISession> OnCoreEvent;
        event Action<ISession, IHsCommMessage> OnReceivedEvent;
        bool Logon { get; }
        string PeerIP { get; }
        ushort PeerPort { get; }
        IHsCommMessage CreateMessage(int businessId, int functionId, int packetType);
        void AsyncSend(IHsCommMessage request);
        IHsCommMessage SyncCall(IHsCommMessage request, int timeout);
        ILoginAnsInfo LoginByUser(string user, string password, string hqToken);
        void Disconnect();
        void AsyncConnect(string ip, ushort port);
    }

    internal partial class LoginAnsInfo : ILoginAnsInfo
    {
        public bool HasError { get; set; }
        public string Error { get; set; }
    }

    internal partial class SdkSession : ISession
    {
        private readonly SessionOptions options;
        private readonly object queueLock = new object();
        private Task queue = Task.FromResult(0);
        private QuoteServer server;

        public SdkSession(SessionOptions options)
        {
            this.options = options;
        }

        public event Action<ISession> OnStartEvent;
        public event Action<ISession, H5SDK.ErrorCode> OnCloseEvent;
        public event Action<ISession, H5SDK.ErrorCode> OnErrorEvent;
        public event Action<ISession> OnCoreEvent;
        public event Action<ISession, IHsCommMessage> OnReceivedEvent;

        public bool Logon { get; private set; }
        public string PeerIP { get; private set; }
        public ushort PeerPort { get; private set; }

        public IHsCommMessage CreateMessage(int businessId, int functionId, int packetType)
        {
            return new HsCommMessage(businessId, functionId, packetType);
        }

        public IHsCommMessage SyncCall(IHsCommMessage request, int timeout)
        {
            var current = server;
            return current == null ? null : current.Answer(this, (HsCommMessage)request);
        }

        public void AsyncSend(IHsCommMessage request)
        {
            var current = server;
            var answer = current == null ? null : current.Answer(this, (HsCommMessage)request);
            if (answer != null)
            {
                Push(answer);
            }
        }

        public ILoginAnsInfo LoginByUser(string user, string password, string hqToken)
        {
            var request = new HsCommMessage(3, 1001, 0);
            request.Body.Item(20001).SetString(user);
            request.Body.Item(20002).SetString(password);
            request.Body.Item(20051).SetString(hqToken);
            var answer = SyncCall(request, 10000);
            if (answer == null)
            {
                return new LoginAnsInfo { HasError = true, Error = "未连接行情服务器" };
            }
            Logon = answer.GetHead().GetItem(19).GetInt32() == 0;
            return new LoginAnsInfo { HasError = !Logon, Error = answer.GetHead().GetItem(20).GetString() };
        }

        public void Disconnect()
        {
            if (Drop())
            {
                Post(() => OnCloseEvent?.Invoke(this, H5SDK.ErrorCode.Closed));
            }
        }

        public void AsyncConnect(string ip, ushort port)
        {
            Post(() => Connect(new[] { new KeyValuePair<string, ushort>(ip, port) }));
        }

        internal Task Start()
        {
            var lines = options.Ips.Keys.Where(options.Ports.ContainsKey)
                .Select(i => new KeyValuePair<string, ushort>(options.Ips[i], options.Ports[i])).ToList();
            return Post(() => Connect(lines));
        }

        /// <summary>A push or a late answer from the server.</summary>
        internal void Push(IHsCommMessage message)
        {
            Post(() => OnReceivedEvent?.Invoke(this, message));
        }

        private bool Drop()
        {
            var current = server;
            server = null;
            Logon = false;
            current?.Detach(this);
            return current != null;
        }

        private void Connect(IEnumerable<KeyValuePair<string, ushort>> lines)
        {
            if (Drop())
            {
                OnCloseEvent?.Invoke(this, H5SDK.ErrorCode.Closed);
            }
            foreach (var line in lines)
            {
                var found = QuoteServer.Listening(line.Key, line.Value);
                if (found != null)
                {
                    PeerIP = line.Key;
                    PeerPort = line.Value;
                    server = found;
                    found.Attach(this);
                    OnStartEvent?.Invoke(this);
                    return;
                }
            }
            OnCoreEvent?.Invoke(this);
        }

        private Task Post(Action action)
        {
            lock (queueLock)
            {
                return queue = queue.ContinueWith(t =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString(), "H5SDK");
                    }
                }, TaskScheduler.Default);
            }
        }
    }
}
