/*
 * Declares one flat class of public const string fields and nothing else: there are no methods, no
 * instance state and no order of calls to respect. In most fields the value spells the field's own
 * name, so code that writes TMStrConfig.STR_Common_OK gets the text "STR_Common_OK" while the
 * compiler checks the identifier, which a bare literal never gets. Because the fields are const
 * they are implicitly static compile-time constants, so they can serve as switch case labels,
 * attribute arguments and optional-parameter defaults. The banner comments only group fields for
 * reading and change no name, value or access.
 */
using UnityEngine;


/// <summary>
/// The class is neither static nor sealed, so it can be instantiated or derived from, but an
/// instance carries nothing: every member is a const reached through the type name. Removing or
/// renaming a field breaks each compiled reference to it, which shows up as a build error rather
/// than as a silent mismatch at run time.
/// </summary>
public class TMStrConfig
{
    //==============================Config============================

    public const string Language = "Language";
    /// <summary>
    /// These four keys have no area segment after STR_. Their casing differs (STR_NOTICE is upper
    /// case), and since == and string.Equals compare ordinally and case-sensitively, the exact
    /// casing of each value is part of the key.
    /// </summary>
    public const string STR_Life = "STR_Life";
    public const string STR_HolyAttribute = "STR_HolyAttribute";
    public const string STR_Change = "STR_Change";
    public const string STR_NOTICE = "STR_NOTICE";

    /// <summary>
    /// The STR_Common_ keys are grouped by prefix, not by position: besides this block and the
    /// next, STR_Common_StartGame sits under the UILogin heading and STR_Common_Save sits in the
    /// middle of the UIQiangHuaLianLu block, so a search on the prefix finds more than these lines.
    /// </summary>
    public const string STR_Common_All = "STR_Common_All";
    public const string STR_Common_Equip = "STR_Common_Equip";
    public const string STR_Common_Cost = "STR_Common_Cost";
    public const string STR_Common_Material = "STR_Common_Material";

    /// <summary>
    /// The value of each field is its own literal, not derived from the field name, so renaming a
    /// field leaves its value unchanged; editing one without the other makes name and key drift
    /// apart.
    /// </summary>
    public const string STR_Common_Cancel = "STR_Common_Cancel";
    public const string STR_Common_Max = "STR_Common_Max";
    public const string STR_Common_OK = "STR_Common_OK";
    public const string STR_Common_Sure = "STR_Common_Sure";
    /// <summary>
    /// Gold and BindingGold are separate keys; BindingGold is not built from Gold, and
    /// STR_Tips_ByBindGold further down uses yet another spelling with no shared value.
    /// </summary>
    public const string STR_Common_Gold = "STR_Common_Gold";
    public const string STR_Common_BindingGold = "STR_Common_BindingGold";
    /// <summary>
    /// Four color keys share the STR_Common_Color prefix. Keys elsewhere that use the same English
    /// words, such as STR_GUAJI_White or STR_XINGCHEN_GREEN, hold different strings and share no
    /// value with these.
    /// </summary>
    public const string STR_Common_ColorWhite = "STR_Common_ColorWhite";
    public const string STR_Common_ColorGreen = "STR_Common_ColorGreen";
    public const string STR_Common_ColorBlue = "STR_Common_ColorBlue";
    public const string STR_Common_ColorPurple = "STR_Common_ColorPurple";
    /// <summary>
    /// NotConnected and DisConnect differ in casing style, with a capital C inside DisConnect; the
    /// value keeps that capital, so a lookup with any other casing yields a different string.
    /// </summary>
    public const string STR_Common_NotConnected = "STR_Common_NotConnected";
    public const string STR_Common_DisConnect = "STR_Common_DisConnect";
    public const string STR_Common_None = "STR_Common_None";
    /// <summary>
    /// FightValue closes the run of common keys; the key after it begins a pinyin-named field,
    /// whose value keeps the same spelling and casing.
    /// </summary>
    public const string STR_Common_FightValue = "STR_Common_FightValue";

    public const string STR_Common_GongGao = "STR_Common_GongGao";
	/// <summary>
	/// The STR_Backpack_ keys are split by blank lines into sub-blocks by their second segment:
	/// Btn, Opening, House, HouseSaveFailed, Recycle and AddBuff. The blank lines mean nothing to
	/// the compiler.
	/// </summary>
	public const string STR_Backpack_BtnShop = "STR_Backpack_BtnShop";
	public const string STR_Backpack_BtnRecycle = "STR_Backpack_BtnRecycle";
	public const string STR_Backpack_BtnClearUp = "STR_Backpack_BtnClearUp";
	public const string STR_Backpack_BtnHouse = "STR_Backpack_BtnHouse";
	public const string STR_Backpack_BtnPay = "STR_Backpack_BtnPay";

	/// <summary>
	/// Five Opening keys follow; Count, Time, Cost, Description and Title are all full literals, so
	/// none is formed by joining the prefix with a suffix at run time here.
	/// </summary>
	public const string STR_Backpack_OpeningCount = "STR_Backpack_OpeningCount";
	public const string STR_Backpack_OpeningTime = "STR_Backpack_OpeningTime";
	public const string STR_Backpack_OpeningCost = "STR_Backpack_OpeningCost";
	public const string STR_Backpack_OpeningDescription = "STR_Backpack_OpeningDescription";
	public const string STR_Backpack_OpeningTitle = "STR_Backpack_OpeningTitle";

	/// <summary>
	/// Six keys share the STR_Backpack_House prefix. HouseSave is a prefix of HouseSaveGold and
	/// HouseSaveCount, so matching by StartsWith on HouseSave would catch those as well, while an
	/// exact match does not.
	/// </summary>
	public const string STR_Backpack_HouseSaveGold = "STR_Backpack_HouseSaveGold";
	public const string STR_Backpack_HouseBathDeal = "STR_Backpack_HouseBathDeal";
	public const string STR_Backpack_HouseTrimHouse = "STR_Backpack_HouseTrimHouse";
	public const string STR_Backpack_HouseSave = "STR_Backpack_HouseSave";
	public const string STR_Backpack_HouseTakeOut = "STR_Backpack_HouseTakeOut";
	public const string STR_Backpack_HouseSaveCount = "STR_Backpack_HouseSaveCount";

	/// <summary>
	/// HouseSaveFailed is a leading part of HouseSaveFailedInfo. The two are separate keys, and a
	/// prefix test for the first would also match the second.
	/// </summary>
	public const string STR_Backpack_HouseSaveFailed = "STR_Backpack_HouseSaveFailed";
	public const string STR_Backpack_HouseSaveFailedInfo = "STR_Backpack_HouseSaveFailedInfo";

	/// <summary>
	/// Three Recycle keys, each an independent literal; RecycleImme, RecycleMojing and RecycleHint
	/// share only the prefix.
	/// </summary>
	public const string STR_Backpack_RecycleImme = "STR_Backpack_RecycleImme";
	public const string STR_Backpack_RecycleMojing = "STR_Backpack_RecycleMojing";
	public const string STR_Backpack_RecycleHint = "STR_Backpack_RecycleHint";

	/// <summary>
	/// Three AddBuff keys; the last ends in the upper-case VIP, so its value differs from a
	/// mixed-case spelling.
	/// </summary>
	public const string STR_Backpack_AddBuffQianghua = "STR_Backpack_AddBuffQianghua";
	public const string STR_Backpack_AddBuffZhuoyue = "STR_Backpack_AddBuffZhuoyue";
	public const string STR_Backpack_AddBuffVIP = "STR_Backpack_AddBuffVIP";



	/// <summary>
	/// STR_MAP_DESC (declared after this run) is itself the leading part of STR_MAP_DESC_SAFE,
	/// _NORMAL, _FIGHT and _PK. Appending "_SAFE" to its value gives exactly the first key here,
	/// but an exact lookup treats all five as unrelated.
	/// </summary>
	public const string STR_MAP_DESC_SAFE = "STR_MAP_DESC_SAFE";
	public const string STR_MAP_DESC_NORMAL = "STR_MAP_DESC_NORMAL";
	public const string STR_MAP_DESC_FIGHT = "STR_MAP_DESC_FIGHT";
	public const string STR_MAP_DESC_PK = "STR_MAP_DESC_PK";
	public const string STR_MAP_DESC = "STR_MAP_DESC";
	public const string STR_MAP_AWARD_DESC = "STR_MAP_AWARD_DESC";

	/// <summary>
	/// WORLDMAP and REGIONMAP differ only in their middle word and share the _TXT ending.
	/// </summary>
	public const string STR_MAP_WORLDMAP_TXT = "STR_MAP_WORLDMAP_TXT";
	public const string STR_MAP_REGIONMAP_TXT = "STR_MAP_REGIONMAP_TXT";

    //==============================UILogin============================
    public const string STR_Common_StartGame = "STR_Common_StartGame";
    /// <summary>
    /// The UILogin heading starts with a key under the STR_Common_ prefix; placement under a
    /// heading does not limit where a public const can be used.
    /// </summary>
    public const string STR_Login_ServerName = "STR_Login_ServerName";
    public const string STR_Login_WeiHu = "STR_Login_WeiHu";
    public const string STR_Login_ChangTong = "STR_Login_ChangTong";
	public const string STR_Login_YongJi = "STR_Login_YongJi";
    public const string STR_Login_FanMang = "STR_Login_FanMang";
    public const string STR_Login_ZoneNum = "STR_Login_ZoneNum";
	/// <summary>
	/// Four STR_Login_ keys end in Error and differ only in their middle segment (User, Version,
	/// SendUserInfo, Connect); each is a complete literal.
	/// </summary>
	public const string STR_Login_UserError = "STR_Login_UserError";
	public const string STR_Login_VersionError = "STR_Login_VersionError";
	public const string STR_Login_SendUserInfoError = "STR_Login_SendUserInfoError";
	public const string STR_Login_ConnectError = "STR_Login_ConnectError";
    /// <summary>
    /// ChangeUserId, GameHint and Connecting close the login group; STR_Login_ZoneNum above and
    /// STR_SelectServer_ZoneNum below end the same way but hold different values.
    /// </summary>
    public const string STR_Login_ChangeUserId = "STR_Login_ChangeUserId";
    public const string STR_Login_GameHint = "STR_Login_GameHint";
    public const string STR_Login_Connecting = "STR_Login_Connecting";

    //==============================UIMasterButton=====================
    public const string STR_WeiHu_StartTime = "STR_WeiHu_StartTime";
    public const string STR_WeiHu_EndTime = "STR_WeiHu_EndTime";
    public const string STR_Click_ChangeServer = "STR_Click_ChangeServer";
    /// <summary>
    /// STR_Attribute, STR_Wings, STR_Mount and STR_StarSoul carry no area segment, so a search by
    /// panel prefix does not find them.
    /// </summary>
    public const string STR_Attribute = "STR_Attribute";
	public const string STR_Wings = "STR_Wings";
	public const string STR_Mount = "STR_Mount";
	public const string STR_StarSoul = "STR_StarSoul";
	

    //==============================UISelectServer====================
    public const string STR_SelectServer_LastLogin = "STR_SelectServer_LastLogin";
    public const string STR_SelectServer_ServerList = "STR_SelectServer_ServerList";
    public const string STR_SelectServer_RecomondServer = "STR_SelectServer_RecomondServer";
    public const string STR_SelectServer_ZoneNum = "STR_SelectServer_ZoneNum";
    public const string STR_SelectServer_InputHint = "STR_SelectServer_InputHint";
    public const string STR_SelectServer_InputDemo = "STR_SelectServer_InputDemo";
    /// <summary>
    /// STR_EnterGame has no area segment despite its place in this block; it is a different string
    /// from STR_RoleManager_EnterGaming.
    /// </summary>
    public const string STR_EnterGame = "STR_EnterGame";
    /// <summary>
    /// InputServerNum and InputServerErrorNum differ only by the word Error in the middle, so
    /// neither is a prefix of the other.
    /// </summary>
    public const string STR_SelectServer_InputServerNum = "STR_SelectServer_InputServerNum";
    public const string STR_SelectServer_InputServerErrorNum = "STR_SelectServer_InputServerErrorNum";
    public const string STR_SelectServer_WeiHuHint = "STR_SelectServer_WeiHuHint";

    //==============================UIRoleManager======================
    public const string STR_RoleManager_WaiteToServer1 = "STR_RoleManager_WaiteToServer1";
    public const string STR_RoleManager_WaiteToServer2 = "STR_RoleManager_WaiteToServer2";
    public const string STR_RoleManager_NoCreateRole = "STR_RoleManager_NoCreateRole";
    public const string STR_RoleManager_DeleteRoleTime = "STR_RoleManager_DeleteRoleTime";
    public const string STR_RoleManager_InputYanZhengMa = "STR_RoleManager_InputYanZhengMa";
    /// <summary>
    /// The DeleteRoleBtnNo and DeleteRoleBtnYes pair shares everything up to the final word.
    /// </summary>
    public const string STR_RoleManager_DeleteRoleBtnNo = "STR_RoleManager_DeleteRoleBtnNo";
    public const string STR_RoleManager_DeleteRoleBtnYes = "STR_RoleManager_DeleteRoleBtnYes";
    public const string STR_RoleManager_DeleteRole = "STR_RoleManager_DeleteRole";
    /// <summary>
    /// DeleteRoleHint1 and DeleteRoleHint2 are numbered siblings of STR_RoleManager_DeleteRole,
    /// which is a prefix of both and of DeleteRoleTime, DeleteRoleBtnNo, DeleteRoleBtnYes and
    /// DeleteRoleLiHun.
    /// </summary>
    public const string STR_RoleManager_DeleteRoleHint1 = "STR_RoleManager_DeleteRoleHint1";
    public const string STR_RoleManager_DeleteRoleHint2 = "STR_RoleManager_DeleteRoleHint2";
    public const string STR_RoleManager_RoleLv = "STR_RoleManager_RoleLv";
    public const string STR_RoleManager_GetRoleData = "STR_RoleManager_GetRoleData";
    public const string STR_RoleManager_TimeStr = "STR_RoleManager_TimeStr";
    public const string STR_RoleManager_CreateRoleMax = "STR_RoleManager_CreateRoleMax";
    public const string STR_RoleManager_EnterGaming = "STR_RoleManager_EnterGaming";
    public const string STR_RoleManager_ErJiMiMa = "STR_RoleManager_ErJiMiMa";
    public const string STR_RoleManager_DeleteRoleLiHun = "STR_RoleManager_DeleteRoleLiHun";
    public const string STR_RoleManager_LoadRole = "STR_RoleManager_LoadRole";
    public const string STR_RoleManager_RoleName = "STR_RoleManager_RoleName";
    /// <summary>
    /// Four role-name keys are each matched by a key with Des appended. The later
    /// STR_RoleManager_RoleMoJianShi and RoleMoJianShiDes follow the same pattern under another
    /// heading, and the STR_OCCUPATION_CHANGE_*_DESC keys reuse the five stems in upper case as
    /// separate values.
    /// </summary>
    public const string STR_RoleManager_RoleJianShi = "STR_RoleManager_RoleJianShi";
    public const string STR_RoleManager_RoleMoFaShi = "STR_RoleManager_RoleMoFaShi";
    public const string STR_RoleManager_RoleGongJianShou = "STR_RoleManager_RoleGongJianShou";
    public const string STR_RoleManager_RoleShengDaoShi = "STR_RoleManager_RoleShengDaoShi";
    public const string STR_RoleManager_RoleJianShiDes = "STR_RoleManager_RoleJianShiDes";
    public const string STR_RoleManager_RoleMoFaShiDes = "STR_RoleManager_RoleMoFaShiDes";
    public const string STR_RoleManager_RoleGongJianShouDes = "STR_RoleManager_RoleGongJianShouDes";
    public const string STR_RoleManager_RoleShengDaoShiDes = "STR_RoleManager_RoleShengDaoShiDes";
    /// <summary>
    /// RolePhoto through LinShiRoleName fill out the create-role keys; STR_RoleManager_RoleName
    /// above is a prefix of the four RoleNameError keys below.
    /// </summary>
    public const string STR_RoleManager_RolePhoto = "STR_RoleManager_RolePhoto";
    public const string STR_RoleManager_RoleChangeSex = "STR_RoleManager_RoleChangeSex";
    public const string STR_RoleManager_RoleInvalidNameChar = "STR_RoleManager_RoleInvalidNameChar";
    public const string STR_RoleManager_InputRoleName = "STR_RoleManager_InputRoleName";
    public const string STR_RoleManager_LinShiRoleName = "STR_RoleManager_LinShiRoleName";

    /// <summary>
    /// RoleNameError1 to RoleNameError4 are four keys numbered in the literal itself.
    /// </summary>
    public const string STR_RoleManager_RoleNameError1 = "STR_RoleManager_RoleNameError1";
    public const string STR_RoleManager_RoleNameError2 = "STR_RoleManager_RoleNameError2";
    public const string STR_RoleManager_RoleNameError3 = "STR_RoleManager_RoleNameError3";
    public const string STR_RoleManager_RoleNameError4 = "STR_RoleManager_RoleNameError4";

    //==============================UITips=============================
    public const string STR_Tips_ChaiFen = "STR_Tips_ChaiFen";
    public const string STR_Tips_ChuShou = "STR_Tips_ChuShou";
    public const string STR_Tips_ShiYong = "STR_Tips_ShiYong";
    public const string STR_Tips_Buy = "STR_Tips_Buy";
    public const string STR_Tips_FangRu = "STR_Tips_FangRu";
    public const string STR_Tips_QuHui = "STR_Tips_QuHui";
    public const string STR_Tips_CuiHui = "STR_Tips_CuiHui";
    public const string STR_Tips_ShangJia = "STR_Tips_ShangJia";
    public const string STR_Tips_DuanZao = "STR_Tips_DuanZao";
    public const string STR_Tips_ZongJia = "STR_Tips_ZongJia";
    /// <summary>
    /// BuyCount, ByGold and ByBindGold differ by one or two words; note ByGold and STR_Common_Gold
    /// hold distinct values.
    /// </summary>
    public const string STR_Tips_BuyCount = "STR_Tips_BuyCount";
    public const string STR_Tips_ByGold = "STR_Tips_ByGold";
    public const string STR_Tips_ByBindGold = "STR_Tips_ByBindGold";
    public const string STR_Tips_TouBao = "STR_Tips_TouBao";
    public const string STR_Tips_ChaKan = "STR_Tips_ChaKan";
    public const string STR_Tips_RuKu = "STR_Tips_RuKu";
    public const string STR_Tips_PeiDai = "STR_Tips_PeiDai";
    public const string STR_Tips_XieXia = "STR_Tips_XieXia";
    /// <summary>
    /// Eight keys share the STR_Tips_Attribute prefix, from JiChu through TaoZhuang, each a
    /// separate literal.
    /// </summary>
    public const string STR_Tips_AttributeJiChu = "STR_Tips_AttributeJiChu";
    public const string STR_Tips_AttributeZhuiJia = "STR_Tips_AttributeZhuiJia";
    public const string STR_Tips_AttributeZhuanSheng = "STR_Tips_AttributeZhuanSheng";
    public const string STR_Tips_AttributeJingZhu = "STR_Tips_AttributeJingZhu";
    public const string STR_Tips_AttributeZhuoYue = "STR_Tips_AttributeZhuoYue";
    public const string STR_Tips_AttributeXingYun = "STR_Tips_AttributeXingYun";
    public const string STR_Tips_AttributeBaoShi = "STR_Tips_AttributeBaoShi";
    public const string STR_Tips_AttributeTaoZhuang = "STR_Tips_AttributeTaoZhuang";
    /// <summary>
    /// PiLiangShiYong extends STR_Tips_ShiYong with a leading word, so neither is a prefix of the
    /// other.
    /// </summary>
    public const string STR_Tips_PiLiangShiYong = "STR_Tips_PiLiangShiYong";

    //==============================UILoading================================
    public const string STR_Loading_JieYaZhong = "STR_Loading_JieYaZhong";
    
    //==============================UISetting===================================
    public const string STR_Setting_JueSeXuanZhe = "STR_Setting_JueSeXuanZhe";
    /// <summary>
    /// The UISetting heading covers 25 keys, all with the STR_Setting_ prefix, starting on the line
    /// just above this one.
    /// </summary>
    public const string STR_Setting_YongHuZhongXin = "STR_Setting_YongHuZhongXin";
    public const string STR_Setting_TuiChuYouXi = "STR_Setting_TuiChuYouXi";
    /// <summary>
    /// Four HuaZhi keys follow; three share the DengHuaZhi ending, while GaoHuaZhi and ZiDongHuaZhi
    /// do not.
    /// </summary>
    public const string STR_Setting_GaoHuaZhi = "STR_Setting_GaoHuaZhi";
    public const string STR_Setting_ZhongDengHuaZhi = "STR_Setting_ZhongDengHuaZhi";
    public const string STR_Setting_DiDengHuaZhi = "STR_Setting_DiDengHuaZhi";
    public const string STR_Setting_ZiDongHuaZhi = "STR_Setting_ZiDongHuaZhi";
    public const string STR_Setting_ShiPinSheZhi = "STR_Setting_ShiPinSheZhi";
    public const string STR_Setting_YinXiaoSheZhi = "STR_Setting_YinXiaoSheZhi";
    public const string STR_Setting_GuanBiYinYue = "STR_Setting_GuanBiYinYue";
    public const string STR_Setting_GuanBiYinXiao = "STR_Setting_GuanBiYinXiao";
    /// <summary>
    /// ZidongBoFangSheZhi spells Zidong with a lower-case d, while ZiDongHuaZhi above uses an
    /// upper-case D; with case-sensitive comparison the segment "ZiDong" would not match inside
    /// this key.
    /// </summary>
    public const string STR_Setting_ZidongBoFangSheZhi = "STR_Setting_ZidongBoFangSheZhi";
    public const string STR_Setting_SiLiao = "STR_Setting_SiLiao";
    public const string STR_Setting_HaoYou = "STR_Setting_HaoYou";
    public const string STR_Setting_DuiWu = "STR_Setting_DuiWu";
    public const string STR_Setting_BangHui = "STR_Setting_BangHui";
    public const string STR_Setting_GongNengSheZhi = "STR_Setting_GongNengSheZhi";
    /// <summary>
    /// Three JuJue keys sit together; each is whole and independent.
    /// </summary>
    public const string STR_Setting_JuJueZuDui = "STR_Setting_JuJueZuDui";
    public const string STR_Setting_JuJueJiaoYi = "STR_Setting_JuJueJiaoYi";
    public const string STR_Setting_JuJueBangHui = "STR_Setting_JuJueBangHui";
    public const string STR_Setting_LiaoTianBanTouMing = "STR_Setting_LiaoTianBanTouMing";
    /// <summary>
    /// Four PingBi keys close the setting block; PingBiSiLiao contains STR_Setting_SiLiao's last
    /// segment but neither value is a prefix of the other.
    /// </summary>
    public const string STR_Setting_PingBiSiLiao = "STR_Setting_PingBiSiLiao";
    public const string STR_Setting_PingBiQiTaWanJia = "STR_Setting_PingBiQiTaWanJia";
    public const string STR_Setting_PingBiDingWei = "STR_Setting_PingBiDingWei";
    public const string STR_Setting_PingBiTaRenTeXiao = "STR_Setting_PingBiTaRenTeXiao";
    
    //==============================UISkill===================================
    public const string STR_UISkill_SkillName = "STR_UISkill_SkillName";
    /// <summary>
    /// The UISkill keys use the STR_UISkill_ prefix in mixed case; DamageEx extends Damage, so
    /// Damage is a leading part of DamageEx.
    /// </summary>
    public const string STR_UISkill_NeedSkillLv = "STR_UISkill_NeedSkillLv";
    public const string STR_UISkill_LvUp = "STR_UISkill_LvUp";
    public const string STR_UISkill_OpenCondition = "STR_UISkill_OpenCondition";
    public const string STR_UISkill_Damage = "STR_UISkill_Damage";
    public const string STR_UISkill_DamageEx = "STR_UISkill_DamageEx";
    public const string STR_UISkill_UseTimes = "STR_UISkill_UseTimes";
    /// <summary>
    /// NEEDZHUANSHENG is written with an upper-case STR_UISKILL_ prefix, unlike its neighbours; the
    /// value keeps that casing, so it does not start with "STR_UISkill_".
    /// </summary>
    public const string STR_UISKILL_NEEDZHUANSHENG = "STR_UISKILL_NEEDZHUANSHENG";
    public const string STR_UISkill_Active = "STR_UISkill_Active";


