/*
 * Keeps the last time each named action ran, in one static dictionary shared by all callers.
 * FindAction is false for an unrecorded name; otherwise it stays true through the window. For
 * example, an action recorded at 1000 with maxTicks 500 is true at 1500 and false from 1501.
 */
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Tools;
using System.Collections.Generic;

namespace AldaRix.GameEngine.Logic
{
    public class ActionCoolDownMgr
    {
        private static Dictionary<string, long> _ActionDict = new Dictionary<string, long>();

        public static void AddAction( string actionName )
        {
            long localTicks = TimeManager.GetCorrectLocalTime();
            _ActionDict[actionName] = localTicks;
        }
        public static bool FindAction( string actionName, long maxTicks )
        {
            long tickTime = 0;
            if ( !_ActionDict.TryGetValue( actionName, out tickTime ) )
            {
                return false;
            }
            if ( tickTime + maxTicks < TimeManager.GetCorrectLocalTime() )
            {
                return false;
            }
            return true;
        }
    }
}
