/*
 * Caches parsed XML config tables by lower-cased file name, and runs a coroutine that loads many
 * ConfigVO tables in batches, yielding and unloading unused Unity assets between batches.
 * SetDataDirty clears several config caches and raises isDirty, after which PreLoadXmlData only
 * re-runs a short reinitialisation. Split binary VO tables are described by a key-info asset (per
 * type name, inclusive ID ranges mapped to bin file names) that InitMultiSplitVO reads from the
 * GameRes bundle; whether that asset is present decides the Normal or Split load strategy. A check
 * path downloads an older VO bundle over WWW, reads BuffInfoVO records from it, and compares them
 * field by field with the current table through reflection, logging each difference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Server.Tools;
using System.IO;
using AldaRix.Common;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// 配置表管理管理
/// </summary>
public class XmlDataManager
{
    /// <summary>
    /// 脏数据配型列表
    /// </summary>
    public static HashSet<string> DirtyTagList = new HashSet<string>();

    /// <summary>
    /// 配置文件的缓存
    /// </summary>
    private static Dictionary<string, XmlNodeData> XmlDataDict = new Dictionary<string, XmlNodeData>();

    /// <summary>
    /// Relative paths of XML tables, with mixed ".xml" and ".Xml" extensions. Passed to GetXmlData,
    /// names that differ only in case (for example "Config/Activity/Card.xml" and
    /// "Config/Activity/Card.Xml") map to one cache key, because that method lower-cases the name.
    /// </summary>
    public static string[] XmlFileArr =
    {
        "Config/GoodsPack.xml", //物品包配置
        "Config/SettingsConfig.xml", //客户端设置
        "Config/SiegeWarfare.xml", //策划配置
        "Config/SiegeWarfareBirthPoint.xml", //策划配置
        "Config/SiegeWarfareEveryDayAward.xml", //策划配置
        "Config/SiegeWarfareExp.xml", //策划配置
        "Config/SystemParams.xml", //策划配置
        "Config/XiLianShuXing.xml", //策划配置
        "Config/XiLianType.xml", //策划配置
        "Config/Yabiao.xml", //策划配置
        "Config/YBYTSpecialAttribute.xml", //策划配置
        "Config/YiBoYunTian.xml", //策划配置
        "Config/YuanShiDig.xml", //策划配置
        "Config/ZaiZao.xml", //策划配置
        "Config/ZhanGongMall.xml", //策划配置
        "Config/ZhanGongMallType.xml", //策划配置
        "Config/ZhanHun.xml", //策划配置
        "Config/ZhanMengHuoDongTab.xml", //策划配置
        "Config/ZhuLingType.xml", //策划配置
        "Config/ZiYuanZhaoHui.xml", //策划配置
        "Config/ZiYuanZhaoHuiType.xml", //策划配置
        "Config/ZuanHuang.xml", //策划配置
        "Config/Activity/ActivityTip.xml", //策划配置
        "Config/Activity/BossInfo.xml",
        "Config/Activity/Card.xml", //策划配置
        "Config/Activity/Copy.xml", //策划配置
        "Config/Arena/Arena.xml", //策划配置
        "Config/Arena/ArenaAward.xml", //策划配置
        "Config/Arena/ArenaCD.xml", //策划配置
        "Config/Arena/MilitaryRank.xml", //策划配置
        "Config/Arena/ThreeDayArenaAward.xml", //策划配置
        "Config/BaoDian/DiTuGongNeng.xml", //策划配置
        "Config/BaoDian/LianJi.xml", //策划配置
        "Config/BaoDian/MingCi.xml", //策划配置
        "Config/BaoDian/RiChang.xml", //策划配置
        "Config/BaoDian/TiSheng.xml", //策划配置
        "Config/Gem/Gem.xml", //策划配置
        "Config/Gem/GemLevel_0.xml", //策划配置
        "Config/Gem/GemLevel_1.xml", //策划配置
        "Config/Gem/GemLevel_2.xml", //策划配置
        "Config/HeFuGifts/ChongZhiSong.xml", //策划配置
        "Config/HeFuGifts/HeFuBOSS.xml", //策划配置
        "Config/HeFuGifts/HeFuDengLu.xml", //策划配置
        "Config/HeFuGifts/HeFuFanLi.xml", //策划配置
        "Config/HeFuGifts/HeFuLiBao.xml", //策划配置
        "Config/HeFuGifts/HeFuLuoLan.xml", //策划配置
        "Config/HeFuGifts/HeFuQiangGou.xml", //策划配置
        "Config/HeFuGifts/HeFuType.xml", //策划配置
        "Config/HeFuGifts/HeFuZhangChang.xml", //策划配置
        "Config/HeFuGifts/PKJiangLi.xml", //策划配置
        "Config/HeFuGifts/VIPLiBao.xml", //策划配置
        "Config/HeFuGifts/WangChengJiangLi.xml", //策划配置
        "Config/JieRiGifts/ChengJiuFanLi.xml", //策划配置
        "Config/JieRiGifts/ChongZhiDuiHuan.xml", //策划配置
        "Config/JieRiGifts/DaTianShiFanLi.xml", //策划配置
        "Config/JieRiGifts/DouLiFanLi.xml", //策划配置
        "Config/JieRiGifts/HunYinFanLi.xml", //策划配置
        "Config/JieRiGifts/JieRiBaoXiang.xml", //策划配置
        "Config/JieRiGifts/JieRiBOSS.xml", //策划配置
        "Config/JieRiGifts/JieRiChongZhiKing.xml", //策划配置
        "Config/JieRiGifts/JieRiChongZhiSong.xml", //策划配置
        "Config/JieRiGifts/JieRiDayChongZhi.xml", //策划配置
        "Config/JieRiGifts/JieRiDayXiaoFei.xml", //策划配置
        "Config/JieRiGifts/JieRiDengLu.xml", //策划配置
        "Config/JieRiGifts/JieRiDuoBei.xml", //策划配置
        "Config/JieRiGifts/JieRiLeiJi.xml", //策划配置
        "Config/JieRiGifts/JieRiLeiJiXiaoFei.xml", //策划配置
        "Config/JieRiGifts/JieRiLianXu.xml", //策划配置
        "Config/JieRiGifts/JieRiLiBao.xml", //策划配置
        "Config/JieRiGifts/JieRiQiangGou.xml", //策划配置
        "Config/JieRiGifts/JieRiShouQu.xml", //策划配置
        "Config/JieRiGifts/JieRiShouQuKing.xml", //策划配置
        "Config/JieRiGifts/JieRiType.xml", //策划配置
        "Config/JieRiGifts/JieRiVip.xml", //策划配置
        "Config/JieRiGifts/JieRiXiaoFeiKing.xml", //策划配置
        "Config/JieRiGifts/JieRiZengSong.xml", //策划配置
        "Config/JieRiGifts/JieRiZengSongKing.xml", //策划配置
        "Config/JieRiGifts/MuJieRiType.xml", //策划配置
        "Config/JieRiGifts/PingTaiChongZhiKing.xml", //策划配置
        "Config/JieRiGifts/QiangHuaFanLi.xml", //策划配置
        "Config/JieRiGifts/ShieldFanLi.xml", //策划配置
        "Config/JieRiGifts/VIPFanLi.xml", //策划配置
        "Config/JieRiGifts/WingFanLi.xml", //策划配置
        "Config/JieRiGifts/ZhuLingFanLi.xml", //策划配置
        "Config/JingMais/0.xml", //策划配置
        "Config/JingMais/1.xml", //策划配置
        "Config/JingMais/2.xml", //策划配置
        "Config/JingMais/XingZuoType.xml", //策划配置
        "Config/Magics/0.xml", //策划配置
        "Config/Fashion.xml",
        "Config/FuBenMission.xml",
        "Config/BingHuo.xml",
        "Config/BossTalk.xml",
        "Config/BloodCastleInfo.xml",
        "Config/AngelTempleAward.xml",
        "Config/XuanShangTask.xml",
        "Config/ShangPinGroup.xml",
        "Config/NewMall.xml",
        "Config/ShangChengFenYe.xml",
        "Config/ShangChengTab.xml",
        "Config/MountsLevelUp.xml", //坐骑等级提升配表
        "Config/FuLi/FuLiTab.Xml",
        "Config/FuLi/NewHuoDongLoginNumGift.Xml",
        "Config/FuLi/QianDaoGift.Xml",
        "Config/FuLi/MULoginNumGift.xml",
        "Config/FuLi/OnLineGift.Xml",
        "Config/FuLi/UpLevelGift.xml",
        "Config/FuLi/ZhanLiGift.xml",
        "Config/FuLi/ZiYuanZhaoHuiType.xml",
        "Config/Activity/Card.Xml",
        "Config/FuLi/FirstCharge.xml",
        "Config/ChongZhiFuLi/DayChongZhi.xml",
        "Config/ChongZhiFuLi/SingleChongZhi.xml",
        "Config/FuLi/LeiJiChongZhi.xml",
        "Config/ChongZhiFuLi/FundSet.xml",
        "Config/XinFuKuangHuan/GoalType.xml",
        "Config/XinFuKuangHuan/SevenDayGoal.xml",
        "Config/XinFuKuangHuan/SevenTaskNumAward.xml",
        "Config/DunPai.xml",
        "Config/ZhiHuan.xml",
        "Config/SecretStore.xml",
        "Config/QiangHuaFuJia.xml",
        "Config/DuiFashion.xml",
        "Config/EquipAdvance.xml",
        "Config/Challenge.xml",
        "Config/MountsEquipDeco.xml",
        "Config/MountsLevel.xml",
        "Config/MountsExtraProperty.xml",
        "Config/RedBag.xml",
        "Config/RuleRedBag.xml",
        "Config/RedBagParams.xml",
        "Config/ZMShengShou.xml",
        "Config/ZMskill.xml",
        "Config/ZMskillup.xml",
        "Config/QiJiZhiLv.xml",
        "Config/ZhuLing.xml",
        "Config/ZhongShenAwardVO.xml",
        "Config/ZhongShenRankAwardVO.xml",
        "Config/ZhongShenRateAwardVO.xml",
    };

    public static readonly int SPLIT_LINE_NUM = 500;

    #region 配置表的预加载

    /// <summary>
    /// 得到指定配置表的数据
    /// </summary>
    /// <param name="xmlName">配置表文件名称,示例:NewMall.xml</param>
    /// <returns></returns>
    public static XmlNodeData GetXmlData(string xmlName)
    {
        // Stays null when the cache misses and parsing also fails, so null is what the caller gets
        // back in that case.
        XmlNodeData data = null;
        // The key is lower-cased, so "NewMall.xml" and "newmall.xml" share one entry; a null
        // xmlName throws here from ToLower.
        if (!XmlDataDict.TryGetValue(xmlName.ToLower(), out data))
        {
            // On a cache miss the file is parsed through XmlManager; a null result is not cached,
            // so the next call for the same name tries the parse again.
            data = XmlManager.ParseXML(xmlName);
            if (data != null)
            {
                // Stored under the same lower-cased key used for the lookup, so a later
                // TryGetValue for any casing of this name hits it.
                XmlDataDict.Add(xmlName.ToLower(), data);
            }
        }
        return data;
    }

    /// <summary>
    /// 预加载资源配置文件对应的数据
    /// </summary>
    /// <returns></returns>
    public static IEnumerator PreLoadXmlData()
    {
        // isDirty is raised by SetDataDirty, and no shown code lowers it again. Once raised, this
        // coroutine only reinitialises fight-team arena data and skill actions and re-parses the
        // CSV-backed VOs, then ends without touching the ConfigVO tables below.
        if (isDirty)
        {
            FightTeamArenaData.Init();
            SkillActionsVO.Init();
            ParseBuffAndNameVO();
            yield break;
        }

        // Wing data is split across four named instances; each GetInstance key selects its own
        // table, and GetData is called only for its side effect, since the return value is
        // discarded.
        ConfigVO<WingVO>.GetInstance("wing_0").GetData();
        ConfigVO<WingVO>.GetInstance("wing_1").GetData();
        ConfigVO<WingVO>.GetInstance("wing_2").GetData();
        ConfigVO<WingVO>.GetInstance("wing_3").GetData();
        ConfigVO<ZhuanZhiVO>.Instance.GetData(); //转职等级配表
        ConfigVO<MuEquipUpVO>.Instance.GetData(); //装备小图标数据
        ConfigVO<CQQiangHuaBuffVO>.Instance.GetData();
        ConfigVO<QualityEffectVO>.Instance.GetData();
        ConfigVO<TianFuDianVO>.Instance.GetData(); //天赋树配置
        ConfigVO<TianFuGroupPropertyVO>.Instance.GetData();
        // TianFuProperty is split the same way as the wing tables, with suffixes 0 through 3 each
        // loaded as a separate instance.
        ConfigVO<TianFuPropertyVO>.GetInstance("TianFuProperty_0").GetData();
        ConfigVO<TianFuPropertyVO>.GetInstance("TianFuProperty_1").GetData();
        ConfigVO<TianFuPropertyVO>.GetInstance("TianFuProperty_2").GetData();
        ConfigVO<TianFuPropertyVO>.GetInstance("TianFuProperty_3").GetData();
        // Yielding 0 resumes the coroutine on the next frame, so the loading is spread over
        // several frames. The UnloadUnusedAssets call that follows starts releasing assets that
        // the previous batch no longer references; it is not waited on here.
        yield return 0;
        Resources.UnloadUnusedAssets();
        ConfigVO<SystemOperationsVO>.Instance.GetData(); //操作菜单表 
        ConfigVO<DecorationVO>.Instance.GetData(); //道具附属功能表 
        ConfigVO<LevelUpVO>.Instance.GetData(); //升级奖励详细
        ConfigVO<ChengHaoVO>.Instance.GetData();
        yield return 0;
        Resources.UnloadUnusedAssets();
        ConfigVO<JinYanFuBenVO>.Instance.GetData(); //进阶副本
        ConfigVO<ZhuiJiaBuffVO>.Instance.GetData(); //追加buff属性配置
        ConfigVO<PromoteTypeVO>.Instance.GetData(); //机器人挂机提示表1
        ConfigVO<PromoteVO>.Instance.GetData(); //机器人挂机提示表2
        ConfigVO<PromoteStandardVO>.Instance.GetData(); //机器人挂机提示表3
        ConfigVO<GeRenBossVO>.Instance.GetData(); //个人boss
        ConfigVO<XianHuaVO>.Instance.GetData(); //线花配表
        ConfigVO<AngelTempleVO>.Instance.GetData(); //天使之殿配表
        ConfigVO<JunQiVO>.Instance.GetData(); //领取军旗配表
        ConfigVO<PetGroupPropertyVO>.Instance.GetData(); //宠物配表
        ConfigVO<PetLevelUpVO>.Instance.GetData(); //宠物配表
        ConfigVO<PetStarVO>.Instance.GetData(); //宠物配表
        ConfigVO<SplitVO>.Instance.GetData(); //宠物配表
        ConfigVO<DigTypeVO>.Instance.GetData(); //宠物配表
        ConfigVO<BingHuoZLBossVO>.Instance.GetData(); //冰火战神boss配表
        ConfigVO<PetTuPoVO>.Instance.GetData(); //宠物配表
        ConfigVO<PetVO>.Instance.GetData(); //宠物配表
        ConfigVO<AnglesWeaponVO>.Instance.GetData(); //天使武器表
        ConfigVO<RoleTipVO>.Instance.GetData(); //冒泡配置表
        ConfigVO<RandomPropertyVO>.Instance.GetData(); //随机属性表
        ConfigVO<FairyNumAwardVO>.Instance.GetData(); //翅膀精灵奖励配置表
        ConfigVO<FariyCarryOpenVO>.Instance.GetData(); //精灵背包开启配置表
        yield return 0;
        Resources.UnloadUnusedAssets();

        ConfigVO<DailyActiveAwardVO>.Instance.GetData();
        ConfigVO<DailyActiveInforVO>.Instance.GetData();
        ConfigVO<ChengJiuTabVO>.Instance.GetData();
        ConfigVO<GongGaoAddVO>.Instance.GetData();
        ConfigVO<JiaoYiTabVO>.Instance.GetData();
        ConfigVO<JiaoYiTypeVO>.Instance.GetData();
        ConfigVO<BuffEffectVO>.Instance.GetData(); //特效
        ConfigVO<ShenDianAwardVO>.Instance.GetData();
        ConfigVO<ShangChengFenYeVO>.Instance.GetData();
        // SkillActionsVO.Init also runs in the dirty path above, so it is part of both the full
        // load and the reload.
        SkillActionsVO.Init();
        ConfigVO<ActivityTipVO>.Instance.GetData(); //活动进入提示
        // Yielding the AsyncOperation returned by UnloadUnusedAssets makes the coroutine wait
        // until the unload finishes, unlike the earlier pattern of yield 0 followed by an unload
        // call that is not awaited.
        yield return Resources.UnloadUnusedAssets();
        
        // Reads the TeShuTaskAward and PlayerName data out of the GameRes_VO bundle; it is also
        // the last step of the dirty path.
        ParseBuffAndNameVO();
        yield return Resources.UnloadUnusedAssets();
        ConfigVO<MaterialConfig>.Instance.GetData(); //物品合成配置
        // This is a static InitData call rather than a ConfigVO instance, and it is the same
        // holder whose cache SetDataDirty clears through ConfigJieriFanbei.SetDataDirty.
        ConfigJieriFanbei.InitData(); //节日翻倍活动时间
        ConfigVO<DuiHuanMountsVO>.Instance.GetData(); //兑换坐骑表
        ConfigVO<MountLevelUpVO>.Instance.GetData(); //坐骑升级表
        ConfigVO<MountRankUpVO>.Instance.GetData(); //坐骑升阶表
        ConfigVO<MountsEquipDecoVO>.Instance.GetData(); //坐骑装饰表
        ConfigVO<MountEquipLevelVO>.Instance.GetData(); //坐骑装饰升级表
        ConfigVO<MountExtraPropertyVO>.Instance.GetData(); //坐骑附属属性
        yield return 0;
        Resources.UnloadUnusedAssets();
        ConfigVO<HunQiVO>.Instance.GetData(); //灵石侠魂气配表
        ConfigVO<ZhuanShengAddPointVO>.Instance.GetData(); //自动加点转生名
        ConfigVO<WingUpVO>.Instance.GetData(); //翅膀升级配表
        ConfigVO<AnnouncedVO>.Instance.GetData();
        ConfigVO<ZhanMengJuanXianVO>.Instance.GetData(); //战盟捐献表
        ConfigVO<BangHuiShenJiVO>.Instance.GetData(); //帮会神技表
        ConfigVO<RongLianVO>.Instance.GetData(); //天界熔炼
        ConfigVO<RongLianLevelupVO>.Instance.GetData(); //天界熔炼升级表
        ConfigVO<ZhanMengZiJinVO>.Instance.GetData(); //帮会资金表
        ConfigVO<EquipSuitVO>.Instance.GetData(); //装备套装表
        ConfigVO<GameAudioVO>.Instance.GetData(); //游戏音乐表
        ConfigVO<SkillLevelUpVO>.Instance.GetData(); //技能升级表
        ConfigVO<SkillActVO>.Instance.GetData(); //技能动作控制表
        ConfigVO<MagicAwakeVO>.Instance.GetData(); //技能动作控制表
        ConfigVO<SkillDescVO>.Instance.GetData(); //技能提示表
        ConfigVO<TeamTargetListVO>.Instance.GetData(); //跨服组队目标
        ConfigVO<ZhanMengJiBieVO>.Instance.GetData(); //帮会级别
        ConfigVO<ZhanMengQuanXianVO>.Instance.GetData(); //帮会级别
        yield return Resources.UnloadUnusedAssets();
        // Also called in the dirty path, so fight-team arena data is rebuilt on every run of this
        // coroutine.
        FightTeamArenaData.Init();
        ConfigVO<KFTaskConfigsVO>.Instance.GetData(); //天界罪恶之城怪物数量配表
        ConfigVO<FuLiTabVO>.Instance.GetData();
        ConfigVO<FuLiQiRiVO>.Instance.GetData();
        ConfigVO<NineDayAwardVO>.Instance.GetData();
        ConfigVO<FuLiMeiRiVO>.Instance.GetData();
        ConfigVO<FuLiMeiRiTotalVO>.Instance.GetData();
        ConfigVO<FuLiOnlineVO>.Instance.GetData();
        ConfigVO<FuLiLevelVO>.Instance.GetData();
        ConfigVO<FuLiZhanLiVO>.Instance.GetData();
        ConfigVO<FuLiZiYuanVO>.Instance.GetData();
        ConfigVO<DuiHuanActivityVO>.Instance.GetData();
        ConfigVO<DuiHuanTravelVO>.Instance.GetData();
        ConfigVO<FuLiShouChongVO>.Instance.GetData();
        ConfigVO<FuLiChongZhiTypeVO>.Instance.GetData();
        ConfigVO<FuLiLeiJiChongZhiVO>.Instance.GetData();
        ConfigVO<FuLiTeHuiLiBaoVO>.Instance.GetData();
        ConfigVO<FuLiTouZiVO>.Instance.GetData();
        ConfigVO<FuLiTouZiChildVO>.Instance.GetData();
        ConfigVO<MonthCardVO>.Instance.GetData();
        ConfigVO<MUChongZhiVO>.Instance.GetData();
        ConfigVO<ZhiGouVO>.Instance.GetData();
        ConfigVO<KaiFuhuoDongChongJiVo>.Instance.GetData();
        ConfigVO<KaiFuHuoDongShouChongVo>.Instance.GetData();
        ConfigVO<ShengWangVO>.Instance.GetData();
        ConfigVO<GoodsPackVO>.Instance.GetData();
        ConfigVO<SiegeWarfareVO>.Instance.GetData();
        ConfigVO<EquipZhuiJiaVO>.Instance.GetData();

        // From here to the end, the tables load in one stretch with no further yield or unload, so
        // all of them are parsed within a single frame.
        ConfigVO<GleeFeastAwardVO>.Instance.GetData();
        ConfigVO<GleeFeastExpAwardVO>.Instance.GetData();
        ConfigVO<SiegeWarfareEveryDayAwardVO>.Instance.GetData();
        ConfigVO<GoodsMergeItemsVO>.Instance.GetData();
        ConfigVO<BaoshiJingZhuoVO>.Instance.GetData();
        ConfigVO<EquipAdvanceVO>.Instance.GetData(); //进阶表
        ConfigVO<QieCuoVO>.Instance.GetData();
        
        ConfigVO<TaskPlotVO>.Instance.GetData();  //任务剧情配置
        ConfigVO<MaiWangVO>.Instance.GetData();  //任务配置
        ConfigVO<AppFiveStarVO>.Instance.GetData();  //五星好评配置
        ConfigVO<EpigraphTipsVO>.Instance.GetData();  //铭文属性说明表
        ConfigVO<EpigraphQHLevelUpVO>.Instance.GetData();  //铭文强化表
        ConfigVO<ElementsHeartPropertyVO>.Instance.GetData();  //元素之心属性表

        ConfigVO<RedBagVO>.Instance.GetData(); //红包表
        ConfigVO<RuleRedBagVO>.Instance.GetData(); //红包规则表
        ConfigVO<RedBagParamVO>.Instance.GetData(); //红包参数表
        LostTowerInfoUILogic.InitLostTowerData(); //宝藏BOSS塔层数表 ,王城主页界面左上角需要监听
        ConfigVO<DownloadChannelVO>.Instance.GetData(); //APP各个渠道的配表

        ConfigVO<ElementsHeartVO>.Instance.GetData(); //元素之心配表
        ConfigVO<JingLianShuXingVO>.Instance.GetData(); //精炼属性表
        ConfigVO<GemStonePointVO>.Instance.GetData(); //灵魂石孔位升级表
        ConfigVO<GemStoneAttributeVO>.Instance.GetData(); //灵魂石属性表
        ConfigVO<NewZhuLingVO>.Instance.GetData(); //诛邪（左右前后四个方向增加百分比伤害）
        
        
        ConfigVO<ZhongShenAwardVO>.Instance.GetData(); //终身系统表1
        ConfigVO<ZhongShenRankAwardVO>.Instance.GetData(); //终身系统表2
        ConfigVO<ZhongShenRateAwardVO>.Instance.GetData(); //终身系统表3


        //饰品系统
        ConfigVO<ShiPinJinJieVO>.Instance.GetData();  //饰品进阶
        ConfigVO<ShiPinLanWeiVO>.Instance.GetData();  //饰品蓝图
        ConfigVO<ShiPinLevelVO>.Instance.GetData();  //饰品等级
        ConfigVO<ShiPinShuXingVO>.Instance.GetData();  //饰品属性
        ConfigVO<ShiPinZuHeVO>.Instance.GetData();  //饰品组合
        
        
        // Last load of the coroutine, which then ends without a final yield or unload.
        ConfigVO<SuiJiShuXingVO>.Instance.GetData();  //随机属性 ，主要是附加计算时间

    }


    /// <summary>
    /// 角色名 CSV表的解析
    /// </summary>
    private static void ParseBuffAndNameVO()
    {
        // If the bundle is missing, the method logs and returns, and neither TeShuTaskAwardVO nor
        // PlayerNameVO is preloaded.
        AssetBundle rootAssetBundle = AssetBundleManager.GetAssetBundle("GameRes_VO");
        if (null == rootAssetBundle)
        {
            MUDebug.LogError("缓存中没找到 GameRes_VO");
            return;
        }
        // All data for this method sits in the single "config" TextAsset inside GameRes_VO.
        TextAsset allConfigs = rootAssetBundle.LoadAsset("config") as TextAsset;
        if (null == allConfigs)
        {
            MUDebug.LogError("GameResVO 中没有找到 config, 请重新导出配置文件");
            return;
        }

        // The bytes are read from the TextAsset before DestroyImmediate, with
        // allowDestroyingAssets set to true, removes that asset.
        ConfigStreamReader sr = new ConfigStreamReader(allConfigs.bytes);
        UnityEngine.Object.DestroyImmediate(allConfigs, true);
        // Both preloads read in turn from the same stream. The TeShuTaskAward section must
        // therefore come first in the "config" blob; swapping these two calls would make each one
        // read the other's data.
        TeShuTaskAwardVO.PreLoadConfig(sr);
        PlayerNameVO.PreLoadConfig(sr);
        sr.Dispose();
    }

    /// <summary>
    /// 数据设置为脏
    /// </summary>
    public static void SetDataDirty()
    {
        // Raised first so that the next PreLoadXmlData takes the short reload path.
        isDirty = true;

        // Each listed config holder is told to drop its data, and ConfigVO<ChengJiuVO> is cleared
        // outright, so those tables reload from source when next used.
        ConfigMonsters.SetDataDirty();
        ConfigGoods.SetDataDirty();
        ConfigNPCs.SetDataDirty();
        ConfigMagicInfo.SetDataDirty();
        ConfigJieriFanbei.SetDataDirty();
        ConfigTasks.SetDataDirty();
        ConfigVO<ChengJiuVO>.Clear();
        // Emptying the XML cache makes every later GetXmlData call parse its file again.
        XmlDataDict.Clear();

        ConfigSystemParam.SetDataDirty();
        ConfigGuardOtherParam.SetDataDirty();

        // Static data kept elsewhere is cleared together with the config caches, so nothing built
        // from the old tables remains.
        StaticDataManager.ClearStaticData();

        // DirtyTagList is emptied as part of the reset.
        if (null != DirtyTagList)
            DirtyTagList.Clear();

        // Resets the split key-info as well, so GetLoadConfigStrategy reports Normal until
        // InitMultiSplitVO loads that info again.
        SetVOBinSplitDataDirty();
    }

    /// <summary>
    /// Auto-property with public get and set; in this class only SetDataDirty writes it.
    /// </summary>
    public static bool isDirty { get; set; }

    #endregion

    #region 多文件VO bin化加载

    /// <summary>
    /// 资源包中 VOBinKeyInfo的asset解析
    /// </summary>
    /// <returns></returns>
    public static VOBinKeyInfoAsset BinKeyInfoAsset
    {
        // Throws VOBinException while mInitDone is false, so InitMultiSplitVO has to succeed
        // before this property can be read.
        get
        {
            if (!mInitDone)
            {
                binKeyInfoAsset = new VOBinKeyInfoAsset();
                throw new VOBinException("Init Not Done");
            }
            return binKeyInfoAsset;
        }
    }

    /// <summary>
    /// One bin file that covers the VO IDs from MinID to MaxID, both ends included.
    /// </summary>
    public class VOBinKeyInfo
    {
        public int MinID;
        public int MaxID;
        public string VOBinName;
    }

    /// <summary>
    /// Thrown by BinKeyInfoAsset when the key-info has not been loaded.
    /// </summary>
    public class VOBinException : System.ApplicationException
    {
        public VOBinException(string message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Holds, for each VO type name, a list of ID ranges with their bin files. It is filled by
    /// LitJson from the JSON text that SerializedToFile writes.
    /// </summary>
    public class VOBinKeyInfoAsset
    {
        public Dictionary<string, List<VOBinKeyInfo>> AssetInfoDic = new Dictionary<string, List<VOBinKeyInfo>>();

        /// <summary>
        /// Uses the indexer, so it adds a new type or replaces the whole range list of an existing
        /// one.
        /// </summary>
        public void ModifyValue(string key, List<VOBinKeyInfo> value)
        {
            AssetInfoDic[key] = value;
        }

        /// <summary>
        /// Returns the Dictionary's struct enumerator directly, so iterating it does not allocate.
        /// </summary>
        public Dictionary<string, List<VOBinKeyInfo>>.Enumerator GetAssetEnumerator()
        {
            return AssetInfoDic.GetEnumerator();
        }

        /// <summary>
        /// 获取VOBin信息
        /// </summary>
        /// <param name="typeStr"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public VOBinKeyInfo GetVOBinKeyInfo(string typeStr, int id)
        {
            List<VOBinKeyInfo> vobinKeyInfoList = new List<VOBinKeyInfo>();
            // An unknown typeStr falls through to the null return at the end.
            if (AssetInfoDic.TryGetValue(typeStr, out vobinKeyInfoList))
            {
                if (vobinKeyInfoList == null)
                {
                    return null;
                }
                // A linear scan in which the first range containing id wins. With ranges [1,500]
                // named A and [501,1000] named B, id 500 returns A, id 501 returns B, and id 1001
                // or 0 returns null. Null entries are skipped.
                for (int i = 0; i < vobinKeyInfoList.Count; i++)
                {
                    if (vobinKeyInfoList[i] == null)
                    {
                        continue;
                    }
                    if (id >= vobinKeyInfoList[i].MinID && id <= vobinKeyInfoList[i].MaxID)
                    {
                        return vobinKeyInfoList[i];
                    }
                }
            }
            return null;
        }

        

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes a caller makes to it change the
        /// asset; it returns null for an unknown type.
        /// </summary>
        public List<VOBinKeyInfo> GetVOBinKeyInfoList(string typeStr)
        {
            if (AssetInfoDic.ContainsKey(typeStr))
            {
                return AssetInfoDic[typeStr];
            }
            return null;
        }

        public bool ContainsFile(string fileName)
        {
            // Strips the directory and the extension before comparing, so "Bin/BuffInfoVO_0.bytes"
            // becomes "BuffInfoVO_0".
            string onlyFileName = Path.GetFileNameWithoutExtension(fileName);
            // Searches the bin names of every type, comparing with OrdinalIgnoreCase; the first
            // match returns true.
            foreach (var item in AssetInfoDic)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (String.Equals(item.Value[i].VOBinName, onlyFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }

    /// <summary>
    /// 分包文件或一些特殊表加载策略
    /// </summary>
    public enum LoadConfigStrategy
    {
        /// <summary>
        /// 正常加载
        /// </summary>
        Normal,

        /// <summary>
        /// 多文件VOSPlitXXXX加载策略
        /// </summary>
        Split,
    }

    /// <summary>
    /// 获取加载配置的策略
    /// </summary>
    /// <returns></returns>
    public static LoadConfigStrategy GetLoadConfigStrategy()
    {
        // The answer depends only on whether binKeyInfoAsset is non-null, not on mInitDone.
        if (binKeyInfoAsset != null)
        {
            return LoadConfigStrategy.Split;
        }
        return LoadConfigStrategy.Normal;
    }

    #endregion

    #region VOBin private

    /// <summary>
    /// Null until PreLoadVOBinKeyInfo deserialises the key-info, and set back to null by
    /// SetVOBinSplitDataDirty.
    /// </summary>
    private static VOBinKeyInfoAsset binKeyInfoAsset = null;

    /// <summary>
    /// 序列化到文件
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="fileFullName"></param>
    /// <returns></returns>
    public static bool SerializedToFile(VOBinKeyInfoAsset asset, string fileFullName)
    {
        // LitJson maps the public AssetInfoDic field, so the JSON holds the type names with their
        // range lists.
        string jsonString = LitJson.JsonMapper.ToJson(asset);
        // FileMode.Create overwrites any existing file. Errors from the stream propagate to the
        // caller, so the true returned below only means the write finished.
        using (FileStream fs = new FileStream(fileFullName, FileMode.Create))
        {
            // GetBytes writes no byte-order mark, so the file is plain UTF-8 that
            // DeserializedFromContent can read back after the asset text is taken out.
            UTF8Encoding temp = new UTF8Encoding();
            Byte[] info = temp.GetBytes(jsonString);
            fs.Write(info, 0, info.Length);
            fs.Flush();
            fs.Close();
        }
        return true;
    }



    /// <summary>
    /// The reverse of SerializedToFile: it rebuilds a VOBinKeyInfoAsset from that JSON text.
    /// </summary>
    public static VOBinKeyInfoAsset DeserializedFromContent(string content)
    {
        return LitJson.JsonMapper.ToObject<VOBinKeyInfoAsset>(content);
    }

    /// <summary>
    /// Set to true only after the key-info has been deserialised; it gates IsMultiFileVO,
    /// BinKeyInfoAsset and InitMultiSplitVO.
    /// </summary>
    private static bool mInitDone = false;

    private static void PreLoadVOBinKeyInfo()
    {
        string assetName = "VOBinKeyInfo";
        string assetBundleName = "GameRes";
        try
        {
            // Brings the asset name into the form XmlManager uses for bundle lookups before
            // loading it.
            assetName = XmlManager.GetOnlyFileName(assetName);
            AssetBundle rootAssetBundle = AssetBundleManager.GetAssetBundle(assetBundleName);
            // A missing bundle or asset records a localised error and returns with mInitDone still
            // false, so the next InitMultiSplitVO call tries again.
            if (null == rootAssetBundle)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGHUANCUNZHONGMEI2339"), assetBundleName));
                return;
            }
            TextAsset textAsset = rootAssetBundle.LoadAsset(assetName) as TextAsset;
            if (null == textAsset)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGCONGHUANCUNHUO2340"), assetBundleName, assetName));
                return;
            }
            string content = textAsset.text;
            // The text is read before the asset is destroyed, so only the string is kept.
            UnityEngine.Object.DestroyImmediate(textAsset, true);
            binKeyInfoAsset = DeserializedFromContent(content);
            mInitDone = true;
        }
        catch (Exception e)
        {
            // On any exception, including a failed JSON parse, init counts as not done and the
            // exception is logged rather than rethrown.
            mInitDone = false;
            MUDebug.LogException(e);
        }
    }

    #endregion

    #region VOBin 差异比较

    public static void InitMultiSplitVO()
    {
        // Loads the key-info only while it is not loaded; once loaded, later calls do nothing
        // until SetVOBinSplitDataDirty resets the state.
        if (!mInitDone)
        {
            PreLoadVOBinKeyInfo();
        }
    }

    /// <summary>
    /// 替代方法，设为VO二进制分割数据（VOSPlit相关）
    /// </summary>
    public static void SetVOBinSplitDataDirty()
    {
        // Clears both the flag and the asset, so IsMultiFileVO returns false and
        // GetLoadConfigStrategy returns Normal afterwards.
        mInitDone = false;
        binKeyInfoAsset = null;
    }

    public static bool IsMultiFileVO(string typeName)
    {
        // Before init this always reports false, even for a type that the key-info would list.
        if (!mInitDone)
        {
            return false;
        }
        return binKeyInfoAsset != null && binKeyInfoAsset.AssetInfoDic.ContainsKey(typeName);
    }

    #endregion

    #region VOBin 校验

    /// <summary>
    /// A VO that uses this interface must read fields in exactly the order it writes them, because
    /// the stream carries no field names.
    /// </summary>
    public interface IVOStream
    {
        void WriteStream(ConfigStreamWriter sw);

        void ReadStream(ConfigStreamReader sr);
    }

    public static bool EqualL<T>(T left, T right, out string fieldName, out Object valLeft, out Object valRight) where T : TableVO
    {
        // Reflection over the public instance fields of T; properties and non-public fields are
        // not compared.
        var fs = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public);

        fieldName = string.Empty;
        valLeft = null;
        valRight = null;

        // Only int and string values are compared; fields of other types, and fields whose left
        // value is null, match neither branch and count as equal. The first mismatch returns false
        // with the out parameters naming that field and both values. When all fields match, the
        // out parameters hold the last field checked.
        for (int i = 0; i < fs.Length; i++)
        {
            valLeft = fs[i].GetValue(left);
            valRight = fs[i].GetValue(right);
            fieldName = fs[i].Name;

            if (valLeft is int)
            {
                if ((int)valLeft != (int)valRight)
                {
                    return false;
                }
            }
            else if (valLeft is string)
            {
                // string.Equals does an ordinal comparison, so values that differ only in case
                // count as different.
                if (!(valLeft.Equals(valRight)))
                {
                    return false;
                }
            }
        }

        return true;
    }

    #endregion

    #region Bin 校验 Private

    /// <summary>
    /// Cache of the downloaded old VO bundle; it stays set after a successful load, so
    /// LoadOldAssetBundle downloads it only once.
    /// </summary>
    static AssetBundle _oldAssetBundle = null;


    public static IEnumerator LoadOldAssetBundle()
    {
        // The casts to UnityEngine.Object use Unity's equality operator, which also treats a
        // destroyed bundle as null, so a destroyed bundle is downloaded again.
        if ((UnityEngine.Object)_oldAssetBundle == (UnityEngine.Object)null)
        {
            // The URL is built from the game platform ID and the fixed file name of the old
            // bundle.
            string url = PathUtils.WebPath(StringUtil.substitute("GameSite/{0}/{1}", Global.Data.GamePingTaiID, "GameRes_VO_Old.unity3d"));
            var www = new UnityEngine.WWW(url);
            // Yielding the WWW pauses the coroutine until the download ends.
            yield return (object)www;
            if (!string.IsNullOrEmpty(www.error))
            {
                MUDebug.LogError(www.error);
                yield return (object)1;
            }
            _oldAssetBundle = www.assetBundle;
            // A null bundle after the download records a localised error and stops the coroutine.
            if ((UnityEngine.Object)null == (UnityEngine.Object)_oldAssetBundle)
            {
                GError.AddErrMsg(Localization.Get("STR_JIAZAISHIBAI204"));
                yield break;
            }
        }
    }

    /// <summary>
    /// Returns null until LoadOldAssetBundle has run to a successful end.
    /// </summary>
    public static AssetBundle GetOldAssetBundle()
    {
        return _oldAssetBundle;
    }


    /// <summary>
    ///  预加载Buff表 bin格式的数据
    /// </summary>
    /// <returns></returns>
    public static IEnumerator PreCacheBuffXmlNodesOld(string xmlName)
    {
        // Needs LoadOldAssetBundle to have finished first; without it the method records an error
        // and ends.
        AssetBundle assetBundle = XmlDataManager.GetOldAssetBundle();
        if (null == assetBundle)
        {
            GError.AddErrMsg(Localization.Get("STR_JIAZAISHIBAI184"));
            yield break;
        }

        xmlName = XmlManager.GetOnlyFileName(xmlName);
        TextAsset textAsset = assetBundle.LoadAsset(xmlName) as TextAsset;
        if (null == textAsset)
        {
            MUDebug.LogError("GameResVO 中没有找到 config, 请重新导出配置文件");
            yield break;
        }

        ConfigStreamReader sr = new ConfigStreamReader(textAsset.bytes);
        UnityEngine.Object.DestroyImmediate(textAsset, true);

        DictionaryView<int, BuffInfoVO> voDic = new DictionaryView<int, BuffInfoVO>();
        // The old bin layout is an int record count followed by that many BuffInfoVO records, each
        // read by ReadStream. Add throws on a duplicate ID.
        int count = sr.ReadInt();

        for (int i = 0; i < count; i++)
        {
            BuffInfoVO vo = new BuffInfoVO();
            vo.ReadStream(sr);

            voDic.Add(vo.ID, vo);
        }

        sr.Dispose();

        bool allSame = true;

        var ier = voDic.GetEnumerator();
        while (ier.MoveNext())
        {
            // Each old record is looked up by ID in the current table. IDs present only in the
            // current table are never checked; IDs missing from it are logged and skipped.
            BuffInfoVO newVO = ConfigVO<BuffInfoVO>.Instance.GetData(ier.Current.Key) as BuffInfoVO;

            if (newVO == null)
            {
                Debug.LogError("新表中不存在的数据ID=" + ier.Current.Key);
                continue;
            }

            string fieldName;
            Object val1;
            Object val2;
            // EqualL reports only the first differing field of each record, so one record with
            // several changes produces a single log line.
            if (!EqualL(ier.Current.Value, newVO, out fieldName, out val1, out val2))
            {
                Debug.LogError(string.Format("{4}表格加载值不相同ID={0} fieldName={1} val1={2} val2={3}", ier.Current.Key, fieldName, val1, val2, typeof(BuffInfoVO)));
                // A mismatch clears allSame but the loop goes on, so every differing record is
                // logged.
                allSame = false;
            }
        }

        // The all-equal result is logged with LogError as well, so it appears at the same level as
        // the mismatch reports.
        if (allSame)
        {
            Debug.LogError("表格数据验证完成，完全一致：" + xmlName);
        }
    }

    #endregion
}
