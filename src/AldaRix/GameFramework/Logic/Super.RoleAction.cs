using System.Collections.Generic;
using AldaRix.GameEngine.GameCore;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Whether a role's re-charge effect is to play, by role id: the movement state turns it on
        /// on foot, not flying, guarding and outside the safe region, and off otherwise.
        /// </summary>
        private static Dictionary<int, bool> m_IsPlayMJSEffect = new Dictionary<int, bool>();

        public static void SetIsPlayMJSEffect(RoleSpriteBase sprite, bool isPlay)
        {
            m_IsPlayMJSEffect[sprite.RoleID] = isPlay;
        }
    }
}
