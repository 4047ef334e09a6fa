/*
 * Loads and saves H5 server settings as an XML list of H5Session records in a file under the
 * application base directory, with account and password encrypted on disk. Deserialize reads the
 * list and decrypts User and Passwd in place. It then copies the first record's proxy settings
 * into QuoteService's static fields. GetH5Server wraps Deserialize in a lock. SaveH5SessioList
 * encrypts the same objects before writing and puts the plaintext back afterwards, so callers keep
 * usable credentials. Market, Service and Sdkproxy are nested records whose XML attributes shape
 * the file, and the live ISession on H5Session is never written to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using Alnonex.H5.SDK;
using Alnonex.Framework.H5Common;
using COM.Model;
using TORREBEX.WPF.Core;

namespace Alnonex.Service.H5Sdk
{
    /// <summary>
    /// H5服务器配置
    /// </summary>
    [Serializable]
    public class H5Session
    {
        /// <summary>
        /// 用户账户
        /// </summary>
        private string user;
        /// <summary>
        /// Held as plaintext in memory but stored encrypted in the file; Deserialize decrypts it
        /// and SaveH5SessioList encrypts it, and Passwd is handled the same way.
        /// </summary>
        public string User
        {
            get { return user; }
            set { user = value; }
        }

        /// <summary>
        /// key
        /// </summary>
        private string appkey;
        public string Appkey
        {
            get { return appkey; }
            set { appkey = value; }
        }

        /// <summary>
        /// secret
        /// </summary>
        private string appsecret;
        public string Appsecret
        {
            get { return appsecret; }
            set { appsecret = value; }
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        private string _passwd;
        public string Passwd
        {
            get { return _passwd; }
            set { _passwd = value; }
        }

        /// <summary>
        /// Sdk服务地址
        /// </summary>
        private string _ip;
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        /// <summary>
        /// Sdk端口
        /// </summary>
        private ushort _port;
        /// <summary>
        /// Being a ushort, the XML value must fall in 0–65535; anything else makes the whole read
        /// throw, and Deserialize then returns an empty list.
        /// </summary>
        public ushort Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// 用户级别
        /// </summary>
        private QuoteLevel level;
        public QuoteLevel Level
        {
            get { return level; }
            set { level = value; }
        }
        
        /// <summary>
        /// 市场集合
        /// </summary>
        private List<Market> markets;
        /// <summary>
        /// Each Market becomes one child element whose text content is its Mic.
        /// </summary>
        public List<Market> Markets
        {
            get { return markets; }
            set { markets = value; }
        }
        
        /// <summary>
        /// 服务器集合
        /// </summary>
        private List<Service> services;
        public List<Service> Services
        {
            get { return services; }
            set { services = value; }
        }
        
        /// <summary>
        /// 代理
        /// </summary>
        private Sdkproxy sdkproxy;
        public Sdkproxy Sdkproxy
        {
            get { return sdkproxy; }
            set { sdkproxy = value; }
        }

        private ISession session;
        /// <summary>
        /// The runtime session is kept out of the XML, so a freshly loaded H5Session has a null
        /// Session until one is assigned.
        /// </summary>
        [XmlIgnoreAttribute]
        public ISession Session
        {
            get { return session; }
            set { session = value; }
        }
        
    }

    /// <summary>
    /// H5服务器配置(市场)
    /// </summary>
    [Serializable]
    public class Market
    {
        private string mic;
        /// <summary>
        /// XmlText makes the code the element's content rather than an attribute or child element.
        /// </summary>
        [XmlText]
        public string Mic
        {
            get { return mic; }
            set { mic = value; }
        }
    }

    /// <summary>
    /// H5服务器配置(服务器)
    /// </summary>
    [Serializable]
    public class Service
    {
        private string _ip;
        /// <summary>
        /// Ip, Port and Name are written as attributes of each Service element.
        /// </summary>
        [XmlAttribute]
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        private ushort _port;
        [XmlAttribute]
        public ushort Port
        {
            get { return _port; }
            set { _port = value; }
        }

        private string name;
        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    /// <summary>
    /// H5服务器配置(代理)
    /// </summary>
    [Serializable]
    public class Sdkproxy
    {
        private string _ip;
        [XmlAttribute]
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        /// <summary>
        /// Unlike the other ports this one is a string, which Deserialize converts with
        /// Convert.ToUInt16.
        /// </summary>
        private string _port;
        [XmlAttribute]
        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }

        private string _user;
        [XmlAttribute]
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// This must match an SDKProxyType member name exactly, because Enum.Parse is called
        /// without ignoring case.
        /// </summary>
        private string _type;
        [XmlAttribute]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
    
    /// <summary>
    /// H5服务器配置管理器
    /// </summary>
    public static class H5SdkConfigManager
    {
        /// <summary>
        /// 配置文件的物理路径
        /// </summary>
        private static readonly string H5_SERVER_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PrivirioConfig.H5ServerPath);

        /// <summary>
        /// The field initializer for H5_SERVER_PATH runs before this body, so this check only logs
        /// an error and does not stop later reads or writes.
        /// </summary>
        static H5SdkConfigManager()
        {
            // 从配置文件中获得H5SERVER配置文件地址             
            if (string.IsNullOrEmpty(PrivirioConfig.H5ServerPath))
            {
                UcfContext.LogError("读取配置错误 没有读取到H5配置 路径为空");
            }
        }

        /// <summary>
        /// 读取配置文件加载配置，主要获取权限，服务器列表, 支持多线程
        /// </summary>
        /// <returns></returns>
        static object locker = new object();
        /// <summary>
        /// The lock makes concurrent callers take turns. Each call rereads the file and returns a
        /// new list, so sessions are not shared between calls.
        /// </summary>
        public static List<H5Session> GetH5Server()
        {
            lock (locker)
            {
                return Deserialize();
            }
        }

        public static void XmlSerializeToFile(H5Session session, string path)
        {
            // This writes to H5_SERVER_PATH and ignores the path argument. It is saved as a list
            // of one, encrypted, so that Deserialize reads it back.
            SaveH5SessioList(new List<H5Session> { session });
        }

        /// <summary>
        /// 序列化H5配置对象至XML流
        /// </summary>
        /// <param name="stm"></param>
        /// <param name="obj"></param>
        private static void XmlSerializeToStream(Stream stm, H5Session obj)
        {
            if (obj == null)
            {
                UcfContext.LogError("没有任何配置 不序列化");
                return;
            }

            var xmlSerializer = new XmlSerializer(obj.GetType());
            var wsettings = new XmlWriterSettings();
            wsettings.Indent = true;
            wsettings.NewLineChars = "\r\n";
            wsettings.IndentChars = "    ";
            // The output is indented with four spaces and uses CRLF line breaks.
            using (XmlWriter writer = XmlWriter.Create(stm, wsettings))
            {
                xmlSerializer.Serialize(writer, obj);
                writer.Close();
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <returns></returns>
        public static List<H5Session> Deserialize()
        {
            List<H5Session> h5SessionList = new List<H5Session>();
            // A missing file yields an empty list, not null.
            if (!File.Exists(H5_SERVER_PATH))
            {
                UcfContext.LogError("没有H5Serever的配置文件");
                return h5SessionList;
            }

            try
            {
                using (FileStream fs = new FileStream(H5_SERVER_PATH, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<H5Session>));
                    h5SessionList = serializer.Deserialize(fs) as List<H5Session>;

                    // A null or empty result is returned without touching the proxy settings.
                    if (h5SessionList == null || h5SessionList.Count == 0)
                    {
                        UcfContext.LogError("H5Serever的配置文件 为空");
                        return h5SessionList;
                    }
                    // Only non-empty values are decrypted. The list's own objects are overwritten,
                    // so the returned sessions carry plaintext.
                    foreach (H5Session H5Session in h5SessionList)
                    {
                        if (!string.IsNullOrEmpty(H5Session.User))
                        {
                            // 解密账户信息
                            H5Session.User = EncryptHelper.Instance.DecryptString(H5Session.User);
                        }
                        if (!string.IsNullOrEmpty(H5Session.Passwd))
                        {
                            // 解密密码信息
                            H5Session.Passwd = EncryptHelper.Instance.DecryptString(H5Session.Passwd);
                        }
                    }                  

                    // Only the first session's proxy is used. Its values go into process-wide
                    // static fields on QuoteService, which each successful load overwrites.
                    Sdkproxy proxy = h5SessionList[0].Sdkproxy;
                    if (proxy == null)
                    {
                        UcfContext.LogError("没有配置代理服务器");
                    }
                    else
                    {
                        UcfContext.LogError("代理服务地址：" + proxy.Ip);
                        QuoteService.proxyHost = proxy.Ip;
                        // For example, "8080" becomes 8080, while "70000" or a non-number throws;
                        // the catch below handles it.
                        QuoteService.uport =Convert.ToUInt16(proxy.Port);
                        QuoteService.strUserName = proxy.User;
                        // An unknown name throws here after host, port and user have already been
                        // set on QuoteService.
                        QuoteService.proxyType =(SDKProxyType)Enum.Parse(typeof(SDKProxyType),proxy.Type);
                    }

                    return h5SessionList;
                }
            }
            catch (Exception ex)
            {
                // The list returned is whatever had been assigned before the failure. A failure
                // during the read gives the empty list, while a failure during the proxy step
                // gives the decrypted sessions.
                UcfContext.LogException(ex, "读取配置出错");
                return h5SessionList;
            }            
        }

        /// <summary>
        /// 保存H5Session列表(1支持单条数据 2最后保存的账户密码 加密)
        /// </summary>
        /// <param name="h5SessionList"></param>
        /// <returns></returns>
        public static bool SaveH5SessioList(List<H5Session> h5SessionList)
        {
            bool b = false;
            // 保存后恢复明文账户密码
            var plain = h5SessionList.ConvertAll(x => new[] { x.User, x.Passwd });
            try
            {
                // FileMode.Create truncates any existing file, so a failure during serialization
                // can leave it empty or partly written.
                using (FileStream fs = new FileStream(H5_SERVER_PATH, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<H5Session>));
                   
                    // 保存加密了的密码和账户
                    foreach (var item in h5SessionList)
                    {
                        if (!string.IsNullOrEmpty(item.User))
                        {
                            item.User = EncryptHelper.Instance.EncryptString(item.User);
                        }
                        if (!string.IsNullOrEmpty(item.Passwd))
                        {
                            item.Passwd = EncryptHelper.Instance.EncryptString(item.Passwd);
                        }
                    }
                    serializer.Serialize(fs, h5SessionList);
                }
                // This is reached only when serialization finished and the stream was closed
                // without an exception.
                b = true;
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "保存配置出错");
            }
            finally
            {
                // This runs whether or not the save succeeded. For example, a User of "u1" is
                // encrypted for the file and then set back to "u1" here.
                for (int i = 0; i < plain.Count; i++)
                {
                    h5SessionList[i].User = plain[i][0];
                    h5SessionList[i].Passwd = plain[i][1];
                }
            }
            return b;
        }
    }
}
