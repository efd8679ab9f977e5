using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// Whether the leader's magic covers what the pet's skill uses; the pet has no magic of
        /// its own.
        /// </summary>
        private bool PetSkillNeedMagicVOk(int skillID)
        {
            MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            return null == vo || vo.NeedMagicV <= 0 || Global.Data.roleData.MagicV >= vo.NeedMagicV;
        }
    }
}
