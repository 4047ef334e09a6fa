// Stand-in for the framework's command (COM.Model.UserCommand): the platform's relay command that
// runs the given action with the command parameter, and the paged request the spot-sale query base
// (008) runs through it in the background.
using System;
using TORREBEX.WPF.Core;
using System.Threading.Tasks;

namespace COM.Model
{
    public partial class UserCommand : RelayCommand
    {
        public UserCommand(Action<object> execute, Func<object, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }

        // The page's request leaves its rows in Result; done gets them (or an empty T).
        public bool RequestMoreData { get; set; }
        public bool RequestComplete { get; set; }
        /// <summary>Row where the next page starts.</summary>
        public string BeginIndex { get; set; }
        public object Result { get; set; }

        public void AnsyCommand<T>(Action<UserCommand> before, Action<T> done) where T : new()
        {
            before(this);
            Task.Run(() =>
            {
                done(Result is T ? (T)Result : new T());
                RequestComplete = true;
            });
        }
    }
}