    //==============================UITask===================================
    public const string STR_TASK_MAINTASK = "STR_TASK_MAINTASK";
    /// <summary>
    /// STR_TASK_MAINTASK is a prefix of four longer keys and STR_TASK_DAILYTASK of four more. More
    /// STR_TASK_ keys sit in the server-error block further down.
    /// </summary>
    public const string STR_TASK_DAILYTASK = "STR_TASK_DAILYTASK";
    public const string STR_TASK_MAINTASK_NAME = "STR_TASK_MAINTASK_NAME";
    public const string STR_TASK_MAINTASK_AWARD = "STR_TASK_MAINTASK_AWARD";
    public const string STR_TASK_MAINTASK_GOTASK = "STR_TASK_MAINTASK_GOTASK";
    public const string STR_TASK_MAINTASK_TAKSLIMITLEVEL = "STR_TASK_MAINTASK_TAKSLIMITLEVEL";

    /// <summary>
    /// Three DAILYTASK award keys; AWARDTITLE and GETAWARD order their words differently, and
    /// ALREAD_GET adds an underscore inside its last part.
    /// </summary>
    public const string STR_TASK_DAILYTASK_AWARDTITLE = "STR_TASK_DAILYTASK_AWARDTITLE";
    public const string STR_TASK_DAILYTASK_GETAWARD = "STR_TASK_DAILYTASK_GETAWARD";
    public const string STR_TASK_DAILYTASK_ALREAD_GET = "STR_TASK_DAILYTASK_ALREAD_GET";

    public const string STR_TASK_DAILYTASK_FULLSTARDESC = "STR_TASK_DAILYTASK_FULLSTARDESC";

    /// <summary>
    /// STR_TASK_COST here is a prefix of STR_TASK_COST_DIAMOND in the server-error block, but the
    /// two are separate keys.
    /// </summary>
    public const string STR_TASK_COST = "STR_TASK_COST";
    public const string STR_TASK_ONEKEYFULLSTAR = "STR_TASK_ONEKEYFULLSTAR";
    public const string STR_TASK_ONEKEYFINISH = "STR_TASK_ONEKEYFINISH";
    public const string STR_TASK_HUANTASKTITLE = "STR_TASK_HUANTASKTITLE";
    
    //==============================UIGUAJI===================================

    public const string STR_GUAJI_ZiDongYaoJi = "STR_GUAJI_ZiDongYaoJi";
    public const string STR_GUAJI_HP = "STR_GUAJI_HP";
    public const string STR_GUAJI_MP = "STR_GUAJI_MP";
    public const string STR_GUAJI_ZhanDou = "STR_GUAJI_ZhanDou";
    public const string STR_GUAJI_FuHuoShi = "STR_GUAJI_FuHuoShi";
    /// <summary>
    /// BiKaiBoss, ZiDongFanJi and ZengYiJiNeng are complete literals with no shared stem beyond the
    /// prefix.
    /// </summary>
    public const string STR_GUAJI_BiKaiBoss = "STR_GUAJI_BiKaiBoss";
    public const string STR_GUAJI_ZiDongFanJi = "STR_GUAJI_ZiDongFanJi";
    public const string STR_GUAJI_ZengYiJiNeng = "STR_GUAJI_ZengYiJiNeng";
    public const string STR_GUAJI_FanWei = "STR_GUAJI_FanWei";
    public const string STR_GUAJI_ZiDongShiQu = "STR_GUAJI_ZiDongShiQu";
    public const string STR_GUAJI_DingDian = "STR_GUAJI_DingDian";
    public const string STR_GUAJI_BenDiTu = "STR_GUAJI_BenDiTu";
    public const string STR_GUAJI_DangQianPing = "STR_GUAJI_DangQianPing";
    public const string STR_GUAJI_ShiQuWuPin = "STR_GUAJI_ShiQuWuPin";
    public const string STR_GUAJI_ZiDongHuiShou = "STR_GUAJI_ZiDongHuiShou";
    /// <summary>
    /// VIP3GongNeng keeps the digit inside the name, and the value carries it the same way.
    /// </summary>
    public const string STR_GUAJI_VIP3GongNeng = "STR_GUAJI_VIP3GongNeng";
    /// <summary>
    /// Bai, Lv, Lan and Zi form a run of four one-word keys; they share no value with any other
    /// color keys.
    /// </summary>
    public const string STR_GUAJI_Bai = "STR_GUAJI_Bai";
    public const string STR_GUAJI_Lv = "STR_GUAJI_Lv";
    public const string STR_GUAJI_Lan = "STR_GUAJI_Lan";
    public const string STR_GUAJI_Zi = "STR_GUAJI_Zi";
    /// <summary>
    /// GouMaiYaoPin and YaoPin both end in YaoPin; the shorter is not a prefix of the longer.
    /// </summary>
    public const string STR_GUAJI_GouMaiYaoPin = "STR_GUAJI_GouMaiYaoPin";
    public const string STR_GUAJI_ZuanShi = "STR_GUAJI_ZuanShi";
    public const string STR_GUAJI_JinBi = "STR_GUAJI_JinBi";
    public const string STR_GUAJI_YaoPin = "STR_GUAJI_YaoPin";
    public const string STR_GUAJI_CaiLiao = "STR_GUAJI_CaiLiao";
    public const string STR_GUAJI_RenWuDaoJu = "STR_GUAJI_RenWuDaoJu";
    public const string STR_GUAJI_TuJianSuiPian = "STR_GUAJI_TuJianSuiPian";
    /// <summary>
    /// White, Green, Blue and Purse are four English-named keys separate from STR_Common_ColorWhite
    /// and its siblings and from the STR_XINGCHEN_ color keys.
    /// </summary>
    public const string STR_GUAJI_White = "STR_GUAJI_White";
    public const string STR_GUAJI_Green = "STR_GUAJI_Green";
    public const string STR_GUAJI_Blue = "STR_GUAJI_Blue";
    public const string STR_GUAJI_Purse = "STR_GUAJI_Purse";
    public const string STR_GUAJI_QiTa = "STR_GUAJI_QiTa";


    //==============================UIEquipMixedAreo===================================
    public const string STR_ZHUANSHENG_MAXLV = "STR_ZHUANSHENG_MAXLV";
    public const string STR_ZHUANSHENG_NOLV = "STR_ZHUANSHENG_NOLV";
    /// <summary>
    /// These three ATTACK keys are separate from STR_WULIATTACK and STR_MOFAATTACK in the
    /// shared-attribute block, though the stems match.
    /// </summary>
    public const string STR_ZHUANSHENG_WULIATTACK = "STR_ZHUANSHENG_WULIATTACK";
    public const string STR_ZHUANSHENG_MOFAATTACK = "STR_ZHUANSHENG_MOFAATTACK";
    public const string STR_ZHUANSHENG_DAISHUATTACK = "STR_ZHUANSHENG_DAISHUATTACK";
    public const string STR_ZHUANSHENG_NOLV2 = "STR_ZHUANSHENG_NOLV2";
    public const string STR_ZHUANSHENG_NOGOODS = "STR_ZHUANSHENG_NOGOODS";
    public const string STR_ZHUANSHENG_NEEDLV = "STR_ZHUANSHENG_NEEDLV";
    public const string STR_ZHUANSHENG_NOGOODSCOUNT = "STR_ZHUANSHENG_NOGOODSCOUNT";

    //==============================UITaskMini===================================
    public const string STR_TASKMINI_TASKLABEL = "STR_TASKMINI_TASKLABEL";
    public const string STR_TASKMINI_TEAMLABEL = "STR_TASKMINI_TEAMLABEL";

    //==============================UISelfInfo===================================
    public const string STR_RANK_THEIR_CHONGBAI = "STR_RANK_THEIR_CHONGBAI";
    public const string STR_RANK_MINE_CHONGBAI = "STR_RANK_MINE_CHONGBAI";
    public const string STR_RANK_MY_RANK = "STR_RANK_MY_RANK";
    /// <summary>
    /// STR_RANK_CHONGBAI is the ending of THEIR_CHONGBAI and MINE_CHONGBAI but a key of its own.
    /// </summary>
    public const string STR_RANK_CHONGBAI = "STR_RANK_CHONGBAI";
    public const string STR_RANK_WEISHANGBANG = "STR_RANK_WEISHANGBANG";

    //==============================UIJiaDian===================================
    public const string STR_JIADIAN_REMAINNUM = "STR_JIADIAN_REMAINNUM";
    public const string STR_JIADIAN_LILIANG = "STR_JIADIAN_LILIANG";
    public const string STR_JIADIAN_ZHILI = "STR_JIADIAN_ZHILI";
    public const string STR_JIADIAN_MINJIE = "STR_JIADIAN_MINJIE";
    public const string STR_JIADIAN_TILI = "STR_JIADIAN_TILI";
    /// <summary>
    /// WASHPOINT, WASHTIMES and FREETIMES; the two TIMES keys share only the ending.
    /// </summary>
    public const string STR_JIADIAN_WASHPOINT = "STR_JIADIAN_WASHPOINT";
    public const string STR_JIADIAN_WASHTIMES = "STR_JIADIAN_WASHTIMES";
    public const string STR_JIADIAN_FREETIMES = "STR_JIADIAN_FREETIMES";
    public const string STR_JIADIAN_TUIJIANPOINT = "STR_JIADIAN_TUIJIANPOINT";
    public const string STR_JIADIAN_LESSPOINT = "STR_JIADIAN_LESSPOINT";
    /// <summary>
    /// Eight attribute labels follow under STR_JIADIAN_; the STR_OTHERROLE_ labels and the shared
    /// STR_WULIATTACK group cover similar stems with their own separate values.
    /// </summary>
    public const string STR_JIADIAN_WULIGONGJI = "STR_JIADIAN_WULIGONGJI";
    public const string STR_JIADIAN_MOFAGONGJI = "STR_JIADIAN_MOFAGONGJI";
    public const string STR_JIADIAN_DAOSHUGONGJI = "STR_JIADIAN_DAOSHUGONGJI";
    public const string STR_JIADIAN_WULIFANGYU = "STR_JIADIAN_WULIFANGYU";
    public const string STR_JIADIAN_MOFAFANGYU = "STR_JIADIAN_MOFAFANGYU";
    public const string STR_JIADIAN_SHENGMINGSHANGXIAN = "STR_JIADIAN_SHENGMINGSHANGXIAN";
    public const string STR_JIADIAN_MINGZHONG = "STR_JIADIAN_MINGZHONG";
    public const string STR_JIADIAN_SHANBI = "STR_JIADIAN_SHANBI";
    public const string STR_JIADIAN_INPUTPOINT = "STR_JIADIAN_INPUTPOINT";
    public const string STR_JIADIAN_ZHUANSHENGTISHI = "STR_JIADIAN_ZHUANSHENGTISHI";
    /// <summary>
    /// The four GUOSHI keys list their stems in a different order from the stat keys above, with
    /// ZHILI and MINJIE swapped. Declaration order has no effect on any const value.
    /// </summary>
    public const string STR_JIADIAN_LILIANGGUOSHI = "STR_JIADIAN_LILIANGGUOSHI";
    public const string STR_JIADIAN_MINJIEGUOSHI = "STR_JIADIAN_MINJIEGUOSHI";
    public const string STR_JIADIAN_ZHILIGUOSHI = "STR_JIADIAN_ZHILIGUOSHI";
    public const string STR_JIADIAN_TILIGUOSHI = "STR_JIADIAN_TILIGUOSHI";

    //==============================UIQiangHuaLianLu===================================
    public const string STR_MainUI_JueSe = "STR_MainUI_JueSe";
    public const string STR_MainUI_LianLu = "STR_MainUI_LianLu";
    public const string STR_MainUI_Setting = "STR_MainUI_Setting";
    public const string STR_MainUI_Share = "STR_MainUI_Share";
    public const string STR_MainUI_Skill = "STR_MainUI_Skill";
    public const string STR_MainUI_ChengJiu = "STR_MainUI_ChengJiu";
    public const string STR_MainUI_Rank = "STR_MainUI_Rank";
    public const string STR_MainUI_Sociality = "STR_MainUI_Sociality";
    /// <summary>
    /// STR_LianLu_ keys fall into QiangHua, ZhuiJia and JingZhu runs. QiangHua and ZhuiJia each
    /// pair a Rule key with a Help key, while JingZhu uses GuiZe with Help, so one shared suffix
    /// would not fit all three.
    /// </summary>
    public const string STR_LianLu_ExtraAdd = "STR_LianLu_ExtraAdd";
    public const string STR_LianLu_QiangHua = "STR_LianLu_QiangHua";
    public const string STR_LianLu_UseSafetyStone = "STR_LianLu_UseSafetyStone";
    public const string STR_LianLu_QiangHuaPreview = "STR_LianLu_QiangHuaPreview";
    public const string STR_LianLu_QiangHuaAdd = "STR_LianLu_QiangHuaAdd";
    public const string STR_LianLu_CurrentResult = "STR_LianLu_CurrentResult";
    public const string STR_LianLu_NextResult = "STR_LianLu_NextResult";
    public const string STR_LianLu_QiangHuaRule = "STR_LianLu_QiangHuaRule";
    public const string STR_LianLu_QiangHuaHelp = "STR_LianLu_QiangHuaHelp";
    /// <summary>
    /// Four ZhuiJia keys; ZhuiJia is a prefix of ZhuiJiaPreview, ZhuiJiaRule and ZhuiJiaHelp.
    /// </summary>
    public const string STR_LianLu_ZhuiJiaPreview = "STR_LianLu_ZhuiJiaPreview";
    public const string STR_LianLu_ZhuiJia = "STR_LianLu_ZhuiJia";
    public const string STR_LianLu_ZhuiJiaRule = "STR_LianLu_ZhuiJiaRule";
    public const string STR_LianLu_ZhuiJiaHelp = "STR_LianLu_ZhuiJiaHelp";
    public const string STR_LianLu_JingZhuJinBi = "STR_LianLu_JingZhuJinBi";
    public const string STR_LianLu_JingZhuHuiZong = "STR_LianLu_JingZhuHuiZong";
    /// <summary>
    /// STR_Common_Save sits in the middle of the JingZhu run; its prefix, not its place, ties it to
    /// the common keys.
    /// </summary>
    public const string STR_Common_Save = "STR_Common_Save";
    /// <summary>
    /// STR_LianLu_JingZhu is a prefix of every other JingZhu key in this block, including
    /// JingZhuJinBi and JingZhuHuiZong declared above it.
    /// </summary>
    public const string STR_LianLu_JingZhu = "STR_LianLu_JingZhu";
    public const string STR_LianLu_JingZhuZuanShi = "STR_LianLu_JingZhuZuanShi";
    public const string STR_LianLu_JingZhuShuXing = "STR_LianLu_JingZhuShuXing";
    public const string STR_LianLu_JingZhuShangXian = "STR_LianLu_JingZhuShangXian";
    public const string STR_LianLu_JingZhuGuiZe = "STR_LianLu_JingZhuGuiZe";
    public const string STR_LianLu_JingZhuHelp = "STR_LianLu_JingZhuHelp";


    //==============================UIHeChengLianLu===================================
    public const string STR_HeCheng_Select = "STR_HeCheng_Select";
    public const string STR_HeCheng_Checkbox = "STR_HeCheng_Checkbox";
    public const string STR_HeCheng_Cost = "STR_HeCheng_Cost";
    public const string STR_HeCheng = "STR_HeCheng";
    public const string STR_HeCheng_GuiZe = "STR_HeCheng_GuiZe";
    public const string STR_HeCheng_Help = "STR_HeCheng_Help";
    public const string STR_HeCheng_Binding = "STR_HeCheng_Binding";
    public const string STR_HeCheng_Count = "STR_HeCheng_Count";
    public const string STR_HeCheng_BuZhou = "STR_HeCheng_BuZhou";
    public const string STR_HeCheng_Help1 = "STR_HeCheng_Help1";
    public const string STR_HeCheng_Help2 = "STR_HeCheng_Help2";

    //==============================UIMail===================================
    public const string STR_Mail = "STR_Mail";
    public const string STR_Mail_AutoEDL = "STR_Mail_AutoEDL";
    public const string STR_Mail_ZuiDuo = "STR_Mail_ZuiDuo";
    public const string STR_DEL = "STR_DEL";
    /// <summary>
    /// STR_TiQu is a prefix of STR_TiQuAll but not of the STR_Mail_TiQu keys, which carry the Mail
    /// segment first.
    /// </summary>
    public const string STR_TiQu = "STR_TiQu";
    public const string STR_QuanXuan = "STR_QuanXuan";
    public const string STR_Mail_EDL = "STR_Mail_EDL";
    public const string STR_FaJianRen = "STR_FaJianRen";
    public const string STR_ZhuTi = "STR_ZhuTi";
    public const string STR_Date = "STR_Date";
    public const string STR_TiQuAll = "STR_TiQuAll";
    public const string STR_Close = "STR_Close";
    /// <summary>
    /// The claim-result keys follow. Most begin with STR_Mail_TiQu, but BuShiNiDe does not, so a
    /// prefix test on TiQu skips it.
    /// </summary>
    public const string STR_Mail_HaveWeiTiQu = "STR_Mail_HaveWeiTiQu";
    public const string STR_Mail_AnyItem = "STR_Mail_AnyItem";
    public const string STR_Mail_TiQuChengGong = "STR_Mail_TiQuChengGong";
    public const string STR_Mail_TiQuSystemClose = "STR_Mail_TiQuSystemClose";
    public const string STR_Mail_TiQuMailBuZai = "STR_Mail_TiQuMailBuZai";
    public const string STR_Mail_BuShiNiDe = "STR_Mail_BuShiNiDe";
    public const string STR_Mail_TiQuMeiFuJian = "STR_Mail_TiQuMeiFuJian";
    public const string STR_Mail_TiQuChongFu = "STR_Mail_TiQuChongFu";
    public const string STR_Mail_TiQuBeiBaoFull = "STR_Mail_TiQuBeiBaoFull";
    public const string STR_Mail_TiQuShiBaiCode = "STR_Mail_TiQuShiBaiCode";
    /// <summary>
    /// HaveNewMail, DELOK and DELShiBai; the last two share only the DEL part, and DEL's casing
    /// differs from STR_DEL only in the surrounding prefix.
    /// </summary>
    public const string STR_Mail_HaveNewMail = "STR_Mail_HaveNewMail";
    public const string STR_Mail_DELOK = "STR_Mail_DELOK";
    public const string STR_Mail_DELShiBai = "STR_Mail_DELShiBai";
    /// <summary>
    /// One SendOK key, then eight SendShiBai keys differing in their last segment.
    /// STR_Mail_SendShiCode after them does not start with SendShiBai.
    /// </summary>
    public const string STR_Mail_SendOK = "STR_Mail_SendOK";
    public const string STR_Mail_SendShiBaiNoRole = "STR_Mail_SendShiBaiNoRole";
    public const string STR_Mail_SendShiBaiDengJiBuZu = "STR_Mail_SendShiBaiDengJiBuZu";
    public const string STR_Mail_SendShiBaiCodeError = "STR_Mail_SendShiBaiCodeError";
    public const string STR_Mail_SendShiBaiTiGuoChang = "STR_Mail_SendShiBaiTiGuoChang";
    public const string STR_Mail_SendShiBaiNull = "STR_Mail_SendShiBaiNull";
    public const string STR_Mail_SendShiBaiSendThis = "STR_Mail_SendShiBaiSendThis";
    public const string STR_Mail_SendShiBaiBangDingWu = "STR_Mail_SendShiBaiBangDingWu";
    public const string STR_Mail_SendShiBaiBeiBaoNoItem = "STR_Mail_SendShiBaiBeiBaoNoItem";
	public const string STR_Mail_SendShiCode = "STR_Mail_SendShiCode";
	/// <summary>
	/// TiQuOver sits apart from the other STR_Mail_TiQu keys, after the send keys; order in the
	/// file has no effect on lookups.
	/// </summary>
	public const string STR_Mail_TiQuOver = "STR_Mail_TiQuOver";
	/// <summary>
	/// STR_System is the last key of the mail block and has no area segment.
	/// </summary>
	public const string STR_System = "STR_System";

    //==============================神器进阶===================================

    public const string STR_Archangel_SkillNeedJie = "STR_Archangel_SkillNeedJie";
    public const string STR_Lift = "STR_Lift";
    public const string STR_JieOpen = "STR_JieOpen";
    
    //==============================神器展示================================
    public const string STR_ShowArchangel = "STR_ShowArchangel";

    //==============================神器名字============================
    public const string STR_ShenQi_Name = "STR_ShenQi_Name";

    //==============================神器等阶============================
    public const string STR_DengJie = "STR_DengJie";

    //==========================通用属性名字==========================
    public const string STR_MOFAATTACK = "STR_MOFAATTACK";
    /// <summary>
    /// Eight keys starting one line above form the shared attribute names and carry no area
    /// segment; STR_MOFAATTACK here and STR_ZHUANSHENG_MOFAATTACK are different values.
    /// </summary>
    public const string STR_WULIATTACK = "STR_WULIATTACK";
    public const string STR_WULIFANGYU = "STR_WULIFANGYU";
    public const string STR_MOFAFANGYU = "STR_MOFAFANGYU";
    public const string STR_SHENGMINGSHANGXIAN = "STR_SHENGMINGSHANGXIAN";
    /// <summary>
    /// FUJIASHANGHAI and SHANGHAIJIACHENG both contain SHANGHAI, but neither value is a prefix of
    /// the other.
    /// </summary>
    public const string STR_FUJIASHANGHAI = "STR_FUJIASHANGHAI";
    public const string STR_SHANGHAIJIACHENG = "STR_SHANGHAIJIACHENG";
    public const string STR_MINGZHONG = "STR_MINGZHONG";

    //==========================UIMingLan==========================
    public const string STR_MEILAN_LOOKALLBOOK = "STR_MEILAN_LOOKALLBOOK";
    /// <summary>
    /// The UIMingLan heading holds 22 keys spelled STR_MEILAN_, so a text search for the heading's
    /// spelling does not find the keys.
    /// </summary>
    public const string STR_MEILAN_TITLE1 = "STR_MEILAN_TITLE1";
    public const string STR_MEILAN_ATTACK = "STR_MEILAN_ATTACK";
    public const string STR_MEILAN_DEFENSE = "STR_MEILAN_DEFENSE";
    public const string STR_MEILAN_MDEFENSE = "STR_MEILAN_MDEFENSE";
    public const string STR_MEILAN_MAXLIFE = "STR_MEILAN_MAXLIFE";
    public const string STR_MEILAN_TITLE2 = "STR_MEILAN_TITLE2";
    /// <summary>
    /// JIEJING, MONEY, SUCCESSRATE and LUCKNUM are independent literals with no shared stem after
    /// the prefix.
    /// </summary>
    public const string STR_MEILAN_JIEJING = "STR_MEILAN_JIEJING";
    public const string STR_MEILAN_MONEY = "STR_MEILAN_MONEY";
    public const string STR_MEILAN_SUCCESSRATE = "STR_MEILAN_SUCCESSRATE";
    public const string STR_MEILAN_LUCKNUM = "STR_MEILAN_LUCKNUM";
    /// <summary>
    /// STR_MEILAN_JIHUO and STR_MOHUN_JIHUO further down are different values despite the shared
    /// final word.
    /// </summary>
    public const string STR_MEILAN_JIHUO = "STR_MEILAN_JIHUO";
    public const string STR_MEILAN_ACTIVECONDITION = "STR_MEILAN_ACTIVECONDITION";
    public const string STR_MEILAN_ACTIVENEED = "STR_MEILAN_ACTIVENEED";
    /// <summary>
    /// The four JIACHENG keys end the same way; their first parts differ, so each is reached only
    /// by its full name.
    /// </summary>
    public const string STR_MEILAN_MOFANJIACHENG = "STR_MEILAN_MOFANJIACHENG";
    public const string STR_MEILAN_EWAIJIACHENG = "STR_MEILAN_EWAIJIACHENG";
    public const string STR_MEILAN_SHANGHANGJIACHENG = "STR_MEILAN_SHANGHANGJIACHENG";
    public const string STR_MEILAN_SHENGMINGJIACHENG = "STR_MEILAN_SHENGMINGJIACHENG";
    /// <summary>
    /// NOWEFFECT and NEXTEFFECT share the EFFECT ending; neither is a prefix of the other.
    /// </summary>
    public const string STR_MEILAN_NOWEFFECT = "STR_MEILAN_NOWEFFECT";
    public const string STR_MEILAN_NEXTEFFECT = "STR_MEILAN_NEXTEFFECT";
    public const string STR_MEILAN_ALLJIESHU = "STR_MEILAN_ALLJIESHU";
    public const string STR_MEILAN_ACTIVETIPS1 = "STR_MEILAN_ACTIVETIPS1";
    
