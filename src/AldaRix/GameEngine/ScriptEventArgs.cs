/*
 * Script event data naming the NPC, the script ID and a hint value.
 */
using System;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    public class ScriptEventArgs : EventArgs
    {
        public int NpcID;
        public int ScriptID;
        public int Hint;
    }
}
