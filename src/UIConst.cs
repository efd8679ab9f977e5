using System.Collections.Generic;
using AldaRix.UIEngine;

public static class UIConst
{
    public const int ACTIVITY_CALLBACK_GUIDE_WINDOW = (int)E_UIWindows_Type.E_FULI_CallBackGift;
    public const int ACTIVITY_CALLBACK_SHOP_WINDOW = (int)E_UIWindows_Type.E_FULI_CallBackShop;
    public const int BangDingZuanShi_GOOD_ID = 7005;
    public const string BlessingPath = "MU2Prefabs/NewUI/Blessing/Blessing";
    public const string Color_Str_EquipBlue = "[89c1f5]";
    public const string Color_Str_EquipOrange = "[ffc259]";
    public const string Color_Str_EquipWhite = "[ffffff]";
    public const string Color_Str_Grey = "[878787]";
    public const string Color_Str_Normal = "[fff1d4]";
    public const string Color_Str_Red = "[ff0000]";
    public const string Color_Str_Yellow = "[f1cc72]";
    public const uint Color_UInt_EquipGreen = 0x88F2A6U;
    public const uint Color_UInt_EquipWhite = 0xFFFFFFU;
    public const uint Color_UInt_Grey = 0x878787U;
    public const uint Color_UInt_Normal = 0xFFF1D4U;
    public const uint Color_UInt_Red = 0xFF0000U;
    public const int DIAMOND_GOOD_ID = 7006;
    public const string ElementPracticeTaskUIPath = "MU2Prefabs/NewUI/ElementPracticeTaskUI/ElementPracticeTaskUI";
    public const string ElementPracticeUIPath = "MU2Prefabs/NewUI/ElementPracticeUI/ElementPracticeUI";
    public const string ExperienceRainPath = "MU2Prefabs/NewUI/ExperienceRain/ExperienceRain";
    public const string GameStore_PATH = "MU2Prefabs/NewUI/GameStore/GameStore";
    public const int GOLD_GOOD_ID = 50200;
    public const string KUAFUSTORE_PATH = "MU2Prefabs/NewUI/Kuafustore/Kuafustore";
    public const string LANGUAGE_TXT_PATH = "Localization";
    public const string MEIRIHUOYUE_PATH = "MU2Prefabs/NewUI/Meirihuoyue/Meirihuoyue";
    public const string MingWenUI_PATH = "MU2Prefabs/NewUI/MingWenUI/MingWenUI";
    public const string NewUI_C = "7ae47a";
    public const string NewUI_EquipBlue = "89c1f5";
    public const string NewUI_EquipGreen = "88f2a6";
    public const string NewUI_EquipOrange = "ffc259";
    public const string NewUI_EquipPurple = "c982f8";
    public const string NewUI_EquipWhite = "d2daf1";
    public const string NewUI_Normal = "8dacc8";
    public const string NewUI_Red = "f94f4f";
    public const string NewUI_RoleColor_Grey = "8e8e8f";
    public const string NewUI_Str_C = "[7ae47a]";
    public const string NewUI_Str_EquipBlue = "[89c1f5]";
    public const string NewUI_Str_EquipGreen = "[88f2a6]";
    public const string NewUI_Str_EquipOrange = "[ffc259]";
    public const string NewUI_Str_EquipPurple = "[c982f8]";
    public const string NewUI_Str_EquipWhite = "[d2daf1]";
    public const string NewUI_Str_Normal = "[8dacc8]";
    public const string NewUI_Str_Red = "[f94f4f]";
    public const string NewUI_Str_White = "[ffffff]";
    public const uint NewUI_UINT_C = 0x7AE47AU;
    public const uint NewUI_UInt_ChengHao_Down = 0xE0A11AU;
    public const uint NewUI_UInt_ChengHao_Top = 0xFFF1D4U;
    public const uint NewUI_UInt_Grey = 0x8E8E8FU;
    public const uint NewUI_UINT_Normal = 0x8DACC8U;
    public const uint NewUI_UInt_Red = 0xF94F4FU;
    public const uint NewUI_UInt_RoleColor_Boss = 0xFF77ACU;
    public const uint NewUI_UInt_RoleColor_Enemy = 0xF94F4FU;
    public const uint NewUI_UInt_RoleColor_FightTeam = 0x88F2A6U;
    public const uint NewUI_UInt_RoleColor_Grey = 0x8E8E8FU;
    public const uint NewUI_UInt_RoleColor_Normal = 0xFFFFFFU;
    public const uint NewUI_UInt_RoleColor_NPC = 0xFFC259U;
    public const uint NewUI_UInt_RoleColor_Rarity = 0xC982F8U;
    public const uint NewUI_UInt_RoleColor_Team = 0x89C1F5U;
    public const uint NewUI_UInt_White = 0xFFFFFFU;
    public const string NewUI_VIP = "f1cc72";
    public const string NewUI_White = "ffffff";
    public const string PATH_FULI = "NetImages/GameRes/MU2ImagesNew/fuli/{0}.png";
    public const char Probability_Dragon = '2';
    public const char Probability_ShiPin = '3';
    public const char Probability_Sprite = '1';
    public const char Probability_YSDivination = '4';
    public const string SHADER_AWAKEN = "Artist/Role/Awaken";
    public const string SHADER_UNAWAKEN = "Artist/Role/UnAwaken";
    public const int ShengWang_Goods_Id = (int)GoodIconType.ShengWang;
    public const string UI_ACTIVITY_BINGHUO_PATH = "MU2Prefabs/NewUI/ActivityBinghuo/ActivityBinghuo";
    public const string UI_ACTIVITY_BLOODCASTLEUI_PATH = "MU2Prefabs/NewUI/ActivityBloodcastleui/ActivityBloodcastleui";
    public const string UI_ACTIVITY_BossTip_PATH = "MU2Prefabs/NewUI/ActivityBossTip/ActivityBossTip";
    public const string UI_ACTIVITY_CaiJiTip_PATH = "MU2Prefabs/NewUI/ActivityCaiJiTip/ActivityCaiJiTip";
    public const string UI_ACTIVITY_CHISEYAOSAI_PATH = "MU2Prefabs/NewUI/ActivityChiseyaosai/ActivityChiseyaosai";
    public const string UI_ACTIVITY_CHISEYAOSAITASKUI_PATH = "MU2Prefabs/NewUI/ActivityChiseyaosaitaskui/ActivityChiseyaosaitaskui";
    public const string UI_ACTIVITY_EMOAWARD_PATH = "MU2Prefabs/NewUI/ActivityEmoaward/ActivityEmoaward";
    public const string UI_ACTIVITY_EMOGUANGCHANG_PATH = "MU2Prefabs/NewUI/ActivityEmoguangchang/ActivityEmoguangchang";
    public const string UI_ACTIVITY_EMOINFO_PATH = "MU2Prefabs/NewUI/ActivityEmoinfo/ActivityEmoinfo";
    public const string UI_ACTIVITY_EMOINFONEW_PATH = "MU2Prefabs/NewUI/ActivityEmoinfonew/ActivityEmoinfonew";
    public const string UI_ACTIVITY_FIGHTTEAMANSWER_PATH = "MU2Prefabs/NewUI/ActivityFightteamanswer/ActivityFightteamanswer";
    public const string UI_ACTIVITY_FIGHTTEAMFIGHT_PATH = "MU2Prefabs/NewUI/ActivityFightteamfight/ActivityFightteamfight";
    public const string UI_ACTIVITY_FIGHTTEAMFIRE_PATH = "MU2Prefabs/NewUI/ActivityFightteamfire/ActivityFightteamfire";
    public const string UI_ACTIVITY_HUANGJINBUDUI_PATH = "MU2Prefabs/NewUI/ActivityHuangjinbudui/ActivityHuangjinbudui";
    public const string UI_ACTIVITY_HUANYINGSIYUAN_HELP_PATH = "MU2Prefabs/NewUI/ActivityHuanyingsiyuanHelp/ActivityHuanyingsiyuanHelp";
    public const string UI_ACTIVITY_HUANYINGSIYUAN_INFO_PATH = "MU2Prefabs/NewUI/ActivityHuanyingsiyuanInfo/ActivityHuanyingsiyuanInfo";
    public const string UI_ACTIVITY_HUANYINGSIYUAN_PATH = "MU2Prefabs/NewUI/ActivityHuanyingsiyuan/ActivityHuanyingsiyuan";
    public const string UI_ACTIVITY_JINGBI_PATH = "MU2Prefabs/NewUI/ActivityJingbi/ActivityJingbi";
    public const string UI_ACTIVITY_JINGYANINFO_PATH = "MU2Prefabs/NewUI/ActivityJingyaninfo/ActivityJingyaninfo";
    public const string UI_ACTIVITY_KALIMATEMPLE_PATH = "MU2Prefabs/NewUI/ActivityKalimatemple/ActivityKalimatemple";
    public const string UI_ACTIVITY_KUNDUNNINXI_PATH = "MU2Prefabs/NewUI/ActivityKundunninxi/ActivityKundunninxi";
    public const string UI_ACTIVITY_LOSTCITY_INFO_PATH = "MU2Prefabs/NewUI/ActivityLostcityInfo/ActivityLostcityInfo";
    public const string UI_ACTIVITY_LOSTCITY_PATH = "MU2Prefabs/NewUI/ActivityLostcity/ActivityLostcity";
    public const string UI_ACTIVITY_LOSTTOWER_INFO_PATH = "MU2Prefabs/NewUI/ActivityLosttowerInfo/ActivityLosttowerInfo";
    public const string UI_ACTIVITY_LOSTTOWER_PATH = "MU2Prefabs/NewUI/ActivityLosttower/ActivityLosttower";
    public const string UI_ACTIVITY_LOSTTOWER_RESULT_PATH = "MU2Prefabs/NewUI/ActivityLosttowerResult/ActivityLosttowerResult";
    public const string UI_ACTIVITY_MOHUNJUEXING_PATH = "MU2Prefabs/NewUI/ActivityMohunjuexing/ActivityMohunjuexing";
    public const string UI_ACTIVITY_MONENGRANK_PATH = "MU2Prefabs/NewUI/ActivityMonengrank/ActivityMonengrank";
    public const string UI_ACTIVITY_MONENGYAOSAINEW_PATH = "MU2Prefabs/NewUI/ActivityMonengyaosainew/ActivityMonengyaosainew";
    public const string UI_ACTIVITY_OTHERROLE_PATH = "MU2Prefabs/NewUI/ActivityOtherrole/ActivityOtherrole";
    public const string UI_ACTIVITY_RELIFE_PATH = "MU2Prefabs/NewUI/ActivityRelife/ActivityRelife";
    public const string UI_ACTIVITY_SHILIANZHIDINEW_PATH = "MU2Prefabs/NewUI/ActivityShilianzhidinew/ActivityShilianzhidinew";
    public const string UI_ACTIVITY_SHUIJINGHUANJING_PATH = "MU2Prefabs/NewUI/ActivityShuijinghuanjing/ActivityShuijinghuanjing";
    public const string UI_ACTIVITY_WARRIORTESTUI_PATH = "MU2Prefabs/NewUI/ActivityWarriortestui/ActivityWarriortestui";
    public const string UI_ACTIVITY_XINGCHENHUANJING_PATH = "MU2Prefabs/NewUI/ActivityXingchenhuanjing/ActivityXingchenhuanjing";
    public const string UI_ACTIVITY_XINGCHENTASK_PATH = "MU2Prefabs/NewUI/ActivityXingchentask/ActivityXingchentask";
    public const string UI_ACTIVITY_YONGZHETASK_PATH = "MU2Prefabs/NewUI/ActivityYongzhetask/ActivityYongzhetask";
    public const string UI_ACTIVITY_YONGZHEZHILU_PATH = "MU2Prefabs/NewUI/ActivityYongzhezhilu/ActivityYongzhezhilu";
    public const string UI_ACTIVITYBASEUI_PATH = "MU2Prefabs/NewUI/Activitybaseui/Activitybaseui";
    public const string UI_ACTIVITYHINT_PATH = "MU2Prefabs/NewUI/Activityhint/Activityhint";
    public const string UI_ACTIVITYVIPUI_PATH = "MU2Prefabs/NewUI/Activityvipui/Activityvipui";
    public const string UI_AdvancedActivityGift_PATH = "MU2Prefabs/NewUI/AdvancedActivityGift/AdvancedActivityGift";
    public const string UI_ALCHEMY_PATH = "MU2Prefabs/NewUI/Alchemy/Alchemy";
    public const string UI_AnchorListUI_PATH = "MU2Prefabs/NewUI/AnchorListUI/AnchorListUI";
    public const string UI_AngelPalace_PATH = "MU2Prefabs/NewUI/AngelPalace/AngelPalace";
    public const string UI_AngelPalaceInfo_PATH = "MU2Prefabs/NewUI/AngelPalaceInfo/AngelPalaceInfo";
    public const string UI_AngelPalaceJiesuan_PATH = "MU2Prefabs/NewUI/AngelPalaceJiesuan/AngelPalaceJiesuan";
    public const string UI_AngelPalaceRank_PATH = "MU2Prefabs/NewUI/AngelPalaceRank/AngelPalaceRank";
    public const string UI_ArchangelBox = "MU2Prefabs/NewUI/ArchangelBox/ArchangelBox";
    public const string UI_AREANAVIGATION_PATH = "MU2Prefabs/NewUI/Areanavigation/Areanavigation";
    public const string UI_AWARDGOODSTIPS_PATH = "MU2Prefabs/NewUI/Awardgoodstips/Awardgoodstips";
    public const string UI_AwardUIPanel_PATH = "MU2Prefabs/NewUI/AwardUIPanel/AwardUIPanel";
    public const string UI_BABIETA_AWARD_PATH = "MU2Prefabs/NewUI/BabietaAward/BabietaAward";
    public const string UI_BABIETA_INFO_PATH = "MU2Prefabs/NewUI/BabietaInfo/BabietaInfo";
    public const string UI_BABIETA_RANK_PATH = "MU2Prefabs/NewUI/BabietaRank/BabietaRank";
    public const string UI_BABIETA_UI_PATH = "MU2Prefabs/NewUI/BabietaUi/BabietaUi";
    public const string UI_BAODIAN_GUIDE_PATH = "MU2Prefabs/NewUI/BaodianGuide/BaodianGuide";
    public const string UI_BAOSHIEQUIP_PATH = "MU2Prefabs/NewUI/Baoshiequip/Baoshiequip";
    public const string UI_BAOZANGGIFT_PATH = "MU2Prefabs/NewUI/Baozanggift/Baozanggift";
    public const string UI_BAOZANGJIFEN_PATH = "MU2Prefabs/NewUI/Baozangjifen/Baozangjifen";
    public const string UI_BaoZhuLottery_PATH = "MU2Prefabs/NewUI/BaoZhuLottery/BaoZhuLottery";
    public const string UI_BASEACTIVITYUI_PATH = "MU2Prefabs/NewUI/Baseactivityui/Baseactivityui";
    public const string UI_BASEFUBENUI_PATH = "MU2Prefabs/NewUI/Basefubenui/Basefubenui";
    public const string UI_BINFENACTIVEAWARD_PATH = "MU2Prefabs/NewUI/Binfenactiveaward/Binfenactiveaward";
    public const string UI_BINFENACTIVESHOP_PATH = "MU2Prefabs/NewUI/Binfenactiveshop/Binfenactiveshop";
    public const string UI_BINFENGETGIFT_PATH = "MU2Prefabs/NewUI/Binfengetgift/Binfengetgift";
    public const string UI_BINFENHUIKUI_PATH = "MU2Prefabs/NewUI/Binfenhuikui/Binfenhuikui";
    public const string UI_BOOMUI_PATH = "MU2Prefabs/NewUI/Boomui/Boomui";
    public const string UI_BOSSJITANUI_PATH = "MU2Prefabs/NewUI/Bossjitanui/Bossjitanui";
    public const string UI_BOSSJITANUIINFO_PATH = "MU2Prefabs/NewUI/Bossjitanuiinfo/Bossjitanuiinfo";
    public const string UI_BossSay_Path = "MU2Prefabs/NewUI/BossSay/BossSay";
    public const string UI_BossTexie_PATH = "MU2Prefabs/NewUI/BossTexie/BossTexie";
    public const string UI_BOXAWARDUI_PATH = "MU2Prefabs/NewUI/Boxawardui/Boxawardui";
    public const string UI_CallBackActivityMainUI = "MU2Prefabs/NewUI/CallBackActivityMainUI/CallBackActivityMainUI";
    public const string UI_CALLBACKGUIDE_PATH = "MU2Prefabs/NewUI/Callbackguide/Callbackguide";
    public const string UI_CallBackNewPlayerUI = "MU2Prefabs/NewUI/CallBackNewPlayerUI/CallBackNewPlayerUI";
    public const string UI_CallBackOldPlayerUI = "MU2Prefabs/NewUI/CallBackOldPlayerUI/CallBackOldPlayerUI";
    public const string UI_CALLBACKSHOP_PATH = "MU2Prefabs/NewUI/Callbackshop/Callbackshop";
    public const string UI_CANGKUNEW_PATH = "MU2Prefabs/NewUI/Cangkunew/Cangkunew";
    public const string UI_CastleWarEatUI_PATH = "MU2Prefabs/NewUI/CastleWarEatUI/CastleWarEatUI";
    public const string UI_CastleWarInfoUI_PATH = "MU2Prefabs/NewUI/CastleWarInfoUI/CastleWarInfoUI";
    public const string UI_CastleWarMainUI_PATH = "MU2Prefabs/NewUI/CastleWarMainUI/CastleWarMainUI";
    public const string UI_CastleWarTipUI_PATH = "MU2Prefabs/NewUI/CastleWarTipUI/CastleWarTipUI";
    public const string UI_ChaKanOtherRoleInfo_PATH = "MU2Prefabs/NewUI/ChaKanOtherRoleInfo/ChaKanOtherRoleInfo";
    public const string UI_CHANGENAME_PATH = "MU2Prefabs/NewUI/Changename/Changename";
    public const string UI_CHATUI_PATH = "MU2Prefabs/NewUI/Chatui/Chatui";
    public const string UI_CHENGHAO_PATH = "MU2Prefabs/NewUI/Chenghao/Chenghao";
    public const string UI_ChengJiu_Path = "MU2Prefabs/NewUI/ChengJiu/ChengJiu";
    public const string UI_ChengJiuZhanYin_Path = "MU2Prefabs/NewUI/ChengJiuZhanYin/ChengJiuZhanYin";
    public const string UI_CHISEYAOSAIACTIVITY_PATH = "MU2Prefabs/NewUI/Chiseyaosaiactivity/Chiseyaosaiactivity";
    public const string UI_CHONGZHI_PATH = "MU2Prefabs/NewUI/Chongzhi/Chongzhi";
    public const string UI_ChooseSeedPath = "MU2Prefabs/NewUI/ChooseSeed/ChooseSeed";
    public const string UI_ChuanGongiTip_PATH = "MU2Prefabs/NewUI/ChuanGongiTip/ChuanGongiTip";
    public const string UI_CHUANGSONGMAP_PATH = "MU2Prefabs/NewUI/Chuangsongmap/Chuangsongmap";
    public const string UI_CITYHOLY_PATH = "MU2Prefabs/NewUI/Cityholy/Cityholy";
    public const string UI_COMMONBACKPACK_PATH = "MU2Prefabs/NewUI/Commonbackpack/Commonbackpack";
    public const string UI_CopyJieSuanUI_PATH = "MU2Prefabs/NewUI/CopyJieSuanUI/CopyJieSuanUI";
    public const string UI_DailyCharge_Path = "MU2Prefabs/NewUI/DailyCharge/DailyCharge";
    public const string UI_DailyChargeReset_Path = "MU2Prefabs/NewUI/DailyChargeReset/DailyChargeReset";
    public const string UI_DATIANSHI_PATH = "MU2Prefabs/NewUI/Datianshi/Datianshi";
    public const string UI_DEBUFF_PATH = "MU2Prefabs/NewUI/Debuff/Debuff";
    public const string UI_DIVECEMARRY_PATH = "MU2Prefabs/NewUI/Divecemarry/Divecemarry";
    public const string UI_DRAGONBAOCANGKU_PATH = "MU2Prefabs/NewUI/Dragonbaocangku/Dragonbaocangku";
    public const string UI_DRAGONBAONEW_PATH = "MU2Prefabs/NewUI/Dragonbaonew/Dragonbaonew";
    public const string UI_DRAGONBAONEWRIGHT_PATH = "MU2Prefabs/NewUI/Dragonbaonewright/Dragonbaonewright";
    public const string UI_EffectTips_Path = "MU2Prefabs/NewUI/EffectTips/EffectTips";
    public const string UI_ElEMENTHEARTLVUP_PTAH = "MU2Prefabs/NewUI/ElEMENTHEARTLVUP/ElEMENTHEARTLVUP";
    public const string UI_EQUIPAWAKEN_PATH = "MU2Prefabs/NewUI/Equipawaken/Equipawaken";
    public const string UI_EQUIPREFINE_PATH = "MU2Prefabs/NewUI/Equiprefine/Equiprefine";
    public const string UI_EquipSkill_Path = "MU2Prefabs/NewUI/EquipSkill/EquipSkill";
    public const string UI_EquipZhanHun_Path = "MU2Prefabs/NewUI/EquipZhanHun/EquipZhanHun";
    public const string UI_F1_TESTCODE_UIPath = "MU2Prefabs/NewUI/F1TestcodeUi/F1TestcodeUi";
    public const string UI_FangChenMi_PATH = "MU2Prefabs/NewUI/FangChenMi/FangChenMi";
    public const string UI_FashionCloth_Path = "MU2Prefabs/NewUI/FashionCloth/FashionCloth";
    public const string UI_FashionFuLing_PATH = "MU2Prefabs/NewUI/FashionFuLing/FashionFuLing";
    public const string UI_FashionHuiShou_Path = "MU2Prefabs/NewUI/FashionHuiShou/FashionHuiShou";
    public const string UI_FashionHunQi_Path = "MU2Prefabs/NewUI/FashionHunQi/FashionHunQi";
    public const string UI_FashionQiangHua_Path = "MU2Prefabs/NewUI/FashionQiangHua/FashionQiangHua";
    public const string UI_FashionWing_Path = "MU2Prefabs/NewUI/FashionWing/FashionWing";
    public const string UI_FightChangeYunShi_PATH = "MU2Prefabs/NewUI/FightChangeYunShi/FightChangeYunShi";
    public const string UI_FightFireAndAnswer_PATH = "MU2Prefabs/NewUI/FightFireAndAnswer/FightFireAndAnswer";
    public const string UI_FightHuZhu_PATH = "MU2Prefabs/NewUI/FightHuZhu/FightHuZhu";
    public const string UI_FightTeamAnswer_PATH = "MU2Prefabs/NewUI/FightTeamAnswer/FightTeamAnswer";
    public const string UI_FightTeamArenaInfo_PATH = "MU2Prefabs/NewUI/FightTeamArenaInfo/FightTeamArenaInfo";
    public const string UI_FightTeamArenaResultUI_PATH = "MU2Prefabs/NewUI/FightTeamArenaResultUI/FightTeamArenaResultUI";
    public const string UI_FightTeamArenaUI_PATH = "MU2Prefabs/NewUI/FightTeamArenaUI/FightTeamArenaUI";
    public const string UI_FightTeamAuctionRecordUI_PATH = "MU2Prefabs/NewUI/FightTeamAuctionRecordUI/FightTeamAuctionRecordUI";
    public const string UI_FightTeamAuctionUI_PATH = "MU2Prefabs/NewUI/FightTeamAuctionUI/FightTeamAuctionUI";
    public const string UI_FightTeamCreate_PATH = "MU2Prefabs/NewUI/FightTeamCreate/FightTeamCreate";
    public const string UI_FightTeamDaily_PATH = "MU2Prefabs/NewUI/FightTeamDaily/FightTeamDaily";
    public const string UI_FightTeamDonate_PATH = "MU2Prefabs/NewUI/FightTeamDonate/FightTeamDonate";
    public const string UI_FightTeamEvent_PATH = "MU2Prefabs/NewUI/FightTeamEvent/FightTeamEvent";
    public const string UI_FightTeamFamily_PATH = "MU2Prefabs/NewUI/FightTeamFamily/FightTeamFamily";
    public const string UI_FightTeamHouse_PATH = "MU2Prefabs/NewUI/FightTeamHouse/FightTeamHouse";
    public const string UI_FightTeamHouseNew_PATH = "MU2Prefabs/NewUI/FightTeamHouseNew/FightTeamHouseNew";
    public const string UI_FightTeamMatchUI_PATH = "MU2Prefabs/NewUI/FightTeamMatchUI/FightTeamMatchUI";
    public const string UI_FightTeamPKInfo_PATH = "MU2Prefabs/NewUI/FightTeamPKInfo/FightTeamPKInfo";
    public const string UI_FightTeamPKResultUI_PATH = "MU2Prefabs/NewUI/FightTeamPKResultUI/FightTeamPKResultUI";
    public const string UI_FightTeamRealPKInfo_PATH = "MU2Prefabs/NewUI/FightTeamRealPKInfo/FightTeamRealPKInfo";
    public const string UI_FightTeamShop_PATH = "MU2Prefabs/NewUI/FightTeamShop/FightTeamShop";
    public const string UI_FightTeamSkillDetailUI_PATH = "MU2Prefabs/NewUI/FightTeamSkillDetailUI/FightTeamSkillDetailUI";
    public const string UI_FightTeamSkillUI_PATH = "MU2Prefabs/NewUI/FightTeamSkillUI/FightTeamSkillUI";
    public const string UI_FightTeamUnion_PATH = "MU2Prefabs/NewUI/FightTeamUnion/FightTeamUnion";
    public const string UI_FIRSTGUIDE_PATH = "MU2Prefabs/NewUI/Firstguide/Firstguide";
    public const string UI_FLOWER_PATH = "MU2Prefabs/NewUI/Flower/Flower";
    public const string UI_FLOWEREffect_PATH = "MU2Prefabs/NewUI/FLOWEREffect/FLOWEREffect";
    public const string UI_Friends_EnemysPath = "MU2Prefabs/NewUI/FriendsEnemys/FriendsEnemys";
    public const string UI_Friends_FriendsPath = "MU2Prefabs/NewUI/FriendsFriends/FriendsFriends";
    public const string UI_Friends_RecallPath = "MU2Prefabs/NewUI/FriendsRecall/FriendsRecall";
    public const string UI_Friends_RecommendPath = "MU2Prefabs/NewUI/FriendsRecommend/FriendsRecommend";
    public const string UI_Friends_RequestListPath = "MU2Prefabs/NewUI/FriendsRequestList/FriendsRequestList";
    public const string UI_Friends_SearchPath = "MU2Prefabs/NewUI/FriendsSearch/FriendsSearch";
    public const string UI_Friends_SearchResultPath = "MU2Prefabs/NewUI/FriendsSearchResult/FriendsSearchResult";
    public const string UI_Friends_ShieldsPath = "MU2Prefabs/NewUI/FriendsShields/FriendsShields";
    public const string UI_FUBEN_BINGHUOZHANGE = "MU2Prefabs/NewUI/FubenBinghuozhange/FubenBinghuozhange";
    public const string UI_FUBEN_BINGHUOZHANGEINFO = "MU2Prefabs/NewUI/FubenBinghuozhangeinfo/FubenBinghuozhangeinfo";
    public const string UI_FUBEN_JINGBI_PATH = "MU2Prefabs/NewUI/FubenJingbi/FubenJingbi";
    public const string UI_FUBEN_JINGYAN_PATH = "MU2Prefabs/NewUI/FubenJingyan/FubenJingyan";
    public const string UI_FUBEN_SHILUOZHITAINFO = "MU2Prefabs/NewUI/FubenShiluozhitainfo/FubenShiluozhitainfo";
    public const string UI_FuBen_WANMOTA_PATH = "MU2Prefabs/NewUI/FuBenWanmota/FuBenWanmota";
    public const string UI_FULI_GIFT_CHONGZHI = "MU2Prefabs/NewUI/FuliGiftChongzhi/FuliGiftChongzhi";
    public const string UI_FULI_GIFT_SHOUCHONG = "MU2Prefabs/NewUI/FuliGiftShouchong/FuliGiftShouchong";
    public const string UI_FULI_GIFT_TEHUI = "MU2Prefabs/NewUI/FuliGiftTehui/FuliGiftTehui";
    public const string UI_FULI_GIFT_TOUZI = "MU2Prefabs/NewUI/FuliGiftTouzi/FuliGiftTouzi";
    public const string UI_FULI_GIFT_XIAOFEI = "MU2Prefabs/NewUI/FuliGiftXiaofei/FuliGiftXiaofei";
    public const string UI_FULI_ItemHappyDay = "MU2Prefabs/NewUI/FuliItemHappyDay/FuliItemHappyDay";
    public const string UI_FULI_ItemJiHuoMa = "MU2Prefabs/NewUI/FuliItemJiHuoMa/FuliItemJiHuoMa";
    public const string UI_FULI_ItemLevel = "MU2Prefabs/NewUI/FuliItemLevel/FuliItemLevel";
    public const string UI_FULI_ItemReturnGame = "MU2Prefabs/NewUI/FuliItemReturnGame/FuliItemReturnGame";
    public const string UI_FULI_ItemTravel = "MU2Prefabs/NewUI/FuliItemTravel/FuliItemTravel";
    public const string UI_FULI_ItemZhanLi = "MU2Prefabs/NewUI/FuliItemZhanLi/FuliItemZhanLi";
    public const string UI_FULI_ItemZhiGou = "MU2Prefabs/NewUI/FuliItemZhiGou/FuliItemZhiGou";
    public const string UI_FULI_ItemZiYuan = "MU2Prefabs/NewUI/FuliItemZiYuan/FuliItemZiYuan";
    public const string UI_FULI_MeiRi = "MU2Prefabs/NewUI/FuliMeiRi/FuliMeiRi";
    public const string UI_FULI_MOJianShiGuiLai = "MU2Prefabs/NewUI/FuliMOJianShiGuiLai/FuliMOJianShiGuiLai";
    public const string UI_FULI_PATH = "MU2Prefabs/NewUI/Fuli/Fuli";
    public const string UI_FULI_QiRi = "MU2Prefabs/NewUI/FuliQiRi/FuliQiRi";
    public const string UI_FULI_TOTALLOGIN = "MU2Prefabs/NewUI/FuliTotallogin/FuliTotallogin";
    public const string UI_FULI_YUEKA = "MU2Prefabs/NewUI/FuliYueka/FuliYueka";
    public const string UI_FULI_ZaiXian = "MU2Prefabs/NewUI/FuliZaiXian/FuliZaiXian";
    public const string UI_FULIPARTCHARGERANK_PATH = "MU2Prefabs/NewUI/Fulipartchargerank/Fulipartchargerank";
    public const string UI_FULIPARTCHARM_PATH = "MU2Prefabs/NewUI/Fulipartcharm/Fulipartcharm";
    public const string UI_FULIYURE_PATH = "MU2Prefabs/NewUI/Fuliyure/Fuliyure";
    public const string UI_FUMO_PATH = "MU2Prefabs/NewUI/Fumo/Fumo";
    public const string UI_FUWUTIAOKUAN_PATH = "MU2Prefabs/NewUI/Fuwutiaokuan/Fuwutiaokuan";
    public const string UI_FUWUTIAOKUAN_QUEST_PATH = "MU2Prefabs/NewUI/FuwutiaokuanQuest/FuwutiaokuanQuest";
    public const string UI_GEM_STONE_EffectTips_Path = "MU2Prefabs/NewUI/GemStoneEffectTips/GemStoneEffectTips";
    public const string UI_GeRenBossUI_PATH = "MU2Prefabs/NewUI/GeRenBossUI/GeRenBossUI";
    public const string UI_GetModel_Path = "MU2Prefabs/NewUI/GetModel/GetModel";
    public const string UI_GFYINGIMAGEEX_PATH = "MU2Prefabs/NewUI/Gfyingimageex/Gfyingimageex";
    public const string UI_GodHead_Path = "MU2Prefabs/NewUI/GodHead/GodHead";
    public const string UI_GodHeadLianLing_Path = "MU2Prefabs/NewUI/GodHeadLianLing/GodHeadLianLing";
    public const string UI_GodLike_Path = "MU2Prefabs/NewUI/GodLike/GodLike";
    public const string UI_GONGGAO_PATH = "MU2Prefabs/NewUI/Gonggao/Gonggao";
    public const string UI_GONGNENGYUGAO_PATH = "MU2Prefabs/NewUI/Gongnengyugao/Gongnengyugao";
    public const string UI_GOODICONTIPNEW_PATAH = "MU2Prefabs/NewUI/Goodicontipnew/Goodicontipnew";
    public const string UI_GOODSACHIEVE_PATH = "MU2Prefabs/NewUI/Goodsachieve/Goodsachieve";
    public const string UI_GRADEUPSUCCESS_PTAH = "MU2Prefabs/NewUI/Gradeupsuccess/Gradeupsuccess";
    public const string UI_GuaiWuGongChengActivityUI_PATH = "MU2Prefabs/NewUI/GuaiWuGongChengActivityUI/GuaiWuGongChengActivityUI";
    public const string UI_GuaJiShengDian_PATH = "MU2Prefabs/NewUI/GuaJiShengDian/GuaJiShengDian";
    public const string UI_GuruTalentUI_PATH = "MU2Prefabs/NewUI/GuruTalentUI/GuruTalentUI";
    public const string UI_HeartOfElements_Path = "MU2Prefabs/NewUI/HeartOfElements/HeartOfElements";
    public const string UI_HECHENG_Epigraph_PATH = "MU2Prefabs/NewUI/HechengEpigraph/HechengEpigraph";
    public const string UI_HECHENG_EQUIP_PATH = "MU2Prefabs/NewUI/HechengEquip/HechengEquip";
    public const string UI_HECHENG_PATH = "MU2Prefabs/NewUI/Hecheng/Hecheng";
    public const string UI_HeFuHuoDongBossUI_PATH = "MU2Prefabs/NewUI/HeFuHuoDongBossUI/HeFuHuoDongBossUI";
    public const string UI_HeFuHuoDongBusinessStoreUI_PATH = "MU2Prefabs/NewUI/HeFuHuoDongBusinessStoreUI/HeFuHuoDongBusinessStoreUI";
    public const string UI_HeFuHuoDongBusinessUI_PATH = "MU2Prefabs/NewUI/HeFuHuoDongBusinessUI/HeFuHuoDongBusinessUI";
    public const string UI_HeFuHuoDongDengLuLiBao_PATH = "MU2Prefabs/NewUI/HeFuHuoDongDengLuLiBao/HeFuHuoDongDengLuLiBao";
    public const string UI_HINTQUEUE_PATH = "MU2Prefabs/NewUI/Hintqueue/Hintqueue";
    public const string UI_HOLYSHIELD_PATH = "MU2Prefabs/NewUI/Holyshield/Holyshield";
    public const string UI_HuiGuiZhuanShuActivityLeiJiLoginUI = "MU2Prefabs/NewUI/HuiGuiZhuanShuActivityLeiJiLoginUI/HuiGuiZhuanShuActivityLeiJiLoginUI";
    public const string UI_HuiGuiZhuanShuActivityLoginUI = "MU2Prefabs/NewUI/HuiGuiZhuanShuActivityLoginUI/HuiGuiZhuanShuActivityLoginUI";
    public const string UI_HuiGuiZhuanShuActivityMainUI = "MU2Prefabs/NewUI/HuiGuiZhuanShuActivityMainUI/HuiGuiZhuanShuActivityMainUI";
    public const string UI_HuiGuiZhuanShuRecommon_PATH = "MU2Prefabs/NewUI/HuiGuiZhuanShuRecommon/HuiGuiZhuanShuRecommon";
    public const string UI_HunJieYangCheng_Path = "MU2Prefabs/NewUI/HunJieYangCheng/HunJieYangCheng";
    public const string UI_HUNQI_PATH = "MU2Prefabs/NewUI/Hunqi/Hunqi";
    public const string UI_HunQiJiangLinNewUI_PATH = "MU2Prefabs/NewUI/HunQiJiangLinNewUI/HunQiJiangLinNewUI";
    public const string UI_HunQiJiangLinUI_PATH = "MU2Prefabs/NewUI/HunQiJiangLinUI/HunQiJiangLinUI";
    public const string UI_HUNTERRARITY_PATH = "MU2Prefabs/NewUI/Hunterrarity/Hunterrarity";
    public const string UI_JINGJICHANG_PATH = "MU2Prefabs/NewUI/Jingjichang/Jingjichang";
    public const string UI_JINGJICHANGAWARD_PATH = "MU2Prefabs/NewUI/Jingjichangaward/Jingjichangaward";
    public const string UI_JINGJICHANGINFO_PATH = "MU2Prefabs/NewUI/Jingjichanginfo/Jingjichanginfo";
    public const string UI_JINGJICHANGREPORT_PATH = "MU2Prefabs/NewUI/Jingjichangreport/Jingjichangreport";
    public const string UI_JingLian_Path = "MU2Prefabs/NewUI/JingLian/JingLian";
    public const string UI_JINGLING_COMMON_PATH = "MU2Prefabs/NewUI/JinglingCommon/JinglingCommon";
    public const string UI_JINGLING_HECHENGSUCCESS_PATH = "MU2Prefabs/NewUI/JinglingHechengsuccess/JinglingHechengsuccess";
    public const string UI_JINGLING_PETDETAIL_PATH = "MU2Prefabs/NewUI/JinglingPetdetail/JinglingPetdetail";
    public const string UI_JINGLING_PETTUJIAN_PATH = "MU2Prefabs/NewUI/JinglingPettujian/JinglingPettujian";
    public const string UI_JINGLING_PETZUHE_PATH = "MU2Prefabs/NewUI/JinglingPetzuhe/JinglingPetzuhe";
    public const string UI_JINGLING_RECYLE_PATH = "MU2Prefabs/NewUI/JinglingRecyle/JinglingRecyle";
    public const string UI_JOINING_PATH = "MU2Prefabs/NewUI/Joining/Joining";
    public const string UI_JUBAO_PATH = "MU2Prefabs/NewUI/Jubao/Jubao";
    public const string UI_JuQingFUBENTask1UI_PATH = "MU2Prefabs/NewUI/JuQingFUBENTask1UI/JuQingFUBENTask1UI";
    public const string UI_JuQingFUBENTaskUI_PATH = "MU2Prefabs/NewUI/JuQingFUBENTaskUI/JuQingFUBENTaskUI";
    public const string UI_KaiFuHuoDongBOSS = "MU2Prefabs/NewUI/KaiFuHuoDongBOSS/KaiFuHuoDongBOSS";
    public const string UI_KaiFuHuoDongChongJi = "MU2Prefabs/NewUI/KaiFuHuoDongChongJi/KaiFuHuoDongChongJi";
    public const string UI_KaiFuHuoDongJingBao = "MU2Prefabs/NewUI/KaiFuHuoDongJingBao/KaiFuHuoDongJingBao";
    public const string UI_KaiFuHuoDongMainUI = "MU2Prefabs/NewUI/KaiFuHuoDongMainUI/KaiFuHuoDongMainUI";
    public const string UI_KaiFuHuoDongMeiRi = "MU2Prefabs/NewUI/KaiFuHuoDongMeiRi/KaiFuHuoDongMeiRi";
    public const string UI_KaiFuHuoDongZhanLi = "MU2Prefabs/NewUI/KaiFuHuoDongZhanLi/KaiFuHuoDongZhanLi";
    public const string UI_KEYBOARD_PATH = "MU2Prefabs/NewUI/Keyboard/Keyboard";
    public const string UI_KUAFUACTIVITY_PATH = "MU2Prefabs/NewUI/Kuafuactivity/Kuafuactivity";
    public const string UI_KuaFuJingJiChang_Path = "MU2Prefabs/NewUI/KuaFuJingJiChang/KuaFuJingJiChang";
    public const string UI_KUAFUMAINUI_PATH = "MU2Prefabs/NewUI/Kuafumainui/Kuafumainui";
    public const string UI_KUAFUMAP_PATH = "MU2Prefabs/NewUI/Kuafumap/Kuafumap";
    public const string UI_KuaFuZhanPaiHangAward_PATH = "MU2Prefabs/NewUI/KuaFuZhanPaiHangAward/KuaFuZhanPaiHangAward";
    public const string UI_KuaFuZhanPaiHangBang_PATH = "MU2Prefabs/NewUI/KuaFuZhanPaiHangBang/KuaFuZhanPaiHangBang";
    public const string UI_KuaFuZhanPaiHangBase_PATH = "MU2Prefabs/NewUI/KuaFuZhanPaiHangBase/KuaFuZhanPaiHangBase";
    public const string UI_KuaFuZhanReport_Path = "MU2Prefabs/NewUI/KuaFuZhanReport/KuaFuZhanReport";
    public const string UI_LeadToScoreUI_PATH = "MU2Prefabs/NewUI/LeadToScoreUI/LeadToScoreUI";
    public const string UI_LEVEL_PT_UIPath = "MU2Prefabs/NewUI/LevelPtUi/LevelPtUi";
    public const string UI_LIANLUCHUANCHEN_PATH = "MU2Prefabs/NewUI/Lianluchuanchen/Lianluchuanchen";
    public const string UI_LIANLUQIANGHUANEW_PATH = "MU2Prefabs/NewUI/Lianluqianghuanew/Lianluqianghuanew";
    public const string UI_LIANLUZHUIJIA_PATH = "MU2Prefabs/NewUI/Lianluzhuijia/Lianluzhuijia";
    public const string UI_LINGYUUI_PATH = "MU2Prefabs/NewUI/Lingyuui/Lingyuui";
    public const string UI_LOGIN_PATH = "MU2Prefabs/NewUI/Login/Login";
    public const string UI_MAILUI_PATH = "MU2Prefabs/NewUI/Mailui/Mailui";
    public const string UI_MAIN_LEFT_BOX_PATH = "MU2Prefabs/NewUI/MainLeftBox/MainLeftBox";
    public const string UI_MAINHINT_PATH = "MU2Prefabs/NewUI/Mainhint/Mainhint";
    public const string UI_MAINUI_JOYSTICK_PATH = "MU2Prefabs/NewUI/MainuiJoystick/MainuiJoystick";
    public const string UI_MaiWang_PATH = "MU2Prefabs/NewUI/MaiWang/MaiWang";
    public const string UI_MaiWangJoin_PATH = "MU2Prefabs/NewUI/MaiWangJoin/MaiWangJoin";
    public const string UI_MARRY_REQUESTMARRY_PATH = "MU2Prefabs/NewUI/MarryRequestmarry/MarryRequestmarry";
    public const string UI_MARRY_YUANFEN_PATH = "MU2Prefabs/NewUI/MarryYuanfen/MarryYuanfen";
    public const string UI_MEILAN_PATH = "MU2Prefabs/NewUI/Meilan/Meilan";
    public const string UI_MINGXIANG_BAR_PATH = "MU2Prefabs/NewUI/MingxiangBar/MingxiangBar";
    public const string UI_MINGXIANG_LINGQU_PATH = "MU2Prefabs/NewUI/MingxiangLingqu/MingxiangLingqu";
    public const string UI_MingXingShenGongPath = "MU2Prefabs/NewUI/MingXingShenGong/MingXingShenGong";
    public const string UI_MOBAI_PATH = "MU2Prefabs/NewUI/Mobai/Mobai";
    public const string UI_MOBAING_PATH = "MU2Prefabs/NewUI/Mobaing/Mobaing";
    public const string UI_MONSTERFACE_PATH = "MU2Prefabs/NewUI/Monsterface/Monsterface";
    public const string UI_MSGBOX_PATH = "MU2Prefabs/NewUI/Msgbox/Msgbox";
    public const string UI_NEW_FUBEN_BASE_PATH = "MU2Prefabs/NewUI/NewFubenBase/NewFubenBase";
    public const string UI_NEW_RICHANG_FUBEN_PATH = "MU2Prefabs/NewUI/NewRichangFuben/NewRichangFuben";
    public const string UI_NEWBACKPACK_PATH = "MU2Prefabs/NewUI/Newbackpack/Newbackpack";
    public const string UI_NewChengJiuTip_Path = "MU2Prefabs/NewUI/NewChengJiuTip/NewChengJiuTip";
    public const string UI_NewMountAwaken_Path = "MU2Prefabs/NewUI/NewMountAwaken/NewMountAwaken";
    public const string UI_NewMountEquip_Path = "MU2Prefabs/NewUI/NewMountEquip/NewMountEquip";
    public const string UI_NewMountSkin_Path = "MU2Prefabs/NewUI/NewMountSkin/NewMountSkin";
    public const string UI_NewMountUI_Path = "MU2Prefabs/NewUI/NewMountUI/NewMountUI";
    public const string UI_NEWROLEUI_PATH = "MU2Prefabs/NewUI/Newroleui/Newroleui";
    public const string UI_NORMALMSGBOX_PATH = "MU2Prefabs/NewUI/Normalmsgbox/Normalmsgbox";
    public const string UI_NvShenCiFu_PATH = "MU2Prefabs/NewUI/NvShenCiFu/NvShenCiFu";
    public const string UI_OccupationChange_Path = "MU2Prefabs/NewUI/OccupationChange/OccupationChange";
    public const string UI_P2PTRADE_PATH = "MU2Prefabs/NewUI/P2ptrade/P2ptrade";
    public const string UI_PeiYuHuaHuiFuBen = "MU2Prefabs/NewUI/PeiYuHuaHuiFuBen/PeiYuHuaHuiFuBen";
    public const string UI_PeiYuHuaHuiPath = "MU2Prefabs/NewUI/PeiYuHuaHui/PeiYuHuaHui";
    public const string UI_PET_BUZHEN_PATH = "MU2Prefabs/NewUI/PetBuzhen/PetBuzhen";
    public const string UI_PETSKILL_PATH = "MU2Prefabs/NewUI/Petskill/Petskill";
    public const string UI_PLGONGGAO_PATH = "MU2Prefabs/NewUI/Plgonggao/Plgonggao";
    public const string UI_PLReturnGame = "MU2Prefabs/NewUI/PLReturnGame/PLReturnGame";
    public const string UI_PrivilegeMall_Path = "MU2Prefabs/NewUI/PrivilegeMall/PrivilegeMall";
    public const string UI_PROBABILITY_PATH = "MU2Prefabs/NewUI/Probability/Probability";
    public const string UI_PromotePath = "MU2Prefabs/NewUI/Promote/Promote";
    public const string UI_PUBLIC_NEW_PATH = "MU2Prefabs/NewUI/PublicNew/PublicNew";
    public const string UI_PUBLIC_PATH = "MU2Prefabs/NewUI/Public/Public";
    public const string UI_PUBLICLEFT_NEW_PATH = "MU2Prefabs/NewUI/PublicleftNew/PublicleftNew";
    public const string UI_PUBLICLEFT_PATH = "MU2Prefabs/NewUI/Publicleft/Publicleft";
    public const string UI_PushSetting_PATH = "MU2Prefabs/NewUI/PushSetting/PushSetting";
    public const string UI_QieCuo_PATH = "MU2Prefabs/NewUI/QieCuo/QieCuo";
    public const string UI_QINPENG_PATH = "MU2Prefabs/NewUI/Qinpeng/Qinpeng";
    public const string UI_QiYuFuBen_Path = "MU2Prefabs/NewUI/QiYuFuBen/QiYuFuBen";
    public const string UI_QiYuFUBENTask1UI_PATH = "MU2Prefabs/NewUI/QiYuFUBENTask1UI/QiYuFUBENTask1UI";
    public const string UI_RANK_OTHER_HOLY_SHIELD = "MU2Prefabs/NewUI/RankOtherHolyShield/RankOtherHolyShield";
    public const string UI_RANK_OTHER_MOUNT = "MU2Prefabs/NewUI/RankOtherMount/RankOtherMount";
    public const string UI_RANK_OTHER_PET = "MU2Prefabs/NewUI/RankOtherPet/RankOtherPet";
    public const string UI_RANK_PATH = "MU2Prefabs/NewUI/Rank/Rank";
    public const string UI_ReconnectionUIPath = "MU2Prefabs/NewUI/ReconnectionUI/ReconnectionUI";
    public const string UI_REDBAGITEM_PATH = "MU2Prefabs/NewUI/Redbagitem/Redbagitem";
    public const string UI_REDBAGLIST_PATH = "MU2Prefabs/NewUI/Redbaglist/Redbaglist";
    public const string UI_REDBAGRECORD_PATH = "MU2Prefabs/NewUI/Redbagrecord/Redbagrecord";
    public const string UI_REDBAGSEND_PATH = "MU2Prefabs/NewUI/Redbagsend/Redbagsend";
    public const string UI_RequestMarryList_Path = "MU2Prefabs/NewUI/RequestMarryList/RequestMarryList";
    public const string UI_RESULTUI_PATH = "MU2Prefabs/NewUI/Resultui/Resultui";
    public const string UI_RICHANGFUBENUI_PATH = "MU2Prefabs/NewUI/Richangfubenui/Richangfubenui";
    public const string UI_ROLEMANAGER_PATH = "MU2Prefabs/NewUI/Rolemanager/Rolemanager";
    public const string UI_RubiksCube_CastleWarEatUI_PATH = "MU2Prefabs/NewUI/RubiksCubeCastleWarEatUI/RubiksCubeCastleWarEatUI";
    public const string UI_RubiksCube_CastleWarMainUI_PATH = "MU2Prefabs/NewUI/RubiksCubeCastleWarMainUI/RubiksCubeCastleWarMainUI";
    public const string UI_RubiksCube_CommandSign_Path = "MU2Prefabs/NewUI/RubiksCubeCommandSign/RubiksCubeCommandSign";
    public const string UI_SECRETSTORE_PATH = "MU2Prefabs/NewUI/Secretstore/Secretstore";
    public const string UI_SELECTROLE_PATH = "MU2Prefabs/NewUI/Selectrole/Selectrole";
    public const string UI_SELECTSERVER_PATH = "MU2Prefabs/NewUI/Selectserver/Selectserver";
    public const string UI_SensitiveOperation_PATH = "MU2Prefabs/NewUI/SensitiveOperation/SensitiveOperation";
    public const string UI_SHAREBOX_PATH = "MU2Prefabs/NewUI/Sharebox/Sharebox";
    public const string UI_SHAREPANELUI_PATH = "MU2Prefabs/NewUI/Sharepanelui/Sharepanelui";
    public const string UI_SheJiaoTeQuan_PATH = "MU2Prefabs/NewUI/SheJiaoTeQuan/SheJiaoTeQuan";
    public const string UI_SHENDIAN_PATH = "MU2Prefabs/NewUI/Shendian/Shendian";
    public const string UI_ShengDaoZhiGuang_PATH = "MU2Prefabs/NewUI/ShengDaoZhiGuang/ShengDaoZhiGuang";
    public const string UI_ShenGeJueXing_PATH = "MU2Prefabs/NewUI/ShenGeJueXing/ShenGeJueXing";
    public const string UI_ShenGeJueXingHelpUI_PATH = "MU2Prefabs/NewUI/ShenGeJueXingHelpUI/ShenGeJueXingHelpUI";
    public const string UI_ShenGeJueXingSkillTipUI_PATH = "MU2Prefabs/NewUI/ShenGeJueXingSkillTipUI/ShenGeJueXingSkillTipUI";
    public const string UI_ShenGeJueXingTuPoSuccess_PATH = "MU2Prefabs/NewUI/ShenGeJueXingTuPoSuccess/ShenGeJueXingTuPoSuccess";
    public const string UI_ShengTianTA_INFO_PATH = "MU2Prefabs/NewUI/ShengTianTAInfo/ShengTianTAInfo";
    public const string UI_ShengTianTa_PATH = "MU2Prefabs/NewUI/ShengTianTa/ShengTianTa";
    public const string UI_SHENGWANG_PATH = "MU2Prefabs/NewUI/Shengwang/Shengwang";
    public const string UI_SHENQI_PATH = "MU2Prefabs/NewUI/Shenqi/Shenqi";
    public const string UI_ShenShengMoHe = "MU2Prefabs/NewUI/ShenShengMoHe/ShenShengMoHe";
    public const string UI_ShenYuanZhengBaAward_PATH = "MU2Prefabs/NewUI/ShenYuanZhengBaAward/ShenYuanZhengBaAward";
    public const string UI_ShenYuanZhengBaInfoUI_PATH = "MU2Prefabs/NewUI/ShenYuanZhengBaInfoUI/ShenYuanZhengBaInfoUI";
    public const string UI_ShenYuanZhengBaMain_PATH = "MU2Prefabs/NewUI/ShenYuanZhengBaMain/ShenYuanZhengBaMain";
    public const string UI_ShenYuanZhengBaRequestFight_PATH = "MU2Prefabs/NewUI/ShenYuanZhengBaRequestFight/ShenYuanZhengBaRequestFight";
    public const string UI_ShenYuanZhengBaResultUI_PATH = "MU2Prefabs/NewUI/ShenYuanZhengBaResultUI/ShenYuanZhengBaResultUI";
    public const string UI_SHIPIN_HUISHOU_PATH = "MU2Prefabs/NewUI/ShipinHuishou/ShipinHuishou";
    public const string UI_SHIPIN_TUJIAN_PATH = "MU2Prefabs/NewUI/ShipinTujian/ShipinTujian";
    public const string UI_SHIPIN_ZHUANGPEI_PATH = "MU2Prefabs/NewUI/ShipinZhuangpei/ShipinZhuangpei";
    public const string UI_SHIPIN_ZUHE_PATH = "MU2Prefabs/NewUI/ShipinZuhe/ShipinZuhe";
    public const string UI_SKILL_PATH = "MU2Prefabs/NewUI/Skill/Skill";
    public const string UI_SkillTips_Path = "MU2Prefabs/NewUI/SkillTips/SkillTips";
    public const string UI_SpendTipsUI_PATH = "MU2Prefabs/NewUI/SpendTipsUI/SpendTipsUI";
    public const string UI_SWEEPRESULT_PATH = "MU2Prefabs/NewUI/Sweepresult/Sweepresult";
    public const string UI_SwitchSkill_Path = "MU2Prefabs/NewUI/SwitchSkill/SwitchSkill";
    public const string UI_SYSTEGUAJI_PATH = "MU2Prefabs/NewUI/Systeguaji/Systeguaji";
    public const string UI_SYSTEMSETTING_PATH = "MU2Prefabs/NewUI/Systemsetting/Systemsetting";
    public const string UI_TAKEPHOTO_PATH = "MU2Prefabs/NewUI/Takephoto/Takephoto";
    public const string UI_TASK_PATH = "MU2Prefabs/NewUI/Task/Task";
    public const string UI_TEAM_APPLYLIST_PATH = "MU2Prefabs/NewUI/TeamApplylist/TeamApplylist";
    public const string UI_TEAM_ASK_PATH = "MU2Prefabs/NewUI/TeamAsk/TeamAsk";
    public const string UI_TEAM_CREATE_PATH = "MU2Prefabs/NewUI/TeamCreate/TeamCreate";
    public const string UI_TEAM_INVITE_PATH = "MU2Prefabs/NewUI/TeamInvite/TeamInvite";
    public const string UI_TEAM_MODIFY_PATH = "MU2Prefabs/NewUI/TeamModify/TeamModify";
    public const string UI_TEAM_READY_PATH = "MU2Prefabs/NewUI/TeamReady/TeamReady";
    public const string UI_TEAM_SHOW_PATH = "MU2Prefabs/NewUI/TeamShow/TeamShow";
    public const string UI_THEARCHY_PATH = "MU2Prefabs/NewUI/Thearchy/Thearchy";
    public const string UI_TIANTIMAIN_PATH = "MU2Prefabs/NewUI/Tiantimain/Tiantimain";
    public const string UI_TieXueJieSuanUI_PATH = "MU2Prefabs/NewUI/TieXueJieSuanUI/TieXueJieSuanUI";
    public const string UI_TITLE_PATH = "MU2Images/Title/";
    public const string UI_TONGYONGSTATE_PATH = "MU2Prefabs/NewUI/Tongyongstate/Tongyongstate";
    public const string UI_TOUXIAN_PATH = "MU2Prefabs/NewUI/Touxian/Touxian";
    public const string UI_TOUXIANPREVIEW_PATH = "MU2Prefabs/NewUI/Touxianpreview/Touxianpreview";
    public const string UI_TRADE_ASKTOBUY_PATH = "MU2Prefabs/NewUI/TradeAsktobuy/TradeAsktobuy";
    public const string UI_TRADE_ASKTOBUY_PATHNew = "MU2Prefabs/NewUI/TradeAsktobuyNew/TradeAsktobuyNew";
    public const string UI_TRADE_ASKTOBUY_SellTips_PATH = "MU2Prefabs/NewUI/TradeAsktobuySellTips/TradeAsktobuySellTips";
    public const string UI_TRADE_BUYUI_PATH = "MU2Prefabs/NewUI/TradeBuyui/TradeBuyui";
    public const string UI_TRADE_BUYUI_PATHNew = "MU2Prefabs/NewUI/TradeBuyuiNew/TradeBuyuiNew";
    public const string UI_TRADE_MYASKTOBUY_PATH = "MU2Prefabs/NewUI/TradeMyasktobuy/TradeMyasktobuy";
    public const string UI_TRADE_MYASKTOBUY_PATHNew = "MU2Prefabs/NewUI/TradeMyasktobuyNew/TradeMyasktobuyNew";
    public const string UI_TRADE_PUTONSALE_PATH = "MU2Prefabs/NewUI/TradePutonsale/TradePutonsale";
    public const string UI_TRADE_RECORD_PATH = "MU2Prefabs/NewUI/TradeRecord/TradeRecord";
    public const string UI_TRADE_RECORD_PATHNew = "MU2Prefabs/NewUI/TradeRecordNew/TradeRecordNew";
    public const string UI_TRADE_SELL_PATH = "MU2Prefabs/NewUI/TradeSell/TradeSell";
    public const string UI_TRADE_SELL_PATHNNEW = "MU2Prefabs/NewUI/TradeSellNew/TradeSellNew";
    public const string UI_TUJIAN_PATH = "MU2Prefabs/NewUI/Tujian/Tujian";
    public const string UI_TW_GongGaoUI_PATH = "MU2Prefabs/NewUI/TwGongGaoUI/TwGongGaoUI";
    public const string UI_UIENTRANCENEW_PATH = "MU2Prefabs/NewUI/Uientrancenew/Uientrancenew";
    public const string UI_UPDATE_PATH = "MU2Prefabs/NewUI/Update/Update";
    public const string UI_VIPFUBENTaskUI_PATH = "MU2Prefabs/NewUI/VIPFUBENTaskUI/VIPFUBENTaskUI";
    public const string UI_VIPFUBENUI_PATH = "MU2Prefabs/NewUI/Vipfubenui/Vipfubenui";
    public const string UI_VIPTRYGET_PATH = "MU2Prefabs/NewUI/Viptryget/Viptryget";
    public const string UI_WAITINGQUEUE_PATH = "MU2Prefabs/NewUI/Waitingqueue/Waitingqueue";
    public const string UI_WANGZHEXIAGU_PATH = "MU2Prefabs/NewUI/Wangzhexiagu/Wangzhexiagu";
    public const string UI_WANGZHEXIAGUINFO_PATH = "MU2Prefabs/NewUI/Wangzhexiaguinfo/Wangzhexiaguinfo";
    public const string UI_WANMOTA_PATH = "MU2Prefabs/NewUI/Wanmota/Wanmota";
    public const string UI_WeddingParty_Path = "MU2Prefabs/NewUI/WeddingParty/WeddingParty";
    public const string UI_WeddingPartyList_Path = "MU2Prefabs/NewUI/WeddingPartyList/WeddingPartyList";
    public const string UI_WORLDBOSS_PATH = "MU2Prefabs/NewUI/Worldboss/Worldboss";
    public const string UI_WORLDNAVIGATION_PATH = "MU2Prefabs/NewUI/Worldnavigation/Worldnavigation";
    public const string UI_WuZiCaiJi_Path = "MU2Prefabs/NewUI/WuZiCaiJi/WuZiCaiJi";
    public const string UI_XinChunChongZhiWang = "MU2Prefabs/NewUI/XinChunChongZhiWang/XinChunChongZhiWang";
    public const string UI_XinChunLianXiu = "MU2Prefabs/NewUI/XinChunLianXiu/XinChunLianXiu";
    public const string UI_XinChunMainUI = "MU2Prefabs/NewUI/XinChunMainUI/XinChunMainUI";
    public const string UI_XinChunMeiRi = "MU2Prefabs/NewUI/XinChunMeiRi/XinChunMeiRi";
    public const string UI_XinChunXiaoFei = "MU2Prefabs/NewUI/XinChunXiaoFei/XinChunXiaoFei";
    public const string UI_XINFUKUANGHUAN_PATH = "MU2Prefabs/NewUI/Xinfukuanghuan/Xinfukuanghuan";
    public const string UI_XingHenFenJiePath = "MU2Prefabs/NewUI/XingHenFenJie/XingHenFenJie";
    public const string UI_XingHenUPLevelPath = "MU2Prefabs/NewUI/XingHenUPLevel/XingHenUPLevel";
    public const string UI_XingHenXiLianPath = "MU2Prefabs/NewUI/XingHenXiLian/XingHenXiLian";
    public const string UI_XingHenYunShiPath = "MU2Prefabs/NewUI/XingHenYunShi/XingHenYunShi";
    public const string UI_XingHenZhaoHuanPath = "MU2Prefabs/NewUI/XingHenZhaoHuan/XingHenZhaoHuan";
    public const string UI_XingYuanTa_UI_PATH = "MU2Prefabs/NewUI/XingYuanTaUi/XingYuanTaUi";
    public const string UI_XingYuanTa_UIInfo_PATH = "MU2Prefabs/NewUI/XingYuanTaUIInfo/XingYuanTaUIInfo";
    public const string UI_XuanShangTask_Path = "MU2Prefabs/NewUI/XuanShangTask/XuanShangTask";
    public const string UI_YONGZHESHILIANUI_PATH = "MU2Prefabs/NewUI/Yongzheshilianui/Yongzheshilianui";
    public const string UI_YSCOMBINE_PATH = "MU2Prefabs/NewUI/Yscombine/Yscombine";
    public const string UI_YSDIVINATIONBOX_PATH = "MU2Prefabs/NewUI/Ysdivinationbox/Ysdivinationbox";
    public const string UI_YSGUARD_PATH = "MU2Prefabs/NewUI/Ysguard/Ysguard";
    public const string UI_YSGUARDBOX_PATH = "MU2Prefabs/NewUI/Ysguardbox/Ysguardbox";
    public const string UI_YSGUARDLVUP_PATH = "MU2Prefabs/NewUI/Ysguardlvup/Ysguardlvup";
    public const string UI_YSRECOVERY_PATH = "MU2Prefabs/NewUI/Ysrecovery/Ysrecovery";
    public const string UI_YSSPIRIT_PATH = "MU2Prefabs/NewUI/Ysspirit/Ysspirit";
    public const string UI_YSSPIRIT_UPGRADE_PATH = "MU2Prefabs/NewUI/YsspiritUpgrade/YsspiritUpgrade";
    public const string UI_ZhanHunBook_Path = "MU2Prefabs/NewUI/ZhanHunBook/ZhanHunBook";
    public const string UI_ZhanHunMap_Path = "MU2Prefabs/NewUI/ZhanHunMap/ZhanHunMap";
    public const string UI_ZhanHunSkill_Path = "MU2Prefabs/NewUI/ZhanHunSkill/ZhanHunSkill";
    public const string UI_ZhanHunTips_Path = "MU2Prefabs/NewUI/ZhanHunTips/ZhanHunTips";
    public const string UI_ZHANLIGUWU_PATH = "MU2Prefabs/NewUI/Zhanliguwu/Zhanliguwu";
    public const string UI_ZHANLIUP_PATH = "MU2Prefabs/NewUI/Zhanliup/Zhanliup";
    public const string UI_ZhanMengRiChangTaskFenXiang_Path = "MU2Prefabs/NewUI/ZhanMengRiChangTaskFenXiang/ZhanMengRiChangTaskFenXiang";
    public const string UI_ZhiGouBOXAWARDUI_PATH = "MU2Prefabs/NewUI/ZhiGouBOXAWARDUI/ZhiGouBOXAWARDUI";
    public const string UI_ZhiXianTask_Path = "MU2Prefabs/NewUI/ZhiXianTask/ZhiXianTask";
    public const string UI_ZhuanZhi_PATH = "MU2Prefabs/NewUI/ZhuanZhi/ZhuanZhi";
    public const string UI_ZhuanZhiFuWen_PATH = "MU2Prefabs/NewUI/ZhuanZhiFuWen/ZhuanZhiFuWen";
    public const string UI_ZHULINGUI_PATH = "MU2Prefabs/NewUI/Zhulingui/Zhulingui";
    public const string UI_ZhuShenShengLian_Path = "MU2Prefabs/NewUI/ZhuShenShengLian/ZhuShenShengLian";
    public const string UI_ZhuShenShengLianInfo_Path = "MU2Prefabs/NewUI/ZhuShenShengLianInfo/ZhuShenShengLianInfo";
    public const string ZhiGouStore_PATH = "MU2Prefabs/NewUI/ZhiGouStore/ZhiGouStore";
    public const string ZUDUIBOSS_INFO_PATH = "MU2Prefabs/NewUI/ZuduibossInfo/ZuduibossInfo";
    public const string UI_MAINUI_PATH = "MU2Prefabs/NewUI/MainUI/MainUI";
    public const string UI_PLAYGAMEGUIDE_PATH = "MU2Prefabs/NewUI/PlayGameGuide/PlayGameGuide";
    public const string UI_SYSTEMERRORTEXT_PATH = "MU2Prefabs/NewUI/SystemErrorText/SystemErrorText";
    public const string UI_DELETEROLE_PATH = "MU2Prefabs/NewUI/DeleteRole/DeleteRole";
    public const string UI_SHIPIN_LIST_PATH = "MU2Prefabs/NewUI/ShipinList/ShipinList";
    public const int MaxSuitID = 10;

