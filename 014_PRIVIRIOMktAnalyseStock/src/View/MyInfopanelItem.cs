/*
 * Keeps a caption, a value text and a foreground brush for an info panel entry. Each overridden
 * InfoPanelItem property reads and writes its own private field directly.
 */
using ModulusFE;
using System.Windows.Media;

namespace PRIVIRIO.Mkt.AnalyseStock.View
{
    public class MyInfopanelItem : InfoPanelItem
    {
        private string myCaption;
        private string myValue;
        private Brush myBrush;

        /// <param name="caption">名字</param>
        /// <param name="value">数值</param>
        public MyInfopanelItem(string caption, string value)
        {
            myCaption = caption;
            myValue = value;
        }       

        public override string Caption 
        {
            get { return myCaption; }
            set { myCaption = value; }
        }

        public override string Value
        {
            get { return myValue; }
            set { myValue = value; }
        }

        public override Brush ForeColor
        {
            get { return myBrush; }
            set { myBrush = value; }
        }
    }
}
