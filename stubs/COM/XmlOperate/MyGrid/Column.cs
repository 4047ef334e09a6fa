// Stand-in for the framework's grid-layout column (COM.XmlOperate.MyGrid.Column): one column of a
// query grid as Config.cs reads it (title, field, width, order, summary kind, alignment), and its
// field and caption state under the names the continuous holdings and asset queries (018) use.
using System;
using System.Windows;

namespace COM.XmlOperate.MyGrid
{
    /// <summary>One column of a grid layout.</summary>
    public partial class Column
    {
        internal string alignment;

        public string Title { get; set; }
        /// <summary>Field the column binds to.</summary>
        public string ColData { get; set; }
        public double Width { get; set; }
        public int DisplayIndex { get; set; }
        /// <summary>Summary kind of the column (0 none, 1 sum, 2 second line, 3 no summary column).</summary>
        public int ColsNum { get; set; }
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get { HorizontalAlignment a; return Enum.TryParse(alignment, out a) ? a : HorizontalAlignment.Left; }
            set { alignment = value.ToString(); }
        }

        public string DataField
        {
            get { return ColData; }
            set { ColData = value; }
        }

        public ObservableColumn ColumnCaption { get; set; } = new ObservableColumn();
    }
}
