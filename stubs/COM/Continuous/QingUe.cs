// Stand-ins for another terminal's framework (QingUe) that the continuous buy-and-sell page (022)
// uses: texts and theme keys (Res; a key without a text comes back as itself), the integration,
// user and permission settings (no integration, quick trade allowed, no credit trading), the page
// layout and code channel (UIDataModel: the order panels; no size limit or code channel here), the query tabs' data binding
// (DataGridServices: the grid's data id names a trading server query, answered for the session's
// continuous account; rows keyed by the answer's field names) with its row-count request
// (ConvertorService/srvProxy), and small helpers.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using COM.Model;
using COM.T2;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;

namespace QingUe
{
    public static class Res
    {
        public const string IDS_EntrustBuy = "买入";
        public const string IDS_EntrustSell = "卖出";
        public const string IDS_MarketLimit = "市价";
        public const string IDS_ContinousHoldData = "ContinousHoldData";
        public const string IDS_ContinousOrderData = "ContinousOrderData";
        public const string IDS_ContinousTradeData = "ContinousTradeData";
        public const string IDS_ContinousFundData = "ContinousFundData";
        /// <summary>行中代码的字段</summary>
        public const string IDS_SecuritiesCode = "prod_code";

        public static string GetString(string key)
        {
            return key;
        }
    }

    public enum Integrated
    {
        None,
        AlnoNexCoop
    }

    public class IntegratedFutureManager
    {
        public static IntegratedFutureManager CurIntegrated { get; } = new IntegratedFutureManager();

        public Integrated Integrated { get; set; }
    }

    public class QingueUserInfo
    {
        public string BizArea { get; set; } = string.Empty;
    }

    public class StdQuoterSetting
    {
        public string[] Texts { get; set; } = new string[0];
    }

    public class QingueSetting
    {
        public List<StdQuoterSetting> StdQuoterSettings { get; } = new List<StdQuoterSetting> { new StdQuoterSetting(), new StdQuoterSetting() };
    }

    public class App
    {
        public static App QingueApp { get; } = new App();

        public QingueUserInfo UserInfo { get; } = new QingueUserInfo();

        public QingueSetting CurSetting { get; } = new QingueSetting();
    }
}

namespace COM.Manager
{
    public enum InstLevelBit
    {
        IsQuickTrade
    }

    public class UserInfo
    {
        public string Broker { get; set; } = string.Empty;
    }

    public class UserManager
    {
        public static UserManager CurUser { get; } = new UserManager();

        public UserInfo UserInfo { get; } = new UserInfo();

        /// <summary>权限位 (都有)</summary>
        public bool GetInstLevelBIT(InstLevelBit bit)
        {
            return true;
        }

        public bool IsCreditTradeVisible()
        {
            return false;
        }
    }
}

namespace COM.MessageCenter
{
    public class UIDataModel
    {
        public static UIDataModel Default { get; } = new UIDataModel();

        /// <summary>下单面板 (视图模型)</summary>
        public List<object> BuySellPanel { get; } = new List<object>();

        /// <summary>页面的最小高度 (本宿主不限制页面大小)</summary>
        public void NonRstricWidthAndHeight(double height)
        {
        }

        /// <summary>页面所用的代码 (交给终端的行情订阅; 本宿主的五档面板自行订阅)</summary>
        public void SendCode(bool replace, List<string> codes)
        {
        }
    }
}

namespace COM.XmlOperate.ToClientConvertor
{
    public static class ConvertorService
    {
        public static class XmlDS
        {
            /// <summary>数据的行数请求</summary>
            public static string GetCountXml(string dataId)
            {
                return new XElement("count", new XAttribute("data", dataId)).ToString();
            }
        }
    }
}

namespace COM.Util
{
    public static class DataGridServices
    {
        /// <summary>数据 id → 交易服务端的查询功能号 (持仓, 当日委托, 当日成交, 资金)</summary>
        private static readonly Dictionary<string, int> Queries = new Dictionary<string, int>
        {
            { "ContinousHoldData", 305635 },
            { "ContinousOrderData", 305633 },
            { "ContinousTradeData", 305634 },
            { "ContinousFundData", 306355 },
        };

        private static readonly List<HsDataGrid> grids = new List<HsDataGrid>();

        public static HsDataGrid CurrSetForm { get; set; }

        public static void AddDataGrid(HsDataGrid grid)
        {
            if (!grids.Contains(grid))
                grids.Add(grid);
        }

        /// <summary>数据 id 的查询应答 (连续交易账号); 出错或未知 id 为 null</summary>
        public static DataTable Query(string dataId)
        {
            int funcNo;
            if (!Queries.TryGetValue(dataId, out funcNo))
                return null;
            T2Exception ex = null;
            string message = null;
            return T2Operate.SyncSendT2(funcNo, dataId, new List<string> { "fund_account" }, new List<object> { ESBClient.AccountOf("2") }, ref ex, ref message);
        }

        /// <summary>表格显示数据 id 的查询结果: 每行为字段名 → 值, 每个字段一列</summary>
        public static void SetBindOperateChildSettings(string panel, HsDataGrid grid, string dataId, string tag, bool append)
        {
            DataTable dt = Query(dataId);
            grid.Columns.Clear();
            if (dt == null)
            {
                grid.ItemsSource = null;
                return;
            }
            foreach (DataColumn c in dt.Columns)
                grid.Columns.Add(new DataGridTextColumn { Header = c.ColumnName, Binding = new Binding("[" + c.ColumnName + "]") });
            grid.ItemsSource = dt.Rows.Cast<DataRow>().Select(r => dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r[c])).ToList();
            grid.Rows.Count = dt.Rows.Count;
            grid.Visibility = Visibility.Visible;
        }
    }

    public static class srvProxy
    {
        /// <summary>请求 (行数请求: 该数据的行数)</summary>
        public static object Query(string xml, bool async)
        {
            XElement request = XElement.Parse(xml);
            DataTable dt = request.Name == "count" ? DataGridServices.Query((string)request.Attribute("data")) : null;
            return dt == null ? 0 : dt.Rows.Count;
        }
    }

    public static class BusinessCommon
    {
        /// <summary>值的文本 (空为 "")</summary>
        public static string RN(object value)
        {
            return DB.MSSQL.DataConvert.ToString(value);
        }
    }

    public static class SetMarkTools
    {
        /// <summary>代码的市场标记 (本程序的代码不带市场: 原样)</summary>
        public static string JudgeMarket(string code, int cellCount)
        {
            return code;
        }
    }
}
