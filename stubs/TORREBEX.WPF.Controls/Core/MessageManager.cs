// Stand-in for the platform's named message channel (TORREBEX.WPF.Core.MessageManager): handlers
// register for a message name and type and are removed again; nothing in this program sends one.
namespace TORREBEX.WPF.Core
{
    public class MessageManager
    {
        public static MessageManager Instance { get; } = new MessageManager();

        public void RegisterHandle<T>(string name, IHandle<T> handle)
        {
        }

        public void RemoveHandle<T>(string name, IHandle<T> handle)
        {
        }
    }
}
