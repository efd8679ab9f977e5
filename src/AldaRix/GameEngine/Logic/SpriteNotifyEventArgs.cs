using System;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Which sprite a scene notice is about: its role ID, kind and extension ID, and whether its
    /// dialog opens.
    /// </summary>
    public class SpriteNotifyEventArgs : EventArgs
    {
        public int RoleID;

        public GSpriteTypes SpriteType;

        public bool ShowDlg;

        public int ExtensionID;
    }
}
