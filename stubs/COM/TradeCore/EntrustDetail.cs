// Stand-ins for the securities-transfer system's order-confirm services that 013's
// entrust confirm (WinEntrustDetail, EntrustDetailViewModel) uses, answered by the trading stand-in:
// the node command sender (SbNodeCMD/SbNodeSendManager: the command's fields with the transfer
// system's code field DSC_INDX as prod_code and the session's account, function 7501 = enabled
// amounts of the goods), the enabled amounts of an account (EnableAmount: 330022, answered as
// MAXBUY/LMT_QTY for the direction and LOW_QTY the goods' minimum), the account's enabled amount
// (QutoHqBas.DirExists), the customer's base information (BaseInfo: session user and accounts), the
// warning texts, the delist notice window and the trade settings. The advance-delivery calculator
// (TPLJBJSQ) is not rebuilt: its answer has no options. The enums are in COM.Model (the entrust
// model's direction and extended content in Model/EntrustInfoModel.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using TORREBEX.Communication;

namespace COM.Model
{
    public enum TradeAccountType
    {
        证券,
        理财,
        自营
    }

    public enum OrderAmountObjectExtendedProperties
    {
        HOLD_BULK
    }

    /// <summary>提前交割的一个选项</summary>
    public class AdvanceDeliveryDateModelData
    {
        public AdvanceDeliveryDateModelData(string expctIntrst, int rstrctFrzDays, string amtFlg, string trsfGdTyp)
        {
            ExpctIntrst = expctIntrst;
            TrsfGdTyp = trsfGdTyp;
        }

        public string ExpctIntrst { get; private set; }
        public string TrsfGdTyp { get; private set; }
    }
}

namespace COM.Model.Enum
{
    public enum PartType
    {
        买入,
        卖出
    }
}

namespace GetTradeRuleText
{
    /// <summary>交易规则文字</summary>
    public static class GetTradeRuleText
    {
        public static string GetRuleText(int no)
        {
            return no == 16 ? "营业部[{0}] {1}  账户 {2}" : string.Empty;
        }
    }
}

namespace PRIVIRIO.Controls.HsConfig
{
    /// <summary>配置中心的开关 (没有配置中心: 没有开关)</summary>
    public class HsApolloConfig
    {
        private static readonly HsApolloConfig config = new HsApolloConfig();

        public static HsApolloConfig Instance()
        {
            return config;
        }

        public Dictionary<string, ControlSwitch> ControlSwitchs { get; } = new Dictionary<string, ControlSwitch>();
    }

    public class ControlSwitch
    {
        public bool Enable { get; set; }
    }
}

namespace COM.TradeCore
{
    public partial interface ICheckInput
    {
    }

    public partial interface ISetTradeFocus
    {
    }

    internal static class EntrustDetailT2
    {
        public static DataTable Max(string account, string code, string direction)
        {
            T2Exception ex = null;
            string msg = null;
            return T2Operate.SyncSendT2(T2FuncPara.GetMaxEntrust, "最大可委托数量", new List<string> { "fund_account", "prod_code" },
                new List<object> { account, code }, ref ex, ref msg);
        }

        public static string Enabled(DataRow r, string direction)
        {
            return r[direction == "卖出" ? "enable_sell" : "enable_buy"].ToString();
        }
    }

    public static class QutoHqBas
    {
        public static class QutoHqBasModels
        {
            /// <summary>"0": 转让 (按可用数量), 其余为标连</summary>
            public static string RESERVE_FUNDS { get; set; } = "0";
        }

        /// <summary>账户在该方向上可委托的数量</summary>
        public static string DirExists(string account, string direction, string code)
        {
            DataTable dt = EntrustDetailT2.Max(account, code, direction);
            return dt == null || dt.Rows.Count == 0 ? "0" : Convert.ToInt32(Convert.ToDecimal(EntrustDetailT2.Enabled(dt.Rows[0], direction))).ToString();
        }
    }

    public class FundInfos
    {
        public bool needDeposit { get; set; }
    }

    public class SbNodeCMD
    {
        public SbNodeCMD(OnReceivedDataTableDelegate callback, Dictionary<string, string> fields, int funcNo)
        {
            Callback = callback;
            Fields = fields;
            FuncNo = funcNo;
        }

        public OnReceivedDataTableDelegate Callback { get; private set; }
        public Dictionary<string, string> Fields { get; private set; }
        public int FuncNo { get; private set; }
    }

