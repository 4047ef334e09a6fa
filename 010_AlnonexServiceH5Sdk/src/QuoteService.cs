/*
 * Connects a desktop client to market quote servers through an SDK adapter and serves quotes from
 * them. A speed test over the configured service endpoints picks the first line that answers.
 * SDKLogin then creates one SDK session per configured H5Session and registers each market code in
 * dicHandler with a primary and an optional backup session. Request methods find a market's
 * MarketMessageHandler by its formatted code, make synchronous calls on its session, and turn
 * integer prices into decimals with the PXScale held in marketInfoList, so GetMarketInfos must run
 * before scaled results are complete. Subscription methods run on background tasks and keep
 * per-code multicast callbacks in each handler's subActions and transActions, sending subscribe
 * messages for codes new to a market and cancel messages once a code has no callback left. Pushed
 * messages reach session_OnReceivedEvent, which builds SpotData copies and invokes those
 * callbacks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using COM.Model;
using DB.Database;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Common.Events;
using Alnonex.H5.SDK;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using EndPoint = Alnonex.H5.SDK.Endpoint;
namespace Alnonex.Service.H5Sdk
{
    /// <summary>
    /// Every member is static, so the sessions, handlers and callback dictionaries are shared by
    /// the whole process, and several background subscription tasks may touch them at once. The
    /// locks used are the handler objects, their subActions dictionaries and the two overwrite lock
    /// objects. Most lookups index dicHandler directly, so they throw KeyNotFoundException for a
    /// market that SDKLogin never registered.
    /// </summary>
    public class QuoteService
    {
        /// <summary>
        /// Created once by SDKLogin with the caller's appKey and appSecret. While it is non-null,
        /// later SDKLogin calls only rerun the speed test and build no new sessions.
        /// </summary>
        private static IH5SdkAdapter adapter = null;

        /// <summary>
        /// Signalled by OnVelocimetrySucceed for the first line that answers and by
        /// OnVelocimetryComplete at the end of the first measurement. SDKLogin waits on it for at
        /// most 3000 ms before creating sessions, so connectxList[0] already holds the winning IP
        /// when a line answered in time.
        /// </summary>
        private static AutoResetEvent are = new AutoResetEvent(false);

        /// <summary>
        /// Filled by InitSessionMarket with the configured sessions whose Level is Level2; ReLogin
        /// walks it to move their markets onto backup sessions.
        /// </summary>
        private static List<H5Session> lstLevel2Session = new List<H5Session>();

        /// <summary>
        /// Filled by InitSessionMarket with every configured session whose Level is not Level2;
        /// session_OnStartEvent takes its login target from here and ReLogin logs these sessions
        /// back in.
        /// </summary>
        private static List<H5Session> lstLevel1Session = new List<H5Session>();

        /// <summary>
        /// The list handed to InitEndpoint. Its element 0 is rewritten by the first speed-test
        /// success and by failover in session_OnCoreEvent, FindSessionByEndpoint searches it, and
        /// it is saved after each successful start.
        /// </summary>
        private static List<H5Session> connectxList = new List<H5Session>();

        /// <summary>
        /// Collects the market codes of Level2 sessions as InitSessionMarket registers them.
        /// </summary>
        private static List<string> level2MicList = new List<string>();

        /// <summary>
        /// Rebuilt by InitEndpoint from every service of every configured session and passed whole
        /// to the speed test.
        /// </summary>
        public static List<EndPoint> endpoints = new List<EndPoint>();
        /// <summary>
        /// Replaced at each MeasureVelocimetry call. The success and failure callbacks append to
        /// it, so listeners of the Speed events read the results gathered so far.
        /// </summary>
        public static VelocityData velocityData = new VelocityData();
        /// <summary>
        /// Maps a market code to the handler holding its current session, backup session, quote
        /// level and callback dictionaries. Keys are the Mic values from the session configuration,
        /// while most callers look up FormatMicString output, so the two forms must agree for a
        /// lookup to succeed.
        /// </summary>
        private static Dictionary<string, MarketMessageHandler> dicHandler = new Dictionary<string, MarketMessageHandler>();
        /// <summary>
        /// Replaced wholesale by GetMarketInfos. Every price conversion looks up its MarketInfo
        /// here by FinanceMic and either falls back or returns early when no entry matches.
        /// </summary>
        private static List<MarketInfo> marketInfoList = new List<MarketInfo>();

        /// <summary>
        /// 行情服务器是否处于连接状态的标志
        /// </summary>
        public static bool connectStatic = false;

        /// <summary>
        /// Set by session_OnStartEvent after a successful login. GetLicenseNoFile sends through its
        /// Session and returns an empty string while it is null.
        /// </summary>
        public static H5Session connectSession = null;
        /// <summary>
        /// Proxy settings applied to the adapter in SDKLogin only when proxyType differs from
        /// SDK_NO_PROXY. Within this class only proxyPassword is assigned, by InitialSdkproxy.
        /// </summary>
        internal static SDKProxyType proxyType = SDKProxyType.SDK_NO_PROXY;
        internal static string proxyHost;
        internal static ushort uport;
        internal static string strUserName;
        internal static string proxyPassword;

        /// <summary>
        /// H5系统异常的委托
        /// </summary>
        /// <param name="error"></param>
        public delegate void H5ErrorDataEvent(string error);
        /// <summary>
        /// H5系统异常的事件
        /// </summary>
        public static event H5ErrorDataEvent OnH5ErrorData;

        /// <summary>
        /// True until the first speed test completes. Together with istry2connect it decides
        /// whether a success callback may rewrite connectxList[0] and release the waiting SDKLogin.
        /// </summary>
        private static bool isFirtstConnect = true;
        /// <summary>
        /// Set by the first speed-test success, so later successes of the same measurement neither
        /// change connectxList[0] nor signal are again.
        /// </summary>
        private static bool istry2connect = false;
        /// <summary>
        /// Set by ReLogin once it has moved markets onto their backup sessions. Nothing in this
        /// class clears it, so that switch happens at most once per process.
        /// </summary>
        private static bool istryF = false;
        /// <summary>
        /// Position in connectxList[0].Services where session_OnCoreEvent starts looking for the
        /// next server; it moves past each server it connects to.
        /// </summary>
        private static int serIndex = 0;
        /// <summary>
        /// This object and the next one serialize OverwriteSpot and OverwriteTrans calls
        /// respectively, across all markets.
        /// </summary>
        private static readonly object overwriteSpotLock = new object();
        private static readonly object overwriteTransLock = new object();

        /// <summary>
        /// Connection events are raised with a string or null sender and null arguments, so
        /// handlers must not expect an ISession as sender.
        /// </summary>
        public static event EventHandler OnReConnectNtimesFail;
        public static event EventHandler OnConnectSuccess;
        public static event EventHandler OnConnectFail;
        public static event EventHandler OnUserAuthChanged;
        public static event EventHandler<ServerInitializedEvent> OnServerInitialized;
        public static event EventHandler SpeedOnSucceedEvent;//线路选择成功

        public static event EventHandler SpeedOnFailEvent;//线路选择失败

        public static event EventHandler SpeedOnCompleteEvent;//线路选择结束

        /// <summary>
        /// Invoked by SDKLogin with the Name of the service in sessionList[0] whose IP equals a
        /// session's chosen server IP, at most once per session.
        /// </summary>
        public static Action<string> ServerNameInitComplate;

        /// <summary>
        /// Invoked by OnQueryDataReceived with the whole query table. With several subscribers,
        /// only the last one's return value reaches GlobalData.IsGetInfo, as with any multicast
        /// Func.
        /// </summary>
        public static event Func<DataTable, bool> OninitComplete;

        /// <summary>
        /// Product code to name map filled by OnQueryDataReceived. SynGetSortGroup prefers a name
        /// found here over the name in the server's reply. Keys are ordered with string.CompareTo,
        /// which compares by the current culture.
        /// </summary>
        public static LeftLeaningRedBlackTree<string, string> pairCodeName = new LeftLeaningRedBlackTree<string, string>((x, y) => x.CompareTo(y));

        /// <summary>
        /// 重新订阅该市场下已订阅的全部品种
        /// </summary>
        /// <param name="mic"></param>
        private static void ResubscribeMarket(string mic)
        {
            // Sends one full subscription (item 13 set to 1) listing every code that still has a
            // spot callback in this market, on whatever session the handler holds at that moment.
            // ReLogin calls it right after swapping in the backup session, so the new server
            // carries the same subscriptions.
            string formatMic = H5CommonData.FormatMicString(mic);
            // Throws KeyNotFoundException when the formatted code was never registered.
            MarketMessageHandler handler = dicHandler[formatMic];
            ConcurrentDictionary<string, Action<SpotData>> subCallback = handler.subActions;
            // Locking subActions, the object that SubscribeSpot, OverwriteSpot and
            // TryRemoveSubscribe also lock, keeps the code list from changing while the message is
            // built.
            lock (subCallback)
            {
                var session = handler.Session;
                var sub = session.CreateMessage(3, 4001, 0);
                byte[] tempTypeCode = Encoding.ASCII.GetBytes(formatMic);
                //head中的产品为必填项
                sub.GetHead().GetItem(7).SetRawData(tempTypeCode);
                // 0增量,1全量
                sub.GetItem(13).SetInt32(1);
                var subGroup = sub.SetGroup(20030);
                var codes = new List<string>();
                foreach (string code in subCallback.Keys)
                {
                    var record = subGroup.AddRecord();
                    record.GetItem(48).SetString(code);
                    // The head carries the formatted code, while each record carries mic as
                    // passed, the same as in SubscribeSpot.
                    record.GetItem(167).SetString(mic);
                }
                // A market with no subscribed codes sends nothing, and the message is disposed
                // either way.
                if (subGroup.RecordCount > 0)
                {
                    session.AsyncSend(sub);
                }
                sub.Dispose();
            }
        }

        /// <summary>
        /// 线路初始化
        /// </summary>
        public static void InitEndpoint(List<H5Session> sessionList)
        {
            // Cleared first, so repeated calls replace the endpoint list instead of appending
            // duplicates.
            endpoints.Clear();
            connectxList = sessionList;
            // Sessions are taken by descending Level, the same order SDKLogin uses, so the speed
            // test lists the services of higher-ordered sessions first.
            foreach (H5Session sh in sessionList.OrderByDescending(x => x.Level))
            {
                foreach (Service x in sh.Services)
                {
                    EndPoint ep = new EndPoint();
                    ep.IP = x.Ip;
                    ep.Port = x.Port;
                    // The service name travels as UserData bytes in the system's default encoding
                    // and comes back in each speed-test callback's endpoint.
                    ep.UserData = Encoding.Default.GetBytes(x.Name);
                    endpoints.Add(ep);
                }
            }
        }

        /// <summary>
        /// 线路选择
        /// </summary>
        public static void MeasureVelocimetry()
        {
            // The speed test runs on its own adapter, created with empty credentials and separate
            // from adapter, so it can run both before and after login.
            IH5SdkAdapter speedAdapter = H5SDK.CreateH5SdkAdapter("", "", null, null, true);
            IVelocimetry velocimetry = speedAdapter.CreateVelocimetry();
            velocityData = new VelocityData();
            speedAdapter.SetH5DataPath(AppDomain.CurrentDomain.BaseDirectory + "data\\Cache");//设置缓存本地

            // Removing each handler before adding it leaves exactly one subscription per handler
            // on this velocimetry object.
            velocimetry.OnSucceedEvent -= new OnVelocimetrySucceedEventHandler(OnVelocimetrySucceed);
            velocimetry.OnFailEvent -= new OnVelocimetryFailEventHandler(OnVelocimetryFail);
            velocimetry.OnCompleteEvent -= new OnVelocimetryCompleteEventHandler(OnVelocimetryComplete);

            velocimetry.OnSucceedEvent += new OnVelocimetrySucceedEventHandler(OnVelocimetrySucceed);
            velocimetry.OnFailEvent += new OnVelocimetryFailEventHandler(OnVelocimetryFail);
            velocimetry.OnCompleteEvent += new OnVelocimetryCompleteEventHandler(OnVelocimetryComplete);

            // Start returns before any result arrives. Results come through the three callbacks,
            // and SDKLogin waits on are rather than on this call.
            velocimetry.Start(endpoints, 1000);
        }

        /// <summary>
        /// 线路速度选择成功
        /// </summary>
        /// <param name="endpoint">H5Endpoint(线路四要素)</param>
        /// <param name="firstDelay">延时</param>
        /// <param name="secondDelay">延时</param>
        /// <returns></returns>
        private static int OnVelocimetrySucceed(EndPoint endpoint, int firstDelay, int secondDelay)
        {
            // Only the first success of the first measurement counts. It copies the line's IP and
            // port into connectxList[0] and releases the waiting SDKLogin. connectxList must hold
            // at least one session, which InitEndpoint provides.
            if (isFirtstConnect && !istry2connect)
            {
                connectxList[0].Ip = endpoint.IP;
                connectxList[0].Port = endpoint.Port;
                are.Set();
                istry2connect = true;
            }

            VelocitySucedResult x = new VelocitySucedResult();
            x.endpointData = new h5Endpoint();
            x.endpointData.IP = endpoint.IP;
            x.endpointData.Port = endpoint.Port;
            x.endpointData.UserData = endpoint.UserData;
            // The stored delay weighs the first measure 0.6 and the second 0.4, then truncates:
            // delays 101 and 200 give 60.6 + 80 = 140.6, stored as 140.
            x.delayload = (int)(0.6f * firstDelay + 0.4f * secondDelay);
            velocityData.SucceedData.Add(x);
            if (SpeedOnSucceedEvent != null)
            {
                // Listeners get a null sender and null arguments and must read velocityData for
                // the result.
                SpeedOnSucceedEvent(null, null);
            }
            return 0;
        }

        /// <summary>
        /// 线路选择失败
        /// </summary>
        /// <param name="endpoint">H5Endpoint(线路四要素)</param>
        /// <param name="errorNo">错误码</param>
        /// <returns></returns>
        private static int OnVelocimetryFail(EndPoint endpoint, VelocimetryErrorNo errorNo)
        {
            // A failed line is only recorded and announced; this handler never changes
            // connectxList or signals are.
            VelocityFailResult c = new VelocityFailResult();
            c.endpointData = new h5Endpoint();
            c.endpointData = new h5Endpoint();
            c.endpointData.IP = endpoint.IP;
            c.endpointData.Port = endpoint.Port;
            c.endpointData.UserData = endpoint.UserData;
            c.errorNoData = errorNo;
            velocityData.FailData.Add(c);
            if (SpeedOnFailEvent != null)
            {
                SpeedOnFailEvent(null, null);
            }
            return 0;
        }

        /// <summary>
        /// 线路选择结束
        /// </summary>
        /// <returns></returns>
        private static int OnVelocimetryComplete()
        {
            // At the end of the first measurement are is set even if no line succeeded, so
            // SDKLogin can continue before its 3000 ms timeout. Clearing isFirtstConnect keeps
            // later measurements from touching connectxList[0].
            if (isFirtstConnect)
            {
                are.Set();
                isFirtstConnect = false;
            }
            if (SpeedOnCompleteEvent != null)
            {
                SpeedOnCompleteEvent(null, null);
            }
            return 0;
        }

        public static void InitialSdkproxy(string spt_PassWord)
        {
            // Only the password is stored here; proxyType, proxyHost, uport and strUserName keep
            // whatever values they already hold.
            proxyPassword = spt_PassWord;
        }

        public static bool SDKLogin1(List<H5Session> sessionList, string appKey, string appSecret, int timeout = 10000)
        {
            return true;
        }

        /// <summary>
        /// SDK登陆
        /// </summary>
        /// <param name="sessionList">所有连接会话</param>
        /// <param name="appKey">appKey</param>
        /// <param name="appSecret">appSecret</param>
        /// <param name="timeout">超时时间</param>
        /// <returns></returns>
        public static bool SDKLogin(List<H5Session> sessionList, string appKey, string appSecret, int timeout = 10000)
        {
            // Reset clears any signal left by an earlier measurement, so WaitOne blocks for this
            // round only; it comes before the measurement, whose signal may come at once.
            are.Reset();
            // The speed test runs first so that a fastest line found in time is already written to
            // connectxList[0]. When sessionList is the same list that was given to InitEndpoint,
            // ss.Ip below sees that IP.
            MeasureVelocimetry();
            // The wait ends at the first signal or after 3000 ms, whichever comes first. Login
            // continues in both cases, using whatever Ip each session already holds.
            are.WaitOne(3000);
            // When adapter already exists, no sessions are created or started again, and the
            // method still returns true.
            if (adapter == null)
            {
                adapter = H5SDK.CreateH5SdkAdapter(appKey, appSecret, null, null, false);
                ISession session = null;
                // One SDK session is created per configured H5Session, in descending Level order.
                // InitSessionMarket relies on this order, because the first session to register a
                // market becomes its primary.
                foreach (H5Session ss in sessionList.OrderByDescending(x => x.Level))
                {
                    ISessionOptions sessionOptions = adapter.CreateSessionOptions();
                    sessionOptions.UserName = ss.User;
                    sessionOptions.Password = ss.Passwd;
                    sessionOptions.HeartbeatTimeout = 3;
                    int index = 0;
                    // A known Ip becomes server slot 0, and the remaining services fill slots from
                    // 1, skipping any service with that same IP. With services A, B, C and Ip
                    // equal to B's, the slots are B, A, C; with no Ip they are A, B, C.
                    if (ss.Ip != null)
                    {
                        sessionOptions.SetServerIp(ss.Ip, 0);
                        // The display name is searched only among the first session's services,
                        // not among ss.Services.
                        foreach (var v in sessionList[0].Services)
                        {
                            if (v.Ip == ss.Ip)
                            {
                                if (ServerNameInitComplate != null)
                                {
                                    ServerNameInitComplate(v.Name);
                                }
                                break;
                            }
                        }
                        sessionOptions.SetServerPort(ss.Port, 0);
                        index = 1;
                    }

                    for (int i = 0; i < ss.Services.Count; i++)
                    {
                        // Services are compared by IP alone, so a service that shares the chosen
                        // IP on a different port is left out.
                        if (ss.Services[i].Ip != ss.Ip)
                        {
                            sessionOptions.SetServerIp(ss.Services[i].Ip, index);
                            sessionOptions.SetServerPort(ss.Services[i].Port, index);
                            index = index + 1;
                        }
                    }

                    // Handlers are attached before StartAllSessions, so the first start and
                    // receive events reach them.
                    session = adapter.CreateSession(sessionOptions);
                    session.OnStartEvent += session_OnStartEvent;
                    session.OnCloseEvent += session_OnCloseEvent;
                    session.OnErrorEvent += session_OnErrorEvent;
                    session.OnCoreEvent += session_OnCoreEvent;
                    session.OnReceivedEvent += session_OnReceivedEvent;
                    InitSessionMarket(ss, session);
                }

                // The proxy is set on the adapter before any session starts.
                if (proxyType != SDKProxyType.SDK_NO_PROXY)
                {
                    adapter.SetH5SdkProxyOption(proxyType, proxyHost, uport, strUserName, proxyPassword);
                }
                adapter.StartAllSessions(false);
            }

            // Returns true whether or not any session connects. Connection results arrive later
            // through OnConnectSuccess, OnConnectFail and OnH5ErrorData.
            return true;
        }


        /// <summary>
        /// 重登陆(二级接口切换到一级接口)
        /// </summary>
        /// <param name="session"></param>
        private static void ReLogin(ISession session)
        {
            // The body runs at most once per process; later calls return without disconnecting
            // anything.
            if (istryF)
            {
                return;
            }
            // The session that delivered the 1009 message is disconnected before any market is
            // moved.
            session.Disconnect();

            // For each Level2 session, every market whose handler is still Level2 and has a backup
            // swaps its primary and backup sessions, is marked Level1, and is then resubscribed on
            // the new primary. A market without a backup keeps its Level2 session.
            foreach (var item in lstLevel2Session)
            {
                List<string> micList = new List<string>();
                foreach (Market m in item.Markets)
                {
                    if (dicHandler[m.Mic].QuoteLevel == QuoteLevel.Level2 && dicHandler[m.Mic].BakupSession != null)
                    {
                        // The swap happens under the handler lock, the same lock that
                        // GetMarketDetailInfo, the tick methods, the trade subscription methods
                        // and the cancel methods hold while they build and send their messages.
                        lock (dicHandler[m.Mic])
                        {
                            ISession tempSession = dicHandler[m.Mic].Session;
                            dicHandler[m.Mic].Session = dicHandler[m.Mic].BakupSession;
                            dicHandler[m.Mic].BakupSession = tempSession;
                            dicHandler[m.Mic].QuoteLevel = QuoteLevel.Level1;
                        }
                        // Resubscription runs after the handler lock is released; it takes the
                        // subActions lock instead.
                        ResubscribeMarket(m.Mic);
                        micList.Add(m.Mic);
                    }
                }

                //重登陆
                foreach (H5Session session1 in lstLevel1Session)
                {
                    if (!session1.Session.Logon)
                    {
                        session1.Session.LoginByUser(session1.User, session1.Passwd, null);
                    }
                }
                // The flag is checked only on entry, so all Level2 sessions of this call are still
                // processed after it is set.
                istryF = true;
            }
        }

        /// <summary>
        /// 初始化连接连接接口
        /// </summary>
        /// <param name="session"></param>
        /// <param name="adapterSession"></param>
        private static void InitSessionMarket(H5Session session, ISession adapterSession)
        {
            // Links the configuration entry to its SDK session. FindSessionByEndpoint callers,
            // session_OnStartEvent and ReLogin reach the session through H5Session.Session.
            session.Session = adapterSession;
            if (session.Level == QuoteLevel.Level2)
            {
                lstLevel2Session.Add(session);
            }
            else
            {
                lstLevel1Session.Add(session);
            }

            // A market seen for the first time gets a new handler, with this session as primary
            // and this session's Level. A second session for the same market becomes its
            // BakupSession, and any further session is only logged and ignored.
            if (session.Markets != null)
            {
                MarketMessageHandler handler = null;
                foreach (var market in session.Markets)
                {
                    // 注册的市场与接口的关系
                    if (session.Level == QuoteLevel.Level2)
                    {
                        level2MicList.Add(market.Mic);
                    }
                    if (!dicHandler.ContainsKey(market.Mic))
                    {
                        handler = new MarketMessageHandler(market.Mic);
                        handler.QuoteLevel = session.Level;
                        handler.Session = adapterSession;
                        dicHandler.Add(market.Mic, handler);
                    }
                    else
                    {
                        if (dicHandler[market.Mic].BakupSession == null)
                        {
                            dicHandler[market.Mic].BakupSession = adapterSession;
                        }
                        else
                        {
                            UcfContext.LogError("当前mic已经达到一级接口和二级接口的最大接口数目, 请检查配置文件。mic为" + market.Mic, null);
                        }
                    }
                }
            }
        }

        public static void SDKLoginOutReq()
        {
        }


        /// <summary>
        /// 获取K线
        /// </summary>
        /// <param name="prodCode"></param>
        /// <param name="marketMic"></param>
        /// <param name="peroid"></param>
        /// <param name="kmode"></param>
        /// <param name="kCount"></param>
        /// <param name="sDrection"></param>
        /// <returns></returns>
        public static KLine GetKline(string prodCode, string marketMic, Peroid peroid, Kmode kmode, int kCount, SearchDirection sDrection)
        {
            KLine kLine = new KLine();
            // A null or empty code or market returns an empty KLine, not null.
            if (string.IsNullOrEmpty(prodCode) || string.IsNullOrEmpty(marketMic))
            {
                return kLine;
            }

            var formatMic = H5CommonData.FormatMicString(marketMic);
            // Throws KeyNotFoundException when the market is not registered. The SyncCall below
            // waits up to 10000 ms.
            var session = dicHandler[formatMic].Session;
            IHsCommMessage request = session.CreateMessage(3, 6002, 0);
            request.GetItem(48).SetString(prodCode);
            request.GetItem(167).SetString(marketMic);
            request.GetItem(20044).SetInt32((UInt32)peroid);
            request.GetItem(20061).SetInt32((UInt32)kmode);
            request.GetItem(20046).SetInt32((UInt32)sDrection);
            request.GetItem(20047).SetInt32((UInt32)kCount);
            IHsCommMessage response = session.SyncCall(request, 10000);
            kLine.stockCode = response.GetItem(48).GetString();
            // MicMarketNoDic is indexed directly, so a formatted code that is missing from it
            // throws.
            kLine.marketNo = H5CommonData.MicMarketNoDic[formatMic];
            kLine.allDataFlag = Convert.ToInt16(response.GetItem(115).GetInt32());
            // The match uses the market code as passed, not the formatted one. Without a loaded
            // MarketInfo, the KLine carries only the code, market number and flag, with no bars.
            var market = marketInfoList.FirstOrDefault(q => q.FinanceMic == marketMic);
            if (market == null)
            {
                UcfContext.LogInfo("marketInfo error", null);
                return kLine;
            }
            var hqType = market.HQTypeGroup.FirstOrDefault();
            // Prices are integers divided by the first HQType's PXScale, or by 1000 when that is
            // 0: a raw open of 12345 with scale 1000 becomes 12.345.
            int scale = hqType.PXScale != 0 ? hqType.PXScale : 1000;
            // Period and mode are read back from the request, so they echo what was asked for.
            // Values outside the listed cases leave the defaults of a new KLine.
            int tempKind = Convert.ToInt32(request.GetItem(20044).GetInt32());
            switch (tempKind)
            {
                case 1: kLine.peroid = Peroid.tick; break;
                case 2: kLine.peroid = Peroid.minutes1; break;
                case 3: kLine.peroid = Peroid.minutes5; break;
                case 4: kLine.peroid = Peroid.minutes15; break;
                case 5: kLine.peroid = Peroid.minutes30; break;
                case 6: kLine.peroid = Peroid.minutes60; break;
                case 7: kLine.peroid = Peroid.day; break;
                case 8: kLine.peroid = Peroid.week; break;
                case 9: kLine.peroid = Peroid.month; break;
            }
            int tempKmode = Convert.ToInt32(request.GetItem(20061).GetInt32());
            switch (tempKmode)
            {
                case 0: kLine.kmode = Kmode.direct; break;
                case 1: kLine.kmode = Kmode.reinstatement; break;
                case 2: kLine.kmode = Kmode.reinvestment; break;
            }
            // A reply without the bar group yields null, so callers must handle both an empty
            // KLine and null.
            IGroup kGroup = response.GetGroup(20050);
            if (kGroup == null)
            {
                return null;
            }
            int kGroupCount = kGroup.RecordCount;
            IRecord kRecord = null;
            Kentity kEntity = null;
            List<Kentity> kList = new List<Kentity>();
            bool isStart = false;
            //如果当天初始化完成前,取出的数据需要将开高走低为0
            if (DB.Database.Database.AllStockList != null)
            {
                // When the product's Issue_Date equals the market date, compared as strings, and
                // Database.QuoteStock shows an open price of 0, the open, high, low and close of
                // every bar are set to 0. The string comparison needs Issue_Date in the same digit
                // form as the integer's ToString.
                Stock temp = DB.Database.Database.AllStockList.FirstOrDefault(q => q.ProdCode == prodCode);
                if (temp != null)
                {
                    if (market.MarketDate.ToString() == temp.Issue_Date)
                    {
                        isStart = true;
                    }
                }
            }
            for (int i = 0; i < kGroupCount; i++)
            {
                kEntity = new Kentity();
                kRecord = kGroup.GetRecord(i);
                kEntity.date = Convert.ToInt32(kRecord.GetItem(20041).GetInt32());
                kEntity.minTime = Convert.ToInt32(kRecord.GetItem(10014).GetInt32());
                kEntity.openPx = Convert.ToDecimal(kRecord.GetItem(10018).GetInt32()) / scale;
                kEntity.closePx = Convert.ToDecimal(kRecord.GetItem(10204).GetInt32()) / scale;
                kEntity.highPx = Convert.ToDecimal(kRecord.GetItem(332).GetInt32()) / scale;
                kEntity.lowPx = Convert.ToDecimal(kRecord.GetItem(333).GetInt32()) / scale;
                kEntity.settlement = Convert.ToDecimal(kRecord.GetItem(27).GetInt32()) / scale;
                // Volume and turnover fields are copied as integers, without any scale.
                kEntity.amout = Convert.ToInt64(kRecord.GetItem(95).GetInt32());
                kEntity.businessAmount = Convert.ToInt64(kRecord.GetItem(387).GetInt32());
                kEntity.businessBalance = Convert.ToInt64(kRecord.GetItem(8504).GetInt64());
                if (isStart)
                {
                    if (Database.QuoteStock != null)
                    {
                        if (Database.QuoteStock.OpenPrice == 0)
                        {
                            kEntity.closePx = 0;
                            kEntity.openPx = 0;
                            kEntity.highPx = 0;
                            kEntity.lowPx = 0;
                        }
                    }
                }
                kList.Add(kEntity);
            }
            kLine.kList = kList;
            request.Dispose();
            response.Dispose();
            request = null;
            response = null;

            return kLine;
        }

        /// <summary>
        /// 按日期区间取K线
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="marketMic"></param>
        /// <param name="prodCode"></param>
        /// <param name="hqTypeCode"></param>
        /// <param name="peroid"></param>
        /// <returns></returns>
        public static KLine GetKlineByRange(int startDate, int endDate, string marketMic, string prodCode, string hqTypeCode, Peroid peroid)
        {
            // Converts the same way as GetKline, but the request fixes the mode at 0, asks for a
            // date range instead of a count, and no bars are zeroed on the issue day.
            KLine kLine = new KLine();
            if (string.IsNullOrEmpty(prodCode) || string.IsNullOrEmpty(marketMic))
            {
                return kLine;
            }
            var formatMic = H5CommonData.FormatMicString(marketMic);
            var session = dicHandler[formatMic].Session;
            IHsCommMessage request = session.CreateMessage(3, 6003, 0);
            request.GetItem(20044).SetInt32((uint)peroid);
            request.GetItem(20061).SetInt8(0);
            request.GetItem(20048).SetInt32((UInt32)startDate);
            request.GetItem(20049).SetInt32((UInt32)endDate);
            request.GetItem(48).SetString(prodCode);
            // The market item gets hqTypeCode, while the session and the MarketInfo are found by
            // marketMic, so both must refer to the same market.
            request.GetItem(167).SetString(hqTypeCode);
            IHsCommMessage response = session.SyncCall(request, 10000);

            kLine.stockCode = response.GetItem(48).GetString();
            kLine.marketNo = H5CommonData.MicMarketNoDic[formatMic];
            kLine.allDataFlag = Convert.ToInt16(response.GetItem(115).GetInt32());
            var market = marketInfoList.FirstOrDefault(q => q.FinanceMic == marketMic);
            if (market == null)
            {
                UcfContext.LogInfo("marketInfo error", null);
                return kLine;
            }
            var hqType = market.HQTypeGroup.FirstOrDefault();
            int scale = hqType.PXScale != 0 ? hqType.PXScale : 1000;

            int tempKind = Convert.ToInt32(request.GetItem(20044).GetInt32());
            switch (tempKind)
            {
                case 1: kLine.peroid = Peroid.tick; break;
                case 2: kLine.peroid = Peroid.minutes1; break;
                case 3: kLine.peroid = Peroid.minutes5; break;
                case 4: kLine.peroid = Peroid.minutes15; break;
                case 5: kLine.peroid = Peroid.minutes30; break;
                case 6: kLine.peroid = Peroid.minutes60; break;
                case 7: kLine.peroid = Peroid.day; break;
                case 8: kLine.peroid = Peroid.week; break;
                case 9: kLine.peroid = Peroid.month; break;
            }
            int tempKmode = Convert.ToInt32(request.GetItem(20061).GetInt32());
            switch (tempKmode)
            {
                case 0: kLine.kmode = Kmode.direct; break;
                case 1: kLine.kmode = Kmode.reinstatement; break;
                case 2: kLine.kmode = Kmode.reinvestment; break;
            }
            IGroup kGroup = response.GetGroup(20050);
            if (kGroup == null)
            {
                return null;
            }
            int kGroupCount = kGroup.RecordCount;
            IRecord kRecord = null;
            Kentity kEntity = null;
            List<Kentity> kList = new List<Kentity>();

            for (int i = 0; i < kGroupCount; i++)
            {
                kEntity = new Kentity();
                kRecord = kGroup.GetRecord(i);
                kEntity.date = Convert.ToInt32(kRecord.GetItem(20041).GetInt32());
                kEntity.minTime = Convert.ToInt32(kRecord.GetItem(10014).GetInt32());
                kEntity.openPx = Convert.ToDecimal(kRecord.GetItem(10018).GetInt32()) / scale;
                kEntity.closePx = Convert.ToDecimal(kRecord.GetItem(10204).GetInt32()) / scale;
                kEntity.highPx = Convert.ToDecimal(kRecord.GetItem(332).GetInt32()) / scale;
                kEntity.lowPx = Convert.ToDecimal(kRecord.GetItem(333).GetInt32()) / scale;
                kEntity.settlement = Convert.ToDecimal(kRecord.GetItem(27).GetInt32()) / scale;
                kEntity.amout = Convert.ToInt64(kRecord.GetItem(95).GetInt32());

                kEntity.businessAmount = Convert.ToInt64(kRecord.GetItem(387).GetInt32());
                kEntity.businessBalance = Convert.ToInt64(kRecord.GetItem(8504).GetInt64());

                kList.Add(kEntity);
            }
            kLine.kList = kList;
            request.Dispose();
            response.Dispose();
            request = null;
            response = null;
            return kLine;
        }

        /// <summary>
        /// 会话错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="err"></param>
        private static void session_OnErrorEvent(ISession sender, H5SDK.ErrorCode err)
        {
        }
        /// <summary>
        /// 会话断开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="err"></param>
        private static void session_OnCloseEvent(ISession sender, H5SDK.ErrorCode err)
        {
            // Any session closing marks the whole service disconnected and raises OnConnectFail
            // with a string sender.
            UcfContext.LogInfo("H5服务器-->" + sender.PeerIP.ToString() + "[" + sender.PeerPort + "]连接关闭", null);
            connectStatic = false;
            if (OnConnectFail != null)
            {
                OnConnectFail("OnConnectFail", null);
            }
        }

        /// <summary>
        /// 会话连接成功回调
        /// </summary>
        /// <param name="a">当前连接的会话</param>
        private static void session_OnStartEvent(ISession a)
        {
            // connx ends as the last session in lstLevel1Session whose Services has at least one
            // entry, because break leaves only the inner loop. The login below uses that session,
            // whichever session raised the event.
            H5Session connx = null;
            foreach (H5Session l in lstLevel1Session)
            {
                foreach (var v in l.Services)
                {
                    connx = l;
                    break;
                }
            }

            // With no such session, the error is logged and connectStatic keeps its value.
            if (connx == null)
            {
                UcfContext.LogError("H5未读取到登录对象", null);
                return;
            }

            // Logs in synchronously only when the session is not logged on yet; an already
            // logged-on session goes straight to the success path.
            if (!connx.Session.Logon)
            {
                ILoginAnsInfo bg = connx.Session.LoginByUser(connx.User, connx.Passwd, null);
                if (bg.HasError)
                {
                    var strErr = bg.Error;
                    // One exact server message is replaced by a general communication error before
                    // OnH5ErrorData; any other error text is passed on unchanged. After any login
                    // error, connectStatic is not set and OnConnectSuccess is not raised.
                    if (strErr.Equals("请联系本公司运维人员凭授权书申请开启"))
                    {
                        strErr = "与行情服务器通讯异常，请联系运维人员";
                        UcfContext.LogError("认证失败,服务器主动断线,目前连接的IP:" + connx.Session.PeerIP.ToString(), null);
                    }
                    else
                    {
                        UcfContext.LogError("H5服务器-->" + connx.Session.PeerIP.ToString() + "[" + connx.Session.PeerPort + "]登录失败", null);
                    }
                    if (OnH5ErrorData != null)
                    {
                        OnH5ErrorData(strErr);
                    }
                    return;
                }
            }
            // Reached when the session was already logged on or the login returned no error.
            connectStatic = true;
            connectSession = connx;
            // The success line is logged only when something listens to OnConnectSuccess.
            if (OnConnectSuccess != null)
            {
                UcfContext.LogInfo("H5服务器-->" + connx.Session.PeerIP.ToString() + "[" + connx.Session.PeerPort + "]连接成功", null);
                OnConnectSuccess("OnConnectSuccess", null);
            }

            //保存当前IP
            H5SdkConfigManager.SaveH5SessioList(connectxList);
        }

        private static void session_OnCoreEvent(ISession a)
        {
            // OnReConnectNtimesFail is raised on every core event. Then, when connectxList[0] has
            // anything other than exactly one service, the session is pointed at the next server.
            if (OnReConnectNtimesFail != null)
            {
                OnReConnectNtimesFail("OnReConnectNtimesFail", null);
            }
            //闭环线路选择
            if (connectxList[0].Services.Count != 1)
            {
                // Wraps serIndex back to 0 once it reaches Count, so the loop below always starts
                // within the service list.
                if (serIndex >= connectxList[0].Services.Count)
                {
                    serIndex = 0;
                }
                // Scans from serIndex for the first service whose IP differs from the current one,
                // makes it current, connects asynchronously and moves serIndex past it. With
                // services A, B, C, current A and serIndex 0: A is skipped, B is used and serIndex
                // becomes 2. The next event uses C, and after that serIndex 3 wraps to 0 and A is
                // used.
                for (int i = serIndex; i < connectxList[0].Services.Count; i++)
                {
                    string ip = connectxList[0].Services[i].Ip;
                    ushort port = connectxList[0].Services[i].Port;
                    if (ip != connectxList[0].Ip)
                    {
                        connectxList[0].Ip = ip;
                        connectxList[0].Port = port;
                        a.AsyncConnect(ip, port);
                        serIndex = i + 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 接收到数据后
        /// </summary>
        /// <remarks></remarks>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private static void session_OnReceivedEvent(ISession a, IHsCommMessage b)
        {
            // Head item 7 carries the formatted market code that subscription requests put there.
            // When it is empty, the data goes through the per-record routing below.
            uint iFuncId = b.FunctionID;
            byte[] tempByte = b.GetHead().GetItem(7).GetRawData();
            string formatMic = Encoding.ASCII.GetString(tempByte);
            switch (iFuncId)
            {
                // When the head names a market, only record 0 of the group reaches that market's
                // spot callbacks. Answer-type packets then go to getAsynQuote. Otherwise, when the
                // head was empty, every record is routed by its own market code, and records of
                // unregistered markets are dropped.
                case 3001:// 订阅行情
                    if (!string.IsNullOrEmpty(formatMic))
                    {
                        var record = b.GetBody().GetGroup(20030).GetRecord(0);
                        dicHandler[formatMic].RaiseSubAction(CreateSpotData(record));
                    }
                    if (b.PacketType == PRIVIRIO.Controls.CONST.RequestNo.H5_ANSWER)
                    {
                        getAsynQuote(b);
                        break;
                    }
                    var group = b.GetBody().GetGroup(20030);
                    if (group != null && string.IsNullOrEmpty(formatMic))
                    {
                        for (int i = 0; i < group.RecordCount; i++)
                        {
                            var record = group.GetRecord(i);
                            var tempMic = H5CommonData.FormatMicString(record.GetItem(167).GetString());
                            if (dicHandler.ContainsKey(tempMic))
                            {
                                dicHandler[tempMic].RaiseSubAction(CreateSpotData(record));
                            }
                        }
                    }
                    break;
                // Only sets connectStatic; no event is raised.
                case 1001:
                    connectStatic = true;
                    break;
                // Triggers the one-time move of Level2 markets onto their backups, then raises
                // OnUserAuthChanged.
                case 1009:
                    ReLogin(a);
                    if (OnUserAuthChanged != null)
                    {
                        OnUserAuthChanged("OnUserAuthChanged", null);
                    }
                    break;
                // ParseServerInfo may also update GlobalData.tradeDate; the market list is only
                // written to the trace.
                case 1004:
                    ServerInfo temp = ParseServerInfo(b.GetBody());
                    if (OnServerInitialized != null)
                    {
                        OnServerInitialized("OnServerInitialized", new ServerInitializedEvent(temp));
                    }
                    var prdCodes = string.Join(",", temp.FinanceGrp.Select(x => x.FinanceMic));
                    DateTime tempDate = DateTime.Now;

                    Trace.WriteLine(tempDate.ToString() + "_" + a.PeerIP + prdCodes);
                    break;
                // Each push hands only record 0 to the trade callbacks, found by the head's code
                // or, when that is empty, by the record's own market code.
                case 3003:// 推送逐笔
                    if (!string.IsNullOrEmpty(formatMic))
                    {
                        var record = b.GetBody().GetGroup(20030).GetRecord(0);
                        dicHandler[formatMic].RaiseTransAction(CreateTransData(record));
                    }
                    else
                    {
                        var transGroup = b.GetBody().GetGroup(20030);
                        if (transGroup != null)
                        {
                            var record = transGroup.GetRecord(0);
                            var tempMic = H5CommonData.FormatMicString(record.GetItem(167).GetString());
                            if (dicHandler.ContainsKey(tempMic))
                            {
                                dicHandler[tempMic].RaiseTransAction(CreateTransData(record));
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // The message is disposed after every case, so callbacks receive only the SpotData
            // copies built from it and must not keep the SDK records.
            b.Dispose();
            b = null;
        }

        /// <summary>
        /// 加载市场数据
        /// </summary>
        /// <param name="micGroup"></param>
        /// <returns></returns>
        public static List<MarketInfo> GetMarketInfos(IList<string> micGroup)
        {
            // Makes one synchronous call per code, in order. Each code indexes dicHandler as
            // given, without formatting.
            List<MarketInfo> rowData = new List<MarketInfo>();
            foreach (var item in micGroup)
            {
                var temp = GetMarketDetailInfo(item);
                rowData.Add(temp);
            }
            // The list is replaced, not merged, so markets left out of this call lose their scale
            // information for later conversions.
            marketInfoList = rowData;
            return rowData;
        }

        /// <summary>
        /// 获取证券文件
        /// </summary>
        /// <param name="mic">市场代码</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="reqFileName">请求文件名</param>
        /// <param name="length">请求长度</param>
        /// <param name="crc">crc可以填0或上一次请求的crc值</param>
        /// <param name="timeOut">超时时间</param>
        /// <param name="codeType">编码类型（忽略大小写）utf-8,gbk,gb2312,uft-8,gb18030,big5,ansi,...</param>
        /// <returns></returns>
        public static MsgFile GetMsgFile(string mic, uint fileType, string reqFileName, uint length, uint crc,
            int timeOut = 5000, string codeType = "gbk")
        {
            // mic is used as the dicHandler key as given, unlike most methods, which format it
            // first.
            var session = dicHandler[mic].Session;
            var file = new MsgFile();
            var codeTypeInner = codeType;
            IHsCommMessage request = session.CreateMessage(3, 2001, 0);
            request.GetItem(20011).SetInt32(fileType);
            // The file name is encoded, and the returned name decoded, with the same named
            // encoding; an unknown name makes GetEncoding throw.
            var bte135 = Encoding.GetEncoding(codeTypeInner).GetBytes(reqFileName);
            request.GetItem(16001).SetRawData(bte135);
            request.GetItem(20013).SetInt32(length);
            request.GetItem(20015).SetInt32(crc);
            IHsCommMessage response = session.SyncCall(request, timeOut);
            // A null reply, or a nonzero error in the reply head, gives ErrorNo -1 and no other
            // fields.
            if (!CheckSDK(response))
            {
                file.ErrorNo = -1;
                return file;
            }

            // A failure while reading the reply is swallowed after disposal, and the method
            // returns whatever fields were already filled.
            try
            {
                file.ErrorNo = (int)response.GetItem(20016).GetInt32();
                file.FileType = (int)fileType;
                byte[] tempFileName = response.GetItem(16001).GetRawData();
                file.FileName = Encoding.GetEncoding(codeTypeInner).GetString(tempFileName);
                file.FileLength = (int)response.GetItem(20013).GetInt32();
                file.FileOffSet = (Int64)response.GetItem(20012).GetInt64();
                file.CRC = (int)response.GetItem(20015).GetInt32();
                file.OriginalData = response.GetItem(96).GetRawData();
                request.Dispose();
                response.Dispose();
            }
            catch
            {
                request.Dispose();
                response.Dispose();
            }
            return file;
        }
        /// <summary>
        /// 如果该文件类型是授权书
        /// 返回授权书内容,如果出现错误则返回空
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="reqFileName"></param>
        /// <param name="length"></param>
        /// <param name="crc"></param>
        /// <returns></returns>
        public static string GetLicenseNoFile(uint fileType, string reqFileName, uint length, uint crc)
        {
            // Returns an empty string when nothing is connected, when the call fails or throws, or
            // when the content is empty; otherwise it returns the content decoded as gbk.
            if (connectSession == null)
            {
                return "";
            }
            // Uses the connected login session rather than a market's handler, and sends no crc
            // item.
            var session = connectSession.Session;
            IHsCommMessage request = null;

            request = session.CreateMessage(3, 2001, 0);
            request.GetItem(20011).SetInt32(fileType);
            var bte135 = Encoding.GetEncoding("gbk").GetBytes(reqFileName);
            request.GetItem(16001).SetRawData(bte135);
            request.GetItem(20013).SetInt32(length);

            IHsCommMessage response = null;
            try
            {
                response = session.SyncCall(request, 5000);
                if (!CheckSDK(response))
                {
                    if (request != null)
                    {
                        request.Dispose();
                    }
                    if (response != null)
                    {
                        response.Dispose();
                    }
                    return "";
                }
            }
            catch (Exception)
            {
                if (request != null)
                {
                    request.Dispose();
                }
                if (response != null)
                {
                    response.Dispose();
                }
                return "";
            }

            byte[] bte = response.GetItem(96).GetRawData();
            if (bte.Length == 0)
            {
                return "";
            }
            return Encoding.GetEncoding("gbk").GetString(bte);
        }

        public static bool CheckSDK(IHsCommMessage responseHsCommMessage)
        {
            try
            {
                // Returns false for a null reply, for a nonzero error number in head item 19, or
                // for an H5SessionException while reading. Other exceptions propagate to the
                // caller.
                if (responseHsCommMessage == null)
                {
                    return false;
                }
                uint iErrorNo = responseHsCommMessage.GetHead().GetItem(19).GetInt32();
                string strErrInfo = responseHsCommMessage.GetHead().GetItem(20).GetString();
                if (iErrorNo != 0)
                {
                    return false;
                }
            }
            catch (H5SessionException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  获取服务端信息
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static ServerInfo GetServerInfo(string ip, string port, int timeOut)
        {
            // Finds a handler whose session's peer matches. The port is compared as text, so
            // "0080" would not match 80. Returns null when nothing matches.
            ServerInfo serverInfo = null;
            var temphandle = FindHandlerByPeer(ip, port);
            if (temphandle != null)
            {
                var session = temphandle.Session;
                IHsCommMessage request = session.CreateMessage(3, 1004, 0);
                IHsCommMessage response = session.SyncCall(request, timeOut);
                serverInfo = ParseServerInfo(response.GetBody());
                response.Dispose();
                request.Dispose();
                request = null;
            }
            return serverInfo;
        }

        /// <summary>
        /// 获取键盘精灵
        /// </summary>
        /// <param name="prodCode"></param>
        /// <param name="maxValue"></param>
        /// <param name="micList"></param>
        /// <returns></returns>
        public static List<SpotSecu> GetKeybordWizard(string prodCode, int maxValue, List<string> micList)
        {
            // Concatenates the per-market results in micList order; the same code can appear once
            // for each market.
            List<SpotSecu> list = new List<SpotSecu>();
            foreach (var temp in micList)
            {
                list.AddRange(GetKeybordWizard(prodCode, maxValue, temp));
            }
            return list;
        }

        /// <summary>
        /// 获取键盘精灵
        /// </summary>
        /// <param name="prodCode"></param>
        /// <param name="maxValue"></param>
        /// <param name="mic"></param>
        /// <returns></returns>
        public static List<SpotSecu> GetKeybordWizard(string prodCode, int maxValue, string mic)
        {
            List<SpotSecu> keyBordWizardList = new List<SpotSecu>();
            string formatMic = H5CommonData.FormatMicString(mic);
            var handler = dicHandler[formatMic];
            if (handler != null)
            {
                var session = handler.Session;
                IHsCommMessage request = session.CreateMessage(3, 3002, 0);
                request.GetItem(48).SetString(prodCode);
                request.GetItem(20062).SetInt32((UInt32)maxValue);
                // The search is limited to one market through a group record carrying mic as
                // passed. Results are tagged with the formatted code.
                request.SetGroup(20022).AddRecord().GetItem(167).SetString(mic);
                IHsCommMessage response = session.SyncCall(request, 10000);
                var resTable = response.GetBody().GetGroup(20030);
                if (resTable != null)
                {
                    string prodCodeRes;
                    IRecord recordRes = null;
                    for (int i = 0; i < resTable.RecordCount; i++)
                    {
                        recordRes = resTable.GetRecord(i);
                        if (recordRes != null)
                        {
                            prodCodeRes = recordRes.GetItem(48).GetString();
                            SpotSecu sp = new SpotSecu(prodCodeRes, formatMic);
                            sp.SecuCode = prodCodeRes;
                            sp.ProdName = recordRes.GetItem(55).GetString();
                            sp.HqTypeCode = recordRes.GetItem(167).GetString();
                            sp.SpecialMarker = (long)recordRes.GetItem(20100).GetInt64();
                            keyBordWizardList.Add(sp);
                        }
                    }
                }
                response.Dispose();
                request.Dispose();
                response = null;
                request = null;
            }

            return keyBordWizardList;
        }

        public static IHsCommMessage CreateRequest(int businessId, int functionId, int packetType, string mic)
        {
            // Returns null instead of throwing when the market is not registered, as
            // SynGetResponse below does.
            var formatedMic = H5CommonData.FormatMicString(mic);
            if (dicHandler.ContainsKey(formatedMic))
            {
                return dicHandler[formatedMic].Session.CreateMessage(businessId, functionId, packetType);
            }
            return null;
        }

        public static IHsCommMessage CreateRequest(int businessId, int functionId, int packetType, string ip, string port)
        {
            // Matches the configured Ip and Port of the connectxList entries, not the peer that a
            // session actually reached.
            H5Session handle = FindSessionByEndpoint(ip, port);
            if (handle != null && handle.Session != null)
            {
                return handle.Session.CreateMessage(businessId, functionId, packetType);
            }
            return null;
        }

        public static IHsCommMessage SynGetResponse(IHsCommMessage request, string mic, int timeout)
        {
            var formatedMic = H5CommonData.FormatMicString(mic);
            if (dicHandler.ContainsKey(formatedMic))
            {
                return dicHandler[formatedMic].Session.SyncCall(request, timeout);
            }
            return null;

        }

        public static IHsCommMessage SynGetResponse(IHsCommMessage request, string ip, string port, int timeout)
        {
            H5Session handle = FindSessionByEndpoint(ip, port);
            if (handle != null && handle.Session != null)
            {
                return handle.Session.SyncCall(request, timeout);
            }
            return null;

        }

        /// <summary>
        /// 根据对端ip和port查找对应的市场处理器
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        private static MarketMessageHandler FindHandlerByPeer(string ip, string port)
        {
            // Returns the first handler, in dictionary order, whose session is connected to that
            // peer; handlers that share one session all yield that same session.
            return dicHandler.Values.FirstOrDefault(x => x.Session != null && x.Session.PeerIP == ip && x.Session.PeerPort.ToString() == port);
        }

        /// <summary>
        /// 根据ip和port查找对应的H5Session
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        private static H5Session FindSessionByEndpoint(string ip, string port)
        {
            return connectxList.FirstOrDefault(x => x.Ip == ip && x.Port.ToString() == port);
        }

        /// <summary>
        /// 获取单个市场信息
        /// </summary>
        /// <param name="mic"></param>
        /// <returns></returns>
        private static MarketInfo GetMarketDetailInfo(string mic)
        {
            // The reply's first market record becomes the MarketInfo. Without the group, the new
            // empty MarketInfo is returned.
            MarketInfo market = new MarketInfo();
            var handler = dicHandler[mic];
            var session = handler.Session;
            // The handler lock is held while the message is built, sent and read, as in the tick
            // methods.
            lock (handler)
            {
                IHsCommMessage request = session.CreateMessage(3, 2002, 0);
                request.SetGroup(30065).AddRecord().GetItem(20018).SetString(mic);
                IHsCommMessage response = session.SyncCall(request, 10000);
                IGroup marketDataGroup = response.GetGroup(30065);
                if (marketDataGroup != null)
                {
                    market = CreateMarketInfo(marketDataGroup.GetRecord(0));
                }
                request.Dispose();
                response.Dispose();
            }
            return market;
        }

        /// <summary>
        /// 市场行情表转换
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private static MarketInfo CreateMarketInfo(IRecord record)
        {
            MarketInfo market = new MarketInfo();
            // Any exception while reading returns the MarketInfo filled so far, which may lack
            // HQTypeGroup entries.
            try
            {
                // 市场代码
                market.FinanceMic = record.GetItem(20018).GetString();
                // 市场名称
                market.FinanceName = ChangeEncoding(record.GetItem(20019).GetRawData());
                // 市场日期
                market.MarketDate = Convert.ToInt32(record.GetItem(230).GetInt32());
                // 市场初始化日期
                market.InitDate = Convert.ToInt32(record.GetItem(75).GetInt32());
                // 所在时区数
                market.TimeZone = Convert.ToInt32(record.GetItem(20020).GetInt32());
                // 时区简称
                market.TimeZoneCode = record.GetItem(128).GetString();
                // 夏时制标志
                market.DSTFlag = Convert.ToInt32(record.GetItem(20021).GetInt8());

                // 行情类型
                IGroup hqTypeGroup = record.GetGroup(20022);
                market.HQTypeGroup = new List<HQType>();
                if (hqTypeGroup != null)
                {
                    IRecord hqTypeRecord = null;
                    HQType hqType = null;
                    for (int i = 0; i < hqTypeGroup.RecordCount; i++)
                    {
                        hqTypeRecord = hqTypeGroup.GetRecord(i);
                        hqType = new HQType();
                        //行情类型代码
                        hqType.HQTypeCode = hqTypeRecord.GetItem(167).GetString();
                        //行情类型名称
                        hqType.HQTypeName = ChangeEncoding(hqTypeRecord.GetItem(20023).GetRawData());
                        //计价货币单位
                        hqType.FinanceUnitName = hqTypeRecord.GetItem(20154).GetString();
                        //计价货币十进制换算倍数
                        hqType.PXScale = Convert.ToInt32(hqTypeRecord.GetItem(20024).GetInt32());
                        //价格精度小数点位数
                        hqType.PXPrecision = Convert.ToInt32(hqTypeRecord.GetItem(71).GetInt32());
                        //行情类型初始化日期
                        hqType.InitDate = Convert.ToInt32(hqTypeRecord.GetItem(75).GetInt32());
                        // The PXScale read above is the divisor that every price conversion in
                        // this class uses for this type; readers treat 0 as 1000.
                        IGroup tradeSectionGroup = hqTypeRecord.GetGroup(20025);
                        hqType.TradeSectionGroup = new List<TradeSection>();
                        if (tradeSectionGroup != null)
                        {
                            IRecord tradeSectionRecord = null;
                            TradeSection tradeSection = null;
                            for (int j = 0; j < tradeSectionGroup.RecordCount; j++)
                            {
                                tradeSectionRecord = tradeSectionGroup.GetRecord(j);
                                // OpenMin and CloseMin come from doubles through Convert.ToInt32,
                                // which rounds to the nearest integer and sends halves to the even
                                // neighbour: 570.5 becomes 570 and 571.5 becomes 572.
                                tradeSection = new TradeSection();
                                //交易时段开始时间
                                tradeSection.OpenTime = Convert.ToInt32(tradeSectionRecord.GetItem(20026).GetInt32());
                                //交易时段结束时间
                                tradeSection.CloseTime = Convert.ToInt32(tradeSectionRecord.GetItem(20027).GetInt32());
                                //交易时段的市场开盘时间是多少分钟
                                tradeSection.OpenMin = Convert.ToInt32(tradeSectionRecord.GetItem(74).GetDouble());
                                //交易时段的市场闭盘时间是多少分钟
                                tradeSection.CloseMin = Convert.ToInt32(tradeSectionRecord.GetItem(76).GetDouble());
                                hqType.TradeSectionGroup.Add(tradeSection);
                            }
                        }
                        market.HQTypeGroup.Add(hqType);
                    }
                }
            }
            catch (Exception)
            {
                return market;
            }

            return market;
        }

        /// <summary>
        /// 解析这个报文中服务端传过来的信息
        /// </summary>
        /// <param name="serverInfoRecord"></param>
        /// <returns></returns>
        private static ServerInfo ParseServerInfo(IRecord serverInfoRecord)
        {
            // Reads the server name, time and market list from the body. For the market equal to
            // GlobalData.tradeMarket it also stores InitDate as GlobalData.tradeDate, so a 1004
            // push can change the trade date.
            var serverInfo = new ServerInfo();
            serverInfo.SrvName = serverInfoRecord.GetItem(20007).GetString();
            serverInfo.SrvTime = (long)serverInfoRecord.GetItem(20008).GetInt64();
            serverInfo.FinanceGrp = new List<Finance>();
            var granceGroup = serverInfoRecord.GetGroup(20052);

            // 市场信息表
            if (granceGroup != null)
            {
                Finance finance = null;
                IRecord financeRecord = null;
                for (int i = 0; i < granceGroup.RecordCount; i++)
                {
                    financeRecord = granceGroup.GetRecord(i);
                    finance = new Finance();
                    finance.FinanceMic = financeRecord.GetItem(20018).GetString();
                    finance.FinanceName = financeRecord.GetItem(20019).GetString();
                    finance.InitDate = (int)financeRecord.GetItem(75).GetInt32();
                    //交易商开市时间
                    finance.BusinessTime = (int)financeRecord.GetItem(20014).GetInt32();
                    //交易商实际市场时间
                    finance.Time = (int)financeRecord.GetItem(20146).GetInt32();
                    if (GlobalData.tradeMarket == finance.FinanceMic)
                    {
                        UcfContext.LogInfo("获取服务器时间成功" + finance.InitDate.ToString(), null);
                        GlobalData.tradeDate = finance.InitDate.ToString();
                    }
                    serverInfo.FinanceGrp.Add(finance);
                }
            }
            return serverInfo;
        }

        /// <summary>
        /// 批量获取交易数据
        /// </summary>
        /// <param name="spotData"></param>
        /// <param name="dataCount"></param>
        /// <param name="durationMins"></param>
        /// <param name="sharesPerHand"></param>
        public static void GetLatestTick(SpotData spotData, int dataCount, int durationMins, int sharesPerHand)
        {
            var formatMic = H5CommonData.FormatMicString(spotData.HqTypeCode);
            var handler = dicHandler[formatMic];
            var session = handler.Session;
            lock (handler)
            {
                // The request asks for dataCount ticks, with item 20041 set to 0 and item 105 set
                // to DateTime.Now.Minute, a value from 0 to 59.
                IHsCommMessage request = session.CreateMessage(3, 6004, 0);
                request.GetItem(48).SetString(spotData.ProdCode);
                request.GetItem(167).SetString(spotData.HqTypeCode);
                request.GetItem(20047).SetInt32((uint)dataCount);
                int now = DateTime.Now.Minute;
                request.GetItem(20041).SetInt32(0);
                request.GetItem(105).SetInt32((UInt32)now);
                IHsCommMessage response = session.SyncCall(request, 10000);
                IGroup marketDataGroup = response.GetGroup(106);
                // Transactions is created when missing, and new ticks are inserted in front of any
                // entries already there.
                if (spotData.Transactions == null)
                {
                    spotData.Transactions = new List<Transaction>();
                }
                if (marketDataGroup != null)
                {
                    IRecord record;
                    MarketInfo market = marketInfoList.FirstOrDefault(q => q.FinanceMic == spotData.MarketMic);
                    if (market == null)
                    {
                        UcfContext.LogInfo("marketInfo error", null);
                        return;
                    }
                    // The type is the first HQType whose code is contained in the product's
                    // HqTypeCode.
                    HQType hqtype = market.HQTypeGroup.FirstOrDefault(q => spotData.HqTypeCode.Contains(q.HQTypeCode));
                    int tempScale = hqtype.PXScale != 0 ? hqtype.PXScale : 1000;
                    // A lot size of 0 becomes 1, so the volume division below never divides by
                    // zero.
                    if (sharesPerHand == 0)
                    {
                        sharesPerHand = 1;
                    }
                    Transaction transaction;
                    for (int i = 0; i < marketDataGroup.RecordCount; i++)
                    {
                        record = marketDataGroup.GetRecord(i);
                        transaction = new Transaction();
                        transaction.businessTime = (long)(int)record.GetItem(20014).GetInt32();
                        transaction.hqPx = Convert.ToDecimal(record.GetItem(44).GetInt32()) / tempScale;
                        // Prices use the type's scale and volume uses the lot size: a raw volume
                        // of 2500 with 100 shares per hand gives 25.
                        transaction.businessAmount = Convert.ToDecimal(record.GetItem(387).GetInt64()) / sharesPerHand;
                        transaction.businessCount = (long)record.GetItem(8503).GetInt32();
                        transaction.businessDirection = (int)record.GetItem(109).GetInt32();
                        transaction.transKind = (int)record.GetItem(20135).GetInt32();
                        // Inserting each record at index 0 reverses the reply's order: records t1,
                        // t2, t3 end up as t3, t2, t1, ahead of older entries.
                        spotData.Transactions.Insert(0, transaction);
                    }
                }
                request.Dispose();
                response.Dispose();
            }
        }

        /// <summary>
        /// 获取tick数据以某个时间向前或向后返回多少条数据
        /// </summary>
        /// <param name="spotData"></param>
        /// <param name="date"></param>
        /// <param name="startPos"></param>
        /// <param name="searchDirection"></param>
        /// <param name="dataCount"></param>
        /// <param name="sharesPerHand"></param>
        public static void GetTickByDirection(SpotData spotData, int date, int startPos, SearchDirection searchDirection, int dataCount, int sharesPerHand)
        {
            // Follows the same flow as GetLatestTick, searching from date in searchDirection.
            var formatMic = H5CommonData.FormatMicString(spotData.HqTypeCode);
            var handler = dicHandler[formatMic];
            var session = handler.Session;
            lock (handler)
            {
                IHsCommMessage request = session.CreateMessage(3, 6005, 0);
                request.GetItem(48).SetString(spotData.ProdCode);
                request.GetItem(167).SetString(spotData.HqTypeCode);
                request.GetItem(20041).SetInt32((UInt32)date);
                request.GetItem(20046).SetInt32((UInt32)searchDirection);
                request.GetItem(20047).SetInt32((UInt32)dataCount);
                IHsCommMessage response = session.SyncCall(request, 10000);
                var marketDataGroup = response.GetGroup(106);
                if (spotData.Transactions == null)
                {
                    spotData.Transactions = new List<Transaction>();
                }
                if (marketDataGroup != null)
                {
                    if (sharesPerHand == 0)
                    {
                        sharesPerHand = 1;
                    }
                    IRecord r;
                    MarketInfo market = marketInfoList.FirstOrDefault(q => q.FinanceMic == spotData.MarketMic);
                    // The scale defaults to 1000, but the method returns early when no MarketInfo
                    // matches.
                    int tempScale = 1000;
                    if (market != null)
                    {
                        HQType type = market.HQTypeGroup.FirstOrDefault(q => spotData.HqTypeCode.Contains(q.HQTypeCode));
                        tempScale = type.PXScale != 0 ? type.PXScale : 1000;
                    }
                    else
                    {
                        UcfContext.LogInfo("marketInfo error", null);
                        return;
                    }

                    Transaction b;
                    for (int i = 0; i < marketDataGroup.RecordCount; i++)
                    {
                        r = marketDataGroup.GetRecord(i);
                        b = new Transaction();
                        b.businessTime = (long)(int)r.GetItem(20014).GetInt32();
                        b.hqPx = Convert.ToDecimal(r.GetItem(44).GetInt32()) / tempScale;
                        b.businessAmount = Convert.ToDecimal(r.GetItem(387).GetInt64()) / sharesPerHand;
                        b.businessCount = (long)r.GetItem(8503).GetInt32();
                        b.businessDirection = (int)r.GetItem(109).GetInt32();
                        b.transKind = (int)r.GetItem(20135).GetInt32();
                        // Ticks whose volume is zero are dropped.
                        if (b.businessAmount != 0)
                        {
                            spotData.Transactions.Insert(0, b);
                        }
                    }
                }
                request.Dispose();
                response.Dispose();
            }
        }


        /// <summary>
        /// 批量添加逐笔订阅
        /// </summary>
        /// <param name="listSpotSecu"></param>
        /// <param name="callBackFunc"></param>
        public static void AddSpotTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Grouping is by MarketMic as given, and the subscriptions run on a background task,
            // so the call returns at once and exceptions from the task never reach the caller.
            var groups = listSpotSecu.GroupBy(x => x.MarketMic);
            Task.Factory.StartNew(delegate
            {
                foreach (var mkList in groups)
                {
                    QuoteService.SubscribeTrans(mkList.Key, mkList.ToList(), callBackFunc);
                }
            });
        }

        /// <summary>
        /// 批量覆盖逐笔订阅
        /// </summary>
        /// <param name="listSpotSecu"></param>
        /// <param name="callBackFunc"></param>
        public static void OverSpotTransList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            var groups = listSpotSecu.GroupBy(x => x.MarketMic);
            Task.Factory.StartNew(delegate
            {
                foreach (var mkList in groups)
                {
                    QuoteService.OverwriteTrans(mkList.Key, mkList.ToList(), callBackFunc);
                }
            });
        }


        /// <summary>
        /// 取消逐笔订阅
        /// </summary>
        /// <param name="listSpotSecu"></param>
        /// <param name="callBackFunc"></param>
        public static void CancelSpotTrans(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Each product is cancelled separately on a background task, and the callback is
            // removed from that product's market only.
            var group = listSpotSecu.GroupBy(x => x.MarketMic);
            Task.Factory.StartNew(delegate
            {
                foreach (var singleMarket in group)
                {
                    foreach (var handle in singleMarket)
                    {
                        QuoteService.CancelTransCallback(handle, callBackFunc);
                    }
                }
            });
        }

        private static void SubscribeTrans(string mic, IEnumerable<SpotSecu> spotList, Action<SpotData> callBackFunc)
        {
            string formatMic = H5CommonData.FormatMicString(mic);
            MarketMessageHandler handler = dicHandler[formatMic];
            ConcurrentDictionary<string, Action<SpotData>> transCallback = handler.transActions;
            // Trade subscriptions lock the handler, while spot subscriptions lock subActions.
            lock (handler)
            {
                var session = handler.Session;
                var sub = session.CreateMessage(3, 4002, 0);
                byte[] tempTypeCode = Encoding.ASCII.GetBytes(formatMic);
                //head中的产品为必填项
                sub.GetHead().GetItem(7).SetRawData(tempTypeCode);
                // 0增量,1全量
                sub.GetItem(13).SetInt32(1);
                var subGruop = sub.SetGroup(20030);
                var codes = new List<string>();
                foreach (var v in spotList)
                {
                    // A code that is already subscribed only gains the callback, deduplicated by
                    // AddTransCallback, and no message is sent for it.
                    if (transCallback.ContainsKey(v.SecuCode))
                    {
                        AddTransCallback(v, callBackFunc);
                    }
                    else
                    {
                        var record = subGruop.AddRecord();
                        record.GetItem(48).SetString(v.SecuCode);
                        record.GetItem(167).SetString(mic);
                        transCallback.TryAdd(v.SecuCode, callBackFunc);
                        codes.Add(v.SecuCode);
                    }

                }
                // A message goes out only when at least one code was new.
                if (subGruop.RecordCount > 0)
                {
                    session.AsyncSend(sub);
                }
                sub.Dispose();
            }
        }

        private static void OverwriteTrans(string mic, IEnumerable<SpotSecu> spotList, Action<SpotData> callBackFunc)
        {
            var formatMic = H5CommonData.FormatMicString(mic);
            var handler = dicHandler[formatMic];
            ConcurrentDictionary<string, Action<SpotData>> strConcurrent = handler.transActions;
            // Overwrites run one at a time, since each may lock other markets while holding this one.
            lock (overwriteTransLock)
            lock (handler)
            {
                var session = handler.Session;
                var sub = session.CreateMessage(3, 4002, 0);
                byte[] tempTypeCode = Encoding.ASCII.GetBytes(formatMic);
                //head中的产品为必填项
                sub.GetHead().GetItem(7).SetRawData(tempTypeCode);
                // 0增量,1全量
                sub.GetItem(13).SetInt32(1);
                var subList = sub.SetGroup(20030);
                var codes = new List<string>();
                // When a code is new, this callback is removed once from every market, including
                // this one, before any code of this call is handled. A callback therefore ends up
                // following only the codes of the newest overwrite.
                if (spotList.Any(v => !strConcurrent.ContainsKey(v.SecuCode)))
                {
                    TryRemoveTrans(callBackFunc, "");
                }
                foreach (var v in spotList)
                {
                    // A code already in this market takes the callback and loses it in every other
                    // market. A new code is subscribed with this callback as its only entry.
                    if (strConcurrent.ContainsKey(v.SecuCode))
                    {
                        ReplaceTransCallback(v, callBackFunc);
                    }
                    else
                    {
                        var record = subList.AddRecord();
                        record.GetItem(48).SetString(v.SecuCode);
                        record.GetItem(167).SetString(mic);
                        strConcurrent.TryAdd(v.SecuCode, callBackFunc);
                        codes.Add(v.SecuCode);
                    }

                }
                if (subList.RecordCount > 0)
                {
                    session.AsyncSend(sub);
                }
                sub.Dispose();
            }
        }

        /// <summary>
        /// 发送取消逐笔的请求
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="spotSecu"></param>
        private static void CancelTrans(string mic, SpotSecu spotSecu)
        {
            // Cancels one code with item 13 set to 2, under the handler lock; the head carries no
            // market code.
            string formatMic = H5CommonData.FormatMicString(mic);
            var handler = dicHandler[formatMic];
            lock (handler)
            {
                var session = handler.Session;
                var cancel = session.CreateMessage(3, 4002, 0);
                cancel.GetItem(13).SetInt32(2);
                var record = cancel.SetGroup(20030).AddRecord();
                record.GetItem(48).SetString(spotSecu.SecuCode);
                record.GetItem(167).SetString(mic);
                session.AsyncSend(cancel);
                cancel.Dispose();
            }
        }

        /// <summary>
        /// 添加逐笔回调
        /// </summary>
        /// <param name="spotSecu"></param>
        /// <param name="callBackFunc"></param>
        private static void AddTransCallback(SpotSecu spotSecu, Action<SpotData> callBackFunc)
        {
            string c = H5CommonData.FormatMicString(spotSecu.MarketMic);
            ConcurrentDictionary<string, Action<SpotData>> transCallback = dicHandler[c].transActions;
            // A code without an entry gets the callback as its only delegate.
            if (!transCallback.ContainsKey(spotSecu.SecuCode))
            {
                transCallback.TryAdd(spotSecu.SecuCode, callBackFunc);
                return;
            }
            Delegate[] list = transCallback[spotSecu.SecuCode].GetInvocationList();
            // 如果这个代码还没有回调
            if (transCallback[spotSecu.SecuCode] == null || list == null || list.Length == 0)
            {
                Action<SpotData> temp;
                transCallback.TryRemove(spotSecu.SecuCode, out temp);
                transCallback.TryAdd(spotSecu.SecuCode, callBackFunc);
            }
            else
            {
                bool repeat = false;
                // Delegate equality compares both target and method, so the same method on the
                // same object is never added twice. With A present, adding A is ignored and adding
                // B gives A then B.
                foreach (Delegate x in list)
                {
                    Delegate y = callBackFunc;
                    if (x == y && x.Method == y.Method)
                    {
                        repeat = true;
                        break;
                    }
                }
                // 如果不重复就添加，否则忽略
                if (!repeat)
                {
                    transCallback[spotSecu.SecuCode] += callBackFunc;
                }
            }
        }

        /// <summary>
        /// 添加逐笔回调并移除其他市场中的同一回调
        /// </summary>
        /// <param name="spotSecu"></param>
        /// <param name="callBackFunc"></param>
        private static void ReplaceTransCallback(SpotSecu spotSecu, Action<SpotData> callBackFunc)
        {
            // The add comes first; then the callback is removed from every other market, with the
            // formatted code given here as the market to skip.
            string c = H5CommonData.FormatMicString(spotSecu.MarketMic);
            AddTransCallback(spotSecu, callBackFunc);
            TryRemoveTrans(callBackFunc, c);
        }

        /// <summary>
        /// 取消逐笔回调
        /// </summary>
        /// <param name="spotSecu"></param>
        /// <param name="callBackFunc"></param>
        private static void CancelTransCallback(SpotSecu spotSecu, Action<SpotData> callBackFunc)
        {
            string c = H5CommonData.FormatMicString(spotSecu.MarketMic);
            ConcurrentDictionary<string, Action<SpotData>> transCallback = dicHandler[c].transActions;
            string code = spotSecu.SecuCode;
            // An unknown code does nothing and sends nothing.
            if (!transCallback.ContainsKey(code))
            {
                return;
            }
            // 如果这个品种没有回调
            if (transCallback[code] == null || transCallback[code].GetInvocationList() == null ||
                transCallback[code].GetInvocationList().Length == 0)
            {
                CancelTrans(c, spotSecu);
                Action<SpotData> temp;
                transCallback.TryRemove(code, out temp);
            }
            else
            {
                // 如果存在这个回调函数就移除
                if (transCallback[code].GetInvocationList().Length != 0)
                {
                    // With A and B registered, removing A leaves B and sends nothing. Removing B
                    // then empties the entry, which sends a cancel and drops the key.
                    transCallback[code] -= callBackFunc;
                    // 没有需要回调就取消这个订阅
                    if (transCallback[code] == null || transCallback[code].GetInvocationList() == null ||
                        transCallback[code].GetInvocationList().Length == 0)
                    {
                        CancelTrans(c, spotSecu);
                        Action<SpotData> temp;
                        transCallback.TryRemove(code, out temp);
                    }
                }
            }
        }

        /// <summary>
        /// 创建逐笔数据
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static SpotData CreateTransData(IRecord a)
        {
            // Builds a fresh SpotData holding only the code, name, market and the trades of group
            // 20134.
            SpotData b = new SpotData();
            b.ProdCode = a.GetItem(48).GetString();
            b.ProdName = ChangeEncoding(a.GetItem(55).GetRawData());
            string formatMic = a.GetItem(167).GetString();
            b.HqTypeCode = formatMic;
            // The market number comes from the text before the first dot of the record's market
            // code; a missing entry throws.
            b.MarketNo = H5CommonData.MicMarketNoDic[formatMic.Split('.')[0]];
            if (b.Transactions == null)
            {
                b.Transactions = new List<Transaction>();
            }
            else
            {
                b.Transactions.Clear();
            }
            IGroup trans = a.GetGroup(20134);
            IRecord transRecord;
            Transaction d;
            for (int i = 0; i < trans.RecordCount; i++)
            {
                transRecord = trans.GetRecord(i);
                d = new Transaction();
                d.businessTime = (long)(int)transRecord.GetItem(20014).GetInt32();
                // Fixed divisors are used here, not the market's scale or lot size: a raw price of
                // 12345 gives 12.345 and a raw volume of 2500 gives 25.
                d.hqPx = Convert.ToDecimal(transRecord.GetItem(44).GetInt32()) / 1000;
                d.businessAmount = Convert.ToDecimal(transRecord.GetItem(387).GetInt64()) / 100;
                d.businessCount = (long)transRecord.GetItem(8503).GetInt32();
                d.businessDirection = (int)transRecord.GetItem(109).GetInt32();
                d.transKind = (int)transRecord.GetItem(20135).GetInt32();
                // Inserting at index 0 leaves the trades in reverse record order.
                b.Transactions.Insert(0, d);
            }
            return b;
        }

        /// <summary>
        /// 剔除逐笔的callback
        /// </summary>
        /// <param name="callBackFunc"></param>
        /// <param name="exceptMic"></param>
        public static void TryRemoveTrans(Action<SpotData> callBackFunc, string exceptMic = "")
        {
            try
            {
                // Works on a snapshot of the market keys. exceptMic must be in the formatted form
                // to be skipped.
                var loopList = dicHandler.Keys.ToList();
                // 排除指定市场
                if (!string.IsNullOrEmpty(exceptMic))
                {
                    loopList.Remove(exceptMic);
                }
                List<string> removeList = null;
                foreach (var dicSession in loopList)
                {
                    removeList = new List<string>();
                    ConcurrentDictionary<string, Action<SpotData>> temp = dicHandler[dicSession].transActions;
                    lock (temp)
                    {
                        // Codes holding the callback are collected first and changed afterwards,
                        // all within the same transActions lock.
                        foreach (var handle in temp)
                        {
                            Delegate[] list = temp[handle.Key].GetInvocationList();
                            foreach (Delegate x in list)
                            {
                                Delegate y = callBackFunc;
                                if (x == y && x.Method == y.Method)
                                {
                                    removeList.Add(handle.Key);
                                    break;
                                }
                            }
                        }
                        foreach (var stockCode in removeList)
                        {
                            temp[stockCode] -= callBackFunc;
                            if (temp[stockCode] == null || temp[stockCode].GetInvocationList() == null ||
                                temp[stockCode].GetInvocationList().Length == 0)
                            {
                                // A code left without callbacks is cancelled on the server and
                                // removed. CancelTrans takes the handler lock while this market's
                                // transActions lock is still held.
                                CancelTrans(dicSession, new SpotSecu(stockCode, dicSession));
                                temp.TryRemove(stockCode, out _);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// 同步请求获取分时趋势
        /// </summary>
        /// <param name="type"></param>
        /// <param name="code"></param>
        /// <param name="date"></param>
        /// <param name="dateOffset"></param>
        /// <param name="crc"></param>
        /// <param name="isExist"></param>
        /// <param name="minTime"></param>
        /// <returns></returns>
        public static List<Trend> SyncGetTrend(string type, string code, uint date, uint dateOffset, uint crc, bool isExist,
           uint minTime = 0)
        {
            // The formatted code finds the session and the MarketInfo, while type as passed goes
            // into the request.
            string format = H5CommonData.FormatMicString(type);
            var session = dicHandler[format].Session;
            List<Trend> result = new List<Trend>();
            IHsCommMessage request = session.CreateMessage(3, 6001, 0);
            request.GetItem(48).SetString(code);
            request.GetItem(167).SetString(type);
            request.GetItem(20041).SetInt32(date);
            request.GetItem(20015).SetInt32(crc);
            request.GetItem(20042).SetInt32(dateOffset);
            request.GetItem(10014).SetInt32(minTime);
            IHsCommMessage response = session.SyncCall(request, 10000);
            IGroup trendRecord = response.GetGroup(20043);
            UInt32 tempiErrNo = response.GetItem(20041).GetInt32();
            int tempScale = Convert.ToInt32(response.GetItem(72).GetInt32());
            if (trendRecord != null)
            {
                IRecord temp;
                Trend trend;
                decimal before = 0;
                decimal beforeBalance = 0;
                // Unlike GetKline, the MarketInfo is looked up by the formatted code. Without it
                // the method returns null, while a reply without trend records gives an empty
                // list.
                MarketInfo market = marketInfoList.FirstOrDefault(q => q.FinanceMic == format);
                if (market == null)
                {
                    UcfContext.LogInfo("marketInfo error", null);
                    return null;
                }
                HQType hqType = market.HQTypeGroup.FirstOrDefault();
                int scale = hqType.PXScale != 0 ? hqType.PXScale : 1000;
                for (int i = 0; i < trendRecord.RecordCount; i++)
                {
                    temp = trendRecord.GetRecord(i);
                    trend = new Trend();
                    trend.marketDate = (int)temp.GetItem(230).GetInt32();
                    trend.minTime = (int)temp.GetItem(10014).GetInt32();
                    trend.hqPx = Convert.ToDecimal(temp.GetItem(44).GetInt32()) / scale;
                    trend.avgPx = Convert.ToDecimal(temp.GetItem(49).GetInt64()) / scale;
                    trend.wavgPx = Convert.ToDecimal(temp.GetItem(50).GetInt64()) / scale;
                    decimal balance = (decimal)(long)temp.GetItem(8504).GetInt64();
                    // Cumulative balance and volume become per-minute values by subtracting the
                    // previous record: cumulative 100, 250, 400 gives 100, 150, 150.
                    trend.businessBalance = balance - beforeBalance;
                    beforeBalance = balance;
                    decimal totalAmount = Convert.ToDecimal(temp.GetItem(387).GetInt64());
                    trend.businessAmount = totalAmount - before;

                    if (before == -1 & isExist)
                    {
                        before = totalAmount;
                    }
                    else
                    {
                        before = totalAmount;
                        result.Add(trend);
                    }
                }
            }
            request.Dispose();
            response.Dispose();
            return result;
        }

        /// <summary>
        /// 获取5日分时
        /// </summary>
        /// <param name="HqTypeCode"></param>
        /// <param name="ProdCode"></param>
        /// <returns></returns>
        public static List<Trend> SynGetDay5Trend(string HqTypeCode, string ProdCode)
        {
            // Builds a five-day trend with the same delta conversion as SyncGetTrend, looking up
            // the MarketInfo by the formatted code.
            string formatMic = H5CommonData.FormatMicString(HqTypeCode);
            var session = dicHandler[formatMic].Session;
            List<Trend> result = new List<Trend>();

            IHsCommMessage request = session.CreateMessage(3, 6007, 0);
            request.GetItem(48).SetString(ProdCode);
            request.GetItem(167).SetString(HqTypeCode);
            IHsCommMessage response = session.SyncCall(request, 10000);
            IGroup trendRecord = response.GetGroup(20043);
            if (trendRecord != null)
            {
                IRecord temp;
                Trend b;
                decimal before = -1;
                decimal beforeBalance = -1;
                int date = 0;
                MarketInfo market = marketInfoList.FirstOrDefault(q => q.FinanceMic == formatMic);
                if (market == null)
                {
                    UcfContext.LogInfo("marketInfo error", null);
                    return null;
                }
                HQType hqType = market.HQTypeGroup.FirstOrDefault();
                int scale = hqType.PXScale != 0 ? hqType.PXScale : 1000;
                for (int i = 0; i < trendRecord.RecordCount; i++)
                {
                    temp = trendRecord.GetRecord(i);
                    b = new Trend();
                    b.marketDate = (int)temp.GetItem(20041).GetInt32();
                    if (date == 0)
                    {
                        date = b.marketDate;
                    }
                    else
                    {
                        // When the date changes, the running totals restart at 0, so the first
                        // minute of each later day reports its cumulative value: a first
                        // cumulative volume of 300 gives 300.
                        if (date != b.marketDate)
                        {
                            beforeBalance = 0;
                            before = 0;
                            date = b.marketDate;
                        }
                    }
                    b.minTime = (int)temp.GetItem(10014).GetInt32();
                    b.hqPx = Convert.ToDecimal(temp.GetItem(44).GetInt32()) / scale;
                    b.wavgPx = Convert.ToDecimal(temp.GetItem(50).GetInt64()) / scale;
                    decimal balance = (decimal)(long)temp.GetItem(8504).GetInt64();
                    b.businessBalance = balance - beforeBalance;
                    beforeBalance = balance;
                    decimal totalAmount = Convert.ToDecimal(temp.GetItem(387).GetInt64());
                    b.businessAmount = totalAmount - before;
                    before = totalAmount;
                    result.Add(b);
                }
                request.Dispose();
                response.Dispose();
            }
            return result;
        }
        public static List<StockBase> SynGetSortGroup(string formatedMic, List<StockBase> prodGrp, string sortFieldName,
           int sortType)
        {
            // formatedMic must already be formatted; it indexes dicHandler and fills the market
            // group directly.
            var session = dicHandler[formatedMic].Session;
            IHsCommMessage request = session.CreateMessage(3, 5001, 0);
            if (prodGrp != null)
            {
                var subGroup = request.SetGroup(20070);
                foreach (var v in prodGrp)
                {
                    var subRecord = subGroup.AddRecord();
                    subRecord.GetItem(48).SetString(v.ProdCode);
                    subRecord.GetItem(167).SetString(v.HqTypeCode);
                }
            }

            var market = request.SetGroup(20071).AddRecord();
            market.GetItem(167).SetString(formatedMic);
            if (!string.IsNullOrEmpty(sortFieldName))
            {
                request.GetItem(20066).SetString(sortFieldName);
            }
            request.GetItem(50002).SetInt32(0);
            if (prodGrp != null)
            {
                // The count item is sent only when a product list is given, and is set to its
                // size.
                request.GetItem(20047).SetInt32((UInt32)prodGrp.Count);
            }
            // sortType is cast to a byte, so in an unchecked context only its low eight bits are
            // sent: 257 becomes 1.
            request.GetItem(102).SetInt8((byte)sortType);
            IHsCommMessage response = session.SyncCall(request, 10000);
            //解析结果
            IGroup groupRes = response.GetGroup(20070);
            var pro = new List<StockBase>();
            if (groupRes != null)
            {
                IRecord recordRes = null;
                for (int i = 0; i < groupRes.RecordCount; i++)
                {
                    var p = new StockBase();
                    recordRes = groupRes.GetRecord(i);
                    p.ProdCode = recordRes.GetItem(48).GetString();
                    p.HqTypeCode = recordRes.GetItem(167).GetString();
                    // A name from pairCodeName wins over the name in the reply.
                    string str = pairCodeName.GetValue(p.ProdCode);
                    if (str == null)
                    {
                        str = recordRes.GetItem(55).GetString();
                    }
                    p.ProdName = str;
                    pro.Add(p);
                }
            }
            request.Dispose();
            response.Dispose();
            request = null;
            response = null;
            return pro;
        }

        public static void Querey()
        {
            // Column names and values are paired by position in the T2 query. Results come back
            // asynchronously to OnQueryDataReceived.
            var o = new List<string> { "prod_code", "init_date" };
            var p = new List<object>        {
                        GlobalData.UserId,
                        "5094"
                    };
            IT2ESBMessage request = null;
            try
            {
                request = UcfContext.T2.GetT2Esbmsg(305680, -1, -1, -1, -1);
                request.SystemNo = 2;
                UcfContext.T2.AsyncGetDataTable(request, new OnReceivedDataTableDelegate(OnQueryDataReceived), o, p);
            }
            catch (T2Exception e)
            {
                UcfContext.LogError(e.ToString(), null);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), null);
            }
            finally
            {
                // The message is released in finally, once the asynchronous call has been started
                // or has failed.
                UcfContext.T2.ReleaseT2Esbmsg(request);
            }
        }

        private static void OnQueryDataReceived(IT2ESBMessage a, DataTable b)
        {
            if (b == null)
            {
                return;
            }
            string strProdcode = null;
            string strName = null;
            foreach (DataRow tempRow in b.Rows)
            {
                strProdcode = tempRow["PROD_CODE"].ToString();
                strName = tempRow["STK_NAME"].ToString();
                // Only names of 21 characters or more are stored; a 20-character name is skipped,
                // so SynGetSortGroup falls back to the server's name for it.
                if (strName.Length >= 21)
                {
                    pairCodeName.Add(strProdcode, strName);
                }
            }

            // Runs for any table that is not null, even one with no rows.
            if (OninitComplete != null)
            {
                GlobalData.IsGetInfo = OninitComplete(b);
            }
        }
        /// <summary>
        /// 批量添加行情订阅
        /// </summary>
        /// <param name="listSpotSecu"></param>
        /// <param name="callBackFunc"></param>
        public static void AddSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Spot subscriptions run per market on a background task, grouped by MarketMic as
            // given.
            var groups2 = listSpotSecu.GroupBy(x => x.MarketMic);
            Task.Factory.StartNew(delegate
            {
                foreach (var mkList in groups2)
                {
                    QuoteService.SubscribeSpot(mkList.Key, mkList.ToList(), callBackFunc);
                }
            });
        }

        /// <summary>
        /// 添加需要订阅的个股
        /// 如果当前订阅已存在　则追加回调并重新订阅
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="spotList"></param>
        /// <param name="callBackFunc"></param>
        private static void SubscribeSpot(string mic, IEnumerable<SpotSecu> spotList, Action<SpotData> callBackFunc)
        {
            // Unlike SubscribeTrans, a code that already has callbacks is also put in the message,
            // so every listed code is requested again in full on each call.
            string formatMic = H5CommonData.FormatMicString(mic);
            MarketMessageHandler handler = dicHandler[formatMic];
            ConcurrentDictionary<string, Action<SpotData>> subCallback = handler.subActions;
            // The lock is the subActions dictionary, shared with ResubscribeMarket, OverwriteSpot
            // and TryRemoveSubscribe.
            lock (subCallback)
            {
                var session = handler.Session;
                var sub = session.CreateMessage(3, 4001, 0);
                byte[] tempTypeCode = Encoding.ASCII.GetBytes(formatMic);
                //head中的产品为必填项
                sub.GetHead().GetItem(7).SetRawData(tempTypeCode);
                // 0增量,1全量
                sub.GetItem(13).SetInt32(1);
                var subList = sub.SetGroup(20030);
                var codes = new List<string>();
                foreach (var v in spotList)
                {
                    // An existing entry gains the callback at most once, and a new code gets it as
                    // its only delegate.
                    if (subCallback.ContainsKey(v.SecuCode))
                    {
                        AddSubCallback(v, callBackFunc);
                        var record = subList.AddRecord();
                        record.GetItem(48).SetString(v.SecuCode);
                        record.GetItem(167).SetString(mic);
                        codes.Add(v.SecuCode);
                    }
                    else
                    {
                        var record = subList.AddRecord();
                        record.GetItem(48).SetString(v.SecuCode);
                        // 由于可以订阅同一个编码不同市场的情况，所有这里取的是当前进入的市场
                        record.GetItem(167).SetString(mic);
                        subCallback.TryAdd(v.SecuCode, callBackFunc);
                        codes.Add(v.SecuCode);
                    }
                }
                if (subList.RecordCount > 0)
                {
                    session.AsyncSend(sub);
                }
                sub.Dispose();
            }
        }


        /// <summary>
        /// 覆盖订阅：新品种订阅前先移除该回调的旧订阅
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="spotList"></param>
        /// <param name="callBackFunc"></param>
        private static void OverwriteSpot(string mic, IEnumerable<SpotSecu> spotList, Action<SpotData> callBackFunc)
        {
            // Exceptions are logged here and not thrown, so a failing market does not stop the
            // remaining markets of OverSpotSubList.
            try
            {
                string formatMic = H5CommonData.FormatMicString(mic);
                var handle = dicHandler[formatMic];
                var dicSession = handle.subActions;
                // Overwrites run one at a time, since each may lock other markets while holding
                // this one.
                lock (overwriteSpotLock)
                lock (dicSession)
                {
                    var session = handle.Session;
                    var sub = session.CreateMessage(3, 4001, 0);
                    byte[] tempTypeCode = Encoding.ASCII.GetBytes(formatMic);
                    //head中的产品为必填项
                    sub.GetHead().GetItem(7).SetRawData(tempTypeCode);
                    // 0增量,1全量
                    sub.GetItem(13).SetInt32(1);
                    var subGroup = sub.SetGroup(20030);
                    var codes = new List<string>();
                    // When a code is new, the callback leaves all its codes once, before any code
                    // of this call is handled; a code it still needs is then subscribed afresh.
                    if (spotList.Any(v => !dicSession.ContainsKey(v.SecuCode)))
                    {
                        TryRemoveSubscribe(callBackFunc, "");
                    }
                    foreach (var v in spotList)
                    {
                        // 已经订阅的添加订阅者
                        if (dicSession.ContainsKey(v.SecuCode))
                        {
                            // Adds the callback in this market and removes it from every other
                            // market.
                            ReplaceSubCallback(v, callBackFunc);
                        }
                        else
                        {
                            var record = subGroup.AddRecord();
                            record.GetItem(48).SetString(v.SecuCode);
                            // 由于可以订阅同一个编码不同市场的情况，所有这里取的是当前进入的市场
                            record.GetItem(167).SetString(mic);
                            dicSession.TryAdd(v.SecuCode, callBackFunc);
                            codes.Add(v.SecuCode);
                        }
                    }
                    // Only new codes produce a message.
                    if (subGroup.RecordCount > 0)
                    {
                        session.AsyncSend(sub);
                    }
                    sub.Dispose();
                }
            }
            catch (Exception e)
            {
                UcfContext.LogError(e.ToString(), null);
            }
        }

        /// <summary>
        /// 批量覆盖行情订阅
        /// </summary>
        /// <param name="listSpotSecu"></param>
        /// <param name="callBackFunc"></param>
        public static void OverSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Groups and runs on a background task as AddSpotSubList does, but each market
            // replaces the callback's earlier codes.
            var groups2 = listSpotSecu.GroupBy(x => x.MarketMic);
            Task.Factory.StartNew(delegate
            {
                foreach (var mkList in groups2)
                {
                    QuoteService.OverwriteSpot(mkList.Key, mkList.ToList(), callBackFunc);
                }
            });
        }

        /// <summary>
        /// 批量取消订阅
        /// </summary>
        /// <param name="listSpotSecu"></param>
        /// <param name="callBackFunc"></param>
        public static void CancelSpotSubList(IEnumerable<SpotSecu> listSpotSecu, Action<SpotData> callBackFunc)
        {
            // Each product is handled one at a time. The cancel for a code is sent only when that
            // code loses its last callback.
            var group = listSpotSecu.GroupBy(x => x.MarketMic);
            Task.Factory.StartNew(delegate
            {
                foreach (var singleMarket in group)
                {
                    foreach (var handle in singleMarket)
                    {
                        //根据产品代码取消订阅
                        QuoteService.CancelSubCallback(handle, callBackFunc);
                    }
                }
            });
        }

        /// <summary>
        /// Follows the same rules as CancelTransCallback, applied to spot callbacks; no lock is
        /// taken here.
        /// </summary>
        private static void CancelSubCallback(SpotSecu spotSecu, Action<SpotData> callBackFunc)
        {
            string formatMic = H5CommonData.FormatMicString(spotSecu.MarketMic);
            var handler = dicHandler[formatMic];
            ConcurrentDictionary<string, Action<SpotData>> dicSession = handler.subActions;
            string code = spotSecu.SecuCode;
            if (!dicSession.ContainsKey(code))
            {
                return;
            }
            // 如果这个品种没有回调
            if (dicSession[code] == null || dicSession[code].GetInvocationList() == null ||
                dicSession[code].GetInvocationList().Length == 0)
            {
                // An entry without delegates is cancelled and removed outright.
                CancelSubscribe(formatMic, new List<SpotSecu> { spotSecu });
                Action<SpotData> temp;
                dicSession.TryRemove(code, out temp);
            }
            else
            {
                // 如果存在这个回调函数就移除
                if (dicSession[code].GetInvocationList().Length != 0)
                {
                    // Removing the last delegate sends a cancel with the formatted code and drops
                    // the entry.
                    dicSession[code] -= callBackFunc;
                    // 没有需要回调就取消这个订阅
                    if (dicSession[code] == null || dicSession[code].GetInvocationList() == null ||
                        dicSession[code].GetInvocationList().Length == 0)
                    {
                        CancelSubscribe(formatMic, new List<SpotSecu> { spotSecu });
                        Action<SpotData> temp;
                        dicSession.TryRemove(code, out temp);
                    }
                }
            }
        }

        private static void CancelSubscribe(string mic, IEnumerable<SpotSecu> spotList)
        {
                // An empty list sends nothing. Otherwise all codes go in one cancel message with
                // item 13 set to 2, under the handler lock.
                if (spotList.Count() == 0)
                {
                    return;
                }
                string formatMic = H5CommonData.FormatMicString(mic);

                var handler = dicHandler[formatMic];
                lock (handler)
                {
                    var session = handler.Session;
                    var cancel = session.CreateMessage(3, 4001, 0);
                    cancel.GetItem(13).SetInt32(2);
                    var cancelGroup = cancel.SetGroup(20030);
                    foreach (var v in spotList)
                    {
                        var record = cancelGroup.AddRecord();
                        record.GetItem(48).SetString(v.SecuCode);
                        record.GetItem(167).SetString(mic);
                    }
                    session.AsyncSend(cancel);
                }
        }

        /// <summary>
        /// 添加行情回调
        /// </summary>
        /// <param name="spotSecu"></param>
        /// <param name="callBackFunc"></param>
        private static void AddSubCallback(SpotSecu spotSecu, Action<SpotData> callBackFunc)
        {
            string formatMic = H5CommonData.FormatMicString(spotSecu.MarketMic);
            ConcurrentDictionary<string, Action<SpotData>> subCallback = dicHandler[formatMic].subActions;
            if (!subCallback.ContainsKey(spotSecu.SecuCode))
            {
                subCallback.TryAdd(spotSecu.SecuCode, callBackFunc);
                return;
            }
            Action<SpotData> current;
            // TryGetValue reads the entry once, and a null or empty entry is replaced by the
            // callback.
            if (subCallback.TryGetValue(spotSecu.SecuCode, out current))
            {
                Delegate[] list = current == null ? null : current.GetInvocationList();
                if (list == null || list.Length == 0)
                {
                    subCallback.TryRemove(spotSecu.SecuCode, out current);
                    subCallback.TryAdd(spotSecu.SecuCode, callBackFunc);
                    return;
                }
                bool repeat = false;
                // Uses the same duplicate test as AddTransCallback: a delegate with an identical
                // target and method is not added again.
                foreach (Delegate x in list)
                {
                    Delegate y = callBackFunc;
                    if (x == y && x.Method == y.Method)
                    {
                        repeat = true;
                        break;
                    }
                }
                // 如果不重复就添加，否则忽略
                if (!repeat)
                {
                    subCallback[spotSecu.SecuCode] += callBackFunc;
                }
            }
            else
            {
                // Reached when the entry disappears between ContainsKey and TryGetValue, which
                // another thread can cause; the callback then becomes the only entry.
                subCallback.TryRemove(spotSecu.SecuCode, out current);
                subCallback.TryAdd(spotSecu.SecuCode, callBackFunc);
            }
        }

        /// <summary>
        /// 添加行情回调并移除其他市场中的同一回调
        /// </summary>
        /// <param name="spotSecu"></param>
        /// <param name="callBackFunc"></param>
        private static void ReplaceSubCallback(SpotSecu spotSecu, Action<SpotData> callBackFunc)
        {
            // Adds the callback here first, then strips it from all other markets.
            string formatMic = H5CommonData.FormatMicString(spotSecu.MarketMic);
            AddSubCallback(spotSecu, callBackFunc);
            TryRemoveSubscribe(callBackFunc, formatMic);
        }

        /// <summary>
        /// 剔除行情的callback
        /// </summary>
        /// <param name="callBackFunc"></param>
        /// <param name="exceptMic"></param>
        public static void TryRemoveSubscribe(Action<SpotData> callBackFunc, string exceptMic = "")
        {
            try
            {
                // Works as TryRemoveTrans does, but on the spot callbacks in subActions.
                var loopList = dicHandler.Keys.ToList();
                // 排除指定市场
                if (!string.IsNullOrEmpty(exceptMic))
                {
                    loopList.Remove(exceptMic);
                }
                List<string> removeList = null;
                foreach (var dicSession in loopList)
                {
                    removeList = new List<string>();
                    ConcurrentDictionary<string, Action<SpotData>> temp = dicHandler[dicSession].subActions;
                    lock (temp)
                    {
                        foreach (var handle in temp)
                        {
                            Delegate[] list = temp[handle.Key].GetInvocationList();
                            foreach (Delegate x in list)
                            {
                                Delegate y = callBackFunc;
                                if (x == y && x.Method == y.Method)
                                {
                                    removeList.Add(handle.Key);
                                    break;
                                }
                            }
                        }
                        foreach (var stockCode in removeList)
                        {
                            temp[stockCode] -= callBackFunc;
                            if (temp[stockCode] == null || temp[stockCode].GetInvocationList() == null ||
                                temp[stockCode].GetInvocationList().Length == 0)
                            {
                                // CancelSubscribe takes the handler lock while this market's
                                // subActions lock is still held.
                                CancelSubscribe(dicSession, new List<SpotSecu> { new SpotSecu(stockCode, dicSession) });
                                temp.TryRemove(stockCode, out _);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 获取异步报文对应的 数据
        /// </summary>
        /// <param name="response"></param>
        public static void getAsynQuote(IHsCommMessage response)
        {
            IGroup stockDataSetGroup = response.SetGroup(20030);
            stockDataSetGroup = response.GetGroup(20030);
            if (stockDataSetGroup != null)
            {
                int recordCount = stockDataSetGroup.RecordCount;
                SpotData data = null;
                for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
                {
                    data = CreateSpotData(stockDataSetGroup.GetRecord(recordIndex));
                }
                UcfContext.EventAggregator.Publish(data, true, PRIVIRIO.Controls.CONST.RequestNo.UPDATE_ASYN_QUOTE, new string[0]);
            }
        }

        /// <summary>
        /// 需要异步发送的请求
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="spotList"></param>
        public static void AsyncSendRequest(string mic, List<SpotSecu> spotList)
        {
            // Sends a 3001 request and awaits no reply. Replies to that function reach
            // session_OnReceivedEvent, where answer packets go on to getAsynQuote.
            var formatMic = H5CommonData.FormatMicString(mic);
            var session = dicHandler[formatMic].Session;
            IHsCommMessage request = session.CreateMessage(3, 3001, 0);
            IGroup subGroup = request.SetGroup(20030);
            foreach (var v in spotList)
            {
                IRecord subRecord = subGroup.AddRecord();
                subRecord.GetItem(48).SetString(v.SecuCode);
                subRecord.GetItem(167).SetString(mic);
            }
            session.AsyncSend(request);
        }

        /// <summary>
        /// 获取行情
        /// </summary>
        /// <param name="spotSecu"></param>
        /// <returns></returns>
        public static SpotData GetSpotQuote(SpotSecu spotSecu)
        {
            // Returns null when the reply holds no record.
            return GetSpotQuoteList2(spotSecu.MarketMic, new List<SpotSecu> { spotSecu }).FirstOrDefault();
        }

        /// <summary>
        /// 获取异步行情
        /// </summary>
        /// <param name="spotSecu"></param>
        public static void GetAsyncSpotQuote(SpotSecu spotSecu)
        {
            AsyncSendRequest(spotSecu.MarketMic, new List<SpotSecu> { spotSecu });
        }
        /// <summary>
        /// 根据市场加载市场下品种
        /// </summary>
        /// <param name="mic"></param>
        /// <returns></returns>
        public static List<SpotSecu> GetMarketDataList(string mic)
        {
            // An unregistered market gives an empty list, and the request is disposed right after
            // the call.
            var formatMic = H5CommonData.FormatMicString(mic);
            if (string.IsNullOrEmpty(mic) || !dicHandler.ContainsKey(formatMic))
            {
                return new List<SpotSecu>();
            }
            IHsCommMessage request = dicHandler[formatMic].Session.CreateMessage(3, 2003, 0);
            request.GetItem(167).SetString(mic);
            IHsCommMessage response = dicHandler[formatMic].Session.SyncCall(request, 10000);
            request.Dispose();
            request = null;
            IRecord record = response.GetBody();
            //市场代码
            string condition = record.GetItem(20018).GetString();
            var sortRes = new List<SpotSecu>();
            //解析结果
            IGroup groupRes = record.GetGroup(20030);
            if (groupRes != null)
            {
                IRecord recordRes = null;
                for (int i = 0; i < groupRes.RecordCount; i++)
                {
                    recordRes = groupRes.GetRecord(i);
                    if (recordRes == null)
                    {
                        continue;
                    }

                    // note 品种代码
                    string code = recordRes.GetItem(48).GetString();
                    //行情类型代码
                    string marketMic = recordRes.GetItem(167).GetString();
                    SpotSecu sp = new SpotSecu(code, condition);
                    sp.SecuCode = code;
                    sp.ProdName = recordRes.GetItem(55).GetString();
                    // Each product's HqTypeCode joins the market code from the reply body and the
                    // record's type code with a dot, so M and T give "M.T".
                    sp.HqTypeCode = condition + @"." + marketMic;
                    sp.SpecialMarker = (long)recordRes.GetItem(20100).GetInt64();
                    IGroup query = recordRes.GetGroup(20122);
                    sp.ChiSpellingGroup = new List<ChiSpelling>();
                    if (query != null)
                    {
                        IRecord r = null;
                        ChiSpelling p = null;
                        for (int j = 0; j < query.RecordCount; j++)
                        {
                            r = query.GetRecord(j);
                            p = new ChiSpelling();
                            p.chiSpelling = r.GetItem(20119).GetString();
                            sp.ChiSpellingGroup.Add(p);
                        }
                    }
                    sortRes.Add(sp);
                }
            }
            response.Dispose();
            response = null;
            return sortRes;
        }

        /// <summary>
        /// 获取快照
        /// </summary>
        /// <param name="spotSecuList"></param>
        /// <returns></returns>
        public static List<SpotData> GetSpotQuoteList(List<SpotSecu> spotSecuList)
        {
            // Null or empty input gives an empty list. Markets are queried one after another, in
            // order of first appearance.
            if (spotSecuList == null || spotSecuList.Count == 0)
            {
                return new List<SpotData>();
            }

            List<SpotData> result = new List<SpotData>();
            var groups2 = spotSecuList.GroupBy(x => x.MarketMic);
            foreach (var mkList in groups2)
            {
                result.AddRange(GetSpotQuoteList2(mkList.Key, mkList.ToList()));
            }
            return result;
        }

        /// <summary>
        /// 获取同一市场下品种的快照
        /// </summary>
        /// <param name="mic"></param>
        /// <param name="spotSecuList"></param>
        /// <returns></returns>
        private static List<SpotData> GetSpotQuoteList2(string mic, List<SpotSecu> spotSecuList)
        {
            List<SpotData> result = new List<SpotData>();
            var formatMic = H5CommonData.FormatMicString(mic);
            var session = dicHandler[formatMic].Session;
            IHsCommMessage request = session.CreateMessage(3, 3001, 0);
            IGroup subGroup = request.SetGroup(20030);
            foreach (var v in spotSecuList)
            {
                IRecord subRecord = subGroup.AddRecord();
                subRecord.GetItem(48).SetString(v.SecuCode);
                subRecord.GetItem(167).SetString(mic);
            }
            // This snapshot call waits at most 300 ms, far shorter than the other synchronous
            // calls here.
            IHsCommMessage response = session.SyncCall(request, 300);
            var responseGroup = response.GetGroup(20030);
            if (responseGroup != null)
            {
                int recordCount = responseGroup.RecordCount;
                SpotData data = null;
                for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
                {
                    data = CreateSpotData(responseGroup.GetRecord(recordIndex));
                    // levelMode reports the handler's current level, which becomes Level1 after
                    // ReLogin moves the market.
                    data.levelMode = dicHandler[formatMic].QuoteLevel;
                    result.Add(data);
                    data = null;
                }
                request.Dispose();
                response.Dispose();
                // The list passed in is cleared. Both public callers pass a fresh list, so their
                // callers' lists are left untouched.
                spotSecuList.Clear();
            }
            return result;
        }

        /// <summary>
        /// 创建快照行情记录
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private static SpotData CreateSpotData(IRecord record)
        {
            SpotData result = new SpotData();
            try
            {
                string issueDate = "";
                // A lot size of 0 becomes 1, and every volume-like field below divides by it.
                result.sharesPerHand = Convert.ToInt32(record.GetItem(72).GetInt32());
                if (result.sharesPerHand == 0)
                {
                    result.sharesPerHand = 1;
                }
                result.ProdCode = record.GetItem(48).GetString();
                result.ProdName = ChangeEncoding(record.GetItem(55).GetRawData());
                string formatMic = record.GetItem(167).GetString();
                result.HqTypeCode = formatMic;
                //行情的类型代码必须填，行情类型代码=市场mic.行情类型码
                result.MarketNo = H5CommonData.MicMarketNoDic.ContainsKey(formatMic.Split('.')[0]) ? H5CommonData.MicMarketNoDic[formatMic.Split('.')[0]] : -1;
                result.MarketMic = H5CommonData.FormatMicString(formatMic);
                MarketInfo market = marketInfoList.FirstOrDefault(q => q.FinanceMic == result.MarketMic);
                // Without a MarketInfo, only the lot size, code, name, market code and numbers are
                // filled.
                if (market == null)
                {
                    UcfContext.LogInfo("marketInfo error", null);
                    return result;
                }
                HQType hqType = market.HQTypeGroup.FirstOrDefault(q => formatMic.Contains(q.HQTypeCode));
                // A raw close of 10500 with scale 1000 becomes 10.5; a scale of 0 is read as 1000.
                int tempScale = hqType.PXScale != 0 ? hqType.PXScale : 1000;//如果为0则都取1000
                result.close = Convert.ToDecimal(record.GetItem(10204).GetInt32()) / tempScale;
                result.open = Convert.ToDecimal(record.GetItem(10018).GetInt32()) / tempScale;
                result.high = Convert.ToDecimal(record.GetItem(332).GetInt32()) / tempScale;
                // Decimal division keeps fractions: 150 shares with 100 per hand gives 1.5 lots.
                result.lastVol = Convert.ToDecimal(record.GetItem(30).GetInt32()) / result.sharesPerHand;
                result.low = Convert.ToDecimal(record.GetItem(333).GetInt32()) / tempScale;
                result.preClose = Convert.ToDecimal(record.GetItem(140).GetInt32()) / tempScale;
                result.realPreClose = result.preClose;
                var buyGroup = record.GetGroup(10068);
                var sellGroup = record.GetGroup(10069);
                if (buyGroup != null)
                {
                    // 买一价
                    var buyGroupRecord = buyGroup.RecordCount > 0 ? buyGroup.GetRecord(0) : null;
                    if (buyGroupRecord != null)
                    {
                        // The best bid takes its price from item 44, while the depth list below
                        // uses item 20067. Its size goes through integer division and drops the
                        // remainder: 250 with 100 per hand gives 2.
                        result.buypx = Convert.ToDecimal(buyGroupRecord.GetItem(44)
                            .GetInt32()) / tempScale;
                        // 买一量
                        result.buysize =
                            Convert.ToInt64(buyGroupRecord.GetItem(39).GetInt64()) /
                            result.sharesPerHand;
                    }
                }
                if (sellGroup != null)
                {
                    // 卖一价
                    var sellGroupRecord = (sellGroup.RecordCount > 0) ? sellGroup.GetRecord(0) : null;
                    if (sellGroupRecord != null)
                    {
                        // The best offer follows the same rules as the best bid, including the
                        // truncated size.
                        result.sellpx = Convert.ToDecimal(sellGroupRecord.GetItem(44)
                            .GetInt32()) / tempScale;
                        // 卖一量
                        result.sellsize = Convert.ToInt64(sellGroupRecord.GetItem(39)
                            .GetInt64()) / result.sharesPerHand;
                    }
                }
                // Change percent, amplitude, order percent and turnover ratio are taken unscaled.
                result.chg = Convert.ToDecimal((long)record.GetItem(20037).GetInt64()) / tempScale;
                result.chgPct = Convert.ToDecimal((int)record.GetItem(20038).GetInt32());
                result.last = Convert.ToDecimal(record.GetItem(31).GetInt32()) / tempScale;
                result.amplitude = Convert.ToDecimal(record.GetItem(46).GetInt32());
                result.orderPct = Convert.ToDecimal((int)record.GetItem(99).GetInt32());
                result.orderDiff = Convert.ToDecimal((long)record.GetItem(101).GetInt64()) / result.sharesPerHand;
                result.uppx = Convert.ToDecimal(record.GetItem(20028).GetInt32()) / tempScale;
                result.downpx = Convert.ToDecimal(record.GetItem(20029).GetInt32()) / tempScale;
                result.wavg = Convert.ToDecimal(record.GetItem(50).GetInt32()) / tempScale;
                result.invol = Convert.ToDecimal(record.GetItem(20033).GetInt64()) /   result.sharesPerHand;
                result.outvol = Convert.ToDecimal(record.GetItem(20034).GetInt64()) /  result.sharesPerHand;
                result.circulationShares =    Convert.ToDecimal(record.GetItem(110).GetInt64());
                result.totalShares =  Convert.ToDecimal(record.GetItem(20063).GetInt64());
                result.marketValue = Convert.ToDecimal(record.GetItem(91).GetInt64());
                result.circulationValue = Convert.ToDecimal(record.GetItem(111).GetInt64());
                result.turnoverRatio = Convert.ToDecimal(record.GetItem(97).GetInt32());
                result.pe =  Convert.ToDecimal((int)record.GetItem(20064).GetInt32()) / tempScale;
                result.dynPb = Convert.ToDecimal((int)record.GetItem(45).GetInt32()) / tempScale;
                result.dataTimeStamp =  Convert.ToInt64(record.GetItem(10178).GetInt64());
                // A failure reading the minutes is logged and leaves 0, without stopping the rest
                // of the record.
                try
                {
                    result.mins = Convert.ToInt32(record.GetItem(20059).GetInt32());
                }
                catch (Exception e)
                {
                    UcfContext.LogError(e.ToString(), null);
                    result.mins = 0;
                }

                // The volume ratio divides by both the lot size and the price scale: a raw 200000
                // with 100 per hand and scale 1000 gives 2.
                result.volRatio = Convert.ToDecimal(record.GetItem(34).GetInt32()) / result.sharesPerHand / tempScale;
                result.vol = Convert.ToInt64(record.GetItem(387).GetInt64()) / result.sharesPerHand;
                result.turnover = Convert.ToDecimal(record.GetItem(20150).GetInt64()) / tempScale;

                result.tolBuyAmount =  record.GetItem(10043).GetInt32();
                result.tolSellAmount =  record.GetItem(10044).GetInt32();
                result.fallCount =  record.GetItem(125).GetInt32();
                result.riseCount =  record.GetItem(124).GetInt32();
                result.memberCount =  record.GetItem(126).GetInt32();
                result.Amount =Convert.ToDecimal(record.GetItem(95).GetInt64()) / result.sharesPerHand;
                result.SettleMent = Convert.ToDecimal(record.GetItem(27).GetInt64()) / tempScale;
                result.PrevSettle = Convert.ToDecimal(record.GetItem(28).GetInt64()) / tempScale;
                // A double divided by an int stays a double, so this field keeps its fraction.
                result.AmountDelta = record.GetItem(123).GetDouble() / result.sharesPerHand;

                string tempStatus = record.GetItem(10135).GetString();
                // Status text is matched exactly; any other text leaves the default status.
                switch (tempStatus)
                {
                    case "停牌":
                        result.tradeStatus = TradeStatus.halt; break;
                    case "无行情":
                        result.tradeStatus = TradeStatus.noData; break;
                    case "未上市":
                        result.tradeStatus = TradeStatus.unlist; break;
                    case "终止上市":
                        result.tradeStatus = TradeStatus.unlistend; break;
                    case "交易":
                        result.tradeStatus = TradeStatus.normal; break;
                    case "暂停交易":
                        result.tradeStatus = TradeStatus.pasue; break;
                    case "暂停上市":
                        result.tradeStatus = TradeStatus.unlistpasue; break;
                    case "暂停":
                        result.tradeStatus = TradeStatus.delisting; break;
                    case "-":
                        result.tradeStatus = TradeStatus.none; break;
                }

                result.bidInfos = new List<BidOfferInfo>();
                result.offerInfos = new List<BidOfferInfo>();
                IGroup buy = record.GetGroup(10068);
                IGroup sale = record.GetGroup(10069);
                if (buy != null)
                {
                    for (int i = 0; i < buy.RecordCount; i++)
                    {
                        IRecord r = buy.GetRecord(i);
                        // Depth sizes are truncated by integer division, as for the best bid.
                        long qty = (long)r.GetItem(39).GetInt64() / result.sharesPerHand;
                        decimal price = Convert.ToDecimal(r.GetItem(20067).GetInt32()) / tempScale;
                        result.bidInfos.Add(new BidOfferInfo { Price = price, Amount = qty });
                    }
                }
                if (sale != null)
                {
                    for (int i = 0; i < sale.RecordCount; i++)
                    {
                        IRecord r = sale.GetRecord(i);
                        long qty = (long)r.GetItem(39).GetInt64() / result.sharesPerHand;
                        decimal price = Convert.ToDecimal(r.GetItem(20067).GetInt32()) / tempScale;
                        result.offerInfos.Add(new BidOfferInfo { Price = price, Amount = qty });
                    }
                }

                // On the issue day preClose is always 0, and the price limits are also 0 while no
                // open price has arrived.
                if (Database.AllStockList != null)
                {
                    Stock stock = Database.AllStockList.FirstOrDefault(q => q.ProdCode == result.ProdCode);
                    if (stock != null)
                    {
                        issueDate = stock.Issue_Date;
                        if (market.MarketDate.ToString() == issueDate)
                        {
                            result.preClose = 0;
                            //初始化未完成前 涨停跌停都为0
                            if (result.open == 0)
                            {
                                result.uppx = 0;
                                result.downpx = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any other exception is logged and the partly filled result is returned; nothing
                // is thrown to the caller.
                UcfContext.LogError(e.ToString(), null);
            }
            return result;
        }

        /// <summary>
        /// 字符转码
        /// </summary>
        /// <param name="stockName"></param>
        /// <returns></returns>
        public static string ChangeEncoding(byte[] stockName)
        {
            // Decodes the bytes as UTF-8. Invalid sequences become replacement characters, and a
            // null array throws ArgumentNullException.
            string temp = Encoding.UTF8.GetString(stockName);
            return temp;
        }
    }
}
