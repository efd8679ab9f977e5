using System.Collections.Generic;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The role's VIP level and what it adds; the per-level additions are system params listing one
    /// value a VIP level ("level 0 value,level 1 value,...").
    /// </summary>
    public static class VipManager
    {
        public static int GetVIPLeve()
        {
            return Global.Data.roleData.VIPLevel;
        }

        public static bool IsVip()
        {
            return GetVIPLeve() > 0;
        }

        public static int GetJingYanFuBenExternNumByVip(int vipLevel)
        {
            return GetVipLevelValue("VIPJinYanFuBenNum", vipLevel);
        }

        public static int GetJinBiFuBenExternNumByVip()
        {
            return GetVipLevelValue("VIPJinBiFuBenNum", GetVIPLeve());
        }

        public static int GetVIPEMoGuangChang()
        {
            return GetVipLevelValue("VIPEnterDaimonSquareCountAddValue", GetVIPLeve());
        }

        public static int GetVIPBloodCast()
        {
            return GetVipLevelValue("VIPEnterBloodCastleCountAddValue", GetVIPLeve());
        }

        public static int GetWarriorTestVipAddTimes(int vipLevel)
        {
            return GetVipLevelValue("VIPYongZheShiLianAddTimes", vipLevel);
        }

        /// <summary>
        /// The VIP level from which the boss transport is direct.
        /// </summary>
        public static int GetBossChuanSongVIPLv()
        {
            return ConfigSystemParam.GetSystemParamIntNumByName("VIPChuanSong");
        }

        /// <summary>
        /// The per-level lists read so far, by system param name; ClearData empties it.
        /// </summary>
        private static Dictionary<string, int[]> m_VipLevelValues = new Dictionary<string, int[]>();

        /// <summary>
        /// Drops the lists read so far, so they are read again from the system params.
        /// </summary>
        public static void ClearData()
        {
            m_VipLevelValues.Clear();
        }

        private static int GetVipLevelValue(string name, int vipLevel)
        {
            int[] values;
            if (!m_VipLevelValues.TryGetValue(name, out values))
            {
                values = ConfigSystemParam.GetSystemParamIntArrayByName(name);
                m_VipLevelValues[name] = values;
            }
            return values != null && vipLevel >= 0 && vipLevel < values.Length ? values[vipLevel] : 0;
        }
    }
}
