// Stand-ins for the framework's models that the spot financing page (003 FinanceViewModel) reads
// (its lower-case members of the product record, trading account, database and snapshot are in
// Stock.cs, TradeAccountModel.cs, Database.cs and SpotData.cs): a data series and the self-update
// page interface.
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Alnonex.Framework.H5Common;

namespace COM.Model
{
    /// <summary>分时序列的一点</summary>
    public class DataSeris
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}

namespace COM.Interface
{
    /// <summary>自行更新的页面</summary>
    public partial interface IUpdateSelf
    {
    }
}