    //==============================服务器返回错误===================================
    public const string STR_ITEM_GOLD_NOTENOUGH = "STR_ITEM_GOLD_NOTENOUGH";
    /// <summary>
    /// The server-error block mixes prefixes: STR_ITEM_, STR_TASK_, STR_MAP_, STR_MA_ and
    /// STR_BOSSJITAN_. Its STR_TASK_ keys add to those under UITask.
    /// </summary>
    public const string STR_ITEM_STRTSOUL_NOTENOUGH = "STR_ITEM_STRTSOUL_NOTENOUGH";
    /// <summary>
    /// TASK_FINISH_INFO and TASK_DAILY_FINISH_INFO share their ending; TASK_FINISH_ALL shares the
    /// FINISH_ part only.
    /// </summary>
    public const string STR_TASK_FINISH_INFO = "STR_TASK_FINISH_INFO";
    /// <summary>
    /// Four STR_TASK_STAR_ keys sit between other task keys: LEVEL_MAX, REFRESH_LEVEL, LIMIT and
    /// FAIL.
    /// </summary>
    public const string STR_TASK_STAR_LEVEL_MAX = "STR_TASK_STAR_LEVEL_MAX";
    public const string STR_TASK_ALREADYFINISH = "STR_TASK_ALREADYFINISH";
    public const string STR_TASK_STAR_REFRESH_LEVEL = "STR_TASK_STAR_REFRESH_LEVEL";
    public const string STR_TASK_STAR_LIMIT = "STR_TASK_STAR_LIMIT";
    public const string STR_TASK_STAR_FAIL = "STR_TASK_STAR_FAIL";
    public const string STR_TASK_FINISH_ALL = "STR_TASK_FINISH_ALL";
    public const string STR_TASK_DAILY_FINISH_INFO = "STR_TASK_DAILY_FINISH_INFO";
    public const string STR_TASK_COST_DIAMOND = "STR_TASK_COST_DIAMOND";
    public const string STR_TASK_ADD_EXP = "STR_TASK_ADD_EXP";

    /// <summary>
    /// TOBE_VIP and JUST_VIP, and TEN_HUAN_SUCCESS and TEN_HUAN_ERROR, form two pairs that
    /// alternate in declaration; the order affects nothing.
    /// </summary>
    public const string STR_TASK_TOBE_VIP = "STR_TASK_TOBE_VIP";
    public const string STR_TASK_TEN_HUAN_SUCCESS = "STR_TASK_TEN_HUAN_SUCCESS";
    public const string STR_TASK_JUST_VIP = "STR_TASK_JUST_VIP";
    public const string STR_TASK_TEN_HUAN_ERROR = "STR_TASK_TEN_HUAN_ERROR";

    /// <summary>
    /// STR_MAP_CANNOT_TRANSPORT uses STR_MAP_, but STR_MA_SAME_MAP below uses STR_MA_, so a search
    /// on "STR_MAP_" misses that one.
    /// </summary>
    public const string STR_MAP_CANNOT_TRANSPORT = "STR_MAP_CANNOT_TRANSPORT";
    public const string STR_MA_SAME_MAP = "STR_MA_SAME_MAP";
    /// <summary>
    /// NOBOSS and HASBOSS share the STR_BOSSJITAN_ prefix and the BOSS ending.
    /// </summary>
    public const string STR_BOSSJITAN_NOBOSS = "STR_BOSSJITAN_NOBOSS";
    public const string STR_BOSSJITAN_HASBOSS = "STR_BOSSJITAN_HASBOSS";

    //==============================UIVipCopyRaid===================================
    public const string STR_VIPFUBEN_OPENLEVEL = "STR_VIPFUBEN_OPENLEVEL";
    /// <summary>
    /// STR_VIPFUBEN_ keys run through this block and the next line after a blank. SAODANG is a
    /// prefix of SAODANG_YAOQIU and SAODANG_CHOOSE.
    /// </summary>
    public const string STR_VIPFUBEN_OPENTIAOJIAN = "STR_VIPFUBEN_OPENTIAOJIAN";
    public const string STR_VIPFUBEN_NEED_VIPLEVEL = "STR_VIPFUBEN_NEED_VIPLEVEL";
    public const string STR_VIPFUBEN_SAODANG_YAOQIU = "STR_VIPFUBEN_SAODANG_YAOQIU";
    public const string STR_VIPFUBEN_WANCHENGTONGGUAN = "STR_VIPFUBEN_WANCHENGTONGGUAN";
    /// <summary>
    /// ZUIKUAI_TONGGUAN and WANCHENGTONGGUAN end in the same word; STR_FUBEN_TONGGUAN in the
    /// copy-base block is a third, separate key.
    /// </summary>
    public const string STR_VIPFUBEN_ZUIKUAI_TONGGUAN = "STR_VIPFUBEN_ZUIKUAI_TONGGUAN";
    public const string STR_VIPFUBEN_HAOSHI = "STR_VIPFUBEN_HAOSHI";
    public const string STR_VIPFUBEN_MYSPEED = "STR_VIPFUBEN_MYSPEED";
    /// <summary>
    /// COPYINFO and COPYREWARD differ in their last word only.
    /// </summary>
    public const string STR_VIPFUBEN_COPYINFO = "STR_VIPFUBEN_COPYINFO";
    public const string STR_VIPFUBEN_COPYREWARD = "STR_VIPFUBEN_COPYREWARD";
    public const string STR_VIPFUBEN_SAODANG = "STR_VIPFUBEN_SAODANG";
    public const string STR_VIPFUBEN_ENTERCOPY = "STR_VIPFUBEN_ENTERCOPY";
    public const string STR_VIPFUBEN_SAODANG_CHOOSE = "STR_VIPFUBEN_SAODANG_CHOOSE";

    /// <summary>
    /// STR_VIPFUBEN_TIME stands after a blank line but shares the block's prefix.
    /// </summary>
    public const string STR_VIPFUBEN_TIME = "STR_VIPFUBEN_TIME";
    /// <summary>
    /// Five prefixes follow: STR_SAODANG_, STR_COPYENTER_, STR_ENTER_COPY_, STR_WAITY_ and
    /// STR_OUT_. STR_SAODANG_TIAOJIAN_INFO has the later STR_SAODANG_TIAOJIAN as its leading part,
    /// but they are separate keys.
    /// </summary>
    public const string STR_SAODANG_TIAOJIAN_INFO = "STR_SAODANG_TIAOJIAN_INFO";
    public const string STR_COPYENTER_LEVEL = "STR_COPYENTER_LEVEL";
    public const string STR_COPYENTER_ZHUANSHENGLEVEL = "STR_COPYENTER_ZHUANSHENGLEVEL";
    /// <summary>
    /// STR_ENTER_COPY_NUM, _ERROR and _COUNT_SAODANG share a prefix; STR_WAITY_ENTER_COPY between
    /// them holds ENTER_COPY in the middle, not at the start.
    /// </summary>
    public const string STR_ENTER_COPY_NUM = "STR_ENTER_COPY_NUM";
    public const string STR_WAITY_ENTER_COPY = "STR_WAITY_ENTER_COPY";
    public const string STR_ENTER_COPY_ERROR = "STR_ENTER_COPY_ERROR";
    public const string STR_SAODANG_TIME_YAOQIU = "STR_SAODANG_TIME_YAOQIU";
    public const string STR_ENTER_COPY_COUNT_SAODANG = "STR_ENTER_COPY_COUNT_SAODANG";
    public const string STR_OUT_COPYBATTLE = "STR_OUT_COPYBATTLE";

    //==============================UICopyBaseUI===================================
    public const string STR_COPY_RUCHANG_COUTDOWN = "STR_COPY_RUCHANG_COUTDOWN";
    /// <summary>
    /// Six keys end in _COUTDOWN, starting one line above; name and value use the same ending
    /// spelling.
    /// </summary>
    public const string STR_COPY_FUBEN_COUTDOWN = "STR_COPY_FUBEN_COUTDOWN";
    public const string STR_COPY_ZHANDOU_COUTDOWN = "STR_COPY_ZHANDOU_COUTDOWN";
    public const string STR_COPY_QINGCHANG_COUTDOWN = "STR_COPY_QINGCHANG_COUTDOWN";
    public const string STR_COPY_XIACENG_COUTDOWN = "STR_COPY_XIACENG_COUTDOWN";
    /// <summary>
    /// SHENGYUSHIJIAN here also appears as the whole of STR_SHENGYUSHIJIAN in the ChiSeYaoSai
    /// block; the two keys differ in their prefix.
    /// </summary>
    public const string STR_COPY_SHENGYUSHIJIAN_COUTDOWN = "STR_COPY_SHENGYUSHIJIAN_COUTDOWN";
    /// <summary>
    /// FUBENMUBIAO and JISHA use STR_COPY_, while STR_FUBEN_TONGGUAN uses STR_FUBEN_.
    /// </summary>
    public const string STR_COPY_FUBENMUBIAO = "STR_COPY_FUBENMUBIAO";
    public const string STR_COPY_JISHA = "STR_COPY_JISHA";
    public const string STR_FUBEN_TONGGUAN = "STR_FUBEN_TONGGUAN";
    
    //==============================UIBossJiTan===================================
    public const string STR_DENGDAISHUAXIN = "STR_DENGDAISHUAXIN";
    /// <summary>
    /// The UIBossJiTan keys carry no panel segment: STR_DENGDAISHUAXIN opens the block one line
    /// above and STR_REFRESHEND closes the first pair.
    /// </summary>
    public const string STR_REFRESHEND = "STR_REFRESHEND";

    /// <summary>
    /// YANJIANG appears at the start of two keys and at the end of two others, so a search for the
    /// word matches four keys from different positions.
    /// </summary>
    public const string STR_JIJIANGCHUXIAN_YANJIANG = "STR_JIJIANGCHUXIAN_YANJIANG";
    public const string STR_YANJIANG_DAOJISHI = "STR_YANJIANG_DAOJISHI";
    public const string STR_MUQIANZAI_YANJIANG = "STR_MUQIANZAI_YANJIANG";
    public const string STR_MEIMIAOSUNSHI = "STR_MEIMIAOSUNSHI";
    public const string STR_YANJIANG_KUODA = "STR_YANJIANG_KUODA";
    
    //==============================UICopyFootUI===================================
    public const string STR_GERENJIFEN = "STR_GERENJIFEN";
    /// <summary>
    /// STR_GERENJIFEN and STR_SHENGYUWANJIA form the copy-foot block, with no shared prefix beyond
    /// STR_.
    /// </summary>
    public const string STR_SHENGYUWANJIA = "STR_SHENGYUWANJIA";
    //==============================UIChiSeYaoSai===================================
    public const string STR_CHISEYAOSAI = "STR_CHISEYAOSAI";
    /// <summary>
    /// STR_CHISEYAOSAI, one line above, is a prefix of STR_CHISEYAOSAI_MIAOSHU. The STR_HUODONG
    /// keys split into ones with no underscore after HUODONG (XINXI, TONGJI, JIANGLI) and
    /// STR_HUODONG_TIME with one.
    /// </summary>
    public const string STR_HUODONGXINXI = "STR_HUODONGXINXI";
    public const string STR_HUODONGTONGJI = "STR_HUODONGTONGJI";
    public const string STR_HUODONGJIANGLI = "STR_HUODONGJIANGLI";
    public const string STR_CHISEYAOSAI_MIAOSHU = "STR_CHISEYAOSAI_MIAOSHU";
    public const string STR_JINRUDENGJI = "STR_JINRUDENGJI";
    public const string STR_HUODONG_TIME = "STR_HUODONG_TIME";
    public const string STR_SHENGYUSHIJIAN = "STR_SHENGYUSHIJIAN";
    /// <summary>
    /// STR_RUCHANG_TIME, STR_OPEN_TIME and STR_HUODONG_TIME all end in _TIME and are separate keys.
    /// </summary>
    public const string STR_RUCHANG_TIME = "STR_RUCHANG_TIME";
    public const string STR_OPEN_TIME = "STR_OPEN_TIME";
    /// <summary>
    /// STR_LAST_NUM ends the block; STR_THEARCHY_LASTNUM later omits the inner underscore and is a
    /// different value.
    /// </summary>
    public const string STR_LAST_NUM = "STR_LAST_NUM";
    
    //==============================UICopyResultUI===================================
    public const string STR_ZUIGAODEFEN = "STR_ZUIGAODEFEN";
    /// <summary>
    /// STR_WODEJIFEN and STR_ZUIGAODEFEN, one line above, form the copy-result pair.
    /// </summary>
    public const string STR_WODEJIFEN = "STR_WODEJIFEN";

    //==============================UIActivityList===================================
    public const string STR_WEIWANCHENG = "STR_WEIWANCHENG";
    /// <summary>
    /// SHULIANG_YI and SHULIANG_WAN share a prefix; STR_WANCHENG below is the ending of
    /// STR_WEIWANCHENG and STR_YIWANCHENG but a key of its own.
    /// </summary>
    public const string STR_SHULIANG_YI = "STR_SHULIANG_YI";
    public const string STR_SHULIANG_WAN = "STR_SHULIANG_WAN";
    public const string STR_YIWANCHENG = "STR_YIWANCHENG";
    /// <summary>
    /// YIJIHUO and YIPEIDAI share the YI start with YIWANCHENG; each is matched only as a whole.
    /// </summary>
    public const string STR_YIJIHUO = "STR_YIJIHUO";
    public const string STR_YIPEIDAI = "STR_YIPEIDAI";
    public const string STR_WANCHENG = "STR_WANCHENG";

    //==============================UIRecruit===================================
    public const string STR_YONGZHE_LEVEL = "STR_YONGZHE_LEVEL";
    /// <summary>
    /// Thirteen STR_YONGZHE_ keys, starting one line above.
    /// </summary>
    public const string STR_YONGZHE_TUIZHAN = "STR_YONGZHE_TUIZHAN";
    public const string STR_YONGZHE_TITLE = "STR_YONGZHE_TITLE";
    public const string STR_YONGZHE_CONTEXT = "STR_YONGZHE_CONTEXT";
    public const string STR_YONGZHE_SHENGYU = "STR_YONGZHE_SHENGYU";
    /// <summary>
    /// HIGHSORE and MYSCORE differ in more than their first word; name and value match each other
    /// in each case.
    /// </summary>
    public const string STR_YONGZHE_HIGHSORE = "STR_YONGZHE_HIGHSORE";
    public const string STR_YONGZHE_MYSCORE = "STR_YONGZHE_MYSCORE";
    public const string STR_YONGZHE_MAPBEGIN = "STR_YONGZHE_MAPBEGIN";
    /// <summary>
    /// Five KILL keys close the block; KILLBOSS is the ending of KILLREDBOSS and KILLDIAOQIAOBOSS,
    /// but all three are separate values.
    /// </summary>
    public const string STR_YONGZHE_KILLDIAOQIAOBOSS = "STR_YONGZHE_KILLDIAOQIAOBOSS";
    public const string STR_YONGZHE_KILLDOOR = "STR_YONGZHE_KILLDOOR";
    public const string STR_YONGZHE_KILLBLACKMONSTER = "STR_YONGZHE_KILLBLACKMONSTER";
    public const string STR_YONGZHE_KILLBOSS = "STR_YONGZHE_KILLBOSS";
    public const string STR_YONGZHE_KILLREDBOSS = "STR_YONGZHE_KILLREDBOSS";

    //==============================UIXingChen===================================
    public const string STR_XINGCHEN_TITLE = "STR_XINGCHEN_TITLE";
    /// <summary>
    /// The UIXingChen block mixes TIP, color and CAIJI keys under one prefix.
    /// </summary>
    public const string STR_XINGCHEN_CONTEXT = "STR_XINGCHEN_CONTEXT";
    public const string STR_XINGCHEN_TIP1 = " STR_XINGCHEN_TIP1";
    public const string STR_XINGCHEN_TIP2 = " STR_XINGCHEN_TIP2";
    /// <summary>
    /// GREEN, JIN, BLUE and CUICAN are four XINGCHEN keys; GREEN and BLUE hold values different
    /// from the STR_GUAJI_ and STR_Common_ color keys.
    /// </summary>
    public const string STR_XINGCHEN_GREEN = "STR_XINGCHEN_GREEN";
    public const string STR_XINGCHEN_JIN = "STR_XINGCHEN_JIN";
    public const string STR_XINGCHEN_BLUE = "STR_XINGCHEN_BLUE";
    public const string STR_XINGCHEN_CUICAN = "STR_XINGCHEN_CUICAN";
    public const string STR_XINGCHEN_SHENYU = "STR_XINGCHEN_SHENYU";
    /// <summary>
    /// CAIJINUM precedes four numbered CAIJITIP keys, 1 to 4; CAIJI is a prefix of all five.
    /// </summary>
    public const string STR_XINGCHEN_CAIJINUM = "STR_XINGCHEN_CAIJINUM";
    public const string STR_XINGCHEN_CAIJITIP1 = "STR_XINGCHEN_CAIJITIP1";
    public const string STR_XINGCHEN_CAIJITIP2 = "STR_XINGCHEN_CAIJITIP2";
    public const string STR_XINGCHEN_CAIJITIP3 = "STR_XINGCHEN_CAIJITIP3";
    public const string STR_XINGCHEN_CAIJITIP4 = "STR_XINGCHEN_CAIJITIP4";

    //==============================UIMoHun===================================
    public const string STR_MOHUN_TIP = "STR_MOHUN_TIP";
    /// <summary>
    /// The JILV keys are declared as 2, 3, 4 and then 1; the digit in each literal, not the
    /// declaration order, tells them apart.
    /// </summary>
    public const string STR_MOHUN_JILV2 = "STR_MOHUN_JILV2";
    public const string STR_MOHUN_JILV3 = "STR_MOHUN_JILV3";
    public const string STR_MOHUN_JILV4 = "STR_MOHUN_JILV4";
    public const string STR_MOHUN_JILV1 = "STR_MOHUN_JILV1";
    /// <summary>
    /// STR_MOHUN_JIHUO and STR_MOHUN_SUCCESSJILV close the first MOHUN group; more STR_MOHUN_ keys
    /// sit in the next block.
    /// </summary>
    public const string STR_MOHUN_JIHUO = "STR_MOHUN_JIHUO";
    public const string STR_MOHUN_SUCCESSJILV = "STR_MOHUN_SUCCESSJILV";

    //==============================UINvshen===================================
    public const string STR_NVSHEN_ZANMEI1 = "STR_NVSHEN_ZANMEI1";
    /// <summary>
    /// The UINvshen heading mixes STR_NVSHEN_, STR_ACTIVITY_, STR_MOHUN_ and STR_SHUXING_ keys.
    /// ZANMEI1 and ZANMEI2 are numbered siblings, and ZANMEGET below differs from both by more than
    /// a digit.
    /// </summary>
    public const string STR_NVSHEN_ZANMEI2 = "STR_NVSHEN_ZANMEI2";
    public const string STR_NVSHEN_FREE = "STR_NVSHEN_FREE";
    public const string STR_ACTIVITY_ENTER = "STR_ACTIVITY_ENTER";
    public const string STR_MOHUN_NAME = "STR_MOHUN_NAME";
    public const string STR_MOHUN_DENGJIE = "STR_MOHUN_DENGJIE";
    /// <summary>
    /// Three STR_SHUXING_ keys; none shares a value with STR_SHANGHAIJIACHENG or the MEILAN
    /// JIACHENG keys.
    /// </summary>
    public const string STR_SHUXING_SHANGHAI = "STR_SHUXING_SHANGHAI";
    public const string STR_SHUXING_ZHIMING = "STR_SHUXING_ZHIMING";
    public const string STR_SHUXING_MOSHEN = "STR_SHUXING_MOSHEN";
    /// <summary>
    /// FIRE, VIP and DIANHUO extend the MOHUN keys; STR_MOHUN_NAME and STR_MOHUN_DENGJIE above
    /// belong to the same prefix though placed under another heading.
    /// </summary>
    public const string STR_MOHUN_FIRE = "STR_MOHUN_FIRE";
    public const string STR_MOHUN_VIP = "STR_MOHUN_VIP";
    public const string STR_MOHUN_DIANHUO = "STR_MOHUN_DIANHUO";
    public const string STR_NVSHEN_ZANMEGET = "STR_NVSHEN_ZANMEGET";

    //==============================UIOtherRoleInfo===================================
    public const string STR_OTHERROLE_NAME = "STR_OTHERROLE_NAME";
    /// <summary>
    /// Twelve STR_OTHERROLE_ keys, starting one line above, use mostly English stems; DODGE and
    /// STR_JIADIAN_SHANBI are separate values.
    /// </summary>
    public const string STR_OTHERROLE_PEIOU = "STR_OTHERROLE_PEIOU";
    public const string STR_OTHERROLE_LEVEL = "STR_OTHERROLE_LEVEL";
    public const string STR_OTHERROLE_PK = "STR_OTHERROLE_PK";
    public const string STR_OTHERROLE_LIFE = "STR_OTHERROLE_LIFE";
    public const string STR_OTHERROLE_MAGIC = "STR_OTHERROLE_MAGIC";
    /// <summary>
    /// MAGICATTACK and MAGICDEFENSE share MAGIC with STR_OTHERROLE_MAGIC, which is a prefix of
    /// both.
    /// </summary>
    public const string STR_OTHERROLE_MAGICATTACK = "STR_OTHERROLE_MAGICATTACK";
    public const string STR_OTHERROLE_PHYSICATTACK = "STR_OTHERROLE_PHYSICATTACK";
    public const string STR_OTHERROLE_PHYSICDEFENSE = "STR_OTHERROLE_PHYSICDEFENSE";
    public const string STR_OTHERROLE_MAGICDEFENSE = "STR_OTHERROLE_MAGICDEFENSE";
    public const string STR_OTHERROLE_MINGZHONG = "STR_OTHERROLE_MINGZHONG";
    public const string STR_OTHERROLE_DODGE = "STR_OTHERROLE_DODGE";

    //==============================UIVIPCopy===================================
    public const string STR_SAODANG_TIAOJIAN = "STR_SAODANG_TIAOJIAN";
    /// <summary>
    /// STR_SAODANG_TIAOJIAN, one line above, is the leading part of STR_SAODANG_TIAOJIAN_INFO
    /// declared earlier; STR_PINGFEN and STR_ONEKEYLINGQU have no area segment.
    /// </summary>
    public const string STR_PINGFEN = "STR_PINGFEN";
    public const string STR_ONEKEYLINGQU = "STR_ONEKEYLINGQU";
    public const string STR_JIANGLI_LABEL = "STR_JIANGLI_LABEL";

    //==============================UIZhanYINLINGQU===================================
    public const string STR_ZHANYIN_DIC = "STR_ZHANYIN_DIC"; //战印路线
    /// <summary>
    /// The two ZHANYIN keys share a prefix; STR_ChongZhi_MUBIAO under the next heading ends in the
    /// same word but is a different value.
    /// </summary>
    public const string STR_ZHANYIN_MUBIAO = "STR_ZHANYIN_MUBIAO";//目标

    //==============================UIChongZhi===================================
    public const string STR_ChongZhi_MUBIAO = "STR_ChongZhi_MUBIAO";//目标

    //==============================UIRuleExplain===================================
    public const string STR_ShiLina_ShuoMing = "STR_ShiLina_ShuoMing";

