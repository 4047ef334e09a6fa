/*
 * Holds the bindable state of one SynUnitCtrl list: the stock collection, the title text, the
 * style, and the selection and item-height values. Most properties store their values through
 * ViewModelBase's GetValue/SetValue, keyed by the property expression.
 */
using COM.Layout;
using COM.Model;
using TORREBEX.WPF.Core;
using System.Collections.ObjectModel;
using System.Windows;

namespace PRIVIRIO.Controls.ViewModel
{
    public class SynUnitCtrlViewModel : ViewModelBase
    {
        public ObservableCollection<SimpStock> StockList
        {
            get
            {
                return this.GetValue(() => StockList);

            }
            set
            {
                this.SetValue(() => StockList, value);
            }
        }

        public string FuncName
        {
            get
            {
                return this.GetValue(() => FuncName);

            }
            set
            {
                this.SetValue(() => FuncName, value);
            }
        }

        /// <summary>
        /// A plain auto-property, not stored through SetValue like the others; SynUnitCtrl sets it
        /// once in the constructor.
        /// </summary>
        public Style StyleName { get; set; }

        /// <summary>
        /// SynUnitCtrl skips its selection handling entirely while this is -1.
        /// </summary>
        public int ListSelectIndex
        {
            get
            {
                return this.GetValue(() => ListSelectIndex);
            }
            set
            {
                this.SetValue(() => ListSelectIndex, value);
            }
        }

        public SimpStock SelectStock
        {
            get
            {
                return this.GetValue(() => SelectStock);
            }
            set
            {
                this.SetValue(() => SelectStock, value);
            }
        }

        /// <summary>
        /// Written by SynUnitCtrl's size handler so that the rows exactly fill the list's height.
        /// </summary>
        public double ItemHeight
        {
            get
            {
                return this.GetValue(() => ItemHeight);
            }
            set
            {
                this.SetValue(() => ItemHeight, value);
            }
        }

        /// <summary>
        /// Does not create StockList; only the two-argument constructor does, and
        /// SynUnitCtrl.UpdateData reads StockList.Count.
        /// </summary>
        public SynUnitCtrlViewModel()
        {

        }
        public SynUnitCtrlViewModel(string funcN, Style stylename)
        {
            this.FuncName = funcN;
            this.StyleName = stylename;
            this.StockList = new ObservableCollection<SimpStock>();
        }
    }

}
