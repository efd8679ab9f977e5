/*
 * Refreshes a role sprite's look. ChangeBodyCode reloads the body after an appearance change.
 * UpdateNameColor sets the name colour from PK points and purple-name state, then lets a role
 * sprite recolour its wings to match.
 */
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 角色外观(装备、翅膀、时装...)变了：重新加载角色的身体
        /// </summary>
        private void ChangeBodyCode(GSprite sprite)
        {
            RoleSpriteBase roleSprite = sprite as RoleSpriteBase;
            if (roleSprite != null)
            {
                roleSprite.LoadRoleBody();
            }
        }

        /// <summary>
        /// 按 PK 值与紫名刷新名字颜色：红名、紫名、黄名、白名；红名时翅膀也变红
        /// </summary>
        private void UpdateNameColor(GSprite sprite, RoleData roleData)
        {
            if (sprite == null || roleData == null)
            {
                return;
            }
            int colorIndex = Global.GetNameColorIndexByPKPoints(roleData.PKPoint);
            // The checks run in priority order. An index of 2 or more gives red even for a
            // purple-named role, then comes purple, then index 1 gives yellow, and anything else
            // gives white.
            if (colorIndex >= 2)
            {
                sprite.NameColor = Color.red;
            }
            else if (Global.IsPurpleName(roleData))
            {
                sprite.NameColor = NGUIText.ParseColor("c982f8");
            }
            else if (colorIndex == 1)
            {
                sprite.NameColor = Color.yellow;
            }
            else
            {
                sprite.NameColor = Color.white;
            }
            RoleSpriteBase roleSprite = sprite as RoleSpriteBase;
            if (roleSprite != null)
            {
                roleSprite.UpdateWingsColor();
            }
        }
    }
}