    public static class SbNodeSendManager
    {
        /// <summary>发送节点命令 (代码 DSC_INDX 即商品代码; 账户为会话账户)</summary>
        public static void AddCmdToQueue(SbNodeCMD cmd)
        {
            var keys = new List<string> { "fund_account", "prod_code" };
            var values = new List<object> { GlobalData.Account, cmd.Fields.ContainsKey("DSC_INDX") ? cmd.Fields["DSC_INDX"] : "" };
            T2Exception ex = null;
            T2Operate.AsyncSendT2(cmd.FuncNo, "节点命令", keys, values, cmd.Callback, ref ex);
        }
    }

    public static class DataTableOperator
    {
        public static object GetEntrustValue(int row, string column, DataTable table)
        {
            return table.Rows[row][column];
        }
    }

    public class EnableAmountRequest
    {
        public EnableAmountRequest(string companyCode, string tradeAccount, string stockCode, string direction, object owner)
        {
            TradeAccount = tradeAccount;
            StockCode = stockCode;
            Direction = direction;
        }

        public string TradeAccount { get; private set; }
        public string StockCode { get; private set; }
        public string Direction { get; private set; }
    }

    public class EnableAmount
    {
        /// <summary>第一个请求的可委托数量: MAXBUY/LMT_QTY 为该方向的可用数量, LOW_QTY 为最小委托数量</summary>
        public void Request(OnReceivedDataTableDelegate callback, List<EnableAmountRequest> requests)
        {
            EnableAmountRequest req = requests[0];
            var esb = new T2ESBMessage(T2FuncPara.GetMaxEntrust);
            System.Threading.Tasks.Task.Run(() =>
            {
                DataTable dt = EntrustDetailT2.Max(req.TradeAccount, req.StockCode, req.Direction) ?? new DataTable();
                var answer = new DataTable();
                foreach (string c in new[] { "MAXBUY", "LMT_QTY", "LOW_QTY" })
                    answer.Columns.Add(c);
                foreach (DataRow r in dt.Rows)
                    answer.Rows.Add(EntrustDetailT2.Enabled(r, req.Direction), EntrustDetailT2.Enabled(r, req.Direction), r["min_limit_amount_h"]);
                esb.SetAnswer(0, string.Empty, answer);
                callback(esb, answer);
            });
        }
    }

    public class TPLJBJSQ
    {
        public TPLJBJSQ(string branchNo, string custId, string companyCode, string tradeAccount, string stockCode, string direction, int amount)
        {
        }

        /// <summary>提前交割的选项 (计算器未重建: 没有选项)</summary>
        public void Request(OnReceivedDataTableDelegate callback)
        {
            var answer = new DataTable();
            foreach (string c in new[] { "EXPCT_INTRST", "RSTRCT_FRZ_DAYS", "AMT_FLG", "TRSF_GD_TYP" })
                answer.Columns.Add(c);
            var esb = new T2ESBMessage(0);
            esb.SetAnswer(0, string.Empty, answer);
            callback(esb, answer);
        }
    }

    public static class StringWarn
    {
        public const string XHJY0004 = "请输入正确的证券代码。";
        public const string XHJY0008 = "请选择交易账户。";
        public const string XHJY0010 = "委托数量超过理财账户可买数量。";
        public const string XHJY0011 = "委托数量超过证券账户可买数量。";
    }

    /// <summary>退市提示窗口</summary>
    public class ShowDelistMessageView : Window
    {
        public ShowDelistMessageView()
        {
            Title = "退市提示";
            Width = 360;
            Height = 160;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }

    public class ShowDelistMessageViewModel
    {
        public static List<string> DelistCodeList { get; } = new List<string>();

        public ShowDelistMessageViewModel(ShowDelistMessageView view, EntrustInfoModel model)
        {
            ExtendContent = model.ExtendContent;
            var ok = new Button { Content = "继续", Width = 70, Margin = new Thickness(5) };
            var cancel = new Button { Content = "取消", Width = 70, Margin = new Thickness(5) };
            ok.Click += (s, e) => { CanContinue = true; view.Close(); };
            cancel.Click += (s, e) => view.Close();
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(new TextBlock { Text = "[" + model.StockCode + "] " + model.StockName + " 已进入退市整理期, 是否继续委托?", TextWrapping = TextWrapping.Wrap });
            view.Content = panel;
        }

        public bool CanContinue { get; private set; }

        public Dictionary<string, object> ExtendContent { get; private set; }
    }

    public class TradeConfigManager
    {
        private static readonly TradeConfigManager manager = new TradeConfigManager();

        public static TradeConfigManager Instance()
        {
            return manager;
        }

        /// <summary>交易权限代码 (没有配置的权限为 null)</summary>
        public string GetTradeRightCode(string name)
        {
            return null;
        }

        public int DataFlag { get; set; }

        public int SallFlag { get; set; }
    }
}
