/*
 * Acts only for the sprite whose ExtensionID is the target NPC, and returns at once for any other.
 * It adds the lead marker while a leader exists and is auto-pathing toward an NPC dialogue, and
 * removes it otherwise.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 导航标记：自动寻路去找来对话的 NPC(Global.Data.TargetNpcID)身上放场景里的引导标记，
        /// 寻路不再通往它时去掉
        /// </summary>
        public void UpdateNaviDeco(GSprite sprite)
        {
            if (sprite.ExtensionID != Global.Data.TargetNpcID)
            {
                return;
            }
            if (null != Leader && Leader.IsAutoFindRoad && Global.Data.AutoRoadExtActionType == ExtActionTypes.EXTACTION_NPCDLG)
            {
                AddSpriteLeadDeco(sprite);
            }
            else
            {
                RemoveSpriteLeadDeco();
            }
        }
    }
}
