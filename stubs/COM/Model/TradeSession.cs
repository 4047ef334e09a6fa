// Stand-ins for the trading terminal's session framework (COM.Model) that 017's SpotSaleMain
// reads: the account (BaseModel), the function menu (TradeFunc), lock and page-change events
// (AppStatusInfos, TradeDataContext), theme folder (ConstValues), client info (ClientInfoManger),
// the exchange connections (ExchangeTradeClient), a task queue (MessageOrder), a trace log
// (AppTrace), styles (MainStyleCollection, ResClone) and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public static partial class BaseModel
    {
        /// <summary>The session's trading account (GlobalData.Account).</summary>
        public static string Account { get { return GlobalData.Account ?? string.Empty; } }
    }

    public static partial class TradeFunc
    {
        /// <summary>Function menu entries by position, from config/TradeFuncMenu.xml.</summary>
        public static Dictionary<int, MenuInfo> FuncConfigs
        {
            get
            {
                if (funcConfigs == null)
                {
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "TradeFuncMenu.xml");
                    funcConfigs = !File.Exists(file) ? new Dictionary<int, MenuInfo>() : XDocument.Load(file).Root.Elements("Menu").ToDictionary(
                        m => (int)m.Attribute("Key"),
                        m => new MenuInfo { ID = (int)m.Attribute("ID"), NAME = (string)m.Attribute("NAME"), ICONPATH_SELECTED = (string)m.Attribute("ICON") });
                }
                return funcConfigs;
            }
        }

        private static Dictionary<int, MenuInfo> funcConfigs;

        /// <summary>Bank settings of a page type.</summary>
        public static TradePageConfig FindByPageType(string pageType)
        {
            return new TradePageConfig { PageType = pageType };
        }
    }

    public partial class TradePageConfig
    {
        public string PageType { get; set; }
        public int Style { get; set; }
    }

    public static partial class AppStatusInfos
    {
        /// <summary>Raised with the lock type when the trade lock info changes.</summary>
        public static event Action<int> OnLockTradeOut;
    }

    public static partial class TradeDataContext
    {
        /// <summary>Raised with a page id when another part asks the trading panel to show it.</summary>
        public static event Action<int> OnPageIDChanged;
    }

    public static partial class ConstValues
    {
        /// <summary>Folder of the theme icons (absolute).</summary>
        public static string THEME_PATH { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "config\\Themes\\";
    }

    public partial class BankControlStyle
    {
        public int BakType { get; set; }
        public BankSortType SortType { get; set; }
        public int Style { get; set; }
    }

    public enum BankSortType
    {
        Default,
        Name
    }

    public enum enumPageTypes
    {
        Trade
    }

    public enum BusinessID
    {
        CANCEL = 3,
        LightweightTranfer = 7,
        LightWeightBond = 100
    }

    public enum EnumState
    {
        Common,
        Locked
    }

    public enum enumExchType
    {
        SPOT,
        Futures
    }

    public static partial class ClientInfoManger
    {
        public static ClientInfo CLIENTINFO { get; } = new ClientInfo();

        private static readonly List<BusinessID> actions = new List<BusinessID>();

        public static void AddActions(BusinessID id)
        {
            actions.Add(id);
            UcfContext.LogInfo("业务操作: " + id);
        }

        public static void ClearModuleActions(BusinessID id)
        {
            actions.RemoveAll(a => a == id);
        }

        /// <summary>Tells the user a file was written.</summary>
        public static void DialogShow(string path)
        {
            MessageBox.Show("导出成功: " + path);
        }
    }

    public partial class ClientInfo
    {
        public int BANKTYPE { get; set; }
        public int POSITION { get; set; }
    }

    public partial class ExchangeTradeClient
    {
        private static readonly ExchangeTradeClient instance = new ExchangeTradeClient();

        public static ExchangeTradeClient GetInstance()
        {
            return instance;
        }

        /// <summary>The session's link of an exchange type: this session has none.</summary>
        public ExchangeConnection GetConnection(enumExchType type)
        {
            return null;
        }

        /// <summary>Logs the exchange or fund sub-login out (there is none in this session).</summary>
        public void ExchOrFundLogout()
        {
            UcfContext.LogInfo("交易所/资金登录注销");
        }
    }

    public partial class ExchangeConnection
    {
        public void ClosingT2()
        {
        }
    }

    public partial class MessageOrder
    {
        private static readonly MessageOrder instance = new MessageOrder();
        private Task last = Task.FromResult(0);

        public static MessageOrder GetInstance()
        {
            return instance;
        }

        /// <summary>Runs the work on a worker thread after the work pushed before it.</summary>
        public void PushByTask(Action work)
        {
            lock (this)
                last = last.ContinueWith(t => work());
        }
    }

    public partial class AppTrace
    {
        private static readonly AppTrace instance = new AppTrace();

        public static AppTrace GetInstance()
        {
            return instance;
        }

        public void Debug(string msg)
        {
            UcfContext.LogDebug(msg);
        }
    }

    public static partial class MainStyleCollection
    {
        public static Brush ID_INFO_BRUSH { get; set; } = Brushes.Orange;
    }

    public static partial class ResClone
    {
        /// <summary>A resource dictionary of the skin by file name; empty when the skin has none.</summary>
        public static ResourceDictionary CloneStatic(string name)
        {
            return new ResourceDictionary();
        }
    }
}
