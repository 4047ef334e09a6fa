// Stand-in for the framework's command (COM.Model.UserCommand): the platform's relay command that
// runs the given action with the command parameter.
using System;
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public partial class UserCommand : RelayCommand
    {
        public UserCommand(Action<object> execute, Func<object, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
