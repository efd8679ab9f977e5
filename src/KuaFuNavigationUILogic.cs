/*
 * Runs the full-screen cross-server map window. Open requests the cross-server conditions, then
 * loads the UI, which places a role marker on the current map and wires one button per map. A
 * click passes checks on scene, role level, the pending request and KuaFuMainUILogic's condition
 * data, then TransToMap runs the travel checks, sends the move, closes this window and the public
 * top bar, and empties the portable goods list. isSend is set when the request goes out and
 * cleared by the server's reply through HandleMsg, and while it is set, clicks do nothing.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class KuaFuNavigationUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the cross-server world's conditions reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The observer only clears isSend; the condition data itself is read from
        // KuaFuMainUILogic.kuaFuCondition at click time.
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, e => HandleMsg());
    }

    #region 声明控件名字

    /// <summary>
    /// GetComponenet looks each of these names up to fill the matching m_ field; the ten map names
    /// are the buttons wired in InitUIEvent, and PosTip holds the role marker.
    /// </summary>
    private const string huanshuyuan        = "huanshuyuan";
    private const string PosTip             = "PosTip";
    private const string hanbingpingyuan    = "hanbingpingyuan";
    private const string qiujinzhidao       = "qiujinzhidao";
    private const string yuezhihai          = "yuezhihai";
    private const string duocaiyan          = "duocaiyan";
    private const string chuanshuopingyuan  = "chuanshuopingyuan";
    private const string jushuihe           = "jushuihe";
    private const string diwashidi          = "diwashidi";
    private const string nvshenhaijiao      = "nvshenhaijiao";
    private const string tamushenmiao       = "tamushenmiao";
    #endregion

    #region UI组件
    
    GameObject m_huanshuyuan;
    GameObject m_PosTip;
    GameObject m_hanbingpingyuan;
    GameObject m_qiujinzhidao;
    GameObject m_yuezhihai;
    GameObject m_duocaiyan;
    GameObject m_chuanshuopingyuan;
    GameObject m_diwashidi;
    GameObject m_jushuihe;
    GameObject m_nvshenhaijiao;
    GameObject m_tamushenmiao;

    #endregion

    /// <summary>
    /// True from the condition request in Open until HandleMsg runs; on a cross-server map Open
    /// does not set it.
    /// </summary>
    private bool isSend;

    #region OverWrite

    public override void Open()
    {
        // An already open window is closed first, so a reopen passes through Close before loading
        // again.
        if (isOpen())
        {
            Close();
        }

        // 请求进入条件
        if (!Global.isKuaFuMap())
        {
            // Set before the send, so a click that arrives before the reply is ignored.
            isSend = true;
            GameInstance.Game.SendRequestKuaFuCondition();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_KUAFUMAP_PATH);
        this.OpenForm();
    }

    public override void Close()
    {
        // Reset has an empty body, so closing runs only the base close and leaves isSend as it
        // was.
        Reset();
        base.Close();
    }

    /// <summary>
    /// Fills the m_ fields that RolePlace, ShowPosTipModel and InitUIEvent read.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponenet();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The static info is refreshed whatever the value of bSuccess.
        RefreshStaticInfo();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_KuaFuMap;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    #endregion

    #region Private Fuction

    /// <summary>
    /// 获取组件
    /// </summary>
    private void GetComponenet()
    {
        m_huanshuyuan       = GetGameObject(huanshuyuan);
        m_PosTip            = GetGameObject(PosTip);
        m_hanbingpingyuan   = GetGameObject(hanbingpingyuan);
        m_qiujinzhidao      = GetGameObject(qiujinzhidao);
        m_yuezhihai         = GetGameObject(yuezhihai);
        m_duocaiyan         = GetGameObject(duocaiyan);
        m_chuanshuopingyuan = GetGameObject(chuanshuopingyuan);
        m_diwashidi         = GetGameObject(diwashidi);
        m_jushuihe          = GetGameObject(jushuihe);
        m_nvshenhaijiao     = GetGameObject(nvshenhaijiao);
        m_tamushenmiao      = GetGameObject(tamushenmiao);
    }
    private void Reset()
    { }
    /// <summary>
    /// 设置人物提示
    /// </summary>
    private void RolePlace()
    {
        string[] posArr = ConfigSystemParam.GetSystemParamByName("3DMap").Split('|');
        
        // The -1 start value only survives if roleData.MapCode is itself -1, which the check after
        // the switch handles.
        int currentMapCode = -1;
        currentMapCode = Global.Data.roleData.MapCode;

        // The marker is placed by reparenting its transform under the button of the role's current
        // map; a map outside the ten cases hides the marker and clears isExit.
        AdendaModalHelper adendaModal = m_PosTip.GetComponent<AdendaModalHelper>();
        bool isExit = true;
        // For example, MapCode_150 puts the marker under m_qiujinzhidao, while a map code that
        // matches no case goes to default.
        switch (currentMapCode)
        {
            case MapConst.MapCode_15000:
                {
                    adendaModal.transform.parent = m_huanshuyuan.transform;
                }
                break;
            case MapConst.MapCode_150:
                {
                    adendaModal.transform.parent = m_qiujinzhidao.transform;
                }
                break;
            case MapConst.MapCode_140:
                {
                    adendaModal.transform.parent = m_hanbingpingyuan.transform;
                }
                break;
            case MapConst.MapCode_170:
                {
                    adendaModal.transform.parent = m_yuezhihai.transform;
                }
                break;
            case MapConst.MapCode_180:
                {
                    adendaModal.transform.parent = m_chuanshuopingyuan.transform;
                }
                break;
            case MapConst.MapCode_190:
                {
                    adendaModal.transform.parent = m_jushuihe.transform;
                }
                break;
            case MapConst.MapCode_210:
                {
                    adendaModal.transform.parent = m_diwashidi.transform;
                }
                break;
            case MapConst.MapCode_230:
                {
                    adendaModal.transform.parent = m_duocaiyan.transform;
                }
                break;
            case MapConst.MapCode_250:
                {
                    adendaModal.transform.parent = m_nvshenhaijiao.transform;
                }
                break;
            case MapConst.MapCode_270:
                {
                    adendaModal.transform.parent = m_tamushenmiao.transform;
                }
                break;
            default:
                isExit = false;
                adendaModal.SetModelActive(false);
                break;
        }

        // One local offset is applied after reparenting, so the marker sits at the same spot
        // relative to whichever button it is under.
        adendaModal.transform.localPosition = new Vector3(15.0f, 37.0f, -500);
        // -1 在人物所在的地图上不创建图片
        if (currentMapCode == -1)
        {
            if (adendaModal.medalModal != null)
            {
                adendaModal.SetModelActive(false);
            }
            return;
        }

        // 遍历
        Transform Plac = null;
        // The model and its first child are switched on only when the current map matched a case
        // and medalModal is set.
        if (adendaModal.medalModal != null)
        {
            if (isExit && adendaModal.medalModal != null)
            {
                adendaModal.SetModelActive(true);
                if (adendaModal.medalModal.transform.childCount > 0)
                {
                    Plac = adendaModal.medalModal.transform.GetChild(0);
                    if (null != Plac)
                    {
                        Plac.gameObject.SetActive(true);
                    }
                }                
            }
        }
    }
    /// <summary>
    /// 显示图片
    /// </summary>
    private void ShowPosTipModel()
    {
        var posTip = m_PosTip.GetComponent<AdendaModalHelper>();
        posTip.FolderName = "UIModel";
        // Model ID 3000008 is loaded from the UIModel folder; RefreshStaticInfo calls this before
        // RolePlace, which then checks medalModal.
        posTip.ShowMedalModalByID(3000008, 270f, false, true, false);
    }

    /// <summary>
    /// 界面静态数据初始化
    /// </summary>
    private void RefreshStaticInfo()
    {
        ShowPosTipModel();
        RolePlace();
        InitUIEvent();
    }

    /// <summary>
    /// 按钮事件注册
    /// </summary>
    private void InitUIEvent()
    {
        // Each of the ten map buttons gets its label, colours and click handler from its map's
        // config row; PosTip is not wired.
        SetMapBtnEnable(m_huanshuyuan, MapConst.MapCode_15000);
        SetMapBtnEnable(m_hanbingpingyuan, MapConst.MapCode_140);
        SetMapBtnEnable(m_qiujinzhidao, MapConst.MapCode_150);
        SetMapBtnEnable(m_yuezhihai, MapConst.MapCode_170);
        SetMapBtnEnable(m_chuanshuopingyuan, MapConst.MapCode_180);
        SetMapBtnEnable(m_jushuihe, MapConst.MapCode_190);
        SetMapBtnEnable(m_diwashidi, MapConst.MapCode_210);
        SetMapBtnEnable(m_duocaiyan, MapConst.MapCode_230);
        SetMapBtnEnable(m_nvshenhaijiao, MapConst.MapCode_250);
        SetMapBtnEnable(m_tamushenmiao, MapConst.MapCode_270);
    }

    private void SetMapBtnEnable(GameObject btn, int mapCode)
    {
        // A null button is skipped, and a map without a config row leaves its button without
        // colours or a click handler.
        if (null == btn) return;

        SettingMapVO si = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        if (si != null)
        {
            // 显示按钮
            int level = si.Level;
            UILabel label = btn.transform.Find("MapLevel").GetComponent<UILabel>();
            // The required level is formatted by Global.SetLevel and shown in square brackets.
            label.text = String.Format("[{0}]", Global.SetLevel(level));
            // Below the required level, the map name turns white and the level label and sprite
            // turn red; otherwise the level label gets a light tone and the sprite turns white.
            if (Global.Data.roleData.Level < level)
            {
                btn.transform.Find("mapName").GetComponent<UILabel>().color = TMUITool.HexToColorEx(0xFFFFFF);
                label.color = TMUITool.HexToColorEx(0xF94F4F);
                UISprite sprite = btn.transform.Find("Sprite").GetComponent<UISprite>();
                if (null != sprite)
                {
                    sprite.color = Color.red;
                }
            }
            else
            {
                label.color = TMUITool.HexToColorEx(0xF5F0E2);
                UISprite sprite = btn.transform.Find("Sprite").GetComponent<UISprite>();
                if (null != sprite)
                {
                    sprite.color = Color.white;
                }
            }

            // level and mapCode are captured when the button is set up, but the role's level is
            // read again on each click, so gaining a level while the window is open lets the click
            // proceed even though the colours stay as first set.
            UIEventListener.Get(btn.gameObject).onClick = delegate(GameObject obj)
             {
                 // Same scene rule as the manager: the move starts only from a cross-server map or
                 // from the two named scene UI classes.
                 if (!Global.isKuaFuMap(-1, false) &&
                     Global.GetMapSceneUIClass() != SceneUIClasses.TongYong &&
                     Global.GetMapSceneUIClass() != SceneUIClasses.ZhanMengLingDi)
                 {
                     Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA6965"));
                     return;
                 }
                 if (Global.Data.roleData.Level < level)
                 {
                     Super.HintMainText(Localization.Get("STR_JIAOSEJIBIEBUGOU4284"));
                     return;
                 }

                 // Clicks are ignored while the condition reply is pending.
                 if (isSend)
                 {
                     return;
                 }

                 // Without condition data, a new request is sent and the click ends; isSend is not
                 // set here, so a later click runs the checks again.
                 if (null == KuaFuMainUILogic.kuaFuCondition)
                 {
                     GameInstance.Game.SendRequestKuaFuCondition();
                     return;
                 }

                 if (!KuaFuMainUILogic.kuaFuCondition.OperationsKuaFuIsOpen)
                 {
                     Super.HintMainText(Localization.Get("STR_WEIMIANPENGZHUANGTIAOJIAN2015"));
                     return;
                 }
                 if (!KuaFuMainUILogic.kuaFuCondition.ConditionRoleCountEnough)
                 {
                     Super.HintMainText(Localization.Get("STR_DANGQIANFUWUQIWEI2016"));
                     return;
                 }
                 if (KuaFuMainUILogic.kuaFuCondition.MyZhiXianTaskFinish == 0)
                 {
                     Super.HintMainText(Localization.Get("STR_WEIMIANRENWUWEIWAN2017"));

                     // 贴心 直接打开流程界面
                     TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMain, true, true, true, true);
                     return;
                 }
                 if (!KuaFuMainUILogic.IsKuaFuOpen())
                 {
                     Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANWEIKAI2018"));
                     return;
                 }

                 // A role in a local-server team must confirm the message box first, and
                 // TransToMap runs only from its callback.
                 if (TeamUIManager.teamServerType == TeamUIManager.TeamServerType.LocalServerTeam)
                 {
                     TMUITool.MessageBox(Localization.Get("STR_TUICHUDUIWUQIANWANG6966"), delegate(GameObject e)
                     {
                         TransToMap(mapCode);
                     });
                 }
                 else
                 {
                     TransToMap(mapCode);
                 }
             };
        }
    }

    private void TransToMap(int mapCode)
    {
        // While CloseLianZhanGuWu is set, only map codes 10, 11, 20 and 21 pass this check.
        if (Global.CloseLianZhanGuWu && mapCode != 10 && mapCode != 11 && mapCode != 20 && mapCode != 21)
        {
            Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"));
            return;
        }
        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"));
            return;
        }
        var transInfo = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        // 2000 is the fallback cost, used only when the map has no config row.
        int nCostMoney = 2000;
        if (transInfo != null)
        {
            nCostMoney = transInfo.ShiJieChuanSong;
        }
        string strValue = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        // True once the VIP level reaches the VIPChuanSong value, and then the gold check below is
        // skipped; with "3", VIP level 2 still needs Money1 of at least the cost.
        bool canUseVipXueZan = VipManager.GetVIPLeve() < Convert.ToInt32(strValue) ? false : true;
        if (!canUseVipXueZan && nCostMoney > Global.Data.roleData.Money1)
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"));
            return;
        }

        // A true result from OnPreChangeMap ends the move with no hint.
        if (PlayZone.OnPreChangeMap(mapCode, 0))
        {
            return;
        }
        // Travel to the map the role is already on is refused with a hint.
        if (Global.Data.roleData.MapCode == mapCode)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"));
            return;
        }
        // Refused only when the name-colour index from PK points is 2 or more and
        // UIHelper.CanTransMap refuses the map.
        bool _invilidTransMap = (Global.GetNameColorIndexByPKPoints(Global.Data.roleData.PKPoint) >= 2)
                                && !UIHelper.CanTransMap(mapCode);
        if (_invilidTransMap)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANHONGMINGWUFA2252"));
            return;
        }

        // 停止自动战斗
        Global.Data.GameScene.StopAutoFollowFight();

        SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapCode);

        // The move is sent before this window and the public top bar close, so both close without
        // waiting for the result of the move.
        GameInstance.Game.SpriteGotToMap(mapCode);
        Close();
        PublicTopUILogic publicUI = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (publicUI != null && publicUI.isOpen())
        {
            publicUI.ClosePublic();
        }
        //清除存储的数据
        ClearCangKuData();
    }

    /// <summary>
    /// Called after every sent move; a null or empty list is left untouched.
    /// </summary>
    private void ClearCangKuData()
    {
        if (Global.Data.PortableGoodsDataList != null && Global.Data.PortableGoodsDataList.Count > 0)
        {
            Global.Data.PortableGoodsDataList.Clear();
        }
    }

    /// <summary>
    /// Called by the observer registered in RegisterSocketEvent on each condition reply.
    /// </summary>
    public void HandleMsg()
    {
        isSend = false;
    }

    #endregion
}
