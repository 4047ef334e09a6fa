// Stand-ins for the trading terminal's page switching (COM.Layout): SwitchContainer moves the
// trading area between its states (common, locked); ComLayoutPageSwitch navigates it to a page
// such as the lock page. The host window shows what is navigated to (PageNavigated).
using System;
using COM.Model;

namespace COM.Layout
{
    public partial class SwitchContainer
    {
        /// <summary>Unlocking closes the login unlock prompt.</summary>
        public static bool IsCloseLoginUnLock { get; set; }

        /// <summary>State of the trading area.</summary>
        public static EnumState State { get; private set; } = EnumState.Common;

        public void AddTradePage(EnumState state)
        {
            State = state;
        }

        public void RevertTradePage(EnumState state)
        {
            State = state;
        }

        /// <summary>Switches the trading area back to the state; ok when done, cancel when it cannot.</summary>
        public void ForcePlayBackTrade(EnumState state, Action ok, Action cancel)
        {
            State = state;
            ok();
        }
    }

    public partial class ComLayoutPageSwitch
    {
        private static readonly ComLayoutPageSwitch instance = new ComLayoutPageSwitch();
        private readonly PageSwitch current = new PageSwitch();

        public static ComLayoutPageSwitch GetInstance()
        {
            return instance;
        }

        public PageSwitch GetCurPageSwitch()
        {
            return current;
        }
    }

    public partial class PageSwitch
    {
        /// <summary>Partial interfaces are closed: unlock needs no switch back.</summary>
        public bool IsClosePartialInterface { get; set; }

        /// <summary>Raised with the page the trading area is navigated to; the host shows it.</summary>
        public static event Action<object> PageNavigated;

        public void AddNavigatePage<T>(T page)
        {
            PageNavigated?.Invoke(page);
        }
    }
}
