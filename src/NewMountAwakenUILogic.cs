/*
 * Drives the mount awakening window for the player's soul beasts and syncs it with the game
 * server. Static command methods serialize upgrade and advance requests, and the matching Respond
 * handlers decode replies, write the new jieshu, duanshu and exp into SoulManager.CurSoulData, and
 * redraw the window if it is open. Opening the window fetches its widgets, selects the first
 * cached beast and routes clicks through soulItemClick, which calls RefreshRight, RefreshAttr,
 * InitLevelItem and the effect loaders. Selection state lives in the static SoulManager and
 * SoulDataList, with cached curJieshu, curDuanshu and endExp. Static helpers add up table
 * attributes for the mount stat panel and the red-point checks.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class NewMountAwakenUILogic : SelroRel
{
    #region command
    /// <summary>
    /// Turns a server error code into a result, showing a localized hint for each listed failure.
    /// Only Success returns true; a listed error shows its hint and returns false, and any code not
    /// in the switch returns false with no hint.
    /// </summary>
    public static bool ErrorCodeHandler(int errorCode)
    {
        switch ((SoulBeast_Error)errorCode)
        {
            case SoulBeast_Error.Success: //成功
                return true;
            case SoulBeast_Error.Params_Error: //协议参数错误
                Super.HintMainText(Localization.Get("STR_XIEYICANSHUCUOWU4704"));
                break;
            case SoulBeast_Error.GongNengOpen_Error: //功能未开启
                Super.HintMainText(Localization.Get("STR_ERROR_SURFACE_NOOPEN"));
                break;
            case SoulBeast_Error.Lack_Res: //货币不足
                Super.HintMainText(Localization.Get("STR_HUOBIBUZU4708"));
                break;
            case SoulBeast_Error.Lack_Goods: //道具不足
                Super.HintMainText(Localization.Get("STR_DAOJUBUZU4483"));
                break;
            case SoulBeast_Error.Token_Losed: //十小激非系统配置表没有找到
                Super.HintMainText(Localization.Get("STR_SHIXIAOJIFEIXITONG385"));
                break;
            case SoulBeast_Error.DB_Busy: //系统繁忙，提示：合成系统DB数据没准备
                Super.HintMainText(Localization.Get("STR_EQUIPAWAKEN_ERROR_DBBUSY"));
                break;
            case SoulBeast_Error.Config_Error: //配置文件数据配置出错
                Super.HintMainText(Localization.Get("STR_PEIZHICUOWU4388"));
                break;
            case SoulBeast_Error.Data_Error: //未找到数据
                Super.HintMainText(Localization.Get("STR_WEIZHAODAOSHUJU386"));
                break;
            case SoulBeast_Error.Full: //已经满级，无需操作
                Super.HintMainText(Localization.Get("STR_YIJINGMANJIEWUFA387"));
                break;
            case SoulBeast_Error.Choice_Material: //请选择消耗的道具（同种类材料直接上限）
                Super.HintMainText(Localization.Get("STR_QINGXUANZEXIAOHAODE388"));
                break;
            case SoulBeast_Error.Material_Error: //消耗的道具数量无效（比如道具为负数）
                Super.HintMainText(Localization.Get("STR_CAILIAOBUZU241"));
                break;
            case SoulBeast_Error.Operate_Error: //客户端请求的操作类型不对，如升级请求，客户端传的操作类型是突破，则错误
                Super.HintMainText(Localization.Get("STR_CAOZUOLEIXINGCUOWU389"));
                break;
            case SoulBeast_Error.Lack_Mounts_Level: //当前坐骑等级不符合升级条件
                Super.HintMainText(Localization.Get("STR_ZUOQIDENGJIBUZU390"));
                break;
            case SoulBeast_Error.Lack_Mounts_JieShu: //当前坐骑阶数不符合升级条件
                Super.HintMainText(Localization.Get("STR_ZUOQIJIESHUBUZU391"));
                break;
            case SoulBeast_Error.Lack_PreSoul_JieShu: //前一个灵兽的阶数不符合升级条件
                Super.HintMainText(Localization.Get("STR_SHANGYIGEHUNSHOUDE392"));
                break;
            case SoulBeast_Error.Lack_PreSoul_DuanShu: //前一个灵兽的阶数 + 段数不符合升级条件
                Super.HintMainText(Localization.Get("STR_SHANGYIGEHUNSHOUDE393"));
                break;
            case SoulBeast_Error.Lack_PreAllSoul_JieShu: //前面所有灵兽的阶数不符合升级条件
                Super.HintMainText(Localization.Get("STR_XUYAOQIANMIANSUOYOU394"));
                break;
            case SoulBeast_Error.Lack_PreAllSoul_DuanShu: //前面所有灵兽的段数不符合升级条件
                Super.HintMainText(Localization.Get("STR_XUYAOQIANMIANSUOYOU395"));
                break;
            case SoulBeast_Error.Lack_Duanshu: //段数不足，无阶段突破
                Super.HintMainText(Localization.Get("STR_DUANSHUBUZUWUFA396"));
                break;
            case SoulBeast_Error.Full_DuanShu: //本阶段突破已满，无需操作
                Super.HintMainText(Localization.Get("STR_BENJIEDUANSHUYIMAN397"));
                break;
        }
        return false;
    }

    /// <summary>
    /// 灵兽升级
    /// </summary>
    /// <param name="soulID">灵兽ID</param>
    /// <param name="dbID">材料dbid</param>
    public static void CMD_SOUL_BEAST_UPGRADE(int soulID, long dbID)
    {
        // The waiting indicator is hidden before the request goes out, and the response handlers
        // hide it again once a reply arrives.
        Super.HideNetWaiting();

        // Single-item upgrade: dbid carries the database Id of the goods item to consume, which
        // the long-press handler in InitLevelItem takes from GoodsManager.GetGoodsDataByID.
        SoulBeastUpgradeReqProto proto = new SoulBeastUpgradeReqProto()
        {
            SoulBeastID = soulID,
            dbid = dbID
        };

        // The proto is serialized by DataHelperEx.ObjectToBytes and sent under the same command ID
        // that the reply later arrives on.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE, DataHelperEx.ObjectToBytes(proto));
    }

    /// <summary>
    /// Shared by all static handlers and the window instance; CurSoulData is the beast currently
    /// shown and the record every response handler writes into.
    /// </summary>
    private static SoulManager SoulManager = new SoulManager();

    /// <summary>
    /// Stores the full beast list pushed by the server. A reply with a null list leaves both the
    /// role's list and the SoulDataList cache unchanged.
    /// </summary>
    public static void RespondSoulBeastDataList(MUSocketConnectEventArgs e)
    {
        SoulBeastDataListProto proto = DataHelperEx.BytesToObject<SoulBeastDataListProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto.list != null)
        {
            // Both references point at the same list, so entries picked from SoulDataList are the
            // entries IsCanLevelUp and SetAddUsingMountAwakenAtrib later read from roleData.
            Global.Data.roleData.SoulData = proto.list;
            SoulDataList = Global.Data.roleData.SoulData;
        }
    }

    /// <summary>
    /// Batch upgrade sends only the beast ID with no dbid; this is the request the auto level-up
    /// button issues once IsCanLevelUp finds usable goods.
    /// </summary>
    public static void CMD_SOUL_BEAST_UPGRADE_BATCH(int soulID)
    {
        Super.HideNetWaiting();
        SoulBeastUpgradeReqProto proto = new SoulBeastUpgradeReqProto()
        {
            SoulBeastID = soulID
        };
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE_BATCH, DataHelperEx.ObjectToBytes(proto));
    }

    /// <summary>
    /// Advance (tier break) request; OnTuPo_ButtonClick runs its checks on segment, next tier,
    /// gold, mount level and goods before it gets here.
    /// </summary>
    public static void CMD_SOUL_BEAST_ADVANCE(int soulID)
    {
        Super.HideNetWaiting();

        SoulBeastAdvacneReqProto proto = new SoulBeastAdvacneReqProto()
        {
            SoulBeastID = soulID,
        };

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SOUL_BEAST_ADVANCE, DataHelperEx.ObjectToBytes(proto));
    }

    /// <summary>
    /// Handles the upgrade reply. ErrorCodeHandler runs before the window check, so error hints
    /// appear even when the window is closed, but the data is only written while the window is open
    /// and the role's list is not null.
    /// </summary>
    public static void RespondSoulBeastUpgrade(MUSocketConnectEventArgs e)
    {
        Super.HideNetWaiting();
        NewMountAwakenUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NewMountAwaken) as NewMountAwakenUILogic;
        
        SoulBeastUpgradeRepProto proto = DataHelperEx.BytesToObject<SoulBeastUpgradeRepProto>(e.bytesData, 0, e.bytesData.Length);

        SoulBeastData soulData = null;
        bool isSuccess = ErrorCodeHandler(proto.errorCode);
        if (uiLogic != null && uiLogic.isOpen())
        {
            if (Global.Data.roleData.SoulData == null)
            {
                soulData = new SoulBeastData();
            }
            else
            {
                // The reply fields are copied straight into the record CurSoulData returns, so the
                // proto's soulBeastID must belong to the selected beast.
                soulData = SoulManager.CurSoulData;
                if (isSuccess)
                {
                    // A rise in duanshu means the exp passed a segment boundary. The hint formats
                    // the old jieshu with the new duanshu, e.g. jieshu 2 and duanshu going from 3
                    // to 4 yields a message built from 2 and 4.
                    if (soulData.duanshu < proto.duanshu)
                    {
                        Super.HintMainText(Global.GetLang(string.Format(Localization.Get("STR_GONGXININCHENGGONGTI398"), soulData.jieshu, proto.duanshu)));
                    }

                    soulData.soulId = proto.soulBeastID;
                    soulData.duanshu = proto.duanshu;
                    soulData.exp = proto.exp;
                    // RefreshUI redraws from the updated record; OneTickHandler then runs, and
                    // with circle at zero it re-fires a held item icon's long press, which sends
                    // the next upgrade request.
                    uiLogic.RefreshUI();
                    uiLogic.OneTickHandler();
                }
            }
        }
    }

    /// <summary>
    /// Handles the advance reply. Like the upgrade handler it writes into CurSoulData only while
    /// the window is open and succeeds, and here jieshu is overwritten as well.
    /// </summary>
    public static void RespondSoulBeastAdvacne(MUSocketConnectEventArgs e)
    {
        Super.HideNetWaiting();
        NewMountAwakenUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NewMountAwaken) as NewMountAwakenUILogic;

        SoulBeastAdvanceRepProto proto = DataHelperEx.BytesToObject<SoulBeastAdvanceRepProto>(e.bytesData, 0, e.bytesData.Length);

        SoulBeastData soulData = null;
        bool isSuccess = ErrorCodeHandler(proto.errorCode);
        if (uiLogic != null && uiLogic.isOpen())
        {
            if (Global.Data.roleData.SoulData == null)
            {
                soulData = new SoulBeastData();
            }
            else
            {
                soulData = SoulManager.CurSoulData;
                if (isSuccess)
                {

                    soulData.soulId = proto.soulBeastID;
                    soulData.duanshu = proto.duanshu;
                    soulData.jieshu = proto.jieshu;
                    soulData.exp = proto.exp;
                    // UpdgradeFinish plays the level-up effect, and the callback runs after its
                    // default 1.5 second delay. It looks up the VO again from CurSoulData at that
                    // moment, so a beast switch during the delay changes what gets shown.
                    uiLogic.UpdgradeFinish((obj, args) =>
                    {
                        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulData.soulId, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
                        if (vo != null)
                        {
                            uiLogic.RefreshAttr(vo);
                            uiLogic.ShowUpGradeTip();
                            // The hint is built from three localized pieces with the new VO's
                            // Level and Segment placed between them.
                            Super.HintMainText(Localization.Get("STR_GONGXININHUNSHOU399") + vo.Level + Localization.Get("STR_JIE5086") + vo.Segment + Localization.Get("STR_DUANJUEXINGCHENGGONG400"));
                            uiLogic.RefreshUI();
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// 累加所有灵兽属性到坐骑属性列表
    /// </summary>
    /// <param name="dic"></param>
    public static void SetAddUsingMountAwakenAtrib(ref DictionaryView<int, MountAttributeData> dic)
    {
        // Adds every beast's cumulative attributes into the mount attribute dictionary through the
        // ref parameter. An empty or null beast list leaves dic untouched, and null beasts, empty
        // attribute sets and IDs with no RoleTipVO entry are skipped.
        if (Global.Data.roleData.SoulData == null || Global.Data.roleData.SoulData.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < Global.Data.roleData.SoulData.Count; i++)
        {
            SoulBeastData soulData = Global.Data.roleData.SoulData[i];
            if (soulData == null)
            {
                continue;
            }

            // GetSoulAttr adds up every segment from tier 1 to the beast's current jieshu and
            // duanshu, so each beast contributes its full total, not only its latest step.
            Dictionary<int, float> attributeDic = GetSoulAttr(soulData.soulId, soulData.jieshu, soulData.duanshu);
            if (attributeDic == null)
            {
                continue;
            }

            foreach (KeyValuePair<int, float> item in attributeDic)
            {
                float value = item.Value;
                int attrID = item.Key;
                string attrName = RoleTipVO.GetNameByID(attrID, true);
                RoleTipVO tipVO = ConfigVO<RoleTipVO>.Instance.GetData(attrID);
                int occupation = Global.Data.roleData.Occupation;
                if (tipVO == null)
                {
                    continue;
                }

                // IDs 3 to 10 and the element IDs go through RoleTipVO.GetAttibItemByIdAndValue,
                // which may give a dictionary key different from attrID, so these entries are
                // keyed by attrItem.Key.
                bool isElement = RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(attrID);
                MountAttributeData attrData = null;
                if ((attrID >= 3 && attrID <= 10) || isElement)
                {
                    // Within 3 to 10 only one of two pairs is kept per occupation: occupation 0,
                    // 2, or 4 with MjsOccupat 0 drops 9 and 10, and any other occupation drops 7
                    // and 8.
                    bool skipUpperPair = occupation == 0 || occupation == 2 || (occupation == 4 && Global.Data.roleData.MjsOccupat == 0);
                    if (skipUpperPair)
                    {
                        if (attrID >= 9 && attrID <= 10)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (attrID >= 7 && attrID <= 8)
                        {
                            continue;
                        }
                    }

                    // An existing entry has the new value appended through
                    // MountAttributeData.AddValue; a missing one is created with the tip's ID and
                    // display name.
                    KeyValuePair<int, string> attrItem = RoleTipVO.GetAttibItemByIdAndValue(tipVO, attrID, value.ToString(), true);
                    if (dic.ContainsKey(attrItem.Key))
                    {
                        attrData = dic[attrItem.Key];
                        attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, attrItem.Value);
                    }
                    else
                    {
                        attrData = new MountAttributeData();
                        attrData.id = tipVO.ID;
                        attrData.name = attrName;
                        attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, attrItem.Value);
                        dic.Add(attrItem.Key, attrData);
                    }
                }
                else if (tipVO.Type == 0)
                {
                    // A tipVO of Type 0 holds fractions shown as percents: the value is multiplied
                    // by 100, passed through Global.CalcuateFloat with 2 as its digit argument,
                    // and given a % suffix.
                    if (dic.ContainsKey(attrID))
                    {
                        attrData = dic[attrID];
                        attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, Global.CalcuateFloat(value * 100f, 2, false) + "%");
                    }
                    else if (attrID == 102)
                    {
                        // Attribute 102 is reached only when it is not yet in dic. Its base comes
                        // from the MountMoveSpeedPercent param, read first as an integer with %
                        // removed and, if that gives zero or less, as a float times 100. For
                        // example a base of 20 and a value of 0.35 give speed 35, so 15% is added;
                        // a speed at or below the base adds nothing.
                        string speedParam = ConfigSystemParam.GetSystemParamByName("MountMoveSpeedPercent", true);
                        int baseSpeed = 0;
                        int.TryParse(speedParam.Replace("%", string.Empty), out baseSpeed);
                        if (baseSpeed <= 0)
                        {
                            float speedPercent = ConfigSystemParam.GetSystemParamFloatByName("MountMoveSpeedPercent");
                            baseSpeed = (int)(speedPercent * 100f);
                        }
                        int speed = (int)(value * 100f);
                        if (speed > baseSpeed)
                        {
                            attrData = new MountAttributeData();
                            attrData.id = tipVO.ID;
                            attrData.name = attrName;
                            attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, (speed - baseSpeed) + "%");
                            dic.Add(attrID, attrData);
                        }
                    }
                    else
                    {
                        attrData = new MountAttributeData();
                        attrData.id = tipVO.ID;
                        attrData.name = attrName;
                        attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, Global.CalcuateFloat(value * 100f, 2, false) + "%");
                        dic.Add(attrID, attrData);
                    }
                }
                else if (dic.ContainsKey(attrID))
                {
                    // Any other type is summed through AddValue using the raw float's ToString
                    // text.
                    attrData = dic[attrID];
                    attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, value.ToString());
                }
                else
                {
                    attrData = new MountAttributeData();
                    attrData.id = tipVO.ID;
                    attrData.name = attrName;
                    attrData.oldAttr = MountAttributeData.AddValue(attrData.oldAttr, value.ToString());
                    dic.Add(attrID, attrData);
                }
            }
        }
    }
    #endregion
    #region 灵兽
    /// <summary>
    /// Child object names looked up in the window prefab; the five beast names are also matched
    /// against the clicked object's name in soulItemClick.
    /// </summary>
    protected const string n_LevelTuPo_Button = "LevelTuPo_Button ";
    protected const string n_AutoLevelUp_Button = "AutoLevelUp_Button";
    protected const string n_AttributeName = "AttributeName";
    protected const string n_AttributeNext = "AttributeNext";
    protected const string n_Collider = "Collider";
    protected const string n_BtnHint = "BtnHint";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_ZhanDouLiLabel = "ZhanDouLiLabel";
    protected const string n_PanelLevelUp = "PanelLevelUp";
    protected const string n_StarLeftLab = "StarLeftLab";
    protected const string n_StarRightLab = "StarRightLab";
    protected const string n_ProgressLabel = "ProgressLabel";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_NeedItemObj = "NeedItemobj";
    protected const string n_BottomText = "BottomText";
    protected const string n_Attribute = "Attribute";
    protected const string n_WeiHuoDeLabel = "WeiHuoDeLabel";
    protected const string n_WeiJiHuoLabel = "WeiJiHuoLabel";
    protected const string n_UseEffect = "UseEffect";
    protected const string n_LevelUp_RedPoint = "LevelUp_RedPoint";
    protected const string n_TuPo_RedPoint = "TuPoRedPoint";
    protected const string n_Progress = "Progress";
    protected const string n_IconBg = "IconBg";
    protected const string n_CostGlodNum_Label = "CostGlodNum_Label";
    protected const string n_MountIconGrid = "MountIconGrid";
    protected const string n_Name = "Name";
    protected const string n_TipsCostIcon = "TipsCostIcon";
    protected const string n_UpLevelLvtoNext = "UpLevelLvtoNext";
    protected const string n_UpLevelNextlvLabel = "UpLevelNextlvLabel";
    protected const string n_UpLevelNowlvLabel = "UpLevelNowlvLabel";
    protected const string n_TxLevelUpPanel = "TxLevelUpPanel";
    protected const string n_Name_Label = "Name_Label";
    protected const string n_LevelUpGrid = "LevelUpGrid";
    protected const string n_LevelUpNameGrid = "LevelUpNameGrid";
    protected const string n_LevelUpItemGrid = "LevelUpItemGrid";


    protected const string n_BiMeng = "BiMeng";
    protected const string n_DuJiaoShou = "DuJiaoShou";
    protected const string n_RenMaGuai = "RenMaGuai";
    protected const string n_ShanLeiShou = "ShanLeiShou";
    protected const string n_MengMa = "MengMa";
    protected const string n_jiantou = "jiantou";
    protected const string n_txtbak = "txtbak";
    protected const string n_AttributeLabel = "AttributeLabel";
    protected const string n_AttributeAddLabel = "AttributeAddLabel";
    protected const string n_PointArea = "PointArea";
    protected const string n_PointItem = "PointItem";
    protected const string n_Item = "mountItem";
    protected const string n_selectItem = "selectItem";
    protected const string n_iconItem = "iconItem";
    protected const string n_iconItem_ZhiHui = "iconItem_ZhiHui";

    protected const string n_ShouHun = "ShouHunBG";
    protected const string n_LevelItemBg = "LevelItemBg";
    protected const string n_LevelItemLabel = "LevelItemLabel";
    protected const string n_LevelAllLabel = "LevelAllLabel";
    protected const string n_TxAttrPanel = "HunShouTxPanel";
    protected const string n_LevelItemTip = "LevelItemTip";
    protected const string n_StaticGameObject = "StaticGameObject";
    protected const string n_LevelUpItemScrollView = "LevelUpItemScrollView";

    /// <summary>
    /// Seconds a full 0 to 1 progress bar takes when tweened; SetProgress scales it by the fill
    /// fraction.
    /// </summary>
    private const float ShouHunLevelUp_TWEEN_TIME = 0.5f;
    private TMSlider progressBar;
    protected TMButton m_BtnHint;
    protected TMSlider m_Progress;
    protected TMButton m_Collider;
    protected UILabel m_ZhanDouLiLabel;
    protected UILabel m_LevelItemLabel;
    protected UISprite m_LevelItemBg;
    protected TMButton m_LevelTuPo_Button;
    protected TMButton m_AutoLevelUp_Button;
    protected UILabel m_HelpLb;
    protected UIToggle m_UseEffect;
    protected UILabel m_BottomText;
    protected UILabel m_StarLeftLab;
    protected UILabel m_StarRightLab;
    protected UILabel m_ProgressLabel;
    protected UILabel m_AtrributeName;
    protected UILabel m_WeiHuoDeLabel;
    protected UILabel m_WeiJiHuoLabel;
    protected UILabel m_CostGlodNum_Label;
    protected GameObject m_Attribute;
    protected GameObject m_PointItem;
    protected GameObject m_PointArea;
    protected GameObject m_HelpPanel;
    protected GameObject m_NeedItemObj;
    protected GameObject m_PanelLevelUp;
    protected GameObject m_AttributeNext;
    protected GameObject m_TuPo_RedPoint;
    protected GameObject m_TxLevelUpPanel;
    protected GameObject m_LevelUp_RedPoint;
    protected GameObject m_LevelItemTip;
    protected UISprite m_selectItem;
    protected UISprite m_iconItem;
    protected UISprite m_iconItem_ZhiHui;
    protected TMButton m_MengMa;
    protected TMButton m_BiMeng;
    protected UIGrid m_LevelGrid;
    protected TMButton m_RenMaGuai;
    protected UIScrollView m_IconBg;
    protected TMButton m_DuJiaoShou;
    protected TMButton m_ShanLeiShou;
    protected GameObject m_MountIconGrid;
    protected UILabel m_Name;
    protected UISprite m_Attrbg;
    protected UISprite m_jiantou;
    protected UIGrid m_LevelUpGrid;
    protected GameObject m_TxUpPanel;
    protected UILabel m_LevelAllLabel;
    protected UISprite m_TipsCostIcon;
    protected UIGrid m_LevelUpItemGrid;
    protected UIGrid m_LevelUpNameGrid;
    protected UILabel m_AttributeLabel;
    protected UISprite m_UpLevelLvtoNext;
    protected UILabel m_UpLevelNowlvLabel;
    protected UILabel m_AttributeAddLabel;
    protected UILabel m_UpLevelNextlvLabel;
    protected GameObject m_HunShou;
    protected GameObject m_ShouHun;
    protected GameObject m_Name_Label;
    protected GameObject m_TxAttrPanel;
    protected GameObject m_StaticGameObject;
    protected GameObject m_LevelUpItemScrollView;
    public GameObject m_HunShouBgTx;
    /// <summary>
    /// state and selectState are declared here but are not read anywhere in the methods shown.
    /// </summary>
    private TYPE_SHOUHUN_STATE state;
    private TYPE_SHOUHUN_SELECT selectState;
    /// <summary>
    /// IsAutoUp is only ever reset; isEnoughGoldUp records the result of the last auto level-up
    /// gold check.
    /// </summary>
    private bool IsAutoUp = false;
    private bool isEnoughGoldUp = true;
    /// <summary>
    /// Cached from CurSoulData by SetCurData and OneTickHandler; curDuanshu decides whether the
    /// progress bar, the advance button and the gold cost or the exp items are shown.
    /// </summary>
    private int curJieshu;
    private int endExp;
    private int curDuanshu;
    /// <summary>
    /// Tick counter for OneTickHandler: while positive and isUpTween is set, each call restarts the
    /// bar tween and counts down by one.
    /// </summary>
    private int circle;
    private float tweenTime;
    private float tweenTimeMax;
    /// <summary>
    /// isPress and currPreIcon are set while an exp item icon is held, so OneTickHandler can repeat
    /// its long-press upgrade after each successful reply.
    /// </summary>
    private bool isPress;
    private bool isUpTween;
    private GameObject preSelectObject;
    private ZuoQiJueXingEffect CurrJueXingEffect;
    private GameObject selectZuoQiBgEfc;
    private GoodsIcon currPreIcon;
    /// <summary>
    /// Cached config row for the equipped mount, looked up again only when the equipped MountID
    /// differs from its ID.
    /// </summary>
    private static MountLevelUpVO mountUpVO = null;
    /// <summary>
    /// Static copy of the server's beast list, shared across window instances and set by
    /// RespondSoulBeastDataList.
    /// </summary>
    private static List<SoulBeastData> SoulDataList = null;
    private enum TYPE_SHOUHUN_STATE
    {
        NOW_UP,    /// 当前可进阶
        NOW_UPGRADE,  // 当前可升级
        NOW_FULL,   //当前属性满级
    }

    private enum TYPE_SHOUHUN_SELECT
    {
        NOW, // 选中当前等级
        NEXT, // 选中下级属性等级
        LAST,  //选中上级属性等级
    }

    #region 界面操作
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NewMountAwaken;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Reopening closes the current instance first, so the prefab load and OpenForm run from a
    /// clean state.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();

        this.LoadUIByPath(UIConst.UI_NewMountAwaken_Path);
        OpenForm();
    }


    /// <summary>
    /// Widgets are fetched by name, partly under m_PanelLevelUp, and the hint, advance, auto
    /// level-up and help-close handlers are attached. When a cached beast list exists, the first
    /// entry becomes CurSoulData and SetInitData wires the beast buttons and selects the first one.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_Collider = GetTMButton("Collider");
        m_HelpPanel = this.GetGameObject("HelpPanel");
        m_AttributeNext = this.GetGameObject("AttributeNext");

        m_LevelTuPo_Button = this.GetTMButton("LevelTuPo_Button ", this.m_PanelLevelUp);
        m_AutoLevelUp_Button = this.GetTMButton("AutoLevelUp_Button", this.m_PanelLevelUp);
        m_HelpLb = this.GetLabel("HelpLb");
        m_BtnHint = GetTMButton("BtnHint");
        m_UseEffect = GetToggle("UseEffect");
        m_IconBg = this.GetUIScrollView("IconBg");
        m_Progress = GetTMSlider("Progress");
        m_BottomText = GetLabel("BottomText");
        m_StarLeftLab = GetLabel("StarLeftLab");
        m_PointArea = this.GetGameObject("PointArea");
        m_Attribute = this.GetGameObject("Attribute");
        m_StarRightLab = GetLabel("StarRightLab");
        m_ProgressLabel = GetLabel("ProgressLabel");
        m_LevelAllLabel = GetLabel("LevelAllLabel");
        m_NeedItemObj = GetGameObject("NeedItemobj");
        m_PanelLevelUp = GetGameObject("PanelLevelUp");
        m_TuPo_RedPoint = GetGameObject("TuPoRedPoint");
        m_LevelItemBg = GetSprite("LevelItemBg");
        m_LevelItemLabel = GetLabel("LevelItemLabel");
        m_LevelGrid = GetGrid("LevelUpGrid", this.m_PanelLevelUp);
        m_LevelUp_RedPoint = GetGameObject("LevelUp_RedPoint");
        m_jiantou = GetSprite("jiantou", m_AttributeNext);
        m_CostGlodNum_Label = GetLabel("CostGlodNum_Label");

        m_HunShouBgTx = GetGameObject("HunShouBgTx");
        GameObject m_TxUpPanel = GetGameObject("TxUpPanel", this.m_PanelLevelUp);

        m_Name = GetLabel("Name");
        m_MengMa = GetTMButton("MengMa");
        m_BiMeng = GetTMButton("BiMeng");
        m_RenMaGuai = GetTMButton("RenMaGuai");
        m_DuJiaoShou = GetTMButton("DuJiaoShou");
        m_ShanLeiShou = GetTMButton("ShanLeiShou");
        m_PointItem = GetGameObject("PointItem");

        m_TipsCostIcon = GetSprite("TipsCostIcon");
        m_Name_Label = GetGameObject("Name_Label");
        m_LevelUpItemScrollView = GetGameObject("LevelUpItemScrollView");
        m_HunShou = GetNetImage("ShouHunBG").gameObject;

        m_TxAttrPanel = GetGameObject("HunShouTxPanel");
        m_MountIconGrid = GetGameObject("MountIconGrid");
        m_LevelItemTip = GetGameObject("LevelItemTip");
        m_StaticGameObject = GetGameObject("StaticGameObject");

        m_WeiHuoDeLabel = GetLabel("WeiHuoDeLabel");
        m_WeiJiHuoLabel = GetLabel("WeiJiHuoLabel");
        m_ZhanDouLiLabel = GetLabel("ZhanDouLiLabel");
        m_UpLevelLvtoNext = GetSprite("UpLevelLvtoNext");
        m_TxLevelUpPanel = GetGameObject("TxLevelUpPanel");

        this.m_LevelUpGrid = GetGrid("LevelUpGrid", this.m_PanelLevelUp);
        this.m_LevelUpNameGrid = GetGrid("LevelUpNameGrid", this.m_PanelLevelUp);
        this.m_LevelUpItemGrid = GetGrid("LevelUpItemGrid", this.m_PanelLevelUp);
        this.m_UpLevelNowlvLabel = GetLabel("UpLevelNowlvLabel", this.m_PanelLevelUp);
        this.m_UpLevelNextlvLabel = GetLabel("UpLevelNextlvLabel", this.m_PanelLevelUp);
        progressBar = m_Progress;
        m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
        this.m_LevelTuPo_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnTuPo_ButtonClick);
        this.m_AutoLevelUp_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnAutoLevelUp_ButtonClick);
        m_Collider.MouseLeftButtonUp = (s) => { m_HelpPanel.SetActive(false); };

        if (SoulDataList != null && SoulDataList.Count > 0)
        {
            SoulManager.CurSoulData = SoulDataList[0];
            SetInitData();
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// The awakening effect is destroyed before base.Close so its loader and object do not outlive
    /// the window.
    /// </summary>
    public override void Close()
    {
        ClearZuoqiJueXingEffect();
        base.Close();
    }

    /// <summary>
    /// Runs the advance checks in a fixed order, and only the first failing one shows its hint: a
    /// VO must exist, the segment must be at maxSegment, tier jieshu+1 segment 0 must exist, Money1
    /// must cover CostMoney, the mount limits must pass, and every CostGoods entry must be owned.
    /// </summary>
    private void OnTuPo_ButtonClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.SoulData == null)
        {
            return;
        }

        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulData.soulId, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
        if (vo == null)
        {
            return;
        }

        if (vo.Segment != SoulManager.maxSegment)
        {
            Super.HintMainText(Localization.Get("STR_TUPOSHIBAIDANGQIAN378"));
            return;
        }

        // A missing next-tier row shows the hint for the top tier instead of sending a request.
        SoulBeastVO nextVO = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulData.soulId, SoulManager.CurSoulData.jieshu + 1, 0);
        if (nextVO == null)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANYIDADAOZUI379"));
            return;
        }

        if (Global.Data.roleData.Money1 < vo.CostMoney)
        {
            Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"));
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return;
        }

        if (!IsEnoughLevelLimt(vo, true))
        {
            return;
        }

        // Goods in CostGoods are compared one by one with the total owned across the inventory;
        // the first shortfall opens the guide for that item and stops the request.
        DictionaryView<int, GoodsData> dic = GoodsManager.ParseArray(vo.CostGoods, true);
        if (dic != null)
        {
            foreach (GoodsData goods in dic.Values)
            {
                if (goods != null)
                {
                    int curCount = GoodsManager.GetTotalGoodsCountByID(goods.GoodsID);
                    if (curCount < goods.NeedCount)
                    {
                        Super.HintMainText(Localization.Get("STR_SUOYONGYOUDEDAOJU380"));
                        Super.ShowGuideWindow(goods.GoodsID);
                        return;
                    }
                }
            }
        }
        CMD_SOUL_BEAST_ADVANCE(SoulManager.CurSoulID);
    }

    /// <summary>
    /// Checks the equipped mount against the VO's requirements: the rank from MountLevelUpVO is
    /// compared with MountLevel and the mount's Level with MountGrade. With no mount data both stay
    /// 0, so any non-zero requirement fails. A null VO returns false without a hint, and hint
    /// controls whether the formatted requirement message is shown.
    /// </summary>
    private static bool IsEnoughLevelLimt(SoulBeastVO soulVO, bool hint = false)
    {
        int currentLevel = 0;
        int currentGrade = 0;
        if (Global.Data.roleData.mountsDataV2 != null)
        {
            currentLevel = Global.Data.roleData.mountsDataV2.Level;
            // Refreshing the static cache only when the MountID changes avoids a config lookup on
            // every call, including the per-beast calls from IsCanLevelUp.
            if (mountUpVO == null || mountUpVO.ID != Global.Data.roleData.mountsDataV2.MountID)
            {
                mountUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
            }
            if (mountUpVO != null)
            {
                currentGrade = mountUpVO.Rank;
            }
        }

        if (soulVO == null)
        {
            return false;
        }
        if (currentGrade >= soulVO.MountLevel && currentLevel >= soulVO.MountGrade)
        {
            return true;
        }
        if (hint)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_XUYAOZUOQITISHENG381"), soulVO.MountLevel, soulVO.MountGrade));
        }
        return false;
    }

    /// <summary>
    /// 一键升级
    /// </summary>
    /// <param name="go"></param>
    private void OnAutoLevelUp_ButtonClick(GameObject go)
    {
        // Auto level-up checks in order: config row, mount limits, usable goods, then gold. Gold
        // is checked even when no goods are usable, so a gold shortfall hint takes priority over
        // the no-goods hint.
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.SoulData == null)
        {
            return;
        }

        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulData.soulId, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);

        if (vo == null)
        {
            MUDebug.Log("SoulBeastVO配表错误");
            return;
        }

        if (!IsEnoughLevelLimt(vo, true))
        {
            return;
        }

        bool hasGoodToLevelUp = IsCanLevelUp(SoulManager.CurSoulData);

        // isEnoughGoldUp is false when roleData is null or Money1 is below vo.CostMoney.
        isEnoughGoldUp = (Global.Data.roleData != null && Global.Data.roleData.Money1 >= vo.CostMoney);
        if (!isEnoughGoldUp)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANWANJIAJINBI382"));
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            IsAutoUp = false;
            return;
        }

        if (hasGoodToLevelUp)
        {
            CMD_SOUL_BEAST_UPGRADE_BATCH(SoulManager.CurSoulID);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_HUNSHOUSHENGJIWUPIN383"));
            return;
        }
    }

    /// <summary>
    /// 每帧计时处理
    /// </summary>
    private void OneTickHandler()
    {
        // Called after each successful upgrade reply. A positive circle replays the level-up panel
        // and tweens the bar; otherwise the bar tween and its callbacks are reset and a still-held
        // item icon is pressed again, which chains one upgrade request per reply until release.
        if (circle > 0)
        {
            // Turning the panel off and back on restarts whatever it plays when activated.
            if (m_TxUpPanel != null)
            {
                m_TxUpPanel.gameObject.SetActive(false);
                m_TxUpPanel.gameObject.SetActive(true);
            }
            if (isUpTween)
            {
                if (m_Progress != null)
                {
                    // A full bar (fillAmount 1) is reset to 0 so the tween visibly starts over
                    // from empty.
                    if (m_Progress.foregroundWidget != null && m_Progress.foregroundWidget.GetComponent<UISprite>() != null)
                    {
                        float amount = m_Progress.foregroundWidget.GetComponent<UISprite>().fillAmount;
                        if (amount == 1)
                        {
                            m_Progress.foregroundWidget.GetComponent<UISprite>().fillAmount = 0;
                        }
                    }
                    m_Progress.useTween = true;
                    m_Progress.increasing = true;
                    m_Progress.oneToZero = true;
                }
                circle--;
            }
            else
            {
                // With circle positive but no tween flagged, the cached values are resynced from
                // CurSoulData and circle is forced to 0, so the next call takes the idle branch.
                if ((m_TxUpPanel != null) && (m_TxUpPanel.gameObject.activeSelf))
                {
                    m_TxUpPanel.gameObject.SetActive(false);
                }
                if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.SoulData != null)
                {
                    curDuanshu = SoulManager.CurSoulData.duanshu;
                    curJieshu = SoulManager.CurSoulData.jieshu;
                    endExp = SoulManager.CurSoulData.exp;
                    circle = 0;
                }

                if (m_Progress != null)
                {
                    m_Progress.useTween = false;
                    m_Progress.increasing = false;
                    m_Progress.oneToZero = false;
                    if (m_Progress.oneTickHandler != null)
                    {
                        m_Progress.oneTickHandler = null;
                    }
                    if (m_Progress.onFinished != null)
                    {
                        m_Progress.onFinished = null;
                    }
                }
            }
        }
        else
        {
            if ((m_TxUpPanel != null) && (m_TxUpPanel.gameObject.activeSelf))
            {
                m_TxUpPanel.gameObject.SetActive(false);
            }

            if (m_Progress != null)
            {
                m_Progress.useTween = false;
                m_Progress.increasing = false;
                m_Progress.oneToZero = false;
                if (m_Progress.oneTickHandler != null)
                {
                    m_Progress.oneTickHandler = null;
                }
                if (m_Progress.onFinished != null)
                {
                    m_Progress.onFinished = null;
                }
            }

            isUpTween = false;

            // OnLongPress is the upgrade-request delegate set in InitLevelItem; if it has been
            // cleared, as on the advance screen, the hold state is dropped.
            if (isPress && currPreIcon != null)
            {
                if (currPreIcon.OnLongPress != null)
                {
                    currPreIcon.OnLongPress(null);
                }
                else
                {
                    isPress = false;
                    currPreIcon = null;
                }
            }
        }
    }

    /// <summary>
    /// 装备帮助按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnBtnHintClick(GameObject go)
    {
        // The help text is read from localization each time the panel is opened.
        m_HelpPanel.SetActive(true);
        m_HelpLb.text = string.Format(TMUITool.GetStringByLocalization("STR_MOUNTAWAKENING_HELP"));
    }
    private void SetSoulIcon()
    {
    }

    /// <summary>
    /// Linear search returning the first entry with the given soulId, or null when the list is null
    /// or has no match.
    /// </summary>
    private SoulBeastData GetBeastDataBySoulID(List<SoulBeastData> datas, int soulID)
    {
        if (datas == null)
        {
            return null;
        }
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].soulId == soulID)
            {
                return datas[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Maps the clicked button's name to a soul ID starting at 1: BiMeng, which has no case, keeps
    /// 1, DuJiaoShou gives 2, MengMa 3, RenMaGuai 4 and ShanLeiShou 5. It then selects that beast,
    /// swaps the backdrop image, marks the button and refreshes the right-hand panel, the effect
    /// and the bar.
    /// </summary>
    private void soulItemClick(GameObject obj)
    {
        // The selection sprite is looked up under the clicked button, so each button carries its
        // own highlight.
        m_selectItem = GetSprite(n_selectItem, obj);
        int soulid = 1;
        switch (obj.name)
        {
            case n_DuJiaoShou:
                soulid += 1;
                break;
            case n_MengMa:
                soulid += 2;
                break;
            case n_RenMaGuai:
                soulid += 3;
                break;
            case n_ShanLeiShou:
                soulid += 4;
                break;
        }

        if (m_HunShou != null)
        {
            m_HunShou.GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2ImagesNew/ZuoQiJueXing/" + SoulBeastVO.GetImgURLById(soulid) + ".png";
            m_HunShou.SetActive(true);
        }

        // CurSoulData becomes null if SoulDataList has no entry for this ID, and the next line
        // reads its jieshu.
        SoulManager.CurSoulData = GetBeastDataBySoulID(SoulDataList, soulid);

        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);

        if (vo == null)
        {
            MUDebug.LogError(string.Format("数据出错，当前soulid{0}jieshu{1}duanshu{2}", SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu));
            return;
        }

        // curDuanshu still holds the previously cached value here; RefreshRight below calls
        // SetCurData and applies the same visibility rule again for the new selection.
        if (curDuanshu == SoulManager.maxSegment)
        {
            this.m_Progress.gameObject.SetActive(false);
            this.m_LevelItemTip.SetActive(false);
        }
        else
        {
            this.m_Progress.gameObject.SetActive(true);
            this.m_LevelItemTip.SetActive(true);
        }

        m_Name_Label.SetActive(true);
        // Only one highlight is active at a time: the last one is hidden before the new one is
        // shown and remembered.
        if (preSelectObject != null)
        {
            preSelectObject.SetActive(false);
        }
        m_selectItem.gameObject.SetActive(true);
        preSelectObject = m_selectItem.gameObject;

        m_Name.text = vo.EqualOrderName;

        RefreshRight(true);
        LoadZuoQiJueXingEffect();
        ShowSliderText(SoulManager.CurSoulData.exp, vo);
    }

    /// <summary>
    /// Shows the backdrop effect named by the VO, then loads the decoration whose ID is the VO's
    /// BossId into the attribute panel. A missing VO or decoration clears the current awakening
    /// effect.
    /// </summary>
    private void LoadZuoQiJueXingEffect()
    {
        GameObject parent = m_TxAttrPanel;
        if (parent == null)
        {
            return;
        }

        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);

        if (vo == null)
        {
            ClearZuoqiJueXingEffect();
            MUDebug.LogError(string.Format("数据出错，当前soulid{0}jieshu{1}duanshu{2}", SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu));
            return;
        }

        LoadZuoQiBgEffect(vo.SoulSpecialEffects);

        string effectId = vo.BossId;

        DecorationVO v = ConfigVO<DecorationVO>.Instance.GetData(Global.SafeConvertToInt32(effectId));
        if (v == null)
        {
            ClearZuoqiJueXingEffect();
            return;
        }
        FxResLoaderData data = new FxResLoaderData();
        data.assetName = v.ResName;
        data.HangPos = v.HangPos;
        data.parent = parent.transform;
        data.layer = LayerMask.NameToLayer("MUUI");
        // The loaded object is reused only when the decoration ID matches and loading has
        // finished; a different ID, or a load still in progress, is cleared and started again.
        if (CurrJueXingEffect != null)
        {
            if (CurrJueXingEffect.effectId == Global.SafeConvertToInt32(effectId) && CurrJueXingEffect.effectObj != null)
            {
                LoadZuoqiJueXingEffectCallBack(data, CurrJueXingEffect.effectObj);
                return;
            }
            else
            {
                ClearZuoqiJueXingEffect();
            }
        }

        // An empty ResName leaves CurrJueXingEffect null after the clear, so no effect is shown
        // for this row.
        if (!string.IsNullOrEmpty(v.ResName))
        {
            CurrJueXingEffect = new ZuoQiJueXingEffect();
            CurrJueXingEffect.effectId = v.ID;
            CurrJueXingEffect.resName = v.ResName;
            CurrJueXingEffect.fxResLoader = new FxResLoader(data, LoadZuoqiJueXingEffectCallBack);
        }
    }

    /// <summary>
    /// The instance's GameObject name is set to the effect name, so selecting a beast with the same
    /// backdrop keeps the existing instance; a different name destroys it before loading the new
    /// prefab from Resources.
    /// </summary>
    private void LoadZuoQiBgEffect(string effectName)
    {
        if (selectZuoQiBgEfc != null)
        {
            if (selectZuoQiBgEfc.name == effectName)
            {
                return;
            }
            else
            {
                GameObject.Destroy(selectZuoQiBgEfc);
                selectZuoQiBgEfc = null;
            }
        }
        UnityEngine.Object effectPrefab = Resources.Load("UITeXiao/Prefabs_new/ZuoQiJueXing/" + effectName);
        if (effectPrefab != null)
        {
            GameObject tmp = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
            if (tmp != null)
            {
                tmp.name = effectName;
                U3DUtils.AddChild(m_HunShouBgTx, tmp, true, false);
                selectZuoQiBgEfc = tmp;

                // Each renderer gets a TMUIRendererWidget queued behind widgets, so the backdrop
                // draws under the window's NGUI elements.
                Renderer[] renderers = tmp.GetComponentsInChildren<Renderer>(true);
                if (renderers != null)
                {
                    for (int i = 0; i < renderers.Length; ++i)
                    {
                        TMUIRendererWidget rendererWidget = renderers[i].transform.gameObject.AddComponent<TMUIRendererWidget>();
                        if (rendererWidget)
                        {
                            rendererWidget.queue = TMUIRendererQueue.BehindWidget;
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// Loader callback: stores the object, moves it to the loader's layer, resets its scale, and
    /// sets each material's render queue from the panel depth. For example, with depth 10 a Tint
    /// Particle material with _QueueOffset 2 gets 112 and any other material gets 110.
    /// </summary>
    private void LoadZuoqiJueXingEffectCallBack(FxResLoaderData data, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        CurrJueXingEffect.effectObj = obj;
        obj.ReplaceLayerInChildren(data.layer);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
        {
            Material[] mts = r.gameObject.GetComponent<Renderer>().materials;
            for (int i = 0; i < mts.Length; i++)
            {
                if (mts[i].shader.name.Contains("Artist/Tint Particle"))
                {
                    mts[i].renderQueue = aUIPanel.depth + mts[i].GetInt("_QueueOffset") + 100;
                }
                else
                {
                    mts[i].renderQueue = aUIPanel.depth + 100;
                }
            }
        }
        ShowOrHideEffect(obj);
    }

    /// <summary>
    /// 屏蔽特效
    /// </summary>
    /// <param name="effect"></param>
    private void ShowOrHideEffect(GameObject effect)
    {
        // At the top tier with duanshu at TopLevelMaxSegment the value is raised to maxSegment, so
        // every segment child of the effect is shown.
        int currDuanShu = SoulManager.CurSoulData.duanshu;
        if (SoulManager.CurSoulData.jieshu == SoulManager.maxLevel && SoulManager.CurSoulData.duanshu == SoulManager.TopLevelMaxSegment)
        {
            currDuanShu = SoulManager.maxSegment;
        }

        if (SoulManager.CurSoulData != null && effect != null)
        {
            // The effect's first child holds one child per segment; child i is active when i is at
            // most the current segment, so duanshu 3 shows children 0 to 3 and hides the rest.
            Transform transform = effect.transform.GetChild(0).gameObject.transform;

            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;

                int levelIndex = Global.SafeConvertToInt32(child.name.Substring(child.name.LastIndexOf('_') + 1));

                if (i > currDuanShu)
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 清空特效
    /// </summary>
    private void ClearZuoqiJueXingEffect()
    {
        // Stops any pending load before destroying the loaded object, so a late callback cannot
        // attach an effect after the clear.
        if (CurrJueXingEffect != null)
        {
            if (CurrJueXingEffect.fxResLoader != null)
            {
                CurrJueXingEffect.fxResLoader.Stop();
                CurrJueXingEffect.fxResLoader = null;
            }
            if (CurrJueXingEffect.effectObj != null)
            {
                GameObject.Destroy(CurrJueXingEffect.effectObj);
                CurrJueXingEffect.effectObj = null;
            }
        }

        CurrJueXingEffect = null;
    }

    /// <summary>
    /// Sets the bar to exp/max as a 0 to 1 fraction. With isInit the value jumps; otherwise it
    /// tweens for fraction times 0.5 s, so 30 of 120 gives 0.25 over 0.125 s. Float division means
    /// a max of 0 raises no exception.
    /// </summary>
    private void SetProgress(int exp, int max, bool isInit)
    {
        progressBar.among01 = true;                 //使initial 为 0-1，设置不使用 among 属性为最大。如血条的width为血量的值
        progressBar.oneToZero = false;          //0 -1 时为false  1-0 则为true
        progressBar.increasing = false;            //是增值还是减值
        float value = (float)exp / (float)max;
        if (isInit)
        {
            progressBar.useTween = false;
        }
        else
        {
            progressBar.useTween = true;
            progressBar.durtion = value * ShouHunLevelUp_TWEEN_TIME;
        }

        progressBar.value = value;
    }
    #endregion

    /// <summary>
    /// 获得灵兽升阶段属性值
    /// </summary>
    /// <param name="id">灵兽id</param>
    /// <param name="level">阶数</param>
    /// <param name="segment">段数</param>
    /// <returns></returns>
    public static Dictionary<int, float> GetSoulAttr(int id, int level, int segment)
    {
        // Returns the summed attributes of every step up to and including the given tier and
        // segment. Lower tiers count segments 0 through SoulManager.maxSegment and the last tier
        // counts 0 through segment; level 0 or less gives an empty dictionary.
        Dictionary<int, float> attributeDic = new Dictionary<int, float>();
        // Example with a maxSegment of 9: level 2 and segment 1 add tier 1 segments 0 to 9, then
        // tier 2 segments 0 and 1, twelve rows in all; missing rows are skipped.
        for (int curJieShu = 1; curJieShu <= level; curJieShu++)
        {
            int maxSegment = segment;
            if (curJieShu < level)
            {
                maxSegment = SoulManager.maxSegment;
            }

            for (int curDuanShu = 0; curDuanShu <= maxSegment; curDuanShu++)
            {
                SoulBeastVO soulVo = SoulBeastVO.GetSoulBeastVO(id, curJieShu, curDuanShu);
                if (soulVo != null)
                {
                    // Attributes is read as id,value pairs separated by |, e.g. "3,10|5,2.5".
                    // Pairs with fewer than two fields are skipped and repeated IDs are summed.
                    string[] content = soulVo.Attributes.Split('|');
                    foreach (string str in content)
                    {
                        string[] strInfo = str.Split(',');

                        if (strInfo.Length < 2)
                        {
                            continue;
                        }

                        int type = Global.SafeConvertToInt32(strInfo[0]);
                        float att = Global.SafeConvertToFloat(strInfo[1]);

                        float value = 0f;
                        if (attributeDic.TryGetValue(type, out value))
                        {
                            value += att;
                            attributeDic[type] = value;
                        }
                        else
                        {
                            attributeDic[type] = att;
                        }
                    }
                }
            }
        }

        return attributeDic;
    }

    /// <summary>
    /// 获得灵兽下一阶段属性值
    /// </summary>
    /// <param name="id">灵兽id</param>
    /// <param name="curLevel">阶数</param>
    /// <param name="curSegment">段数</param>
    /// <returns></returns>
    public Dictionary<int, float> GetNextSoulAttr(int id, int curLevel, int curSegment)
    {
        // Returns only the next step's own row, not a running total. At maxSegment the next step
        // is tier curLevel+1 segment 0, otherwise the same tier at curSegment+1; a missing row
        // gives an empty dictionary.
        Dictionary<int, float> attributeDic = new Dictionary<int, float>();
        if (curSegment == SoulManager.maxSegment)
        {
            curLevel++;
            curSegment = 0;
        }
        else
        {
            curSegment++;
        }

        SoulBeastVO soulVo = SoulBeastVO.GetSoulBeastVO(id, curLevel, curSegment);
        if (soulVo == null)
        {
            return attributeDic;
        }

        string[] content = soulVo.Attributes.Split('|');
        foreach (string str in content)
        {
            string[] strInfo = str.Split(',');

            if (strInfo.Length < 2)
            {
                continue;
            }

            int type = Global.SafeConvertToInt32(strInfo[0]);
            float att = Global.SafeConvertToFloat(strInfo[1]);
            // Within one row a repeated ID overwrites the earlier value instead of adding to it.
            attributeDic[type] = att;
        }

        return attributeDic;
    }

    /// <summary>
    /// Rebuilds the attribute rows: one per current cumulative attribute, with the next step's
    /// value beside it, then one per attribute that only the next step adds.
    /// </summary>
    private void RefreshAttr(SoulBeastVO data)
    {
        // The VO passed in is replaced by a fresh lookup from CurSoulData, so the rows always
        // follow the selected beast.
        data = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
        Dictionary<int, float> attributeDic = GetSoulAttr(data.EqualOrderID, data.Level, data.Segment);
        Dictionary<int, float> nextDic = GetNextSoulAttr(data.EqualOrderID, data.Level, data.Segment);

        m_LevelUpGrid.gameObject.SetActive(true);
        m_LevelUpGrid.Clear();

        // Both dictionaries are formatted to name and display-value pairs by
        // RoleTipUIIHelper.GetPropValueKVP with the same arguments, so the same ID maps to the
        // same row key in both.
        DictionaryView<int, KeyValuePair<string, string>> attDic = RoleTipUIIHelper.GetPropValueKVP(attributeDic, true, false, 2);
        DictionaryView<int, KeyValuePair<string, string>> nextAttDic = RoleTipUIIHelper.GetPropValueKVP(nextDic, true, false, 2);

        int index = 0;
        if (attDic != null && attDic.Count > 0)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, string>> item in attDic)
            {
                GameObject go = NGUITools.AddChild(this.m_LevelUpGrid.gameObject, this.m_Attribute);
                if (go != null)
                {

                    go.SetActive(true);
                    m_AttributeLabel = GetLabel(n_AttributeLabel, go);
                    m_AttributeAddLabel = GetLabel(n_AttributeAddLabel, go);
                    m_AtrributeName = GetLabel(n_AttributeName, go);
                    m_Attrbg = GetSprite(n_txtbak, go);
                    m_jiantou = GetSprite(n_jiantou, go);

                    m_AtrributeName.text = item.Value.Key;

                    // Matched IDs are removed from nextAttDic so the second loop only creates rows
                    // for attributes that are new at the next step.
                    if (nextAttDic != null)
                    {
                        if (nextAttDic.ContainsKey(item.Key))
                        {
                            m_AttributeLabel.text = item.Value.Value;
                            // For a ranged value only the part after the last dash is shown, so
                            // "10-20" shows "20"; a value with no dash shows whole.
                            m_AttributeAddLabel.text = nextAttDic[item.Key].Value.Split('-')[nextAttDic[item.Key].Value.Split('-').Length - 1].ToString();
                            ShowHideTool.SetObjEnable(m_AttributeAddLabel.gameObject, true);
                            m_jiantou.gameObject.SetActive(true);
                            nextAttDic.Remove(item.Key);
                        }
                        else
                        {
                            m_AttributeLabel.text = item.Value.Value;
                            ShowHideTool.SetObjEnable(m_AttributeAddLabel.gameObject, false);
                            m_jiantou.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_AttributeLabel.text = item.Value.Value;
                        ShowHideTool.SetObjEnable(m_AttributeAddLabel.gameObject, false);
                        m_jiantou.gameObject.SetActive(false);
                    }

                    UISprite elementSp = GetSprite("YuanSuIcon", go);
                    string elementName = string.Empty;
                    if (RoleTipVO.IsShowElementIcon(item.Key, out elementName))
                    {
                        elementSp.gameObject.SetActive(true);
                        elementSp.spriteName = elementName;
                        elementSp.MakePixelPerfect();
                    }
                    else
                    {
                        elementSp.gameObject.SetActive(false);
                    }
                    // index runs across both loops, so the background alternates on every even row
                    // over the whole list.
                    if (index % 2 == 0)
                    {
                        ShowHideTool.SetObjEnable(this.m_Attrbg.gameObject, true);
                    }
                    else
                    {
                        ShowHideTool.SetObjEnable(this.m_Attrbg.gameObject, false);
                    }

                    // At the top tier and segment the next-value label is hidden even when a next
                    // row exists.
                    if (data.Level == SoulManager.maxLevel && data.Segment == SoulManager.maxSegment)
                    {
                        m_AttributeAddLabel.gameObject.SetActive(false);
                    }
                }
                index++;
            }
        }

        if (nextAttDic != null)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, string>> item in nextAttDic)
            {
                GameObject go = NGUITools.AddChild(this.m_LevelUpGrid.gameObject, this.m_Attribute);
                if (go != null)
                {

                    go.SetActive(true);
                    m_AttributeLabel = GetLabel(n_AttributeLabel, go);
                    m_AttributeAddLabel = GetLabel(n_AttributeAddLabel, go);
                    m_AtrributeName = GetLabel(n_AttributeName, go);
                    m_Attrbg = GetSprite(n_txtbak, go);
                    m_jiantou = GetSprite(n_jiantou, go);
                    UISprite elementSp = GetSprite("YuanSuIcon", go);
                    string elementName = string.Empty;
                    if (RoleTipVO.IsShowElementIcon(item.Key, out elementName))
                    {
                        elementSp.gameObject.SetActive(true);
                        elementSp.spriteName = elementName;
                        elementSp.MakePixelPerfect();
                    }
                    else
                    {
                        elementSp.gameObject.SetActive(false);
                    }

                    m_AtrributeName.text = item.Value.Key;
                    // An attribute new at the next step shows a zero current value, "0-0" for
                    // ranged values and "0" otherwise.
                    if (item.Value.Value.Contains("-"))
                    {
                        m_AttributeLabel.text = "0-0";
                    }
                    else
                    {
                        m_AttributeLabel.text = "0";
                    }
                    m_AttributeAddLabel.text = item.Value.Value.Split('-')[item.Value.Value.Split('-').Length - 1].ToString();
                    ShowHideTool.SetObjEnable(m_AttributeAddLabel.gameObject, true);
                    m_jiantou.gameObject.SetActive(true);

                    if (index % 2 == 0)
                    {
                        ShowHideTool.SetObjEnable(this.m_Attrbg.gameObject, true);
                    }
                    else
                    {
                        ShowHideTool.SetObjEnable(this.m_Attrbg.gameObject, false);
                    }

                }
                index++;
            }
        }
        // Rows are added under the grid without an explicit order, so Reposition lays them out
        // after both loops.
        this.m_LevelUpGrid.Reposition();
    }

    /// <summary>
    /// Copies CurSoulData's jieshu, exp and duanshu into the cached fields; nothing is copied while
    /// SoulDataList is null.
    /// </summary>
    private void SetCurData()
    {
        if (Global.Data != null && Global.Data.roleData != null && SoulDataList != null)
        {
            SoulBeastData data = SoulManager.CurSoulData;
            curJieshu = data.jieshu;
            endExp = data.exp;
            curDuanshu = data.duanshu;
        }
    }

    /// <summary>
    /// Writes the cached list back onto roleData, wires the five beast buttons to soulItemClick and
    /// selects BiMeng. It stops after the list write if no VO exists for the current beast.
    /// </summary>
    private void SetInitData()
    {
        if (Global.Data == null || Global.Data.roleData == null)
        {
            return;
        }
        Global.Data.roleData.SoulData = SoulDataList;
        SoulBeastVO vo = null;
        SoulBeastData data = null;
        if (SoulDataList != null)
        {
            data = SoulManager.CurSoulData;
            vo = SoulBeastVO.GetSoulBeastVO(data.soulId, data.jieshu, data.duanshu);
            if (curDuanshu == SoulManager.maxSegment)
            {
                this.m_Progress.gameObject.SetActive(false);
                this.m_LevelItemTip.SetActive(false);
            }
            else
            {
                this.m_Progress.gameObject.SetActive(true);
                this.m_LevelItemTip.SetActive(true);
            }
        }
        else
        {
            MUDebug.LogError("服务器数据错误，没有获取到数据");
        }

        if (vo == null || data == null)
        {
            return;
        }

        List<TMButton> buttonList = new List<TMButton>() { m_BiMeng, m_DuJiaoShou, m_MengMa, m_RenMaGuai, m_ShanLeiShou };
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].MouseLeftButtonUp = soulItemClick;
        }

        // Selecting the first button by calling its handler directly runs the whole refresh chain
        // without a click.
        soulItemClick(m_BiMeng.gameObject);
    }

    /// <summary>
    /// When value equals vo.Exp the bar is zeroed and the label cleared; otherwise the label shows
    /// value/Exp, e.g. "40/100", and the bar jumps to 0.4 without a tween.
    /// </summary>
    private void ShowSliderText(int value, SoulBeastVO vo)
    {
        bool isExpFull = false;
        if (vo != null && this.m_ProgressLabel != null)
        {
            isExpFull = (value == vo.Exp);
            if (isExpFull)
            {
                this.m_Progress.GetComponent<TMSlider>().value = 0;
                this.m_ProgressLabel.text = string.Empty;
            }
            else
            {
                string progressText = string.Format("{0}/{1}", value, vo.Exp);
                this.m_ProgressLabel.text = TMTools.GetString(progressText);
                SetProgress(value, vo.Exp, true);
            }
        }
    }

    /// <summary>
    /// Shows the beast's name and power only when SoulManager.GetSoulZhanLi returns zero or more
    /// and a VO exists for its current step.
    /// </summary>
    private void SetZhanLi(SoulBeastData soulData)
    {
        if (soulData == null)
        {
            return;
        }
        int zhanLi = SoulManager.GetSoulZhanLi(soulData);
        if (zhanLi >= 0)
        {
            SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(soulData.soulId, soulData.jieshu, soulData.duanshu);
            if (vo != null)
            {
                m_Name_Label.SetActive(true);
                m_Name.text = SoulManager.GetSoulName(soulData);
                this.m_ZhanDouLiLabel.text = Global.GetLang(string.Format(Localization.Get("STR_ZHANDOULI6566"), zhanLi));
            }
        }
    }

    /// <summary>
    /// Plays the level-up effect and, when a handler is given, calls it after delay seconds through
    /// UIHelper.DelayInvoke.
    /// </summary>
    public void UpdgradeFinish(EventHandler handle = null, float delay = 1.5f)
    {
        AddEffect(this.m_TxAttrPanel, "UITeXiao/Prefabs_new/ChiBangShengJie/ChiBangShengJie_effect");
        if (handle != null)
        {
            UIHelper.DelayInvoke(delay, handle);
        }
    }

    /// <summary>
    /// Replaces every child of obj with a fresh instance of the prefab at path. Each renderer is
    /// queued in front of widgets, and a missing prefab leaves obj empty.
    /// </summary>
    private void AddEffect(GameObject obj, string path)
    {
        NGUITools.DestroyGameObjectChild(obj);
        GameObject effect = (GameObject)Resources.Load(path);
        if (effect != null)
        {
            GameObject go = NGUITools.AddChild(obj, effect);
            effect = null;
            if (null != go)
            {
                go.ReplaceLayerInChildren(LayerMask.NameToLayer("MUUI"));
                Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                // The effect is placed at a fixed local offset inside its parent panel.
                go.gameObject.transform.localPosition = new Vector3(218, 218, -335);
                for (int i = 0; i < renderers.Length; i++)
                {
                    TMUIRendererWidget rendererWidget = renderers[i].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == rendererWidget)
                    {
                        rendererWidget = renderers[i].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    rendererWidget.queue = TMUIRendererQueue.InFrontOfWidget;
                }
            }
        }
    }

    /// <summary>
    /// Redraws the right panel for CurSoulData: cached values, power, attribute rows, current and
    /// next step labels, cost items and red points. It computes the next step with the same
    /// rollover as GetNextSoulAttr and leaves the panel unchanged when the current row is missing.
    /// </summary>
    private void RefreshRight(bool isInit)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.SoulData == null)
        {
            return;
        }

        SetCurData();
        SetZhanLi(SoulManager.CurSoulData);
        SoulBeastVO data = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
        // Example with a maxSegment of 9: jieshu 2 at segment 9 gives next 3 and 0, while segment
        // 4 gives next 2 and 5.
        int nextjie = SoulManager.CurSoulData.jieshu;
        int nextdu = SoulManager.CurSoulData.duanshu;
        if (SoulManager.CurSoulData.duanshu == SoulManager.maxSegment)
        {
            nextjie++;
            nextdu = 0;
        }
        else
        {
            nextdu++;
        }
        SoulBeastVO nextData = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, nextjie, nextdu);

        if (data == null)
        {
            return;
        }
        if (curDuanshu == SoulManager.maxSegment)
        {
            this.m_Progress.gameObject.SetActive(false);
            this.m_LevelItemTip.SetActive(false);
        }
        else
        {
            this.m_LevelItemTip.SetActive(true);
            this.m_Progress.gameObject.SetActive(true);
        }

        //柱状图
        RefreshAttr(data);

        //当前阶段
        m_UpLevelNowlvLabel.text = string.Format(Localization.Get("STR_JIEDUAN384"), data.Level, data.Segment);

        // A missing next row is handled the same as full level: the cost area and next label are
        // hidden and the current label is centred.
        if ((curJieshu == SoulManager.maxLevel && curDuanshu == SoulManager.maxSegment) || nextData == null)//满级的坐骑特殊化
        {
            m_StaticGameObject.SetActive(false);
            this.m_LevelAllLabel.gameObject.SetActive(true);
            this.m_LevelUpItemScrollView.SetActive(false);
            m_UpLevelLvtoNext.gameObject.SetActive(false);
            m_UpLevelNextlvLabel.gameObject.SetActive(false);
            this.m_UpLevelNowlvLabel.gameObject.transform.localPosition = Vector3.zero;

        }
        else if (nextData != null)
        {
            //下级阶段
            m_UpLevelNextlvLabel.text = string.Format(Localization.Get("STR_JIEDUAN384"), nextData.Level, nextData.Segment);

            m_StaticGameObject.SetActive(true);
            this.m_LevelAllLabel.gameObject.SetActive(false);
            this.m_LevelUpItemScrollView.SetActive(true);
            m_UpLevelLvtoNext.gameObject.SetActive(true);
            m_UpLevelNextlvLabel.gameObject.SetActive(true);
            InitLevelItem();
            // With a next step shown, the current label is shifted left to make room for the arrow
            // and next label.
            this.m_UpLevelNowlvLabel.gameObject.transform.localPosition = new Vector3(-100, 0, 0);//当前坐骑的label坐标在有下级属性时发生偏移

        }
        else
        {
            Debug.LogError("表格数据错误");
        }

        // Red points are updated after the cached values are refreshed, since CheckRedPoint reads
        // curDuanshu.
        CheckRedPoint();
    }

    /// <summary>
    /// Always returns false, so the activity tip in CheckRedPoint depends only on IsCanLevelUp.
    /// </summary>
    public static bool CheckSoulHongDian()
    {
        bool isCan = false;
        return isCan;
    }

    /// <summary>
    /// 计算当前坐骑灵兽是否能升级   data为null时判断当前所有坐骑灵兽能否升级？为指定灵兽能否升级
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool IsCanLevelUp(SoulBeastData data = null)
    {
        // Returns true as soon as any checked beast has at least one cost entry owned in full;
        // with data null every beast is checked, otherwise only the entry that is the same object
        // as data.
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountAwark, false, false))
        {
            return false;
        }

        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.SoulData == null)
        {
            return false;
        }

        SoulBeastData soulData = null;
        bool hasGoodToLevelUp = false;

        for (int j = 0; j < Global.Data.roleData.SoulData.Count; j++)
        {
            soulData = Global.Data.roleData.SoulData[j];
            // The match is by reference, so data must be the very object held in
            // roleData.SoulData.
            if (data != null && soulData != data)
            {
                continue;
            }
            SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(soulData.soulId, soulData.jieshu, soulData.duanshu);
            if (vo == null)
            {
                continue;
            }

            //等级不足
            if (!IsEnoughLevelLimt(vo))
            {
                continue;
            }

            // Beasts at the top tier and TopLevelMaxSegment are skipped, as nothing is left to
            // upgrade.
            if (vo.Segment == SoulManager.TopLevelMaxSegment && vo.Level == SoulManager.maxLevel)
            {
                continue;
            }

            string goodsString = string.Empty;
            // At maxSegment the check uses the advance cost: gold must cover CostMoney and
            // CostGoods is used. Below it the shared exp goods list from ExpExchangeTableVO is
            // used.
            if (soulData.duanshu == SoulManager.maxSegment)
            {
                goodsString = vo.CostGoods;
                if (Global.Data.roleData.Money1 < vo.CostMoney)
                {
                    continue;
                }
            }
            else
            {
                goodsString = ExpExchangeTableVO.GetSoulExpGoods();
            }

            // Entries are id,count pairs separated by |. Owning the count of any one entry is
            // enough, e.g. "A,1|B,5" passes with one A even with no B.
            if (!string.IsNullOrEmpty(goodsString))
            {
                string[] subArray = goodsString.Split('|');
                if (subArray != null)
                {
                    for (int i = 0; i < subArray.Length; i++)
                    {
                        string subStr = subArray[i];
                        string[] subInfo = subStr.Split(',');
                        int id = 0;
                        int count = 0;
                        int.TryParse(subInfo[0], out id);
                        int.TryParse(subInfo[1], out count);
                        if (id > 0)
                        {
                            int curCount = GoodsManager.GetTotalGoodsCountByID(id);

                            if (curCount >= count)
                            {
                                hasGoodToLevelUp = true;
                                return hasGoodToLevelUp;
                            }
                        }
                    }
                }
            }
        }

        return hasGoodToLevelUp;
    }

    /// <summary>
    /// 显示进阶成功属性对比
    /// </summary>
    public void ShowUpGradeTip()
    {
        // Shows the success window comparing totals at tier Level-1 full with the new tier at
        // segment 0; it is called after an advance, when the new step is the first segment of a
        // tier.
        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulData.soulId, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
        Dictionary<int, float> previousDic = GetSoulAttr(vo.EqualOrderID, vo.Level - 1, SoulManager.maxSegment);
        Dictionary<int, float> currentDic = GetSoulAttr(vo.EqualOrderID, vo.Level, 0);

        DictionaryView<int, KeyValuePair<string, string>> previousAttDic = RoleTipUIIHelper.GetPropValueKVP(previousDic, true, false, 2);
        DictionaryView<int, KeyValuePair<string, string>> currentAttDic = RoleTipUIIHelper.GetPropValueKVP(currentDic, true, false, 2);

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false, true, null);
        GradeUpSuccessLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        if (logic != null)
        {
            DictionaryView<int, GradeUpData> gradeDic = new DictionaryView<int, GradeUpData>();
            // Row 1 holds the tier labels before and after; attribute rows start at ID 2 and count
            // up in the order of currentAttDic.
            GradeUpData extra = new GradeUpData(1, string.Format(Localization.Get("STR_JIE2314"), vo.Level - 1), string.Format(Localization.Get("STR_JIE2314"), vo.Level), string.Empty);
            gradeDic.Add(1, extra);
            if (previousDic != null)
            {
                int count = 0;
                foreach (KeyValuePair<int, KeyValuePair<string, string>> item in currentAttDic)
                {
                    int elementID = item.Key;
                    string onShowValue = item.Value.Value.ToString();
                    GradeUpData data = new GradeUpData(2 + count, string.Empty, string.Empty, string.Empty);
                    data.ID = 2 + count;
                    data.AttName = item.Value.Key;
                    data.AffterVal = "[7AE47A]" + onShowValue;
                    if (previousAttDic != null)
                    {
                        // An attribute with no earlier total shows "0-0" if its new value is a
                        // range, otherwise "0".
                        if (previousAttDic.ContainsKey(elementID))
                        {
                            data.BeforeVal = previousAttDic[elementID].Value;
                        }
                        else if (onShowValue.Contains("-"))
                        {
                            data.BeforeVal = "0-0";
                        }
                        else
                        {
                            data.BeforeVal = "0";
                        }
                    }

                    gradeDic.Add(data.ID, data);
                    count++;
                }
            }
            // The assembled rows go to GradeUpSuccessLogic.ShowData with 4 as its last argument.
            logic.ShowData(string.Empty, gradeDic, 4);
        }
    }

    /// <summary>
    /// Fills the cost row. At maxSegment it shows CostGoods and the gold cost, in red when Money1
    /// is short, and a click opens the item guide. Below it shows the exp goods, where holding an
    /// icon sends single-item upgrades.
    /// </summary>
    private void InitLevelItem()
    {
        string levelItemString = string.Empty;
        SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
        if (curDuanshu == SoulManager.maxSegment)
        {
            levelItemString = vo.CostGoods;
            this.m_LevelItemBg.gameObject.SetActive(false);
            this.m_LevelItemLabel.gameObject.SetActive(false);
            this.m_CostGlodNum_Label.gameObject.SetActive(true);
            this.m_CostGlodNum_Label.text = vo.CostMoney.ToString();
            if (Global.Data.roleData.Money1 < vo.CostMoney)
            {
                this.m_CostGlodNum_Label.color = Color.red;
            }
            else
            {
                this.m_CostGlodNum_Label.color = Color.white;
            }


        }
        else
        {
            levelItemString = ExpExchangeTableVO.GetSoulExpGoods();
            this.m_LevelItemBg.gameObject.SetActive(true);
            this.m_LevelItemLabel.gameObject.SetActive(true);
            this.m_CostGlodNum_Label.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(levelItemString))
        {
            string[] itemEntries = levelItemString.Split('|');
            if (itemEntries != null)
            {
                // Existing grid children are reused by position and any beyond the entry count are
                // hidden, so switching between lists of different lengths does not leave stale
                // icons.
                if (this.m_LevelUpItemGrid.transform.childCount > itemEntries.Length)
                {
                    for (int i = itemEntries.Length; i < this.m_LevelUpItemGrid.transform.childCount; i++)
                    {
                        this.m_LevelUpItemGrid.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                for (int i = 0; i < itemEntries.Length; i++)
                {
                    string entry = itemEntries[i];
                    string[] entryFields = entry.Split(',');
                    int goodsId = 0;
                    int count = 0;
                    int addValue = 0;
                    int.TryParse(entryFields[0], out goodsId);
                    int.TryParse(entryFields[1], out count);
                    if (goodsId > 0)
                    {
                        GoodsIcon goodsIcon = null;
                        // New icons are created only past the existing children, with a drag
                        // component so the scroll view still drags over them.
                        if (i < this.m_LevelUpItemGrid.transform.childCount)
                        {
                            goodsIcon = this.m_LevelUpItemGrid.transform.GetChild(i).GetComponent<GoodsIcon>();
                            goodsIcon.gameObject.transform.localScale = Vector3.one * 0.75f;
                            if (!goodsIcon.gameObject.activeSelf)
                            {
                                goodsIcon.gameObject.SetActive(true);
                            }
                            this.m_LevelUpItemGrid.repositionNow = true;
                        }
                        else
                        {
                            goodsIcon = GetGoodsIcon();
                            goodsIcon.SetPartent(this.m_LevelUpItemGrid.transform);
                            goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                            goodsIcon.gameObject.transform.localScale = Vector3.one * 0.75f;

                            this.m_LevelUpItemGrid.repositionNow = true;

                        }
                        if (goodsIcon != null)
                        {
                            goodsIcon.name = goodsId.ToString();
                            goodsIcon.GoodsId = goodsId;
                            goodsIcon.NeedGoodsCount = count;
                            // On the advance screen the long press and press handlers are cleared
                            // and the +value label removed, so icons reused from the exp list no
                            // longer send upgrades.
                            if (curDuanshu == SoulManager.maxSegment)
                            {
                                goodsIcon.OnLongPress = null;
                                InitItemName(goodsIcon, count, false);
                                UIEventListener.Get(goodsIcon.gameObject).onPress = null;
                                goodsIcon.OnMouseButtonUp = delegate(GameObject s)
                                {
                                    Super.ShowGuideWindow(goodsIcon.GoodsId);
                                };
                            }
                            else
                            {
                                // Exp entries carry a third field, the exp each item adds, shown
                                // as "+value" under the icon.
                                int.TryParse(entryFields[2], out addValue);
                                InitItemName(goodsIcon, addValue, true);
                                // The long press checks the owned count, the role data and the
                                // mount limits before sending CMD_SOUL_BEAST_UPGRADE with the
                                // goods item's database Id; a shortfall opens the item guide
                                // instead.
                                goodsIcon.OnLongPress = delegate(GameObject s)
                                {
                                    GoodsIcon icon = goodsIcon;
                                    if (icon != null)
                                    {
                                        int currentItemCount = GoodsManager.GetTotalGoodsCountByID(icon.GoodsId);
                                        icon.gameObject.transform.localScale = Vector3.one * 0.75f; 
                                        if (currentItemCount >= icon.NeedGoodsCount)
                                        {
                                            GoodsData goodsData = GoodsManager.GetGoodsDataByID(icon.GoodsId);
                                            if (goodsData != null)
                                            {
                                                if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.SoulData == null)
                                                {
                                                    return;
                                                }
                                                SoulBeastVO curSoulVO = SoulBeastVO.GetSoulBeastVO(SoulManager.CurSoulID, SoulManager.CurSoulData.jieshu, SoulManager.CurSoulData.duanshu);
                                                if (!IsEnoughLevelLimt(curSoulVO, true))
                                                {
                                                    return;
                                                }
                                                CMD_SOUL_BEAST_UPGRADE(SoulManager.CurSoulID, goodsData.Id);
                                            }
                                        }
                                        else
                                        {
                                            Super.ShowGuideWindow(icon.GoodsId);
                                        }
                                    }
                                };
                                // Press down fires one upgrade only when the icon reports
                                // IsNeedEnough and records the icon for OneTickHandler to repeat;
                                // release, or a press without enough items, clears the hold state.
                                UIEventListener.Get(goodsIcon.gameObject).onPress = delegate(GameObject e, bool s)
                                {
                                    if (s)
                                    {
                                        isPress = true;
                                        if (isPress)
                                        {
                                            if (goodsIcon != null && goodsIcon.IsNeedEnough)
                                            {
                                                goodsIcon.OnLongPress(null);
                                                currPreIcon = goodsIcon;
                                            }
                                            else
                                            {
                                                isPress = false;
                                                currPreIcon = null;
                                                return;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isPress = false;
                                        currPreIcon = null;
                                    }
                                };
                            }
                        }

                    }

                }
                this.m_LevelUpItemGrid.Reposition();
                UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(this.m_LevelUpItemGrid.transform);
                if (scrollView != null)
                {
                    scrollView.ResetPosition();
                }
            }
        }
    }

    /// <summary>
    /// With isInit true it finds or creates an ItemName child label 56 units below the icon,
    /// copying the icon's font and drawing one depth above its select sprite, and sets its "+value"
    /// text. With isInit false it destroys that child and returns null.
    /// </summary>
    private UILabel InitItemName(GoodsIcon goodsIcon, int addValue, bool isInit)
    {
        UILabel saleMode = null;
        Transform t = goodsIcon.transform.FindChild("ItemName");
        if (isInit)
        {
            if (null == t)
            {
                GameObject go = new GameObject();
                t = go.transform;
                t.parent = goodsIcon.transform;
                t.localEulerAngles = Vector3.zero;
                t.localScale = Vector3.one;
                t.localPosition = new Vector3(0f, -56f, 0f);
                t.name = "ItemName";
            }

            saleMode = t.GetComponent<UILabel>();
            if (saleMode == null)
            {
                saleMode = t.gameObject.AddComponent<UILabel>();
                if (goodsIcon.GoodsNum != null)
                {
                    saleMode.bitmapFont = goodsIcon.GoodsNum.bitmapFont;
                }
                saleMode.depth = goodsIcon.SelectSprite.depth + 1;
                saleMode.effectStyle = UILabel.Effect.Shadow;
                saleMode.keepCrispWhenShrunk = UILabel.Crispness.Never;
                saleMode.MakePixelPerfect();
            }
            saleMode.text = string.Format("[8DACC8]+{0}[-]", addValue);
        }
        else
        {
            if (null != t)
            {
                GameObject.Destroy(t.gameObject);
            }
        }
        return saleMode;
    }

    /// <summary>
    /// Full redraw from CurSoulData: progress text, right panel, cost items and awakening effect.
    /// It returns early while SoulDataList is null.
    /// </summary>
    public void RefreshUI()
    {
        SoulBeastVO vo = null;
        SoulBeastData data = null;
        if (Global.Data == null || Global.Data.roleData == null || SoulDataList == null)
        {
            return;
        }
        if (SoulDataList != null)
        {
            data = SoulManager.CurSoulData;
            vo = SoulBeastVO.GetSoulBeastVO(data.soulId, data.jieshu, data.duanshu);
        }
        // data is not null-checked here, so CurSoulData must be set before RefreshUI runs.
        ShowSliderText(data.exp, vo);
        RefreshRight(true);
        InitLevelItem();
        LoadZuoQiJueXingEffect();
    }

    /// <summary>
    /// At or beyond maxSegment only the advance button is shown, otherwise only the auto level-up
    /// button. Both red points show the same flag for the current beast.
    /// </summary>
    private void CheckRedPoint()
    {
        bool limit = curDuanshu >= SoulManager.maxSegment;
        m_LevelTuPo_Button.gameObject.SetActive(limit);
        m_AutoLevelUp_Button.gameObject.SetActive(!limit);
        bool hasGoodToLevelUp = IsCanLevelUp(SoulManager.CurSoulData);
        m_LevelUp_RedPoint.SetActive(hasGoodToLevelUp);
        // The activity tip uses IsCanLevelUp with no argument, so it lights when any beast can be
        // upgraded, not only the selected one.
        m_TuPo_RedPoint.SetActive(hasGoodToLevelUp);
        //坐骑系统红点提示
        ActivityTipManager.SetActivityTipItemActive(20110, CheckSoulHongDian() || IsCanLevelUp());
    }

    #endregion
}
