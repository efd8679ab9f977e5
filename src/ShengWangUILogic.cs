/*
 * Runs a full-screen window for the role's shield. After the UI prefab loads, it caches widgets by
 * name, clones the model panel into the fly grid, builds attribute rows from the level-1 table
 * data and requests shield data from the game. InitData, InitPartData and UpdateModel read
 * Global.Data.roleData.MyShieldData and the ShengWangVO tables to fill in the name, level, stars,
 * attribute values, combat force and the ShengWang cost. The cost is coloured by whether the
 * role's ShengWang value covers it. The upgrade button checks that value and calls DunPaiLevel.
 * OpenNextDunPai starts a one-second timer that Update advances each frame; when it expires, the
 * stars are cleared, the model is reloaded and the panel is refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using RalroTia;

/// <summary>
/// 盾牌UI
/// 盾牌升级，升级星级
/// </summary>
public class ShengWangUILogic : SelroRel
{
    /// <summary>
    /// Child object names that OnUILoadFinish and InitStr pass to the Get* lookups to find widgets
    /// in the loaded prefab, so renaming a prefab node means changing the matching string here.
    /// </summary>
    protected const string n_RightBtn = "RightBtn";
    protected const string n_LeftBtn = "LeftBtn";
    protected const string n_UP_Button = "UP_Button";
    protected const string n_PeiDai_Button = "PeiDai_Button";
    protected const string n_NextSp = "NextSp";
    protected const string n_ZanDouLi_Label = "ZanDouLi_Label";
    protected const string n_Name_Label = "Name_Label";
    protected const string n_Level_Label = "Level_Label";
    protected const string n_NextLabel = "NextLabel";
    protected const string n_costTitle = "costTitle";
    protected const string n_CostGlodNum_Label = "CostGlodNum_Label";
    protected const string n_UP_label = "UP_label";
    protected const string n_share_label = "share_label";
    protected const string n_ModalPart = "ModalPart";
    protected const string n_NeedItemObj = "NeedItemObj";
    protected const string n_NewRoot = "NewRoot";
    protected const string n_StarsObj = "StarsObj";
    protected const string n_NeedItemPanel = "NeedItemPanel";
    protected const string n_BtnShare = "BtnShare";
    protected const string n_FlyOBJ = "FlyOBJ";
    protected const string n_UpHongDian = "UpHongDian";
    protected const string n_StateSprite01 = "StateSprite01";
    protected const string n_StateSprite02 = "StateSprite02";
    protected const string n_StateSprite03 = "StateSprite03";
    protected const string n_StateSprite04 = "StateSprite04";
    protected const string n_StateSprite05 = "StateSprite05";
    protected const string n_StateSprite06 = "StateSprite06";
    protected const string n_StateSprite07 = "StateSprite07";
    protected const string n_StateSprite08 = "StateSprite08";
    protected const string n_StateSprite09 = "StateSprite09";
    protected const string n_StateSprite10 = "StateSprite10";
    protected const string n_Attribute = "Attribute";
    protected const string n_nPropertys = "nPropertys";
    protected const string n_FlyScrollView = "FlyScrollView";
    protected const string n_FlyGrid = "FlyGrid";
    protected const string n_jiantou = "jiantou";
    protected const string n_txtbak = "txtbak";
    protected const string n_AttributeName = "AttributeName";
    protected const string n_AttributeLabel = "AttributeLabel";
    protected const string n_AttributeAddLabel = "AttributeAddLabel";


    protected TMButton m_RightBtn;

    protected TMButton m_LeftBtn;
    /// <summary>
    /// 操作UP按钮
    /// </summary>
    protected TMButton m_UP_Button;
    protected TMButton m_PeiDai_Button;
    /// <summary>
    /// 满级文本
    /// </summary>
    protected GameObject m_NextSp;
    /// <summary>
    /// 战力值
    /// </summary>
    protected UILabel m_ZanDouLi_Label;
    /// <summary>
    /// 盾牌名称
    /// </summary>
    protected UILabel m_Name_Label;
    /// <summary>
    /// 盾牌阶数
    /// </summary>
    protected UILabel m_Level_Label;
    /// <summary>
    /// 满级文本
    /// </summary>
    protected UILabel m_NextLabel;
    /// <summary>
    /// 消耗文本
    /// </summary>
    protected UILabel m_costTitle;
    /// <summary>
    /// 消耗战盾币
    /// </summary>
    protected UILabel m_CostGlodNum_Label;
    /// <summary>
    /// Up label
    /// </summary>
    protected UILabel m_UP_label;
    /// <summary>
    /// 分享文字
    /// </summary>
    protected UILabel m_share_label;
    /// <summary>
    /// 角色面板
    /// </summary>
    protected GameObject m_ModalPart;
    /// <summary>
    /// 需要材料条目
    /// </summary>
    protected GameObject m_NeedItemObj;
    /// <summary>
    /// 底部公共界面，各部层级放在NewRoot，方便管理
    /// </summary>
    protected GameObject m_NewRoot;
    /// <summary>
    /// 星级
    /// </summary>
    protected GameObject m_StarsObj;
    /// <summary>
    /// 需要材料 
    /// </summary>
    protected GameObject m_NeedItemPanel;
    /// <summary>
    /// 分享按钮
    /// </summary>
    protected GameObject m_BtnShare;
    /// <summary>
    /// 飞图标物体
    /// </summary>
    protected GameObject m_FlyOBJ;
    /// <summary>
    /// 红点
    /// </summary>
    protected GameObject m_UpHongDian;
    /// <summary>
    /// The ten star objects, added in this order to List_Star, where List_Star[i] is star i + 1.
    /// </summary>
    protected GameObject m_StateSprite01;
    protected GameObject m_StateSprite02;
    protected GameObject m_StateSprite03;
    protected GameObject m_StateSprite04;
    protected GameObject m_StateSprite05;
    protected GameObject m_StateSprite06;
    protected GameObject m_StateSprite07;
    protected GameObject m_StateSprite08;
    protected GameObject m_StateSprite09;
    protected GameObject m_StateSprite10;
    /// <summary>
    /// 属性预设
    /// </summary>
    protected GameObject m_Attribute;
    protected GameObject m_nPropertys;
    protected UIScrollView m_FlyScrollView;
    protected UIGrid m_FlyGrid;
    /// <summary>
    /// 模型显示控制器
    /// </summary>
    private Modal3DShow _Modal3DShow;

    /// <summary>
    /// Loader created by LoadModel, with OnShiekdLoadCompleteCurrent as its completion callback;
    /// Close drops this reference.
    /// </summary>
    private ShieldResLoader shieldResLoader;

    private int _shareID;
    int ModelID;
    /// <summary>
    /// Filled once in OnUILoadFinish. SetStarLv indexes it by star count, so star counts must stay
    /// between 0 and 10.
    /// </summary>
    public List<GameObject> List_Star = new List<GameObject>(); //星级
    /// <summary>
    /// Attribute rows created on the first InitStr call and reused by every later call.
    /// </summary>
    public List<GameObject> List_Attribute = new List<GameObject>();//属性列表
    /// <summary>
    /// Counts upgrade requests sent since the last EndTime reset; the upgrade handler caps it at
    /// the current level's max star.
    /// </summary>
    public int index = 0;
    /// <summary>
    /// Level being shown. UpdateModel sets it to the owned shield level, the arrow buttons step it
    /// by one, and InitData compares it with the owned level.
    /// </summary>
    int selectID = 0;
    public int shengwang = 0;
    int modelLv = 0;
    /// <summary>
    /// One-second timer for EndTime, where zero means stopped.
    /// </summary>
    float m_EndTime = 0;
    /// <summary>
    /// Star count saved by SetStarLv when lvStar is true, read by PlayStarTime to pick the star it
    /// reactivates.
    /// </summary>
    int statrLv = 0;
    float m_PlayStarTime = 0;
    string urlRoot = "NetImages/GameRes/MU2Images/QinPeng/";
    List<string> NextJDunPai = new List<string>();//右滑立即显示下一阶盾牌属性
    /// <summary>
    /// Cleared while a move or the OpenNextDunPai timer is running, so arrow clicks are ignored
    /// until it is set back.
    /// </summary>
    private bool MoveOk = true;
    int lengthMove = 400;
    string _DefaultLayerName = "UIRole";

    public  ShengWangUILogic()
    {
    }

   
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShengWang;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;//一级界面，可见时右上角显示hud菜单
    }
    /// <summary>
    /// 处理模型控制器逻辑
    /// </summary>
    public override void Open()
    {
        // Closes first if the window is already open, so reopening goes through base.Open and the
        // prefab load again.
        m_bIsFullScreenUI = true;//移动时背景在当前界面的父节点内
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_SHENGWANG_PATH);
        OpenForm();
       
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_RightBtn = GetTMButton(n_RightBtn);
        m_LeftBtn = GetTMButton(n_LeftBtn);
        m_UP_Button = GetTMButton(n_UP_Button);
        m_PeiDai_Button = GetTMButton(n_PeiDai_Button);
        m_NextSp = GetGameObject(n_NextSp);
        m_ZanDouLi_Label = GetLabel(n_ZanDouLi_Label);
        m_Name_Label = GetLabel(n_Name_Label);
        m_Level_Label = GetLabel(n_Level_Label);
        m_NextLabel = GetLabel(n_NextLabel);
        m_costTitle = GetLabel(n_costTitle);
        m_CostGlodNum_Label = GetLabel(n_CostGlodNum_Label);
        m_UP_label = GetLabel(n_UP_label);
        m_share_label = GetLabel(n_share_label);
        m_ModalPart = GetGameObject(n_ModalPart);
        m_NeedItemObj = GetGameObject(n_NeedItemObj);
        m_NewRoot = GetGameObject(n_NewRoot);
        m_StarsObj = GetGameObject(n_StarsObj);
        m_NeedItemPanel = GetGameObject(n_NeedItemPanel);
        m_BtnShare = GetGameObject(n_BtnShare);
        m_FlyOBJ = GetGameObject(n_FlyOBJ);
        m_UpHongDian = GetGameObject(n_UpHongDian);
        m_StateSprite01 = GetGameObject(n_StateSprite01);
        m_StateSprite02 = GetGameObject(n_StateSprite02);
        m_StateSprite03 = GetGameObject(n_StateSprite03);
        m_StateSprite04 = GetGameObject(n_StateSprite04);
        m_StateSprite05 = GetGameObject(n_StateSprite05);
        m_StateSprite06 = GetGameObject(n_StateSprite06);
        m_StateSprite07 = GetGameObject(n_StateSprite07);
        m_StateSprite08 = GetGameObject(n_StateSprite08);
        m_StateSprite09 = GetGameObject(n_StateSprite09);
        m_StateSprite10 = GetGameObject(n_StateSprite10);
        m_Attribute = GetGameObject(n_Attribute);
        m_nPropertys = GetGameObject(n_nPropertys);
        m_FlyScrollView = GetUIScrollView(n_FlyScrollView);
        m_FlyGrid = GetGrid(n_FlyGrid);
        //----插入模型
        GameObject Go = NGUITools.AddChild(m_FlyGrid.gameObject, m_ModalPart);
        _Modal3DShow = Go.GetComponent<Modal3DShow>();

        m_PeiDai_Button.gameObject.SetActive(false);
        // Order matters: PlayStarTime and SetStarLv treat position i as star i + 1.
        List_Star.Add(m_StateSprite01);
        List_Star.Add(m_StateSprite02);
        List_Star.Add(m_StateSprite03);
        List_Star.Add(m_StateSprite04);
        List_Star.Add(m_StateSprite05);
        List_Star.Add(m_StateSprite06);
        List_Star.Add(m_StateSprite07);
        List_Star.Add(m_StateSprite08);
        List_Star.Add(m_StateSprite09);
        List_Star.Add(m_StateSprite10);
        m_NextLabel.gameObject.SetActive(false);
        m_costTitle.text = Localization.Get("STR_XIAOHAOSHENGWANG6707");
        m_NextSp.SetActive(false);
        m_LeftBtn.gameObject.SetActive(false);
        m_RightBtn.gameObject.SetActive(false);
        // Left moves only when no move is in progress and selectID is above 1. MoveOk is cleared
        // before MoveIs, so a second click before it returns is ignored.
        m_LeftBtn.MouseLeftButtonUp = delegate(GameObject go)
        {
            if (MoveOk && selectID > 1)
            {
                MoveOk = false;
                MoveIs(false);
            }
        };
        m_RightBtn.MouseLeftButtonUp = delegate(GameObject go)
        {
            // Right moves only while selectID is below the table's max level.
            if (MoveOk && selectID < ShengWangVO.GetMaxLevel())
            {
                MoveOk = false;
                MoveIs(true);
            }
        };
        m_UP_Button.MouseLeftButtonUp = delegate(GameObject go)
        {
            // The upgrade click does nothing without shield data. The cost row is looked up by the
            // current level and star.
            ShieldData shieldData = Global.Data.roleData.MyShieldData;
            if (shieldData == null)
            {
                return;
            }
            ShengWangItemVO ShengjiVO = ShengWangVO.GetDunPaiVOByIdAndLv(shieldData.Level, shieldData.Star);
            //检测声望
            if (ShengjiVO != null && Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang) < ShengjiVO.NeedShengWang)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedShengWang, null);
                return;
            }

            // With a max star of 10, at most ten DunPaiLevel requests go out before EndTime resets
            // index to 0.
            if (index < ShengWangVO.GetMaxStar(shieldData.Level))
            { index++; GameInstance.Game.DunPaiLevel(); }

        };
        // This overwrites the cost title set a few lines above, so this key is the one shown.
        m_costTitle.text = Localization.Get("STR_TISHENGXIAOHAO936");
        m_UP_Button.Label.text = Localization.Get("STR_SHENGJI276");
        // The defaults (level 1, star 0) build the attribute rows; their count is then fixed for
        // the window's life.
        InitStr();
        //---------事件
        m_BtnShare.GetComponent<TMButton>().MouseLeftButtonUp = delegate(GameObject go)
        {
            int id = _shareID;
            m_BtnShare.gameObject.SetActive(false);
        };
        m_BtnShare.gameObject.SetActive(false);
        // Asks the game for shield data; the panel values are filled by InitData and InitPartData
        // rather than in this method.
        GameInstance.Game.DunPaiData();
    }
    #region 滑动相关
    /// <summary>
    /// true steps selectID up by one and false steps it down; MoveOk is set back after MoveEnd
    /// returns.
    /// </summary>
    void MoveIs(bool isMove)
    {
        if (isMove)
        {
            selectID++;
            MoveEnd(isMove);
            MoveOk = true;
        }
        else
        {
            selectID--;
            MoveEnd(isMove);
            MoveOk = true;
        }
    }
    void MoveEnd(bool isMove)
    {

    }
    #endregion
    public void InitData()
    {
        // Returns without changing the panel when there is no global data or no shield.
        if (Global.Data == null)
        {
            return;
        }
        ShieldData shield = Global.Data.roleData.MyShieldData;
        if (shield == null)
        {
            return;
        }

        m_NextSp.gameObject.SetActive(false);
        // Attribute rows are refreshed for the owned level and star before the branch, so every
        // branch shows the owned shield's stats even when selectID differs.
        InitStr(shield.Level, shield.Star);
        m_UpHongDian.SetActive(false);
        shengwang = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang);
        // Equal levels show the full owned data through InitPartData. Lower and higher levels hide
        // the cost row and upgrade button and show combat force for selectID at star 9 or star 0
        // with a localized note.
        if (selectID == shield.Level)
        {
            InitPartData();
        }
        else if (selectID < shield.Level)
        {
            m_LeftBtn.gameObject.SetActive(false);
            if (selectID == 1)
            {
                m_LeftBtn.gameObject.SetActive(false);
            }
            m_RightBtn.gameObject.SetActive(false);
            setVisible(false);
            m_ZanDouLi_Label.text = CombatforceCtr.GetDunPaiCombatForce(selectID, 9).ToString();
            ShowHidePeiDai(false);
            m_NextSp.gameObject.SetActive(true);
            m_NextLabel.gameObject.SetActive(true);
            m_NextLabel.text = Localization.Get("STR_YIMANJI934");
        }
        else if (selectID > shield.Level)
        {
            m_LeftBtn.gameObject.SetActive(false);
            m_RightBtn.gameObject.SetActive(false);
            setVisible(false);
            m_ZanDouLi_Label.text = CombatforceCtr.GetDunPaiCombatForce(selectID, 0).ToString();
            ShowHidePeiDai(false);
            m_NextSp.gameObject.SetActive(true);
            m_NextLabel.gameObject.SetActive(true);
            m_NextLabel.text = Localization.Get("STR_WEIHUODE6708");
        }

    }
    /// <summary>
    /// /初始化属性
    /// </summary>
    /// <param name="lv"></param>
    void InitStr(int lv = 1, int star = 0)
    {
        // The three lists come from ShengWangVO for this level and star, and both loops treat
        // index i in each as the same stat.
        List<string> ItemName = ShengWangVO.GetDunPaiPropsNameList(lv, star);
        List<string> Strlist = ShengWangVO.GetDunPaiPropsStrList(lv, star);
        List<string> StrAddlist = ShengWangVO.GetDunPaiPropsAddStrList(lv, star);
        // Rows are built only on the first call with a non-null name list, so the row count stays
        // at that list's length for later levels.
        if (List_Attribute.Count == 0 && ItemName != null)
        {
            for (int i = 0; i < ItemName.Count; i++)
            {
                // Stats that are empty or "0" get a hidden row, so row i in the second loop lines
                // up with stat i.
                bool noStat = Strlist == null || Strlist.Count <= i || Strlist[i] == string.Empty || Strlist[i] == "0";
                UISprite jiantou = GetSprite(n_jiantou, m_Attribute);
                GameObject go = NGUITools.AddChild(m_nPropertys, m_Attribute);
                UILabel AttributeName = GetLabel(n_AttributeName, go);
                UILabel AttributeLabel = GetLabel(n_AttributeLabel, go);
                UILabel AttributeAddLabel = GetLabel(n_AttributeAddLabel, go);
                AttributeName.text = ItemName[i];
                go.SetActive(!noStat);
                List_Attribute.Add(go);
            }
        }

        for (int i = 0; i < List_Attribute.Count; i++)
        {
            // A stat counts as absent when the value list is null or too short, or its entry is
            // empty or "0"; its row is hidden and skipped.
            bool noStat = Strlist == null || Strlist.Count <= i || Strlist[i] == string.Empty || Strlist[i] == "0";
            List_Attribute[i].SetActive(!noStat);
            if (noStat)
            {
                continue;
            }

            UISprite jiantou = GetSprite(n_jiantou, List_Attribute[i]);
            UILabel AttributeLabel = GetLabel(n_AttributeLabel, List_Attribute[i]);
            UILabel AttributeAddLabel = GetLabel(n_AttributeAddLabel, List_Attribute[i]);
            UISprite txtbak = GetSprite(n_txtbak, List_Attribute[i]);
            AttributeLabel.text = Strlist.Count <= i ? string.Empty : Strlist[i];
            // The add label is hidden only at the max level with star one below that level's max
            // star. For example, with max level 10 and max star 10, only level 10, star 9 hides
            // it.
            if (ShengWangVO.GetMaxLevel() == lv && ShengWangVO.GetMaxStar(lv) - 1 == star)
            {
                AttributeAddLabel.gameObject.SetActive(false);
            }
            else
            {
                AttributeAddLabel.text = (StrAddlist == null || StrAddlist.Count <= i) ? string.Empty : StrAddlist[i];
            }
            // The background strip shows on even rows only (0, 2, 4 …), so every other row has it.
            txtbak.gameObject.SetActive((i % 2 == 0) ? true : false);
            // The arrow shows only when this row has a non-empty add string.
            jiantou.gameObject.SetActive((StrAddlist != null && StrAddlist.Count > i && StrAddlist[i] != string.Empty) ? true : false);
        }
        // Makes the grid lay the rows out again after rows were shown or hidden.
        m_nPropertys.GetComponent<UIGrid>().repositionNow = true;
    }
    //激活特效
    public void ActivieTeXiaoPlay()
    {
    }
    //升级特效
    public void ShengJiTeXiaoPlay()
    {

    }
    //星级特效
    public void StarTeXiaoPlay()
    {

    }
    /// <summary>
    /// 更新模型
    /// </summary>
    public void UpdateModel()
    {
        // This local shadows the shengwang field, which keeps its old value.
        int shengwang = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang);
        ActivityTipManager.ShengHuiTip(shengwang);
        ShieldData MyShieldData = Global.Data.roleData.MyShieldData;
        // Resets selectID to the owned level, so the InitData call that EndTime makes right after
        // takes the equal-level branch.
        selectID = MyShieldData.Level;
        LoadModel();
    }

    private void LoadModel()
    {
        // The table entry for selectID only gates loading; the model itself is built from
        // MyShieldData.
        ShengWangVO _ShengWangVO = ConfigVO<ShengWangVO>.Instance.GetData(selectID);
        if (_ShengWangVO == null || _ShengWangVO.AllItemVO.Count <= 0)
        {
            MUDebug.Log("声望读表错误");
            return;
        }


        ShieldLoaderData data = new ShieldLoaderData();
        if (Global.Data.roleData != null && Global.Data.roleData.MyShieldData != null)
        {
            ShieldData _ShieldData = Global.Data.roleData.MyShieldData;
            if (_ShieldData != null && data.InitLoaderData(_ShieldData))
            {
                // The loader gets the Modal3DShow object as its parent and calls
                // OnShiekdLoadCompleteCurrent when done.
                data.parent = _Modal3DShow.gameObject;
                shieldResLoader = new ShieldResLoader(data, OnShiekdLoadCompleteCurrent);
            }
        }
    }

    void OnShiekdLoadCompleteCurrent(ShieldLoaderData data, GameObject go)
    {
        // A null or destroyed result is ignored.
        if (!go)
            return;
        // If Close has already nulled Modal3DShow, the new object is destroyed instead of shown.
        // Otherwise the old children are destroyed and the list is cleared first, so only one
        // model remains.
        if (data != null && _Modal3DShow)
        {
            for (int i = 0; i < _Modal3DShow.ChildGameObjectList.Count; i++)
            {
                if (_Modal3DShow.ChildGameObjectList[i])
                {
                    NGUITools.Destroy(_Modal3DShow.ChildGameObjectList[i]);
                }
            }
            _Modal3DShow.ChildGameObjectList.Clear();
            // The model goes under the UISceneManager scene root and is stored as RoleModel.
            // Because it is tracked in ChildGameObjectList, the next load's loop destroys it.
            U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, false, false);
            UISceneManager.Instance.RoleModel = go;
            _Modal3DShow.ChildGameObjectList.Add(go);
            _Modal3DShow._Target = go;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }

        // A legacy Animation is set to loop. Otherwise an Animator with a controller and clips
        // restarts its current layer-0 state from time 0.
        Animation ani = go.GetComponent<Animation>();
        if (ani != null)
        {

            ani.wrapMode = WrapMode.Loop;
            ani.playAutomatically = true;
            ani.Play();
        }
        else
        {
            Animator motor = go.GetComponent<Animator>();

            if (motor != null
                && motor.runtimeAnimatorController != null
                && motor.runtimeAnimatorController.animationClips != null)
            {
                int stateHash = motor.GetCurrentAnimatorStateInfo(0).fullPathHash;
                motor.Play(stateHash, 0, 0.0f);
            }
        }

        // Puts the model's hierarchy on the UIRole layer.
        U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));

        // Fixed pose: offset position, five times scale and a 180° turn around Y. Effects are then
        // turned to face the UI scene camera.
        go.transform.localPosition = new Vector3(-2.5f, 6f, -14f);
        go.transform.localScale = new Vector3(5.0f, 5.0f, 5.0f);
        go.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
        UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform, true);
    }
    public override void Close()
    {
        // Resets the top bar's cost type and lays out its currency table again before clearing the
        // model and dropping references. A load that finishes after this sees a null Modal3DShow
        // and destroys its object.
        PublicTopUILogic publicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (publicTopUILogic != null && publicTopUILogic.isOpen())
        {
            publicTopUILogic.CostType = CostType.None;
            publicTopUILogic.m_HuoBiTable.Reposition();
        }
        if (_Modal3DShow)
        {
            _Modal3DShow.ClearAllChildren();
        }
        _Modal3DShow = null;

        if (shieldResLoader != null)
        {
            shieldResLoader = null;
        }

        base.Close();
    }
    void setVisible(bool IsOk)
    {
        // The cost row (the cost title's parent) and the upgrade button are shown or hidden
        // together.
        m_costTitle.gameObject.transform.parent.gameObject.SetActive(IsOk);
        m_UP_Button.gameObject.SetActive(IsOk);
    }
    /// <summary>
    /// 更新当前是否装备
    /// </summary>
    public void UpdateIsEquipStatus()
    {
        // The equip button text switches between two localized keys depending on IsEquip.
        if (Global.Data.roleData.MyShieldData.IsEquip)
        {
            m_PeiDai_Button.Label.text = Localization.Get("STR_XIEZAI5");
            ShowHidePeiDai(true);
        }
        else
        {
            m_PeiDai_Button.Label.text = Localization.Get("STR_Common_Equip");
            ShowHidePeiDai(false);
        }
    }
    public void InitPartData(bool LvStar = false)
    {
        int maxLevel = ShengWangVO.GetMaxLevel();
        ShieldData MyShieldData = Global.Data.roleData.MyShieldData;
        // Closes the window when there is no shield data.
        if (MyShieldData == null)
        {
            Close();
            return;
        }
        //------如果顶级了
        if (maxLevel <= MyShieldData.Level && MyShieldData.Star >= ShengWangVO.GetMaxStar(MyShieldData.Level))
        {
            setVisible(false);//不显示消耗
        }
        else
        {
            setVisible(true);//显示消耗
        }
        m_NextLabel.text = string.Empty;
        //----------设置装备
        UpdateIsEquipStatus();

        InitStr(MyShieldData.Level, MyShieldData.Star);
       
        //-----满级了
        if (maxLevel <= MyShieldData.Level && MyShieldData.Star >= ShengWangVO.GetMaxStar(MyShieldData.Level) - 1)
        {
            m_NextSp.gameObject.SetActive(true);
            m_NextLabel.gameObject.SetActive(true);
            m_NextLabel.text = Localization.Get("STR_YIMANJI934");
            m_costTitle.gameObject.transform.parent.gameObject.SetActive(false);
            m_UP_Button.gameObject.SetActive(false);
        }

        // If no cost row exists for this level and star, the name, level, stars and combat force
        // keep their previous text.
        ShengWangItemVO vo = ShengWangVO.GetDunPaiVOByIdAndLv(MyShieldData.Level, MyShieldData.Star);
        if (vo != null)
        {
            //----检测是否有这么多声望
            if (Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang) < vo.NeedShengWang)
            {
                m_CostGlodNum_Label.text = UIConst.Color_Str_Red + vo.NeedShengWang + "[-]";
                m_UpHongDian.SetActive(false);
            }
            else
            {
                m_CostGlodNum_Label.text = UIConst.NewUI_Str_White + vo.NeedShengWang + "[-]";
                m_UpHongDian.SetActive(true);
            }
            m_Name_Label.text = vo.Name;
            m_Level_Label.text = MyShieldData.Level.ToString() + Localization.Get("STR_JIE5086");
            // SetStarLv only turns stars on, so fewer stars than before stay lit unless ClearStar
            // ran first, as it does in EndTime.
            SetStarLv(MyShieldData.Star, LvStar);
            m_ZanDouLi_Label.text = CombatforceCtr.GetDunPaiCombatForce(MyShieldData.Level, MyShieldData.Star).ToString();
            
            SpecialDunPai(maxLevel);
        }

    }
    public void SetAddText(UILabel add, int number, string str)
    {
        // The label stays hidden when number is zero or negative; str is written only when number
        // is positive.
        add.gameObject.SetActive(false);
        if (number > 0)
        {
            add.gameObject.SetActive(true);
            add.text = str;
        }
    }
    /// <summary>
    /// 特效控制，升级按钮的文字控制
    /// </summary>
    /// <param name="DunPaiShengJi">当前盾牌的最高级阶</param>
    public void SpecialDunPai(int DunPaiShengJi)
    {
        ShieldData MyShieldData = Global.Data.roleData.MyShieldData;
        if (MyShieldData == null)
        {
            Close();
            return;
        }
        // The sound and activation effect play only at level 1, star 1 and when the upgrade button
        // carries tag "1".
        if (MyShieldData.Level == 1 && MyShieldData.Star == 1 && m_UP_Button.CompareTag("1"))
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("ArmsAction", 1f, 0f, false);
            ActivieTeXiaoPlay();

        }


        m_LeftBtn.gameObject.SetActive(false);
        m_RightBtn.gameObject.SetActive(false);

        // At the max level the button keeps whatever text it already had.
        if (DunPaiShengJi > MyShieldData.Level)//当前盾牌不是最高级，才出现点击升级
        {
            m_UP_Button.Label.text = Localization.Get("STR_SHENGJI276");
        }

    }

    /// <summary>
    ///--- 显示隐藏配带
    /// </summary>
    /// <param name="isActivite"></param>
    public void ShowHidePeiDai(bool isActivite)
    {
    }
    public void DunPaiPro(string id, string shengxing, List<string> listStr)
    {

        // The caller's list is emptied first, so it is empty on every return path.
        listStr.Clear();
        DictionaryView<int, ShengWangVO> vo = ConfigVO<ShengWangVO>.Instance.GetData();
        if (vo == null)
        {
            m_RightBtn.gameObject.SetActive(false);
            return;
        }

        int idd = 0;
        // Unparsable id or star text falls back to 0 through TryParse.
        int.TryParse(id, out idd);
        int shengxingg = 0;
        int.TryParse(shengxing, out shengxingg);
        ShengWangVO _ShengWangVO = ConfigVO<ShengWangVO>.Instance.GetData(idd);
        // When the table has no entry for the id or the star key, stars are lit up to level 1's
        // max star.
        if (_ShengWangVO == null || _ShengWangVO.AllItemVO == null || !_ShengWangVO.AllItemVO.ContainsKey(shengxingg))
        {
                SetStarLv(ShengWangVO.GetMaxStar(1), false);
                return;
        }
    }
    //---激活盾牌界面
    public void OpenNextDunPai(bool lvStar = false,int lv=1)
    {
        // Locks arrow moves and the upgrade button until EndTime fires.
        MoveOk = false;
        ShengJiTeXiaoPlay();
        m_UP_Button.isEnabled = false;
        SetStarLv(ShengWangVO.GetMaxStar(1), lvStar);
        // Passing true makes m_EndTime non-zero, which is what lets Update keep advancing the
        // timer.
        EndTime(true);
    }
    public void EndTime(bool isAction = false)
    {
        // Starting adds the frame delta here and again below. If Time.deltaTime is 0 at that
        // moment, the timer stays at zero and never runs.
        if (isAction)
        {
            m_EndTime += Time.deltaTime;
        }
        if (m_EndTime == 0)
        {
            return;
        }
        m_EndTime += Time.deltaTime;
        // At 60 fps (about 0.0167 s per frame) the start call adds about 0.033, so roughly 58 more
        // Update calls reach 1.0.
        if (m_EndTime>=1.0)
        {
            m_EndTime = 0;
            m_UP_Button.isEnabled = true;
            // Clearing stars before UpdateModel and InitData lets InitPartData's SetStarLv light
            // only the current count. index and MoveOk are reset last.
            ClearStar();
            UpdateModel();
            InitData();

            index = 0;
            MoveOk = true;
        }
    }
    /// <summary>
    /// 盾牌星级计算
    /// </summary>
    /// <param name="star"></param>
    public void SetStarLv(int star, bool lvStar = false)
    {
        // Activates stars 1 to star and never turns any off.
        if (!lvStar)
        {
            for (int i = 0; i < star; i++)
            {
                List_Star[i].gameObject.SetActive(true);
            }

        }
        else
        {
            // With lvStar, each lit star's first child is also activated, the count is saved for
            // PlayStarTime and the 0.6 s star timer starts.
            statrLv = star;
            for (int i = 0; i < star; i++)
            {
                List_Star[i].gameObject.SetActive(true);
                List_Star[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            StarTeXiaoPlay();
            PlayStarTime(true);
        }
    }

    /// <summary>
    /// 播放星星闪烁
    /// </summary>
    public void PlayStarTime(bool isAction = false)
    {
        // Same zero-means-stopped timer as EndTime, with a 0.6 s limit.
        if (isAction)
        {
            m_PlayStarTime += Time.deltaTime;
        }
        if (m_PlayStarTime == 0)
        {
            return;
        }
        m_PlayStarTime += Time.deltaTime;
        if (m_PlayStarTime >= 0.6)
        {
            m_PlayStarTime = 0;
            // On expiry the last lit star is activated again; nothing happens when statrLv is 0.
            if (statrLv > 0)
            {
                List_Star[statrLv - 1].gameObject.SetActive(true);                
            }
        }
    }
    /// <summary>
    /// 清空星星
    /// </summary>
    public void ClearStar()
    {
        // Deactivates every star that is active. Children that SetStarLv activated keep their own
        // state.
        for (int i = 0; i < List_Star.Count; i++)
        {
            if (List_Star[i].gameObject.activeSelf == true)
            {
                List_Star[i].gameObject.SetActive(false);
            }
        }
    }
    public override void Update(float deltaTime)
    {
        // Both timers advance here each frame and read Time.deltaTime rather than the deltaTime
        // argument.
        EndTime(false);
        PlayStarTime(false);
    }
}
