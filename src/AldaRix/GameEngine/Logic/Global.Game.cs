using AldaRix.GameEngine.Network;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        /// <summary>
        /// The connection to the game server.
        /// </summary>
        public static TCPGame Game
        {
            get { return GameInstance.Game; }
        }
    }
}
