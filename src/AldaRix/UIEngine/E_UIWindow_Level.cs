namespace AldaRix.UIEngine
{
    public enum E_UIWindow_Level
    {
        /// <summary>
        /// None is 0, below every real level, so it sorts beneath all windows.
        /// </summary>
        None,

        /// <summary>
        /// Bigest window, always show something behind wind
        /// </summary>
        E_UIWindow_Level_Parent = 1,
        // Basic MainUI level
        E_UIWindow_Level_MainUI = 100,
        // Low level above MainUI
        E_UIWindow_Level_MainUIClose = 1000,
        //Main UI close top window
        E_UIWindow_Level_MainUICloseTop = 1100,
        /// <summary>
        /// Higher values stack higher. The wide gaps leave room for new levels between the existing
        /// ones without renumbering.
        /// </summary>
        E_UIWindow_Level_NormalFullScreen = 3000,
        E_UIWindow_Level_2996 = 2996,
        E_UIWindow_Level_NormalTop = 10000,
        LEVEL_RedBagUI = 20000,
        UI_WINDOW_LEVEL_REDBAG_SEND = 20100,
        E_UIWindow_Level_MsgBox = 50000,
        E_UIWindow_Level_Loading = 90000,

        /// <summary>
        /// Upper bound for levels; Loading at 90000 is the highest real layer under it.
        /// </summary>
        E_UIWindow_Level_MaxLevel = 100000
    }
}
