/*
 * Keeps the grid's current ration and calls onChange with each new non-null selection; setting
 * null clears the selection without any callback.
 */
using System;
using Privirio.SpotSale.Ration.Model;

namespace Privirio.SpotSale.Ration.ViewModel
{
    public partial class ConfirmRationViewModel
    {
        /// <summary>选择的配售变化时</summary>
        Action<RationModel> onChange;

        RationModel selectedRation;

        /// <summary>选择的配售 (表格的当前行)</summary>
        public RationModel SelectedRation
        {
            get { return selectedRation; }
            set { selectedRation = value; if (value != null) onChange?.Invoke(value); }
        }
    }
}
