/*
 * Builds and refreshes a full-screen territory map with a side panel about the current holder,
 * plus a pop-up panel that previews a reward mount or title on the player's own 3D model.
 * OnUILoadFinish creates one map cell per ShenYuanZhengBaVO config entry from the m_leftRoot and
 * m_LingDiCell objects found in InitializeComponent, attaches a ClientLingDiInfo to each cell,
 * draws them, and then requests map data. Server data is held on ShenYuanZhengBaDataManager; the
 * static UpdateUIByData stores a reply there and redraws only when this window is open. The reward
 * preview loads the role model first, and its callback then loads the horse. Close destroys the
 * data manager and releases the blurred background textures.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using System;
using Server;
using Server.Data;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;

//神渊争霸          主界面

public class ShenYuanZhengBaMainUILogic : SelroRel
{
    #region IMGUIBase

    /// <summary>
    /// Looks up every widget by its name constant and wires the click handlers. The help text comes
    /// from the activity entry for team type 8400, with literal backslash-n sequences turned into
    /// real line breaks. The question button is hidden when that entry or its Explain text is
    /// missing. The six attribute labels are found as AttribLabel1 to AttribLabel6. When
    /// Context.IsHaiwai is set, a ShowNetImage that loads the map picture by URL is added to the
    /// left root.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        {
            //问号
            m_CastleWarUIQuestion = GetTMButton(n_CastleWarUIQuestion);
            m_CastleWarUIQuestion.MouseLeftButtonUp = OnCastleWarUIQuestionClick;

            m_PanelTip = GetGameObject(n_PanelTip);
            m_HelpLb = GetLabel(n_HelpLb, m_PanelTip);
            var huoDongData = ActivityAllVO.GetDataByTeamType(8400);
            m_HelpLb.text = huoDongData == null || string.IsNullOrEmpty(huoDongData.Explain) ? string.Empty : huoDongData.Explain.Replace("\\n", "\n");
            m_uiDes = GetLabel(n_uiDes);
            if (m_uiDes != null)
            {
                m_uiDes.text = string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), huoDongData == null || string.IsNullOrEmpty(huoDongData.HuoDongTime) ? string.Empty : huoDongData.HuoDongTime);
            }
            m_CastleWarUIQuestion.gameObject.SetActive(huoDongData != null && !string.IsNullOrEmpty(huoDongData.Explain));
            m_Mask = GetUITexture(n_Mask, m_PanelTip);
            UIEventListener.Get(m_Mask.gameObject).onClick = OnHelpCloseClick;
        }

        {
            //右边面板
            m_PlayName = GetLabel(n_CastleWarUIRightTitleName);
            m_TeamName = GetLabel(n_CastleWarUIRightTitleTeam);
            m_MaxLevel = GetLabel(n_CastleWarUIRightMaxMap);
            m_CanFightLevel = GetLabel(n_CastleWarUIRightFightMap);
            m_CastleWarUIMountSprite = GetTMButton(n_CastleWarUIMountSprite);
            m_CastleWarUIFashionSprite = GetTMButton(n_CastleWarUIFashionSprite);
            m_CastleWarUIEverydaySprite = GetTMButton(n_CastleWarUIEverydaySprite);
            m_CastleWarUIMountSprite.MouseLeftButtonUp = OnCastleWarUIMountSpriteClick;
            m_CastleWarUIFashionSprite.MouseLeftButtonUp = OnCastleWarUIFashionSpriteClick;
            m_CastleWarUIEverydaySprite.MouseLeftButtonUp = OnCastleWarUIEverydaySpriteClick;
        }
        {
            //坐骑-称号面板
            m_ZuoQiChengHaoPanel = GetGameObject(n_ZuoQiChengHaoPanel);

            m_Role3DModalGameObject = GetGameObject(n_CenterRole3DModal, m_ZuoQiChengHaoPanel);
            m_ZuoQiMask = GetUITexture(n_Center, m_ZuoQiChengHaoPanel);
            UIEventListener.Get(m_ZuoQiMask.gameObject).onClick = OnCloseBtnClick;
            m_Role3DShowObj = m_Role3DModalGameObject.GetComponent<Modal3DShow>();


            m_CloseBtn = GetTMButton(n_CloseBtn, m_ZuoQiChengHaoPanel);
            m_UseBtn = GetTMButton(n_UseBtn, m_ZuoQiChengHaoPanel);

            m_Title = GetLabel(n_Title, m_ZuoQiChengHaoPanel);
            m_Attribute = GetLabel(n_Attribute, m_ZuoQiChengHaoPanel);
            m_NoLabel = GetLabel(n_NoLabel, m_ZuoQiChengHaoPanel);
            m_NoLabel.gameObject.SetActive(true);
            m_AttribLabel = new UILabel[6];
            for (int i = 0; i < m_AttribLabel.Length; i++)
            {
                m_AttribLabel[i] = GetLabel(string.Format("AttribLabel{0}", i + 1), m_ZuoQiChengHaoPanel);
            }

            m_ChengHaoTexture = GetNetImage(n_ChengHaoTexture, m_ZuoQiChengHaoPanel);
            m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        }
        {
            m_leftRoot = GetGameObject(n_CastleWarUILeft);
            m_LingDiCell = GetGameObject(n_LingDiCell);
        }

        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            ShowNetImage image = m_leftRoot.gameObject.AddComponent<ShowNetImage>();
            if (image != null)
            {
                image.URL = "NetImages/GameRes/ResourcesImages/map.png";
                image.MakePixelPerfect = true;
            }
            
        }
    }

    /// <summary>
    /// Mount shown in the reward panel; it stays -1 until the mount tab sets it. SetButton and the
    /// use button compare it with the equipped skin, and the horse loader overrides its display ID
    /// only when this value is above zero.
    /// </summary>
    private int currentMountID = -1;

    /// <summary>
    /// Set in OnUILoadFinish and read by every refresh and click; Close destroys it and sets it
    /// back to null.
    /// </summary>
    private ShenYuanZhengBaDataManager dataManager;

    /// <summary>
    /// Runs after the UI asset has loaded, so the lookups done in InitializeComponent can be used
    /// here.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        dataManager = ShenYuanZhengBaDataManager.Instance;
        listAllLingDiGameObject = new List<GameObject>();
        dictAllClientLingDiInfo = new AldaRix.Common.DictionaryView<int, ClientLingDiInfo>();
        // Each config entry gets its own cell and its own ClientLingDiInfo, stored under the table
        // key, which updateUIByData later matches against the server's LingDiID.
        var list = ShenYuanZhengBaVO.GetEnumrator();
        while (list.MoveNext())
        {
            var item = list.Current;
            var key = item.Key;
            var vo = item.Value;
            ClientLingDiInfo libbind = new ClientLingDiInfo();
            libbind.zhengBaVo = vo;
            // Clones the cell template under the left map root; the template itself stays where it
            // is.
            GameObject map = NGUITools.AddChild(m_leftRoot, m_LingDiCell);
            // Attaches the info object to the cell, so the click handler and later redraws can get
            // it back from the GameObject alone.
            Global.SetParamOb(map, libbind);
            listAllLingDiGameObject.Add(map);
            dictAllClientLingDiInfo.Add(key, libbind);

        }
        // Draws right away with whatever the manager already holds, so the cells are positioned
        // before any server reply arrives.
        updateUIByData();
        ShenYuanZhengBaDataManager.RequestGetMapInfo();
    }
    /// <summary>
    /// Static entry point for a map reply. It finds the registered instance of this window; if the
    /// window is closed or absent, the reply is dropped and SimpleData is not stored.
    /// </summary>
    public static void UpdateUIByData(KFLDMapSimpleData retData)
    {
        E_UIWindows_Type type = E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_MainUI;
        ShenYuanZhengBaMainUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(type) as ShenYuanZhengBaMainUILogic;
        if (logic != null && logic.isOpen())
        {
            // The reply is stored on the manager first, because updateUIByData reads only from the
            // manager and not from retData.
            ShenYuanZhengBaDataManager.Instance.SimpleData = retData;
            logic.updateUIByData();
        }
    }
    /// <summary>
    /// Pairs the upper-body and lower-body animation names that are passed together to
    /// TMAnimation.PlayAnimation.
    /// </summary>
    private class ActionName
    {
        public string upperAnimName;
        public string lowerAnimName;
    }

    public override void Open()
    {
        //这个框感觉特别地不标准了。大小是全屏的，但是却不允许玩家回城之类的动作
        //然后又可以立即在地图上进行移动。可以说是建模有问题
        m_bIsFullScreenUI = true;
        // The full-screen flag is set before this check, so a repeated Open leaves the flag set
        // and returns without loading again.
        if (isOpen()) return;

        base.Open();
        // 加载UI资源
        LoadUIByPath(UIConst.UI_ShenYuanZhengBaMain_PATH);
        OpenForm();
    }

    /// <summary>
    /// The blurred background is created on the first click only and then reused; Close releases
    /// it.
    /// </summary>
    private void OnCastleWarUIQuestionClick(GameObject go)
    {
        if (m_Mask != null && m_Mask.mainTexture == null)
        {
            m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
        m_PanelTip.SetActive(true);
    }

    private void OnHelpCloseClick(GameObject go)
    {
        m_PanelTip.SetActive(false);
    }


    /// <summary>
    /// Draws one map cell from its info object. Whether the map is unlocked depends on the config
    /// MapLevel, and that gates the grayscale, the occupation flag, the fighting marker and the
    /// lock icon. The server and team labels do not depend on the lock state. A null cell or info
    /// is logged and skipped.
    /// </summary>
    private void BindDataToGameObject(ClientLingDiInfo clientInfo, GameObject goMap)
    {
        if (goMap == null || clientInfo == null)
        {
            Debug.LogError("BindDataToGameObject()  goMap == null||clientInfo==null  (goMap == null):" + (goMap == null));
            return;
        }
        // With a null dataManager this line would throw, so it relies on OnUILoadFinish having run
        // first.
        bool mapIsUnlock = dataManager.isUnlock(clientInfo.zhengBaVo.MapLevel);
        var vo = clientInfo.zhengBaVo;
        Global.SetParamOb(goMap, clientInfo);
        // Cell position comes straight from the config UiX and UiY values, in the root's local
        // space.
        goMap.transform.localPosition = new Vector3(vo.UiX, vo.UiY, 0);
        goMap.SetActive(true);
        // Renames the cell to its config ID, so each cell can be told apart by name.
        goMap.name = clientInfo.zhengBaVo.ID.ToString();
        {
            UISprite smallMap = goMap.GetComponent<UISprite>();
            if (smallMap != null)
            {
                smallMap.spriteName = vo.BgTextureName;
                // A locked map is drawn in gray.
                smallMap.GrayScale = !mapIsUnlock;
                smallMap.MakePixelPerfect();
            }
        }

        {
            UISprite mapNameBg = GetSprite("mapNameBg", goMap);
            if (mapNameBg != null)
            {
                mapNameBg.spriteName = vo.NameBgTextureName;
            }
        }

        {
            UISprite mapNameText = GetSprite("mapNameText", goMap);
            if (mapNameText != null)
            {
                mapNameText.spriteName = vo.NameTextureName;
                mapNameText.MakePixelPerfect();
            }
        }

        {
            // The flag shows only when the map is unlocked and some team holds it. It uses the
            // own-side sprite when the holder is the player's team and the enemy sprite otherwise.
            UISprite qizhi = GetSprite("qizhi", goMap);
            if (qizhi != null)
            {
                if (mapIsUnlock)
                {
                    if (clientInfo.IsHaveTeamFight())
                    {
                        qizhi.gameObject.SetActive(true);
                        if (clientInfo.IsCurrentPlayTeamFight())
                        {
                            qizhi.spriteName = "zhanLingWoFang";
                        }
                        else
                        {
                            qizhi.spriteName = "zhanLingDiFang";
                        }
                        qizhi.MakePixelPerfect();
                    }
                    else
                    {
                        qizhi.gameObject.SetActive(false);
                    }
                }
                else
                {
                    qizhi.gameObject.SetActive(false);
                }
            }
        }

        {
            // The in-progress marker is active only when the map is unlocked and the server state
            // is KFLDStateFight.
            GameObject ing = GetGameObject("ing", goMap);
            if (ing != null)
            {
                if (mapIsUnlock)
                {
                    if (clientInfo.GetKFLDState() == KFLDState.KFLDStateFight)
                    {
                        ing.SetActive(true);
                    }
                    else
                    {
                        ing.SetActive(false);
                    }
                }
                else
                {
                    ing.SetActive(false);
                }
            }
        }

        {
            // Three cases, checked in order. If the player's team holds the map, it shows the
            // localized own-side text with a different outline colour. If another team holds it,
            // it shows the winner's server name and guild in white. Otherwise it shows the
            // fighting text when the state is KFLDStateFight, and the waiting text if not. In
            // every case except another team holding, the team label is emptied.
            UILabel serverName = GetLabel("serverName", goMap);
            UILabel teamName = GetLabel("teamName", goMap);
            if (clientInfo.IsHaveTeamFight())
            {
                if (clientInfo.IsCurrentPlayTeamFight())
                {
                    serverName.text = Localization.Get("STR_WOFANGZHANLING541");
                    serverName.effectStyle = UILabel.Effect.Outline;
                    serverName.effectColor = NGUITools.ParseColor("174416", 0);
                    serverName.effectDistance = new Vector2(2, 2);

                    teamName.text = string.Empty;
                }
                else
                {
                    // The winner's server ID is turned into a display name through
                    // Global.GetServerName.
                    serverName.text = string.Format("[ffffff]{0}[-]", Global.GetServerName(clientInfo.serverInfo.WinServerID));
                    serverName.effectStyle = UILabel.Effect.Outline;
                    serverName.effectColor = NGUITools.ParseColor("3c3525", 0);
                    serverName.effectDistance = new Vector2(2, 2);

                    teamName.text = string.Format("[ffffff]{0}[-]", clientInfo.serverInfo.WinBangHuiName);
                    teamName.effectStyle = UILabel.Effect.Outline;
                    teamName.effectColor = NGUITools.ParseColor("3c3525", 0);
                    teamName.effectDistance = new Vector2(2, 2);
                }
            }
            else if (clientInfo.GetKFLDState() == KFLDState.KFLDStateFight)
            {
                serverName.text = Localization.Get("STR_ZHENGBAJINXINGZHONG542");
                serverName.effectStyle = UILabel.Effect.Outline;
                serverName.effectColor = NGUITools.ParseColor("3c3525", 0);
                serverName.effectDistance = new Vector2(2, 2);

                teamName.text = string.Empty;
            }
            else
            {
                serverName.text = Localization.Get("STR_XUWEIYIDAI543");
                serverName.effectStyle = UILabel.Effect.Outline;
                serverName.effectColor = NGUITools.ParseColor("3c3525", 0);
                serverName.effectDistance = new Vector2(2, 2);

                teamName.text = string.Empty;
            }
        }


        {
            GameObject lockGo = GetGameObject("lock", goMap);
            if (lockGo != null)
            {
                lockGo.SetActive(!mapIsUnlock);
            }
        }
        // Plain assignment replaces the handler, so binding the same cell again does not add a
        // second click.
        UIEventListener.Get(goMap).onClick = OnClickSmallMap;

    }

    /// <summary>
    /// Static, so code outside this window can read whether the most recently clicked territory can
    /// be fought; each click overwrites it.
    /// </summary>
    public static bool CurrentSelectLingDiClientIsCanFight;

    /// <summary>
    /// Reads the info attached to the clicked cell and asks the server for that territory's
    /// details, keyed by config ID.
    /// </summary>
    private void OnClickSmallMap(GameObject goMap)
    {
        ClientLingDiInfo clientInfo = Global.GetParamOb<ClientLingDiInfo>(goMap);
        if (clientInfo == null)
        {
            return;
        }
        // Stored before the request is sent, so it already holds this territory's value by the
        // time anything reacts to the reply.
        CurrentSelectLingDiClientIsCanFight = dataManager.isCanFight(clientInfo);
        if (clientInfo != null)
        {
            ShenYuanZhengBaDataManager.RequestGetLingDiInfo(clientInfo.zhengBaVo.ID);
        }
    }

    /// <summary>
    /// Merges the server list into the client infos by LingDiID, redraws every cell, and then fills
    /// the right panel with the holder and the two level lines.
    /// </summary>
    private void updateUIByData()
    {
        List<KFLDMapItem> items = dataManager.AllInfor;
        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                KFLDMapItem item = items[i];
                if (item != null)
                {
                    ClientLingDiInfo clientInfo;
                    // A known territory only has its server data replaced; its config data and
                    // cell stay the same.
                    if (dictAllClientLingDiInfo.TryGetValue(item.LingDiID, out clientInfo))
                    {
                        clientInfo.serverInfo = item;
                    }
                    else
                    {
                        // An ID with no client info gets one only if the config has it. No cell is
                        // created for it, so it is not drawn, because the redraw below walks only
                        // the cell list.
                        ShenYuanZhengBaVO vo = ShenYuanZhengBaVO.GetDataByID(item.LingDiID);
                        if (vo != null)
                        {
                            clientInfo = new ClientLingDiInfo();
                            clientInfo.serverInfo = item;
                            clientInfo.zhengBaVo = vo;
                            dictAllClientLingDiInfo.Add(item.LingDiID, clientInfo);//Attention:容错
                        }
                        Debug.LogError("客户端表与服务器表不一致  需要看下代码 理论上永远进不来");
                    }
                }
            }
        }

        // Every cell is rebound from the info attached to it, including cells with no server item,
        // which keep their earlier serverInfo.
        if (listAllLingDiGameObject != null)
        {
            for (int i = 0; i < listAllLingDiGameObject.Count; i++)
            {
                GameObject item = listAllLingDiGameObject[i];
                if (item != null)
                {
                    ClientLingDiInfo clientInfo = Global.GetParamOb<ClientLingDiInfo>(item);
                    BindDataToGameObject(clientInfo, item);
                }
            }
        }

        KFLDKingInfo king = dataManager.KingInfo;
        // A missing king, or a ServerID of zero or less, counts as no holder, and both labels show
        // the waiting text.
        if (king == null || king.ServerID <= 0)
        {
            m_PlayName.text = Localization.Get("STR_XUWEIYIDAI5026");
            m_TeamName.text = Localization.Get("STR_XUWEIYIDAI5026");
        }
        else
        {
            m_PlayName.text = string.Format("{0} {1}", Global.GetServerName(king.ServerID), king.RoleName);
            m_TeamName.text = string.Format("[adbac8]{0}[-]", king.BangHuiName);
        }

        // Both lines fill localized format strings with level text built by the manager from its
        // current data.
        m_MaxLevel.text = string.Format(Localization.Get("STR_SHANGCIZHANLINGZUIGAO544"), dataManager.GetCurrentPlayTakeLingDiMaxLevelStr());
        m_CanFightLevel.text = string.Format(Localization.Get("STR_BENCIKEZHENGBALING545"), dataManager.GetCurrentPlayCanFightLingDiILevelStr());
    }

    /// <summary>
    /// Child object names passed to the GetTMButton, GetLabel and GetGameObject lookups; renaming
    /// an object in the UI asset means changing the matching constant here.
    /// </summary>
    protected const string n_CastleWarUIQuestion = "CastleWarUIQuestion";

    protected const string n_PanelTip = "HelpPanel";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_uiDes = "uiDes";
    protected const string n_Mask = "Mask";
    protected const string n_TipBgBack = "TipBgBack";
    protected const string n_TipIcon = "TipIcon";

    private const string n_CastleWarUIRightTitleName = "CastleWarUIRightTitleName";
    private const string n_CastleWarUIRightTitleTeam = "CastleWarUIRightTitleTeam";
    private const string n_CastleWarUIRightMaxMap = "CastleWarUIRightMaxMap";
    private const string n_CastleWarUIRightFightMap = "CastleWarUIRightFightMap";
    protected const string n_CastleWarUIMountSprite = "CastleWarUIMountSprite";
    protected const string n_CastleWarUIFashionSprite = "CastleWarUIFashionSprite";
    protected const string n_CastleWarUIEverydaySprite = "CastleWarUIEverydaySprite";

    protected const string n_ZuoQiChengHaoPanel = "ZuoQiChengHaoPanel";
    protected const string n_CenterRole3DModal = "CenterRole3DModal";
    protected const string n_Center = "Center";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_UseBtn = "UseBtn";
    protected const string n_Title = "Title";
    protected const string n_Attribute = "Attribute";
    protected const string n_NoLabel = "NoLabel";
    protected const string n_ChengHaoTexture = "ChengHaoTexture";
    protected const string n_CastleWarUILeft = "CastleWarUILeft";
    protected const string n_LingDiCell = "LingDiCell";

    protected TMButton m_CastleWarUIQuestion;
    protected GameObject m_PanelTip;
    protected UILabel m_HelpLb;
    protected UILabel m_uiDes;
    protected UITexture m_Mask;
    protected UILabel m_PlayName;
    protected UILabel m_TeamName;
    protected UILabel m_MaxLevel;
    protected UILabel m_CanFightLevel;
    protected TMButton m_CastleWarUIMountSprite;
    protected TMButton m_CastleWarUIFashionSprite;
    protected TMButton m_CastleWarUIEverydaySprite;
    protected GameObject m_ZuoQiChengHaoPanel;

    protected TMButton m_CloseBtn;
    protected TMButton m_UseBtn;
    protected UILabel m_Title;
    protected UILabel m_Attribute;
    protected UILabel m_NoLabel;
    /// <summary>
    /// Fixed at six labels. Both RefreshAttribute and the title property loop stop once these run
    /// out.
    /// </summary>
    protected UILabel[] m_AttribLabel;
    protected ShowNetImage m_ChengHaoTexture;

    protected GameObject m_Role3DModalGameObject;
    protected UITexture m_ZuoQiMask;
    private Modal3DShow m_Role3DShowObj;
    /// <summary>
    /// Animation driver for the preview model; it is created in OnRoleLoadCallBack and destroyed
    /// when the panel is drawn again.
    /// </summary>
    private OtherRoleSprite fakeSprite;
    /// <summary>
    /// Horse loader started by the role-load callback; it is stopped and dropped when the panel is
    /// drawn again.
    /// </summary>
    private HorseResLoader mHorseLoader;
    private RoleResLoader roleResLoader;
    /// <summary>
    /// 0 selects the mount tab and 1 the title tab. The two tab buttons set it before calling
    /// ShowPanelAward3DModal.
    /// </summary>
    private int PanelAwardType;

    /// <summary>
    /// Both overrides report this window's level and type; UpdateUIByData finds the open instance
    /// by this type.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_MainUI;
    }

    /// <summary>
    /// Also runs when the panel's background mask is clicked. It destroys the loaded role and horse
    /// models, walking backwards so removing children does not shift the indexes still to be
    /// visited, and then hides the panel.
    /// </summary>
    private void OnCloseBtnClick(GameObject go)
    {
        for (int i = m_Role3DModalGameObject.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(m_Role3DModalGameObject.transform.GetChild(i).gameObject);
        }
        m_ZuoQiChengHaoPanel.SetActive(false);
    }

    /// <summary>
    /// Opens the reward panel on the mount tab; the blurred background is created once and reused.
    /// </summary>
    private void OnCastleWarUIMountSpriteClick(GameObject go)
    {
        if (m_ZuoQiMask != null && m_ZuoQiMask.mainTexture == null)
        {
            m_ZuoQiMask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
        m_ZuoQiChengHaoPanel.SetActive(true);
        PanelAwardType = 0;
        ShowPanelAward3DModal();
    }

    /// <summary>
    /// Same as the mount button, but selects the title tab.
    /// </summary>
    private void OnCastleWarUIFashionSpriteClick(GameObject go)
    {
        if (m_ZuoQiMask != null && m_ZuoQiMask.mainTexture == null)
        {
            m_ZuoQiMask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
        m_ZuoQiChengHaoPanel.SetActive(true);
        PanelAwardType = 1;
        ShowPanelAward3DModal();
    }

    /// <summary>
    /// Only sends the reward-info request; this window opens no panel for it.
    /// </summary>
    private void OnCastleWarUIEverydaySpriteClick(GameObject go)
    {
        ShenYuanZhengBaDataManager.RequestGetAwardInfo();
    }

    /// <summary>
    /// Makes the label read "unequip" when the equipped skin equals currentMountID and "use"
    /// otherwise. The use-button handler decides its action by comparing this label text, so the
    /// text works as the button's state.
    /// </summary>
    public void SetButton()
    {
        if (Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            if (Global.Data.roleData.mountsDataV2.UsingSkinID == currentMountID)
            {
                m_UseBtn.Label.text = Localization.Get("STR_Tips_XieXia");
            }
            else
            {
                m_UseBtn.Label.text = Localization.Get("STR_Tips_ShiYong");
            }
        }
    }

    // 神渊争霸的 获得的 坐骑和称号
    public void ShowPanelAward3DModal()
    {
        // Stops and drops the loaders and the animation driver from an earlier showing before new
        // ones are started.
        if (roleResLoader != null)
        {
            roleResLoader.Stop();
            roleResLoader = null;
        }
        if (fakeSprite != null)
        {
            fakeSprite.Destroy();
        }
        if (mHorseLoader != null)
        {
            mHorseLoader.Stop();
            mHorseLoader = null;
        }
        // Clears every attribute label, so values from the other tab or from a shorter list do not
        // stay on screen.
        for (int i = 0; i < m_AttribLabel.Length; i++)
        {
            m_AttribLabel[i].text = string.Empty;
        }
        int mountId = 0;
        int chengHaoId = 0;
        int guiZuChengHaoID = 0;
        // All three IDs stay 0 when there is no first ZhengBaInfoVO row.
        ZhengBaInfoVO firstData = ZhengBaInfoVO.GetFirstVO();
        if (firstData != null)
        {
            mountId = firstData.Mount_id;
            chengHaoId = firstData.TitleIdBaZhu;
            guiZuChengHaoID = firstData.TitleIdGuiZu;
        }
        // The player's current role decides which texts appear, whether the use button is shown,
        // and which title is previewed.
        ShenYuanZhiWu detailType = dataManager.GetCurrentPlayShenYuanZhiWu();
        if (PanelAwardType == 0)
        {
            // 坐骑
            m_Title.text = Localization.Get("STR_ZHUANSHUZUOQI203");
            m_UseBtn.gameObject.SetActive(true);
            m_ChengHaoTexture.gameObject.SetActive(false);
            currentMountID = mountId;
			// Only the SHEN_YUAN_ZHI_WU_BA_ZHU role can equip the mount; every other role sees the
			// hint text and no button.
			if (detailType == ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_BA_ZHU)
            {
                if (Global.Data.roleData.mountsDataV2.UsingSkinID == currentMountID)
                {
                    m_UseBtn.Label.text = Localization.Get("STR_Tips_XieXia");
                }
                else
                {
                    m_UseBtn.Label.text = Localization.Get("STR_Tips_ShiYong");
                }
                // Replaces any earlier handler. If the feature is not open yet, nothing is sent.
                // If the label reads "use", the skin currentMountID is requested; otherwise skin 0
                // is sent, which takes the skin off.
                m_UseBtn.MouseLeftButtonUp = delegate(GameObject sender)
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZuoQi, true, false)) return;
                    if (m_UseBtn.Label.text == Localization.Get("STR_Tips_ShiYong"))
                    {
                        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKESKIN(currentMountID);
                    }
                    else
                    {
                        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKESKIN(0);
                    }
                };
                m_NoLabel.text = string.Empty;
            }
            else
            {
                m_UseBtn.gameObject.SetActive(false);
                m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANBAZHU546");
            }
            // Attribute lines are filled only when a mount entry exists for this ID; otherwise the
            // labels stay empty after the clear above.
            DuiHuanMountsVO data = DuiHuanMountsVO.GetData(currentMountID, 1);

            if (data != null)
            {
                RefreshAttribute(data);
            }
            // Preview scale for the mount tab; the title tab uses a larger scale because no horse
            // is attached.
            m_Role3DShowObj.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
            RoleData curRoleData = Global.Data.roleData;
            int weaponShiningAnimationType = 0;
            // Loads the player's own appearance. OnRoleLoadCallBack is passed here so that the
            // horse is loaded and the rider mounted once the body is ready.
            roleResLoader = UIHelper.LoadRoleRes(
                m_Role3DShowObj, curRoleData.Occupation, curRoleData.RoleSex,
                Global.FormatRoleName(curRoleData.ZoneID, curRoleData.RoleName),
                curRoleData.GoodsDataList, null, curRoleData.MyWingData, curRoleData.RoleID, curRoleData.MyShieldData, curRoleData.RoleEquipPartDataDic, 1.5f,
                weaponShiningAnimationType, null, 0,
                new OnLoadRoleComplete(OnRoleLoadCallBack), curRoleData.surfaceList, null);
        }
        else
        {
            //称号
            m_Title.text = Localization.Get("STR_ZHUANSHUCHENGHAO221");
            // The title tab passes no load callback, so the role is shown standing and no horse is
            // loaded.
            m_UseBtn.gameObject.SetActive(false);
            m_ChengHaoTexture.gameObject.SetActive(true);
            m_Role3DShowObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            ChengHaoVO chengHaoVO = null;
            // SHEN_YUAN_ZHI_WU_BA_ZHU and SHEN_YUAN_ZHI_WU_GUI_ZU show their own title as
            // activated. SHEN_YUAN_ZHI_WU_NORAML_MENG_ZHU shows the BA_ZHU title, and
            // SHEN_YUAN_ZHI_WU_NORAML_CHENG_YUAN shows the GUI_ZU title, each with a requirement
            // hint. Any value not listed leaves the label and image as they were and shows no
            // properties.
            switch (detailType)
            {
                case ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_BA_ZHU:
                    {
                        m_NoLabel.text = Localization.Get("STR_YIJIHUO432");
                        m_ChengHaoTexture.URL = ChengHaoVO.GetTitleImgURL(chengHaoId);
                        chengHaoVO = ConfigVO<ChengHaoVO>.Instance.GetData(chengHaoId);
                        break;
                    }
                case ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_NORAML_MENG_ZHU:
                    {
                        m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANBAZHU546");
                        m_ChengHaoTexture.URL = ChengHaoVO.GetTitleImgURL(chengHaoId);
                        chengHaoVO = ConfigVO<ChengHaoVO>.Instance.GetData(chengHaoId);
                        break;
                    }
                case ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_GUI_ZU:
                    {
                        m_NoLabel.text = Localization.Get("STR_YIJIHUO432");
                        m_ChengHaoTexture.URL = ChengHaoVO.GetTitleImgURL(guiZuChengHaoID);
                        chengHaoVO = ConfigVO<ChengHaoVO>.Instance.GetData(guiZuChengHaoID);
                        break;
                    }
                case ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_NORAML_CHENG_YUAN:
                    {
                        m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANGUIZU547");
                        m_ChengHaoTexture.URL = ChengHaoVO.GetTitleImgURL(guiZuChengHaoID);
                        chengHaoVO = ConfigVO<ChengHaoVO>.Instance.GetData(guiZuChengHaoID);
                        break;
                    }
            }
            if (chengHaoVO != null)
            {
                // Writes one property per label in dictionary order, with the name in an NGUI
                // colour tag. For example, a title with eight properties shows only the first six.
                int currIndex = 0;
                var dic = chengHaoVO.GetProperty();
                var iter = dic.GetEnumerator();
                while (iter.MoveNext())
                {
                    var item = iter.Current;
                    if (currIndex < m_AttribLabel.Length)
                    {
                        m_AttribLabel[currIndex].text = "[8DACC8]" + item.Key + "：[-] " + item.Value;
                    }
                    else
                    {
                        break;
                    }
                    currIndex++;
                }
            }
            RoleData curRoleData = Global.Data.roleData;
            int weaponShiningAnimationType = 0;
            roleResLoader = UIHelper.LoadRoleRes(
                m_Role3DShowObj, curRoleData.Occupation, curRoleData.RoleSex,
                Global.FormatRoleName(curRoleData.ZoneID, curRoleData.RoleName),
                curRoleData.GoodsDataList, null, curRoleData.MyWingData, curRoleData.RoleID, curRoleData.MyShieldData, curRoleData.RoleEquipPartDataDic, 1.5f,
                weaponShiningAnimationType, null, 0,
                null, curRoleData.surfaceList, null);
        }
    }

    /// <summary>
    /// ProPerty holds pairs separated by '|', each written as a field name and a value separated by
    /// a comma. A pair that does not have exactly two parts leaves its label empty. When the
    /// RoleTipVO for the field has Type 0, the value is shown as a percentage, so 0.25 becomes
    /// "25%"; any other type shows the raw text. Pairs beyond the sixth are ignored.
    /// </summary>
    private void RefreshAttribute(DuiHuanMountsVO curXnd)
    {
        DuiHuanMountsVO vo = curXnd;
        string[] propertyPairs = vo.ProPerty.Split('|');

        if (propertyPairs != null)
        {
            for (int i = 0; i < propertyPairs.Length; i++)
            {
                if (i < m_AttribLabel.Length)
                {
                    string currPro = propertyPairs[i];
                    string[] pros = currPro.Split(',');
                    if (pros != null && pros.Length == 2)
                    {
                        float v = Global.SafeConvertToFloat(pros[1]);

                        string exx = "[8DACC8]" + RoleTipVO.GetNameByZiDuan(pros[0]) + ":[-] ";
                        RoleTipVO tipInfo = RoleTipVO.GetVoByZiDuan(pros[0]);
                        if (tipInfo != null && tipInfo.Type == 0)
                        {
                            float ex;
                            float.TryParse(pros[1], out ex);
                            exx += ex * 100 + "%";
                        }
                        else
                        {
                            exx += pros[1];
                        }

                        m_AttribLabel[i].text = exx;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Called when the role model has loaded. It wraps the model in an OtherRoleSprite to play
    /// animations and removes PlayRoleActions. It then picks riding idle animations from the config
    /// of the equipped mount, with fixed defaults when there is no mount or no config entry. Last,
    /// it starts loading the horse with the rider model as its leader.
    /// </summary>
    private void OnRoleLoadCallBack(RoleLoaderData data, GameObject go)
    {
        RoleData curRoleData = Global.Data.roleData;
        //骑乘平时待机
        fakeSprite = new OtherRoleSprite(curRoleData, true);
        fakeSprite.animator = go.GetComponent<Animator>();
        fakeSprite.BodyObject = go;
        PlayRoleActions prAction = go.GetComponent<PlayRoleActions>();
        if (null != prAction)
        {
            UnityEngine.Object.Destroy(prAction);
        }
        var mountsData = curRoleData.mountsDataV2.Clone();
        TMAnimation animation = new TMAnimation(fakeSprite);
        ActionName name = new ActionName();
        if (mountsData != null)
        {
            DuiHuanMountsVO vo = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountsData.MountID);
            if (vo != null)
            {
                // The upper-body name is built from "Ride_", the leader's current weapon state and
                // the mount's idle suffix, so the rider pose matches how the weapon is held.
                name.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState.ToString() + vo.OnHorseIdleUper;
                name.lowerAnimName = vo.OnHorseIdleUnder;
            }
            else
            {
                name.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + "Stand";
                name.lowerAnimName = "Ride_X";
            }
        }
        else
        {
            name.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + "Stand";
            name.lowerAnimName = "Ride_X";
        }
        animation.PlayAnimation(name.upperAnimName, name.lowerAnimName);
        if (mountsData != null)
        {
            // The flags are set on the result of Clone, and the loader is told to build a mounted,
            // in-use horse.
            mountsData.IsUse = true;
            mountsData.IsRiding = true;
            HorseLoadData horseLoadData = new HorseLoadData();
            horseLoadData.SetData(mountsData);
            // When the panel shows a specific reward mount, its ID replaces the equipped mount's
            // display.
            if (currentMountID > 0)
            {
                horseLoadData.duiHuanMountID = currentMountID;
            }

            horseLoadData.leader = go;
            mHorseLoader = new HorseResLoader(horseLoadData, OnHorseLoadCompleted);
        }
    }

    /// <summary>
    /// Called when the horse has loaded. If the horse has no hang point with the expected name, it
    /// is destroyed and nothing is shown. Otherwise its particles are scaled down and given
    /// TMUIRendererWidget, it takes the rider's layer, and it is placed under the model holder,
    /// with the rider attached at the hang point.
    /// </summary>
    private void OnHorseLoadCompleted(HorseLoadData data, GameObject go)
    {
        GameObject parent = U3DUtils.FindGameObjectByName(go, data.hangPointName);
        if (null == parent) { NGUITools.Destroy(go); return; }
        ParticleSystem[] _partiSystem = go.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < _partiSystem.Length; i++)
        {
            if (_partiSystem[i] != null)
            {
                _partiSystem[i].transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
                NGUITools.AddMissingComponent<TMUIRendererWidget>(_partiSystem[i].gameObject);
            }
        }

        U3DUtils.ReplaceLayerInChildren(go, data.leader.layer, null);
        U3DUtils.AddChild(m_Role3DShowObj.gameObject, go, true, false);
        U3DUtils.AddChild(parent, data.leader, true, false);
        go.transform.localPosition = Vector3.zero;

        // Fixed turn and scale used to present the horse in the UI; the rider is reset to identity
        // under the hang point.
        go.transform.localRotation = Quaternion.Euler(0, 130f, 0);
        go.transform.localScale = Vector3.one * 150;

        data.leader.transform.localRotation = Quaternion.Euler(Vector3.zero);
        data.leader.transform.localScale = Vector3.one;
        Animator horseAnimator = go.GetComponent<Animator>();
        // Only Stand is set true, so the horse stays idle rather than moving.
        horseAnimator.SetBool("Run", false);
        horseAnimator.SetBool("Walk", false);
        horseAnimator.SetBool("Stand", true);
        horseAnimator.SetBool("Ride_Skill", false);
    }

    /// <summary>
    /// Destroys the data manager and clears the field, then releases each blurred background only
    /// if it was created, and clears that mask's click handler. base.Close runs last.
    /// </summary>
    public override void Close()
    {
        if (dataManager != null)
        {
            dataManager.Destroy();
            dataManager = null;
        }

        if (m_Mask && m_Mask.mainTexture)
        {
            UIEventListener.Get(m_Mask.gameObject).onClick = null;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as RenderTexture, false);
            m_Mask.mainTexture = null;
        }

        if (m_ZuoQiMask && m_ZuoQiMask.mainTexture)
        {
            UIEventListener.Get(m_ZuoQiMask.gameObject).onClick = null;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_ZuoQiMask.mainTexture as RenderTexture, false);
            m_ZuoQiMask.mainTexture = null;
        }
        base.Close();
    }

    protected GameObject m_leftRoot;
    protected GameObject m_LingDiCell;

    /// <summary>
    /// Cells in creation order; updateUIByData walks this list to redraw.
    /// </summary>
    protected List<GameObject> listAllLingDiGameObject;
    /// <summary>
    /// Client infos keyed by config key, which updateUIByData matches against the server's
    /// LingDiID.
    /// </summary>
    protected AldaRix.Common.DictionaryView<int, ClientLingDiInfo> dictAllClientLingDiInfo;

    #endregion IMGUIBase
}
