// Stand-in for the trading terminal's plug-in contract (COM.Interface.ITradePlugin): shortcut
// keys, size changes and page loading the terminal hands to a trading panel.
using System.Windows.Input;

namespace COM.Interface
{
    public interface ITradePlugin
    {
        void ExeShortKey(Key key);
        void SizeChange(bool obj);
        void LoadUc();
        void UnLoadUc();
    }
}
