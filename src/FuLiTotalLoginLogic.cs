/*
 * Drives a welfare panel for a cumulative-login reward. Four boxes are each tied by ID to a
 * NineDayAwardVO entry and show whether their reward is locked, claimable or claimed, and a slider
 * shows progress through the login days. Open loads the panel and asks the server for login info.
 * Every reply, whether to that query or to a claim, goes through RespondServerData, which stores
 * the day count, claimed bits and days left, then redraws boxes, slider and button in that order.
 * OnUILoadFinish fills the box dictionary, InitData reads the config and keeps the fourth entry's
 * first reward, and InitModelData loads a pet model from it.
 */
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using Server;
using System;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class FuLiTotalLoginLogic : SelroRel
{
    #region 控件
    protected const string n_BtnGet = "BtnGet";
    protected const string n_totalLoginDayLb = "totalLoginDayLb";
    protected const string n_lastDayLb = "lastDayLb";
    protected const string n_openTimeLb = "openTimeLb";
    protected const string n_MonsterPoint = "MonsterPoint";
    protected const string n_Pet3DModal = "Pet3DModal";
    protected const string n_arrowSp = "arrowSp";
    protected const string n_BoxItem1 = "BoxItem1";
    protected const string n_BoxItem2 = "BoxItem2";
    protected const string n_BoxItem3 = "BoxItem3";
    protected const string n_BoxItem4 = "BoxItem4";
    protected const string n_ActivityEndObj = "ActivityEndObj";
    protected const string n_HintInfoObj = "HintInfoObj";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_TMSlider = "TMSlider";
    protected const string n_boxSp= "boxSp";
    protected const string n_dayLb = "dayLb";
    protected const string n_selectSp = "selectSp";
    protected const string n_canGetEff = "canGetEff";
    protected TMButton m_BtnGet;
    protected UILabel m_totalLoginDayLb;
    protected UILabel m_lastDayLb;
    protected UILabel m_openTimeLb;
    protected GameObject m_MonsterPoint;
    protected GameObject m_Pet3DModal;
    protected GameObject m_arrowSp;
    protected GameObject m_BoxItem1;
    protected GameObject m_BoxItem2;
    protected GameObject m_BoxItem3;
    protected GameObject m_BoxItem4;
    protected GameObject m_ActivityEndObj;
    protected GameObject m_HintInfoObj;
    protected UIGrid m_AwardGrid;
    protected TMSlider m_TMSlider;
    protected GameObject m_DoneStateObj;
    protected GameObject m_NotReachedStateObj;
    #endregion

    #region 变量

    /// <summary>
    /// Shape of the three values a login reply carries; in this class only IsActivityEnd reads it,
    /// through the static cacheServerData.
    /// </summary>
    public struct CacheServerData
    {
        public int TotalLoginDays;
        public int State;
        public int RemindDay;
    }

    public static CacheServerData cacheServerData;
    /// <summary>
    /// True once the stored days-left value is negative, the same rule IsOver applies to the
    /// instance field mRemindDays.
    /// </summary>
    public static bool IsActivityEnd { get { return cacheServerData.RemindDay < 0; } }
    private bool IsOver { get { return mRemindDays < 0; } }
    private const int SPECIAL_AWARD_ID = 5;
    /// <summary>
    /// Slider positions at the award boundaries: index ID-1 is where the previous award's day sits
    /// and index ID is where award ID's day is reached, so IDs 1 to 4 use all five entries.
    /// </summary>
    private float[] percentPoint = {0f, 0.17f, 0.377f, 0.68f, 1f };                
    /// <summary>
    /// Claimed flags from the server's state field, read one bit per award ID through
    /// Global.GetIntSomeBit; a result of 1 counts as claimed.
    /// </summary>
    private int stateBit;
    private int mTotalLoginDays;
    private int mRemindDays;
    /// <summary>
    /// Box objects keyed by award ID 1 to 4, filled in OnUILoadFinish; these keys drive
    /// UpdateAllItems, the selection highlight and UpdateGainState.
    /// </summary>
    private DictionaryView<int, GameObject> mTotalSignItemList = new DictionaryView<int, GameObject>();
    /// <summary>
    /// Claimed flag per award ID, rebuilt from stateBit on every server reply and set to true by
    /// UpdateGainState; the indexer reads in OnBtnGetClick and UpdateItemData need the key to be
    /// present.
    /// </summary>
    private Dictionary<int, bool> mGiftReceiveStates = new Dictionary<int, bool>();
    /// <summary>
    /// Stays -1 until a box is clicked; CurSelectGO returns null for any ID that has no box.
    /// </summary>
    private int curSelecID = -1;
    private GameObject CurSelectGO
    {
        get
        {
            GameObject tempGo = null;
            if (mTotalSignItemList.TryGetValue(curSelecID, out tempGo))
            {
                return tempGo;
            }
            return null;
        }
    }
    private GoodsIcon specialGoodIcon;
    private GoodsData equipGoodData;
    private GoodsData horseGoodData;
    private GoodsData curPetData;
    Modal3DShow Role3DModal;
    Modal3DShow Pet3DModal;
    RoleData roleData = null;
    RoleResLoader roleResLoader;
    OtherRoleSprite fakeSprite = null;
    HorseResLoader mHorseLoader;

    /// <summary>
    /// Config entry of the fourth box, kept by InitData so the pet model's holder position,
    /// rotation and scale can come from it.
    /// </summary>
    NineDayAwardVO specialAwardVO;
    /// <summary>
    /// Pool of reward icons under m_AwardGrid; it only grows, and SetCurSelect hides surplus icons
    /// instead of destroying them.
    /// </summary>
    ListView<GoodsIcon> goodsIconShowList = new ListView<GoodsIcon>();
	#endregion

	#region 方法
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_FuLiQiRi;
	}

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 注册网络通信处理函数: the login days, the chests claimed and the days left (roleID:days:claimed:daysLeft), as
    /// the info and a claim's answer carry them.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Both the info query and a claim reply feed RespondServerData, so a successful claim
        // redraws the whole panel from the server's state; field 0 is not read.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, e => RespondServerData(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, e => RespondServerData(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3])));
    }

	public override void Open()
	{
        FuLiPartLogic fulipartlogic
            = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;

        // When the parent welfare window is not open, this panel is not built here; instead the
        // parent is opened with DefaultEnum set to this window's type.
        if (fulipartlogic == null || !fulipartlogic.isOpen())
        {

            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true,null);            
        }
        else
        {
            // Closing an already open panel releases its loaders and models before the prefab is
            // loaded again.
            if (isOpen())
            {
                Close();
            }

            base.Open();
            LoadUIByPath(UIConst.UI_FULI_TOTALLOGIN);
            OpenForm();
            // The answer is handled by RespondServerData through the observer registered in
            // RegisterSocketEvent; until then the boxes show their config defaults.
            GameInstance.Game.SpriteQueryTotalLoginInfoCmd();
        }
    }

	public override void Close()
	{
        // Each holder is released and then nulled, so a second Close skips it.
        if (roleResLoader != null)
        {
            roleResLoader.Stop();
            roleResLoader = null;
        }

        if (mHorseLoader != null)
        {
            mHorseLoader.Stop();
            mHorseLoader = null;
        }

        if (fakeSprite != null)
        {
            fakeSprite.Destroy();
            fakeSprite = null;
        }

        if (mTotalSignItemList != null)
        {
            mTotalSignItemList.Clear();
            mTotalSignItemList = null;
        }

        if (Role3DModal)
        {
            Role3DModal.ClearAllChildren();
            Role3DModal = null;
        }

        if (Pet3DModal)
        {
            Pet3DModal.ClearAllChildren();
            Pet3DModal = null;
        }
        roleData = null;
        equipGoodData = null;
        horseGoodData = null;
        curPetData = null;
        // Puts the special icon's selection frame back to its default sprite name.
        if (specialGoodIcon != null)
        {
            specialGoodIcon.SelectSprite.spriteName = "WuPinKuang_XuanZhong";
        }

        // Coroutines running on the panel object are stopped before the base close.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// On a failed load the panel closes at once. Otherwise controls are looked up by name and the
    /// two model holders' Modal3DShow components are taken. All four boxes share OnBoxItemClick,
    /// which tells them apart by the tag set in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_BtnGet = GetTMButton(n_BtnGet);
        m_totalLoginDayLb = GetLabel(n_totalLoginDayLb);
        m_lastDayLb = GetLabel(n_lastDayLb);
        m_openTimeLb = GetLabel(n_openTimeLb);
        m_MonsterPoint = GetGameObject(n_MonsterPoint);
        m_Pet3DModal = GetGameObject(n_Pet3DModal);
        m_arrowSp = GetGameObject(n_arrowSp);
        m_BoxItem1 = GetGameObject(n_BoxItem1);
        m_BoxItem2 = GetGameObject(n_BoxItem2);
        m_BoxItem3 = GetGameObject(n_BoxItem3);
        m_BoxItem4 = GetGameObject(n_BoxItem4);

        m_ActivityEndObj = GetGameObject(n_ActivityEndObj);
        m_HintInfoObj = GetGameObject(n_HintInfoObj);
        m_AwardGrid = GetGrid(n_AwardGrid);
        m_TMSlider = GetTMSlider(n_TMSlider);

        m_DoneStateObj = GetGameObject("DoneStateObj");
        m_NotReachedStateObj = GetGameObject("NotReachedStateObj");

        Role3DModal = m_MonsterPoint.GetComponent<Modal3DShow>();
        Pet3DModal = m_Pet3DModal.GetComponent<Modal3DShow>();

        m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
        UIEventListener.Get(m_BoxItem1).onClick = OnBoxItemClick;
        UIEventListener.Get(m_BoxItem2).onClick = OnBoxItemClick;
        UIEventListener.Get(m_BoxItem3).onClick = OnBoxItemClick;
        UIEventListener.Get(m_BoxItem4).onClick = OnBoxItemClick;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {        
        // Each tag holds the award ID as text; OnBoxItemClick parses it back, so box N maps to
        // config ID N.
        m_BoxItem1.tag = "1";
        m_BoxItem2.tag = "2";
        m_BoxItem3.tag = "3";
        m_BoxItem4.tag = "4";
        // Keys must match those tags, since selection and the claimed flags look boxes up by ID.
        mTotalSignItemList.Add(1, m_BoxItem1);
        mTotalSignItemList.Add(2, m_BoxItem2);
        mTotalSignItemList.Add(3, m_BoxItem3);
        mTotalSignItemList.Add(4, m_BoxItem4);

        // InitData must run before InitModelData, which loads the pet InitData found, and before
        // box 1 is selected, so its rewards and button show on first view.
        InitData();
        InitModelData();
        OnBoxItemClick(m_BoxItem1);
    }

    private void OnBoxItemClick(GameObject go)
    {
        if (!go)
        {
            return;
        }

        curSelecID = Global.SafeConvertToInt32(go.tag);
        // The special award ID does not go through SetCurSelect.
        if (curSelecID != SPECIAL_AWARD_ID)
        {
            SetCurSelect(go);
        }
    }

    /// <summary>
    /// Shows the rewards of award curSelecID. Pooled icons are hidden first, the highlight and
    /// arrow move to the clicked box, and one icon per parsed reward is reused or created. For
    /// example, switching from a box with three rewards to one with two leaves the third icon
    /// hidden.
    /// </summary>
    private void SetCurSelect(GameObject go)
    {
        for (int i = 0; i < goodsIconShowList.Count; i++)
        {
            goodsIconShowList[i].gameObject.SetActive(false);
        }
        foreach (var item in mTotalSignItemList)
        {
            // Only the selected box keeps its highlight active.
            GameObject selectGO = GetGameObject(n_selectSp, item.Value);
            if (selectGO)
            {
                selectGO.SetActive(item.Key == curSelecID);
            }
        }
        // The arrow follows the box horizontally and keeps y and z at zero.
        m_arrowSp.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, 0);
        NineDayAwardVO awardData = NineDayAwardVO.GetDataByID(curSelecID);
        if (awardData!=null)
        {
            List<GoodsData> goodsDatas = UIHelper.ParseRewardGoodsList(awardData.GoodsID, 0, int.MaxValue);
            if (goodsDatas != null)
            {
                for (int i = 0; i < goodsDatas.Count; i++)
                {
                    GoodsIcon icon = null;
                    if (goodsIconShowList.Count <= i)
                    {
                        icon = GetGoodsIcon(null); 
                        icon.SetPartent(m_AwardGrid.transform);
                        goodsIconShowList.Add(icon);
                    }
                    else
                    {
                        icon = goodsIconShowList[i];
                    }
                    icon.gameObject.SetActive(true);
                    icon.goodsData = goodsDatas[i];
                    icon.TipType = 1;
                    // The lambda captures the icon declared in this iteration and reads goodsData
                    // only when clicked, so a reused icon shows its current reward.
                    icon.OnMouseButtonUp = (s) => { TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true); };
                }
            }
        }
        m_AwardGrid.repositionNow = true;
        // The button state depends on curSelecID, which is set before this method runs.
        RefreshGetBtnState();

    }

    /// <summary>
    /// Walks the config entries in enumeration order and counts the non-null ones from 1, so the
    /// nth entry labels box n. The fourth entry's first reward is sorted by goods category, while
    /// the other boxes start with a closed sprite. Ends by setting the slider for zero days.
    /// </summary>
    private void InitData()
    {
        var enumrator = NineDayAwardVO.GetEnumrator();
        int idx = 1;
        while (enumrator.MoveNext())
        {
            var vo = enumrator.Current.Value;
            if (vo == null)
                continue;

            GameObject boxGo = GetBoxGOByIdx(idx);

            if (idx == 4)
            {
                specialAwardVO = vo;                
                var goodsDatas = UIHelper.ParseRewardGoodsList(vo.GoodsID, 0, int.MaxValue);
                if (goodsDatas != null && goodsDatas.Count>0)
                {
                    GoodsData goods = goodsDatas[0];
                    GoodVO good = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);
                    if (good != null)
                    {
                        // Categories 11 to 32 with a HandType other than -1 count as equipment and
                        // are marked as in use; category 7 goes to horseGoodData and category 9 to
                        // curPetData, which InitModelData then loads.
                        if (good.Categoriy >= 11 && good.Categoriy < 33 && good.HandType != -1)
                        {
                            equipGoodData = goods;
                            equipGoodData.Using = 1;
                        }
                        else if (good.Categoriy == 7)
                        {
                            horseGoodData = goods;
                        }
                        else if (good.Categoriy == 9)
                        {
                            curPetData = goods;
                        }
                    }
                }
            }
            else
            {
                UISprite boxSp = GetSprite(n_boxSp, boxGo);
                SetBoxState(boxSp, false);
            }

            UILabel dayLb = GetLabel(n_dayLb, boxGo);
            if (dayLb)
            {
                dayLb.text = string.Format(Localization.Get("STR_TIAN2330"), vo.Day.ToString());
            }

            idx++;
        }

        RefreshSliderBar(0);
    }

    /// <summary>
    /// Runs only when a pet reward was found. A dummy goods record for the pet, marked in use with
    /// awake level 0, is wrapped in a one-item list for ShouHuChongLoadData. The loader is given
    /// the pet holder as parent and OnShouHuChongLoadCompleted as its callback.
    /// </summary>
    private void InitModelData()
    {
        if (curPetData != null && curPetData.GoodsID > 0)
        {
            int petID = curPetData.GoodsID;

            if (petID > 0)
            {
                GoodsData tmpPet = GoodsManager.GetDummyGoodsData(petID);
                if (tmpPet != null)
                {
                    tmpPet.Using = 1;
                    tmpPet.EquipAwakeLevel = 0;
                    List<GoodsData> petList = new List<GoodsData>();
                    petList.Add(tmpPet);
                    ShouHuChongLoadData data = new ShouHuChongLoadData();
                    if (data.SetShouHuChongGoodsData(petList, 0))
                    {
                        data.HideGameEffect = false;
                        data.parent = Pet3DModal.gameObject;
                        ShouHuChongResLoader loader = new ShouHuChongResLoader(data, OnShouHuChongLoadCompleted);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Attaches the loaded pet model to the pet holder, or destroys it when the load data is null
    /// or the holder is gone.
    /// </summary>
    void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
    {
        if (null == go)
        {
            return;
        }
        Modal3DShow modalShow;
        if (data != null && m_Pet3DModal)
        {
            modalShow = m_Pet3DModal.GetComponent<Modal3DShow>();
            // The holder is made to track only this model.
            modalShow.ChildGameObjectList.Clear();
            // The model is first added under the scene root and then reparented to the holder.
            U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go);
            modalShow.ChildGameObjectList.Add(go);

            modalShow._Target = go;
            go.transform.parent = m_Pet3DModal.transform;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }

        // Every child of the model is moved into the MUUI layer.
        U3DUtils.ReplaceLayerInChildren(go, UnityEngine.LayerMask.NameToLayer("MUUI"));

        PetVO e = PetVO.GetVOByID(data.data.GoodsID);
        if (e != null)
        {
            string[] s = e.PetPos.Split(',');
            go.transform.localPosition = new Vector3(Global.SafeConvertToFloat(s[0]), Global.SafeConvertToFloat(s[1]), Global.SafeConvertToFloat(s[2]));

        }
        else
        {
            go.transform.localPosition = new Vector3(-2, 6.0f, -17.6f);

        }
        // The model sits at the holder's origin; the holder itself is positioned from
        // specialAwardVO below.
        go.transform.localPosition = Vector3.zero;
        // From here on curPetData holds the loaded goods record.
        curPetData = data.data;
        if (specialAwardVO != null)
        {
            // The config supplies the holder position, the model rotation and a uniform scale;
            // without it, fixed fallback values are used.
            m_Pet3DModal.transform.localPosition = specialAwardVO.PosVec;
            go.transform.localRotation = Quaternion.Euler(specialAwardVO.AngleVec);
            go.transform.localScale = specialAwardVO.Scale * Vector3.one;
        }
        else
        {
            go.transform.localScale = new Vector3(200, 200, 200);
            m_Pet3DModal.transform.localPosition = new Vector3(350, -90, -100);
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, -140, 0));
        }
        m_Pet3DModal.gameObject.SetActive(true);
        UIHelper.SetRenderQueue(go,m_Pet3DModal.GetComponent<Modal3DShow>(), false);
        PetAnimController anim= go.AddComponent<PetAnimController>();
        anim.InitController(go,null);
        var manage = go.GetComponent<ManagedObject>();
        if (manage != null)
        {
            // The ManagedObject scale comes from the load data's petScale.
            manage.scale = Vector3.one * data.petScale;
        }
        UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform);
    }

    /// <summary>
    /// Claims the special award when its bit is not 1 and the login days reach its Day; otherwise
    /// it shows the special icon's goods tip. For example, with Day 7, seven or more days and an
    /// unclaimed bit send the claim.
    /// </summary>
    void OnSpecialBoxClick()
    {
        NineDayAwardVO activityVO = NineDayAwardVO.GetDataByID(SPECIAL_AWARD_ID);
        int btnValue = Global.GetIntSomeBit(stateBit, SPECIAL_AWARD_ID);
        bool btnState = (btnValue == 1 ? true : false);
        bool lastIsEnough = mTotalLoginDays >= activityVO.Day ? true : false;

        if (!btnState && lastIsEnough != false)
        {
            GameInstance.Game.SpriteGetTotalLoginInfoCmd(SPECIAL_AWARD_ID);
        }
        else
        {
            TMTools.ShowTip(specialGoodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, specialGoodIcon.goodsData, true, null, true, true);
        }
    }

    /// <summary>
    /// Rebuilds the sprite name from the part before the first underscore plus _2 when open or _1
    /// when closed, so "chest_1" becomes "chest_2"; a name with no underscore keeps its whole name
    /// before the suffix.
    /// </summary>
    private void SetBoxState(UISprite sp, bool isOpen)
    {
        if (sp)
        {
            string[] tempStrs = sp.spriteName.Split('_');
            sp.spriteName = string.Format(tempStrs[0] + "_{0}", isOpen ? 2 : 1);
        }
    }

    private GameObject GetBoxGOByIdx(int key)
    {
        if (mTotalSignItemList.ContainsKey(key))
        {
            return mTotalSignItemList[key];
        }

        return null;
    }

    /// <summary>
    /// Checks in order that the selected ID has a config entry, that it is not yet claimed, and
    /// that there are enough login days. Only then is the claim sent, and the answer comes back
    /// through RespondServerData.
    /// </summary>
    void OnBtnGetClick(GameObject go)
    {
        NineDayAwardVO activityVO = ConfigVO<NineDayAwardVO>.Instance.GetData(curSelecID);
        if (activityVO == null)
        {
            return;
        }

        // mGiftReceiveStates is filled by UpdateAllItems on a server reply.
        if (mGiftReceiveStates[curSelecID] != false)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGLINGQUGUOQING6062"));
            return;
        }

        if (mTotalLoginDays >= activityVO.Day)
        {
            GameInstance.Game.SpriteGetTotalLoginInfoCmd(curSelecID);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_LEIJIDENGLUTIANSHU6063"));
            return;
        }
    }

    /// <summary>
    /// Stores the reply, then either closes this panel and the open parent welfare window when days
    /// left is negative, or redraws the labels, box states, slider and button.
    /// </summary>
    public void RespondServerData(int totalLoginDays, int state, int remindDay)
    {
        mTotalLoginDays = totalLoginDays;
        stateBit = state;
        mRemindDays = remindDay;

        if (IsOver)
        {
            Close();

            FuLiPartLogic fulipartlogic
                = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;

            if (fulipartlogic != null && fulipartlogic.isOpen())
            {
                fulipartlogic.Close();
            }

            return;
        }

        m_openTimeLb.text = string.Empty;
        m_ActivityEndObj.SetActive(IsOver);
        m_HintInfoObj.SetActive(!IsOver);

        if (!IsOver)
        {
            m_totalLoginDayLb.text = mTotalLoginDays.ToString();
            m_lastDayLb.text = mRemindDays.ToString();
        }

        // UpdateAllItems must run before RefreshGetBtnState, which reads the claimed flags it
        // rebuilds.
        UpdateAllItems();
        RefreshSliderBar(mTotalLoginDays);
        RefreshGetBtnState();
    }

    /// <summary>
    /// Finds the first config entry, in enumeration order, whose Day is at least loginDays and
    /// interpolates between that award's boundary and the previous one; past the last award the
    /// slider is full. For example, with award 1 at Day 1 and award 2 at Day 3, two days give 0.17
    /// + (0.377 - 0.17) / 2 * 1 = 0.2735.
    /// </summary>
    private void RefreshSliderBar(int loginDays)
    {
        var enumrator = NineDayAwardVO.GetEnumrator();
        NineDayAwardVO awardVO = null;
        while (enumrator.MoveNext())
        {
            if (enumrator.Current.Value == null)
                continue;
            if (enumrator.Current.Value.Day >= loginDays)
            {
                awardVO = enumrator.Current.Value;
                break;
            }
        }

        // The enumerator is disposed after the loop, whether it ended or broke early.
        enumrator.Dispose();
        if (awardVO == null)
        {
            m_TMSlider.value = 1;            
        }
        else
        {
            // Award IDs index percentPoint directly and must be 1 to 4 here; a missing entry for
            // ID-1 leaves beginDay at 0.
            int beginIdx = awardVO.ID - 1;
            int endIdx = awardVO.ID;
            int beginDay = 0;
            int endDay = awardVO.Day;
            var lastvo = NineDayAwardVO.GetDataByID(beginIdx);
            if (lastvo != null)
            {
                beginDay = lastvo.Day;
            }
            m_TMSlider.value = percentPoint[beginIdx] + (percentPoint[endIdx] - percentPoint[beginIdx]) / (endDay - beginDay) * (loginDays - beginDay);
        }
        
    }

    /// <summary>
    /// Shows one of three states for the selected box: claimed, claimable with an enabled button,
    /// or a not-reached label that reads as ended when IsOver holds. An ID with no flag counts as
    /// unclaimed, and one with no config counts as not reached.
    /// </summary>
    void RefreshGetBtnState()
    {
        m_DoneStateObj.SetActive(false);
        m_NotReachedStateObj.SetActive(false);
        m_BtnGet.gameObject.SetActive(false);        
        bool hadGot = false;
        mGiftReceiveStates.TryGetValue(curSelecID, out hadGot);

        bool hadDone = false;
        NineDayAwardVO activityVO = ConfigVO<NineDayAwardVO>.Instance.GetData(curSelecID);
        if (activityVO != null)
        {
            hadDone = mTotalLoginDays >= activityVO.Day;
        }

        if (hadGot)
        {
            m_DoneStateObj.SetActive(true);
        }        
        else if (hadDone)
        {
            m_BtnGet.gameObject.SetActive(true);
            m_BtnGet.isEnabled = true;            
            m_BtnGet.Text = Localization.Get("STR_LIJILINGQU462");
        }
        else
        {
            m_BtnGet.isEnabled = false;
            if (IsOver)
            {
                m_NotReachedStateObj.SetActive(true);
                UILabel lb = m_NotReachedStateObj.GetComponentInChildren<UILabel>();
                lb.text = Localization.Get("STR_YIJIESHU6064");
            }
            else
            {
                m_NotReachedStateObj.SetActive(true);
                UILabel lb =m_NotReachedStateObj.GetComponentInChildren<UILabel>();
                lb.text = Localization.Get("STR_WEIDACHENG265");
            }
        }
    }

    private void UpdateAllItems()
    {
        var enumrator = mTotalSignItemList.GetEnumerator();
        while (enumrator.MoveNext())
        {
            // For each box ID, that ID's bit of stateBit becomes its claimed flag before the box
            // is redrawn.
            int btnValue = Global.GetIntSomeBit(stateBit, enumrator.Current.Key);
            mGiftReceiveStates[enumrator.Current.Key] = (btnValue == 1 ? true : false);
            UpdateItemData(enumrator.Current.Value, enumrator.Current.Key);
        }
    }

    /// <summary>
    /// Redraws one box. A claimed box shows an open sprite without the effect, a reached but
    /// unclaimed box shows a closed sprite with the claimable effect, and any other box shows
    /// closed without the effect. The special ID instead toggles the effect and the special icon's
    /// frame.
    /// </summary>
    void UpdateItemData(GameObject obj, int id)
    {
        NineDayAwardVO activityVO = ConfigVO<NineDayAwardVO>.Instance.GetData(id);
        if (activityVO == null)
            return;

        UnityEngine.GameObject effectGO = GetGameObject(n_canGetEff, obj);
        if (id == SPECIAL_AWARD_ID)
        {
            if (mGiftReceiveStates[id] != false)
            {
                effectGO.SetActive(false);
                if(specialGoodIcon!=null)
                    specialGoodIcon.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.Kuang);
            }
            else if (mTotalLoginDays >= activityVO.Day)
            {
                effectGO.SetActive(true);
                if (specialGoodIcon != null)
                    specialGoodIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
            }
            else
            {
                effectGO.SetActive(false);
                if (specialGoodIcon != null)
                    specialGoodIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
            }
            return;
        }

        UISprite boxSp = GetSprite(n_boxSp, obj);
        if (mGiftReceiveStates[id] != false)
        {
            SetBoxState(boxSp, true);
            effectGO.SetActive(false);
        }
        else if(mTotalLoginDays >= activityVO.Day)
        {
            SetBoxState(boxSp, false);
            effectGO.SetActive(true);
        }
        else
        {
            SetBoxState(boxSp, false);
            effectGO.SetActive(false);
        }
    }

    /// <summary>
    /// Marks a claim locally and redraws that box and the button; the ID must be a box key, since
    /// the dictionary indexer is used.
    /// </summary>
    public void UpdateGainState(int id)
    {
        mGiftReceiveStates[id] = true;
        UpdateItemData(mTotalSignItemList[id], id);
        RefreshGetBtnState();
    }
    #endregion
}