    //==============================UIActivityTips===================================
    public const string STR_ActivityTips_ChiSe = "STR_ActivityTips_ChiSe";
    /// <summary>
    /// Five STR_ActivityTips_ keys sit here. More sit under later headings (LeagueArena through
    /// LongBao, LostCity and LostTower, HYSY, ChengZhan_KuaFu and ShengYan_KuaFu), so this block is
    /// not the full set.
    /// </summary>
    public const string STR_ActivityTips_TieXue = "STR_ActivityTips_TieXue";
    public const string STR_ActivityTips_BingHuo = "STR_ActivityTips_BingHuo";
    public const string STR_ActivityTips_KaoHuo = "STR_ActivityTips_KaoHuo";
    public const string STR_ActivityTips_DaTi = "STR_ActivityTips_DaTi";

    //==============================KaoHuoUI===================================
    public const string STR_KaoHuo_ShuoMing = "STR_KaoHuo_ShuoMing ";//烤火说明

    //==============================DaTiUI===================================
    public const string STR_DaTi_ShuoMing = "STR_DaTi_ShuoMing";//答题说明

    //==============================TieXueUI/BingHuoUI===================================

    public const string STR_IronBlood_JoinBlue = "STR_IronBlood_JoinBlue";
    /// <summary>
    /// Two prefixes, IronBlood and BingHuo, each carry JoinBlue and JoinRed; the four values differ
    /// only in those two words.
    /// </summary>
    public const string STR_IronBlood_JoinRed = "STR_IronBlood_JoinRed";
    public const string STR_BingHuo_JoinBlue = "STR_BingHuo_JoinBlue";
    public const string STR_BingHuo_JoinRed = "STR_BingHuo_JoinRed";


    //==============================SevenDayPanel===================================
    public const string STR_HAPPYDAY_TIP = "STR_HAPPYDAY_TIP";
    /// <summary>
    /// SUMMERRULE_TIP and SUMMERTIP_TIP both end in _TIP; STR_ZHIGOU_TIP here and STR_ZHIGOU_HINT
    /// further down are separate keys.
    /// </summary>
    public const string STR_SUMMERRULE_TIP = "STR_SUMMERRULE_TIP";
    public const string STR_SUMMERTIP_TIP = "STR_SUMMERTIP_TIP";
    public const string STR_ZHIGOU_TIP = "STR_ZHIGOU_TIP";

    //==============================UILuoLanShengYanExplain===================================
    public const string STR_LUOLANSHENGYAN_SHUOMING = "STR_LUOLANSHENGYAN_SHUOMING";
    /// <summary>
    /// These STR_ActivityTips_ keys sit under a heading that names another panel; the heading has
    /// no effect on their use.
    /// </summary>
    public const string STR_ActivityTips_LeagueArena = "STR_ActivityTips_LeagueArena";//联赛竞技场
    public const string STR_ActivityTips_JingPai = "STR_ActivityTips_JingPai";//斗魂竞技
    public const string STR_ActivityTips_ChengZhan = "STR_ActivityTips_ChengZhan";//圣剑争霸
    public const string STR_ActivityTips_ShengYan = "STR_ActivityTips_ShengYan";//洛兰生焰
    /// <summary>
    /// KaLiMa and LongBao close this run of tips keys.
    /// </summary>
    public const string STR_ActivityTips_KaLiMa = "STR_ActivityTips_KaLiMa";
    public const string STR_ActivityTips_LongBao = "STR_ActivityTips_LongBao";

    //==============================UITianShiShiLianExplain===================================
    public const string STR_TIANSHISHILIAN_SHUOMING = "STR_TIANSHISHILIAN_SHUOMING";

    //==============================UIMercuryMount===================================
    public const string STR_MOUNT_ALLDEFANCE = "STR_MOUNT_ALLDEFANCE";//防御
    /// <summary>
    /// STR_MOUNT_MINGZHONG and STR_MOUNT_SHANBI share stems with the JIADIAN attribute keys but
    /// hold their own values.
    /// </summary>
    public const string STR_MOUNT_MINGZHONG = "STR_MOUNT_MINGZHONG";//命中
    public const string STR_MOUNT_SHANBI = "STR_MOUNT_SHANBI";//闪避


    //==============================UIFuliCenterPanel===================================
    public const string STR_FULIHAPPY_HINT = "STR_FULIHAPPY_HINT";//福利的贺顶部UI的提示

    //==============================UILostCity===================================
    public const string STR_ActivityTips_LostCity = "STR_ActivityTips_LostCity";
    /// <summary>
    /// LostTower follows LostCity; the two values differ only in their last word.
    /// </summary>
    public const string STR_ActivityTips_LostTower = "STR_ActivityTips_LostTower";

    //==============================UICurrencyConversionInfoPanel===================================
    public const string STR_SHIMINGZHI_SHOW = "STR_SHIMINGZHI_SHOW";//绑定钻展示
    /// <summary>
    /// SHIMINGZHI_SHOW, one line above, and SHIMINGZHI_TIP differ only in their last part.
    /// </summary>
    public const string STR_SHIMINGZHI_TIP = "STR_SHIMINGZHI_TIP";//绑定钻提示

    //==============================UIWoDeBaoWuPanel===================================
    public const string STR_JULONGBAOZANG_TIP = "STR_JULONGBAOZANG_TIP";

    //==============================UIRitualMaster===================================
    public const string STR_FIGHTTEAMSKILL_TIPS = "STR_FIGHTTEAMSKILL_TIPS";//公会技能至少需要保留一项提示
    /// <summary>
    /// FIGHTTEAMSKILL_TIPS and FIGHTTEAMSKILL_HINT differ only in the final word, so changing one
    /// does not affect the other.
    /// </summary>
    public const string STR_FIGHTTEAMSKILL_HINT = "STR_FIGHTTEAMSKILL_HINT";//公会技能开启提示

    /// <summary>
    /// STR_REDBAG_TIPS stands alone here; the three STR_REDBAG_CHAT_ keys sit further down under
    /// the QinMiDu heading.
    /// </summary>
    public const string STR_REDBAG_TIPS = "STR_REDBAG_TIPS";

    //=================================UITencentPlatformPanel============================
    public const string STR_TENCENT_USE_PRO_TITLE = "STR_TENCENT_USE_PRO_TITLE";
    public const string STR_TENCENT_USE_PRO_CONTENT = "STR_TENCENT_USE_PRO_CONTENT";
    public const string STR_TENCENT_USE_PRO_REFUSE = "STR_TENCENT_USE_PRO_REFUSE";
    public const string STR_TENCENT_USE_PRO_HINT = "STR_TENCENT_USE_PRO_HINT";
    /// <summary>
    /// STR_ActivityTips_HYSY is placed with the four USE_PRO keys above, under their heading,
    /// though it shares their prefix only up to STR_.
    /// </summary>
    public const string STR_ActivityTips_HYSY = "STR_ActivityTips_HYSY";

    //==============================AutoActivityGenJi===================================
    public const string STR_BOOM_TITLE = "STR_BOOM_TITLE";
    /// <summary>
    /// The AutoActivityGenJi heading holds seven STR_BOOM_ keys, starting one line above, then
    /// three keys with other prefixes.
    /// </summary>
    public const string STR_BOOM_OPENLEVEL = "STR_BOOM_OPENLEVEL";
    public const string STR_BOOM_MAXLEVEL = "STR_BOOM_MAXLEVEL";
    public const string STR_BOOM_TIPS = "STR_BOOM_TIPS";
    public const string STR_BOOM_BUTTONLABEL = "STR_BOOM_BUTTONLABEL";

    /// <summary>
    /// ADDEXP and ADDNONE share the ADD part; neither is a prefix of the other.
    /// </summary>
    public const string STR_BOOM_ADDEXP = "STR_BOOM_ADDEXP";
    public const string STR_BOOM_ADDNONE = "STR_BOOM_ADDNONE";
    /// <summary>
    /// STR_BangGongFuLi, STR_QJZL_HINT and STR_RANK_STAR follow the BOOM keys; STR_RANK_STAR shares
    /// the STR_RANK_ prefix with the ranking keys elsewhere.
    /// </summary>
    public const string STR_BangGongFuLi = "STR_BangGongFuLi";
    public const string STR_QJZL_HINT = "STR_QJZL_HINT";
    public const string STR_RANK_STAR = "STR_RANK_STAR";
    
    //==============================UIZhuLIng============================
    public const string STR_ZHULING_SINGLE = "STR_ZHULING_SINGLE";
    /// <summary>
    /// STR_ZHULING_ keys fill the start of this block; SINGLE and AUTO, and CHANGE and CANCEL, are
    /// separate pairs.
    /// </summary>
    public const string STR_ZHULING_AUTO = "STR_ZHULING_AUTO";
    public const string STR_ZHULING_TIP = "STR_ZHULING_TIP";
    public const string STR_ZHULING_HINT = "STR_ZHULING_HINT";
    public const string STR_ZHULING_TOTAL = "STR_ZHULING_TOTAL";
    public const string STR_ZHULING_RANK = "STR_ZHULING_RANK";
    public const string STR_ZHULING_COST = "STR_ZHULING_COST";
    public const string STR_ZHULING_CHANGE = "STR_ZHULING_CHANGE";
    public const string STR_ZHULING_CANCEL = "STR_ZHULING_CANCEL";
    /// <summary>
    /// STR_LEVEL and STR_RANK have no area segment; STR_RANK is a prefix of every STR_RANK_ key in
    /// the class.
    /// </summary>
    public const string STR_LEVEL = "STR_LEVEL";
    public const string STR_RANK = "STR_RANK";
    /// <summary>
    /// LIMIT and BUYGOOD close the ZHULING group before the error keys.
    /// </summary>
    public const string STR_ZHULING_LIMIT = "STR_ZHULING_LIMIT";
    public const string STR_ZHULING_BUYGOOD = "STR_ZHULING_BUYGOOD";
    /// <summary>
    /// Nine STR_ERROR_ keys follow. STR_ERROR_ is shared with many other areas (LOSTCITY, SURFACE,
    /// TEAM, CANGKU and more), so the prefix alone does not tell which area a key belongs to.
    /// </summary>
    public const string STR_ERROR_FAILURE_ZHULING = "STR_ERROR_FAILURE_ZHULING";
    public const string STR_ERROR_NOGOODENOUGH= "STR_ERROR_NOGOODENOUGH";
    /// <summary>
    /// Three CUT keys, for GOLD, DIAMOND and GOOD, share the STR_ERROR_FAILURE_CUT prefix.
    /// </summary>
    public const string STR_ERROR_FAILURE_CUTGOLD = "STR_ERROR_FAILURE_CUTGOLD";
    public const string STR_ERROR_FAILURE_CUTDIAMOND = "STR_ERROR_FAILURE_CUTDIAMOND";
    public const string STR_ERROR_FAILURE_CUTGOOD = "STR_ERROR_FAILURE_CUTGOOD";
    public const string STR_ERROR_FAILURE_REQUEST = "STR_ERROR_FAILURE_REQUEST";
    /// <summary>
    /// The two MAX_ZHULING keys differ in VALUE and RANK; STR_ERROR_XML_ZHULING has the later
    /// STR_ERROR_XML as its leading part.
    /// </summary>
    public const string STR_ERROR_MAX_ZHULINGVALUE = "STR_ERROR_MAX_ZHULINGVALUE";
    public const string STR_ERROR_MAX_ZHULINGRANK = "STR_ERROR_MAX_ZHULINGRANK";
    public const string STR_ERROR_XML_ZHULING = "STR_ERROR_XML_ZHULING";
    /// <summary>
    /// STR_PERCENT and STR_ZHULING_FINISH close the block; FINISH does not match the
    /// STR_TASK_FINISH_ keys.
    /// </summary>
    public const string STR_PERCENT = "STR_PERCENT";
    public const string STR_ZHULING_FINISH = "STR_ZHULING_FINISH";
    //==============================UIMingYuan_ClientLogicMrg============================
    public const string STR_ERROR_SYSTEMOPEN = "STR_ERROR_SYSTEMOPEN";
    /// <summary>
    /// STR_ERROR_ISKUAFU and STR_ERROR_NOOPEN sit with STR_ERROR_SYSTEMOPEN one line above; NOOPEN
    /// is also the ending of several area-specific keys, each with its own value.
    /// </summary>
    public const string STR_ERROR_ISKUAFU = "STR_ERROR_ISKUAFU";
    public const string STR_ERROR_NOOPEN= "STR_ERROR_NOOPEN";
    /// <summary>
    /// STR_LING_XIN_FEN_MO_NAME keeps underscores between every syllable, unlike the keys around
    /// it.
    /// </summary>
    public const string STR_LING_XIN_FEN_MO_NAME = "STR_LING_XIN_FEN_MO_NAME";
    //==============================UIAreanOpponentPanel============================
    public const string STR_THEARCHY_TITLE = "STR_THEARCHY_TITLE";
    /// <summary>
    /// STR_THEARCHY_ keys are spread across several headings (this block, the rank block, the
    /// arena-setting block and single keys later), so a search by prefix finds them all.
    /// </summary>
    public const string STR_THEARCHY_LASTNUM = "STR_THEARCHY_LASTNUM";
    public const string STR_THEARCHY_NEXTTIME = "STR_THEARCHY_NEXTTIME";
    public const string STR_THEARCHY_COUNT = "STR_THEARCHY_COUNT";
    public const string STR_THEARCHY_CANGKUFULL = "STR_THEARCHY_CANGKUFULL";
    /// <summary>
    /// BUYCONIFRM and ONCECONIFRM share an ending with TENCONIFRM in the arena-setting block; the
    /// spelling is the same in each name and value.
    /// </summary>
    public const string STR_THEARCHY_BUYCONIFRM = "STR_THEARCHY_BUYCONIFRM";
    public const string STR_THEARCHY_ONCECONIFRM = "STR_THEARCHY_ONCECONIFRM";
    public const string STR_THEARCHY_SCORE = "STR_THEARCHY_SCORE";
    /// <summary>
    /// STR_ERROR_TOKEN_LOSE sits among the THEARCHY keys but uses the STR_ERROR_ prefix.
    /// </summary>
    public const string STR_ERROR_TOKEN_LOSE = "STR_ERROR_TOKEN_LOSE";
    public const string STR_THEARCHY_OTHERNUM = "STR_THEARCHY_OTHERNUM";
    public const string STR_THEARCHY_TIPS = "STR_THEARCHY_TIPS";
    /// <summary>
    /// STR_SHENDIAN_HINT has a sibling, STR_SHENDIAN_TITLE, under the HolyShield keys.
    /// </summary>
    public const string STR_SHENDIAN_HINT = "STR_SHENDIAN_HINT";
    //==============================UIAreanRankPanel============================
    public const string STR_THEARCHY_RECORD = "STR_THEARCHY_RECORD";
    /// <summary>
    /// The RANK keys of the arena rank block start one line above with RECORD; RANKNICK, RANKNAME
    /// and RANKTITLE differ only in their last word.
    /// </summary>
    public const string STR_THEARCHY_RANKNICK = "STR_THEARCHY_RANKNICK";
    public const string STR_THEARCHY_RANKNAME = "STR_THEARCHY_RANKNAME";
    public const string STR_THEARCHY_RANKTITLE = "STR_THEARCHY_RANKTITLE";
    public const string STR_THEARCHY_RANKAWARDTITLE = "STR_THEARCHY_RANKAWARDTITLE";
    public const string STR_THEARCHY_RANKSCORE = "STR_THEARCHY_RANKSCORE";
    public const string STR_THEARCHY_RANKTIPS = "STR_THEARCHY_RANKTIPS";
    /// <summary>
    /// STR_RANK_FIRST and STR_RANK_SECOND use the general STR_RANK_ prefix, not STR_THEARCHY_.
    /// </summary>
    public const string STR_RANK_FIRST = "STR_RANK_FIRST";
    public const string STR_RANK_SECOND = "STR_RANK_SECOND";

    //==============================UIArenaSetting============================
    public const string STR_ERROR_WORKBUSY = "STR_ERROR_WORKBUSY";
    /// <summary>
    /// The UIArenaSetting heading mixes STR_ERROR_, STR_THEARCHY_, STR_CURRENCY_, STR_TRADE_ and
    /// STR_SDZG_ keys.
    /// </summary>
    public const string STR_THEARCHY_RATETIPS = "STR_THEARCHY_RATETIPS";
    /// <summary>
    /// CURRENCY_KEY and CURRENCY_ELITE have a later sibling, STR_CURRENCY_GUARDMNEY.
    /// </summary>
    public const string STR_CURRENCY_KEY = "STR_CURRENCY_KEY";
    public const string STR_CURRENCY_ELITE = "STR_CURRENCY_ELITE";
    public const string STR_THEARCHY_TENCONIFRM = "STR_THEARCHY_TENCONIFRM";
    public const string STR_TRADE_MAXPRICE = "STR_TRADE_MAXPRICE";
    /// <summary>
    /// STR_SDZG_Time and STR_SDZG_Rule pair an upper-case prefix with mixed-case endings; the
    /// casing holds in both values.
    /// </summary>
    public const string STR_SDZG_Time = "STR_SDZG_Time";
    public const string STR_SDZG_Rule = "STR_SDZG_Rule";
    /// <summary>
    /// BAGMAX and FULL here, and NOFULL later, are separate THEARCHY values.
    /// </summary>
    public const string STR_THEARCHY_BAGMAX = "STR_THEARCHY_BAGMAX";
    public const string STR_THEARCHY_FULL = "STR_THEARCHY_FULL";
    public const string STR_THEARCHY_BROADCAST = "STR_THEARCHY_BROADCAST";
    public const string STR_THEARCHY_CHAT = "STR_THEARCHY_CHAT";
    /// <summary>
    /// RANKDAOJISHI and RANKMYSCORE share RANK with the rank-block keys above.
    /// </summary>
    public const string STR_THEARCHY_RANKDAOJISHI = "STR_THEARCHY_RANKDAOJISHI";
    public const string STR_THEARCHY_RANKMYSCORE = "STR_THEARCHY_RANKMYSCORE";
    //==============================UIRitualMasterShengDian============================
    public const string STR_ERROR_SUCCESS = "STR_ERROR_SUCCESS";
    /// <summary>
    /// Six SELF and OTHER pairs follow (HELPFULL, CHUANDAOING, CHUANDAOFULL, MAPNOCHUANDAO,
    /// BECHUANDAOFULL, ACTNOCHUANDAO). OTHEROFFLINE, OTHERFIGHTTEAM, OTHERDEADNOCHUANDAO and
    /// OTHERTRANSMAPNOCHUANGONG have no SELF partner.
    /// </summary>
    public const string STR_ERROR_YUNSHICLOSE = "STR_ERROR_YUNSHICLOSE";
    public const string STR_ERROR_SELFHELPFULL = "STR_ERROR_SELFHELPFULL";
    public const string STR_ERROR_OTHEROFFLINE = "STR_ERROR_OTHEROFFLINE";
    public const string STR_ERROR_OTHERFIGHTTEAM = "STR_ERROR_OTHERFIGHTTEAM";
    public const string STR_ERROR_NOFINDTASK = "STR_ERROR_NOFINDTASK";
    public const string STR_ERROR_OTHERHELPFULL = "STR_ERROR_OTHERHELPFULL";
    public const string STR_ERROR_SELFCHUANDAOING = "STR_ERROR_SELFCHUANDAOING";
    public const string STR_ERROR_OTHERCHUANDAOING = "STR_ERROR_OTHERCHUANDAOING";
    public const string STR_ERROR_NOFINDCHUANDAOSET = "STR_ERROR_NOFINDCHUANDAOSET";
    /// <summary>
    /// STR_ERROR_LEVELNOENOUGH also appears as the ending of the LOSTCITY and SURFACE LEVELNOENOUGH
    /// keys, each a separate value.
    /// </summary>
    public const string STR_ERROR_LEVELNOENOUGH = "STR_ERROR_LEVELNOENOUGH";
    public const string STR_ERROR_SELFCHUANDAOFULL = "STR_ERROR_SELFCHUANDAOFULL";
    public const string STR_ERROR_OTHERCHUANDAOFULL = "STR_ERROR_OTHERCHUANDAOFULL";
    public const string STR_ERROR_SELFMAPNOCHUANDAO = "STR_ERROR_SELFMAPNOCHUANDAO";
    public const string STR_ERROR_OTHERMAPNOCHUANDAO = "STR_ERROR_OTHERMAPNOCHUANDAO";
    public const string STR_ERROR_SELFBECHUANDAOFULL = "STR_ERROR_SELFBECHUANDAOFULL";
    public const string STR_ERROR_OTHERBECHUANDAOFULL = "STR_ERROR_OTHERBECHUANDAOFULL";
    public const string STR_ERROR_OTHERDEADNOCHUANDAO = "STR_ERROR_OTHERDEADNOCHUANDAO";
    public const string STR_ERROR_SELFACTNOCHUANDAO = "STR_ERROR_SELFACTNOCHUANDAO";
    public const string STR_ERROR_OTHERACTNOCHUANDAO = "STR_ERROR_OTHERACTNOCHUANDAO";
    /// <summary>
    /// OTHERTRANSMAPNOCHUANGONG ends in CHUANGONG, not CHUANDAO, so it is distinct from the pattern
    /// of its neighbours.
    /// </summary>
    public const string STR_ERROR_OTHERTRANSMAPNOCHUANGONG = "STR_ERROR_OTHERTRANSMAPNOCHUANGONG";

    //=================LostCityMrg.cs==============
    public const string STR_ERROR_LOSTCITY_FAIL = "STR_ERROR_LOSTCITY_FAIL";
    /// <summary>
    /// Eight STR_ERROR_LOSTCITY_ keys, starting one line above; NOOPEN and NOSTART differ in their
    /// last word.
    /// </summary>
    public const string STR_ERROR_LOSTCITY_INVALID = "STR_ERROR_LOSTCITY_INVALID";
    public const string STR_ERROR_LOSTCITY_NOOPEN = "STR_ERROR_LOSTCITY_NOOPEN";
    public const string STR_ERROR_LOSTCITY_LEVELNOENOUGH = "STR_ERROR_LOSTCITY_LEVELNOENOUGH";
    public const string STR_ERROR_LOSTCITY_ACTIVITYLOST = "STR_ERROR_LOSTCITY_ACTIVITYLOST";
    public const string STR_ERROR_LOSTCITY_NOSTART = "STR_ERROR_LOSTCITY_NOSTART";
    public const string STR_ERROR_LOSTCITY_NOFIGHTTEAM = "STR_ERROR_LOSTCITY_NOFIGHTTEAM";
    public const string STR_ERROR_LOSTCITY_SELFFULL = "STR_ERROR_LOSTCITY_SELFFULL";
    //==============================UIConsignmentMrg============================
    public const string STR_ERROR_SURFACE_NOFINDGOOD = "STR_ERROR_SURFACE_NOFINDGOOD";
    /// <summary>
    /// The UIConsignmentMrg heading holds keys spelled STR_ERROR_SURFACE_. The first twelve all
    /// begin with NOFIND, and five more NOFIND keys appear further down the block.
    /// </summary>
    public const string STR_ERROR_SURFACE_NOFINDCATEGORIY = "STR_ERROR_SURFACE_NOFINDCATEGORIY";
    public const string STR_ERROR_SURFACE_NOFINDDATA = "STR_ERROR_SURFACE_NOFINDDATA";
    public const string STR_ERROR_SURFACE_NOFINDPARAM = "STR_ERROR_SURFACE_NOFINDPARAM";
    public const string STR_ERROR_SURFACE_NOFINDOCC = "STR_ERROR_SURFACE_NOFINDOCC";
    public const string STR_ERROR_SURFACE_NOFINDSEX = "STR_ERROR_SURFACE_NOFINDSEX";
    public const string STR_ERROR_SURFACE_NOFINDCLASS = "STR_ERROR_SURFACE_NOFINDCLASS";
    public const string STR_ERROR_SURFACE_NOFINDLEVEL = "STR_ERROR_SURFACE_NOFINDLEVEL";
    public const string STR_ERROR_SURFACE_NOFINDSTRENGTH = "STR_ERROR_SURFACE_NOFINDSTRENGTH";
    public const string STR_ERROR_SURFACE_NOFINDINTELLIGENCE = "STR_ERROR_SURFACE_NOFINDINTELLIGENCE";
    public const string STR_ERROR_SURFACE_NOFINDDEXTERITY = "STR_ERROR_SURFACE_NOFINDDEXTERITY";
    public const string STR_ERROR_SURFACE_NOFINDCONSTITUTION = "STR_ERROR_SURFACE_NOFINDCONSTITUTION";

