// Stand-in member of the platform's relay command (TORREBEX.WPF.Core.RelayCommand) that the
// continuous trading queries call when the state their CanExecute reads changes.
using System;

namespace TORREBEX.WPF.Core
{
    public partial class RelayCommand
    {
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
