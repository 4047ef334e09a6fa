// Stand-in for the platform's message handler interface (TORREBEX.WPF.Core.IHandle<T>): a view
// that takes messages of type T (a quoted product's key, a tick …) from the message channel.
namespace TORREBEX.WPF.Core
{
    public interface IHandle<T>
    {
        void MsgHandle(T value, string srcHandleID);
    }
}