    /// <summary>
    /// In this run, REPEAT is a prefix of REPEATLOAD and UNLOAD of UNLOADSTATEERROR, so a
    /// StartsWith test on the shorter key also matches the longer one.
    /// </summary>
    public const string STR_ERROR_SURFACE_NOOPEN = "STR_ERROR_SURFACE_NOOPEN";
    public const string STR_ERROR_SURFACE_USING = "STR_ERROR_SURFACE_USING";
    public const string STR_ERROR_SURFACE_DBBUSY = "STR_ERROR_SURFACE_DBBUSY";
    public const string STR_ERROR_SURFACE_OVERTIME = "STR_ERROR_SURFACE_OVERTIME";
    public const string STR_ERROR_SURFACE_LEVELNOENOUGH = "STR_ERROR_SURFACE_LEVELNOENOUGH";
    public const string STR_ERROR_SURFACE_REPEAT = "STR_ERROR_SURFACE_REPEAT";
    public const string STR_ERROR_SURFACE_UNLOAD = "STR_ERROR_SURFACE_UNLOAD";
    public const string STR_ERROR_SURFACE_BAGFULL = "STR_ERROR_SURFACE_BAGFULL";
    public const string STR_ERROR_SURFACE_PLATERROR = "STR_ERROR_SURFACE_PLATERROR";
    public const string STR_ERROR_SURFACE_CHIBANGNOOPEN = "STR_ERROR_SURFACE_CHIBANGNOOPEN";
    public const string STR_ERROR_SURFACE_HUNQINOOPEN = "STR_ERROR_SURFACE_HUNQINOOPEN";
    public const string STR_ERROR_SURFACE_REPEATLOAD = "STR_ERROR_SURFACE_REPEATLOAD";
    public const string STR_ERROR_SURFACE_NOCHANGESTATE= "STR_ERROR_SURFACE_NOCHANGESTATE";
    public const string STR_ERROR_SURFACE_UNLOADSTATEERROR = "STR_ERROR_SURFACE_UNLOADSTATEERROR";
    public const string STR_ERROR_SURFACE_STATEERROR= "STR_ERROR_SURFACE_STATEERROR";
    public const string STR_ERROR_SURFACE_INITERROR= "STR_ERROR_SURFACE_INITERROR";
    /// <summary>
    /// POSERROR, POSLIMIT and POSREPEAT share the POS part; NOFINDPOS between them ends in POS
    /// instead.
    /// </summary>
    public const string STR_ERROR_SURFACE_POSERROR = "STR_ERROR_SURFACE_POSERROR";
    public const string STR_ERROR_SURFACE_NOFINDINFO = "STR_ERROR_SURFACE_NOFINDINFO";
    public const string STR_ERROR_SURFACE_POSLIMIT = "STR_ERROR_SURFACE_POSLIMIT";
    public const string STR_ERROR_SURFACE_NOFINDPOS = "STR_ERROR_SURFACE_NOFINDPOS";
    public const string STR_ERROR_SURFACE_NOFINDEQUIPINFO = "STR_ERROR_SURFACE_NOFINDEQUIPINFO";
    public const string STR_ERROR_SURFACE_NOENOUGHCURRENCY = "STR_ERROR_SURFACE_NOENOUGHCURRENCY";
    public const string STR_ERROR_SURFACE_PAYBUSY = "STR_ERROR_SURFACE_PAYBUSY";
    public const string STR_ERROR_SURFACE_NOFINDUNLOADINFO = "STR_ERROR_SURFACE_NOFINDUNLOADINFO";
    public const string STR_ERROR_SURFACE_POSREPEAT = "STR_ERROR_SURFACE_POSREPEAT";
    public const string STR_ERROR_SURFACE_GOODERROR = "STR_ERROR_SURFACE_GOODERROR";
    /// <summary>
    /// NOFINDEQUIP is a prefix of NOFINDEQUIPINFO declared above it; only exact matches keep them
    /// apart.
    /// </summary>
    public const string STR_ERROR_SURFACE_NOFINDEQUIP = "STR_ERROR_SURFACE_NOFINDEQUIP";
    //=======================UITeamSearchMrg================================
    public const string STR_ERROR_TEAM_CANCELOK = "STR_ERROR_TEAM_CANCELOK";
    /// <summary>
    /// Ten STR_ERROR_TEAM_ keys, starting one line above. NEEDLEADER is a prefix of
    /// NEEDLEADERCANCEL, and NONUMBERSELF and NONUMBEROTHER form a pair.
    /// </summary>
    public const string STR_ERROR_TEAM_MATCHOK = "STR_ERROR_TEAM_MATCHOK";
    public const string STR_ERROR_TEAM_NOENOUGH = "STR_ERROR_TEAM_NOENOUGH";
    public const string STR_ERROR_TEAM_ALREADY = "STR_ERROR_TEAM_ALREADY";
    public const string STR_ERROR_TEAM_NEEDLEADER = "STR_ERROR_TEAM_NEEDLEADER";
    public const string STR_ERROR_TEAM_NEEDLEADERCANCEL= "STR_ERROR_TEAM_NEEDLEADERCANCEL";
    public const string STR_ERROR_TEAM_NONUMBERSELF= "STR_ERROR_TEAM_NONUMBERSELF";
    public const string STR_ERROR_TEAM_NONUMBEROTHER = "STR_ERROR_TEAM_NONUMBEROTHER";
    public const string STR_ERROR_TEAM_NOMATCH = "STR_ERROR_TEAM_NOMATCH";
    public const string STR_ERROR_TEAM_NOOPEN = "STR_ERROR_TEAM_NOOPEN";
    //==============================QinMiDu===========================
    public const string STR_QinMiDu_Detail = "STR_QinMiDu_Detail";

    /// <summary>
    /// Three STR_REDBAG_CHAT_ keys follow STR_QinMiDu_Detail under its heading; GETED, GETOVER and
    /// GETBACK all start with GET.
    /// </summary>
    public const string STR_REDBAG_CHAT_GETED = "STR_REDBAG_CHAT_GETED";
    public const string STR_REDBAG_CHAT_GETOVER = "STR_REDBAG_CHAT_GETOVER";
    public const string STR_REDBAG_CHAT_GETBACK = "STR_REDBAG_CHAT_GETBACK";

    //==============================HolyShield============================
    public const string STR_HOLYSHIELD_COSTGOLD = "STR_HOLYSHIELD_COSTGOLD";
    /// <summary>
    /// STR_HOLYSHIELD_ keys run through this block, with STR_AUTOUPGRADE among them; more
    /// HOLYSHIELD keys appear under later headings.
    /// </summary>
    public const string STR_HOLYSHIELD_LEVELMAX = "STR_HOLYSHIELD_LEVELMAX";
    public const string STR_HOLYSHIELD_BASEATTRIBUTE = "STR_HOLYSHIELD_BASEATTRIBUTE";
    public const string STR_HOLYSHIELD_NEXTATTRIBUTE = "STR_HOLYSHIELD_NEXTATTRIBUTE";
    public const string STR_AUTOUPGRADE = "STR_AUTOUPGRADE";
    public const string STR_HOLYSHIELD_COSTTITLE = "STR_HOLYSHIELD_COSTTITLE";
    /// <summary>
    /// Four SHIELD keys share the STR_HOLYSHIELD_SHIELD prefix; DAMAGEABSORPTION and DAMAGEREDUCE
    /// differ only after DAMAGE.
    /// </summary>
    public const string STR_HOLYSHIELD_SHIELDHP = "STR_HOLYSHIELD_SHIELDHP";
    public const string STR_HOLYSHIELD_SHIELDRECOVRY = "STR_HOLYSHIELD_SHIELDRECOVRY";
    public const string STR_HOLYSHIELD_SHIELDDAMAGEABSORPTION = "STR_HOLYSHIELD_SHIELDDAMAGEABSORPTION";
    public const string STR_HOLYSHIELD_SHIELDDAMAGEREDUCE = "STR_HOLYSHIELD_SHIELDDAMAGEREDUCE";
    /// <summary>
    /// STR_ZHIGOU_HINT and the earlier STR_ZHIGOU_TIP share a prefix but hold different values.
    /// </summary>
    public const string STR_ZHIGOU_HINT = "STR_ZHIGOU_HINT";

    /// <summary>
    /// JingLian and JingZhuo each have Help1 and Help2; the four values differ in the stem and the
    /// digit.
    /// </summary>
    public const string STR_JingLian_Help1 = "STR_JingLian_Help1";
    public const string STR_JingLian_Help2 = "STR_JingLian_Help2";
    public const string STR_JingZhuo_Help1 = "STR_JingZhuo_Help1";
    public const string STR_JingZhuo_Help2 = "STR_JingZhuo_Help2";
    public const string STR_AUTOCANCEL = "STR_AUTOCANCEL";
    public const string STR_HOLYSHIELD_BUYGOOD = "STR_HOLYSHIELD_BUYGOOD";
    /// <summary>
    /// STR_ERROR_XML is a prefix of STR_ERROR_XML_ZHULING and differs from STR_XMLError, so the
    /// three are three keys.
    /// </summary>
    public const string STR_ERROR_XML = "STR_ERROR_XML";
    public const string STR_SHENDIAN_TITLE = "STR_SHENDIAN_TITLE";
    /// <summary>
    /// STR_THEARCHY_NOFULL and STR_THEARCHY_FULL, one a suffix of the other, are separate values.
    /// </summary>
    public const string STR_THEARCHY_NOFULL = "STR_THEARCHY_NOFULL";
    public const string STR_EXP_CHANGE = "STR_EXP_CHANGE";//经验找回

    //==============================UIEquipInfoPanel============================

    public const string STR_ERROR_Money_Config_Error = "STR_ERROR_Money_Config_Error";

    //===============================UIFlowerPanel================================
    public const string STR_FLOWER_EFFECT = "STR_FLOWER_EFFECT";

    //===============================UIHolyShieldWin================================
    public const string STR_HOLYSHIELD_NAME = "STR_HOLYSHIELD_NAME";

    //===============================UIReportPanel================================
    public const string STR_Report_Tip = "STR_Report_Tip";
    /// <summary>
    /// STR_Report_Tip, one line above, and these three keys share the STR_Report_ prefix; Success
    /// and Fail form a pair.
    /// </summary>
    public const string STR_Report_Number = "STR_Report_Number";
    public const string STR_Report_Success = "STR_Report_Success";
    public const string STR_Report_Fail = "STR_Report_Fail";

    //===============================UIFlowerPanel================================
    public const string STR_FLOWER_DES1 = "STR_FLOWER_DES1";

    //===============================UIBinFenActivityAwardTipPanel_MergeServer================================
    public const string BINFENACTIVE_AWARD_ATTRIB = "BINFENACTIVE_AWARD_ATTRIB";

    //===============================UIHolyShieldWin================================
    public const string STR_HOLYSHIELD_TIPS = "STR_HOLYSHIELD_TIPS";
    /// <summary>
    /// The HolyShield TIPS and TIPTITLE keys sit under a repeated UIHolyShieldWin heading. The
    /// UIFlowerPanel and HeFuHuoDongXiaoFeiPanel.cs headings also repeat, so one heading's keys can
    /// be split across places.
    /// </summary>
    public const string STR_HOLYSHIELD_TIPTITLE = "STR_HOLYSHIELD_TIPTITLE";

    //===============================UIFlowerPanel================================
    public const string STR_FLOWER_DES2 = "STR_FLOWER_DES2";

    //===============================UIBinFenActivityPanel_MergeServer================================
    public const string BINFEN_TQBOSS_HELPTXT = "BINFEN_TQBOSS_HELPTXT";
    //=======================LostTowerServerFailure===================================
    public const string STR_CANGKU_UNLOCK_SUCCESS = "STR_CANGKU_UNLOCK_SUCCESS";
    /// <summary>
    /// STR_CANGKU_UNLOCK_SUCCESS, one line above, and UNLOCKGRID_SUCCESS differ by the inner word
    /// GRID; both end in _SUCCESS.
    /// </summary>
    public const string STR_CANGKU_UNLOCKGRID_SUCCESS = "STR_CANGKU_UNLOCKGRID_SUCCESS";
    /// <summary>
    /// Five STR_ERROR_CANGKU_ keys; FINISH, NOUSE, FULL and TIME follow TYPEERROR.
    /// </summary>
    public const string STR_ERROR_CANGKU_TYPEERROR = "STR_ERROR_CANGKU_TYPEERROR";
    public const string STR_ERROR_CANGKU_FINISH = "STR_ERROR_CANGKU_FINISH";
    public const string STR_ERROR_CANGKU_NOUSE = "STR_ERROR_CANGKU_NOUSE";
    public const string STR_ERROR_CANGKU_FULL = "STR_ERROR_CANGKU_FULL";
    public const string STR_ERROR_CANGKU_TIME = "STR_ERROR_CANGKU_TIME";
    /// <summary>
    /// SAVEFAIL, NOINLAW, BAG_UNLOCK and USING carry only the STR_ERROR_ prefix. STR_ERROR_USING
    /// differs from STR_Using and STR_ERROR_SURFACE_USING.
    /// </summary>
    public const string STR_ERROR_SAVEFAIL = "STR_ERROR_SAVEFAIL";
    public const string STR_ERROR_NOINLAW = "STR_ERROR_NOINLAW";
    public const string STR_ERROR_BAG_UNLOCK = "STR_ERROR_BAG_UNLOCK";
    public const string STR_ERROR_USING = "STR_ERROR_USING";
    /// <summary>
    /// STR_WORKING_LOCK has no area segment; the CANGKU keys after it use STR_CANGKU_ without
    /// ERROR.
    /// </summary>
    public const string STR_WORKING_LOCK = "STR_WORKING_LOCK";
    public const string STR_CANGKU_NOGIFTBAG = "STR_CANGKU_NOGIFTBAG";
    public const string STR_CANGKU_NOTASKITEM = "STR_CANGKU_NOTASKITEM";
    public const string STR_CANGKU_CONFIRM = "STR_CANGKU_CONFIRM";

    //=======================ArenaTipPanel===================================
    public const string STR_THEARCHY_RANKAWARDTIPS = "STR_THEARCHY_RANKAWARDTIPS";

    //=======================UIJiBenShuXingPanel ===================================
    public const string STR_LingYu_WingLevel = "STR_LingYu_WingLevel";
    /// <summary>
    /// The STR_LingYu_ keys mix mixed-case endings with upper-case ones (AUTOMATICUPGRADE,
    /// UPGRADE); each value keeps the casing of its name.
    /// </summary>
    public const string STR_LingYu_UpgradeTarget = "STR_LingYu_UpgradeTarget";
    public const string STR_LingYu_AUTOMATICUPGRADE = "STR_LingYu_AUTOMATICUPGRADE";
    public const string STR_LingYu_UPGRADE = "STR_LingYu_UPGRADE";
    public const string STR_LingYu_UpgradeGongming = "STR_LingYu_UpgradeGongming";
    /// <summary>
    /// GongmingTargetYes and GongmingTargetNo are split by two other keys; declaration order has no
    /// effect.
    /// </summary>
    public const string STR_LingYu_GongmingTargetYes = "STR_LingYu_GongmingTargetYes";
    public const string STR_LingYu_StopUpgrade = "STR_LingYu_StopUpgrade";
    public const string STR_LingYu_DiamondInsteadMat = "STR_LingYu_DiamondInsteadMat";
    public const string STR_LingYu_GongmingTargetNo = "STR_LingYu_GongmingTargetNo";

    //=======================HeFuHuoDongShangDian.cs ===================================
    public const string STR_HeFuHuoDong_ShangDian_Huodongshijian = "STR_HeFuHuoDong_ShangDian_Huodongshijian";
    /// <summary>
    /// STR_HeFuHuoDong_ keys here carry sub-segments in varying case (ShangDian, denglu,
    /// luolanzhengba); the lower-case segments are part of each value.
    /// </summary>
    public const string STR_HeFuHuoDong_ShangDian_Zhe = "STR_HeFuHuoDong_ShangDian_Zhe";
    public const string STR_HeFuHuoDong_ShangDian_Yishouwan = "STR_HeFuHuoDong_ShangDian_Yishouwan";
    public const string STR_HeFuHuoDong_ShangDian_Kegoumaicishu = "STR_HeFuHuoDong_ShangDian_Kegoumaicishu";
    /// <summary>
    /// denglu_denglulingqu and denglu_lingqu differ by the repeated word; neither is a prefix of
    /// the other.
    /// </summary>
    public const string STR_HeFuHuoDong_denglu_denglulingqu = "STR_HeFuHuoDong_denglu_denglulingqu";
    public const string STR_HeFuHuoDong_denglu_lingqu = "STR_HeFuHuoDong_denglu_lingqu";
    public const string STR_HeFuHuoDong_luolanzhengba_luolanchengzhu = "STR_HeFuHuoDong_luolanzhengba_luolanchengzhu";
    public const string STR_HeFuHuoDong_luolanzhengba_luolanguizu = "STR_HeFuHuoDong_luolanzhengba_luolanguizu";

    //=======================UIFuLiWabaoJiangLiPanel_MergeServer.cs===================================
    public const string STR_PROBABILITY = "STR_PROBABILITY";
    /// <summary>
    /// STR_PROBABILITY, one line above, is a prefix of STR_PROBABILITY_ITEM.
    /// </summary>
    public const string STR_PROBABILITY_ITEM = "STR_PROBABILITY_ITEM";

    //=======================HeFuHuoDongXiaoFeiPanel.cs===================================
    public const string STR_HeFuHuoDong_ActivityTime = "STR_HeFuHuoDong_ActivityTime";
    /// <summary>
    /// ChargeCount and CostCount are prefixes of ChargeCountDes and CostCountDes in the later block
    /// under the same heading name.
    /// </summary>
    public const string STR_HeFuHuoDong_ChargeCount = "STR_HeFuHuoDong_ChargeCount";
    public const string STR_HeFuHuoDong_CostCount = "STR_HeFuHuoDong_CostCount";

    //=======================BagMrg.cs===================================
    public const string STR_WaiGuanQiangHuaDaoJuBuZu = "STR_WaiGuanQiangHuaDaoJuBuZu";
    /// <summary>
    /// Four WaiGuanQiangHua keys, starting one line above, differ only in what follows the shared
    /// stem.
    /// </summary>
    public const string STR_WaiGuanQiangHuaDengJiPeizhiCuoWu = "STR_WaiGuanQiangHuaDengJiPeizhiCuoWu";
    public const string STR_WaiGuanQiangHuaShengXinCuoWu = "STR_WaiGuanQiangHuaShengXinCuoWu";
    public const string STR_WaiGuanQiangHuaDengJiBuZu = "STR_WaiGuanQiangHuaDengJiBuZu";

    //=======================BaseSetting.cs===================================
    public const string STR_HourseLimit = "STR_HourseLimit";
    /// <summary>
    /// STR_HourseLimit, STR_Dbids_Error, STR_Using and STR_Repeat use mixed case and no area
    /// segment; STR_Repeat differs from STR_ERROR_SURFACE_REPEAT.
    /// </summary>
    public const string STR_Dbids_Error = "STR_Dbids_Error";
    public const string STR_Using = "STR_Using";
    public const string STR_Repeat = "STR_Repeat";

    //=======================BaseShuXingMrg.cs===================================
    public const string STR_FuLing_Cost_Config_Error = "STR_FuLing_Cost_Config_Error";
    /// <summary>
    /// The two STR_FuLing_ keys end in _Error with different middle parts.
    /// </summary>
    public const string STR_FuLing_RandomProp_Error = "STR_FuLing_RandomProp_Error";

    //=======================HeFuHuoDongXiaoFeiPanel.cs===================================
    public const string STR_HeFuHuoDong_CostCountDes = "STR_HeFuHuoDong_CostCountDes";
    /// <summary>
    /// ChargeCountDes extends STR_HeFuHuoDong_ChargeCount, just as CostCountDes one line above
    /// extends CostCount.
    /// </summary>
    public const string STR_HeFuHuoDong_ChargeCountDes = "STR_HeFuHuoDong_ChargeCountDes";
    public const string STR_HeFuHuoDong_BangGong = "STR_HeFuHuoDong_BangGong ";
    //=======================ClientLogicMrg.cs===================================
    public const string STR_Fail = "STR_Fail";
    /// <summary>
    /// STR_Fail and STR_Success differ from STR_ERROR_SUCCESS in both prefix and casing; with
    /// case-sensitive comparison they never match each other.
    /// </summary>
    public const string STR_Success = "STR_Success";
    public const string STR_DB_Error = "STR_DB_Error";
    public const string STR_NoComplete = "STR_NoComplete";
    public const string STR_GetAward = "STR_GetAward";
    public const string STR_NoGiftData = "STR_NoGiftData";
    /// <summary>
    /// STR_XMLError is a third XML-related key beside STR_ERROR_XML and STR_ERROR_XML_ZHULING, with
    /// its own value.
    /// </summary>
    public const string STR_XMLError = "STR_XMLError";
    public const string STR_WithoutTime = "STR_WithoutTime";

    //=======================LuoLanZhengBaRankDes.cs===================================
    public const string STR_HeFuLuoLanZhengBa_JiangLi = "STR_HeFuLuoLanZhengBa_JiangLi";

    //=======================TeamStoreRankDesPanel.cs===================================
    public const string STR_RANK_NOPRESON = "STR_RANK_NOPRESON";
    /// <summary>
    /// STR_RANK_NOPRESON, one line above, and STR_RANK_POS share the STR_RANK_ prefix with the
    /// other ranking keys.
    /// </summary>
    public const string STR_RANK_POS = "STR_RANK_POS";

    //=======================HeFuHuoDongGuiZeTipsPanel.cs===================================
    public const string STR_HeFuShangDianGuiZeDes = "STR_HeFuShangDianGuiZeDes";

    //=======================LuoLanZhengBaGuiZeDes.cs===================================
    public const string STR_HeFuLuoLanZhengBaGuiZeDes = "STR_HeFuLuoLanZhengBaGuiZeDes";

    //=======================UIEpigraph_JinjieMrg.cs===================================
    public const string STR_EpigraphJinJie_TipDes = "STR_EpigraphJinJie_TipDes";

    //=======================HeFuHuoDongBossZhanDesPanel.cs===================================
    public const string STR_HeFuHuoDong_BossZhanDesc = "STR_HeFuHuoDong_BossZhanDesc ";

    //=======================BullenBoradCastMrg.cs===================================
    public const string TEXT_MERGE_ACTIVITY_BOSS_BULLETIN = "TEXT_MERGE_ACTIVITY_BOSS_BULLETIN ";

    //=======================UIBinFenHuoDongGetPanel_MergeServer.cs===================================
    public const string BINFEN_GETGIFT_HELPTXT = "BINFEN_GETGIFT_HELPTXT";

    //=======================UIHeFuHuoDongBossZhanPanel.cs===================================
    public const string STR_HeFuHuoDong_BossZhanHelp = "STR_HeFuHuoDong_BossZhanHelp ";
    /// <summary>
    /// ZhanMengHuoDongGuiZe and BossGuiZeMiaoShu sit under the BossZhanPanel heading; only the
    /// STR_HeFuHuoDong_ prefix ties them together.
    /// </summary>
    public const string STR_HeFuHuoDong_ZhanMengHuoDongGuiZe = "STR_HeFuHuoDong_ZhanMengHuoDongGuiZe";

    public const string STR_HeFuHuoDong_BossGuiZeMiaoShu = "STR_HeFuHuoDong_BossGuiZeMiaoShu";

    //=======================ChengHaoYuLanPanel.cs===================================
    public const string STR_ChengHao_DieJiaMiaoShu = "STR_ChengHao_DieJiaMiaoShu";

