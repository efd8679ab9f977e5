/*
 * Keeps one TCPGame object in a static field shared across the process.
 */
#region

using System.Net.Sockets;
using System.Security;

#endregion

namespace AldaRix.GameEngine.Network
{
    public static class GameInstance
    {
        public static TCPGame Game = new TCPGame();
    }
}
