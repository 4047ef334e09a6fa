// Stand-in for the quote SDK's entry points (Alnonex.H5.SDK): the adapter that makes sessions
// and line speed tests, the session options, the speed test and the SDK's error numbers. There is
// no network: a line is reachable when the market-data server stand-in (QuoteServer) listens at
// it, which is on this machine's loopback address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Alnonex.H5.SDK
{
    public static partial class H5SDK
    {
        /// <summary>The SDK's error numbers (answer head item 19, session close/error events).</summary>
        public enum ErrorCode
        {
            Ok = 0,
            ConnectFailed = 1001,
            Closed = 1002,
            LoginFailed = 1003,
            FunctionNotSupported = 1004,
            ProductNotFound = 1005,
        }

        public static IH5SdkAdapter CreateH5SdkAdapter(string appKey, string appSecret, string reserved1, string reserved2, bool velocimetryOnly)
        {
            return new SdkAdapter();
        }
    }

    public enum SDKProxyType
    {
        SDK_NO_PROXY = 0,
        SDK_HTTP_PROXY = 1,
        SDK_SOCKS4_PROXY = 2,
        SDK_SOCKS5_PROXY = 3,
    }

    public enum VelocimetryErrorNo
    {
        ConnectFailed = 1,
    }

    public delegate int OnVelocimetrySucceedEventHandler(Endpoint endpoint, int firstDelay, int secondDelay);
    public delegate int OnVelocimetryFailEventHandler(Endpoint endpoint, VelocimetryErrorNo errorNo);
    public delegate int OnVelocimetryCompleteEventHandler();

    public partial class Endpoint
    {
        public string IP { get; set; }
        public ushort Port { get; set; }
        public byte[] UserData { get; set; }
    }

    public partial class H5SessionException : Exception
    {
    }

    public interface ILoginAnsInfo
    {
        bool HasError { get; }
        string Error { get; }
    }

    public interface IVelocimetry
    {
        event OnVelocimetrySucceedEventHandler OnSucceedEvent;
        event OnVelocimetryFailEventHandler OnFailEvent;
        event OnVelocimetryCompleteEventHandler OnCompleteEvent;
        void Start(List<Endpoint> endpoints, int timeout);
    }

    public interface ISessionOptions
    {
        string UserName { get; set; }
        string Password { get; set; }
        int HeartbeatTimeout { get; set; }
        void SetServerIp(string ip, int index);
        void SetServerPort(ushort port, int index);
    }

    public interface IH5SdkAdapter
    {
        IVelocimetry CreateVelocimetry();
        void SetH5DataPath(string path);
        ISessionOptions CreateSessionOptions();
        ISession CreateSession(ISessionOptions options);
        void SetH5SdkProxyOption(SDKProxyType type, string host, ushort port, string user, string password);
        void StartAllSessions(bool wait);
    }

    internal partial class SdkAdapter : IH5SdkAdapter
    {
        private readonly List<SdkSession> sessions = new List<SdkSession>();

        public IVelocimetry CreateVelocimetry() { return new Velocimetry(); }

        /// <summary>Nothing is cached, so the path is not needed.</summary>
        public void SetH5DataPath(string path)
        {
        }

        public ISessionOptions CreateSessionOptions() { return new SessionOptions(); }

        public ISession CreateSession(ISessionOptions options)
        {
            var session = new SdkSession((SessionOptions)options);
            sessions.Add(session);
            return session;
        }

        /// <summary>The server is in process: nothing goes through a proxy.</summary>
        public void SetH5SdkProxyOption(SDKProxyType type, string host, ushort port, string user, string password)
        {
        }

        /// <summary>Each session connects to its first reachable line on its own thread.</summary>
        public void StartAllSessions(bool wait)
        {
            var started = sessions.Select(s => s.Start()).ToArray();
            if (wait)
            {
                Task.WaitAll(started);
            }
        }
    }

    internal partial class SessionOptions : ISessionOptions
    {
        internal readonly SortedDictionary<int, string> Ips = new SortedDictionary<int, string>();
        internal readonly SortedDictionary<int, ushort> Ports = new SortedDictionary<int, ushort>();

        public string UserName { get; set; }
        public string Password { get; set; }
        public int HeartbeatTimeout { get; set; }
        public void SetServerIp(string ip, int index) { Ips[index] = ip; }
        public void SetServerPort(ushort port, int index) { Ports[index] = port; }
    }

    /// <summary>Probes each line twice (a server-info round trip, timed in ms), on its own thread.</summary>
    internal partial class Velocimetry : IVelocimetry
    {
        public event OnVelocimetrySucceedEventHandler OnSucceedEvent;
        public event OnVelocimetryFailEventHandler OnFailEvent;
        public event OnVelocimetryCompleteEventHandler OnCompleteEvent;

        public void Start(List<Endpoint> endpoints, int timeout)
        {
            var lines = endpoints.ToList();
            Task.Run(() =>
            {
                foreach (var ep in lines)
                {
                    QuoteServer server = QuoteServer.Listening(ep.IP, ep.Port);
                    if (server == null)
                    {
                        OnFailEvent?.Invoke(ep, VelocimetryErrorNo.ConnectFailed);
                    }
                    else
                    {
                        OnSucceedEvent?.Invoke(ep, server.Ping(), server.Ping());
                    }
                }
                OnCompleteEvent?.Invoke();
            });
        }
    }
}
