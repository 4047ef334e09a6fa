/*
 * Holds one funds row for display. The DataRow constructor copies response columns through
 * HoldModel's Text and Number helpers, so a missing column leaves an empty string or zero and does
 * not throw. The display flags and extra fields are plain settable properties. SetPropertyValue
 * and GetPropertyValue give access by name: they use a matching string property when one exists
 * and otherwise fall back to a private dictionary. FundDataItem.ShowText just forwards to Label.
 */
using System.Data;
using System.Reflection;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 资产行缩进
    /// </summary>
    public class AssetIndent
    {
        public int Length { get; set; }
    }

    /// <summary>
    /// 资金行 (由资金应答的一行填出) 与资产负债表行的显示字段
    /// </summary>
    public partial class AssetModel
    {
        /// <summary>
        /// Holds values for names that have no writable string property. Its keys are
        /// case-sensitive, unlike the property lookup.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, object> extra = new System.Collections.Generic.Dictionary<string, object>();

        public AssetModel()
        {
        }

        public AssetModel(DataRow row)
        {
            FundAccount = HoldModel.Text(row, "fund_account");
            SettlementAccount = HoldModel.Text(row, "settlement_account");
            UserId = HoldModel.Text(row, "user_id");
            // The currency code fills both cont and MoneyType.
            cont = MoneyType = HoldModel.Text(row, "currency");
            CurrentBalance = HoldModel.Text(row, "current_balance");
            FrozenBalance = HoldModel.Text(row, "frozen_balance");
            // enable_balance is read twice: once as a parsed number, which is 0 when the text is
            // not numeric, and once as the raw text.
            EnableBalance = HoldModel.Number(row, "enable_balance");
            CanUseBalance = HoldModel.Text(row, "enable_balance");
            EquityBalance = HoldModel.Text(row, "total_asset");
            LatestBalance = HoldModel.Text(row, "market_value");
        }

        public bool IsSecondRow { get; set; }
        public bool IsCell_Red { get; set; }
        public bool IsHighLight { get; set; }
        public string sploantype { get; set; } = string.Empty;
        public AssetIndent atIndent { get; } = new AssetIndent();
        public string atBalanceOfTrustees { get; set; }
        public string ofBalanceOfTrustees { get; set; }
        public string ofShareNet { get; set; }
        /// <summary>币种</summary>
        public string cont { get; set; }
        public string contFormat { get; set; }

        /// <summary>
        /// 按名称设值: 同名属性, 否则记下
        /// </summary>
        public void SetPropertyValue(string name, object value)
        {
            // The lookup ignores case, so "fundaccount" reaches FundAccount.
            PropertyInfo p = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            // Only a writable string property is set directly, through Convert.ToString, which
            // turns null into an empty string. Anything else, including a bool property name, goes
            // to the dictionary.
            if (p != null && p.CanWrite && p.PropertyType == typeof(string))
                p.SetValue(this, System.Convert.ToString(value));
            else
                extra[name] = value;
        }

        public object GetPropertyValue(string name)
        {
            PropertyInfo p = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            object v;
            // Any public property wins here, whatever its type. The dictionary is consulted only
            // when no property matches, and an unknown name gives null.
            return p != null ? p.GetValue(this) : extra.TryGetValue(name, out v) ? v : null;
        }
    }

    public partial class FundDataItem
    {
        public string ShowText
        {
            get { return Label; }
            set { Label = value; }
        }
    }
}
