// Stand-in for the chart library's info-panel item (ModulusFE.InfoPanelItem): a caption and value
// line of the chart's info panel, which a chart's owner subclasses. The stand-in chart draws no panel.
using System.Windows.Media;

namespace ModulusFE
{
    public abstract partial class InfoPanelItem
    {
        public abstract string Caption { get; set; }
        public abstract string Value { get; set; }
        public abstract Brush ForeColor { get; set; }
    }
}
