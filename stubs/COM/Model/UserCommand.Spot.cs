// UserCommand members the spot-sale query base (008) calls: a paged request run in the
// background. The page's request leaves its rows in Result; done gets them (or an empty T).
using System;
using System.Threading.Tasks;

namespace COM.Model
{
    public partial class UserCommand
    {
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
