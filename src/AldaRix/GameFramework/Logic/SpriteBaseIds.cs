/*
 * Constants that split the int sprite ID space into ranges by kind, each starting at its base.
 */
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// NPC，怪物、人等ID表。
    /// </summary>
    public static class SpriteBaseIds
    {
        public const int RoleBaseId = 0;/*人物的SpriteID从 0*/
        public const int NpcBaseId = 127 << 24;/*NPC的SpriteID从 2130706432*/
        /// <summary>
        /// Monsters start at 2130771968, one 65536 block above NpcBaseId, leaving 63 blocks before
        /// PetBaseId.
        /// </summary>
        public const int MonsterBaseId = NpcBaseId + (1 << 16);
        public const int PetBaseId = NpcBaseId + (64 << 16);//宠物的SpriteID从 2134900736
        public const int BiaoCheBaseId = NpcBaseId + (65 << 16);//镖车 
        public const int JunQiBaseId = NpcBaseId + (66 << 16);//军旗
        public const int FakeRoleBaseId = NpcBaseId + (67 << 16);//假角色
        public const int StatueRoleBaseId = NpcBaseId + (68 << 16); //人物雕像
        /// <summary>
        /// MaxId is 2135949312, below int.MaxValue, so these shifted sums do not overflow.
        /// </summary>
        public const int MaxId = NpcBaseId + (80 << 16);
    }
}
