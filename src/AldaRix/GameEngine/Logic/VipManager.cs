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

        public static void ClearData()
        {
        }

        private static int GetVipLevelValue(string name, int vipLevel)
        {
            int[] values = ConfigSystemParam.GetSystemParamIntArrayByName(name);
            return values != null && vipLevel >= 0 && vipLevel < values.Length ? values[vipLevel] : 0;
        }
    }
}
