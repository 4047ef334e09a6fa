namespace PRIVIRIO.Controls
{
    /// <summary>
    /// State shared by the order panels' buy/sell buttons: whether one was just clicked and which
    /// panel (buy or sell) is shown.
    /// </summary>
    public static class BkBtnTimeControl
    {
        public static bool isClicked;

        public static string PanelType;
    }
}
