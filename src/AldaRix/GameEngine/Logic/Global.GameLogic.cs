using System;
using System.Collections;
using AldaRix.GameFramework.Logic;
using Server.Data;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        /// <summary>
        /// A text in the player's language: the language table's entry when the text is one of its
        /// keys, else the text as it is.
        /// </summary>
        public static string GetLang(string text = "")
        {
            return Localization.Get(text);
        }

        /// <summary>
        /// Stops the caller with the message when the condition does not hold.
        /// </summary>
        public static bool AssertException(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
            return condition;
        }

        public static bool IsAutoFighting()
        {
            return Data != null && Data.AutoFightData != null && Data.AutoFightData.Fighting;
        }

        public static bool IsAutoFollowing()
        {
            return Data != null && Data.AutoFightData != null && Data.AutoFightData.FollowFighting;
        }

        public static bool IsBattleMap()
        {
            return GetMapSceneUIClass() == SceneUIClasses.Battle;
        }

        public static string GetXapParamByName(string name, string defaultValue)
        {
            return Super.GetXapParamByName(name, defaultValue);
        }

        public static bool IsNotNullAndEmpty(ICollection collection)
        {
            return collection != null && collection.Count > 0;
        }

        /// <summary>
        /// When the server opened, from RoleData.KaiFuStartDay; DateTime.MinValue before it is
        /// known.
        /// </summary>
        public static DateTime GetServerStartTime()
        {
            DateTime time;
            if (Data == null || Data.roleData == null || !DateTime.TryParse(Data.roleData.KaiFuStartDay, out time))
            {
                return DateTime.MinValue;
            }
            return time;
        }
    
        /// <summary>
        /// The name with its zone in front, "[12区]name".
        /// </summary>
        public static string FormatRoleNameZoneid(int zoneID, string roleName)
        {
            return string.Format("[{0}{1}]{2}", zoneID, Localization.Get("STR_QU2006"), roleName);
        }

        /// <summary>
        /// The name as others see it: with its zone on the cross-server maps, where roles of many
        /// zones meet, else the plain name.
        /// </summary>
        public static string FormatRoleName(int zoneID, string roleName)
        {
            return isKuaFuMap() ? FormatRoleNameZoneid(zoneID, roleName) : roleName;
        }

        public static string FormatRoleName(RoleData roleData)
        {
            return roleData == null ? string.Empty : FormatRoleName(roleData.ZoneID, roleData.RoleName);
        }

        public static string FormatZoneRoleName(RoleData roleData)
        {
            return roleData == null ? string.Empty : FormatRoleNameZoneid(roleData.ZoneID, roleData.RoleName);
        }
    
        public static bool IsHavingBangHui()
        {
            return Data != null && Data.roleData != null && Data.roleData.Faction > 0;
        }

        public static bool IsBangHuiLeader(RoleData roleData, BangHuiDetailData detail)
        {
            return roleData != null && detail != null && detail.BHID == roleData.Faction && detail.BZRoleID == roleData.RoleID;
        }

        /// <summary>
        /// The role's post in the guild: 1 for its leader, else the post the role data carries, 0
        /// outside the guild.
        /// </summary>
        public static int GetBangHuiZhiWuByRoleID(RoleData roleData, BangHuiDetailData detail)
        {
            if (roleData == null || detail == null || detail.BHID != roleData.Faction)
            {
                return 0;
            }
            return detail.BZRoleID == roleData.RoleID ? 1 : roleData.BHZhiWu;
        }

        public static string GetCurrentMapName()
        {
            return Data == null || Data.roleData == null ? string.Empty : SettingMapVOLogic.GetMapNameByCode(Data.roleData.MapCode);
        }
    }
}
