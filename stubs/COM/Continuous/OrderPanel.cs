// Stand-ins for another terminal's order-panel framework that the continuous order panel
// (009 ucEntrustBase) uses: its settings (SystemParame: display and order options, all off),
// message-box icons, the command channel to the terminal (no listener here) and the server check of short-term
// products (H5SDKConn: the check goes to the trading server stand-in under its function number),
// the order-direction codes, the parent panel that shows verify messages, the key simulator of
// the keyboard wizard, the terminal's config file (config/SystemConfig.xml when present) and
// ini reader (no such ini here: the defaults).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Privirio.Controls.Common
{
    /// <summary>下单窗口号</summary>
    public enum enumOrderWinNO
    {
        one = 1,
        two = 2,
        three = 3,
        four = 4
    }

    public class ServiceConnectSetup
    {
        /// <summary>显示下单按钮与数量框的窗口 (null: 只有第一个窗口)</summary>
        public int[] OrderWins { get; set; }
        public string ChildWindowBackground { get; set; }
        public bool IsDynamicPriceExist { get; set; }
        public bool BondTransmitFollow { get; set; }
        public bool DisableKeyboardWizard { get; set; }
    }

    public class SimpleOptions
    {
        public bool SuitStockSystem { get; set; }
        /// <summary>"1": 委托先进审核列表</summary>
        public string APPWTRuleFlag { get; set; } = "0";
        public int AppSettingsMaxWTlen { get; set; } = 100;
    }

    public class OptSettingConfig
    {
        public bool IsStockLock { get; set; }
    }

    public class SystemParame
    {
        private static readonly SystemParame instance = new SystemParame();

        public static SystemParame GetInstance()
        {
            return instance;
        }

        public ServiceConnectSetup ServiceConnectSetup { get; } = new ServiceConnectSetup();
        public SimpleOptions SimpleOptions { get; } = new SimpleOptions();
        public OptSettingConfig OptSettingConfig { get; } = new OptSettingConfig();
    }

    public static class AlnonexMsgBoxIco
    {
        public const string ICO_INFO = "info";
        public const string ICO_ERROR = "error";
    }

    public static class H5SDKConn
    {
        /// <summary>发给终端的命令 (功能键等; 本宿主没有收听者)</summary>
        public static void RaisingCommandCallBack(string command)
        {
        }

        /// <summary>按功能号请求, 字段与值一一对应; 应答表放在数据集中 (出错时表中 error_info 为错误信息)</summary>
        public static object GetDataByFunNo(string funcNo, object owner, string[] fields, string[] values)
        {
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(int.Parse(funcNo), -1, -1, -1, -1);
            var ds = new DataSet();
            try
            {
                ds.Tables.Add(UcfContext.T2.SyncGetDataTable(msg, fields.ToList(), values.Cast<object>().ToList()).Copy());
            }
            catch (T2Exception ex)
            {
                DataTable dt = ds.Tables.Add();
                dt.Columns.Add("error_info");
                dt.Rows.Add(ex.ErrorInfo);
            }
            return ds;
        }
    }

    public class EntrustManager
    {
        private static readonly EntrustManager instance = new EntrustManager();

        public static EntrustManager GetInstance()
        {
            return instance;
        }

        /// <summary>买卖方向的业务代码: "1" 买 → 1, 其余 → 2</summary>
        public int translateBuySell(string buyOrSell)
        {
            return buyOrSell == "1" ? 1 : 2;
        }
    }

    public class ProductStatusView
    {
        public string BusinessType { get; set; }
        public string EntrustTypeConverted { get; set; }
        public string EntrustProp { get; set; }
        public string IsKZZFlag { get; set; }
        public string MarketNo { get; set; }
        public string StockAccount { get; set; }
        public string StockCode { get; set; }
        public string StockType { get; set; }
        public string Price { get; set; }
        public string Quantity { get; set; }
        public string StockSort { get; set; }
    }

    public static class MSOrderUtilities
    {
        /// <summary>模拟键盘精灵的按键 (本宿主无键盘钩子: 不做)</summary>
        public static void SimulateKeyDown(int key, int times)
        {
        }
    }

    /// <summary>终端主菜单的资源 (错误边框色)</summary>
    public class MainMenu : FrameworkElement
    {
        private static readonly Brush ErrorBorder = Brushes.Red;

        public MainMenu()
        {
            Resources["ErrorBO"] = ErrorBorder;
        }
    }

    /// <summary>终端的配置文件</summary>
    public class ConfigFile
    {
        private readonly XmlDocument doc = new XmlDocument();

        public ConfigFile(string file)
        {
            if (File.Exists(file))
                doc.Load(file);
        }

        public bool IsExistsSetNode(string path)
        {
            return GetXmlNode(path) != null;
        }

        public XmlNode GetXmlNode(string path)
        {
            return doc.DocumentElement == null ? null : doc.DocumentElement.SelectSingleNode(path) ?? doc.SelectSingleNode(path);
        }
    }

    public static class App
    {
        public static ConfigFile configfilepath { get; } = new ConfigFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "SystemConfig.xml"));
    }

    /// <summary>多个下单面板的容器: 校验信息框与提示状态</summary>
    public class ucPublicEntrust : UserControl
    {
        public bool HasError { get; set; }
        public bool IsConfirming { get; set; }
        public bool IsHandOrdering { get; set; }

        public void ShowVerifyMessageBox(enumOrderWinNO win, string text)
        {
            HasError = true;
            MessageBox.Show(text, "委托校验", MessageBoxButton.OK);
            HasError = false;
        }

        public void ClearErrorMsgbox()
        {
            HasError = false;
        }
    }
}

namespace qstock_namespace
{
    public class qstock
    {
        /// <summary>[section] 的 key: 本程序没有该终端的 ini, 为 def</summary>
        public string ReadIni(string section, string key, string def)
        {
            return def;
        }
    }
}
