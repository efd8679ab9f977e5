/*
 * Opens the full-screen operations activity page and labels it with the activity ID held in
 * MainUILogic.destH5YunYinActivityID. Open starts loading the page's UI. OnUILoadFinish wires the
 * close button and fills the title once loading ends, and it closes the window when the load
 * failed.
 */
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// The operations (H5) activity page; MainUILogic.destH5YunYinActivityID names the activity
    /// it opens on.
    /// </summary>
    public class YunYingActivityH5UILogic : SelroRel
    {
        /// <summary>
        /// The activity id of the item shop page.
        /// </summary>
        public const long DAO_JU_CHENG_ID = 1;

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_YunYingActivityH5;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // An already open page is closed first, so every Open starts again from a fresh load.
            if (isOpen())
            {
                Close();
            }
            m_bIsFullScreenUI = true;
            base.Open();
            LoadUIByPath(UIConst.UI_YUNYINGACTIVITYH5_PATH);
            OpenForm();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            TMButton close = GetTMButton("BtnClose");
            if (close != null)
            {
                close.MouseLeftButtonUp = s => Close();
            }
            UILabel title = GetLabel("ActivityID");
            if (title != null)
            {
                // The ID is read only when loading finishes, so a later change does not update a
                // page that is already open.
                title.text = MainUILogic.destH5YunYinActivityID.ToString();
            }
        }
    }
}
