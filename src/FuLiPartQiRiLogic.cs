/*
 * Shows eight reward slots, keyed 1 to 8, each drawing its goods from the config row of the same
 * key, and marks each one claimed, claimable or not yet reached from a login-day total and a claim
 * bitmask sent by the server. Open either opens the parent panel with this window as its default
 * or loads this window's own UI, and OnUILoadFinish then asks the server for the login info.
 * InitializeComponent fills the slot and claim dictionaries, builds every slot, and starts loading
 * a pet preview from the goods found. Both the query reply and the claim reply reach
 * RespondServerData, which redraws every slot. Close releases the loaders, models and
 * dictionaries.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;
using Server.Data;

public class FuLiPartQiRiLogic : SelroRel {
    /// <summary>
    /// Child object names passed to GetGameObject; item1 to item8 become slot keys 1 to 8 in
    /// InitializeComponent.
    /// </summary>
    protected const string n_item1 = "item1";
    protected const string n_item2 = "item2";
    protected const string n_item3 = "item3";
    protected const string n_item4 = "item4";
    protected const string n_item5 = "item5";
    protected const string n_item6 = "item6";
    protected const string n_item7 = "item7";
    protected const string n_item8 = "item8";
    protected const string n_MonsterPoint = "MonsterPoint";
    protected const string n_Pet3DModal = "Pet3DModal";

    /// <summary>
    /// Names of the parts found under each slot object, by both InitItemData and UpdateItemData.
    /// </summary>
    protected const string n_BtnGet = "BtnGet";
    protected const string n_GoodsIcon = "GoodsIcon";
    protected const string n_duigou = "duigou";
    protected const string n_lingqu = "lingqu";
    protected const string n_blackback = "blackback";

    protected GameObject m_item1;
    protected GameObject m_item2;
    protected GameObject m_item3;
    protected GameObject m_item4;
    protected GameObject m_item5;
    protected GameObject m_item6;
    protected GameObject m_item7;
    protected GameObject m_item8;
    protected GameObject m_MonsterPoint;
    protected GameObject m_Pet3DModal;
    private int dayVal;
    private string[] arr3;
    private int shouHuId = 0;
    private int currentDay;
    /// <summary>
    /// Claim bitmask from field 2 of the last server reply; it stays 0 until a reply arrives, so
    /// every slot reads as unclaimed before then.
    /// </summary>
    private int stateBit;
    /// <summary>
    /// Login-day total from field 1 of the last reply, compared with each config row's days value
    /// to decide whether a slot can be claimed.
    /// </summary>
    private int mTotalLoginDays = 0;
    /// <summary>
    /// Set by InitItemData when a slot's goods fall in categories 11 to 32 with a HandType other
    /// than -1; OnRoleLoadCallBack reads it to pick the weapon animation.
    /// </summary>
    private GoodsData equipGoodData = null;
    private GoodsData horseGoodData = null;
    /// <summary>
    /// Holds the category 9 goods of the last slot built that has one, because a later slot
    /// overwrites an earlier one; InitModelData reads it after all slots are built.
    /// </summary>
    private GoodsData curPetData = null;
    private DictionaryView<int, GameObject> mTotalSignItemList = new DictionaryView<int, GameObject>(); //签到物品的列
    private Dictionary<int, bool> mGiftReceiveStates = new Dictionary<int, bool>();//当天奖励领取状态

    private Modal3DShow Role3DModal = null;
    private Modal3DShow Pet3DModal = null;
    private RoleData roleData = null;
    private RoleResLoader roleResLoader = null;
    private AldaRix.GameEngine.GameCore.OtherRoleSprite fakeSprite = null;
    private HorseResLoader mHorseLoader = null;
    public FuLiPartQiRiLogic() {

    }

    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindow_FuLiQiRi;
    }

    /// <summary>
    /// 注册网络通信处理函数: the login-days info and the claim's answer carry the same counts.
    /// </summary>
    protected override void RegisterSocketEvent() {
        base.RegisterSocketEvent();
        // Both commands go to one handler, which reads the same two fields from each.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, RespondServerData);
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, RespondServerData);
    }

    public override void Open() {
        // When the parent panel is missing or closed, the method only records this window as its
        // default and opens the parent. It does not load its own UI in that case.
        FuLiPartLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (logic==null || logic.isOpen() == false) {
            FuLiBaseLogic.DefaultEnum = (int)this.UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
        }else {
             // An instance that is already open is closed first, so the UI loads fresh from
             // UIConst.UI_FULI_QiRi.
             m_bIsFullScreenUI = true;
            if (isOpen()) {
                Close();
            }

            base.Open();
            LoadUIByPath(UIConst.UI_FULI_QiRi);
            OpenForm();
        }
    }


    protected override void OnUILoadFinish(bool bSuccess) {
        // The reply to this query reaches RespondServerData, which sets the day total and bitmask
        // and redraws the slots.
        GameInstance.Game.SpriteQueryTotalLoginInfoCmd();
    }

    /// <summary>
    /// Loaders are stopped before their callbacks can attach objects to the models that are cleared
    /// below.
    /// </summary>
    public override void Close() {

        if (roleResLoader != null) {
            roleResLoader.Stop();
            roleResLoader = null;
        }

        if (mHorseLoader != null) {
            mHorseLoader.Stop();
            mHorseLoader = null;
        }

        if (fakeSprite != null) {
            fakeSprite.Destroy();
            fakeSprite = null;
        }
        if (mTotalSignItemList != null) {
            mTotalSignItemList.Clear();
            mTotalSignItemList = null;
        }
        if (Role3DModal) {
            Role3DModal.ClearAllChildren();
            Role3DModal = null;
        }
        if (Pet3DModal) {
            Pet3DModal.ClearAllChildren();
            Pet3DModal = null;
        }
        roleData = null;
        equipGoodData = null;
        horseGoodData = null;
        curPetData = null;
        arr3 = null;
        // Because this is set to null, RespondServerData returns early and does not redraw when a
        // reply arrives after the window closes.
        mGiftReceiveStates = null;
        base.Close();
    }

    /// <summary>
    /// Both dictionaries are cleared before keys 1 to 8 are added, because Dictionary.Add throws on
    /// a duplicate key when the window is built again. InitEveryDayList must run before
    /// InitModelData, because building the slots is what sets curPetData.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess) {
        base.InitializeComponent(bSuccess);
        if (!bSuccess) {
            Close();
            return;
        }
        //初始化数据
        mTotalSignItemList.Clear();
        mGiftReceiveStates.Clear();
        m_item1 = GetGameObject(n_item1);
        m_item2 = GetGameObject(n_item2);
        m_item3 = GetGameObject(n_item3);
        m_item4 = GetGameObject(n_item4);
        m_item5 = GetGameObject(n_item5);
        m_item6 = GetGameObject(n_item6);
        m_item7 = GetGameObject(n_item7);
        m_item8 = GetGameObject(n_item8);
        mTotalSignItemList.Add(1, m_item1);
        mTotalSignItemList.Add(2, m_item2);
        mTotalSignItemList.Add(3, m_item3);
        mTotalSignItemList.Add(4, m_item4);
        mTotalSignItemList.Add(5, m_item5);
        mTotalSignItemList.Add(6, m_item6);
        mTotalSignItemList.Add(7, m_item7);
        mTotalSignItemList.Add(8, m_item8);
        mGiftReceiveStates.Add(1, false);
        mGiftReceiveStates.Add(2, false);
        mGiftReceiveStates.Add(3, false);
        mGiftReceiveStates.Add(4, false);
        mGiftReceiveStates.Add(5, false);
        mGiftReceiveStates.Add(6, false);
        mGiftReceiveStates.Add(7, false);
        mGiftReceiveStates.Add(8, false);
        m_MonsterPoint = GetGameObject(n_MonsterPoint);
        m_Pet3DModal = GetGameObject(n_Pet3DModal);
        Role3DModal = m_MonsterPoint.GetComponent<Modal3DShow>();
        Pet3DModal = m_Pet3DModal.GetComponent<Modal3DShow>();
        InitEveryDayList();
        InitModelData();
    }

    private void InitModelData() {
        // Loads nothing unless a slot supplied pet goods with a positive id. A dummy goods record
        // for that id, marked as in use with awake level 0, is handed to ShouHuChongResLoader,
        // which calls OnShouHuChongLoadCompleted.
        if (curPetData != null && curPetData.GoodsID > 0) {
            int _petId = curPetData.GoodsID;
            if (_petId > 0) {
                GoodsData _data = GoodsManager.GetDummyGoodsData(_petId);
                if (_data != null) {
                    _data.Using = 1;
                    _data.EquipAwakeLevel = 0;
                    List<GoodsData> goodslist = new List<GoodsData>();
                    goodslist.Add(_data);
                    ShouHuChongLoadData loaddata = new ShouHuChongLoadData();
                    if (loaddata.SetShouHuChongGoodsData(goodslist, 0) == true) {
                        loaddata.HideGameEffect = false;
                        loaddata.parent = Pet3DModal.gameObject;
                        new ShouHuChongResLoader(loaddata, OnShouHuChongLoadCompleted);
                    }
                }
            }
        }
    }
    /// <summary>
    /// A null object means the load failed and nothing is shown. When data is null or the pet
    /// holder has been destroyed, the loaded object is destroyed instead of being left in the
    /// scene.
    /// </summary>
    private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go) {
        if (null == go) {
            return;
        }
        if (data != null && m_Pet3DModal) {
            Modal3DShow m = m_Pet3DModal.GetComponent<Modal3DShow>();
            // The holder's child list is replaced rather than added to, so it tracks only this pet
            // model and _Target points at it.
            m.ChildGameObjectList.Clear();
            U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, true, false);
            m.ChildGameObjectList.Add(go);
            m._Target = go;
            go.transform.parent = m_Pet3DModal.transform;
        } else {
            NGUITools.Destroy(go);
            return;
        }
        U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer("MUUI"));
        PetVO _petVO = PetVO.GetVOByID(data.data.GoodsID);
        if (_petVO != null) {
            // PetPos is read as comma-separated x,y,z; for example "1,2,3" places the model at (1,
            // 2, 3). A pet with no config row falls back to (-2, 6, -17.6).
            var _positions = _petVO.PetPos.Split(',');
            go.transform.localPosition = new Vector3(Global.SafeConvertToFloat(_positions[0]), Global.SafeConvertToFloat(_positions[1]), Global.SafeConvertToFloat(_positions[2]));
        } else {
            go.transform.localPosition = new Vector3(-2, 6, -17.6f);
        }
        curPetData = data.data;
        go.transform.localScale = new Vector3(300, 300, 300);
        m_Pet3DModal.transform.localPosition = new Vector3(350, -90, -100);
        m_Pet3DModal.gameObject.SetActive(true);
        go.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        // The render queue is set after the model sits under the holder and on the MUUI layer, so
        // it is ordered against the UI.
        UIHelper.SetRenderQueue(go, m_Pet3DModal.GetComponent<Modal3DShow>());
        PetAnimController _petAnimCtrl = go.AddComponent<PetAnimController>();
        _petAnimCtrl.InitController(go);
        AldaRix.GameEngine.Logic.ManagedObject _petManagedObject = go.GetComponent<AldaRix.GameEngine.Logic.ManagedObject>();
        if (_petManagedObject != null) {
            _petManagedObject.scale = Vector3.one * data.petScale;
        }
        UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform, true);
    }

    private void OnRoleLoadCallBack(RoleLoaderData data, GameObject go) {
        if (go == null) {
            return;
        }
        fakeSprite = new AldaRix.GameEngine.GameCore.OtherRoleSprite(roleData, true);
        fakeSprite.animator = go.GetComponent<Animator>();
        fakeSprite.BodyObject = go;
		PlayRoleActions la = go.GetComponent<PlayRoleActions>();
		if( null != la ){
			// The object's own PlayRoleActions component is destroyed before TMAnimation plays the
			// pose chosen below.
			UnityEngine.Object.Destroy(la);
		}
		MountsDataV2 mountData = roleData.mountsDataV2;
        TMAnimation tma = new TMAnimation(fakeSprite);
        ActionName anim = new ActionName();
        string weapon = Super.GetActionUpByGoodsType(equipGoodData.GoodsID);
        if (mountData != null) {
            DuiHuanMountsVO mountsVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountData.MountID);
            if (mountsVO != null) {
                // When the mount has a config row, the upper animation is "Ride_" plus the mount's
                // idle-upper name, with the leader's WeaponState inserted first when the goods
                // give a weapon action. The lower animation comes from the mount row.
                anim.upperAnimName = "Ride_" + ((weapon == string.Empty) ? mountsVO.OnHorseIdleUper : PlayZone.GetInstance().scene.Leader.WeaponState.ToString() + mountsVO.OnHorseIdleUper);
                anim.lowerAnimName = mountsVO.OnHorseIdleUnder;
            } else {
                // Without a mount row, or without any mount, a weapon action such as "A" gives
                // "Ride_AStand", and no weapon gives "Ride_Stand". The lower animation in both
                // cases is "Ride_X".
                anim.upperAnimName = weapon != string.Empty ? string.Format("Ride_{0}Stand", weapon) : "Ride_Stand";
                anim.lowerAnimName = "Ride_X";
            }
        } else {
            anim.upperAnimName = weapon != string.Empty ? string.Format("Ride_{0}Stand", weapon) : "Ride_Stand";
            anim.lowerAnimName = "Ride_X";
        }
        tma.PlayAnimation(anim.upperAnimName, anim.lowerAnimName);
        fakeSprite.ChangeWeaponsPosition(false);
        // The horse is loaded only after the rider is posed, because OnHorseLoadCompleted
        // reparents this rider object, passed in as leader, onto the horse.
        if (mountData != null) {
            HorseLoadData horseData = new HorseLoadData();
            horseData.SetData(mountData);
            horseData.leader = go;
            mHorseLoader = new HorseResLoader(horseData, OnHorseLoadCompleted);
        }
    }
    private void OnHorseLoadCompleted(HorseLoadData data, GameObject go) {
        // Returns when the load failed or there is no rider to seat.
        if (go == null || data.leader == null) {
            return;
        }
        GameObject hangpoint = U3DUtils.FindGameObjectByName(go, data.hangPointName);
        // A horse without the named hang point cannot carry the rider, so it is destroyed.
        if (null == hangpoint) {
            NGUITools.Destroy(go);
            return;
        }
        U3DUtils.ReplaceLayerInChildren(go, data.leader.layer);
        // The horse hangs under the model point and the rider under the hang point. The rider's
        // rotation and scale are then reset, so it follows the hang point exactly while the horse
        // is turned 130 degrees and scaled by 150.
        U3DUtils.AddChild(m_MonsterPoint, go);
        U3DUtils.AddChild(hangpoint, data.leader);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0, 130, 0);
        go.transform.localScale = Vector3.one * 150;
        data.leader.transform.localRotation = Quaternion.Euler(Vector3.zero);
        data.leader.transform.localScale = Vector3.one;
        Animator ator = go.GetComponent<Animator>();
        // The animator flags are set so that only Stand is true, which keeps the horse idle.
        ator.SetBool("Run", false);
        ator.SetBool("Walk", false);
        ator.SetBool("Stand", true);
        ator.SetBool("Ride_Skill", false);
    }

    /// <summary>
    /// Returns true when any entry parses as an integer equal to index; entries that don't parse
    /// are skipped. For example, {"1","x","3"} with index 3 gives true, and an empty array gives
    /// false.
    /// </summary>
    private bool IsGetAward(string[] arr, int index) {
        bool isGet = false;
        int id = -1;
        for (int i = 0; i < arr.Length; i++) {
            if (int.TryParse(arr[i], out id)) {
                if (index == id) {
                    isGet = true;
                    break;
                }
            }
        }
        return isGet;
    }
    /// <summary>
    /// 初始化物品
    /// </summary>
    /// <param name="obj"></param>
    private void InitItemData(GameObject obj, int index) {
        // Builds one slot from the config row whose key is index. The claim button gets a handler
        // only when a goods entry matches the player's occupation.
        TMButton btnGet = GetTMButton(n_BtnGet, obj);
        GoodsIcon m_GoodsIcon = GetGameObject(n_GoodsIcon, obj).GetComponent<GoodsIcon>();
        GameObject duigou = GetGameObject(n_duigou, obj);
        UILabel lingqu = GetGameObject(n_lingqu, obj).GetComponent<UILabel>();
        GameObject blackBack = GetGameObject(n_blackback, obj);

        blackBack.SetActive(false);
        FuLiQiRiVO fuLiQiRiVO = ConfigVO<FuLiQiRiVO>.Instance.GetData(index);
        GoodsData goodData = null;
        if (fuLiQiRiVO != null) {
            // goodID1 and goodID2 are searched the same way. Goods whose ToOccupation is negative
            // fit any occupation; any other value must equal the player's original occupation. A
            // match in goodID2 replaces a match from goodID1.
            if (fuLiQiRiVO.goodID1 != string.Empty) { 
               var goods1 = GoodsManager.ParseArray(fuLiQiRiVO.goodID1); //goods1里面是该物品的不同职业
                if (goods1 != null) {
                    foreach (var item in goods1) {
                        GoodsData data = item.Value;
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                        if (goodVO != null) {
                            if((int)goodVO.ToOccupation>=0 && Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation)!=goodVO.ToOccupation){
                                continue;
                            }else{
                                goodData = data;
                                break;
                            }
                        }
                    }
                }
            }
            if (fuLiQiRiVO.goodID2 != string.Empty) {
                var goods2 = GoodsManager.ParseArray(fuLiQiRiVO.goodID2);
                if (goods2 != null) {
                    foreach (var item in goods2) {
                        GoodsData data = item.Value;
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                        if (goodVO != null) {
                            if ((int)goodVO.ToOccupation >= 0 && Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) != goodVO.ToOccupation) {
                                continue;
                            } else {
                                goodData = data;
                                break;
                            }
                        }
                    }
                }
            }
            if (goodData != null) {
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
                if (goodVO != null) {
                    // The category decides which preview the goods feed: 11 to 32 with a HandType
                    // gives the role weapon, 7 gives the horse, and 9 gives the pet.
                    if (goodVO.Categoriy >= 11 && goodVO.Categoriy < 33 && goodVO.HandType != -1) {
                        equipGoodData = goodData;
                        equipGoodData.Using = 1;
                    } else if (goodVO.Categoriy == 7) {
                        horseGoodData = goodData;
                    } else if (goodVO.Categoriy == 9) {
                        curPetData = goodData;
                    }
                }
                m_GoodsIcon.goodsData = goodData;
                m_GoodsIcon.OnMouseButtonUp = (s) => {
                    TMTools.ShowTip(m_GoodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, m_GoodsIcon.goodsData, true, null, true, true);
                };
                // The handler captures index, so each button claims its own slot. With fewer than
                // one free bag space it shows a hint and sends no request.
                btnGet.MouseLeftButtonUp = (e) => {
                    if (goodData != null) {
                        if (GoodsManager.GetBaoGuoSpaceCount() < (int)1) {
                            Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0);
                            return;
                        }
                    }
                    GameInstance.Game.SpriteGetTotalLoginInfoCmd(index);
                };
            }
        }

    }

    /// <summary>
    /// 初始化所有的签到列表
    /// </summary>
    private void InitEveryDayList() {
        // Slots are built and their claim flags are read from the current bitmask in one pass.
        // Each slot's scale tween waits 0.3 seconds plus 0.1 for each slot enumerated before it,
        // so the first slot starts at 0.3 and the eighth at 1.0.
        var iter = mTotalSignItemList.GetEnumerator();
        int i = 0;
        while (iter.MoveNext()) {
            //领取的7日奖励信息，最大只有7位，大于7位的位运算获取不到,每一位 的值是1 或者0
            int state = Global.GetIntSomeBit(stateBit, iter.Current.Key);
            mGiftReceiveStates[iter.Current.Key] = state == 1;
            InitItemData(iter.Current.Value, iter.Current.Key);
            TweenScale ts = iter.Current.Value.GetComponent<TweenScale>();
            ts.delay = 0.3f + i * 0.1f;
            ts.PlayForward();
            i++;
        }
        // The enumerator is disposed once all slots have been visited.
        iter.Dispose();
    }

    /// <summary>
    /// 服务器返回的数据
    /// </summary>
    /// <param name="e"></param>
    public void RespondServerData(MUSocketConnectEventArgs e) {
        // Field 1 is the login-day total and field 2 is the claim bitmask. Both are stored even
        // after Close, but the redraw is skipped then.
        mTotalLoginDays = Global.SafeConvertToInt32(e.fields[1]);
        stateBit = Global.SafeConvertToInt32(e.fields[2]);
        if (mGiftReceiveStates == null) return;
        UpdateAllItems();
    }

    /// <summary>
    /// 更新所有的条目
    /// </summary>
    private void UpdateAllItems() {
        // Unlike InitEveryDayList, this pass only refreshes the claim flags and slot visuals; it
        // does not rebuild the goods or replay the tweens.
        var iter = mTotalSignItemList.GetEnumerator();
        while (iter.MoveNext()) {
            //领取的7日奖励信息，最大只有7位，大于7位的位运算获取不到
            int state = Global.GetIntSomeBit(stateBit, iter.Current.Key);
            mGiftReceiveStates[iter.Current.Key] = state == 1;
            UpdateItemData(iter.Current.Value, iter.Current.Key);
        }
    }

    /// <summary>
    /// 设置特效
    /// </summary>
    /// <param name="obj"></param>
    private void SetEffect(GameObject obj) {
        // Loads the effect prefab from Resources and adds one copy under obj on the MUUI layer.
        GameObject effectPrefab = Resources.Load("UITeXiao/Prefabs_new/FuLi/FuLi_QiRI_effect") as GameObject;
        if (effectPrefab != null) {
            GameObject child = NGUITools.AddChild(obj, effectPrefab);
            effectPrefab = null;
            if (null != child) {
                U3DUtils.ReplaceLayerInChildren(child, LayerMask.NameToLayer("MUUI"));
                Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; i++) {
                    // Each renderer is given a TMUIRendererWidget, or keeps the one it has, set to
                    // draw in front of widgets, so the effect shows over the NGUI sprites.
                    TMUIRendererWidget _rendererWidget = renderers[i].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == _rendererWidget) {
                        _rendererWidget = renderers[i].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    _rendererWidget.queue = TMUIRendererQueue.InFrontOfWidget;
                }
            }
        }
    }

    /// <summary>
    /// 更改描述的label
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="index"></param>
    private void UpdateItemData(GameObject obj, int index) {
        // Slots without a config row are left unchanged.
        FuLiQiRiVO fuLiQiRiVO = ConfigVO<FuLiQiRiVO>.Instance.GetData(index);
        if (fuLiQiRiVO == null) return;
        GoodsIcon m_GoodsIcon = GetGameObject(n_GoodsIcon, obj).GetComponent<GoodsIcon>();
        TMButton btnGet = GetTMButton(n_BtnGet, obj);
        GameObject duigou = GetGameObject(n_duigou, obj);
        GameObject blackObj = GetGameObject(n_blackback, obj);
        UILabel lingqu = GetGameObject(n_lingqu, obj).GetComponent<UILabel>();
        // The overlay is hidden first, so a slot that is no longer claimed loses it; only the
        // claimed branch turns it back on.
        blackObj.SetActive(false);
        // A claimed slot shows the already-got label, the duigou object and the blackback overlay,
        // and its frame and quality effect are removed. An unclaimed slot is claimable once
        // mTotalLoginDays reaches the row's days value; for example, days 3 with a total of 2
        // shows the grey not-reached label, while a total of 3 shows the button.
        if (mGiftReceiveStates[index]) {
            lingqu.gameObject.SetActive(true);
            btnGet.gameObject.SetActive(false);
            duigou.SetActive(true);
            m_GoodsIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
            blackObj.SetActive(true);
            m_GoodsIcon.ClearQualityEffect();
            lingqu.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
            lingqu.color = TMUITool.HexToColorEx(UIConst.NewUI_UINT_C);
        } else {
            if (mTotalLoginDays >= fuLiQiRiVO.days) {
                lingqu.gameObject.SetActive(false);
                btnGet.gameObject.SetActive(true);
                duigou.SetActive(false);
                //闪烁边框
                m_GoodsIcon.SelectSprite.MakePixelPerfect();
            } else {
                lingqu.gameObject.SetActive(true);
                btnGet.gameObject.SetActive(false);
                duigou.SetActive(false);
                lingqu.text = Localization.Get("STR_WEIDADAO518");
                lingqu.color = TMUITool.HexToColorEx(UIConst.Color_UInt_Grey);
            }
        }
    }
    /// <summary>
    /// 更新物品条目的状态
    /// </summary>
    /// <param name="itemID"></param>
    public void UpdateGainState(int itemID) {
        // Marks the slot claimed locally and redraws only that slot, without waiting for the
        // bitmask in a server reply.
        mGiftReceiveStates[itemID] = true;
        UpdateItemData(mTotalSignItemList[itemID], itemID);
    }
    /// <summary>
    /// 记录动作名称
    /// </summary>
    private class ActionName {
        public string upperAnimName;
        public string lowerAnimName;
    }
}
