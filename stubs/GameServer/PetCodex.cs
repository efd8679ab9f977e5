// Stand-in for the game's servers: the pets' codex collection awards. Begin game gives RoleData.FairyQualityTuJian,
// "awards|pets": the pets the role holds (goods of category 9, in the bag or on battle, by goods id) and the awards of
// Config/Fairy/FariyNumAward.xml their count reaches (GetNum pets of the row's Quality, any quality for -1), as the
// client reads them (PetDataController.GetPetTuJianIDs, Global.GetPetTuJianJiaCheng).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Server.Data;

namespace ServerStandIn
{
    public static class PetCodex
    {
        private const int AnyQuality = -1;

        public static void Fill(Store.Role role, RoleData data)
        {
            List<int> pets = role.Goods.Select(g => g.GoodsID).Distinct().Where(Unjoined.IsPet).ToList();
            List<int> awards = new List<int>();
            foreach (XElement row in Growb.Rows("Config/Fairy/FariyNumAward.xml"))
            {
                int quality = Growb.Int(row, "Quality");
                int held = pets.Count(id => quality == AnyQuality || Growb.GoodsRow(id).GoodsQuality == quality);
                if (held >= Growb.Int(row, "GetNum"))
                {
                    awards.Add(Growb.Int(row, "ID"));
                }
            }
            data.FairyQualityTuJian = string.Join(",", awards) + "|" + string.Join(",", pets);
        }
    }
}
