// Stand-in for the game's servers: the fruits of the role window's fruit tabs. A fruit is goods the role
// window names (GoodsSpecalCate 6401-6404, the four attributes' fruits; 6408-6418, the elements'); a use of it
// (CMD_SPR_USEGOODS, Goods.cs) counts the goods used as eaten, one or several, up to the fruit's cap: the column
// GoodsManager.CanShowRedPoint reads for it in Config/Roles/ZhuanShengAddPoint.xml's row of the role's level. A use past
// the cap is refused, nothing spent. The properties (Properties.cs, told again after a fruit eaten) carry them as the
// tabs read them: TEMPStrength, TEMPDexterity, TEMPIntelligsence and TEMPConstitution (each added to its attribute too,
// which the points' tab reads less the fruits), and the elements' in DicElementFruitUseNum by goods id.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Server.Data;

namespace ServerStandIn
{
    public static class Fruits
    {
        private static readonly Dictionary<int, string> s_Caps = new Dictionary<int, string>
        {
            { 6401, "Strength" }, { 6402, "Dexterity" }, { 6403, "Intelligence" }, { 6404, "Constitution" },
            { 6408, "Fire" }, { 6409, "Water" }, { 6410, "Thunder" }, { 6411, "Wind" }, { 6412, "Soil" },
            { 6414, "FireDEF" }, { 6415, "WaterDEF" }, { 6416, "WindDEF" }, { 6417, "SoilDEF" }, { 6418, "ThunderDEF" },
        };

        public static bool IsFruit(int goodsID)
        {
            return s_Caps.ContainsKey(goodsID);
        }

        /// <summary>
        /// Whether the role may eat count more of the fruit, under the store's lock.
        /// </summary>
        public static bool Fits(Store.Role role, int goodsID, int count)
        {
            XElement row = Growb.Rows("Config/Roles/ZhuanShengAddPoint.xml")
                .FirstOrDefault(x => Growb.Int(x, "MinLevel") <= role.Level && role.Level <= Growb.Int(x, "MaxLevel"));
            return row != null && Eaten(role, goodsID) + count <= Growb.Int(row, s_Caps[goodsID]);
        }

        public static void Eat(Store.Role role, int goodsID, int count)
        {
            role.Growth.Fruits[goodsID] = Eaten(role, goodsID) + count;
        }

        private static int Eaten(Store.Role role, int goodsID)
        {
            int eaten;
            return role.Growth.Fruits.TryGetValue(goodsID, out eaten) ? eaten : 0;
        }

        public static void Fill(Store store, Store.Role role, EquipPropsData data)
        {
            store.Read(role, r =>
            {
                data.TEMPStrength = Eaten(r, 6401);
                data.TEMPDexterity = Eaten(r, 6402);
                data.TEMPIntelligsence = Eaten(r, 6403);
                data.TEMPConstitution = Eaten(r, 6404);
                data.Strength += data.TEMPStrength;
                data.Dexterity += data.TEMPDexterity;
                data.Intelligence += data.TEMPIntelligsence;
                data.Constitution += data.TEMPConstitution;
                foreach (KeyValuePair<int, int> eaten in r.Growth.Fruits.Where(f => f.Key >= 6408))
                {
                    data.DicElementFruitUseNum[eaten.Key] = eaten.Value;
                }
                return data;
            });
        }
    }
}
