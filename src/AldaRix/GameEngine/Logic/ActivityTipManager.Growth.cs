using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.GameEngine.Data;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The red points of the role's growth systems. Each compares what the role holds with the
    /// cost of the next level in the system's table and lights the tab of the system's window
    /// (the ActivityTipTypes value its side menu registers) and the entrance button.
    /// </summary>
    public static partial class ActivityTipManager
    {
        private const int TIP_HUNQI_RONGLIAN = 21008;
        private const int TIP_CHIBANG = 21002;
        private const int TIP_PET = 21004;
        private const int TIP_LIANLU = 21005;
        private const int TIP_LIANLU_QIANGHUA = 20033;
        private const int TIP_LIANLU_ZHUIJIA = 20034;
        private const int TIP_WAIGUAN = 23100;
        private const int TIP_WAIGUAN_UP = 23102;
        private const int TIP_WAIGUAN_CLOSET = 23103;

        private static bool m_JingLianTip = false;

        /// <summary>
        /// On while the soul weapon is below its last stage and the bag holds goods the smelt
        /// screen picks by itself: unused, in the bag, of a quality the smelt toggles keep and
        /// forged below level 3.
        /// </summary>
        public static void RefreshHunQiTip()
        {
            bool show = false;
            if (Global.Data != null && Global.Data.roleData != null && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HunQiSystem, false, false))
            {
                int maxSuit, maxStar;
                HunQiVO.GetMaxSuitAndSatr(out maxSuit, out maxStar);
                bool isFull = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit) == maxSuit
                    && Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiStar) == maxStar;
                List<GoodsData> list = Global.Data.roleData.GoodsDataList;
                if (!isFull && list != null)
                {
                    SystemSettingData setting = Global.Data.SysSetting;
                    for (int i = 0; i < list.Count && !show; i++)
                    {
                        GoodsData gd = list[i];
                        if (gd.GCount == 0 || gd.Using > 0 || gd.Site != 0 || gd.Forge_level >= 3)
                        {
                            continue;
                        }
                        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                        if (vo == null || (vo.BeiBaoType != 1 && vo.Categoriy != 55))
                        {
                            continue;
                        }
                        switch (vo.GoodsQuality)
                        {
                            case 0:
                            case 1:
                                show = setting.eatlv;
                                break;
                            case 2:
                                show = setting.eatLan;
                                break;
                            case 3:
                                show = setting.eatZi;
                                break;
                            case 4:
                                show = setting.eatCheng;
                                break;
                            case 5:
                                show = setting.eatHong;
                                break;
                        }
                    }
                }
            }
            SetActivityTipItemActive(TIP_HUNQI_RONGLIAN, show);
            SetActivityTipItemActive(ActivityTipTypes.HunQi, show);
            SetActivityTipItemActive(ActivityTipTypes.WingEffectTip, show);
        }

        /// <summary>
        /// On while some worn equipment below its quality's add-on cap can pay the next add-on
        /// level's gold and material.
        /// </summary>
        public static void ZhuiJia()
        {
            bool show = false;
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null)
            {
                string[] levelMax = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax").Split(',');
                List<GoodsData> list = Global.Data.roleData.GoodsDataList;
                for (int i = 0; i < list.Count && !show; i++)
                {
                    GoodsData gd = list[i];
                    if (gd.Using != 1)
                    {
                        continue;
                    }
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                    if (vo == null || vo.GoodsQuality < 0 || vo.GoodsQuality >= levelMax.Length || gd.AppendPropLev >= Global.SafeConvertToInt32(levelMax[vo.GoodsQuality]))
                    {
                        continue;
                    }
                    int appendLev = gd.AppendPropLev + 1;
                    show = LianLuZhuiJiaLogic.GetZhuiJiaCost(appendLev) <= Global.Data.roleData.Money1
                        && LianLuZhuiJiaLogic.GetZhuiJiaMaterial(appendLev, 1) <= GoodsManager.GetTotalGoodsCountByID(LianLuZhuiJiaLogic.GetZhuiJiaMaterial(appendLev, 0));
                }
            }
            OnChangeItemCountValue(TIP_LIANLU_ZHUIJIA, show ? 1 : 0);
            SetActivityTipItemActive(ActivityTipTypes.ZhuiJia_TuTengUp, show);
            RefreshLianLuTip();
        }

        /// <summary>
        /// The character side of the strengthen screen: some worn piece has the next forge level's
        /// materials and gold.
        /// </summary>
        public static bool CharacterEquipTip()
        {
            return HasEnoughCaiLiao(Super.GData.RoleUsingGoodsDataList);
        }

        /// <summary>
        /// The mount side of the strengthen screen, once the mount equipment is open.
        /// </summary>
        public static bool MountEquipTip()
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip, false, false))
            {
                return false;
            }
            return HasEnoughCaiLiao(Super.GData.MountUsingGoodsDataList);
        }

        private static bool HasEnoughCaiLiao(Dictionary<long, GoodsData> dic)
        {
            if (dic == null)
            {
                return false;
            }
            foreach (var kvp in dic)
            {
                if (NewQiangHuaLogic.EnoughCaiLiao(kvp.Value))
                {
                    return true;
                }
            }
            return false;
        }

        public static void QiangHuaTip()
        {
            bool show = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.QiangHua, false, false) && (CharacterEquipTip() || MountEquipTip());
            SetActivityTipItemActive(TIP_LIANLU_QIANGHUA, show);
            SetActivityTipItemActive(ActivityTipTypes.ZhuiJia_TuTeng, show);
            RefreshLianLuTip();
        }

        /// <summary>
        /// On while some worn piece not at its refining cap can pay a refining.
        /// </summary>
        public static void CheckJingLianHongDian()
        {
            bool show = false;
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null
                && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingLian, false, false))
            {
                List<GoodsData> list = Global.Data.roleData.GoodsDataList;
                for (int i = 0; i < list.Count && !show; i++)
                {
                    if (list[i].Using == (int)Equip_Used.NotUse)
                    {
                        continue;
                    }
                    show = JingLianLogic.CanJingLian(list[i]);
                }
            }
            m_JingLianTip = show;
            SetActivityTipItemActive(ActivityTipTypes.ChiBangShengJi, show);
            RefreshLianLuTip();
        }

        /// <summary>
        /// The forge entrance: on while its strengthen, add-on or refining tab is.
        /// </summary>
        private static void RefreshLianLuTip()
        {
            SetActivityTipItemActive(TIP_LIANLU, IsActive(TIP_LIANLU_QIANGHUA) || IsActive(TIP_LIANLU_ZHUIJIA) || m_JingLianTip);
        }

        /// <summary>
        /// On while the worn wings, below their last star, can pay a feeding of the star row:
        /// its goods and gold.
        /// </summary>
        public static void ChiBangUpTip()
        {
            bool show = false;
            WingData wing = (Global.Data != null && Global.Data.roleData != null) ? Global.Data.roleData.MyWingData : null;
            if (wing != null && wing.WingID > 0 && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GamePayerRolePartChiBang, false, false))
            {
                WingStarItem cur = WingStarVO.GetWingStartItem(wing.WingID.ToString(), wing.ForgeLevel.ToString());
                bool hasNext = WingStarVO.GetWingStartItem(wing.WingID.ToString(), (wing.ForgeLevel + 1).ToString()) != null
                    || WingStarVO.GetWingStartItem((wing.WingID + 1).ToString(), "0") != null;
                if (cur != null && hasNext && cur.NeedJinBi <= Global.Data.roleData.Money1)
                {
                    show = true;
                    if (!string.IsNullOrEmpty(cur.NeedGoods))
                    {
                        string[] goods = cur.NeedGoods.Split(',');
                        show = goods.Length > 1 && Global.SafeConvertToInt32(goods[1]) <= GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(goods[0]));
                    }
                }
            }
            SetActivityTipItemActive(TIP_CHIBANG, show);
            SetActivityTipItemActive(ActivityTipTypes.WingSystem, show);
        }

        /// <summary>
        /// On while the medal, below its last star, needs no more reputation than the role holds.
        /// </summary>
        public static void ShengHuiTip(int shengwang)
        {
            bool show = false;
            ShieldData shield = (Global.Data != null && Global.Data.roleData != null) ? Global.Data.roleData.MyShieldData : null;
            if (shield != null && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ShengWangXunZhang, false, false))
            {
                bool isFull = ShengWangVO.GetMaxLevel() <= shield.Level && shield.Star >= ShengWangVO.GetMaxStar(shield.Level) - 1;
                ShengWangItemVO vo = ShengWangVO.GetDunPaiVOByIdAndLv(shield.Level, shield.Star);
                show = !isFull && vo != null && shengwang >= vo.NeedShengWang;
            }
            SetActivityTipItemActive(ActivityTipTypes.InvestTip, show);
        }

        /// <summary>
        /// On while some fighting or carried pet can pay its next star.
        /// </summary>
        public static void PetStarTip()
        {
            SetActivityTipItemActive(TIP_PET, PetDataController.CanStarUp());
        }

        /// <summary>
        /// The appearances worn: per kind, on while one can rise a star or a level.
        /// </summary>
        public static void WaiGuanUpTip()
        {
            bool any = false;
            any |= SetWaiGuanTip(23104, GetWornWaiGuan(OutFitTypeEnum.Cloth));
            any |= SetWaiGuanTip(23106, GetWornWaiGuan(OutFitTypeEnum.Weapon));
            any |= SetWaiGuanTip(23105, GetWornWaiGuan(OutFitTypeEnum.Wing));
            any |= SetWaiGuanTip(23107, GetWornWaiGuan(OutFitTypeEnum.HunQi));
            SetActivityTipItemActive(TIP_WAIGUAN_UP, any);
            RefreshWaiGuanTip();
        }

        /// <summary>
        /// The appearances put in the wardrobe: per kind, on while one can rise a star or a level.
        /// </summary>
        public static void WaiGuanClothesTip()
        {
            bool any = false;
            any |= SetWaiGuanTip(23108, GetClosetWaiGuan(OutFitTypeEnum.Cloth));
            any |= SetWaiGuanTip(23110, GetClosetWaiGuan(OutFitTypeEnum.Weapon));
            any |= SetWaiGuanTip(23109, GetClosetWaiGuan(OutFitTypeEnum.Wing));
            any |= SetWaiGuanTip(23111, GetClosetWaiGuan(OutFitTypeEnum.HunQi));
            SetActivityTipItemActive(TIP_WAIGUAN_CLOSET, any);
            RefreshWaiGuanTip();
        }

        private static void RefreshWaiGuanTip()
        {
            bool show = IsActive(TIP_WAIGUAN_UP) || IsActive(TIP_WAIGUAN_CLOSET);
            SetActivityTipItemActive(ActivityTipTypes.wingupgrade, show);
            SetActivityTipItemActive(TIP_WAIGUAN, show);
        }

        private static bool SetWaiGuanTip(int type, List<GoodsData> goods)
        {
            bool show = false;
            if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.WaiGuanQiangHuaSystem, false, false))
            {
                for (int i = 0; i < goods.Count && !show; i++)
                {
                    show = CanWaiGuanUp(goods[i]);
                }
            }
            SetActivityTipItemActive(type, show);
            return show;
        }

        private static List<GoodsData> GetWornWaiGuan(OutFitTypeEnum type)
        {
            List<GoodsData> goods = new List<GoodsData>();
            if (Global.Data == null || Global.Data.roleData == null)
            {
                return goods;
            }
            List<SurfaceData> list = Global.Data.GetSurfaceData(type);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    GoodsData gd = Global.Data.GetGoodsDataBySurfaceData(list[i]);
                    if (gd != null)
                    {
                        goods.Add(gd);
                    }
                }
            }
            return goods;
        }

        private static List<GoodsData> GetClosetWaiGuan(OutFitTypeEnum type)
        {
            List<GoodsData> goods = new List<GoodsData>();
            List<SurfaceChestPositionProto> list;
            if (Global.Data == null || Global.Data.m_SurfaceChestList == null || !Global.Data.m_SurfaceChestList.TryGetValue((int)type, out list) || list == null)
            {
                return goods;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null || list[i].dbid <= 0)
                {
                    continue;
                }
                GoodsData gd = GoodsManager.GetGoodsDataByDbID(list[i].dbid);
                if (gd != null)
                {
                    goods.Add(gd);
                }
            }
            return goods;
        }

        /// <summary>
        /// As the appearance screen judges its icons: timed goods never; else the next star's
        /// goods and gold once the level the star asks is reached, or the next level's gold and
        /// forging money while the role's level is above it.
        /// </summary>
        private static bool CanWaiGuanUp(GoodsData gd)
        {
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (goodVo == null || goodVo.Time > 0)
            {
                return false;
            }
            int maxStar = (int)ConfigSystemParam.GetSystemParamIntByName("WaiGuanStarMaxLevel");
            int maxGrade = (int)ConfigSystemParam.GetSystemParamIntByName("WaiGuanGradeMaxLevel");
            bool topStar = gd.Forge_Star >= (maxStar > 0 ? maxStar : 5);
            bool topGrade = gd.Forge_level >= (maxGrade > 0 ? maxGrade : 400);
            RoleData role = Global.Data.roleData;
            if (!topStar)
            {
                OutFitStarVO next = OutFitStarVO.GetDataListByIdAndStar(gd.GoodsID, gd.Forge_Star + 1);
                OutFitStarVO limit = OutFitStarVO.GetDataListByIdAndStar(gd.GoodsID, gd.Forge_Star == 0 ? 1 : gd.Forge_Star + 1);
                if (next != null && limit != null && gd.Forge_level >= limit.OutFitLevelMax && next.MoneyCost <= role.Money1 && !string.IsNullOrEmpty(next.StarCost))
                {
                    bool enough = false;
                    string[] costs = next.StarCost.Split('|');
                    for (int i = 0; i < costs.Length; i++)
                    {
                        string[] cost = costs[i].Split(',');
                        enough = cost.Length > 1 && Global.SafeConvertToInt32(cost[1]) <= GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(cost[0]));
                        if (!enough)
                        {
                            break;
                        }
                    }
                    if (enough)
                    {
                        return true;
                    }
                }
            }
            if (topGrade)
            {
                return false;
            }
            OutFitLevelCostVO costVo = OutFitLevelCostVO.GetDataByID(gd.Forge_level + 1);
            return costVo != null && costVo.CostJinBi <= role.Money1 && costVo.CostJingDuan <= role.SurfaceMoney && role.Level > gd.Forge_level;
        }
    }
}
