// Stand-in members of the framework's grid layout and settings (COM.XmlOperate) that the
// continuous holdings and asset queries (018) use: a column's field and caption state, the
// holding-detail model built from an answer row, and the named settings
// (config/ConfigurationManage.xml: <Config><Section name=".."><Item key=".." value=".."/>).
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace COM.XmlOperate.MyGrid
{
    public partial class Column
    {
        public string DataField
        {
            get { return ColData; }
            set { ColData = value; }
        }

        public ObservableColumn ColumnCaption { get; set; } = new ObservableColumn();
    }

    /// <summary>列标题的锁定与可见</summary>
    public class ObservableColumn
    {
        public string islock { get; set; } = "False";

        public bool Lock
        {
            get { return islock == "True"; }
        }

        public Visibility Visibility { get; set; }
    }
}

namespace COM.XmlOperate
{
    public class ConfigurationManage
    {
        public static ConfigurationManage GetInstance { get; } = new ConfigurationManage();

        /// <summary>节 section 中 key 的值; 没有时为空</summary>
        public string GetConfig(string section, string key)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "ConfigurationManage.xml");
            if (!File.Exists(file))
                return string.Empty;
            XElement item = XDocument.Load(file).Root.Elements("Section").Where(s => (string)s.Attribute("name") == section)
                .Elements("Item").FirstOrDefault(i => (string)i.Attribute("key") == key);
            return item == null ? string.Empty : (string)item.Attribute("value");
        }
    }
}

namespace COM.Model
{
    public partial class HoldDetailModel
    {
        public HoldDetailModel()
        {
        }

        /// <summary>持仓明细应答的一行</summary>
        public HoldDetailModel(DataRow row)
        {
            Func<string, string> text = c => row.Table.Columns.Contains(c) ? Convert.ToString(row[c]) : string.Empty;
            decimal d;
            MarketID = text("market_id");
            TradeAccount = text("fund_account");
            GoodsCode = text("prod_code");
            GoodsName = text("prod_name");
            RemainAmount = decimal.TryParse(text("enable_amount"), out d) ? d : 0m;
            OpenPrice = decimal.TryParse(text("cost_price"), out d) ? d : 0m;
            ClosePrice = decimal.TryParse(text("last_price"), out d) ? d : 0m;
            ProfitOrLoss = decimal.TryParse(text("float_value"), out d) ? d : 0m;
        }
    }
}
