/*
 * Builds, once per process, a static lookup from a string key to a configuration file path and to
 * a tag string paired with that file, and answers lookups by key. Most keys are the string form of
 * a record type, obtained with typeof(T).ToString(). A few are hand-written strings with a numeric
 * suffix, such as "wing_0" or "gemlevel_2", for groups of files that share one shape. The static
 * constructor fills both dictionaries with matching keys before any member of the class is used,
 * and GetTagAndXMLName then reads the two maps side by side. Callers must build their key exactly
 * as it was registered, because lookup is an exact, case-sensitive string match.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no instance state: everything lives in the two static dictionaries below, so the class
/// acts as a process-wide registry and creating an instance gains nothing.
/// </summary>
public class TableVODict
{
    /// <summary>
    /// Maps a key to the relative path of a configuration file. The value is returned verbatim, so
    /// the spelling, folder prefix and extension case written in the constructor are exactly what a
    /// caller receives. The map neither adds a root folder nor normalizes '.xml' against '.Xml'.
    /// </summary>
    public static Dictionary<string, string> xmlDict;
    /// <summary>
    /// Maps the same keys to the tag string for that file. Tags need not be unique: 'Item', 'Copy',
    /// 'Type', 'GiftList' and others are shared by several entries, because a tag is only looked up
    /// together with the path stored under the same key in xmlDict.
    /// </summary>
    public static Dictionary<string, string> tagDict;
    /// <summary>
    /// Runs exactly once, before the first access to any static member of the class, and the
    /// runtime makes that first run thread-safe. Every entry goes through Dictionary.Add, so a key
    /// registered twice throws ArgumentException here. That surfaces as
    /// TypeInitializationException, and every later touch of the class throws again, so one
    /// duplicate key disables the whole registry rather than a single entry.
    /// </summary>
    static TableVODict()
    {
        // Both dictionaries use the default string comparer, which is ordinal and case-sensitive.
        // 'wing_0' and 'Wing_0' are therefore different keys, and a lookup with the wrong case
        // finds nothing instead of failing loudly.
        xmlDict = new Dictionary<string, string>();
        // Created empty alongside xmlDict. Each registration below adds one entry to each map
        // under an identical key, so a key present in one is expected in the other, and
        // GetTagAndXMLName can fill both outputs from one argument.
        tagDict = new Dictionary<string, string>();
        // A type-based key is the type's full name as Type.ToString() reports it, with the
        // namespace when the type has one. Registering through typeof rather than a literal keeps
        // the key in step if the type is renamed or moved. Callers must produce the key the same
        // way to hit the entry.
        xmlDict.Add(typeof(CQQiangHuaVO).ToString(), "Config/QiangHua.xml");
        // The tag pairs with the path just above. A new table needs two lines like these with the
        // same key; registering only one of them leaves the other lookup returning null for that
        // key.
        tagDict.Add(typeof(CQQiangHuaVO).ToString(), "QiangHua");
        xmlDict.Add(typeof(CreditTypesVO).ToString(), "Config/CreditTypes.xml");
        tagDict.Add(typeof(CreditTypesVO).ToString(), "CreditTypes");
        xmlDict.Add(typeof(CreditRelationsVO).ToString(), "Config/CreditRelations.xml");
        tagDict.Add(typeof(CreditRelationsVO).ToString(), "CreditRelations");
        // Hand-written keys cover several files that share one record shape and differ only by a
        // numeric suffix, so there is no distinct type to key on. A caller builds the key by
        // joining 'wing_' and an index. Index 2 gives 'wing_2', which resolves to
        // Config/Wing/Wing_2.xml with tag 'Level'; index 5 has no entry, so both lookups come back
        // null.
        xmlDict.Add("wing_0", "Config/Wing/Wing_0.xml");
        // All five wing level files share the tag 'Level', so only the path changes with the
        // index.
        tagDict.Add("wing_0", "Level");
        xmlDict.Add("wing_1", "Config/Wing/Wing_1.xml");
        tagDict.Add("wing_1", "Level");
        xmlDict.Add("wing_2", "Config/Wing/Wing_2.xml");
        tagDict.Add("wing_2", "Level");
        xmlDict.Add("wing_3", "Config/Wing/Wing_3.xml");
        tagDict.Add("wing_3", "Level");
        xmlDict.Add("wing_4", "Config/Wing/Wing_4.xml");
        tagDict.Add("wing_4", "Level");
        // MuEquipUpVO here and QualityUpVO below both use the 'Equip' tag. This is not a clash,
        // because tags are looked up per key and each of the two keys has its own file path.
        xmlDict.Add(typeof(MuEquipUpVO).ToString(), "Config/MuEquipUp.xml");
        tagDict.Add(typeof(MuEquipUpVO).ToString(), "Equip");
        xmlDict.Add(typeof(MonsterGoodsListVO).ToString(), "Config/Activity/MonsterGoodsList.xml");
        tagDict.Add(typeof(MonsterGoodsListVO).ToString(), "Goods");
        // Path values are stored as written, with extension case '.Xml' here and '.xml' elsewhere.
        // Whether that case matters depends on whatever later opens the path, not on this map.
        xmlDict.Add(typeof(QualityUpVO).ToString(), "Config/QualityUp.Xml");
        tagDict.Add(typeof(QualityUpVO).ToString(), "Equip");
        xmlDict.Add(typeof(QualityEffectVO).ToString(), "Config/QualityEffect.Xml");
        tagDict.Add(typeof(QualityEffectVO).ToString(), "QualityEffect");
        xmlDict.Add(typeof(CQQiangHuaBuffVO).ToString(), "Config/QiangHuaBuff.xml");
        tagDict.Add(typeof(CQQiangHuaBuffVO).ToString(), "QiangHuaBuff");
        xmlDict.Add(typeof(BroadcastInfosVO).ToString(), "Config/BroadcastInfos.xml");
        tagDict.Add(typeof(BroadcastInfosVO).ToString(), "Info");
        // The gem group mixes both key styles. The base table is keyed by GemVO's type name, while
        // the level tables use literal 'gemlevel_' keys with indexes 0 to 2. Moving GemVO to
        // another namespace changes its key but leaves the literal keys untouched.
        xmlDict.Add(typeof(GemVO).ToString(), "Config/Gem/Gem.xml");
        tagDict.Add(typeof(GemVO).ToString(), "Gem");
        // Keys 'gemlevel_0', 'gemlevel_1' and 'gemlevel_2' all carry the tag 'Type'. Like the wing
        // keys they are lower case, so a caller who composes 'GemLevel_0' from the file name gets
        // nulls.
        xmlDict.Add("gemlevel_0", "Config/Gem/GemLevel_0.xml");
        tagDict.Add("gemlevel_0", "Type");
        xmlDict.Add("gemlevel_1", "Config/Gem/GemLevel_1.xml");
        tagDict.Add("gemlevel_1", "Type");
        xmlDict.Add("gemlevel_2", "Config/Gem/GemLevel_2.xml");
        tagDict.Add("gemlevel_2", "Type");

		xmlDict.Add(typeof(ZhuiJiaBuffVO).ToString(), "Config/ZhuiJiaBuff.xml");
        tagDict.Add(typeof(ZhuiJiaBuffVO).ToString(), "ZhuiJiaBuff");
        xmlDict.Add(typeof(BanShenXiangVO).ToString(), "Config/BanShenXiang.xml");
        tagDict.Add(typeof(BanShenXiangVO).ToString(), "BanShenXiang");
        xmlDict.Add(typeof(FubenMubiaoVO).ToString(), "Config/FuBenMuBiao.xml");
        tagDict.Add(typeof(FubenMubiaoVO).ToString(), "MuBiao");
        // The star tables reuse the wing numbering 0 to 4 under a separate 'wingstar_' prefix.
        // 'wing_3' and 'wingstar_3' are therefore distinct keys that point at different files with
        // different tags ('Level' and 'Wing').
        xmlDict.Add("wingstar_0", "Config/Wing/WingStar_0.xml");
        tagDict.Add("wingstar_0", "Wing");
        xmlDict.Add("wingstar_1", "Config/Wing/WingStar_1.xml");
        tagDict.Add("wingstar_1", "Wing");
        xmlDict.Add("wingstar_2", "Config/Wing/WingStar_2.xml");
        tagDict.Add("wingstar_2", "Wing");
        xmlDict.Add("wingstar_3", "Config/Wing/WingStar_3.xml");
        tagDict.Add("wingstar_3", "Wing");
        xmlDict.Add("wingstar_4", "Config/Wing/WingStar_4.xml");
        tagDict.Add("wingstar_4", "Wing");
        // Unlike the wing and gem keys, this group keeps an upper-case first letter. The key is
        // 'TianFuProperty_' plus the index, and because matching is exact, a caller must copy that
        // casing. Indexes 0 to 4 are registered.
        xmlDict.Add("TianFuProperty_0", "Config/TianFu/TianFuProperty_0.xml");
        tagDict.Add("TianFuProperty_0", "TianFuProperty");
        xmlDict.Add("TianFuProperty_1", "Config/TianFu/TianFuProperty_1.xml");
        tagDict.Add("TianFuProperty_1", "TianFuProperty");
        xmlDict.Add("TianFuProperty_2", "Config/TianFu/TianFuProperty_2.xml");
        tagDict.Add("TianFuProperty_2", "TianFuProperty");
        xmlDict.Add("TianFuProperty_3", "Config/TianFu/TianFuProperty_3.xml");
        tagDict.Add("TianFuProperty_3", "TianFuProperty");
        xmlDict.Add("TianFuProperty_4", "Config/TianFu/TianFuProperty_4.xml");
        tagDict.Add("TianFuProperty_4", "TianFuProperty");

        // AutoSystemChatVO opens a run of tables whose tags are 'Item', 'Operation', 'Script' and
        // 'Copy'. None of these tags is derived from its file name; each pair fixes it explicitly.
        xmlDict.Add(typeof(AutoSystemChatVO).ToString(), "Config/AutoSystemChat.xml");
        tagDict.Add(typeof(AutoSystemChatVO).ToString(), "Item");
        xmlDict.Add(typeof(SystemOperationsVO).ToString(), "Config/SystemOperations.Xml");
        tagDict.Add(typeof(SystemOperationsVO).ToString(), "Operation");
        xmlDict.Add(typeof(NPCScriptsVO).ToString(), "Config/NPCScripts.Xml");
        tagDict.Add(typeof(NPCScriptsVO).ToString(), "Script");
        xmlDict.Add(typeof(FubenMapVO).ToString(), "Config/FuBenMap.Xml");
        tagDict.Add(typeof(FubenMapVO).ToString(), "Copy");
        // FuBenTabVO shares the 'Copy' tag with FubenMapVO just above and with FuBenVO and
        // FuBenPingFenVO further down: four keys and four files under one tag.
        xmlDict.Add(typeof(FuBenTabVO).ToString(), "Config/FuBenTab.Xml");
        tagDict.Add(typeof(FuBenTabVO).ToString(), "Copy");
        // None of the three strings line up here: the type is ShenQiZaiZaoVO, the file is
        // ZaiZao.xml and the tag is 'ZaiSheng'. Searching for the type name alone will not reveal
        // the file.
        xmlDict.Add(typeof(ShenQiZaiZaoVO).ToString(), "Config/ZaiZao.xml");
        tagDict.Add(typeof(ShenQiZaiZaoVO).ToString(), "ZaiSheng");
        xmlDict.Add(typeof(ChengJiuVO).ToString(), "Config/ChengJiu.Xml");
        tagDict.Add(typeof(ChengJiuVO).ToString(), "Tab");
        xmlDict.Add(typeof(DecorationVO).ToString(), "Config/Decorations.Xml");
        tagDict.Add(typeof(DecorationVO).ToString(), "Deco");
        xmlDict.Add(typeof(FuBenVO).ToString(), "Config/FuBen.Xml");
        tagDict.Add(typeof(FuBenVO).ToString(), "Copy");
        xmlDict.Add(typeof(ZhanMengJiBieVO).ToString(), "Config/ZhanMengJiBie.Xml");
        tagDict.Add(typeof(ZhanMengJiBieVO).ToString(), "ZhanMengJiBie");
        xmlDict.Add(typeof(ZhanMengQuanXianVO).ToString(), "Config/ZhanMengQuanXian.Xml");
        tagDict.Add(typeof(ZhanMengQuanXianVO).ToString(), "ZhanMengQuanXian");
        xmlDict.Add(typeof(FuBenPingFenVO).ToString(), "Config/FuBenPingFen.Xml");
        tagDict.Add(typeof(FuBenPingFenVO).ToString(), "Copy");
        // HuoDongTabVO and LevelUpVO each have their own file. LevelUpVO's tag 'Experience' also
        // appears for GleeFeastExpAwardVO and its cross-server counterpart.
        xmlDict.Add(typeof(HuoDongTabVO).ToString(), "Config/HuoDongTab.Xml");
        tagDict.Add(typeof(HuoDongTabVO).ToString(), "HuoDong");
        xmlDict.Add(typeof(LevelUpVO).ToString(), "Config/LevelUp.Xml");
        tagDict.Add(typeof(LevelUpVO).ToString(), "Experience");
        xmlDict.Add(typeof(XuanShangTaskVO).ToString(), "Config/XuanShangTask.Xml");
        tagDict.Add(typeof(XuanShangTaskVO).ToString(), "Task");
        // XuanShangTaskVO and TaskVO both use the tag 'Task', but each reads a different file,
        // which is fine because each key carries its own path.
        xmlDict.Add(typeof(TaskVO).ToString(), "Config/Tasks.xml");
        tagDict.Add(typeof(TaskVO).ToString(), "Task");
        xmlDict.Add(typeof(JinYanFuBenVO).ToString(), "Config/JinYanFuBen.Xml");
        tagDict.Add(typeof(JinYanFuBenVO).ToString(), "FuBen");
        xmlDict.Add(typeof(DailyActiveInforVO).ToString(), "Config/DailyActiveInfor.Xml");
        tagDict.Add(typeof(DailyActiveInforVO).ToString(), "HuoYue");
        xmlDict.Add(typeof(DailyActiveAwardVO).ToString(), "Config/DailyActiveAward.Xml");
        tagDict.Add(typeof(DailyActiveAwardVO).ToString(), "HuoYue");

        // Blank lines only group related entries for reading; they have no effect on either map.
        xmlDict.Add(typeof(ZhaoHuiJinDuAwardVO).ToString(), "Config/ZhaoHuiJinDuAward.Xml");
        tagDict.Add(typeof(ZhaoHuiJinDuAwardVO).ToString(), "ZhaoHuiJinDuAward");
        xmlDict.Add(typeof(ZhaoHuiDengLuAwardVO).ToString(), "Config/ZhaoHuiDengLuAward.Xml");
        tagDict.Add(typeof(ZhaoHuiDengLuAwardVO).ToString(), "ZhaoHuiDengLuAward");
        // The Common subfolder groups several guard and soul-stone tables. The folder is part of
        // the stored value, not something this class derives.
        xmlDict.Add(typeof(SoulStoneGroupPropertyVO).ToString(), "Config/Common/SoulStoneGroupProperty.xml");
        tagDict.Add(typeof(SoulStoneGroupPropertyVO).ToString(), "SoulStoneGroupProperty");
        xmlDict.Add(typeof(GuardAndSoulStoneVO).ToString(), "Config/Common/GuardAndSoulStone.xml");
        tagDict.Add(typeof(GuardAndSoulStoneVO).ToString(), "GuardAndSoulStone");
        xmlDict.Add(typeof(GuardOpenVO).ToString(), "Config/Common/GuardOpen.xml");
        tagDict.Add(typeof(GuardOpenVO).ToString(), "GuardOpen");
        xmlDict.Add(typeof(GuardLevelUpVO).ToString(), "Config/Common/GuardLevelUp.xml");
        tagDict.Add(typeof(GuardLevelUpVO).ToString(), "GuardLevelUp");
        xmlDict.Add(typeof(SoulStoneLevelUpVO).ToString(), "Config/Common/SoulStoneLevelUp.xml");
        tagDict.Add(typeof(SoulStoneLevelUpVO).ToString(), "SoulStoneLevelUp");
        xmlDict.Add(typeof(SoulStoneOpenVO).ToString(), "Config/Common/SoulStoneOpen.xml");
        tagDict.Add(typeof(SoulStoneOpenVO).ToString(), "SoulStoneOpen");
        xmlDict.Add(typeof(GuardConfigVO).ToString(), "Config/Common/GuardConfig.xml");
        tagDict.Add(typeof(GuardConfigVO).ToString(), "GuardConfig");

		// SettingMapVO pairs Config/Settings.Xml with the tag 'Map', which does not echo the file
		// name. A tag cannot be inferred from a path, so each pair must be written out.
		xmlDict.Add(typeof(SettingMapVO).ToString(), "Config/Settings.Xml");
        tagDict.Add(typeof(SettingMapVO).ToString(), "Map");
        xmlDict.Add(typeof(SystemOpenVO).ToString(), "Config/SystemOpen.Xml");
        tagDict.Add(typeof(SystemOpenVO).ToString(), "System");
        xmlDict.Add(typeof(BloodCastleInfoVO).ToString(), "Config/BloodCastleInfo.xml");
        tagDict.Add(typeof(BloodCastleInfoVO).ToString(), "BloodCastleInfo");
        xmlDict.Add(typeof(MoHunVO).ToString(), "Config/MoHun.xml");
        tagDict.Add(typeof(MoHunVO).ToString(), "MoHun");
        // The Pet types read files under Config/Fairy and use Fairy-prefixed tags. The type name,
        // file name and tag are three independent strings that only these lines connect.
        xmlDict.Add(typeof(PetVO).ToString(), "Config/Fairy/Fairy.xml");
        tagDict.Add(typeof(PetVO).ToString(), "Fairy");

        // PetLevelUpVO's file is FairyLevel.xml while its tag is 'FairyLevelUp', so the tag does
        // not follow from the file name here either.
        xmlDict.Add(typeof(PetLevelUpVO).ToString(), "Config/Fairy/FairyLevel.xml");
        tagDict.Add(typeof(PetLevelUpVO).ToString(), "FairyLevelUp");
        xmlDict.Add(typeof(PetStarVO).ToString(), "Config/Fairy/FairyStar.xml");
        tagDict.Add(typeof(PetStarVO).ToString(), "FairyStar");
        xmlDict.Add(typeof(PetGroupPropertyVO).ToString(), "Config/Fairy/FairyGroupProperty.xml");
        tagDict.Add(typeof(PetGroupPropertyVO).ToString(), "FairyGroupProperty");
        xmlDict.Add(typeof(PetAwarkVO).ToString(), "Config/Fairy/FairyAwark.xml");
        tagDict.Add(typeof(PetAwarkVO).ToString(), "FairyAwark");
        xmlDict.Add(typeof(PetSealVO).ToString(), "Config/Fairy/FairySeal.xml");
        tagDict.Add(typeof(PetSealVO).ToString(), "FairySeal");
        xmlDict.Add(typeof(RandomPropertyVO).ToString(), "Config/Fairy/RandomProperty.xml");
        tagDict.Add(typeof(RandomPropertyVO).ToString(), "RandomProperty");
        xmlDict.Add(typeof(FairyNumAwardVO).ToString(), "Config/Fairy/FariyNumAward.xml");
        tagDict.Add(typeof(FairyNumAwardVO).ToString(), "Fairy");
        xmlDict.Add(typeof(FariyCarryOpenVO).ToString(), "Config/Fairy/FariyCarryOpen.xml");
        tagDict.Add(typeof(FariyCarryOpenVO).ToString(), "FariyCarryOpen");
		
		// PointToShuXingVO reads PointsToProperty.xml with the tag 'PointToShuXing': type, file
		// and tag use three different spellings, and all of them are fixed by this pair.
		xmlDict.Add(typeof(AnglesWeaponVO).ToString(), "Config/AnglesWeapon.xml");
        tagDict.Add(typeof(AnglesWeaponVO).ToString(), "AnglesWeapon");
        xmlDict.Add(typeof(PointToShuXingVO).ToString(), "Config/PointsToProperty.xml");
        tagDict.Add(typeof(PointToShuXingVO).ToString(), "PointToShuXing");
        xmlDict.Add(typeof(ExcellentPropVO).ToString(), "Config/ExcellentProp.xml");
        tagDict.Add(typeof(ExcellentPropVO).ToString(), "ExcellentProp");
        xmlDict.Add(typeof(EquipeDropVO).ToString(), "Config/EquipeDrop.xml");
        tagDict.Add(typeof(EquipeDropVO).ToString(), "EquipeDrop");
        xmlDict.Add(typeof(FuMoVO).ToString(), "Config/FuMo.xml");
        tagDict.Add(typeof(FuMoVO).ToString(), "FuMo");
        xmlDict.Add(typeof(SplitVO).ToString(), "Config/Split.xml");
        tagDict.Add(typeof(SplitVO).ToString(), "Split");

        xmlDict.Add(typeof(TalkBubbingVO).ToString(), "Config/TalkBubbing.xml");
        tagDict.Add(typeof(TalkBubbingVO).ToString(), "TalkBubbing");

        // Entries under Config/Roles are mixed in among other folders. Insertion order has no
        // effect on lookup, so a new pair may go anywhere in the constructor as long as its key is
        // new.
        xmlDict.Add(typeof(CombatForceInfoVO).ToString(), "Config/Roles/CombatForceInfo.xml");
        tagDict.Add(typeof(CombatForceInfoVO).ToString(), "ZhanLi");
        xmlDict.Add(typeof(DemonVO).ToString(), "Config/Demon.xml");
        tagDict.Add(typeof(DemonVO).ToString(), "Emo");
        xmlDict.Add(typeof(BingHuoZLBossVO).ToString(), "Config/BingHuoZLBoss.xml");
        tagDict.Add(typeof(BingHuoZLBossVO).ToString(), "BingHuoMonster");
        xmlDict.Add(typeof(KingOfBattleMonsterVO).ToString(), "Config/ZhanMengZhanChang/KingOfBattleMonster.xml");
        tagDict.Add(typeof(KingOfBattleMonsterVO).ToString(), "Monster");
        xmlDict.Add(typeof(KingOfBattleCrystalMonsterVO).ToString(), "Config/ZhanMengZhanChang/KingOfBattleCrystalMonster.xml");
        tagDict.Add(typeof(KingOfBattleCrystalMonsterVO).ToString(), "CrystalAward");

        // DigTypeVO uses the tag 'QiFuType'; NewDigVO later uses 'Type' with a separate file, so
        // the two dig tables do not share a tag.
        xmlDict.Add(typeof(DigTypeVO).ToString(), "Config/DigType.xml");
        tagDict.Add(typeof(DigTypeVO).ToString(), "QiFuType");
        xmlDict.Add(typeof(BaoZangDuiHuanVO).ToString(), "Config/BaoZangDuiHuan.xml");
        tagDict.Add(typeof(BaoZangDuiHuanVO).ToString(), "BaoZangDuiHuan");
        xmlDict.Add(typeof(PetTuPoVO).ToString(), "Config/Pet/PetTuPo.xml");
        tagDict.Add(typeof(PetTuPoVO).ToString(), "PetTuPo");

        // Single-entry blocks like this one are ordinary pairs; their position in the constructor
        // does not affect lookup.
        xmlDict.Add(typeof(UnifyModelVO).ToString(), "Config/UnifyModel.xml");
        tagDict.Add(typeof(UnifyModelVO).ToString(), "UnifyModel");

        xmlDict.Add(typeof(ZhanYinVO).ToString(), "Config/ZhanYin.xml");
        tagDict.Add(typeof(ZhanYinVO).ToString(), "ChengJiu");
        xmlDict.Add(typeof(BlissVO).ToString(), "Config/Bliss.xml");
        tagDict.Add(typeof(BlissVO).ToString(), "Bliss");

        xmlDict.Add(typeof(AngelTempleVO).ToString(), "Config/AngelTemple.xml");
        // AngelTempleVO, JunQiVO and several later tables all use the generic tag 'Item'. The
        // per-key path is what tells them apart.
        tagDict.Add(typeof(AngelTempleVO).ToString(), "Item");

        xmlDict.Add(typeof(JunQiVO).ToString(), "Config/JunQi.xml");
        tagDict.Add(typeof(JunQiVO).ToString(), "Item");

        xmlDict.Add(typeof(BlissRewardVO).ToString(), "Config/BlissReward.xml");
        tagDict.Add(typeof(BlissRewardVO).ToString(), "BlissReward");
        // PromoteTypeVO and PromoteVO both use 'Promote' with different files, while
        // PromoteStandardVO uses 'Standard'.
        xmlDict.Add(typeof(PromoteTypeVO).ToString(), "Config/PromoteType.xml");
        tagDict.Add(typeof(PromoteTypeVO).ToString(), "Promote");
        xmlDict.Add(typeof(PromoteVO).ToString(), "Config/Promote.xml");
        tagDict.Add(typeof(PromoteVO).ToString(), "Promote");
        xmlDict.Add(typeof(PromoteStandardVO).ToString(), "Config/PromoteStandard.xml");
        tagDict.Add(typeof(PromoteStandardVO).ToString(), "Standard");
        xmlDict.Add(typeof(AdvanceVO).ToString(), "Config/Roles/Advance.xml");
        tagDict.Add(typeof(AdvanceVO).ToString(), "Advance");
        xmlDict.Add(typeof(RuneVO).ToString(), "Config/Roles/Rune.xml");
        tagDict.Add(typeof(RuneVO).ToString(), "Rune");
        xmlDict.Add(typeof(GeRenBossVO).ToString(), "Config/GeRenBossInfo.xml");
        tagDict.Add(typeof(GeRenBossVO).ToString(), "Boss");

        // XianHuaVO and XianHuaGiftVO both use 'QinMiDu', and QinMiDuVO later does too: three keys
        // that point at three separate path strings.
        xmlDict.Add(typeof(XianHuaVO).ToString(), "Config/XianHua.xml");
        tagDict.Add(typeof(XianHuaVO).ToString(), "QinMiDu");
        xmlDict.Add(typeof(XianHuaGiftVO).ToString(), "XianHuaGift.xml");
        tagDict.Add(typeof(XianHuaGiftVO).ToString(), "QinMiDu");


        xmlDict.Add(typeof(RefineTypeVO).ToString(), "Config/Fairy/RefineType.xml");
        tagDict.Add(typeof(RefineTypeVO).ToString(), "ElementHeart");

        xmlDict.Add(typeof(CrownVO).ToString(), "Config/Crown.xml");
        tagDict.Add(typeof(CrownVO).ToString(), "Crown");

        xmlDict.Add(typeof(GuaJiXunLuVO).ToString(), "Config/GuaJiXunLu.xml");
        tagDict.Add(typeof(GuaJiXunLuVO).ToString(), "GuaJiXunLu");

        // The tag 'roleTips' starts in lower case, like its file name. Keys are compared exactly,
        // and tags are returned unchanged, so that casing reaches the caller as written.
        xmlDict.Add(typeof(RoleTipVO).ToString(), "Config/roleTips.xml");
        tagDict.Add(typeof(RoleTipVO).ToString(), "roleTips");
        xmlDict.Add(typeof(CGTriggleVO).ToString(), "Config/CG_Triggle.xml");
        tagDict.Add(typeof(CGTriggleVO).ToString(), "CG_Triggle");
        xmlDict.Add(typeof(CGEventsVO).ToString(), "Config/CG_Event.xml");
        tagDict.Add(typeof(CGEventsVO).ToString(), "CG_Event");
        xmlDict.Add(typeof(BaoShiVO).ToString(), "Config/BaoShi.xml");
        tagDict.Add(typeof(BaoShiVO).ToString(), "BaoShi");
        xmlDict.Add(typeof(NewerGuideVO).ToString(), "Config/NewerGuide.xml");
        tagDict.Add(typeof(NewerGuideVO).ToString(), "NewerGuide");

		xmlDict.Add(typeof(ZhanMengJuanXianVO).ToString(), "Config/ZhanMengJuanXian.xml");
        tagDict.Add(typeof(ZhanMengJuanXianVO).ToString(), "ZhanMengJuanXian");

        xmlDict.Add(typeof(QiYuFuBenVO).ToString(), "Config/QiYuFuBen.xml");
        tagDict.Add(typeof(QiYuFuBenVO).ToString(), "QiYu");

        xmlDict.Add(typeof(BuffEffectVO).ToString(), "Config/BuffEffect.xml");
        tagDict.Add(typeof(BuffEffectVO).ToString(), "BuffType");

        // Occupation sits under Config/Roles together with Advance, Rune, CombatForceInfo and
        // ZhuanShengAddPoint.
        xmlDict.Add(typeof(OccupationVO).ToString(), "Config/Roles/Occupation.xml");
        tagDict.Add(typeof(OccupationVO).ToString(), "Occupation");
        xmlDict.Add(typeof(ShenDianAwardVO).ToString(), "Config/ShenDianAward.xml");
        tagDict.Add(typeof(ShenDianAwardVO).ToString(), "ShenDianAward");


        xmlDict.Add(typeof(ChengJiuTabVO).ToString(), "Config/ChengJiuTab.xml");
        tagDict.Add(typeof(ChengJiuTabVO).ToString(), "ChengJiuTab");

        xmlDict.Add(typeof(CommonDecorationVO).ToString(), "Config/CommonDecoration.xml");
        tagDict.Add(typeof(CommonDecorationVO).ToString(), "Decorations");

        xmlDict.Add(typeof(HolyGrailVO).ToString(), "Config/HolyGrail.xml");
        tagDict.Add(typeof(HolyGrailVO).ToString(), "HolyGrail");

        xmlDict.Add(typeof(JiaoYiTabVO).ToString(), "Config/JiaoYiTab.xml");
        tagDict.Add(typeof(JiaoYiTabVO).ToString(), "JiaoYiTab");


        xmlDict.Add(typeof(JiaoYiTypeVO).ToString(), "Config/JiaoYiType.xml");
        tagDict.Add(typeof(JiaoYiTypeVO).ToString(), "JiaoYiType");

        xmlDict.Add(typeof(JingJiVO).ToString(), "Config/JingJi.xml");
        tagDict.Add(typeof(JingJiVO).ToString(), "JingJi");
        xmlDict.Add(typeof(SiegeWarfareVO).ToString(), "Config/SiegeWarfare.xml");
        tagDict.Add(typeof(SiegeWarfareVO).ToString(), "Item");

        xmlDict.Add(typeof(SiegeWarfareEveryDayAwardVO).ToString(), "Config/SiegeWarfareEveryDayAward.xml");
        tagDict.Add(typeof(SiegeWarfareEveryDayAwardVO).ToString(), "DayAward");

        // GleeFeastAwardVO ('YanHui') and GleeFeastExpAwardVO ('Experience') have separate files
        // and separate tags.
        xmlDict.Add(typeof(GleeFeastAwardVO).ToString(), "Config/GleeFeastAward.xml");
        tagDict.Add(typeof(GleeFeastAwardVO).ToString(), "YanHui");
        xmlDict.Add(typeof(GleeFeastExpAwardVO).ToString(), "Config/GleeFeastExpAward.xml");
        tagDict.Add(typeof(GleeFeastExpAwardVO).ToString(), "Experience");

        xmlDict.Add(typeof(LangHunYaoSaiVO).ToString(), "Config/LangHunYaoSai.xml");
        tagDict.Add(typeof(LangHunYaoSaiVO).ToString(), "LangHunYaoSaiMonsters");

        xmlDict.Add(typeof(DailyCircleTaskAwardVO).ToString(), "Config/DailyCircleTaskAward.xml");
        tagDict.Add(typeof(DailyCircleTaskAwardVO).ToString(), "Reward");

        xmlDict.Add(typeof(JingZhuLeiXingVO).ToString(), "Config/JingZhuLeiXing.xml");
        tagDict.Add(typeof(JingZhuLeiXingVO).ToString(), "JingZhuLeiXing");
        xmlDict.Add(typeof(ShangChengFenYeVO).ToString(), "Config/ShangChengFenYe.xml");
        tagDict.Add(typeof(ShangChengFenYeVO).ToString(), "ShangChengFenYe");
        xmlDict.Add(typeof(ZhiGouTabVO).ToString(), "Config/ZhiGouHuoDong/ZhiGouTab.xml");
        tagDict.Add(typeof(ZhiGouTabVO).ToString(), "ZhiGouTab");

        xmlDict.Add(typeof(ActivityTipVO).ToString(), "Config/Activity/ActivityTip.xml");
        tagDict.Add(typeof(ActivityTipVO).ToString(), "Tip");
        xmlDict.Add(typeof(BossInfoVO).ToString(), "Config/Activity/BossInfo.Xml");
        tagDict.Add(typeof(BossInfoVO).ToString(), "Boss");

        xmlDict.Add(typeof(WeaponAdornVO).ToString(), "Config/WeaponAdorn.xml");
        tagDict.Add(typeof(WeaponAdornVO).ToString(), "Weapon");
        xmlDict.Add(typeof(UIModelVO).ToString(), "Config/UIModel.xml");
        tagDict.Add(typeof(UIModelVO).ToString(), "Mod");

		// Keys do not depend on a 'VO' suffix. Any type works, here QizhiCfgInfo, because the key
		// is only the string from typeof(...).ToString().
		xmlDict.Add(typeof(QizhiCfgInfo).ToString(), "Config/QiZuoConfig.xml");
        tagDict.Add(typeof(QizhiCfgInfo).ToString(), "Item");

        // The key is the fully qualified name "AldaRix.GameEngine.Logic.MeditateData". A caller in
        // another namespace still gets a match, provided it uses typeof(...).ToString() and not a
        // hand-written short name.
        xmlDict.Add(typeof(AldaRix.GameEngine.Logic.MeditateData).ToString(), "Config/MingXiang.xml");
        tagDict.Add(typeof(AldaRix.GameEngine.Logic.MeditateData).ToString(), "MingXiang");

				// The namespace is written out, as in the MeditateData entry above. The stored key
				// is the same full name either way, so the explicit qualifier only affects how the
				// compiler finds the type.
				xmlDict.Add(typeof(AldaRix.GameEngine.Logic.MaterialConfig).ToString(), "Config/Shaders.xml");
		        tagDict.Add(typeof(AldaRix.GameEngine.Logic.MaterialConfig).ToString(), "MaterialConfig");

        // MuVipVO, BattleVO, ArenaBattleVO and others in this stretch use 'Item', while
        // AngelTempleAwardVO uses 'Award'.
        xmlDict.Add(typeof(MuVipVO).ToString(), "Config/MuVip.xml");
        tagDict.Add(typeof(MuVipVO).ToString(), "Item");
        xmlDict.Add(typeof(AngelTempleAwardVO).ToString(), "Config/AngelTempleAward.xml");
        tagDict.Add(typeof(AngelTempleAwardVO).ToString(), "Award");

        xmlDict.Add(typeof(BossTalkVO).ToString(), "Config/BossTalk.xml");
        tagDict.Add(typeof(BossTalkVO).ToString(), "BossTalk");
        xmlDict.Add(typeof(BingHuoVO).ToString(), "Config/BingHuo.xml");
        tagDict.Add(typeof(BingHuoVO).ToString(), "BingHuo");
        xmlDict.Add(typeof(FuBenMissionVO).ToString(), "Config/FuBenMission.xml");
        tagDict.Add(typeof(FuBenMissionVO).ToString(), "Mission");

        xmlDict.Add(typeof(ZhuanShengAddPointVO).ToString(), "Config/Roles/ZhuanShengAddPoint.xml");
        tagDict.Add(typeof(ZhuanShengAddPointVO).ToString(), "ShuXing");
        // WingUpVO's key is its type name and has no relation to the literal 'wing_' keys. It
        // pairs Config/Wing/WingUp.xml with the tag 'Star'.
        xmlDict.Add(typeof(WingUpVO).ToString(), "Config/Wing/WingUp.xml");
        tagDict.Add(typeof(WingUpVO).ToString(), "Star");
        xmlDict.Add(typeof(AnnouncedVO).ToString(), "Config/Announced.xml");
        tagDict.Add(typeof(AnnouncedVO).ToString(), "System");
        xmlDict.Add(typeof(BattleVO).ToString(), "Config/Battle.xml");
        tagDict.Add(typeof(BattleVO).ToString(), "Item");
        xmlDict.Add(typeof(DuiHuanMountsVO).ToString(), "Config/DuiHuanMounts.xml");
        tagDict.Add(typeof(DuiHuanMountsVO).ToString(), "DuiHuan");
        xmlDict.Add(typeof(MountsEquipDecoVO).ToString(), "Config/MountsEquipDeco.xml");
        tagDict.Add(typeof(MountsEquipDecoVO).ToString(), "MountsEquipDeco");
        xmlDict.Add(typeof(DuiFashionVO).ToString(), "Config/DuiFashion.xml");
        tagDict.Add(typeof(DuiFashionVO).ToString(), "Fashion");
        // Mount types such as MountLevelUpVO map to files named MountsLevelUp.xml, with 'Mounts'
        // in the file and tag but 'Mount' in the type. These strings have to be copied, not
        // derived.
        xmlDict.Add(typeof(MountLevelUpVO).ToString(), "Config/MountsLevelUp.xml");
        tagDict.Add(typeof(MountLevelUpVO).ToString(), "MountsLevelUp");
        xmlDict.Add(typeof(MountRankUpVO).ToString(), "Config/MountsRankUp.xml");
        tagDict.Add(typeof(MountRankUpVO).ToString(), "MountsRankUp");
        xmlDict.Add(typeof(MountEquipLevelVO).ToString(), "Config/MountsLevel.xml");
        tagDict.Add(typeof(MountEquipLevelVO).ToString(), "MountsLevel");
        xmlDict.Add(typeof(MountExtraPropertyVO).ToString(), "Config/MountsExtraProperty.xml");
        tagDict.Add(typeof(MountExtraPropertyVO).ToString(), "MountsExtraProperty");

        xmlDict.Add(typeof(ArenaBattleVO).ToString(), "Config/ArenaBattle.xml");
        tagDict.Add(typeof(ArenaBattleVO).ToString(), "Item");
        xmlDict.Add(typeof(MoBaiVO).ToString(), "Config/MoBai.xml");
        tagDict.Add(typeof(MoBaiVO).ToString(), "MoBai");
        xmlDict.Add(typeof(BangHuiShenJiVO).ToString(), "Config/BangHuiShenJi.xml");
        tagDict.Add(typeof(BangHuiShenJiVO).ToString(), "BangHuiShenJi");
        xmlDict.Add(typeof(ArenaBattleFireVO).ToString(), "Config/ArenaBattleFire.xml");
        tagDict.Add(typeof(ArenaBattleFireVO).ToString(), "ArenaBattleFire");
        // RongLianLevelupVO and RongLianVO both use the tag 'RongLian' with two different files.
        xmlDict.Add(typeof(RongLianLevelupVO).ToString(), "Config/RongLianLevelup.xml");
        tagDict.Add(typeof(RongLianLevelupVO).ToString(), "RongLian");
        xmlDict.Add(typeof(RongLianVO).ToString(), "Config/RongLian.xml");
        tagDict.Add(typeof(RongLianVO).ToString(), "RongLian");
        xmlDict.Add(typeof(ZhanMengZiJinVO).ToString(), "Config/ZhanMengZiJin.xml");
        tagDict.Add(typeof(ZhanMengZiJinVO).ToString(), "ZhanMengZiJin");
        xmlDict.Add(typeof(TaoZhuangPropsVO).ToString(), "Config/TaoZhuangProps.xml");
        tagDict.Add(typeof(TaoZhuangPropsVO).ToString(), "TaoZhuang");
        xmlDict.Add(typeof(BaoDianVO).ToString(), "Config/BaoDian.xml");
        tagDict.Add(typeof(BaoDianVO).ToString(), "BaoDian");
        xmlDict.Add(typeof(HunQiVO).ToString(), "Config/HunQi.xml");
        tagDict.Add(typeof(HunQiVO).ToString(), "HunQi");
        xmlDict.Add(typeof(ZhiXianVO).ToString(), "Config/ZhiXian.xml");
        tagDict.Add(typeof(ZhiXianVO).ToString(), "ZhiXian");
        xmlDict.Add(typeof(IronBloodVO).ToString(), "Config/IronBlood.xml");
        tagDict.Add(typeof(IronBloodVO).ToString(), "IronBlood");

        // EquipSuitVO, two lines below, pairs Suit.xml with the tag 'SuitEquipe', which does not
        // follow from either the type or the file name.
        xmlDict.Add(typeof(RobotVO).ToString(), "Config/Robot.xml");
        tagDict.Add(typeof(RobotVO).ToString(), "Robot");
        xmlDict.Add(typeof(EquipSuitVO).ToString(), "Config/Suit.xml");
        tagDict.Add(typeof(EquipSuitVO).ToString(), "SuitEquipe");
        xmlDict.Add(typeof(JumpSettingVO).ToString(), "Config/Jump.xml");
        tagDict.Add(typeof(JumpSettingVO).ToString(), "Jump");
        xmlDict.Add(typeof(GameAudioVO).ToString(), "Config/Audio.xml");
        tagDict.Add(typeof(GameAudioVO).ToString(), "Audio");
        xmlDict.Add(typeof(ActivityAllVO).ToString(), "Config/ActivityAll.xml");
        tagDict.Add(typeof(ActivityAllVO).ToString(), "ActivityAll");
        xmlDict.Add(typeof(SkillActVO).ToString(), "Config/SkillAct.xml");
        tagDict.Add(typeof(SkillActVO).ToString(), "SkillAct");
        xmlDict.Add(typeof(MagicAwakeVO).ToString(), "Config/Common/MagicAwake.xml");
        tagDict.Add(typeof(MagicAwakeVO).ToString(), "MagicAwake");

		// The skill tables use the tags 'JiNeng' and 'JiNengDesc', which are unrelated to the
		// SkillLevelUp and SkillDesc type and file names.
		xmlDict.Add(typeof(SkillLevelUpVO).ToString(), "Config/SkillLevelUp.xml");
        tagDict.Add(typeof(SkillLevelUpVO).ToString(), "JiNeng");
        xmlDict.Add(typeof(SkillDescVO).ToString(), "Config/SkillDesc.xml");
        tagDict.Add(typeof(SkillDescVO).ToString(), "JiNengDesc");
        xmlDict.Add(typeof(TeamTargetListVO).ToString(), "Config/TeamTargetList.xml");
        tagDict.Add(typeof(TeamTargetListVO).ToString(), "TeamTargetList");
        xmlDict.Add(typeof(GeRenYunShiVO).ToString(), "Config/GeRenYunShi.xml");
        tagDict.Add(typeof(GeRenYunShiVO).ToString(), "GeRenYunShi");
        // NewYearTypeVO's tag 'Type', two lines below, is shared with the gem level keys and with
        // the MU_ChongZhi, ZhiGou and NewDig entries.
        xmlDict.Add(typeof(XinChunDengLuVO).ToString(), "Config/NewYearGifts/XinChunDengLu.Xml");
        tagDict.Add(typeof(XinChunDengLuVO).ToString(), "XinChunDengLu");
        xmlDict.Add(typeof(KingOfChongZhiVO).ToString(), "Config/NewYearGifts/KingOfChongZhi.xml");
        tagDict.Add(typeof(KingOfChongZhiVO).ToString(), "KingOfChongZhi");
        xmlDict.Add(typeof(NewYearTypeVO).ToString(), "Config/NewYearGifts/NewYearType.xml");
        tagDict.Add(typeof(NewYearTypeVO).ToString(), "Type");

        // The FuLi group mostly uses Config/FuLi, but NineDayAward sits directly under Config.
        // FuLiQiRiVO pairs NewHuoDongLoginNumGift.Xml with the tag 'Gift'.
        xmlDict.Add(typeof(FuLiTabVO).ToString(), "Config/FuLi/FuLiTab.Xml");
        tagDict.Add(typeof(FuLiTabVO).ToString(), "FuLiTab");
        xmlDict.Add(typeof(FuLiQiRiVO).ToString(), "Config/FuLi/NewHuoDongLoginNumGift.Xml");
        tagDict.Add(typeof(FuLiQiRiVO).ToString(), "Gift");
        xmlDict.Add(typeof(NineDayAwardVO).ToString(), "Config/NineDayAward.xml");
        tagDict.Add(typeof(NineDayAwardVO).ToString(), "NineDayAward");
        xmlDict.Add(typeof(FuLiMeiRiVO).ToString(), "Config/FuLi/QianDaoGift.Xml");
        tagDict.Add(typeof(FuLiMeiRiVO).ToString(), "QianDaoGift");
        xmlDict.Add(typeof(FuLiMeiRiTotalVO).ToString(), "Config/FuLi/MULoginNumGift.xml");
        tagDict.Add(typeof(FuLiMeiRiTotalVO).ToString(), "MULoginNumGift");
        xmlDict.Add(typeof(FuLiOnlineVO).ToString(), "Config/FuLi/OnLineGift.Xml");
        tagDict.Add(typeof(FuLiOnlineVO).ToString(), "OnLineGift");
        xmlDict.Add(typeof(FuLiLevelVO).ToString(), "Config/FuLi/UpLevelGift.xml");
        tagDict.Add(typeof(FuLiLevelVO).ToString(), "UpLevelGift");
        xmlDict.Add(typeof(FuLiZhanLiVO).ToString(), "Config/FuLi/ZhanLiGift.xml");
        tagDict.Add(typeof(FuLiZhanLiVO).ToString(), "ZhanLiGift");
        // DuiHuanActivityVO uses the tag 'ExChange', and DuiHuanTravelVO reads QiJiZhiLv.xml with
        // a matching tag.
        xmlDict.Add(typeof(DuiHuanActivityVO).ToString(), "Config/FuLi/DuiHuanAcitivity.xml");
        tagDict.Add(typeof(DuiHuanActivityVO).ToString(), "ExChange");
        xmlDict.Add(typeof(DuiHuanTravelVO).ToString(), "Config/QiJiZhiLv.xml");
        tagDict.Add(typeof(DuiHuanTravelVO).ToString(), "QiJiZhiLv");
        xmlDict.Add(typeof(FuLiZiYuanVO).ToString(), "Config/FuLi/ZiYuanZhaoHuiType.xml");
        tagDict.Add(typeof(FuLiZiYuanVO).ToString(), "ZhaoHui");
        xmlDict.Add(typeof(MonthCardVO).ToString(), "Config/Activity/Card.Xml");
        tagDict.Add(typeof(MonthCardVO).ToString(), "Card");
        xmlDict.Add(typeof(ChengHaoVO).ToString(), "Config/Fashion.xml");//称号
        tagDict.Add(typeof(ChengHaoVO).ToString(), "Fashion");
        // Four recharge tables in this block use 'GiftList', while their paths are split between
        // the ChongZhiFuLi and FuLi folders. Moving one of these files means editing its path here
        // and leaving the tag alone.
        xmlDict.Add(typeof(FuLiChongZhiTypeVO).ToString(), "Config/ChongZhiFuLi/DayChongZhi.xml");
        tagDict.Add(typeof(FuLiChongZhiTypeVO).ToString(), "GiftList");
        xmlDict.Add(typeof(FuLiShouChongVO).ToString(), "Config/FuLi/FirstCharge.xml");
        tagDict.Add(typeof(FuLiShouChongVO).ToString(), "GiftList");
        xmlDict.Add(typeof(FuLiLeiJiChongZhiVO).ToString(), "Config/FuLi/LeiJiChongZhi.xml");
        tagDict.Add(typeof(FuLiLeiJiChongZhiVO).ToString(), "GiftList");
        xmlDict.Add(typeof(FuLiTeHuiLiBaoVO).ToString(), "Config/ChongZhiFuLi/TeHuiGift.xml");
        tagDict.Add(typeof(FuLiTeHuiLiBaoVO).ToString(), "GiftList");
        xmlDict.Add(typeof(FuLiTouZiVO).ToString(), "Config/ChongZhiFuLi/FundSet.xml");
        tagDict.Add(typeof(FuLiTouZiVO).ToString(), "FundSet");
        xmlDict.Add(typeof(FuLiTouZiChildVO).ToString(), "Config/ChongZhiFuLi/Fund.xml");
        tagDict.Add(typeof(FuLiTouZiChildVO).ToString(), "Fund");
        xmlDict.Add(typeof(MUChongZhiVO).ToString(), "Config/MU_ChongZhi.xml");
        tagDict.Add(typeof(MUChongZhiVO).ToString(), "Type");
        xmlDict.Add(typeof(ZhiGouVO).ToString(), "Config/ChongZhiFuLi/ZhiGou.xml");
        tagDict.Add(typeof(ZhiGouVO).ToString(), "Type");

        xmlDict.Add(typeof(XinChunXFGiftVO).ToString(), "Config/NewYearGifts/NewYearGift.xml");
        tagDict.Add(typeof(XinChunXFGiftVO).ToString(), "NewYearGift");
        //----新服狂欢-----
        xmlDict.Add(typeof(XinFuKuangHuanVO).ToString(), "Config/XinFuKuangHuan/GoalType.xml");
        tagDict.Add(typeof(XinFuKuangHuanVO).ToString(), "GoalType");
        // The goal, goal-detail and award tables share the XinFuKuangHuan folder, but each one has
        // its own tag.
        xmlDict.Add(typeof(XinFuKuangHuanGoalVO).ToString(), "Config/XinFuKuangHuan/SevenDayGoal.xml");
        tagDict.Add(typeof(XinFuKuangHuanGoalVO).ToString(), "SevenDayGoal");
        xmlDict.Add(typeof(XinFuKuangHuanAwardVO).ToString(), "Config/XinFuKuangHuan/SevenTaskNumAward.xml");
        tagDict.Add(typeof(XinFuKuangHuanAwardVO).ToString(), "SevenTaskNumAward");

        // This tag is a lower-case 'type', while other entries use 'Type'. If the tag is compared
        // against XML element names, the case counts, since XML names are case-sensitive.
        xmlDict.Add(typeof(ShengWangVO).ToString(), "Config/DunPai.xml");
        tagDict.Add(typeof(ShengWangVO).ToString(), "type");

        xmlDict.Add(typeof(AlchemyVO).ToString(), "Config/ZhiHuan.xml");
        tagDict.Add(typeof(AlchemyVO).ToString(), "ZhiHuan");

				xmlDict.Add(typeof(GoodsPackVO).ToString(), "Config/GoodsPack.xml");
		        tagDict.Add(typeof(GoodsPackVO).ToString(), "Goods");

                xmlDict.Add(typeof(QiangHuaFuJiaVO).ToString(), "Config/QiangHuaFuJia.xml");
		        tagDict.Add(typeof(QiangHuaFuJiaVO).ToString(), "QiangHua");

				xmlDict.Add(typeof(SecretStoreVO).ToString(), "Config/SecretStore.xml");
		        tagDict.Add(typeof(SecretStoreVO).ToString(), "SecretStore");

				xmlDict.Add(typeof(ZhuanZhiVO).ToString(), "Config/NewZhuanZhi.xml");
		        tagDict.Add(typeof(ZhuanZhiVO).ToString(), "ZhuanZhi");

		xmlDict.Add(typeof(VIPTeQuanVO).ToString(), "Config/VIPTeQuan.xml");
		tagDict.Add(typeof(VIPTeQuanVO).ToString(), "Wing");

	    xmlDict.Add(typeof(KFTaskConfigsVO).ToString(), "Config/KFTaskConfigs.xml");
	    tagDict.Add(typeof(KFTaskConfigsVO).ToString(), "Config");

	    //表情
	    xmlDict.Add(typeof(ChatBiaoQingVO).ToString(), "Config/BiaoQing");
	    tagDict.Add(typeof(ChatBiaoQingVO).ToString(), "BiaoQing");

	    // The type name ends in 'Vo' rather than 'VO'. The key is whatever typeof reports, so
	    // callers who use typeof get the match however the suffix is cased.
	    xmlDict.Add(typeof(KaiFuHuoDongShouChongVo).ToString(), "Config/KaiFuHuoDong/MuFirstChongZhi.xml");
	    tagDict.Add(typeof(KaiFuHuoDongShouChongVo).ToString(), "Item");

	    xmlDict.Add(typeof(KaiFuhuoDongChongJiVo).ToString(), "Config/KaiFuHuoDong/MuLevel.xml");
	    tagDict.Add(typeof(KaiFuhuoDongChongJiVo).ToString(), "MuLevel");

	    xmlDict.Add(typeof(MuBossVO).ToString(), "Config/KaiFuHuoDong/MuBoss.xml");
	    tagDict.Add(typeof(MuBossVO).ToString(), "MuBoss");

	    xmlDict.Add(typeof(MuFanLiVO).ToString(), "Config/KaiFuHuoDong/MuFanLi.xml");
	    tagDict.Add(typeof(MuFanLiVO).ToString(), "MuFanLi");

	    xmlDict.Add(typeof(MuZhanLiVO).ToString(), "Config/KaiFuHuoDong/MuZhanLi.xml");
	    tagDict.Add(typeof(MuZhanLiVO).ToString(), "MuZhanLi");

	    // ZMQuestionVO's tag equals its file base name, while UILightVO uses the shorter 'Light'.
	    xmlDict.Add(typeof(ZMQuestionVO).ToString(), "Config/ZMQuestion.xml");
	    tagDict.Add(typeof(ZMQuestionVO).ToString(), "ZMQuestion");

	    xmlDict.Add(typeof(UILightVO).ToString(), "Config/UILight.xml");
	    tagDict.Add(typeof(UILightVO).ToString(), "Light");

		// The cross-server ladder tables live under Config/KuaFuTianTi. As everywhere else, the
		// subfolder exists only in the stored path value.
		xmlDict.Add(typeof(KuaFuZhanDuanWeiVO).ToString(), "Config/KuaFuTianTi/KuaFuZhanDuanWei.xml");
		tagDict.Add(typeof(KuaFuZhanDuanWeiVO).ToString(), "KuaFuZhanDuanWei");
		xmlDict.Add(typeof(DuanWeiPaiHangVO).ToString(), "Config/KuaFuTianTi/DuanWeiPaiHang.xml");
		tagDict.Add(typeof(DuanWeiPaiHangVO).ToString(), "DuanWeiPaiHang");

        xmlDict.Add(typeof(EquipZhuiJiaVO).ToString(), "Config/EquipZhuiJia.xml");
        tagDict.Add(typeof(EquipZhuiJiaVO).ToString(), "ZhuiJia");

        xmlDict.Add(typeof(BaoZhuLotteryVO).ToString(), "Config/BaoZhuChouJiang.xml");
        tagDict.Add(typeof(BaoZhuLotteryVO).ToString(), "BaoZhuChouJiang");


        // GoodsMergeItemsVO and BaoshiJingZhuoVO both use 'Item' with separate files.
        xmlDict.Add(typeof(GoodsMergeItemsVO).ToString(), "Config/GoodsMergeItems.xml");
        tagDict.Add(typeof(GoodsMergeItemsVO).ToString(), "Item");

        xmlDict.Add(typeof(BaoshiJingZhuoVO).ToString(), "Config/BaoshiJingZhuo.xml");
        tagDict.Add(typeof(BaoshiJingZhuoVO).ToString(), "Item");

        xmlDict.Add(typeof(TaskPlotVO).ToString(), "Config/TaskPlot.xml");
        tagDict.Add(typeof(TaskPlotVO).ToString(), "help");

        xmlDict.Add(typeof(JumpCameraVO).ToString(), "Config/JumpCamera.xml");
        tagDict.Add(typeof(JumpCameraVO).ToString(), "JumpCamera");

        // BossJiTanVO pairs BossZhiJia.Xml with the tag 'BOSSJiTan'. Both strings are stored
        // exactly as written.
        xmlDict.Add(typeof(BossJiTanVO).ToString(), "Config/BossZhiJia.Xml");
        tagDict.Add(typeof(BossJiTanVO).ToString(), "BOSSJiTan" );

        xmlDict.Add(typeof(EquipAdvanceVO).ToString(), "Config/EquipAdvance.xml");
        tagDict.Add(typeof(EquipAdvanceVO).ToString(), "EquipAdvance");

        xmlDict.Add(typeof(QieCuoVO).ToString(), "Config/Challenge.xml");
        tagDict.Add(typeof(QieCuoVO).ToString(), "Item");

        xmlDict.Add(typeof(EpigraphVO).ToString(), "Config/Epigraph.xml");
        tagDict.Add(typeof(EpigraphVO).ToString(), "Epigraph");

        xmlDict.Add(typeof(EpigraphPropertyVO).ToString(), "Config/EpigraphProperty.xml");
        tagDict.Add(typeof(EpigraphPropertyVO).ToString(), "EpigraphProperty");

        xmlDict.Add(typeof(EpigraphSuitVO).ToString(), "Config/EpigraphSuit.xml");
        tagDict.Add(typeof(EpigraphSuitVO).ToString(), "EpigraphSuit");
        // The tag 'specialTips' differs from both the type name and the file name. This mapping
        // can only be read from here, not guessed.
        xmlDict.Add(typeof(EpigraphTipsVO).ToString(), "EpigraphTips.xml");
        tagDict.Add(typeof(EpigraphTipsVO).ToString(), "specialTips");

        xmlDict.Add(typeof(EpigraphQHLevelUpVO).ToString(), "EpigraphQHLevelUp.xml");
        tagDict.Add(typeof(EpigraphQHLevelUpVO).ToString(), "EpigraphQHLevelUp");

        xmlDict.Add(typeof(MaiWangVO).ToString(), "MaiWang.xml");
        tagDict.Add(typeof(MaiWangVO).ToString(), "MaiWang");

        xmlDict.Add(typeof(AppFiveStarVO).ToString(), "AppFiveStar.xml");
        tagDict.Add(typeof(AppFiveStarVO).ToString(), "AppFiveStar");

		xmlDict.Add(typeof(QiangMaiVO).ToString(), "QiangMai.xml");
        tagDict.Add(typeof(QiangMaiVO).ToString(), "QiangMai");

		xmlDict.Add(typeof(ZhanMengAuctionVO).ToString(), "ZhanMengAuction.xml");
        tagDict.Add(typeof(ZhanMengAuctionVO).ToString(), "ZhanMengAuction");

        // The three red-bag tables each have their own tag. RedBagParamVO's tag 'RedBagParams' is
        // plural like its file.
        xmlDict.Add(typeof(RedBagVO).ToString(), "Config/RedBag.xml");
        tagDict.Add(typeof(RedBagVO).ToString(), "RedBag");
        xmlDict.Add(typeof(RuleRedBagVO).ToString(), "Config/RuleRedBag.xml");
        tagDict.Add(typeof(RuleRedBagVO).ToString(), "RuleRedBag");
        xmlDict.Add(typeof(RedBagParamVO).ToString(), "Config/RedBagParams.xml");
        tagDict.Add(typeof(RedBagParamVO).ToString(), "RedBagParams");

        // ZMGuardVO reads ZMShengShou.xml, and the two ZM skill tables keep the lower-case 'skill'
        // spelling in both file and tag.
        xmlDict.Add(typeof(ZMGuardVO).ToString(), "Config/ZMShengShou.xml");
        tagDict.Add(typeof(ZMGuardVO).ToString(), "ZMShengShou");

        xmlDict.Add(typeof(ZMSkillVO).ToString(), "Config/ZMskill.xml");
        tagDict.Add(typeof(ZMSkillVO).ToString(), "ZMskill");

        xmlDict.Add(typeof(ZMSkillUpVO).ToString(), "Config/ZMskillup.xml");
        tagDict.Add(typeof(ZMSkillUpVO).ToString(), "ZMskillup");
        xmlDict.Add(typeof(XinChunChongZhiVO).ToString(), "XinChunChongZhi.xml");
        tagDict.Add(typeof(XinChunChongZhiVO).ToString(), "NewYearGift");

        xmlDict.Add(typeof(LuckyBagVO).ToString(), "LuckyBag.xml");
        tagDict.Add(typeof(LuckyBagVO).ToString(), "LuckyBag");

        xmlDict.Add(typeof(DownloadChannelVO).ToString(), "DownloadChannel.xml");
        tagDict.Add(typeof(DownloadChannelVO).ToString(), "DownloadChannel");

        xmlDict.Add(typeof(OutFitVO).ToString(), "OutFit.xml");
        tagDict.Add(typeof(OutFitVO).ToString(), "DuiHuan");


        // ElementHeartPosCostVO, ElementsHeartVO and ElementsHeartPropertyVO, like RefineTypeVO
        // earlier, all use the 'ElementHeart' tag with distinct files.
        xmlDict.Add(typeof(ElementHeartPosCostVO).ToString(), "ElementHeartPosCost.xml");
        tagDict.Add(typeof(ElementHeartPosCostVO).ToString(), "ElementHeart");

        xmlDict.Add(typeof(ElementsHeartVO).ToString(), "Fairy/ElementsHeart.xml");
        tagDict.Add(typeof(ElementsHeartVO).ToString(), "ElementHeart");

        xmlDict.Add(typeof(ElementsHeartPropertyVO).ToString(), "Fairy/ElementsHeartProperty.xml");
        tagDict.Add(typeof(ElementsHeartPropertyVO).ToString(), "ElementHeart");

        xmlDict.Add(typeof(TianFuDianVO).ToString(), "TianFu/TianFuDian.xml");
        tagDict.Add(typeof(TianFuDianVO).ToString(), "TianFuDian");

        xmlDict.Add(typeof(TianFuGroupPropertyVO).ToString(), "TianFu/TianFuGroupProperty.xml");
        tagDict.Add(typeof(TianFuGroupPropertyVO).ToString(), "TianFuGroupProperty");

        xmlDict.Add(typeof(JingLianShuXingVO).ToString(), "JingLianShuXing.xml");
        tagDict.Add(typeof(JingLianShuXingVO).ToString(), "JingLianShuXing");

        xmlDict.Add(typeof(GemStonePointVO).ToString(), "GemStonePoint.xml");
        tagDict.Add(typeof(GemStonePointVO).ToString(), "GemStonePoint");

        xmlDict.Add(typeof(GemStoneAttributeVO).ToString(), "GemStoneAttribute.xml");
        tagDict.Add(typeof(GemStoneAttributeVO).ToString(), "GemStoneAttribute");

        // NewZhuLingVO reads ZhuLing.xml; the 'New' in the type name has no counterpart in the
        // file or tag.
        xmlDict.Add(typeof(NewZhuLingVO).ToString(), "Config/ZhuLing.xml");
        tagDict.Add(typeof(NewZhuLingVO).ToString(), "ZhuLing");

        xmlDict.Add(typeof(ClosetCostVO).ToString(), "ClothesCost.xml");
        tagDict.Add(typeof(ClosetCostVO).ToString(), "ClothesCost");

        xmlDict.Add(typeof(ZhongShenAwardVO).ToString(), "Config/ZhongShenAward.xml");
        tagDict.Add(typeof(ZhongShenAwardVO).ToString(), "ZhongShenAward");

        xmlDict.Add(typeof(ZhongShenRateAwardVO).ToString(), "Config/ZhongShenRateAward.xml");
        tagDict.Add(typeof(ZhongShenRateAwardVO).ToString(), "ZhongShenRateAward");

        xmlDict.Add(typeof(ZhongShenRankAwardVO).ToString(), "Config/ZhongShenRankAward.xml");
        tagDict.Add(typeof(ZhongShenRankAwardVO).ToString(), "ZhongShenRankAward");

        // The ShiPin group stores paths that begin with the ShiPin folder, and whatever consumes
        // xmlName receives exactly that string.
        xmlDict.Add(typeof(ShiPinJinJieVO).ToString(), "ShiPin/ShiPinJinJie.xml");
        tagDict.Add(typeof(ShiPinJinJieVO).ToString(), "ShiPinJinJie");

        xmlDict.Add(typeof(ShiPinLanWeiVO).ToString(), "ShiPin/ShiPinLanWei.xml");
        tagDict.Add(typeof(ShiPinLanWeiVO).ToString(), "ShiPinLanWei");

        xmlDict.Add(typeof(ShiPinLevelVO).ToString(), "ShiPin/ShiPinLevel.xml");
        tagDict.Add(typeof(ShiPinLevelVO).ToString(), "ShiPinLevel");

        xmlDict.Add(typeof(ShiPinShuXingVO).ToString(), "ShiPin/ShiPinShuXing.xml");
        tagDict.Add(typeof(ShiPinShuXingVO).ToString(), "ShiPinShuXing");

        xmlDict.Add(typeof(ShiPinZuHeVO).ToString(), "ShiPin/ShiPinZuHe.xml");
        tagDict.Add(typeof(ShiPinZuHeVO).ToString(), "ShiPinZuHe");

        xmlDict.Add(typeof(SuiJiShuXingVO).ToString(), "ShiPin/SuiJiShuXing.xml");
        tagDict.Add(typeof(SuiJiShuXingVO).ToString(), "SuiJiShuXing");

        xmlDict.Add(typeof(ShiPinTuJianVO).ToString(), "ShiPin/ShiPinTuJian.xml");
        tagDict.Add(typeof(ShiPinTuJianVO).ToString(), "ShiPinTuJian");


        xmlDict.Add(typeof(QinMiDuVO).ToString(), "QinMiDu.xml");
        tagDict.Add(typeof(QinMiDuVO).ToString(), "QinMiDu");

        xmlDict.Add(typeof(ClimbingTowerVO).ToString(), "ClimbingTower.xml");
        tagDict.Add(typeof(ClimbingTowerVO).ToString(), "ClimbingTower");

        xmlDict.Add(typeof(HolyShieldVO).ToString(), "HolyShield.xml");
        tagDict.Add(typeof(HolyShieldVO).ToString(), "HolyShield");
        xmlDict.Add(typeof(OutFitStarVO).ToString(), "Config/OutFitStar.xml");
        tagDict.Add(typeof(OutFitStarVO).ToString(), "OutFitStar");

        xmlDict.Add(typeof(OutFitLevelCostVO).ToString(), "Config/OutFitLevelCost.xml");
        tagDict.Add(typeof(OutFitLevelCostVO).ToString(), "OutFitLevelCost");


        xmlDict.Add(typeof(ShenYuanZhengBaVO).ToString(), "ShenYuanZhengBa.xml");
        tagDict.Add(typeof(ShenYuanZhengBaVO).ToString(), "ShenYuanZhengBa");

        xmlDict.Add(typeof(ZhengBaRewardVO).ToString(), "ZhengBaReward.xml");
        tagDict.Add(typeof(ZhengBaRewardVO).ToString(), "ZhengBaReward");

        xmlDict.Add(typeof(ZhengBaInfoVO).ToString(), "ZhengBaInfo.xml");
        tagDict.Add(typeof(ZhengBaInfoVO).ToString(), "ZhengBaInfo");

        xmlDict.Add(typeof(BabietaRewardVO).ToString(), "BabietaReward.xml");
        tagDict.Add(typeof(BabietaRewardVO).ToString(), "BabietaReward");

        // BagSystemVO's tag is 'BackPack', which is unrelated to the type or file name.
        xmlDict.Add(typeof(BagSystemVO).ToString(), "BagSystem.xml");
        tagDict.Add(typeof(BagSystemVO).ToString(), "BackPack");

        // The three Lingyu tables use lower-case suffixes ('level', 'gongming') in both path and
        // tag.
        xmlDict.Add(typeof(LingyuVO).ToString(), "Config/Lingyu.xml");
        tagDict.Add(typeof(LingyuVO).ToString(), "Lingyu");

        xmlDict.Add(typeof(LingyulevelVO).ToString(), "Config/Lingyulevel.xml");
        tagDict.Add(typeof(LingyulevelVO).ToString(), "Lingyulevel");

        xmlDict.Add(typeof(LingyugongmingVO).ToString(), "Config/Lingyugongming.xml");
        tagDict.Add(typeof(LingyugongmingVO).ToString(), "Lingyugongming");

        // Merge-activity tables: some paths sit under Config/MergeActivity and some directly under
        // Config, so each path is recorded individually.
        xmlDict.Add(typeof(HeFuHuoDongStoreVO).ToString(), "Config/MergeActivity/MergeMall.xml");
        tagDict.Add(typeof(HeFuHuoDongStoreVO).ToString(), "MergeMall");

		xmlDict.Add(typeof(SirMallVO).ToString(), "Config/Common/SirMall.xml");
		tagDict.Add(typeof(SirMallVO).ToString(), "SirMall");

        xmlDict.Add(typeof(MergeLoginVO).ToString(), "Config/MergeActivity/MergeLogin.xml");
        tagDict.Add(typeof(MergeLoginVO).ToString(), "MergeLogin");

        xmlDict.Add(typeof(MergeRolandVO).ToString(), "Config/MergeActivity/MergeRoland.xml");
        tagDict.Add(typeof(MergeRolandVO).ToString(), "MergeRoland");

        xmlDict.Add(typeof(MergeAccumulatedLoginVO).ToString(), "Config/MergeAccumulatedLogin.xml");
        tagDict.Add(typeof(MergeAccumulatedLoginVO).ToString(), "MergeAccumulatedLogin");

        xmlDict.Add(typeof(MergeAccumulatedChargeVO).ToString(), "Config/MergeAccumulatedCharge.xml");
        tagDict.Add(typeof(MergeAccumulatedChargeVO).ToString(), "MergeAccumulatedCharge");

        xmlDict.Add(typeof(MergeAccumulatedExpenditureVO).ToString(), "Config/MergeAccumulatedExpenditure.xml");
        tagDict.Add(typeof(MergeAccumulatedExpenditureVO).ToString(), "MergeAccumulatedExpenditure");

        xmlDict.Add(typeof(MergeActivityTabVO).ToString(), "Config/MergeActivity/MergeActivityTab.xml");
        tagDict.Add(typeof(MergeActivityTabVO).ToString(), "MergeActivityTab");

        xmlDict.Add(typeof(FuLingSuiJiVO).ToString(), "FuLingSuiJi.xml");
        tagDict.Add(typeof(FuLingSuiJiVO).ToString(), "FuLingSuiJi");

        xmlDict.Add(typeof(FuLingCostVO).ToString(), "FuLingCost.xml");
        tagDict.Add(typeof(FuLingCostVO).ToString(), "FuLingCost");

        // NewDigVO's tag 'Type' is also used by the gem level keys and several recharge tables.
        xmlDict.Add(typeof(NewDigVO).ToString(), "Config/NewDig.xml");
        tagDict.Add(typeof(NewDigVO).ToString(), "Type");

        xmlDict.Add(typeof(MergeBossVO).ToString(), "Config/MergeActivity/MergeBoss.xml");
        tagDict.Add(typeof(MergeBossVO).ToString(), "MergeBoss");

		xmlDict.Add(typeof(ShenShengMoHeVO).ToString(), "Config/ShenShengMoHe.xml");
        tagDict.Add(typeof(ShenShengMoHeVO).ToString(), "ShenShengMoHe");

		xmlDict.Add(typeof(ArchangelBoxVO).ToString(), "Config/ArchangelBox.xml");
        tagDict.Add(typeof(ArchangelBoxVO).ToString(), "ArchangelBox");

        xmlDict.Add(typeof(GodheadRefiningVO).ToString(), "GodheadRefining.xml");
        tagDict.Add(typeof(GodheadRefiningVO).ToString(), "GodheadRefining");

        // The tag 'GodheadAdvanced' is cased differently from the type and file name
        // 'GodHeadAdvanced'. If it is matched against XML element names, this stored string is
        // what must agree with the file, because XML matching is case-sensitive.
        xmlDict.Add(typeof(GodHeadAdvancedVO).ToString(), "GodHeadAdvanced.xml");
        tagDict.Add(typeof(GodHeadAdvancedVO).ToString(), "GodheadAdvanced");

        xmlDict.Add(typeof(GoodsSpiritVO).ToString(), "GoodsSpirit.xml");
        tagDict.Add(typeof(GoodsSpiritVO).ToString(), "GoodsSpirit");

        xmlDict.Add(typeof(GoodsTabVO).ToString(), "GoodsTab.xml");
        tagDict.Add(typeof(GoodsTabVO).ToString(), "GoodsTab");

        xmlDict.Add(typeof(DivinityVO).ToString(), "Divinity.xml");
        tagDict.Add(typeof(DivinityVO).ToString(), "Divinity");

        // Equipment refining and awakening tables: each one's tag equals its file's base name.
        xmlDict.Add(typeof(EquipTiLianVO).ToString(), "Config/EquipTiLian.xml");
        tagDict.Add(typeof(EquipTiLianVO).ToString(), "EquipTiLian");

        xmlDict.Add(typeof(EquipJueXingVO).ToString(), "Config/EquipJueXing.xml");
        tagDict.Add(typeof(EquipJueXingVO).ToString(), "EquipJueXing");

        xmlDict.Add(typeof(ShenGeJueXingVO).ToString(), "Config/ShenGeJueXing.xml");
        tagDict.Add(typeof(ShenGeJueXingVO).ToString(), "ShenGeJueXing");

        xmlDict.Add(typeof(JueXingLevelVO).ToString(), "Config/JueXingLevel.xml");
        tagDict.Add(typeof(JueXingLevelVO).ToString(), "JueXingLevel");

        xmlDict.Add(typeof(JueXingLevelCostVO).ToString(), "Config/JueXingLevelCost.xml");
        tagDict.Add(typeof(JueXingLevelCostVO).ToString(), "JueXingLevelCost");

        xmlDict.Add(typeof(JueXingTuPoVO).ToString(), "Config/JueXingTuPo.xml");
        tagDict.Add(typeof(JueXingTuPoVO).ToString(), "JueXingTuPo");

        // Wedding tables: each pair here keeps the file base name and the tag identical.
        xmlDict.Add(typeof(WeddingReceptionVO).ToString(), "Config/WeddingReception.xml");
        tagDict.Add(typeof(WeddingReceptionVO).ToString(), "WeddingReception");
	    xmlDict.Add(typeof(WeddingExperienceVO).ToString(), "Config/WeddingExperience.xml");
	    tagDict.Add(typeof(WeddingExperienceVO).ToString(), "WeddingExperience");
	    xmlDict.Add(typeof(WeddingRingCultureVO).ToString(), "Config/WeddingRingCulture.xml");
	    tagDict.Add(typeof(WeddingRingCultureVO).ToString(), "WeddingRingCulture");

        xmlDict.Add(typeof(GoodsElementVO).ToString(), "Config/GoodsElement.xml");
        tagDict.Add(typeof(GoodsElementVO).ToString(), "GoodsElement");
        xmlDict.Add(typeof(NPCLinkVO).ToString(), "Config/NPCLink.xml");
        tagDict.Add(typeof(NPCLinkVO).ToString(), "NPCLink");

        // The star UI, light-up, chain and track tables follow the same one-to-one pattern of file
        // base name and tag.
        xmlDict.Add(typeof(StarUIVO).ToString(), "Config/StarUI.xml");
        tagDict.Add(typeof(StarUIVO).ToString(), "StarUI");
        xmlDict.Add(typeof(StarLightUpVO).ToString(), "Config/StarLightUp.xml");
        tagDict.Add(typeof(StarLightUpVO).ToString(), "StarLightUp");
        xmlDict.Add(typeof(StarChainVO).ToString(), "Config/StarChain.xml");
        tagDict.Add(typeof(StarChainVO).ToString(), "StarChain");
        xmlDict.Add(typeof(ConstellationChainVO).ToString(), "Config/ConstellationChain.xml");
        tagDict.Add(typeof(ConstellationChainVO).ToString(), "ConstellationChain");
        xmlDict.Add(typeof(StarTrackVO).ToString(), "Config/StarTrack.xml");
        tagDict.Add(typeof(StarTrackVO).ToString(), "StarTrack");

        // The cross-server counterparts reuse the tags of the SiegeWarfare and GleeFeast entries
        // ('Item', 'YanHui', 'Experience') with their own keys and paths.
        xmlDict.Add(typeof(KuaFuSiegeWarfareVO).ToString(), "KuaFuSiegeWarfare.xml");
        tagDict.Add(typeof(KuaFuSiegeWarfareVO).ToString(), "Item");

        xmlDict.Add(typeof(KuaFuGleeFeastAwardVO).ToString(), "KuaFuGleeFeastAward.xml");
        tagDict.Add(typeof(KuaFuGleeFeastAwardVO).ToString(), "YanHui");

        xmlDict.Add(typeof(KuaFuGleeFeastExpAwardVO).ToString(), "KuaFuGleeFeastExpAward.xml");
        tagDict.Add(typeof(KuaFuGleeFeastExpAwardVO).ToString(), "Experience");

        xmlDict.Add(typeof(ExteriorVO).ToString(), "Exterior.xml");
        tagDict.Add(typeof(ExteriorVO).ToString(), "Exterior");

        xmlDict.Add(typeof(MonsterElementVO).ToString(), "Config/MonsterElement.xml");
        tagDict.Add(typeof(MonsterElementVO).ToString(), "MonsterElement");

        // A run of XingHen and StarYunShi tables, all under Config, with tags that equal the file
        // base names.
        xmlDict.Add(typeof(XingHenTabVO).ToString(), "Config/XingHenTab.xml");
        tagDict.Add(typeof(XingHenTabVO).ToString(), "XingHenTab");
        xmlDict.Add(typeof(XingHenJiChuVO).ToString(), "Config/XingHenJiChu.xml");
        tagDict.Add(typeof(XingHenJiChuVO).ToString(), "XingHenJiChu");
        xmlDict.Add(typeof(XingHenQHLevelUpVO).ToString(), "Config/XingHenQHLevelUp.xml");
        tagDict.Add(typeof(XingHenQHLevelUpVO).ToString(), "XingHenQHLevelUp");
        xmlDict.Add(typeof(XingHenTiaoMuVO).ToString(), "Config/XingHenTiaoMu.xml");
        tagDict.Add(typeof(XingHenTiaoMuVO).ToString(), "XingHenTiaoMu");
        xmlDict.Add(typeof(XingHenSuiJiDianVO).ToString(), "Config/XingHenSuiJiDian.xml");
        tagDict.Add(typeof(XingHenSuiJiDianVO).ToString(), "XingHenSuiJiDian");
        xmlDict.Add(typeof(StarYunShiVO).ToString(), "Config/StarYunShi.xml");
        tagDict.Add(typeof(StarYunShiVO).ToString(), "StarYunShi");
        xmlDict.Add(typeof(StarYunShiCostVO).ToString(), "Config/StarYunShiCost.xml");
        tagDict.Add(typeof(StarYunShiCostVO).ToString(), "StarYunShiCost");
        xmlDict.Add(typeof(XingHenPropertyVO).ToString(), "Config/XingHenProperty.xml");
        tagDict.Add(typeof(XingHenPropertyVO).ToString(), "XingHenProperty");
        xmlDict.Add(typeof(XingHenZhuanHuanVO).ToString(), "Config/XingHenZhuanHuan.xml");
        tagDict.Add(typeof(XingHenZhuanHuanVO).ToString(), "XingHenZhuanHuan");
        xmlDict.Add(typeof(StarYunShiPropertyVO).ToString(), "Config/StarYunShiProperty.xml");
        tagDict.Add(typeof(StarYunShiPropertyVO).ToString(), "StarYunShiProperty");

        xmlDict.Add(typeof(MoFangJingJiVO).ToString(), "Config/MoFangJingJi.xml");
        tagDict.Add(typeof(MoFangJingJiVO).ToString(), "MoFangJingJi");

        // CoupleSkillUpVO is registered before CoupleSkillVO; registration order does not matter
        // for lookup.
        xmlDict.Add(typeof(CoupleSkillUpVO).ToString(), "Config/CoupleSkillUp.xml");
        tagDict.Add(typeof(CoupleSkillUpVO).ToString(), "CoupleSkillUp");
        xmlDict.Add(typeof(CoupleSkillVO).ToString(), "Config/CoupleSkill.xml");
        tagDict.Add(typeof(CoupleSkillVO).ToString(), "CoupleSkill");

        // Element-spirit tables: each one's tag is identical to its file base name.
        xmlDict.Add(typeof(JiChuLingLevelUpVO).ToString(), "Config/JiChuLingLevelUp.xml");
        tagDict.Add(typeof(JiChuLingLevelUpVO).ToString(), "JiChuLingLevelUp");
        xmlDict.Add(typeof(JiChuLingShengJieVO).ToString(), "Config/JiChuLingShengJie.xml");
        tagDict.Add(typeof(JiChuLingShengJieVO).ToString(), "JiChuLingShengJie");
        xmlDict.Add(typeof(ShengLingLevelUpVO).ToString(), "Config/ShengLingLevelUp.xml");
        tagDict.Add(typeof(ShengLingLevelUpVO).ToString(), "ShengLingLevelUp");
        xmlDict.Add(typeof(ShengLingShengJieVO).ToString(), "Config/ShengLingShengJie.xml");
        tagDict.Add(typeof(ShengLingShengJieVO).ToString(), "ShengLingShengJie");
        xmlDict.Add(typeof(YuanSuZhiLingWeiZhiVO).ToString(), "Config/YuanSuZhiLingWeiZhi.xml");
        tagDict.Add(typeof(YuanSuZhiLingWeiZhiVO).ToString(), "YuanSuZhiLingWeiZhi");

        xmlDict.Add(typeof(ElementTrialsVO).ToString(), "ElementTrials.xml");
        tagDict.Add(typeof(ElementTrialsVO).ToString(), "ElementTrials");

		xmlDict.Add(typeof(SoulBeastVO).ToString(), "Config/SoulBeast.xml");
        tagDict.Add(typeof(SoulBeastVO).ToString(), "SoulBeast");

        xmlDict.Add(typeof(ExpExchangeTableVO).ToString(), "Config/ExpExchangeTable.xml");
        tagDict.Add(typeof(ExpExchangeTableVO).ToString(), "ExpExchangeTable");

        xmlDict.Add(typeof(CutivateGoodsAwardVO).ToString(), "Config/Common/CutivateGoodsAward.xml");
        tagDict.Add(typeof(CutivateGoodsAwardVO).ToString(), "CutivateGoodsAward");

        xmlDict.Add(typeof(BeiDongJiNengVO).ToString(), "Config/Common/BeiDongJiNeng.xml");
        // This is the last registration. Once the constructor returns, both maps are complete and
        // GetTagAndXMLName can answer for every key above.
        tagDict.Add(typeof(BeiDongJiNengVO).ToString(), "BeiDongJiNeng");
	}

    /// <summary>
    /// Resolves one key to both outputs. For t = typeof(GemVO).ToString() it yields xmlName
    /// 'Config/Gem/Gem.xml' and tagName 'Gem'; for 'wingstar_1' it yields
    /// 'Config/Wing/WingStar_1.xml' and 'Wing'. The first call triggers the static constructor if
    /// nothing else has touched the class yet. A null t makes TryGetValue throw
    /// ArgumentNullException.
    /// </summary>
    public static void GetTagAndXMLName(string t, out string xmlName, out string tagName)
    {
        // On a miss, TryGetValue sets xmlName to null and no exception is raised. A caller
        // therefore detects a missing key only by checking the output for null.
        if (!xmlDict.TryGetValue(t, out xmlName))
        {
        }
        // The tag lookup runs independently of the path lookup. With the paired registrations
        // above, a registered key fills both outputs and an unknown key, such as 'wing_5', leaves
        // both null.
        if (!tagDict.TryGetValue(t, out tagName))
        {
        }
    }
}
