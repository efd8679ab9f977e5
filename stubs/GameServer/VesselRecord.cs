// Stand-in for the game's servers: the role's record in the role window's soul vessel (its stage and the experience
// smelted towards the next), the master talent (the experience put in towards the next point, the points gained and
// those put in each node) and the skills' awakening (each main skill's awakening stage and its progress), kept in the
// store with the role and given at begin game as RoleData carries it (Fill).
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace ServerStandIn
{
    public sealed class VesselRecord
    {
        /// <summary>
        /// The soul vessel's stage (HunQi.xml's JieShu and Level: the table's first, 1 and 0, on a new role) and its
        /// experience.
        /// </summary>
        public int HunQiSuit { get; set; } = 1;

        public int HunQiStar { get; set; }

        public int HunQiExp { get; set; }

        /// <summary>
        /// The master talent: the experience put in towards the next point, the points gained, the points put in each
        /// node (TianFuProperty_&lt;occupation&gt;.xml's ID).
        /// </summary>
        public long TalentExp { get; set; }

        public int TalentPoints { get; set; }

        public Dictionary<int, int> TalentNodes { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The skills' awakening stage (MagicAwake.xml's JueXingLv reached) and its progress (0 to 100), by skill id.
        /// </summary>
        public Dictionary<int, int> AwakeLevels { get; set; } = new Dictionary<int, int>();

        public Dictionary<int, int> AwakeExp { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// What RoleData carries of the record as the game begins: the vessel's stage (its common values HunQiSuit and
        /// HunQiStar), the talent's info and each skill's awakening.
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            store.Read(role, r =>
            {
                data.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.HunQiSuit] = r.Vessel.HunQiSuit;
                data.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.HunQiStar] = r.Vessel.HunQiStar;
                data.guruTalentData = MasterTalent.Info(r);
                foreach (SkillData skill in data.SkillDataList)
                {
                    int level;
                    int exp;
                    r.Vessel.AwakeLevels.TryGetValue(skill.SkillID, out level);
                    r.Vessel.AwakeExp.TryGetValue(skill.SkillID, out exp);
                    skill.WakeUpLev = level;
                    skill.WakeUpExp = exp;
                }
                return 0;
            });
        }
    }
}
