using System.Collections.Generic;
using Server.Data;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// The signed-in user and the chosen role of one connection to the game server.
    /// </summary>
    public class Session
    {
        public string UserID;
        public string UserName;
        public string UserToken;
        public int UserIsAdult;
        public int RoleRandToken;
        public int RoleID;
        public int RoleSex;
        public string RoleName;
        public bool PlayGame;
        public RoleData roleData;
        public List<int> RolePathString = new List<int>();
        public string GamePingTaiID;
    }
}
