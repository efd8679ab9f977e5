/*
 * Protobuf scheme: placed items keyed by int, a list of partial counts, a scheme ID, and a flat
 * skill array read four slots per group. The three helpers treat a null SkillIDs as having no
 * skills.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhanHunSchemeData
    {
        /// <summary>
        /// Created empty, so a new instance never has a null Items.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<int, ZhanHunSchemeItem> Items = new Dictionary<int, ZhanHunSchemeItem>();
        [ProtoMember(2)]
        public List<int> PartialNums;
        [ProtoMember(3)]
        public int SchemeID;
        [ProtoMember(4)]
        public int[] SkillIDs;
        /// <summary>
        /// Returns slots group*4 to group*4+3 and pads past the array's end with 0. Example: with 6
        /// IDs, group 1 gives IDs 4 and 5, then 0 and 0. A null SkillIDs gives four zeros.
        /// </summary>
        public int[] GetSkillIDs(int group)
        {
            int[] ids = new int[4];
            for (int i = 0; i < ids.Length && SkillIDs != null && group * 4 + i < SkillIDs.Length; i++)
            {
                ids[i] = SkillIDs[group * 4 + i];
            }
            return ids;
        }
        public bool ContainSkill(int skillID)
        {
            return SkillIDs != null && Array.IndexOf(SkillIDs, skillID) >= 0;
        }
        /// <summary>
        /// Zero marks an empty slot, so only non-zero IDs count. Example: {3, 0, 7, 0} gives 2.
        /// </summary>
        public int GetSkillNum()
        {
            int skillCount = 0;
            for (int i = 0; SkillIDs != null && i < SkillIDs.Length; i++)
            {
                if (SkillIDs[i] != 0)
                {
                    skillCount++;
                }
            }
            return skillCount;
        }
    }
}
