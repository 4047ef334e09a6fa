/*
 * Defines the shared contract for a trading settings view model. Subclasses supply reading,
 * validating, saving and view switching. This base holds the option flags and shortcut keys as
 * plain auto-properties for binding and saving. Call order is left to callers, and nothing here
 * forces reading before saving.
 */
using TORREBEX.WPF.Core;
using System.Windows.Input;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    public abstract class TradeSysSetBase: ViewModelBase
    {
        /// <summary>
        /// Saving has two abstract entry points, so each subclass decides what each one writes.
        /// </summary>
        public abstract void SaveConfig();
        public abstract void SaveConfig2Xml();
        public abstract void ReadConfig();
        /// <summary>
        /// Returns a bool so callers can skip saving when input is rejected.
        /// </summary>
        public abstract bool CheckInput();
        /// <summary>
        /// Takes a WPF Visibility, so Hidden and Collapsed stay distinct.
        /// </summary>
        public abstract void SwitchCalcView(System.Windows.Visibility visibility);

        public bool IsDelegetClearData
        {
            get;
            set;
        }


        public bool IsClearAmount
        {
            get;
            set;
        }

        public bool IsDelegetPrompt
        {
            get;
            set;
        }

        public bool IsPriceLinkage
        {
            get;
            set;
        }

        public bool IsLinkHq
        {
            get;
            set;
        }


        public bool IsOrderPrompt
        {
            get;
            set;
        }

        public bool IsRefresh
        {
            get;
            set;
        }

        public bool IsCheckMax
        {
            get;
            set;
        }

        public bool IsCheckPrice
        {
            get;
            set;
        }

        public bool IsShowFivePostion
        {
            get;
            set;
        }
        public bool IsShowTimePostion
        {
            get;
            set;
        }

        //是否启用快捷键
        public bool IsUseKeyboard
        {
            get;
            set;
        }

        /// <summary>
        /// Key values default to Key.None until set and carry no modifiers.
        /// </summary>
        public Key KeyBuy
        {
            get;
            set;
        }

        public Key KeySell
        {
            get;
            set;
        }
        public Key KeyBuyP
        {
            get;
            set;
        }
        public Key KeySellP
        {
            get;
            set;
        }
        public Key KeyCancel
        {
            get;
            set;
        }
        public Key KeyHold
        {
            get;
            set;
        }
        public Key KeyOrder
        {
            get;
            set;
        }
        public Key KeyDeal
        {
            get;
            set;
        }

    }
}
