// Stand-in for the game's servers: the config tables the server and the client share, read from the repository's
// src/GameRes as the client downloads them (GameSite/local/GameRes.unity3d: Config/SystemParams.xml and the other
// XML tables), so the awards and costs the stand-in answers with are the shipped rows'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ServerStandIn
{
    public static class ConfigRows
    {
        /// <summary>
        /// The rows of a table (its file under GameRes.unity3d, e.g. "Config/FuLi/OnLineGift.Xml"): the elements of
        /// that tag anywhere in it; none when the file is not shipped.
        /// </summary>
        public static List<XElement> Rows(string file, string tag)
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "GameRes", "GameSite", "local", "GameRes.unity3d", file);
                if (File.Exists(path))
                {
                    return XDocument.Load(path).Descendants(tag).ToList();
                }
            }
            return new List<XElement>();
        }

        /// <summary>
        /// The row of the table whose attribute ID (or the one named) is id; null for none.
        /// </summary>
        public static XElement Row(string file, string tag, int id, string key = "ID")
        {
            return Rows(file, tag).FirstOrDefault(r => Int(r, key) == id);
        }

        /// <summary>
        /// A system parameter's value (Config/SystemParams.xml); empty when it is not shipped.
        /// </summary>
        public static string SystemParam(string name)
        {
            XElement param = Rows("Config/SystemParams.xml", "Param").FirstOrDefault(p => (string)p.Attribute("Name") == name);
            return param != null ? (string)param.Attribute("Value") ?? string.Empty : string.Empty;
        }

        public static int Int(XElement row, string name)
        {
            int value;
            return row != null && int.TryParse((string)row.Attribute(name), out value) ? value : 0;
        }

        public static string Str(XElement row, string name)
        {
            return row != null ? (string)row.Attribute(name) ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// The goods of an award field as the client reads it: entries separated by '|', each
        /// "goodsID,count[,binding,...]".
        /// </summary>
        public static List<Seed.SeedGoods> Goods(string award)
        {
            List<Seed.SeedGoods> goods = new List<Seed.SeedGoods>();
            foreach (string entry in (award ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = entry.Split(',');
                int id, count;
                if (fields.Length >= 2 && int.TryParse(fields[0], out id) && int.TryParse(fields[1], out count) && id > 0 && count > 0)
                {
                    int binding = 0;
                    if (fields.Length >= 3)
                    {
                        int.TryParse(fields[2], out binding);
                    }
                    goods.Add(new Seed.SeedGoods { GoodsID = id, GCount = count, Binding = binding });
                }
            }
            return goods;
        }
    }
}