    public static readonly Dictionary<string, string> ATTRDICT = new Dictionary<string, string>
    {
        { "Attack", "攻击" },
        { "MAttack", "魔法攻击" },
        { "Defense", "物理防御" },
        { "MDefense", "魔法防御" },
        { "ElementAttack", "元素攻击" },
        { "EarthDefense", "土系抗性" },
        { "IceDefense", "冰系抗性" },
        { "FireDefense", "火系抗性" },
        { "Mattack", "魔法攻击" },
        { "PhDefense", "物理防御" },
        { "MaDefense", "魔法防御" },
        { "MP", "魔法值" },
        { "IncreasePhyAttack", "物理攻击加成" },
        { "IncreaseMagAttack", "魔法攻击加成" },
        { "MaxLifeV", "生命上限" },
        { "MaxLifePercent", "生命上限加成" },
        { "Lucky", "幸运一击" },
        { "HitV", "命中" },
        { "Dodge", "闪避" },
        { "AddAttackInjurePercent", "伤害加成" },
        { "AddAttackInjure", "伤害加深" },
        { "IgnoreDefensePercent", "无视防御" },
        { "DamageThornPercent", "伤害反射比例" },
        { "DamageThorn", "伤害反射" },
        { "FatalAttack", "卓越一击" },
        { "DoubleAttack", "双倍一击" },
        { "DecreaseInjurePercent", "伤害减免" },
        { "DecreaseInjureValue", "伤害吸收" },
        { "IgnoreDefenseRate", "无视防御概率" },
        { "IncreasePhyDefense", "物理防御加成" },
        { "IncreaseMagDefense", "魔法防御加成" },
        { "LifeSteal", "生命吸取" },
        { "AddAttack", "攻击力" },
        { "AddDefense", "防御力" },
        { "GenieAttack", "精灵攻击" },
        { "DeLucky", "抵抗幸运一击" },
        { "DeFatalAttack", "抵抗卓越一击" },
        { "DeDoubleAttack", "抵抗双倍一击" },
        { "SD", "护盾" },
        { "MaxSDV", "护盾上限" },
        { "SDabsorb", "护盾吸收" },
        { "IgnoreSD", "无视护盾" },
        { "SDAttack", "护盾伤害" },
        { "SDSteal", "护盾吸取" },
        { "EarthAddition", "土系加成" },
        { "IceAddition", "冰系加成" },
        { "FireAddition", "火系加成" },
    };

    public static string GetZhuanShengXmlFilePath(int occupation)
    {
        return string.Format("Config/ChangeLife/{0}.Xml", occupation);
    }
}
