/*
 * Holds ten bindable display-style settings in two parallel groups, Column-prefixed and
 * Cell-prefixed. Each group has alignment, font colour, family, size and weight. Every property
 * reads and writes through ViewModelBase's GetValue and SetValue, passing a lambda that names the
 * property itself.
 */
using TORREBEX.WPF.Core;
using System.Windows.Media;

namespace PRIVIRIO.Controls.Dialog.Model
{
    public class QuotaModel : ViewModelBase
    {
        /// <summary>
        /// Alignment and font weight are stored as plain strings, not WPF enum types, so whatever
        /// consumes them must parse the text.
        /// </summary>
        public string ColumnAlignment
        {
            get { return GetValue(() => ColumnAlignment); }
            set { SetValue(() => ColumnAlignment, value); }
        }

        /// <summary>
        /// Colours are held as SolidColorBrush instances rather than Color values.
        /// </summary>
        public SolidColorBrush ColumnFontColor
        {
            get { return GetValue(() => ColumnFontColor); }
            set { SetValue(() => ColumnFontColor, value); }
        }

        public string ColumnFontFamily
        {
            get { return GetValue(() => ColumnFontFamily); }
            set { SetValue(() => ColumnFontFamily, value); }
        }

        public double ColumnFontSize
        {
            get { return GetValue(() => ColumnFontSize); }
            set { SetValue(() => ColumnFontSize, value); }
        }

        public string ColumnFontWeight
        {
            get { return GetValue(() => ColumnFontWeight); }
            set { SetValue(() => ColumnFontWeight, value); }
        }

        /// <summary>
        /// The Cell group mirrors the Column group one-for-one, with the same types in the same
        /// order.
        /// </summary>
        public string CellAlignment
        {
            get { return GetValue(() => CellAlignment); }
            set { SetValue(() => CellAlignment, value); }
        }

        public SolidColorBrush CellFontColor
        {
            get { return GetValue(() => CellFontColor); }
            set { SetValue(() => CellFontColor, value); }
        }

        public string CellFontFamily
        {
            get { return GetValue(() => CellFontFamily); }
            set { SetValue(() => CellFontFamily, value); }
        }

        /// <summary>
        /// Font sizes are double, matching WPF's FontSize type.
        /// </summary>
        public double CellFontSize
        {
            get { return GetValue(() => CellFontSize); }
            set { SetValue(() => CellFontSize, value); }
        }

        public string CellFontWeight
        {
            get { return GetValue(() => CellFontWeight); }
            set { SetValue(() => CellFontWeight, value); }
        }
    }
}
