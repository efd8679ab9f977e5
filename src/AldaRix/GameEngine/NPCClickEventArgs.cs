/*
 * NPC click event data holding the clicked role's RoleID and ExtensionID.
 */
using System;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    public class NPCClickEventArgs : EventArgs
    {
        public int RoleID;
        public int ExtensionID;
    }
}
