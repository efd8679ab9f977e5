/*
 * Shows a reward window for two pay activities: the type-1 reward and the tiered Type_38 rewards.
 * InitializeComponent binds the controls, then InitConfig turns config into itemData (the type-1
 * entry at index 0, then one entry per tier) and collects preview goods that fit the role;
 * InitData then starts async loads of a role model wearing that equipment, with an optional mount
 * and pet. Next it queries the type-1 state. A state of 0 or 1 shows the type-1 grid and button,
 * and a higher state queries Type_38 instead. That reply fills the tier grid and sets
 * currentIndex, which the tier claim button sends. Close restores the hidden HUD and, after any
 * close tween ends, ClearControl stops the loaders and releases icons and lists.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using RalroTia;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine.GameCore;

/// <summary>
/// Window logic for the pay-activity reward panel; all state lives in the fields below and is torn
/// down by ClearControl when the window closes.
/// </summary>
public class FuLiGiftShouChongLogic : SelroRel
{

    #region 初始化
    /// <summary>
    /// 网络图片地址。
    /// </summary>
    private const string NETIMAGE_PATH = "NetImages/GameRes/MU2ImagesNew/fuli/";

    /// <summary>
    /// UI资源地址。
    /// </summary>
    private const string RES_PATH = "MU2NewAtlas/FuLiUI/";

    /// <summary>
    /// 悬赏王按钮。
    /// </summary>
    protected const string n_BtnXuanKuWang = "BtnXuanKuWang";

    /// <summary>
    /// 永恒战斗精灵按钮。
    /// </summary>
    protected const string n_BtnZhanDouJingLing = "BtnZhanDouJingLing";

    /// <summary>
    /// 抢购按钮。
    /// </summary>
    protected const string n_BtnQiangGou = "BtnQiangGou";

    /// <summary>
    /// 关闭按钮。
    /// </summary>
    protected const string n_BtnClose = "BtnClose";

    /// <summary>
    /// 永恒战斗精灵label。
    /// </summary>
    protected const string n_zhandoujinglingLabel = "zhandoujinglingLabel";

    /// <summary>
    /// 悬赏王物品格子。
    /// </summary>
    protected const string n_xuankuwang = "xuankuwang";

    /// <summary>
    /// 永恒战斗精灵物品格子。
    /// </summary>
    protected const string n_zhandoujingling = "zhandoujingling";

    /// <summary>
    /// 悬赏王已领取。
    /// </summary>
    protected const string n_xuankuLingQu = "xuankuLingQu";

    /// <summary>
    /// 魔兽模型节点。
    /// </summary>
    protected const string n_MonsterPoint = "MonsterPoint";

    /// <summary>
    /// 宠物模型节点。
    /// </summary>
    protected const string n_Pet3DModal = "Pet3DModal";

    /// <summary>
    /// 第一个充值会员网络图标。
    /// </summary>
    protected const string n_ShouChongIcon1 = "ShouChongIcon1";

    /// <summary>
    /// 第二个VIP体验网络图标。
    /// </summary>
    protected const string n_ShouChongIcon2 = "ShouChongIcon2";

    /// <summary>
    /// Sprite shown by SetButtonState when a reward state is 0 (recharge still needed) and hidden
    /// when it is 1.
    /// </summary>
    protected const string n_BtnLabChongZhiFirst = "BtnLabChongZhiFirst";

    /// <summary>
    /// Paired with BtnLabChongZhiFirst; SetButtonState always toggles both sprites together,
    /// whichever button it is updating.
    /// </summary>
    protected const string n_BtnLabChongZhiLeiJi = "BtnLabChongZhiLeiJi";

    /// <summary>
    /// 悬赏王按钮。
    /// </summary>
    protected TMButton m_BtnXuanKuWang;
    /// <summary>
    /// 永恒战斗精灵按钮。
    /// </summary>
    protected TMButton m_BtnZhanDouJingLing;

    /// <summary>
    /// Hides this panel and opens the E_UIWindow_FuLiGift window (handler set in
    /// InitializeComponent).
    /// </summary>
    protected TMButton m_BtnQiangGou;
    /// <summary>
    /// 关闭按钮。
    /// </summary>
    protected TMButton m_BtnClose;
    /// <summary>
    /// 永恒战斗精灵label。
    /// </summary>
    protected UILabel m_zhandoujinglingLabel;
    /// <summary>
    /// 悬赏王物品格子。
    /// </summary>
    protected UIGrid m_xuankuwang;
    /// <summary>
    /// 永恒战斗精灵物品格子。
    /// </summary>
    protected UIGrid m_zhandoujingling;
    /// <summary>
    /// 悬赏王已领取。
    /// </summary>
    protected UILabel m_xuankuLingQu;

    /// <summary>
    /// Bound from n_BtnLabChongZhiFirst; shown or hidden only by SetButtonState.
    /// </summary>
    protected UISprite m_BtnLabChongZhiFirst;

    /// <summary>
    /// Bound from n_BtnLabChongZhiLeiJi; shown or hidden only by SetButtonState.
    /// </summary>
    protected UISprite m_BtnLabChongZhiLeiJi;
    /// <summary>
    /// 魔兽模型节点。
    /// </summary>
    protected GameObject m_MonsterPoint;
    /// <summary>
    /// 宠物
    /// </summary>
    protected GameObject m_Pet3DModal;
    /// <summary>
    /// 第一个充值会员网络图标。
    /// </summary>
    protected GameObject m_ShouChongIcon1;
    /// <summary>
    /// 第二个Vip体验网络图标。
    /// </summary>
    protected GameObject m_ShouChongIcon2;

    #endregion
    /// <summary>
    /// Holds the GameObjects of the two reward grids; filled in InitializeComponent and cleared and
    /// nulled by ClearControl.
    /// </summary>
    private List<GameObject> listGoodRoot = new List<GameObject>();
    /// <summary>
    /// Icons borrowed from GoodIconManager by addGoodsIcon; GoodClear hands every one back and
    /// empties the list.
    /// </summary>
    private List<GoodsIcon> goodIconPool = new List<GoodsIcon>();
    /// <summary>
    /// Set by InitModelData to the last fitting ShouHu-category goods, used by InitData to load the
    /// pet, then replaced by the loaded data in OnShouHuChongLoadCompleted.
    /// </summary>
    private GoodsData curPetData;
    /// <summary>
    /// Set by InitModelData to the last fitting ZuoJi-category goods; when non-null, InitData
    /// mounts the preview role and OnRoleLoadCallBack plays ride animations.
    /// </summary>
    private GoodsData horseGoodData;
    /// <summary>
    /// Modal3DShow on m_MonsterPoint; the role (and horse) preview is loaded into it and its
    /// children are cleared on close.
    /// </summary>
    private Modal3DShow Role3DModal;
    /// <summary>
    /// Modal3DShow on m_Pet3DModal; parent for the pet loader's output.
    /// </summary>
    private Modal3DShow Pet3DModal;
    /// <summary>
    /// Preview-only RoleData copied from the player's occupation; its mountsDataV2 is set in
    /// InitData and read back in OnRoleLoadCallBack.
    /// </summary>
    private RoleData roleData;
    private RoleResLoader roleResLoader;
    /// <summary>
    /// Only created when a horse goods exists; wraps the loaded body so TMAnimation can drive it.
    /// </summary>
    private OtherRoleSprite fakeSprite;
    private HorseResLoader mHorseLoader;
    private ShouHuChongResLoader mShouHuLoader;
    /// <summary>
    /// Index 0 is the type-1 entry and indices 1..n are the Type_38 tiers in config enumeration
    /// order; ReSetUIByCommd relies on this offset of one.
    /// </summary>
    private List<FuLiGiftShouChongItemData> itemData = new List<FuLiGiftShouChongItemData>();
    /// <summary>
    /// Equipment clones gathered by InitModelData; InitData passes this same list to the role
    /// loader.
    /// </summary>
    private List<GoodsData> equip = new List<GoodsData>();
    /// <summary>
    /// Index sent with the Type_38 claim; ReSetUIByCommd sets it to the first unclaimed tier, and
    /// ReSetFistUIByCommd resets it to 0.
    /// </summary>
    private int currentIndex = 0;

    /// <summary>
    /// Places this window on the NormalTop layer.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// The first top-up's state (activityType 1:state) and the cumulative tiers' (38:flags:amount) reach the window
    /// while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Field 0 of the reply is the activity type and the rest is passed on. For example, fields
        // ["38","2,1,0","150"] call ReSetUIByCommd(["2,1,0","150"]), while ["1","0"] calls
        // ReSetFistUIByCommd(["0"]). Other types are ignored.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, e =>
        {
            int type = Global.SafeConvertToInt32(e.fields[0]);
            if (type == 1)
            {
                ReSetFistUIByCommd(e.fields.Skip(1).ToArray());
            }
            else if (type == (int)PayActiveTypes.Type_38)
            {
                ReSetUIByCommd(e.fields.Skip(1).ToArray());
            }
        });
    }

    /// <summary>
    /// Identifies this window to TMUITool and GameUIFrameLogic, as used by the close button.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiGiftShouChong;
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    private void InitData()
    {
        // Both Modal3DShow components must exist on the bound nodes; the role and pet previews are
        // loaded into them.
        Role3DModal = m_MonsterPoint.GetComponent<Modal3DShow>();
        Pet3DModal = m_Pet3DModal.GetComponent<Modal3DShow>();
        roleData = new RoleData();
        roleData.RoleID = Global.Data.RoleID;
        roleData.RoleSex = RoleManagerUILogic.GetRoleSexByOccupation((Occupation)Global.Data.roleData.Occupation);
        roleData.Occupation = Global.Data.roleData.Occupation;
        roleData.RoleDirection = 2;
        // Life is set to the maximum for the preview role.
        roleData.NewLifeV = long.MaxValue;
        roleData.NewMaxLifeV = long.MaxValue;
        // equipCopy is the same list object as equip, so the loop below also sets Using = 1 on the
        // clones that InitModelData stored with Using = 0.
        List<GoodsData> equipCopy = equip;
        for (int i = 0; i < equipCopy.Count; i++)
        {
            equipCopy[i].Using = 1;
        }

        roleData.GoodsDataList = equipCopy;
        if (curPetData != null)
        {
            // Maps the goods id to a pet id. A result of 0 means no mapping, so the goods id
            // itself is used as the pet id.
            int petID = PetStarVO.GetPetIDByGoodID(curPetData.GoodsID);
            if (petID == 0)
            {
                petID = curPetData.GoodsID;
            }
            GoodsData petData = GoodsManager.GetDummyGoodsData(petID);
            if (petData != null)
            {
                petData.Using = 1;
                petData.EquipAwakeLevel = 0;
                List<GoodsData> pet = new List<GoodsData>();
                pet.Add(petData);
                ShouHuChongLoadData mdata = new ShouHuChongLoadData();
                // The pet loader is only started when the loader data accepts the goods; otherwise
                // no pet is shown.
                if (mdata.SetShouHuChongGoodsData(pet, 0))
                {
                    mdata.HideGameEffect = false;
                    mdata.parent = Pet3DModal.gameObject;
                    mShouHuLoader = new ShouHuChongResLoader(mdata, OnShouHuChongLoadCompleted);
                }
            }
        }
        if (horseGoodData != null)
        {
            DuiHuanMountsVO mount = DuiHuanMountsVO.GetDataByType(horseGoodData.GoodsID);
            if (roleData != null && mount != null)
            {
                // The mount is written into roleData so OnRoleLoadCallBack can pick it up after
                // the role body has loaded.
                roleData.mountsDataV2 = new MountsDataV2();
                roleData.mountsDataV2.UsingSkinID = mount.ID;
                roleData.mountsDataV2.IsUse = true;
                roleData.mountsDataV2.IsRiding = true;
            }
        }
        // Loads the player's own model wearing the collected equipment into Role3DModal;
        // OnRoleLoadCallBack runs when the body is ready.
        this.roleResLoader = UIHelper.LoadRoleRes(Role3DModal, Global.Data.roleData.Occupation,
            Global.Data.roleData.RoleSex, Global.Data.roleData.RoleName, equipCopy, null, null,
            Global.Data.RoleID, null, null, 1f, 0, null, 0, OnRoleLoadCallBack, Global.Data.roleData.surfaceList);
    }

    private void OnRoleLoadCallBack(RoleLoaderData data, GameObject go)
    {
        // Without a horse goods nothing more is done, and the loaded body keeps whatever pose the
        // loader gave it.
        if (horseGoodData != null)
        {
            fakeSprite = new OtherRoleSprite(roleData, true);
            fakeSprite.animator = go.GetComponent<Animator>();
            fakeSprite.BodyObject = go;
            PlayRoleActions act = go.GetComponent<PlayRoleActions>();
            if (null != act)
            {
                // PlayRoleActions is removed from the body before the ride animation below is
                // played through TMAnimation.
                GameObject.Destroy(act);
            }

            // 坐骑动作
            MountsDataV2 mountData = roleData.mountsDataV2;
            TMAnimation roleAnimation = new TMAnimation(fakeSprite);
            ActionName animName = new ActionName();
            if (mountData != null)
            {
                DuiHuanMountsVO vo = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountData.MountID);
                if (vo != null)
                {
                    // The upper-body clip name joins "Ride_", the scene leader's weapon state and
                    // the config's upper idle clip. When there is no config row or no mount data,
                    // "Stand" and "Ride_X" are used instead.
                    animName.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState.ToString() +
                                             vo.OnHorseIdleUper;
                    animName.lowerAnimName = vo.OnHorseIdleUnder;
                }
                else
                {
                    animName.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState.ToString() +
                                             "Stand";
                    animName.lowerAnimName = "Ride_X";
                }
            }
            else
            {
                animName.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState.ToString() +
                                         "Stand";
                animName.lowerAnimName = "Ride_X";
            }
            roleAnimation.PlayAnimation(animName.upperAnimName, animName.lowerAnimName);

            if (mountData != null)
            {
                // The horse loader receives the role body as leader, so OnHorseLoadCompleted can
                // seat it on the horse.
                HorseLoadData _mountdata = new HorseLoadData();
                _mountdata.SetData(mountData);
                _mountdata.leader = go;
                mHorseLoader = new HorseResLoader(_mountdata, OnHorseLoadCompleted);
            }
        }
    }

    private void OnHorseLoadCompleted(HorseLoadData data, GameObject go)
    {
        // When the horse has no hang point, the horse is destroyed and the role stays where the
        // role loader put it.
        GameObject socket = U3DUtils.FindGameObjectByName(go, data.hangPointName);
        if (null == socket)
        {
            NGUITools.Destroy(go);
            return;
        }
        // The horse takes the role body's layer so that both render with the same camera.
        U3DUtils.ReplaceLayerInChildren(go, data.leader.layer);
        U3DUtils.AddChild(m_MonsterPoint, go, true);
        // The role is reparented onto the saddle socket; its rotation and scale are reset below so
        // it sits exactly on the socket.
        U3DUtils.AddChild(socket, data.leader, true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0, 130f, 0);
        // A scale of 150 matches the pet preview's scale in the UI scene.
        go.transform.localScale = Vector3.one * 150f;
        data.leader.transform.localRotation = Quaternion.Euler(Vector3.zero);
        data.leader.transform.localScale = Vector3.one;

        // The horse's animator flags are set so only Stand is true, which keeps the mount idle.
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("Run", false);
            animator.SetBool("Walk", false);
            animator.SetBool("Stand", true);
            animator.SetBool("Ride_Skill", false);
        }
    }

    private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
    {
        // A null load result is simply ignored.
        if (null == go) return;

        // The Unity null check also catches a destroyed pet node; in that case the loaded object
        // is destroyed.
        if (data != null && m_Pet3DModal)
        {
            Modal3DShow mod = m_Pet3DModal.GetComponent<Modal3DShow>();
            // The old children are cleared so that Modal3DShow tracks only this pet.
            mod.ChildGameObjectList.Clear();

            U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, true);
            mod.ChildGameObjectList.Add(go);
            mod._Target = go;
            // The pet is first added under the scene root and then reparented under the pet node,
            // so its local transform below is relative to m_Pet3DModal.
            go.transform.parent = m_Pet3DModal.transform;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }
        U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer("MUUI"));

        PetVO vo = PetVO.GetVOByID(data.data.GoodsID);
        if (vo != null)
        {
            // PetPos is "x,y,z" and must have at least three parts; "0,5,-10" places the pet at
            // (0,5,-10).
            string[] posStr = vo.PetPos.Split(',');
            go.transform.localPosition = new Vector3(Global.SafeConvertToFloat(posStr[0]), Global.SafeConvertToFloat(posStr[1]), Global.SafeConvertToFloat(posStr[2]));
        }
        else
        {
            // This default position is used when the pet has no config row.
            go.transform.localPosition = new Vector3(-2F, 6F, -17.6F);
        }
        curPetData = data.data;
        go.transform.localScale = new Vector3(150F, 150F, 150F);
        m_Pet3DModal.gameObject.SetActive(true);
        go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        UIHelper.SetRenderQueue(go, m_Pet3DModal.GetComponent<Modal3DShow>());

        // PetAnimController animates the pet; ManagedObject, when present, gets the loader's pet
        // scale.
        PetAnimController ctrl = go.AddComponent<PetAnimController>();
        ctrl.InitController(go, null);
        ManagedObject manager = go.GetComponent<ManagedObject>();
        if (manager != null)
        {
            manager.scale = Vector3.one * data.petScale;
        }
        UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform, true);
    }

    /// <summary>
    /// 打开界面。
    /// </summary>
    public override void Open()
    {
        // Reopening an open window first runs Close, which also runs the ClearControl teardown.
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }

        // The main UI, task box and joystick are hidden while the window is open; Close restores
        // all three.
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null) GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        TaskBoxMiniUILogic taskBoxMini = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBoxMini != null && taskBoxMini.isOpen())
        {
            taskBoxMini.aTmUIPanel.gameObject.SetActive(false);
        }
        JoystickLogic.SetJoyStickState(false);
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_GIFT_SHOUCHONG);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenShouchong", 1.0f, 0.0f, false);
    }

    /// <summary>
    /// 初始化控件。
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_BtnXuanKuWang = GetTMButton(n_BtnXuanKuWang);
        m_BtnZhanDouJingLing = GetTMButton(n_BtnZhanDouJingLing);

        m_BtnQiangGou = GetTMButton(n_BtnQiangGou);
        m_BtnClose = GetTMButton(n_BtnClose);
        m_zhandoujinglingLabel = GetLabel(n_zhandoujinglingLabel);
        m_xuankuLingQu = GetLabel(n_xuankuLingQu);

        m_BtnLabChongZhiFirst = GetSprite(n_BtnLabChongZhiFirst);
        m_BtnLabChongZhiLeiJi = GetSprite(n_BtnLabChongZhiLeiJi);
        m_MonsterPoint = GetGameObject(n_MonsterPoint);
        m_Pet3DModal = GetGameObject(n_Pet3DModal);
        m_xuankuwang = GetGrid(n_xuankuwang);
        m_zhandoujingling = GetGrid(n_zhandoujingling);
        m_ShouChongIcon1 = GetGameObject(n_ShouChongIcon1);
        m_ShouChongIcon2 = GetGameObject(n_ShouChongIcon2);
        listGoodRoot.Clear();
        goodIconPool.Clear();
        listGoodRoot.Add(m_xuankuwang.gameObject);
        listGoodRoot.Add(m_zhandoujingling.gameObject);

        m_BtnXuanKuWang.MouseLeftButtonUp = OnClickFirst;
        m_BtnZhanDouJingLing.MouseLeftButtonUp = OnClickLeiJi;
        m_BtnQiangGou.MouseLeftButtonUp = (e) =>
        {
            aTmUIPanel.gameObject.SetActive(false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiGift, true, false, false, true, null);
        };
        m_BtnClose.MouseLeftButtonUp = (e) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiGiftShouChong, false, false, false, true, null);
        };
        for (int i = 0; i < goodIconPool.Count; i++)
        {
            GoodIconManager.ReleaseGoodsIcon(goodIconPool[i]);
        }
        InitConfig();
        InitData();

        GameInstance.Game.QueryPayActiveInfo(Global.Data.roleData.RoleID, 1);
    }

    /// <summary>
    /// Claims the type-1 reward. SetButtonState reassigns this handler whenever the state is 1.
    /// </summary>
    private void OnClickFirst(GameObject e)
    {
        GameInstance.Game.GetChongZhiJiangLi(Global.Data.roleData.RoleID, 1, 1);
    }

    private void OnClickLeiJi(GameObject e)
    {
        // Claims the Type_38 tier at currentIndex, which ReSetUIByCommd chose as the first
        // unclaimed tier.
        GameInstance.Game.GetChongZhiJiangLi(Global.Data.roleData.RoleID, (int)PayActiveTypes.Type_38, currentIndex);
    }

    private void OnClickChongZhi(GameObject e)
    {
        // Opens the recharge window; SetButtonState assigns this handler when a state is 0.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true, null);
    }

    private void CloseStringArray(ref string[] array)
    {
        // Each element is set to null, and then the caller's own variable is set to null through
        // ref. A null array does nothing.
        if (null != array)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] = null;
            array = null;
        }
    }

    /// <summary>
    /// 初始化配置表数据。
    /// </summary>
    private void InitConfig()
    {
        // Only the first entry of the config dictionary is used, because of the break; it becomes
        // itemData[0].
        FuLiShouChongVO vo = ConfigVO<FuLiShouChongVO>.Instance.GetData(0);
        itemData.Clear();
        equip.Clear();
        foreach (var pair in vo.AllItemVO)
        {
            int id = pair.Key;
            FuLiShouChongChildVO v = pair.Value;
            FuLiGiftShouChongItemData k = new FuLiGiftShouChongItemData();
            k.ID = id;
            itemData.Add(k);
            // Goods strings are scanned here only to collect preview equipment, the mount and the
            // pet; icons are built later.
            InitModelData(v.GoodsOne);
            InitModelData(v.GoodsTwo);
            break;
        }
        m_xuankuwang.repositionNow = true;
        int i = 0;
        // Each tier is appended after itemData[0]. Its MinYuanBao becomes LeijiJingLing, the
        // target shown as "amount/target".
        FuLiLeiJiChongZhiVO vo2 = ConfigVO<FuLiLeiJiChongZhiVO>.Instance.GetData(0);
        if (vo2.AllItemVO != null)
        {
            foreach (var pair2 in vo2.AllItemVO)
            {
                int id2 = pair2.Key;
                FuLiLeiJiChongZhiChildVO v2 = pair2.Value;
                FuLiGiftShouChongItemData k2 = new FuLiGiftShouChongItemData();
                k2.ID = id2;
                k2.LeijiJingLing = v2.MinYuanBao;
                itemData.Add(k2);

                InitModelData(v2.GoodsOne);
                InitModelData(v2.GoodsTwo);
                i++;
            }
        }

        // Both panels stay hidden until the server reply sets their state.
        m_xuankuwang.gameObject.SetActive(false);
        m_BtnXuanKuWang.gameObject.SetActive(false);
        m_ShouChongIcon1.gameObject.SetActive(false);

        m_zhandoujingling.gameObject.SetActive(false);
        m_BtnZhanDouJingLing.gameObject.SetActive(false);
        m_ShouChongIcon2.gameObject.SetActive(false);
    }

    private void RefreshGoodItem(GameObject obj, FuLiGiftShouChongItemData ndata)
    {
        // GetStaticVO(0) must yield a tier VO; any other entry leaves the grid unchanged.
        FuLiLeiJiChongZhiChildVO staticData = ndata.GetStaticVO(0) as FuLiLeiJiChongZhiChildVO;
        if (staticData != null)
        {
            // GoodClear releases every pooled icon, including icons in the other grid, before this
            // grid is rebuilt.
            GoodClear();
            // GoodsOne is shown to every role, while GoodsTwo is filtered by the role's occupation
            // and sex.
            addGoodsIconList(obj, staticData.GoodsOne, false);
            addGoodsIconList(obj, staticData.GoodsTwo, true);
            UIGrid grid = obj.GetComponent<UIGrid>();
            if (grid != null) grid.repositionNow = true;
        }
    }

    private void InitModelData(string goodsStr)
    {
        // Entries are separated by '|'. Empty entries, such as one after a trailing '|', are
        // skipped.
        string[] strGoodsList = goodsStr.Split('|');
        GoodsData addGoodData = null;
        int nOccID = (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
        for (int goodIndex = 0; goodIndex < strGoodsList.Length; ++goodIndex)
        {
            if (string.IsNullOrEmpty(strGoodsList[goodIndex]))
            {
                continue;
            }
            addGoodData = GoodsManager.GetDummyGoodsData(strGoodsList[goodIndex]);
            if (null != addGoodData)
            {
                addGoodData.Using = 1;
                int id = addGoodData.GoodsID;
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(id);
                ItemCategories eType = ItemCategories.ItemOther;
                if (goodVO != null)
                {
                    eType = (ItemCategories)goodVO.Categoriy;
                }
                // Only goods that fit the role and have a GoodVO row become preview data.
                if (IsGoodsToOccupation(addGoodData.GoodsID) && goodVO != null)
                {
                    // 物品职业限制。
                    if (
                        ((eType >= ItemCategories.ZhuQi && eType < ItemCategories.ZuoJi) ||
                         (eType >= ItemCategories.WuQi && eType <= ItemCategories.YaoHuan)))
                    {
                        // A clone is stored at forge level 13 with Using = 0; InitData later sets
                        // Using = 1 on it.
                        GoodsData equipData = addGoodData.Clone();
                        equipData.Forge_level = 13;
                        equipData.Using = 0;
                        equip.Add(equipData);
                    }
                    //根据类型判断，宠物和坐骑
                    if (eType == ItemCategories.ZuoJi)
                    {
                        // When several mounts fit, the last one found wins.
                        horseGoodData = addGoodData;
                    }

                    if (eType == ItemCategories.ShouHu)
                    {
                        // When several ShouHu goods fit, the last one found wins.
                        curPetData = addGoodData;
                    }
                }
            }
        }
    }

    private void addGoodsIconList(GameObject obj, string goodsStr, bool isOcc = false)
    {
        // A null or empty goods string adds no icons.
        if (string.IsNullOrEmpty(goodsStr))
        {
            return;
        }
        string[] strGoodsList = goodsStr.Split('|');
        GoodsData addGoodData = null;
        // With isOcc true, only goods passing IsGoodsToOccupation get an icon; otherwise every
        // parsable entry does.
        if (isOcc)
        {
            int nOccID = (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
            for (int goodIndex = 0; goodIndex < strGoodsList.Length; ++goodIndex)
            {
                if (string.IsNullOrEmpty(strGoodsList[goodIndex]))
                {
                    continue;
                }
                addGoodData = GoodsManager.GetDummyGoodsData(strGoodsList[goodIndex]);
                if (null != addGoodData)
                {
                    addGoodData.Using = 1;
                    int id = addGoodData.GoodsID;
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(id);
                    ItemCategories eType = ItemCategories.ItemOther;
                    if (goodVO != null)
                    {
                        eType = (ItemCategories)goodVO.Categoriy;
                    }
                    if (IsGoodsToOccupation(addGoodData.GoodsID))
                    {
                        addGoodsIcon(addGoodData, obj);
                    }
                }
            }
        }
        else
        {
            for (int goodIndex = 0; goodIndex < strGoodsList.Length; ++goodIndex)
            {
                if (string.IsNullOrEmpty(strGoodsList[goodIndex]))
                {
                    continue;
                }
                addGoodData = GoodsManager.GetDummyGoodsData(strGoodsList[goodIndex]);
                if (null != addGoodData)
                {
                    addGoodData.Using = 1;
                    int id = addGoodData.GoodsID;
                    addGoodsIcon(addGoodData, obj);
                }
            }
        }
    }

    /// <summary>
    /// 判断物品是否符合当前角色的职业和性别
    /// </summary>
    private bool IsGoodsToOccupation(int nGoodsID)
    {
        // A non-positive id, or an id with no GoodVO row, never fits.
        if (0 >= nGoodsID)
        {
            return false;
        }
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(nGoodsID);
        if (null == goodVO)
        {
            return false;
        }
        // A value of -1 in ToOccupation or ToSex means any. For example, ToOccupation -1 with
        // ToSex 1 fits a role of sex 1 through the third clause below.
        int nOccID = (int)goodVO.ToOccupation;
        int nSex = goodVO.ToSex;

        // 默认全部可用。
        if (nOccID == -1 && nSex == -1)
        {
            return true;
        }
        // 所有职业的男或女可用的情况。
        int nCurrentOccID = (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
        if ((nCurrentOccID == nOccID && Global.Data.roleData.RoleSex == nSex) || // 正常的物品。
            (nCurrentOccID == nOccID && nSex == -1) || // 同职业所有性别可用物品。
            (nOccID == -1 && Global.Data.roleData.RoleSex == nSex)) // 所有职业性别都可用物品。
        {
            return true;
        }
        return false;
    }

    public void ReSetUIByCommd(string[] strArr, bool isInit = true)
    {
        //首先判断首充是不是成功，成功则开启下面的功能，否则还是显示首充的内容
        bool show = (itemData != null && itemData.Count > 0 && itemData[0].StateNum == 2);
        m_ShouChongIcon2.gameObject.SetActive(show);
        m_zhandoujingling.gameObject.SetActive(show);

        m_zhandoujinglingLabel.gameObject.SetActive(show);

        if (show)
        {
            if (isInit)
            {
                // strArr[0] holds one comma-separated state per tier, and strArr[1] holds the
                // amount; a failed parse leaves the amount at 0.
                string[] likey = strArr[0].Split(',');
                int v = 0;
                int.TryParse(strArr[1], out v);
                // Each pass sets the banner, grid and button from the tier at i+1, so the last
                // pass reached decides what is shown. Example: states "2,1,0", amount 150, targets
                // 100/300/600. At i=0 tier 1 is 2, so the loop goes on. At i=1 itemData[1] is
                // above 1 and tier 2 is 1, so currentIndex = 2, the label reads "150/300" and the
                // loop breaks.
                for (int i = 0; i < likey.Length; ++i)
                {
                    if (itemData != null && itemData.Count > i + 1)
                    {
                        itemData[i + 1].StateNum = Global.SafeConvertToInt32(likey[i]);
                        // Banner numbers start at 2 and follow the tier: i=0 gives
                        // ShouChong_Banner2.png and i=1 gives ShouChong_Banner3.png.
                        string url1 = NETIMAGE_PATH + string.Format("ShouChong_Banner{0}.png", i + 2);

                        m_ShouChongIcon2.GetComponent<ShowNetImage>().URL = url1;
                        RefreshGoodItem(m_zhandoujingling.gameObject, itemData[i + 1]);
                        SetButtonState(m_BtnZhanDouJingLing, itemData[i + 1].StateNum, false);
                        // When the last tier has state 2, the claimed label replaces the button.
                        if (i == likey.Length - 1 && itemData[i + 1].StateNum == 2)
                        {
                            m_xuankuLingQu.gameObject.SetActive(true);
                            m_BtnZhanDouJingLing.gameObject.SetActive(false);
                        }
                        else
                        {
                            // A tier is offered only when it is the first tier or the one before
                            // it has a state above 1.
                            if (i == 0 || itemData[i].StateNum > 1)
                            {
                                if (itemData[i + 1].StateNum <= 1)
                                {
                                    currentIndex = i + 1;
                                    m_zhandoujinglingLabel.text = v + "/" + itemData[i + 1].LeijiJingLing;
                                    m_BtnZhanDouJingLing.gameObject.SetActive(true);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void addGoodsIcon(GoodsData gd, GameObject listbox)
    {
        // The icon is taken from GoodIconManager and recorded in goodIconPool so GoodClear can
        // return it.
        GoodsIcon goodIcon = GoodIconManager.GetGoodsIcon();
        goodIcon.SetIconParent(listbox.transform);
        goodIcon.goodsData = gd;
        goodIcon.OnMouseButtonUp = (go) =>
        {
            // Using is set to 0 before the tip is shown.
            goodIcon.goodsData.Using = 0;
            TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData, true, null, true, true);
        };
        goodIconPool.Add(goodIcon);
    }

    /// <summary>
    /// 根据首充状态刷新界面。
    /// </summary>
    public void ReSetFistUIByCommd(string[] strArr)
    {
        // Field 0 is the type-1 state.
        int nState = Global.SafeConvertToInt32(strArr[0]);
        ReSetFistUIByCommd(nState);
    }

    private void ReSetFistUIByCommd(int nState)
    {
        if (itemData != null)
        {
            // itemData[0] is the type-1 entry built by InitConfig.
            itemData[0].StateNum = nState;
            // State 0 or 1 shows the type-1 button, grid and banner; a higher state hides them.
            m_BtnXuanKuWang.gameObject.SetActive(nState <= 1);
            m_xuankuwang.gameObject.SetActive(nState <= 1);
            m_ShouChongIcon1.gameObject.SetActive(nState <= 1);
            if (itemData[0].StateNum <= 1)
            {
                currentIndex = 0;
                FuLiShouChongVO vo = ConfigVO<FuLiShouChongVO>.Instance.GetData(0);
                if (vo != null && vo.AllItemVO != null)
                {
                    // Looks up the config row by the ID stored for itemData[0] in InitConfig.
                    FuLiShouChongChildVO staticData = vo.AllItemVO[itemData[0].ID];
                    if (staticData != null)
                    {
                        GoodClear();
                        addGoodsIconList(m_xuankuwang.gameObject, staticData.GoodsOne, false);
                        addGoodsIconList(m_xuankuwang.gameObject, staticData.GoodsTwo, true);
                        UIGrid grid = m_xuankuwang.gameObject.GetComponent<UIGrid>();
                        if (grid != null) grid.repositionNow = true;
                    }
                    // isFirst makes a state of 1 claim through OnClickFirst.
                    SetButtonState(m_BtnXuanKuWang, itemData[0].StateNum, true);
                }
                else
                {
                    // Without the config the window closes.
                    Close();
                }
            }
            else
            {
                // Once the type-1 state is above 1, the tier states are requested. The reply
                // reaches ReSetUIByCommd through the observer in RegisterSocketEvent.
                GameInstance.Game.QueryPayActiveInfo(Global.Data.roleData.RoleID, (int)PayActiveTypes.Type_38);
            }
        }
    }

    /// <summary>
    /// 如果value==0，则该按钮是充值，否则更新界面其他状态
    /// </summary>
    public void SetButtonState(TMButton RewardButton, int value, bool isFirst)
    {
        // State 0 makes the button a recharge button and hides its target; both recharge sprites
        // are shown.
        if (value == 0)
        {
            RewardButton.Label.text = Localization.Get("STR_CHONGZHI463");
            RewardButton.target.gameObject.SetActive(false);
            m_BtnLabChongZhiFirst.gameObject.SetActive(true);
            m_BtnLabChongZhiLeiJi.gameObject.SetActive(true);
            RewardButton.MouseLeftButtonUp = OnClickChongZhi;
        }
        else if (value == 1)
        {
            // State 1 makes it a claim button; isFirst picks the type-1 or the tier claim handler.
            RewardButton.Label.text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");
            RewardButton.target.gameObject.SetActive(true);
            m_BtnLabChongZhiLeiJi.gameObject.SetActive(false);
            m_BtnLabChongZhiFirst.gameObject.SetActive(false);
            if (isFirst)
            {
                RewardButton.MouseLeftButtonUp = OnClickFirst;
            }
            else
            {
                RewardButton.MouseLeftButtonUp = OnClickLeiJi;
            }
        }
        // Any state above 1 hides the button; its label and handler stay as they were.
        NGUITools.SetActive(RewardButton.gameObject, value <= 1);
    }
    /// <summary>
    /// 清空物品列表。
    /// </summary>
    private void GoodClear()
    {
        // A null pool does nothing; otherwise every icon goes back to GoodIconManager and the list
        // is emptied.
        if (null != goodIconPool)
        {
            foreach (var good in goodIconPool)
            {
                GoodIconManager.ReleaseGoodsIcon(good);
            }
            goodIconPool.Clear();
        }
    }

    /// <summary>
    /// 清理数据对象。
    /// </summary>
    private void ClearControl()
    {
        // The pet, role and horse loaders are stopped and dropped before the sprite and models
        // they fill are destroyed.
        if (mShouHuLoader != null)
        {
            mShouHuLoader.Stop();
            mShouHuLoader = null;
        }

        GoodClear();
        goodIconPool = null;
        if (null != roleResLoader)
        {
            roleResLoader.Stop();
            roleResLoader = null;
        }
        if (null != mHorseLoader)
        {
            mHorseLoader.Stop();
            mHorseLoader = null;
        }

        // fakeSprite only exists when a horse was previewed.
        if (null != fakeSprite)
        {
            fakeSprite.Destroy();
            fakeSprite = null;
        }
        // Clears the preview children held by each Modal3DShow and then drops the reference.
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
        // The lists are cleared and then set to null.
        if (equip != null)
        {
            equip.Clear();
            equip = null;
        }
        if (listGoodRoot != null)
        {
            listGoodRoot.Clear();
            listGoodRoot = null;
        }
        if (itemData != null)
        {
            itemData.Clear();
            itemData = null;
        }

        roleData = null;
        horseGoodData = null;
        curPetData = null;
        // Global.Data.firstState is emptied and set to null as part of the teardown.
        CloseStringArray(ref Global.Data.firstState);
    }

    /// <summary>
    /// 关闭界面。
    /// </summary>
    public override void Close()
    {
        bool nTweenPlayed = false;

        // The HUD is restored at once, while teardown waits for any close tween to finish.
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null) GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
        TaskBoxMiniUILogic taskBoxMini = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBoxMini != null && taskBoxMini.isOpen())
        {
            taskBoxMini.aTmUIPanel.gameObject.SetActive(true);
        }
        JoystickLogic.SetJoyStickState(true);

        AutomaticResetTweenToBeginning rt = aTmUIPanel.gameObject.GetComponent<AutomaticResetTweenToBeginning>();
        if (rt != null)
        {
            //位移的
            if (rt.closeTweenPosition.Length > 0)
            {
                nTweenPlayed = true;
                // Each close tween present gets a finish callback that runs ClearControl and then
                // base.Close.
                rt.closeTweenPosition[0].tween.AddOnFinished(delegate()
                {
                    ClearControl();
                    base.Close();
                });
            }

            //透明的
            if (rt.closeTweenAlpha.Length > 0)
            {
                nTweenPlayed = true;
                rt.closeTweenAlpha[0].tween.AddOnFinished(delegate()
                {
                    ClearControl();
                    base.Close();
                });
            }

            //直接播放
            if (rt.CloseTween.Length > 0)
            {
                nTweenPlayed = true;

                rt.CloseTween[0].AddOnFinished(delegate()
                {
                    ClearControl();
                    base.Close();
                });
            }


            // The close tween is played only when a callback was registered; otherwise teardown
            // runs at once.
            if (nTweenPlayed)
                rt.PlayCloseTween();
            else
            {
                ClearControl();
                base.Close();
            }
        }
        else
        {
            ClearControl();
            base.Close();
        }
    }

    /// <summary>
    /// Pairs the upper-body and lower-body clip names that PlayAnimation receives in
    /// OnRoleLoadCallBack.
    /// </summary>
    private class ActionName
    {
        public string upperAnimName;
        public string lowerAnimName;
    }
}