    //=======================UIShenGeJueXingPanel.cs===================================
    public const string STR_ShenGeJueXing_Title_Shuxing = "STR_ShenGeJueXing_Title_Shuxing";
    /// <summary>
    /// The STR_ShenGeJueXing_ keys run through this block and three more headings. Title_Shuxing,
    /// one line above, starts a run of three Title_ keys.
    /// </summary>
    public const string STR_ShenGeJueXing_Title_Shengji = "STR_ShenGeJueXing_Title_Shengji";
    public const string STR_ShenGeJueXing_Title_Tupo = "STR_ShenGeJueXing_Title_Tupo";
    /// <summary>
    /// JueXingJieShu and the keys after it use mixed-case pinyin segments; the value must match the
    /// name's casing exactly.
    /// </summary>
    public const string STR_ShenGeJueXing_JueXingJieShu = "STR_ShenGeJueXing_JueXingJieShu";
    public const string STR_ShenGeJueXing_WeiHuJueXingStateDes = "STR_ShenGeJueXing_WeiHuJueXingStateDes";
    public const string STR_ShenGeJueXing_JiChuShuXing = "STR_ShenGeJueXing_JiChuShuXing";
    public const string STR_ShenGeJueXing_ZhanDouShengXiaoShuXing = "STR_ShenGeJueXing_ZhanDouShengXiaoShuXing";
    public const string STR_ShenGeJueXing_JueXingXiaoHao = "STR_ShenGeJueXing_JueXingXiaoHao";
    public const string STR_ShenGeJueXing_JueXing = "STR_ShenGeJueXing_JueXing";
    public const string STR_ShenGeJueXing_JueXingGouXuanTiShi = "STR_ShenGeJueXing_JueXingGouXuanTiShi";
    public const string STR_ShenGeJueXing_ZiDongTiSheng = "STR_ShenGeJueXing_ZiDongTiSheng";
    public const string STR_ShenGeJueXing_TiShengXiaoGuo = "STR_ShenGeJueXing_TiShengXiaoGuo";
    public const string STR_ShenGeJueXing_JinJieXiaoHao = "STR_ShenGeJueXing_JinJieXiaoHao";
    public const string STR_ShenGeJueXing_JinJie = "STR_ShenGeJueXing_JinJie";
    public const string STR_ShenGeJueXing_ShenGeYaZhiDes = "STR_ShenGeJueXing_ShenGeYaZhiDes";
    public const string STR_ShenGeJueXing_NoOpenClickTip = "STR_ShenGeJueXing_NoOpenClickTip";
    public const string STR_ShenGeJueXing_NoOpenClickShengJiOrTuPo = "STR_ShenGeJueXing_NoOpenClickShengJiOrTuPo";
    /// <summary>
    /// Three UISkill keys follow; UISkillWeiJiHuo and UISkillYiJiHuo differ only in their middle
    /// word.
    /// </summary>
    public const string STR_ShenGeJueXing_UISkillTipDes = "STR_ShenGeJueXing_UISkillTipDes";
    public const string STR_ShenGeJueXing_UISkillWeiJiHuo = "STR_ShenGeJueXing_UISkillWeiJiHuo";
    public const string STR_ShenGeJueXing_UISkillYiJiHuo = "STR_ShenGeJueXing_UISkillYiJiHuo";
    public const string STR_ShenGeJueXing_CaiLiaoBuZu = "STR_ShenGeJueXing_CaiLiaoBuZu";
    public const string STR_ShenGeJueXing_YiShengZhiManJi = "STR_ShenGeJueXing_YiShengZhiManJi";
    public const string STR_ShenGeJueXing_NoCanTuPo = "STR_ShenGeJueXing_NoCanTuPo";
    public const string STR_ShenGeJueXing_JueXingNoOpenTip = "STR_ShenGeJueXing_JueXingNoOpenTip";
    public const string STR_ShenGeJueXing_LingliBuZu = "STR_ShenGeJueXing_LingliBuZu";
    public const string STR_ShenGeJueXing_GuanBiJueXing = "STR_ShenGeJueXing_GuanBiJueXing";
    public const string STR_ShenGeJueXing_JinRuAQQJueXingGuanBi = "STR_ShenGeJueXing_JinRuAQQJueXingGuanBi";
    public const string STR_ShenGeJueXing_JueXingZhuangtaiYiJiuXu = "STR_ShenGeJueXing_JueXingZhuangtaiYiJiuXu";
    public const string STR_ShenGeJueXing_DaoJuBuZu = "STR_ShenGeJueXing_DaoJuBuZu";
    public const string STR_ShenGeJueXing_JinRiChongZhiNumOver = "STR_ShenGeJueXing_JinRiChongZhiNumOver";
    public const string STR_ShenGeJueXing_JueXingCDOverWUXuChongZhi = "STR_ShenGeJueXing_JueXingCDOverWUXuChongZhi";
    /// <summary>
    /// STR_ACTIVITYTAB_NOOPEN sits among the ShenGeJueXing keys but shares no prefix with them.
    /// </summary>
    public const string STR_ACTIVITYTAB_NOOPEN = "STR_ACTIVITYTAB_NOOPEN";
    public const string STR_ShenGeJueXing_SkillLevelTip = "STR_ShenGeJueXing_SkillLevelTip";
    public const string STR_ShenGeJueXing_JueXingShuoMing = "STR_ShenGeJueXing_JueXingShuoMing";

    //=======================UICangKuPanel.cs===================================
    public const string STR_CANGKU_PASSTIME = "STR_CANGKU_PASSTIME";
    /// <summary>
    /// STR_CANGKU_USED and STR_CANGKU_PASSTIME, one line above, join the other STR_CANGKU_ keys
    /// from the LostTower block.
    /// </summary>
    public const string STR_CANGKU_USED = "STR_CANGKU_USED";

    //=======================HeFuHuoDongXiaoFeiPanel.cs===================================
    public const string STR_HeFuHuoDong_CostDes = "STR_HeFuHuoDong_CostDes";

    //=======================UIShenGeJueXingPanel.cs===================================
    public const string STR_ShenGeJueXing_JueXingLevel = "STR_ShenGeJueXing_JueXingLevel";
    /// <summary>
    /// More ShenGeJueXing keys under a repeated heading; ToPoXiaoHao here and JinJieXiaoHao earlier
    /// share the XiaoHao ending.
    /// </summary>
    public const string STR_ShenGeJueXing_WaiXianYuLan = "STR_ShenGeJueXing_WaiXianYuLan";
    public const string STR_ShenGeJueXing_ToPoXiaoHao = "STR_ShenGeJueXing_ToPoXiaoHao";
    public const string STR_ShenGeJueXing_Dangqiandengji = "STR_ShenGeJueXing_Dangqiandengji";
    public const string STR_ShenGeJueXing_Xiajixiaoguo = "STR_ShenGeJueXing_Xiajixiaoguo";
    /// <summary>
    /// STR_ShenGeJueXing_LV is a short key; its upper-case LV differs from the Lv in STR_GUAJI_Lv
    /// and STR_RoleManager_RoleLv.
    /// </summary>
    public const string STR_ShenGeJueXing_LV = "STR_ShenGeJueXing_LV";
    public const string STR_ShenGeJueXing_DianJiGuanBiDes = "STR_ShenGeJueXing_DianJiGuanBiDes";
    /// <summary>
    /// These three keys join ShenGeJueXing and ZhanDou without an underscore, so a StartsWith test
    /// on "STR_ShenGeJueXing_" does not match them; the number at the end of each name is repeated
    /// in its value.
    /// </summary>
    public const string STR_ShenGeJueXingZhanDouShuXingDes_13 = "STR_ShenGeJueXingZhanDouShuXingDes_13";
    public const string STR_ShenGeJueXingZhanDouShuXingDes_118 = "STR_ShenGeJueXingZhanDouShuXingDes_118";
    public const string STR_ShenGeJueXingZhanDouShuXingDes_117 = "STR_ShenGeJueXingZhanDouShuXingDes_117";
    /// <summary>
    /// MaxLevelDes, TuPoMaxJieShu and yidamanji are separate keys; yidamanji is all lower case
    /// after the prefix.
    /// </summary>
    public const string STR_ShenGeJueXing_MaxLevelDes = "STR_ShenGeJueXing_MaxLevelDes";
    public const string STR_ShenGeJueXing_TuPoMaxJieShu = "STR_ShenGeJueXing_TuPoMaxJieShu";
    public const string STR_ShenGeJueXing_yidamanji = "STR_ShenGeJueXing_yidamanji";
    /// <summary>
    /// ZuanShiResetCD, MsgBoxResetCDDes, MsgBoxResetNumDes and ResetCDTip all contain Reset in
    /// different positions.
    /// </summary>
    public const string STR_ShenGeJueXing_ZuanShiResetCD = "STR_ShenGeJueXing_ZuanShiResetCD";
    public const string STR_ShenGeJueXing_MsgBoxResetCDDes = "STR_ShenGeJueXing_MsgBoxResetCDDes";
    public const string STR_ShenGeJueXing_MsgBoxResetNumDes = "STR_ShenGeJueXing_MsgBoxResetNumDes";
    public const string STR_ShenGeJueXing_ResetCDTip = "STR_ShenGeJueXing_ResetCDTip";

    //=======================UIGodHeadDlg.cs===================================
    public const string STR_GodHead_UpgradeCostDes = "STR_GodHead_UpgradeCostDes";
    /// <summary>
    /// STR_GodHead_ keys start one line above; three more sit under the GodHeadPanel heading and
    /// STR_GodHead_TotalNumber sits among the QiuHun keys.
    /// </summary>
    public const string STR_GodHead_UpgradeDes = "STR_GodHead_UpgradeDes";
    public const string STR_GodHead_UpperLimitDes = "STR_GodHead_UpperLimitDes";
    public const string STR_GodHead_UpgradeStop = "STR_GodHead_UpgradeStop";
    public const string STR_GodHead_HasUpperLimit = "STR_GodHead_HasUpperLimit";
    /// <summary>
    /// Name and PersonalityName differ by the inserted word; neither is a prefix of the other.
    /// </summary>
    public const string STR_GodHead_Name = "STR_GodHead_Name";
    public const string STR_GodHead_PersonalityName = "STR_GodHead_PersonalityName";
    public const string STR_GodHead_HelpDes = "STR_GodHead_HelpDes";
    public const string STR_GodHead_OpenCondition = "STR_GodHead_OpenCondition";
    public const string STR_GodHead_CostDiamond = "STR_GodHead_CostDiamond";
    public const string STR_GodHead_KeepUpGrading = "STR_GodHead_KeepUpGrading";
    public const string STR_GodHead_ReachCondition = "STR_GodHead_ReachCondition";

    //=======================UIShenGeJueXingPanel.cs===================================
    public const string STR_ShenGeJueXing_ErrorCode_LevUpMaxLev = "STR_ShenGeJueXing_ErrorCode_LevUpMaxLev";
    /// <summary>
    /// Four ErrorCode keys, starting one line above, share the STR_ShenGeJueXing_ErrorCode_ prefix;
    /// the two Reset ones differ in their last part.
    /// </summary>
    public const string STR_ShenGeJueXing_ErrorCode_StageUpNoGoods = "STR_ShenGeJueXing_ErrorCode_StageUpNoGoods";
    public const string STR_ShenGeJueXing_ErrorCode_ResetNoGoods = "STR_ShenGeJueXing_ErrorCode_ResetNoGoods";
    public const string STR_ShenGeJueXing_ErrorCode_ResetCostMoneyFailed = "STR_ShenGeJueXing_ErrorCode_ResetCostMoneyFailed";

    //=======================ShenGeJueXingLianDan.cs===================================
    public const string STR_ShenGeJueXing_NoJiHuoTip = "STR_ShenGeJueXing_NoJiHuoTip";

    //=======================UIShenGeJueXingHelpPanel.cs===================================
    public const string STR_ShenGeJueXing_HelpDes = "STR_ShenGeJueXing_HelpDes";
    /// <summary>
    /// HelpDes1 has STR_ShenGeJueXing_HelpDes, one line above, as its leading part.
    /// </summary>
    public const string STR_ShenGeJueXing_HelpDes1 = "STR_ShenGeJueXing_HelpDes1";

    //=======================UIEquipRefineHelpPanel.cs===================================
    public const string STR_EQUIPREFINEN_HELP = "STR_EQUIPREFINEN_HELP";
    /// <summary>
    /// STR_EQUIPREFINEN_ keys start one line above with HELP; ROLETAB and MOUNTTAB mirror the TAB
    /// keys of the EQUIPAWAKEN block.
    /// </summary>
    public const string STR_EQUIPREFINEN_ROLETAB = "STR_EQUIPREFINEN_ROLETAB";
    public const string STR_EQUIPREFINEN_MOUNTTAB = "STR_EQUIPREFINEN_MOUNTTAB";

    public const string STR_EQUIPREFINEN_TISHI = "STR_EQUIPREFINEN_TISHI";
    /// <summary>
    /// MAYBEPASS, DAILYLIMIT, DAILYMAX and OVERPASS follow TISHI after a blank line; DAILYLIMIT and
    /// DAILYMAX share DAILY.
    /// </summary>
    public const string STR_EQUIPREFINEN_MAYBEPASS = "STR_EQUIPREFINEN_MAYBEPASS";
    public const string STR_EQUIPREFINEN_DAILYLIMIT = "STR_EQUIPREFINEN_DAILYLIMIT";
    public const string STR_EQUIPREFINEN_DAILYMAX = "STR_EQUIPREFINEN_DAILYMAX";
    public const string STR_EQUIPREFINEN_OVERPASS = "STR_EQUIPREFINEN_OVERPASS";
    //=================UIEquipAwakenPanel==============================
    public const string STR_EQUIPAWAKEN_HELP = "STR_EQUIPAWAKEN_HELP";
    /// <summary>
    /// STR_EQUIPAWAKEN_ keys continue in this block and in later ones (UPGRADENOFU, NOITEM,
    /// CONFIRM, NAME). BUTTONNAME and the later NAME differ by the BUTTON part.
    /// </summary>
    public const string STR_EQUIPAWAKEN_BUTTONNAME = "STR_EQUIPAWAKEN_BUTTONNAME";
    public const string STR_EQUIPAWAKEN_ROLETAB = "STR_EQUIPAWAKEN_ROLETAB";
    public const string STR_EQUIPAWAKEN_MOUNTTAB = "STR_EQUIPAWAKEN_MOUNTTAB";
    public const string STR_EQUIPAWAKEN_BAGTAB = "STR_EQUIPAWAKEN_BAGTAB";

    /// <summary>
    /// TIPS, MAX and SHOWNAME follow the three TAB keys; ZHUIJIA and QIANGHUA share stems with
    /// STR_LianLu_ keys but hold their own values.
    /// </summary>
    public const string STR_EQUIPAWAKEN_TIPS = "STR_EQUIPAWAKEN_TIPS";
    public const string STR_EQUIPAWAKEN_MAX = "STR_EQUIPAWAKEN_MAX";
    public const string STR_EQUIPAWAKEN_SHOWNAME = "STR_EQUIPAWAKEN_SHOWNAME";
    public const string STR_EQUIPAWAKEN_ZHUIJIA = "STR_EQUIPAWAKEN_ZHUIJIA";
    public const string STR_EQUIPAWAKEN_QIANGHUA = "STR_EQUIPAWAKEN_QIANGHUA";
    public const string STR_EQUIPAWAKEN_NOGOOD = "STR_EQUIPAWAKEN_NOGOOD";
    public const string STR_EQUIPAWAKEN_NOMONEY = "STR_EQUIPAWAKEN_NOMONEY";
    /// <summary>
    /// Twelve STR_EQUIPAWAKEN_ERROR_ keys follow, with STR_GOODSICON_JUEXING and STR_AWARD_CURRENCY
    /// between the eleventh and twelfth.
    /// </summary>
    public const string STR_EQUIPAWAKEN_ERROR_PARAM = "STR_EQUIPAWAKEN_ERROR_PARAM";
    public const string STR_EQUIPAWAKEN_ERROR_NOOPEN = "STR_EQUIPAWAKEN_ERROR_NOOPEN";
    public const string STR_EQUIPAWAKEN_ERROR_CUTMONEY = "STR_EQUIPAWAKEN_ERROR_CUTMONEY";
    public const string STR_EQUIPAWAKEN_ERROR_DBBUSY = "STR_EQUIPAWAKEN_ERROR_DBBUSY";
    public const string STR_EQUIPAWAKEN_ERROR_NOSELECT = "STR_EQUIPAWAKEN_ERROR_NOSELECT";
    public const string STR_EQUIPAWAKEN_ERROR_TYPE = "STR_EQUIPAWAKEN_ERROR_TYPE";
    public const string STR_EQUIPAWAKEN_ERROR_DAILYLIMIT = "STR_EQUIPAWAKEN_ERROR_DAILYLIMIT";
    public const string STR_EQUIPAWAKEN_ERROR_NOFIND = "STR_EQUIPAWAKEN_ERROR_NOFIND";
    public const string STR_EQUIPAWAKEN_ERROR_LOSTRANK = "STR_EQUIPAWAKEN_ERROR_LOSTRANK";
    public const string STR_EQUIPAWAKEN_ERROR_LOSTFORST = "STR_EQUIPAWAKEN_ERROR_LOSTFORST";
    public const string STR_EQUIPAWAKEN_ERROR_LEVELMAX= "STR_EQUIPAWAKEN_ERROR_LEVELMAX";
    public const string STR_GOODSICON_JUEXING = "STR_GOODSICON_JUEXING";
    public const string STR_AWARD_CURRENCY = "STR_AWARD_CURRENCY";
    public const string STR_EQUIPAWAKEN_ERROR_LOSTSHENGE = "STR_EQUIPAWAKEN_ERROR_LOSTSHENGE";
    /// <summary>
    /// Three CHUANCHENG keys close this block; the later STR_CHUANCHENG_ keys lack the EQUIPAWAKEN
    /// segment and are different values.
    /// </summary>
    public const string STR_EQUIPAWAKEN_CHUANCHENG_LEVELERROR = "STR_EQUIPAWAKEN_CHUANCHENG_LEVELERROR";
    public const string STR_EQUIPAWAKEN_CHUANCHENG_NOMONEY = "STR_EQUIPAWAKEN_CHUANCHENG_NOMONEY";
    public const string STR_EQUIPAWAKEN_CHUANCHENG_FAIL = "STR_EQUIPAWAKEN_CHUANCHENG_FAIL";

    //=================GodHeadPanel==============================
    public const string STR_GodHead_JingLian = "STR_GodHead_JingLian";
    /// <summary>
    /// AutomaticJingLian and StopAutomaticJingLian both end in JingLian, as does
    /// STR_GodHead_JingLian one line above.
    /// </summary>
    public const string STR_GodHead_AutomaticJingLian = "STR_GodHead_AutomaticJingLian";
    public const string STR_GodHead_StopAutomaticJingLian = "STR_GodHead_StopAutomaticJingLian";
    //=================ShenGeJueXingResetNumItemPanel==============================
    public const string STR_ShenGeJueXing_ResetNumItemTipsDes = "STR_ShenGeJueXing_ResetNumItemTipsDes";
    //=================TempTaskMgr.cs==============================
    public const string EnterZSSL_ShenGeNotOpen = "EnterZSSL_ShenGeNotOpen";
    /// <summary>
    /// These keys have no STR_ prefix: EnterZSSL_ShenGeNotOpen, one line above,
    /// EnterZSSL_ShenGeLowLevel and PassZSSL_Hint.
    /// </summary>
    public const string EnterZSSL_ShenGeLowLevel = "EnterZSSL_ShenGeLowLevel";
    public const string PassZSSL_Hint = "PassZSSL_Hint";
    //====================BinFenHuoDongPanel======================
    public const string BinFenHuoDong_RefreshTimeDes = "BinFenHuoDong_RefreshTimeDes";
    /// <summary>
    /// BinFenHuoDong_ keys have no STR_ prefix; the BINFEN_ and BINFENACTIVE_ keys elsewhere use
    /// upper case, so no value starts with another's prefix.
    /// </summary>
    public const string BinFenHuoDong_Description = "BinFenHuoDong_Description";

    //=======================QiuHunMasterMrgClientLogic.cs===================================
    public const string STR_QiuHun_JieHunFuLi = "STR_QiuHun_JieHunFuLi";
    /// <summary>
    /// The QiuHun keys come in pairs where one adds NeiNong to the other; JieHunFuLi is a prefix of
    /// JieHunFuLiNeiNong, and likewise for LiuCheng and TiaoJian.
    /// </summary>
    public const string STR_QiuHun_JieHunFuLiNeiNong = "STR_QiuHun_JieHunFuLiNeiNong";
    public const string STR_QiuHun_JieHunLiuCheng = "STR_QiuHun_JieHunLiuCheng";
    public const string STR_QiuHun_JieHunLiuChengNeiNong = "STR_QiuHun_JieHunLiuChengNeiNong";
    public const string STR_QiuHun_JieHunTiaoJian = "STR_QiuHun_JieHunTiaoJian";
    public const string STR_QiuHun_JieHunTiaoJianNeiNong = "STR_QiuHun_JieHunTiaoJianNeiNong";
    public const string STR_QiuHun_YuanFenBiaoTi = "STR_QiuHun_YuanFenBiaoTi";
    public const string STR_QiuHun_YuanFenQingHua = "STR_QiuHun_YuanFenQingHua";
    /// <summary>
    /// The STR_EQUIPTIPS_ keys here (NEEDSHENGE, REDSHENGE, SHENGELIMIT, TISHI) and
    /// STR_EQUIPTIPS_BAOSHI later sit under unrelated headings.
    /// </summary>
    public const string STR_EQUIPTIPS_NEEDSHENGE = "STR_EQUIPTIPS_NEEDSHENGE";
    public const string STR_EQUIPTIPS_REDSHENGE = "STR_EQUIPTIPS_REDSHENGE";
    public const string STR_EQUIPAWAKEN_UPGRADENOFU = "STR_EQUIPAWAKEN_UPGRADENOFU";
    public const string STR_GodHead_TotalNumber = "STR_GodHead_TotalNumber";
    public const string STR_EQUIPTIPS_SHENGELIMIT = "STR_EQUIPTIPS_SHENGELIMIT";
    public const string STR_EQUIPTIPS_TISHI = "STR_EQUIPTIPS_TISHI";
    //=======================UIJiBenShuXingPanel_Marry.CS===================================
    public const string STR_WeddingParty_titleName = "STR_WeddingParty_titleName";
    /// <summary>
    /// Three party-name keys (PuTong, FengSheng, HaoHua) share the WeddingPartyName ending; the
    /// tab-name keys below list the same stems in reverse order.
    /// </summary>
    public const string STR_WeddingParty_PuTongWeddingPartyName = "STR_WeddingParty_PuTongWeddingPartyName";
    public const string STR_WeddingParty_FengShengWeddingPartyName = "STR_WeddingParty_FengShengWeddingPartyName";
    public const string STR_WeddingParty_HaoHuaWeddingPartyName = "STR_WeddingParty_HaoHuaWeddingPartyName";
    public const string STR_WeddingParty_CanJoinNumDes = "STR_WeddingParty_CanJoinNumDes";
    //=======================UIHunYinFuLiPanelMgr.CS===================================
    public const string STR_WeddingParty_HaoHuaWeddingPartyTabName = "STR_WeddingParty_HaoHuaWeddingPartyTabName";
    public const string STR_WeddingParty_FengShengWeddingPartyTabName = "STR_WeddingParty_FengShengWeddingPartyTabName";
    public const string STR_WeddingParty_PuTongWeddingPartyTabName = "STR_WeddingParty_PuTongWeddingPartyTabName";
    public const string STR_WeddingParty_RewardTitleName = "STR_WeddingParty_RewardTitleName";
    /// <summary>
    /// BaoMingTimeDes and BaoMingTimeValue, and JuBanTimeDes and JuBanTimeValue, form two Des and
    /// Value pairs.
    /// </summary>
    public const string STR_WeddingParty_BaoMingTimeDes = "STR_WeddingParty_BaoMingTimeDes";
    public const string STR_WeddingParty_JuBanTimeDes = "STR_WeddingParty_JuBanTimeDes";
    public const string STR_WeddingParty_BaoMingTimeValue = "STR_WeddingParty_BaoMingTimeValue";
    public const string STR_WeddingParty_JuBanTimeValue = "STR_WeddingParty_JuBanTimeValue";
    public const string STR_WeddingParty_YuDingWeddingPartyBtnDes = "STR_WeddingParty_YuDingWeddingPartyBtnDes";
    public const string STR_WeddingParty_QianWangBtnDes = "STR_WeddingParty_QianWangBtnDes";
    public const string STR_WeddingParty_NoYuDingDes = "STR_WeddingParty_NoYuDingDes";
    /// <summary>
    /// WeddingPartyOpenTimeDes and WeddingPartyEndTimeDes differ only in Open and End;
    /// STR_WeddingParty_EndTimeDes below is a separate, shorter key.
    /// </summary>
    public const string STR_WeddingParty_WeddingPartyOpenTimeDes = "STR_WeddingParty_WeddingPartyOpenTimeDes";
    public const string STR_WeddingParty_WeddingPartyEndTimeDes = "STR_WeddingParty_WeddingPartyEndTimeDes";

