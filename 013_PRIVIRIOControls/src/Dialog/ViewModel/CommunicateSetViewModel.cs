/*
 * Keeps a dialog's connection settings for two kinds of server and writes every change to disk.
 * For H5 it keeps an editable list of host/port/weight endpoints, loaded and saved through the
 * shared static H5ServerViewModel.H5ServerVM, so InitH5Services must run before any edit or save.
 * The list is never left empty after loading or deleting: it falls back to a default host and
 * port. For T2 it reads endpoints from PrivirioT2Service.dll.config and a data directory from
 * config.ini, keeps proxy fields shared by the test, rewrite and save methods, and saves through
 * T2LinkOP. A speed test over H5 sessions updates endpoint icons and may raise H5SpeedComplete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using COM.Model;
using TORREBEX.Communication;
using TORREBEX.Communication.TCP;
using TORREBEX.Communication.TransferFormat;
using TORREBEX.Tools;
using Alnonex.Service.H5Sdk;
using TORREBEX.WPF.Core;
using System.Security.Cryptography;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    public partial class CommunicateSetViewModel : ViewModelBase
    {
        /// <summary>
        /// The list the dialog edits; GetEndpoints refills and returns this same instance rather
        /// than creating a new one.
        /// </summary>
        public ObservableCollection<H5Endpoint> Services { get; set; }

        public bool IsChanged { get { return true; } set { } }

        public CommunicateSetViewModel()
        {
            InitDefaultH5();
        }

        /// <summary>
        /// 字符串加密（加盐）
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string Str2Encrypt(string str)
        { 
           // Hashes the UTF-16 bytes of the input with SHA-512, giving 64 bytes, and then
           // overwrites eight fixed positions with fixed values before converting the result with
           // ByteConverter.GetString.
           SHA512 sha=new SHA512Managed();
           byte[] fromData=System.Text.Encoding.Unicode.GetBytes(str);
           byte[] targetData=sha.ComputeHash(fromData);
           //加“盐”
           targetData[32]=127;
           targetData[36]=34;
           targetData[27]=62;
           targetData[26]=37;
           targetData[11]=35;
           targetData[19]=40;
           targetData[20]=46;
           targetData[10]=36;
           string password=ByteConverter.GetString(targetData);
           return password;
        }

        /// <summary>
        /// 初始化传统H5服务地址
        /// </summary>
        private void InitDefaultH5()
        {
            // Fallback endpoint that GetEndpoints and DeleteService add, with weight 1, whenever
            // the list would otherwise be empty.
            DefultIp = "h5.example";
            // The port comes from two hex bytes parsed with IPPorts.DESC byte order, not from a
            // decimal literal.
            DefultPort = IpPortPaser.ParseIP(ByteConverter.Hex2Bytes("7DD8"), IPPorts.DESC);
        }

        public void ClearIcon()
        {
            // Icons are cleared only while the hub is breaking or broken; in any other state they
            // are left as they are.
            if (H5ServerViewModel.H5ServerVM.HubState == ConnectServerState.Breaking || H5ServerViewModel.H5ServerVM.HubState == ConnectServerState.Boken)
            {
                if (Services != null && Services.Count > 0)
                {
                    foreach (var item in Services)
                    {
                        item.IconPath = "";
                    }
                }
            }
        }
        /// <summary>
        ///初始化服务地址
        /// </summary>
        public void InitH5Services()
        {
            // Sets sys/isSet to 1 in config.ini before loading, so the flag is written even if a
            // later step throws.
            IniControl.getInstance("config.ini").WriteValue("sys", "isSet", "1");

            //如果xml配置文件不存在则创建文件和链接串
            H5ServerViewModel.H5ServerVM = new H5ServerViewModel();
            // A new shared instance replaces the static one first, because GetEndpoints and
            // SaveH5ServiceToFile both read H5ServerVM.
            H5ServerViewModel.H5ServerVM.CreateIni();
            //从内存里面拿地址
            Services = new ObservableCollection<H5Endpoint>();
            // GetEndpoints clears and refills the collection created just above and returns that
            // same object, so this assignment keeps it.
            Services = GetEndpoints();

        }

        public void SetDefultIpPort(string ip, ushort port) {
            DefultIp = ip;
            DefultPort = port;
        }
        #region 功能
        /// <summary>
        /// 删除一个H5服务地址
        /// </summary>
        /// <param name="h5service"></param>
        public void DeleteService(H5Endpoint h5service)
        {

            // If the item is not in the list, Remove does nothing and the save below still runs.
            this.Services.Remove(h5service);

            if (this.Services.Count == 0)
            {
                // Deleting the last endpoint puts the default back, so the list is never empty
                // after a delete.
                this.Services.Add(new H5Endpoint() { Host = DefultIp, Port = DefultPort, Weight = 1 });
            }


            SaveH5ServiceToFile();
        }
        /// <summary>
        /// 修改一个H5服务地址
        /// </summary>
        /// <param name="h5service"></param>
        public void ChangeService(H5Endpoint h5service)
        {
            // Endpoints are matched by host and port only; when nothing matches, nothing changes
            // but the file is still rewritten.
            var temp = Services.FirstOrDefault(s => s.Host == h5service.Host && s.Port == h5service.Port);
            if (temp != null)
            {
                temp.Weight = h5service.Weight;
            }

            SaveH5ServiceToFile();
        }
        /// <summary>
        /// 新增一个H5服务地址
        /// </summary>
        /// <param name="h5service"></param>
        public void AddService(H5Endpoint h5service)
        {

            // A host/port pair that is already listed is not added again, and the weight of the
            // new item is dropped; the save runs in either case.
            if (this.Services.Any(s => s.Host == h5service.Host && s.Port == h5service.Port) == false)
            {
                this.Services.Add(h5service);
            }
            SaveH5ServiceToFile();

        }

        public void SaveH5ServiceToFile()
        {
            H5ServerViewModel.H5ServerVM.WriteIniH5Service(Services);
        }

        public void MeasureVelocimetry(List<H5Session> sessionList)
        {
            try
            {
                

                // The local reference is dropped once DoIt returns; results come back only through
                // speedOnCompleteEvent. Any exception from building or running the test is caught
                // and ignored.
                H5SpeedTest speedTest = new H5SpeedTest(sessionList);
                speedTest.OnComplete += speedOnCompleteEvent;
                speedTest.DoIt();
                speedTest = null;
            }
            catch { 
            
            }
        }
        #endregion


        public event Action H5SpeedComplete;

        public void speedOnCompleteEvent(object sender, EventArgs e){
            
            try
            {
                // Icons are refreshed from the good and bad line counts before the checks below
                // decide whether to raise the event.
                UpdateIconPath(H5ServerViewModel.H5ServerVM.GoodLine, H5ServerViewModel.H5ServerVM.BadLine);

                // H5SpeedComplete fires when the server state is breaking or broken, when GoodLine
                // is 3 or less, or when no window is visible. With a healthy state, GoodLine 5 and
                // a visible window, it does not fire.
                if (H5ServerViewModel.H5ServerVM.GetServerState == ConnectServerState.Breaking ||
                    H5ServerViewModel.H5ServerVM.GetServerState == ConnectServerState.Boken)//连接异常
                {
                    H5SpeedComplete();
                }
                else if (H5ServerViewModel.H5ServerVM.GoodLine <= 3)//不理想网络
                {
                    H5SpeedComplete();
                }
                else if (window == null || !window.IsVisible)
                {
                    H5SpeedComplete();
                }

            }
            catch { 
            }
        }


        #region 内部处理方法
        /// <summary>
        /// 将文件解析为H5服务地址列表
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<H5Endpoint> GetEndpoints()
        {
            // Services must already be non-null here; InitH5Services creates it before calling.
            Services.Clear();
            var temp = H5ServerViewModel.H5ServerVM.GetAllH5Endpo();
            foreach (var itmp in temp)
            {
                Services.Add(itmp);
            }
            //如果没有配置H5
            if (Services.Count == 0)
            {
                // An empty stored configuration yields just the default endpoint with weight 1.
                Services.Add(new H5Endpoint() { Host = DefultIp, Port = DefultPort, Weight = 1 });
            }
            return Services;
        }
        #endregion
        #region 连接T2----------------------------------------
         //绑定列表显示控件中的类型
        public ObservableCollection<string> OblistT2EndPoint { get; set; }
        /// <summary>
        /// File names found in the T2 data directory, filled by InitT2Services.
        /// </summary>
        public ObservableCollection<string> OblistT2FileName { get; set; }


        /// <summary>
        /// 是否自动重连
        /// </summary>
        public bool IsAutoConnectT2 { get; set; }

        /// <summary>
        /// 重连间隔时间，单位为s
        /// </summary>
        public uint ReconnectInterval { get; set; }

        /// <summary>
        /// 重连超时时间，单位为s
        /// </summary>
        public uint ReconnectTimeout { get; set; }

        internal string ProxyType { get; set; }

        public string LocalT2FilePath { get; set; }

        public string T2FileName { get; set; }

        /// <summary>
        /// 初始化T2通信参数
        /// </summary>
        /// <param name="t2configer"></param>
        private void InitT2Para(T2Configuration t2configer)
        {
            IsAutoConnectT2 = t2configer.IsAutoConnect;
            ReconnectInterval = t2configer.ReconnectInterval;
            ReconnectTimeout = t2configer.ReconnectTimeout;

            // A non-null ProxyInfo turns the proxy on; the type is then always "socket4", whatever
            // the configuration holds.
            isProxy = (t2configer.ProxyInfo != null);
            if (isProxy)
            {
                proxyType = "socket4";

                proxyIP = t2configer.ProxyInfo.IP;
                proxyPoint = (int)t2configer.ProxyInfo.Point;
                proxyAccount = t2configer.ProxyInfo.Account;
                proxyPWD = t2configer.ProxyInfo.AccountPWD;
            }

            safeLevel = t2configer.SafeLevel;
            clientId = t2configer.ClientId;

            commPwd = t2configer.CommPassWord;
            certFile = t2configer.CertificateFile;
            certPwd = t2configer.CertificatePassword;
        }

        /// <summary>
        /// 初始化T2服务地址
        /// </summary>
        private void InitT2Services()
        {
            // Both lists are recreated on each call, so earlier entries are dropped.
            OblistT2EndPoint = new ObservableCollection<string>();
            OblistT2FileName = new ObservableCollection<string>();

            T2Configuration t2conifger;

            string exeConfigFile = System.IO.Directory.GetCurrentDirectory() + @"\PrivirioT2Service.dll.config";

            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();
            configFile.ExeConfigFilename = exeConfigFile;
            System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
            KeyValueConfigurationCollection kcc = config.AppSettings.Settings;

            // The AlternateEndpoints key must exist in PrivirioT2Service.dll.config; its value is
            // a semicolon-separated endpoint list.
            string endpoints = kcc["AlternateEndpoints"].Value;
            t2conifger = new T2Configuration(endpoints);
            InitT2Para(t2conifger);
            // Each ';'-separated piece becomes one list entry as written; a trailing ';' adds an
            // empty entry.
            string[] endpointsItems = endpoints.Split(';');
            foreach (string item in endpointsItems)
            {
                OblistT2EndPoint.Add(item);
            }
            //从Ini配置文件中初始化文件路径
            string iniPath = System.IO.Directory.GetCurrentDirectory() + @"\config.ini";//配置文件路径;
            string dataFilePath = IniControl.getInstance(iniPath).ReadValue("SETTING", "DataFilePath");
            if (string.IsNullOrEmpty(dataFilePath))
            {
                // When config.ini has no data directory, the default is used and written back, so
                // later reads and SaveT2ServiceToFile find it.
                dataFilePath =T2Server.DefaultFileDir;
                IniControl.getInstance(iniPath).WriteValue("SETTING", "DataFilePath", dataFilePath);
            }

            // A missing directory leaves the file-name list empty without raising an error.
            if (Directory.Exists(dataFilePath))
            {
                System.IO.DirectoryInfo theFolder = new DirectoryInfo(dataFilePath);
                FileInfo[] dirInfo = theFolder.GetFiles();
                foreach (FileInfo fileInfo in dirInfo)
                {
                    OblistT2FileName.Add(fileInfo.Name);
                }

            }

            //从文件中获取标识，以确定从哪个文件中获取下列章节标示的值
            string temPath = IniControl.getInstance(iniPath).ReadValue("SETTING", "ConfigFileInfo");
            if (string.IsNullOrEmpty(temPath))
            {
                // The directory and the file name are joined with no separator, so the result lies
                // inside the directory only when dataFilePath ends with one: "dir\" plus "a.cfg"
                // gives "dir\a.cfg".
                temPath = dataFilePath + T2Server.DefaultCfileName;
            }
            else
            {
                temPath = dataFilePath + temPath;
            }
            // GetFullPath resolves a relative result against the current directory.
            LocalT2FilePath = Path.GetFullPath(temPath);
            T2FileName = Path.GetFileName(LocalT2FilePath);            
        }

        /// <summary>
        /// 提取T2连接服务地址
        /// </summary>
        /// <returns></returns>
        private string GetT2Server()
        {
            string endpoints = null;

            string exeConfigFile = System.IO.Directory.GetCurrentDirectory() + @"\PrivirioT2Service.dll.config";

            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();
            configFile.ExeConfigFilename = exeConfigFile;
            System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
            KeyValueConfigurationCollection kcc = config.AppSettings.Settings;

            endpoints = kcc["AlternateEndpoints"].Value;

            if (isProxy)
            {
                foreach (string ends in endpoints.Split(';'))
                {
                    endpoints = endpoints.Replace(ends, proxyType + @"://" + proxyIP + ":" + proxyPoint);
                }
            }

            return endpoints;
        }


        /// <summary>
        /// 测试T2连接
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="licenseFlag">0：文件C；1：T2授权码</param>
        /// <param name="fileOrLicenseNo"></param>
        /// <returns></returns>
        internal string TestT2Link(string endPoint, int licenseFlag, string fileOrLicenseNo)
        {
            // Passes an empty port, so endPoint must carry whatever address form
            // T2LinkOP.unitT2Link accepts without a separate port.
            return TestT2Link(endPoint, "", licenseFlag, fileOrLicenseNo);
        }

        /// <summary>
        /// 测试T2连接
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="point"></param>
        /// <param name="licenseFlag">0：文件C；1：T2授权码</param>
        /// <param name="fileOrLicenseNo"></param>
        /// <returns></returns>
        internal string TestT2Link(string ip, string point, int licenseFlag, string fileOrLicenseNo)
        {
            T2Client proxyClient = null;
            // A proxy client is built only when the proxy is on; otherwise null is passed and the
            // link is tested directly.
            if (isProxy)
            {
                proxyClient=new T2Client(proxyType, proxyIP, proxyPoint, proxyAccount, proxyPWD);
            }

            return T2LinkOP.unitT2Link(ip, point, proxyClient, licenseFlag, fileOrLicenseNo);
        }

        /// <summary>
        /// 导入文件C
        /// </summary>
        /// <param name="sourceName"></param>
        /// <returns></returns>
        internal string ImprotT2LicenseFile(string sourceName)
        {
            return T2LinkOP.ImprotT2LicenseFile(sourceName);
        }

        /// <summary>
        /// 新增、修改Proxy信息
        /// </summary>
        /// <param name="ip">无Proxy时，传入为null，其余情况，传入实际值</param>
        /// <param name="point">无Proxy时，传入为null，其余情况，传入实际值</param>
        /// <param name="account"></param>
        /// <param name="pwd"></param>
        internal void SetProxy(string ip, string point, string account, string pwd)
        {
            // A null ip only turns the proxy off; the old proxy values stay stored. proxyType is
            // never set here and keeps whatever InitT2Para gave it.
            if (null == ip)
            {
                this.isProxy = false;
            }
            else
            {
                this.isProxy = true;

                this.proxyIP = ip;
                // int.Parse throws when ip is non-null and point is null or not a number, and in
                // that case isProxy has already been set to true.
                this.proxyPoint = int.Parse(point);
                this.proxyAccount = account;
                this.proxyPWD = pwd;
            }
        }

        /// <summary>
        /// 保存配置至文件
        /// </summary>
        public void ChangeT2Server(string oldValue, string newValue)
        {
            // Every entry equal to oldValue is replaced, duplicates included; when there is no
            // match the file is still saved unchanged.
            for (int i = 0; i < OblistT2EndPoint.Count; ++i)
            {
                if (OblistT2EndPoint[i].Equals(oldValue))
                {
                    OblistT2EndPoint[i] = newValue;
                }
            }

            SaveT2ServiceToFile(T2FileName, false);
        }

        /// <summary>
        /// 保存T2配置
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="changeIP"></param>
        /// <returns>保存成功与否</returns>
        internal void SaveT2ServiceToFile(string fileName, bool changeIP)
        {
            string iniPath = System.IO.Directory.GetCurrentDirectory() + @"\config.ini";//配置文件路径;
            //从文件中获取标识，以确定从哪个文件中获取下列章节标示的值
            string temPath = IniControl.getInstance(iniPath).ReadValue("SETTING", "DataFilePath");
            // Unlike InitT2Services, this join adds a backslash: "dir" plus "t2.cfg" gives
            // "dir\t2.cfg".
            string fullName = temPath + @"\" + fileName;

            bool ret = T2LinkOP.SaveT2ServiceToFile(fullName,
                                                    OblistT2EndPoint,
                                                    isProxy, proxyType, proxyIP, proxyPoint, proxyAccount, proxyPWD,
                                                    IsAutoConnectT2, ReconnectInterval, ReconnectTimeout, changeIP);

            // Only a successful save records the file name in ConfigFileInfo and updates
            // LocalT2FilePath and T2FileName; a failed save leaves all three as they were.
            if (ret)
            {
                IniControl.getInstance(iniPath).WriteValue("SETTING", "ConfigFileInfo", fileName);
                LocalT2FilePath = Path.GetFullPath(fullName);
                T2FileName = Path.GetFileName(LocalT2FilePath);
            }
        }      
        #endregion

        /// <summary>
        /// 手动连接，取代EirtT2Service.dll.config中设置
        /// </summary>
        private string proxyType;
        /// <summary>
        /// Proxy settings are filled by InitT2Para or SetProxy and read by GetT2Server, TestT2Link
        /// and SaveT2ServiceToFile.
        /// </summary>
        internal bool isProxy;
        internal string proxyIP;
        internal int proxyPoint;
        internal string proxyAccount;
        internal string proxyPWD;

        /// <summary>
        /// Copied from the T2 configuration by InitT2Para and not changed anywhere else in this
        /// class.
        /// </summary>
        internal string safeLevel;
        internal string clientId;
        internal string commPwd;
        internal string certFile;
        internal string certPwd;
        /// <summary>
        /// Default H5 endpoint, set by InitDefaultH5 or SetDefultIpPort.
        /// </summary>
        private string DefultIp;
        private ushort DefultPort;
        private bool isFirst = true;
        private string lastIp;
        private string lastPort;
    }
}
