// Stand-in for the framework's grid column configuration (COM.XmlOperate.ConfigDatagrid): the
// columns of a quote grid, with their shown state and order. ConfigCols is LstCols under the name
// the column chooser uses; Title, ShowCode and Beshow are Header, Name and Vis likewise.
using System.Collections.Generic;
using System.Linq;

namespace COM.XmlOperate
{
    public partial class ConfigDatagrid
    {
        public List<ConfigCol> LstCols { get; set; } = new List<ConfigCol>();

        public List<ConfigCol> ConfigCols { get { return LstCols; } set { LstCols = value; } }

        /// <summary>Every column: Name → Header.</summary>
        public Dictionary<string, string> GetAllColumns()
        {
            return LstCols.ToDictionary(c => c.Name, c => c.Header);
        }

        /// <summary>Shown columns in their order: Name → Header.</summary>
        public Dictionary<string, string> GetVisibleColumns()
        {
            return LstCols.Where(c => c.Vis).OrderBy(c => c.Order).ToDictionary(c => c.Name, c => c.Header);
        }
    }

    public partial class ConfigCol
    {
        /// <summary>Key of the column's field.</summary>
        public string Name { get; set; }
        public string Header { get; set; }
        /// <summary>A basic column (else an extended one).</summary>
        public bool Basic { get; set; }
        public bool Vis { get; set; }
        public int Order { get; set; } = -1;
        /// <summary>Order when the defaults are restored; -1 hides the column.</summary>
        public int DefaultOrder { get; set; } = -1;
        public string EntrustCode { get; set; }
        public string BusinessCode { get; set; }

        public string Title { get { return Header; } set { Header = value; } }
        public string ShowCode { get { return Name; } set { Name = value; } }
        public string Beshow { get { return Vis ? "true" : "false"; } set { Vis = value == "true"; } }
    }
}
