// Stand-in for the game's servers: what stands on each map, read from the map settings the client downloads
// (src/GameRes/MapSettings/<map code>.unity3d: npcs.xml and Monsters.xml), so the server places the NPCs and
// monsters where the client's map and task tracker look for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Server.Data;

namespace ServerStandIn
{
    public static class MapSettings
    {
        /// <summary>
        /// A monster spawn of Monsters.xml: the monster (MonsterVO id), its place, how far round it the monsters
        /// stand and how many.
        /// </summary>
        public sealed class Spawn
        {
            public int Code;
            public int X;
            public int Y;
            public int Radius;
            public int Num;
        }

        public static List<NPCRole> Npcs(int mapCode)
        {
            List<NPCRole> npcs = new List<NPCRole>();
            foreach (XElement el in Elements(mapCode, "npcs.xml", "NPCs"))
            {
                npcs.Add(new NPCRole { NpcID = Int(el, "Code"), MapCode = mapCode, PosX = Int(el, "X"), PosY = Int(el, "Y"), Dir = Int(el, "Dir") });
            }
            return npcs;
        }

        /// <summary>
        /// The operations (NPC script ids, NPCScripts) the NPC of that code offers on the map: its Scripts, ids
        /// separated by ','; none for an NPC the map does not place or that names none.
        /// </summary>
        public static List<int> NpcScripts(int mapCode, int npcID)
        {
            List<int> scripts = new List<int>();
            foreach (XElement el in Elements(mapCode, "npcs.xml", "NPCs"))
            {
                if (Int(el, "Code") == npcID)
                {
                    foreach (string id in ((string)el.Attribute("Scripts") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        scripts.Add(int.Parse(id));
                    }
                }
            }
            return scripts;
        }

        public static List<Spawn> Monsters(int mapCode)
        {
            List<Spawn> spawns = new List<Spawn>();
            foreach (XElement el in Elements(mapCode, "Monsters.xml", "Monsters"))
            {
                spawns.Add(new Spawn { Code = Int(el, "Code"), X = Int(el, "X"), Y = Int(el, "Y"), Radius = Int(el, "Radius"), Num = Math.Max(1, Int(el, "Num")) });
            }
            return spawns;
        }

        private static int Int(XElement el, string name)
        {
            return (int?)el.Attribute(name) ?? 0;
        }

        /// <summary>
        /// The children of the list element of a map's settings file, from the repository's src/GameRes found above
        /// the program's folder; none when the map ships no such file.
        /// </summary>
        private static IEnumerable<XElement> Elements(int mapCode, string file, string list)
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "GameRes", "MapSettings", mapCode + ".unity3d", file);
                if (File.Exists(path))
                {
                    return XDocument.Load(path).Root.Element(list)?.Elements() ?? new XElement[0];
                }
            }
            return new XElement[0];
        }
    }
}
