
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void ShowMessageBox(SpriteSL root, int type, string title, string text)
        {
            ShowMessageBoxEx(root, type, title, text);
        }

        /// <summary>
        /// A notice with an OK button; the four numbers are the box's position and size, -1 for the
        /// window's own.
        /// </summary>
        public static MsgBoxUILogic ShowMessageBoxEx(SpriteSL root, int type, string title, string text, int left = -1, int top = -1, int width = -1, int height = -1, bool isModal = true)
        {
            return TMUITool.MessageBoxStyle1(text, null);
        }
    }
}
