// Stand-in for the game's servers: what stands on each map, read from the map settings the client downloads
// (src/GameRes/MapSettings/<map code>.unity3d: npcs.xml, Monsters.xml and teleports.xml), so the server places the
// NPCs and monsters where the client's map and task tracker look for them and carries a role through the portals the
// client shows; and where a role carried to a map lands.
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

        /// <summary>
        /// Where the portal of that key on the map leads (teleports.xml: To, ToX, ToY); false for no such portal.
        /// </summary>
        public static bool Teleport(int mapCode, int key, out int toMapCode, out int toX, out int toY)
        {
            toMapCode = toX = toY = -1;
            foreach (XElement el in Elements(mapCode, "teleports.xml", "Teleports"))
            {
                if (Int(el, "Key") == key)
                {
                    toMapCode = Int(el, "To");
                    toX = Int(el, "ToX");
                    toY = Int(el, "ToY");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Where a role lands on the map when carried there with no place given: the middle of its obstruction grid
        /// (Map/<picture code>.unity3d/obs.bytes, the picture code of Config/Settings.Xml or the map code); false for a
        /// map that ships no grid, which cannot be entered.
        /// </summary>
        public static bool Landing(int mapCode, out int posX, out int posY)
        {
            posX = posY = -1;
            XElement map = null;
            string settings = GameRes("GameSite", "local", "GameRes.unity3d", "Config", "Settings.Xml");
            foreach (XElement el in settings != null ? XDocument.Load(settings).Root.Elements("Map") : new XElement[0])
            {
                map = Int(el, "ID") == mapCode ? el : map;
            }
            int picCode = map != null && Int(map, "PicCode") > 0 ? Int(map, "PicCode") : mapCode;
            string obs = GameRes("Map", picCode + ".unity3d", "obs.bytes");
            if (obs == null)
            {
                return false;
            }
            byte[] grid = File.ReadAllBytes(obs);
            posX = BitConverter.ToInt32(grid, 0) / 2 * 100 + 50;
            posY = BitConverter.ToInt32(grid, 4) / 2 * 100 + 50;
            return true;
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

        /// <summary>
        /// The file of the client's data (src/GameRes, as the client downloads it) in the repository found above the
        /// program's folder; null when it is not there.
        /// </summary>
        public static string GameRes(params string[] names)
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "GameRes", Path.Combine(names));
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }
    }
}
