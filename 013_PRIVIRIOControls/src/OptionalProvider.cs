using System;
using Alnonex.H5.WebClientService;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 自选管理窗口: the watchlist window that is open (the last one made) and the watchlist
    /// service client it talks to.
    /// </summary>
    public static class QuotationHelper
    {
        public static CustomSel OptionalAdminWind;

        public static HSWebClient getClientInstance()
        {
            return new HSWebClient();
        }

        /// <summary>Makes owner (when given) the owner of the window.</summary>
        public static void setOwnerForm(System.Windows.Window wnd, System.Windows.Window owner)
        {
            if (owner != null)
                wnd.Owner = owner;
        }
    }

    public static class OptionalProvider
    {
        /// <summary>The window given while it is open, else a new one.</summary>
        public static CustomSel GetWindInstance(CustomSel wnd)
        {
            if (wnd == null || wnd.OptionalAdminWind == null)
            {
                wnd = new CustomSel();
                wnd.Show();
            }
            return wnd;
        }

        /// <summary>Reloads the open window of that type from the service.</summary>
        public static void RefreshWind(Type wndType)
        {
            if (QuotationHelper.OptionalAdminWind != null && QuotationHelper.OptionalAdminWind.GetType() == wndType)
                CustomSel.RefreshCustomSel();
        }
    }
}