    //=======================UIHunYinFuLiAllPanelMgr.CS===================================
    public const string STR_WeddingParty_ListTitleName = "STR_WeddingParty_ListTitleName";
    /// <summary>
    /// The ListTitle keys start one line above; ListTitleJuBanZhe and STR_WeddingParty_JuBanZhe
    /// below are separate values.
    /// </summary>
    public const string STR_WeddingParty_ListTitleInfo = "STR_WeddingParty_ListTitleInfo";
    public const string STR_WeddingParty_ListTitleJuBanZhe = "STR_WeddingParty_ListTitleJuBanZhe";
    public const string STR_WeddingParty_ListTitleShengYuCiShu = "STR_WeddingParty_ListTitleShengYuCiShu";
    public const string STR_WeddingParty_ListTitleAllAddNum = "STR_WeddingParty_ListTitleAllAddNum";

    /// <summary>
    /// ListJoinBtn, CanAddNumDes, CanJiaDes and ListCanJoinNum cover similar ground under different
    /// names; each is an independent literal.
    /// </summary>
    public const string STR_WeddingParty_ListJoinBtn = "STR_WeddingParty_ListJoinBtn";
    public const string STR_WeddingParty_CanAddNumDes = "STR_WeddingParty_CanAddNumDes";
    public const string STR_WeddingParty_JuBanZhe = "STR_WeddingParty_JuBanZhe";
    public const string STR_WeddingParty_CanJiaDes = "STR_WeddingParty_CanJiaDes";
    public const string STR_WeddingParty_EndTimeDes = "STR_WeddingParty_EndTimeDes";
    public const string STR_WeddingParty_ListCanJoinNum = "STR_WeddingParty_ListCanJoinNum";

    /// <summary>
    /// PuTongDes, FengShengDes and HaoHuaDes repeat the three stems; HaoHuaZhuanShuDes and
    /// HaoHuaWeddingPartyDes1 add more HaoHua keys.
    /// </summary>
    public const string STR_WeddingParty_PuTongDes = "STR_WeddingParty_PuTongDes";
    public const string STR_WeddingParty_FengShengDes = "STR_WeddingParty_FengShengDes";
    public const string STR_WeddingParty_HaoHuaDes = "STR_WeddingParty_HaoHuaDes";
    public const string STR_WeddingParty_TakePartName = "STR_WeddingParty_TakePartName";
    public const string STR_WeddingParty_HaoHuaZhuanShuDes = "STR_WeddingParty_HaoHuaZhuanShuDes";
    public const string STR_WeddingParty_HaoHuaWeddingPartyDes1 = "STR_WeddingParty_HaoHuaWeddingPartyDes1";
    public const string STR_WeddingParty_OtherWeddingPartyDes1 = "STR_WeddingParty_OtherWeddingPartyDes1";

    //=======================UIGemScreeningMrg.cs===================================
    public const string STR_EQUIPTIPS_BAOSHI = "STR_EQUIPTIPS_BAOSHI";
    //=======================UIMarryAlertPop.CS===================================
    public const string STR_WeddingParty_JoinDes = "STR_WeddingParty_JoinDes";
    /// <summary>
    /// NoYuDingTimeTip and the earlier NoYuDingDes share NoYuDing but differ in the ending.
    /// </summary>
    public const string STR_WeddingParty_NoYuDingTimeTip = "STR_WeddingParty_NoYuDingTimeTip";
    //=======================UIDailyChargePanelMgrCS.cs===================================
    public const string STR_DailyCharge_CountDown = "STR_DailyCharge_CountDown";
    //=======================ClientLogicMrgCS.cs===================================
    public const string STR_WeddingParty_ErrorTip_EndTime = "STR_WeddingParty_ErrorTip_EndTime";
    /// <summary>
    /// Twenty-two ErrorTip keys, starting one line above, share the STR_WeddingParty_ErrorTip_
    /// prefix.
    /// </summary>
    public const string STR_WeddingParty_ErrorTip_PartyNotFound = "STR_WeddingParty_ErrorTip_PartyNotFound";
    public const string STR_WeddingParty_ErrorTip_InvalidParam = "STR_WeddingParty_ErrorTip_InvalidParam";
    /// <summary>
    /// Three NotEnoughMoney keys differ in the currency word (BindDiamond, Diamond, JinBi), and the
    /// two Cost…Error keys after them use BindDiamond and JinBi.
    /// </summary>
    public const string STR_WeddingParty_ErrorTip_BindDiamondNotEnoughMoney = "STR_WeddingParty_ErrorTip_BindDiamondNotEnoughMoney";
    public const string STR_WeddingParty_ErrorTip_DiamondNotEnoughMoney = "STR_WeddingParty_ErrorTip_DiamondNotEnoughMoney";
    public const string STR_WeddingParty_ErrorTip_JinBiNotEnoughMoney = "STR_WeddingParty_ErrorTip_JinBiNotEnoughMoney";
    public const string STR_WeddingParty_ErrorTip_CostBindDiamondError = "STR_WeddingParty_ErrorTip_CostBindDiamondError";
    public const string STR_WeddingParty_ErrorTip_CostJinBiError = "STR_WeddingParty_ErrorTip_CostJinBiError";
    public const string STR_WeddingParty_ErrorTip_NotMarry = "STR_WeddingParty_ErrorTip_NotMarry";
    public const string STR_WeddingParty_ErrorTip_AlreadyRequest = "STR_WeddingParty_ErrorTip_AlreadyRequest";
    public const string STR_WeddingParty_ErrorTip_AlreadyStart = "STR_WeddingParty_ErrorTip_AlreadyStart";
    public const string STR_WeddingParty_ErrorTip_NotOriginator = "STR_WeddingParty_ErrorTip_NotOriginator";
    public const string STR_WeddingParty_ErrorTip_NotStart = "STR_WeddingParty_ErrorTip_NotStart";
    /// <summary>
    /// ZeroPartyJoinCount and ZeroPlayerJoinCount differ in one word only.
    /// </summary>
    public const string STR_WeddingParty_ErrorTip_ZeroPartyJoinCount = "STR_WeddingParty_ErrorTip_ZeroPartyJoinCount";
    public const string STR_WeddingParty_ErrorTip_ZeroPlayerJoinCount = "STR_WeddingParty_ErrorTip_ZeroPlayerJoinCount";
    public const string STR_WeddingParty_ErrorTip_NotOpen = "STR_WeddingParty_ErrorTip_NotOpen";
    public const string STR_WeddingParty_ErrorTip_BagNotEnough = "STR_WeddingParty_ErrorTip_BagNotEnough";
    public const string STR_WeddingParty_ErrorTip_NotInPartySignUp = "STR_WeddingParty_ErrorTip_NotInPartySignUp";
    public const string STR_WeddingParty_ErrorTip_TodayHaveLuxuryParty = "STR_WeddingParty_ErrorTip_TodayHaveLuxuryParty";
    public const string STR_WeddingParty_ErrorTip_InMapCopy = "STR_WeddingParty_ErrorTip_InMapCopy";
    public const string STR_WeddingParty_ErrorTip_InKuaiFu = "STR_WeddingParty_ErrorTip_InKuaiFu";
    public const string STR_WeddingParty_ErrorTip_NotJoinMySelfParty = "STR_WeddingParty_ErrorTip_NotJoinMySelfParty";

    /// <summary>
    /// XiaoFeiZuanShiTiShi sits after the error tips but is not one of them.
    /// </summary>
    public const string STR_WeddingParty_XiaoFeiZuanShiTiShi = "STR_WeddingParty_XiaoFeiZuanShiTiShi";
    //====================UIJiuMaiXiangChangPanelMrg.cs====================
    public const string STR_EQUIPAWAKEN_NOITEM = "STR_EQUIPAWAKEN_NOITEM";
    /// <summary>
    /// This block mixes EQUIPAWAKEN, Marry_, WeddingParty and a bare STR_ key. Marry_DiveceAttrib
    /// has no STR_ prefix, and its value keeps the name's spelling.
    /// </summary>
    public const string STR_EQUIPAWAKEN_CONFIRM = "STR_EQUIPAWAKEN_CONFIRM";
    public const string Marry_DiveceAttrib = "Marry_DiveceAttrib";
    public const string STR_WeddingParty_HaoHuaZhuanShuRewardTitleDes = "STR_WeddingParty_HaoHuaZhuanShuRewardTitleDes";
    public const string STR_WeddingParty_NoHunYanListDes = "STR_WeddingParty_NoHunYanListDes";
    public const string STR_WeddingParty_YuDingBuKeQuXiaoDes = "STR_WeddingParty_YuDingBuKeQuXiaoDes";
    /// <summary>
    /// STR_OprateSpeedly has no area segment; its value keeps the name's spelling.
    /// </summary>
    public const string STR_OprateSpeedly = "STR_OprateSpeedly";

    //=======================UICommandSignPanelMgr.cs===================================
    public const string STR_CommandSign_Explain = "STR_CommandSign_Explain";
    /// <summary>
    /// Fourteen STR_CommandSign_ keys, starting one line above; STR_CommandSign_HelpDes sits under
    /// a later heading.
    /// </summary>
    public const string STR_CommandSign_TitleExplain = "STR_CommandSign_TitleExplain";
    public const string STR_CommandSign_HandInTotal = "STR_CommandSign_HandInTotal";
    public const string STR_CommandSign_EndTime = "STR_CommandSign_EndTime";
    /// <summary>
    /// MyWarUnionHandInTotal and PerWarUnionHandInTotal share the WarUnionHandInTotal ending;
    /// STR_CommandSign_HandInTotal is the shortest of the three.
    /// </summary>
    public const string STR_CommandSign_MyWarUnionHandInTotal = "STR_CommandSign_MyWarUnionHandInTotal";
    public const string STR_CommandSign_StatusRanking = "STR_CommandSign_StatusRanking";
    public const string STR_CommandSign_HandInExplain = "STR_CommandSign_HandInExplain";
    public const string STR_CommandSign_PerWarUnionHandInTotal = "STR_CommandSign_PerWarUnionHandInTotal";
    public const string STR_CommandSign_WarUnionName = "STR_CommandSign_WarUnionName";
    public const string STR_CommandSign_ServerName = "STR_CommandSign_ServerName";
    public const string STR_CommandSign_DontHaveWarUnion = "STR_CommandSign_DontHaveWarUnion";
    public const string STR_CommandSign_Title = "STR_CommandSign_Title";
    /// <summary>
    /// HandIn is a prefix of HandInTotal and HandInExplain declared above.
    /// </summary>
    public const string STR_CommandSign_HandIn = "STR_CommandSign_HandIn";
    public const string STR_CommandSign_GetStatus = "STR_CommandSign_GetStatus";

    //=============================UIEquipAwakenHelpPanel.cs==============================
    public const string STR_EQUIPAWAKEN_NAME = "STR_EQUIPAWAKEN_NAME";

    //=============================UIElementRankPanel.cs==============================
    public const string STR_XING_PAN_HELP = "STR_XING_PAN_HELP";
    /// <summary>
    /// The S-keys run from S1 to S100 with no gaps, 100 fields in all. Each value is "S" followed
    /// by the field's number, so the text "S" + 37 equals S37's value, and any n from 1 to 100
    /// gives one of these strings.
    /// </summary>
    public const string S1  = "S1";
    public const string S2 = "S2";
    public const string S3 = "S3";
    public const string S4 = "S4";
    public const string S5 = "S5";
    public const string S6 = "S6";
    public const string S7 = "S7";
    public const string S8 = "S8";
    public const string S9 = "S9";
    public const string S10 = "S10";
    public const string S11 = "S11";
    public const string S12 = "S12";
    public const string S13 = "S13";
    public const string S14 = "S14";
    public const string S15 = "S15";
    public const string S16 = "S16";
    public const string S17 = "S17";
    public const string S18 = "S18";
    public const string S19 = "S19";
    public const string S20 = "S20";
    public const string S21 = "S21";
    public const string S22 = "S22";
    public const string S23 = "S23";
    public const string S24 = "S24";
    public const string S25 = "S25";
    public const string S26 = "S26";
    public const string S27 = "S27";
    public const string S28 = "S28";
    public const string S29 = "S29";
    public const string S30 = "S30";
    public const string S31 = "S31";
    public const string S32 = "S32";
    public const string S33 = "S33";
    public const string S34 = "S34";
    public const string S35 = "S35";
    public const string S36 = "S36";
    public const string S37 = "S37";
    public const string S38 = "S38";
    public const string S39 = "S39";
    public const string S40 = "S40";
    public const string S41 = "S41";
    public const string S42 = "S42";
    public const string S43 = "S43";
    public const string S44 = "S44";
    public const string S45 = "S45";
    public const string S46 = "S46";
    public const string S47 = "S47";
    public const string S48 = "S48";
    public const string S49 = "S49";
    public const string S50 = "S50";
    public const string S51 = "S51";
    public const string S52 = "S52";
    public const string S53 = "S53";
    public const string S54 = "S54";
    public const string S55 = "S55";
    public const string S56 = "S56";
    public const string S57 = "S57";
    public const string S58 = "S58";
    public const string S59 = "S59";
    public const string S60 = "S60";
    public const string S61 = "S61";
    public const string S62 = "S62";
    public const string S63 = "S63";
    public const string S64 = "S64";
    public const string S65 = "S65";
    public const string S66 = "S66";
    public const string S67 = "S67";
    public const string S68 = "S68";
    public const string S69 = "S69";
    public const string S70 = "S70";
    public const string S71 = "S71";
    public const string S72 = "S72";
    public const string S73 = "S73";
    public const string S74 = "S74";
    public const string S75 = "S75";
    public const string S76 = "S76";
    public const string S77 = "S77";
    public const string S78 = "S78";
    public const string S79 = "S79";
    public const string S80 = "S80";
    public const string S81 = "S81";
    public const string S82 = "S82";
    public const string S83 = "S83";
    public const string S84 = "S84";
    public const string S85 = "S85";
    public const string S86 = "S86";
    public const string S87 = "S87";
    public const string S88 = "S88";
    public const string S89 = "S89";
    public const string S90 = "S90";
    public const string S91 = "S91";
    public const string S92 = "S92";
    public const string S93 = "S93";
    public const string S94 = "S94";
    public const string S95 = "S95";
    public const string S96 = "S96";
    public const string S97 = "S97";
    public const string S98 = "S98";
    public const string S99 = "S99";
    public const string S100 = "S100";

    /// <summary>
    /// STR_XINGZUOSHOUHU_HELP follows the S-keys under the same heading as STR_XING_PAN_HELP.
    /// </summary>
    public const string STR_XINGZUOSHOUHU_HELP = "STR_XINGZUOSHOUHU_HELP";

    //=============================UIPassDownPanel.cs====================================
    public const string STR_ChuanCheng_Explain = "STR_ChuanCheng_Explain";

    //==============================MofangJJCMgr.cs=====================================
    public const string STR_MofangJJC_Sadang = "STR_MofangJJC_Sadang";
    /// <summary>
    /// Jiesuan and JieSuan1 use different casing for the same syllables, so "STR_MofangJJC_Jiesuan"
    /// is not a prefix of "STR_MofangJJC_JieSuan1".
    /// </summary>
    public const string STR_MofangJJC_Zhunbei = "STR_MofangJJC_Zhunbei";
    public const string STR_MofangJJC_Jiesuan = "STR_MofangJJC_Jiesuan";
    public const string STR_MofangJJC_JieSuan1 = "STR_MofangJJC_JieSuan1";
    /// <summary>
    /// STR_GLAXY_MONEY sits in the MofangJJC block; STR_GLAXY_CALL_MONEY follows under the next
    /// heading.
    /// </summary>
    public const string STR_GLAXY_MONEY = "STR_GLAXY_MONEY";

    //==============================UIOperateCalllCrossMrg.cs=====================================
    public const string STR_GLAXY_CALL_MONEY = "STR_GLAXY_CALL_MONEY ";

    //=============================UIZhanMengHuiZhangHelpPanel.cs=======================================
    public const string STR_CommandSign_HelpDes = "STR_CommandSign_HelpDes";

    //==============================UIKuafuRuleExplain.cs=====================================
    public const string STR_KUAFULUOLANSHENGYAN_SHUOMING = "STR_KUAFULUOLANSHENGYAN_SHUOMING";
    /// <summary>
    /// STR_KuaFuLuoLan_Description and STR_KUAFULUOLANSHENGYAN_SHUOMING, one line above, use
    /// different casing for the KuaFu stem.
    /// </summary>
    public const string STR_KuaFuLuoLan_Description = "STR_KuaFuLuoLan_Description";
    /// <summary>
    /// Two KuaFu tips keys append _KuaFu to the names of STR_ActivityTips_ChengZhan and
    /// STR_ActivityTips_ShengYan, so the shorter keys are prefixes of these.
    /// </summary>
    public const string STR_ActivityTips_ChengZhan_KuaFu = "STR_ActivityTips_ChengZhan_KuaFu";
    public const string STR_ActivityTips_ShengYan_KuaFu = "STR_ActivityTips_ShengYan_KuaFu";

    //==============================UIPetMrg.cs=====================================

    public const string STR_PET_LEVELUP_LOSELINGJING = "STR_PET_LEVELUP_LOSELINGJING";
    /// <summary>
    /// Four LEVELUP keys start one line above; LOSELINGJING, LOSEGOLD and LOSEGOOD share the LOSE
    /// part.
    /// </summary>
    public const string STR_PET_LEVELUP_LOSEGOLD = "STR_PET_LEVELUP_LOSEGOLD";
    public const string STR_PET_LEVELUP_LOSEGOOD = "STR_PET_LEVELUP_LOSEGOOD";
    public const string STR_PET_LEVELUP_LEVELMAX = "STR_PET_LEVELUP_LEVELMAX";
    /// <summary>
    /// Three SKILLUP keys and two GRADEUP keys follow, each a complete literal.
    /// </summary>
    public const string STR_PET_SKILLUP_UPDATE = "STR_PET_SKILLUP_UPDATE";
    public const string STR_PET_SKILLUP_UNLOCK = "STR_PET_SKILLUP_UNLOCK";
    public const string STR_PET_SKILLUP_ADDATTR = "STR_PET_SKILLUP_ADDATTR";
    public const string STR_PET_GRADEUP_TITLE = "STR_PET_GRADEUP_TITLE";
    public const string STR_PET_GRADEUP_GAIN = "STR_PET_GRADEUP_GAIN";
    /// <summary>
    /// The STR_PET_AWAKENUP_ run is long; SEAL appears in SEALTIPS, SEALNAME, SEALCOST, NOWORKSEAL
    /// and OVERMAXSEAL, at the start in some and at the end in others.
    /// </summary>
    public const string STR_PET_AWAKENUP_TITLE = "STR_PET_AWAKENUP_TITLE";
    public const string STR_PET_AWAKENUP_NEXTSKILLACTIVE = "STR_PET_AWAKENUP_NEXTSKILLACTIVE";
    public const string STR_PET_AWAKENUP_NEXTSKILLUPLEVEL = "STR_PET_AWAKENUP_NEXTSKILLUPLEVEL";
    public const string STR_PET_AWAKENUP_SEALTIPS = "STR_PET_AWAKENUP_SEALTIPS";
    /// <summary>
    /// MAX is a prefix of MAXERROR and MAXLEVELERROR; OVERMAX is a prefix of OVERMAXSEAL.
    /// </summary>
    public const string STR_PET_AWAKENUP_MAX = "STR_PET_AWAKENUP_MAX";
    public const string STR_PET_AWAKENUP_AWARKNAME = "STR_PET_AWAKENUP_AWARKNAME";
    public const string STR_PET_AWAKENUP_AWARKCOST = "STR_PET_AWAKENUP_AWARKCOST";
    public const string STR_PET_AWAKENUP_SEALNAME = "STR_PET_AWAKENUP_SEALNAME";
    public const string STR_PET_AWAKENUP_SEALCOST = "STR_PET_AWAKENUP_SEALCOST";
    public const string STR_PET_AWAKENUP_LEVELLIMIT = "STR_PET_AWAKENUP_LEVELLIMIT";
    public const string STR_PET_AWAKENUP_STARLIMIT = "STR_PET_AWAKENUP_STARLIMIT";
    public const string STR_PET_AWAKENUP_DATAERROR = "STR_PET_AWAKENUP_DATAERROR";
    public const string STR_PET_AWAKENUP_NOHAVE = "STR_PET_AWAKENUP_NOHAVE";
    public const string STR_PET_AWAKENUP_MAXERROR = "STR_PET_AWAKENUP_MAXERROR";
    public const string STR_PET_AWAKENUP_PARAMERROR = "STR_PET_AWAKENUP_PARAMERROR";
    public const string STR_PET_AWAKENUP_OVERMAX = "STR_PET_AWAKENUP_OVERMAX";
    public const string STR_PET_AWAKENUP_USED = "STR_PET_AWAKENUP_USED";
    public const string STR_PET_AWAKENUP_IDERROR = "STR_PET_AWAKENUP_IDERROR";
    public const string STR_PET_AWAKENUP_LINGJINGERROR = "STR_PET_AWAKENUP_LINGJINGERROR";
    public const string STR_PET_AWAKENUP_GRIDNUMERROR = "STR_PET_AWAKENUP_GRIDNUMERROR";
    public const string STR_PET_AWAKENUP_GRIDDEFAULTERROR = "STR_PET_AWAKENUP_GRIDDEFAULTERROR";
    public const string STR_PET_AWAKENUP_MAXLEVELERROR = "STR_PET_AWAKENUP_MAXLEVELERROR";
    public const string STR_PET_AWAKENUP_NOEQUIP = "STR_PET_AWAKENUP_NOEQUIP";
    /// <summary>
    /// NOWORK is a prefix of NOWORKSEAL; NOSTAR and STARLIMIT hold STAR in different positions.
    /// </summary>
    public const string STR_PET_AWAKENUP_NOWORK = "STR_PET_AWAKENUP_NOWORK";
    public const string STR_PET_AWAKENUP_BUSY = "STR_PET_AWAKENUP_BUSY";
    public const string STR_PET_AWAKENUP_NOWORKSEAL = "STR_PET_AWAKENUP_NOWORKSEAL";
    public const string STR_PET_AWAKENUP_OVERMAXSEAL = "STR_PET_AWAKENUP_OVERMAXSEAL";
    public const string STR_PET_AWAKENUP_NOSTAR = "STR_PET_AWAKENUP_NOSTAR";
    public const string STR_PET_AWAKENUP_CANNOTAWARK = "STR_PET_AWAKENUP_CANNOTAWARK";
    public const string STR_PET_AWAKENUP_TIPS = "STR_PET_AWAKENUP_TIPS";
    /// <summary>
    /// The STR_PET_NORMAL_ keys are split by a blank line; UNSELECT is a prefix of UNSELECTNOW.
    /// </summary>
    public const string STR_PET_NORMAL_UNSELECT = "STR_PET_NORMAL_UNSELECT";
    public const string STR_PET_NORMAL_BAGFULL = "STR_PET_NORMAL_BAGFULL";
    public const string STR_PET_NORMAL_FENGYINCONFIRM = "STR_PET_NORMAL_FENGYINCONFIRM";

