/*
 * Opens the guide window through TMUITool and hands it the guide type, link IDs, title and
 * selection callback. The enum overload only casts its value to int and forwards it.
 */
using AldaRix.GameEngine;
using AldaRix.UIEngine;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void ShowGuideWindow(BaodianUILogic.GuideType type, DPSelectedItemEventHandler callback = null, string customLinkIDs = "", string customTitle = "")
        {
            ShowGuideWindow((int)type, callback, customLinkIDs, customTitle);
        }

        /// <summary>
        /// A type that names no currency is taken as a goods ID, as BaodianUILogic.SetWindowType does.
        /// </summary>
        public static void ShowGuideWindow(int type, DPSelectedItemEventHandler callback = null, string customLinkIDs = "", string customTitle = "")
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, true, false);
            BaodianUILogic guide = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide) as BaodianUILogic;
            // The window is fetched after the open request. If it is not open, the type, links,
            // title and callback are dropped and the callback never runs.
            if (guide != null && guide.isOpen())
            {
                guide.SetWindowType(type, customLinkIDs, customTitle, callback);
            }
        }
    }
}