    public const string STR_PET_NORMAL_UNSELECTNOW = "STR_PET_NORMAL_UNSELECTNOW";
    public const string STR_PET_NORMAL_FIGHTING = "STR_PET_NORMAL_FIGHTING";
    public const string STR_PET_NORMAL_UNEQUIP = "STR_PET_NORMAL_UNEQUIP";
    /// <summary>
    /// GOEQUIP and UNEQUIP differ in their first part; GOGAIN and LEVEL close the block.
    /// </summary>
    public const string STR_PET_NORMAL_GOEQUIP = "STR_PET_NORMAL_GOEQUIP";
    public const string STR_PET_NORMAL_GOGAIN = "STR_PET_NORMAL_GOGAIN";
    public const string STR_PET_NORMAL_LEVEL = "STR_PET_NORMAL_LEVEL";

    //==============================HeFuHuoDongSHangDian_BusinessmanDesc.cs=====================================
    public const string STR_HeFuHuoDong_BusinessmanDesc = "STR_HeFuHuoDong_BusinessmanDesc";

    //==============================KuaFuJingJiChang=====================================
    public const string STR_KuaFuJingJiChang_UIHint = "STR_KuaFuJingJiChang_UIHint";

    //==============================XingHunXiLian===================================
    public const string STR_XING_HEN_XI_LIAN_ADD_DES = "STR_XING_HEN_XI_LIAN_ADD_DES";
    /// <summary>
    /// XI_LIAN and SAVE each have a LEFT_BTN_TEXT and a RIGHT_BTN_TEXT key, with ADD_DES and
    /// REMOVE_DES before them.
    /// </summary>
    public const string STR_XING_HEN_XI_LIAN_LEFT_BTN_TEXT = "STR_XING_HEN_XI_LIAN_LEFT_BTN_TEXT";
    public const string STR_XING_HEN_XI_LIAN_RIGHT_BTN_TEXT = "STR_XING_HEN_XI_LIAN_RIGHT_BTN_TEXT";

    //============XingHenChiZiLeftShowMrg.cs==============
    public const string STR_XING_HEN_SAVE_REMOVE_DES = "STR_XING_HEN_SAVE_REMOVE_DES";
    /// <summary>
    /// The two SAVE button keys mirror the two XI_LIAN button keys above; only the middle word
    /// differs.
    /// </summary>
    public const string STR_XING_HEN_SAVE_LEFT_BTN_TEXT = "STR_XING_HEN_SAVE_LEFT_BTN_TEXT";
    public const string STR_XING_HEN_SAVE_RIGHT_BTN_TEXT = "STR_XING_HEN_SAVE_RIGHT_BTN_TEXT";

    //======================popupFormat=================================
    public const string STR_XING_HEN_YUN_SHI_DES = "STR_XING_HEN_YUN_SHI_DES";
    /// <summary>
    /// XI_LIAN_EXIT_DES shares the STR_XING_HEN_XI_LIAN_ prefix with the earlier block but sits
    /// under the popupFormat heading.
    /// </summary>
    public const string STR_XING_HEN_XI_LIAN_EXIT_DES = "STR_XING_HEN_XI_LIAN_EXIT_DES";


    //==============================UIMoJianZhiFengCreateMgr.cs=====================================
    public const string STR_RoleManager_RoleMoJianShi = "STR_RoleManager_RoleMoJianShi";
    /// <summary>
    /// RoleMoJianShi and RoleMoJianShiDes follow the name and Des pattern of the four
    /// STR_RoleManager_ role pairs earlier.
    /// </summary>
    public const string STR_RoleManager_RoleMoJianShiDes = "STR_RoleManager_RoleMoJianShiDes";

    //==============================MoJianZhiFengFuLi.cs=====================================
    public const string STR_MoJianZhiFeng_FuLi_Des = "STR_MoJianZhiFeng_FuLi_Des";
    /// <summary>
    /// FuLi_Des and MoBai_TanChuang share only the STR_MoJianZhiFeng_ prefix.
    /// </summary>
    public const string STR_MoJianZhiFeng_MoBai_TanChuang = "STR_MoJianZhiFeng_MoBai_TanChuang";

    //==============================UIMoJianZhiFengCreateMgr=====================================
    public const string STR_RoleManager_RoleMoJianShiCreateTips0 = "STR_RoleManager_RoleMoJianShiCreateTips0";

    //==============================UIElementSpriteHelpPanel=====================================
    public const string STR_ELEMENT_SPRITE_HELP = "STR_ELEMENT_SPRITE_HELP";

    //==============================UIMJSwitchMagicPanel.cs=====================================
    public const string MJS_SWITCH_MAGIC_DES = "MJS_SWITCH_MAGIC_DES";
    /// <summary>
    /// MJS_ keys have no STR_ prefix; MAGIC_DES and PHYSIC_DES form a pair and TIPS0 and TIPS1
    /// another.
    /// </summary>
    public const string MJS_SWITCH_PHYSIC_DES = "MJS_SWITCH_PHYSIC_DES";

    public const string MJS_SWITCH_TIPS0 = "MJS_SWITCH_TIPS0";
    public const string MJS_SWITCH_TIPS1 = "MJS_SWITCH_TIPS1";

    //==============================UIDivinePanel.cs=====================================
    public const string STR_DIVINE_BTNONCE = "STR_DIVINE_BTNONCE";
    /// <summary>
    /// STR_DIVINE_ keys run through several headings; the BTN keys start one line above with
    /// BTNONCE, and BTNRECOVERY appears later.
    /// </summary>
    public const string STR_DIVINE_BTNTEN = "STR_DIVINE_BTNTEN";
    public const string STR_DIVINE_BTNHIGH = "STR_DIVINE_BTNHIGH";
    public const string STR_DIVINE_BTNAWARD = "STR_DIVINE_BTNAWARD";
    public const string STR_DIVINE_BTNCANGKU = "STR_DIVINE_BTNCANGKU";
    public const string STR_DIVINE_WAIT = "STR_DIVINE_WAIT";
    public const string STR_DIVINE_FREE = "STR_DIVINE_FREE";

    //==============================DivineHighMrg.cs=====================================
    public const string STR_DIVINE_HIGHTIPS = "STR_DIVINE_HIGHTIPS";
    /// <summary>
    /// REFRESH is a prefix of REFRESHTIPS, REFRESHSUCCESS and REFRESHTYPERROR later, but not of
    /// FREEREFRESH.
    /// </summary>
    public const string STR_DIVINE_REFRESH = "STR_DIVINE_REFRESH";
    public const string STR_DIVINE_MUSTORANGE = "STR_DIVINE_MUSTORANGE";
    public const string STR_DIVINE_FREEREFRESH = "STR_DIVINE_FREEREFRESH";
    /// <summary>
    /// GETDICE and GETHIGHDICE mirror BUYDICE and BUYHIGHDICE and LOSEDICE and LOSEHIGHDICE further
    /// down.
    /// </summary>
    public const string STR_DIVINE_GETDICE = "STR_DIVINE_GETDICE";
    public const string STR_DIVINE_GETHIGHDICE = "STR_DIVINE_GETHIGHDICE";

    //==============================UIDivineDlgMgr.cs=====================================
    public const string STR_DIVINE_FAIL = "STR_DIVINE_FAIL";
    /// <summary>
    /// TYPEERROR and NUMERROR are distinct from TYPEEROR and NUMBEERROR declared later; each pair
    /// differs by one or two letters and holds separate values.
    /// </summary>
    public const string STR_DIVINE_TYPEERROR = "STR_DIVINE_TYPEERROR";
    public const string STR_DIVINE_NUMERROR = "STR_DIVINE_NUMERROR";
    public const string STR_DIVINE_COSTERROR = "STR_DIVINE_COSTERROR";
    /// <summary>
    /// The BUY keys name items after the prefix; BUYNUMBERERROR, BUYGET and BUYSEND follow the item
    /// ones.
    /// </summary>
    public const string STR_DIVINE_BUYDRAGON = "STR_DIVINE_BUYDRAGON";
    public const string STR_DIVINE_BUYTHEARCHY = "STR_DIVINE_BUYTHEARCHY";
    public const string STR_DIVINE_BUYSTAR = "STR_DIVINE_BUYSTAR";
    public const string STR_DIVINE_BUYDICE = "STR_DIVINE_BUYDICE";
    public const string STR_DIVINE_BUYHIGHDICE = "STR_DIVINE_BUYHIGHDICE";
    public const string STR_DIVINE_BUYNUMBERERROR = "STR_DIVINE_BUYNUMBERERROR";
    public const string STR_DIVINE_BUYGET = "STR_DIVINE_BUYGET";
    public const string STR_DIVINE_BUYSEND = "STR_DIVINE_BUYSEND";
    /// <summary>
    /// BINDNOENOUGH, BINDCANBUY and ZUANCANBUY; the last two share CANBUY.
    /// </summary>
    public const string STR_DIVINE_BINDNOENOUGH = "STR_DIVINE_BINDNOENOUGH";
    public const string STR_DIVINE_BINDCANBUY = "STR_DIVINE_BINDCANBUY";
    public const string STR_DIVINE_ZUANCANBUY = "STR_DIVINE_ZUANCANBUY";
    public const string STR_DIVINE_LOSEDICE = "STR_DIVINE_LOSEDICE";
    public const string STR_DIVINE_LOSEHIGHDICE = "STR_DIVINE_LOSEHIGHDICE";
    //=====================UIQiangHuaBiChengMgr.cs
    public const string STR_QIANGHUABICHENG = "STR_QIANGHUABICHENG";
    /// <summary>
    /// STR_QIANGHUABICHENG, one line above, is a prefix of STR_QIANGHUABICHENG_SHUOMING;
    /// STR_MJS_NO_CLICK_DES uses STR_MJS_, unlike the MJS_ keys without STR_.
    /// </summary>
    public const string STR_QIANGHUABICHENG_SHUOMING = "STR_QIANGHUABICHENG_SHUOMING";
    public const string STR_MJS_NO_CLICK_DES = "STR_MJS_NO_CLICK_DES";
    public const string STR_QUXIAOBICHENG_TISHI = "STR_QUXIAOBICHENG_TISHI";

    //====================Other=========================
    public const string STR_DIVINE_FREECAN = "STR_DIVINE_FREECAN";
    /// <summary>
    /// STR_GUARD_TIPS starts the STR_GUARD_ keys, which continue in the next blocks mixed with
    /// DIVINE keys.
    /// </summary>
    public const string STR_GUARD_TIPS = "STR_GUARD_TIPS";
    
    //==============================MountAwakeningMrg=====================================
    public const string STR_MOUNTAWAKENING_HELP = "STR_MOUNTAWAKENING_HELP";
    /// <summary>
    /// The MountAwakeningMrg heading mixes STR_MOUNTAWAKENING_, STR_COUPLE_, STR_CURRENCY_,
    /// STR_DIVINE_, STR_CHUANCHENG_ and STR_GUARD_ keys.
    /// </summary>
    public const string STR_COUPLE_CULTIVATEFLOWER = "STR_COUPLE_CULTIVATEFLOWER";
    public const string STR_CURRENCY_GUARDMNEY = "STR_CURRENCY_GUARDMNEY";
    /// <summary>
    /// CANGKUFULL and SOULSTONEFULL share the FULL ending with STR_THEARCHY_CANGKUFULL, a different
    /// value.
    /// </summary>
    public const string STR_DIVINE_CANGKUFULL = "STR_DIVINE_CANGKUFULL";
    public const string STR_DIVINE_SOULSTONEFULL = "STR_DIVINE_SOULSTONEFULL";
    /// <summary>
    /// TYPEEROR differs by one letter from STR_DIVINE_TYPEERROR; the two are separate keys, and
    /// changing one has no effect on the other.
    /// </summary>
    public const string STR_DIVINE_TYPEEROR = "STR_DIVINE_TYPEEROR";
    public const string STR_DIVINE_FREENOENGOUGH = "STR_DIVINE_FREENOENGOUGH";
    public const string STR_DIVINE_REFRESHTYPERROR = "STR_DIVINE_REFRESHTYPERROR";
    public const string STR_DIVINE_TABLEERROR = "STR_DIVINE_TABLEERROR";
    public const string STR_DIVINE_DIVINATIONTYPERROR = "STR_DIVINE_DIVINATIONTYPERROR";
    public const string STR_DIVINE_NOFREE = "STR_DIVINE_NOFREE";
    public const string STR_DIVINE_HASFREE = "STR_DIVINE_HASFREE";
    public const string STR_DIVINE_NUMBEERROR = "STR_DIVINE_NUMBEERROR";
    /// <summary>
    /// Three HIGH keys (HIGHNOOPEN, HIGHNOTIME, HIGHNOUSE) share the HIGHNO part;
    /// STR_DIVINE_HIGHTIPS above is separate.
    /// </summary>
    public const string STR_DIVINE_HIGHNOOPEN = "STR_DIVINE_HIGHNOOPEN";
    public const string STR_DIVINE_HIGHNOTIME = "STR_DIVINE_HIGHNOTIME";
    public const string STR_DIVINE_HIGHNOUSE = "STR_DIVINE_HIGHNOUSE";
    public const string STR_DIVINE_NOKUAFU = "STR_DIVINE_NOKUAFU";
    /// <summary>
    /// Three STR_CHUANCHENG_ keys; NOZUANSHI and NOFENZUAN differ in the last word.
    /// </summary>
    public const string STR_CHUANCHENG_SHIXIAOEQUIP = "STR_CHUANCHENG_SHIXIAOEQUIP";
    public const string STR_CHUANCHENG_NOZUANSHI = "STR_CHUANCHENG_NOZUANSHI";
    public const string STR_CHUANCHENG_NOFENZUAN = "STR_CHUANCHENG_NOFENZUAN";
    /// <summary>
    /// Five STR_GUARD_ keys follow; UPCD and UPSUCCESS share UP.
    /// </summary>
    public const string STR_GUARD_MAXLEVEL = "STR_GUARD_MAXLEVEL";
    public const string STR_GUARD_BAGNULL = "STR_GUARD_BAGNULL";
    public const string STR_GUARD_UPCD= "STR_GUARD_UPCD";
    public const string STR_GUARD_LIMITLEVEL = "STR_GUARD_LIMITLEVEL";
    public const string STR_GUARD_UPSUCCESS = "STR_GUARD_UPSUCCESS";
    /// <summary>
    /// HELPTITLE and HELPLB mirror STR_CALLBACKGUIDE_HELPTITLE and STR_CALLBACKGUIDE_HELPLB later,
    /// as separate values.
    /// </summary>
    public const string STR_DIVINE_HELPTITLE = "STR_DIVINE_HELPTITLE";
    public const string STR_DIVINE_HELPLB = "STR_DIVINE_HELPLB";
    /// <summary>
    /// UNLOCKSTONE and UNLOCKGUARD differ only in their last word.
    /// </summary>
    public const string STR_GUARD_UNLOCKSTONE = "STR_GUARD_UNLOCKSTONE";
    public const string STR_GUARD_UNLOCKGUARD = "STR_GUARD_UNLOCKGUARD";
    public const string STR_DIVINE_REFRESHTIPS = "STR_DIVINE_REFRESHTIPS";
    public const string STR_DIVINE_REFRESHSUCCESS = "STR_DIVINE_REFRESHSUCCESS";
    public const string STR_DIVINE_SOULSTONEHAS = "STR_DIVINE_SOULSTONEHAS";
    public const string STR_DIVINE_SOULSTONEUSING = "STR_DIVINE_SOULSTONEUSING";
    public const string STR_GUARD_SPECIALEFFECT = "STR_GUARD_SPECIALEFFECT";
    /// <summary>
    /// ONCECONIFRM and TENCONIFRM match the THEARCHY pair's endings but hold STR_DIVINE_ values.
    /// </summary>
    public const string STR_DIVINE_ONCECONIFRM = "STR_DIVINE_ONCECONIFRM";
    public const string STR_DIVINE_TENCONIFRM = "STR_DIVINE_TENCONIFRM";

    //==========================CrossPostionCfg.cs============================
    public const string STR_ELEMENTTRIALS_TEAMMODE_TIP = "STR_ELEMENTTRIALS_TEAMMODE_TIP";

    //==========================UIElementPractice============================
    public const string STR_GUARD_RECOVERY_DESC = "STR_GUARD_RECOVERY_DESC";

    //=================ElementPracticeMrg.cs====================
    public const string STR_DIVINE_ATTRTITLE = "STR_DIVINE_ATTRTITLE";

    //===================职业转换相关=====================
    public const string STR_OCCUPATION_CHANGE_JIANSHI_DESC = "STR_OCCUPATION_CHANGE_JIANSHI_DESC";
    /// <summary>
    /// Five OCCUPATION_CHANGE keys start one line above with role stems in upper case, and
    /// STR_OCCUPATION_CHANGE_DESC is a prefix of none of them.
    /// </summary>
    public const string STR_OCCUPATION_CHANGE_MOFASHI_DESC = "STR_OCCUPATION_CHANGE_MOFASHI_DESC";
    public const string STR_OCCUPATION_CHANGE_GONGJIANSHOU_DESC = "STR_OCCUPATION_CHANGE_GONGJIANSHOU_DESC";
    public const string STR_OCCUPATION_CHANGE_SHENGDAOSHI_DESC = "STR_OCCUPATION_CHANGE_SHENGDAOSHI_DESC";
    public const string STR_OCCUPATION_CHANGE_MOJIANSHI_DESC = "STR_OCCUPATION_CHANGE_MOJIANSHI_DESC";
    public const string STR_OCCUPATION_CHANGE_DESC = "STR_OCCUPATION_CHANGE_DESC";
    //=================DivineFreeMrgCS============================
    public const string STR_DIVINE_ISREFRESH = "STR_DIVINE_ISREFRESH";
    /// <summary>
    /// The DivineFreeMrgCS heading mixes STR_DIVINE_, STR_GUARD_ and STR_ElementPractice_ keys.
    /// </summary>
    public const string STR_GUARD_ERRORUSED = "STR_GUARD_ERRORUSED";
    public const string STR_ElementPractice_Des= "STR_ElementPractice_Des";
    public const string STR_GUARD_SETMAIN = "STR_GUARD_SETMAIN";
    /// <summary>
    /// BTNRECOVERY, NOBLUE, CONFIRMBLUE and RECOVERYSUCCESS sit together; RECOVERY is at the end of
    /// one and the start of another.
    /// </summary>
    public const string STR_DIVINE_BTNRECOVERY = "STR_DIVINE_BTNRECOVERY";
    public const string STR_DIVINE_NOBLUE = "STR_DIVINE_NOBLUE";
    public const string STR_DIVINE_CONFIRMBLUE = "STR_DIVINE_CONFIRMBLUE";
    public const string STR_DIVINE_RECOVERYSUCCESS = "STR_DIVINE_RECOVERYSUCCESS";
    public const string STR_DIVINE_ERRORBAGTYPE = "STR_DIVINE_ERRORBAGTYPE";
    public const string STR_DIVINE_ERRORBLUEQUAILTY = "STR_DIVINE_ERRORBLUEQUAILTY";
    /// <summary>
    /// STR_GUARD_RECOVER_FILTER_NOT and the later STR_GUARD_RECOVER_SPECIAL share the RECOVER_
    /// part, without a Y; STR_GUARD_RECOVERY_DESC uses RECOVERY.
    /// </summary>
    public const string STR_GUARD_RECOVER_FILTER_NOT = "STR_GUARD_RECOVER_FILTER_NOT";
    //===================ERROR_Param=====================
    public const string STR_ERROR_PARAM = "STR_ERROR_PARAM";
    //===================ERROR_CATEGORIY=====================
    public const string STR_ERROR_CATEGORIY = "STR_ERROR_CATEGORIY";
    /// <summary>
    /// STR_DIVINE_BAGISFULL, STR_GUARD_CHANGEMAINCONFIRM and STR_GUARD_NOINSAFE follow
    /// STR_ERROR_CATEGORIY under its heading.
    /// </summary>
    public const string STR_DIVINE_BAGISFULL = "STR_DIVINE_BAGISFULL";
    public const string STR_GUARD_CHANGEMAINCONFIRM = "STR_GUARD_CHANGEMAINCONFIRM";
    public const string STR_GUARD_NOINSAFE = "STR_GUARD_NOINSAFE";
    //================ElementPractice==================
    public const string STR_ElementPracticeMaxPerson_Des = "STR_ElementPracticeMaxPerson_Des";
    /// <summary>
    /// STR_GUARD_RECOVER_SPECIAL follows STR_ElementPracticeMaxPerson_Des under the ElementPractice
    /// heading.
    /// </summary>
    public const string STR_GUARD_RECOVER_SPECIAL = "STR_GUARD_RECOVER_SPECIAL";
    //==========================UIQiangHuaBiCheng============================
    public const string STR_DIVINE_ISHERE = "STR_DIVINE_ISHERE";
    /// <summary>
    /// STR_DIVINE_ISHERE, one line above, and STR_GUARD_NOPOSTITION sit under the UIQiangHuaBiCheng
    /// heading.
    /// </summary>
    public const string STR_GUARD_NOPOSTITION = "STR_GUARD_NOPOSTITION";

    //================UICallBackGuidePanel===================
    public const string STR_CALLBACKGUIDE_HELPLB = "STR_CALLBACKGUIDE_HELPLB";
    /// <summary>
    /// HELPLB and HELPTITLE under STR_CALLBACKGUIDE_ are declared in the opposite order to the
    /// DIVINE pair; STR_CALLBACKSHOP_ISBUY starts the CALLBACKSHOP keys.
    /// </summary>
    public const string STR_CALLBACKGUIDE_HELPTITLE = "STR_CALLBACKGUIDE_HELPTITLE";
    public const string STR_CALLBACKSHOP_ISBUY = "STR_CALLBACKSHOP_ISBUY";
    
    //================UIEPBagPanel===================
    public const string STR_GUARD_HELPLB = "STR_GUARD_HELPLB";
    //==========================错误码相关=========================

    //=======================回收==============
    public const string STR_BAGERROR_RECYCLE = "STR_BAGERROR_RECYCLE";
    /// <summary>
    /// Three STR_BAGERROR_ keys, starting one line above; this prefix differs from
    /// STR_ERROR_BAGFULL and STR_DIVINE_BAGISFULL.
    /// </summary>
    public const string STR_BAGERROR_BLUENOTEXIST = "STR_BAGERROR_BLUENOTEXIST";
    public const string STR_BAGERROR_LEVELNEED = "STR_BAGERROR_LEVELNEED";

    //================================限时活动================================
    public const string STR_NORMALACTIVITY_TIME = "STR_NORMALACTIVITY_TIME";

    //================================召回商店相关================================
    public const string STR_CALLBACKSHOP_CANBUYNUM = "STR_CALLBACKSHOP_CANBUYNUM";
    /// <summary>
    /// BUYALL and LASTLOCK join CANBUYNUM, one line above, and the earlier ISBUY under the
    /// STR_CALLBACKSHOP_ prefix.
    /// </summary>
    public const string STR_CALLBACKSHOP_BUYALL = "STR_CALLBACKSHOP_BUYALL";
    public const string STR_CALLBACKSHOP_LASTLOCK = "STR_CALLBACKSHOP_LASTLOCK";

    //=================================元素守护================================
    public const string STR_YSGUARD_EQUIPSUCCESS = "STR_YSGUARD_EQUIPSUCCESS";
    /// <summary>
    /// EQUIPSUCCESS and UNEQUIPSUCCESS, one line above, differ by the leading UN;
    /// STR_YSDIVINATION_WORKBUSY below differs from STR_ERROR_WORKBUSY in its prefix.
    /// </summary>
    public const string STR_YSGUARD_UNEQUIPSUCCESS = "STR_YSGUARD_UNEQUIPSUCCESS";
    /// <summary>
    /// The keys after this one, STR_ERROR_BAGFULL and STR_CALLBACKGUIDE_NOTEAMFIGHT, each sit alone
    /// under their own heading; STR_ERROR_BAGFULL is a separate value from
    /// STR_ERROR_SURFACE_BAGFULL and STR_PET_NORMAL_BAGFULL.
    /// </summary>
    public const string STR_YSDIVINATION_WORKBUSY = "STR_YSDIVINATION_WORKBUSY";

    //=========================猪猪快来===================
    public const string STR_ERROR_BAGFULL = "STR_ERROR_BAGFULL";

    //===================UICallBackGuidePanel====================
    public const string STR_CALLBACKGUIDE_NOTEAMFIGHT = "STR_CALLBACKGUIDE_NOTEAMFIGHT";
}
