/*
 * Fills one NGUI item slot from a goods id, an image name or a full GoodsData record. It looks up
 * the goods config, picks the frame sprite by quality, and sets the count, enhance, bound,
 * can't-use, up/down, awaken and lifetime overlays. It also attaches quality effects and an
 * optional pet/star panel. SetGoodsIcon and the GoodsId setter are the two fill paths, the
 * goodsData setter chooses between SetGoodsIcon and ClearGoodsIcon, and ClearGoodsIcon returns the
 * slot to its empty state so one instance can be refilled. Pet panels and effect clones are reused
 * from static pools shared by every icon and parked under the UI camera when released. Long press
 * is timed in Update from the press state recorded in Awake, and the icon serves tip data through
 * IGoodTipSender.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values after BackPack count up from 1 in declaration order, so TypeRuCatalyst is 1 and
/// TypesSoulStone is 7.
/// </summary>
public enum IconType
{
    /// <summary>
    /// BackPack is 0, so it is also the default.
    /// </summary>
    BackPack = 0,
    TypeRuCatalyst,//宠物洗髓丹
    TypeAutoClimb,//自动爬塔券
    TypeAdvUpCatalyst,//宠物飞升丹
    TypesEpigraph,//铭文
    TypesGod,
    /// <summary>
    /// 符文
    /// </summary>
    TypesRUneTablet,
    TypesSoulStone
}
public class GoodsIcon : MonoBehaviour, IGoodTipSender
{
    /// <summary>
    /// Chooses the sprite that SetSelectSprite puts on SelectSprite: Kuang gives
    /// WuPinKuang_Xuanzhong, the same name ClearGoodsIcon restores, and DuiGou gives
    /// XuanZhongDuiGou.
    /// </summary>
    public enum GoodsIconSelectType
    {
        Kuang,
        DuiGou
    }

    /// <summary>
    /// Numeric values match the flagType field of GoodsData, which SetGoodsIcon casts straight to
    /// this enum. A value outside 0..3 matches no case in the flagType setter, so titleSp is shown
    /// with whatever sprite it already had.
    /// </summary>
    public enum GoodsFlagType
    {
        None = 0,
        ShouTong = 1,
        GaoE = 2,
        ShouSheng = 3
    }

    public enum GoodsTipType
    {
        ShouJiBag,
        Configure,
    }

    /// <summary>
    /// Prefab names loaded from the pinzhi effects folder by NewQualityEffect, and also the
    /// substrings ClearQualityEffect looks for in child names; Contains is used because Instantiate
    /// appends a clone suffix to the object name.
    /// </summary>
    private const string QualityPurple = "zhuangbeipinzhi_zise";
    private const string QualityOrange = "zhuangbeipinzhi_cheng";
    private const string QualityPink = "zhuangbeipinzhi_hongse";

    /// <summary>
    /// PuTong prefab names used by NewQualityPuTongEffect for goods outside a suit. The purple and
    /// orange ones start with the plain names above, so a Contains test for QualityPurple also
    /// matches a purple PuTong clone; that is why ClearQualityEffect strips PuTong effects first.
    /// The pink one differs from QualityPink in letter case, so the ordinal Contains test for
    /// QualityPink does not match it.
    /// </summary>
    private const string QualityPinkSuit = "zhuangbeipinzhi_HongSe_PuTong";
    private const string QualityPurpleSuit = "zhuangbeipinzhi_zise_PuTong";
    private const string QualityOrangeSuit = "zhuangbeipinzhi_cheng_PuTong";

    /// <summary>
    /// Its URL is a path in the goods image folder ending in the config IconCode and .png, or
    /// -1.png when no config row exists; an empty URL with a null mainTexture is the cleared state.
    /// </summary>
    public ShowNetImage GoodImg;
    public UISprite BackgroundSprite;
    public UISprite BindingSprite;
    public UISprite CanNotUseSprite;
    public UISprite ZhanLiSprite;
    public UILabel EnhanceLevel;
    public UILabel GoodsNum;
    public Transform effectRoot;
    public UISprite SelectSprite;
    /// <summary>
    /// Shown for category 33 goods only when Global.Data.allPet holds a pet with the id PetStarVO
    /// maps the goods id to; hidden for every other category and on clear.
    /// </summary>
    public GameObject hasPet;//有宠物

	/// <summary>
	/// Cloned by GetPetGameObjectFromPool when the shared pool has no live object; petComponent
	/// reads a GoodsIconPetComponent from the clone with no null check, so the prefab must carry
	/// one.
	/// </summary>
	public GameObject PetGameObject;
    /// <summary>
    /// Receives the click delegate through OnMouseButtonUp; Awake does not use this field but a
    /// local of the same name for onPress.
    /// </summary>
    public UIEventListener listener;
	public BoxCollider Collider;

    public IconType iconType = IconType.TypeRuCatalyst;
	public UISprite jianDing;
    public UILabel G_ZhuJiaTxt;
    public UILabel awakenText;
    public UISprite titleSp;

    /// <summary>
    /// Overlay that SetGoodsNum shows when the held count is short and hides when it is enough;
    /// while zheZhaoHandle is true, a click on it opens the guide window for the current goods id.
    /// </summary>
    public UISprite ZheZhao;
    private bool zheZhaoHandle = true;
    /// <summary>
    /// ClearGoodsIcon resets this to false, so a caller that clears and then fills must set it
    /// again before SetGoodsIcon, which builds the lifetime label only while it is true.
    /// </summary>
    public bool GoodsLifeTimeShow = false;
    /// <summary>
    /// Created at run time by SetGoodsIcon as a child label and destroyed by ClearGoodsIcon; after
    /// DestroyImmediate, Unity's equality makes the reference compare equal to null, which the
    /// later != null checks rely on.
    /// </summary>
    [HideInInspector]
    public UILabel m_GoodsLifeTimeText;

    /// <summary>
    /// 获取Icon上人物模型对象缓存池
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private GameObject GetPetGameObjectFromPool(Transform parent)
    {
        // Dequeues until a live object appears. The ! test uses Unity's object bool, so entries
        // destroyed while waiting in the pool count as empty and are dropped: with a queue of
        // [destroyed, live], the loop discards the first and returns the second.
        GameObject go = null;
        while (!go && cachePetGo.Count > 0)
        {
            go = cachePetGo.Dequeue();
        }
        if (!go)
        {
            // Reached only when the pool held no live object; the clone keeps the prefab's own
            // active state.
            go = (GameObject)GameObject.Instantiate(PetGameObject);
        }
        // Resets the local transform so a pooled object, last parked under the UI camera, lines up
        // with the icon, and copies the parent's layer so it falls under the same camera culling.
        Transform t = go.transform;
        t.parent = parent;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.gameObject.layer;
        return go;
    }
    /// <summary>
    /// Icon上人物模型对象缓存池.
    /// 	
    /// </summary>
    /// <value>缓存池</value>
    private static Queue<GameObject> cachePetGo = new Queue<GameObject>();
    /// <summary>
    /// Cached after the first lookup and reset to null by ClearPet together with _petObj. Reading
    /// it forces petObj, so it does not return the component of an object already handed back to
    /// the pool.
    /// </summary>
    private GoodsIconPetComponent _petComponent;
    private GoodsIconPetComponent petComponent
    {
        get
        {
            if (!_petComponent)
            {
                _petComponent = petObj.GetComponent<GoodsIconPetComponent>();
            }
            return _petComponent;
        }
    }
    private GameObject _petObj;
    /// <summary>
    /// Taken from the shared pool and parented under this icon on first read. It stays attached
    /// until ClearPet, which runs from ClearGoodsIcon and from ShowPet for stored goods that are
    /// not category 9.
    /// </summary>
    public GameObject petObj
    {
        get
        {
            if (!_petObj)
            {
                _petObj = GetPetGameObjectFromPool(this.transform);
            }
            return _petObj;
        }
    }
    /// <summary>
    /// These four pass through to the pooled pet component, so reading any of them attaches a pet
    /// object to this icon if none is attached; ShowShiPin, ShowStar and ShowSoulStone rely on
    /// that.
    /// </summary>
    public UILabel ziZhiLab
    {
        get { return petComponent.ziZhiLab; }
    }
    public UILabel petLevelLab
    {
        get { return petComponent.petLevelLab; }
    }
    public GameObject[] petStarObj
    {
        get { return petComponent.petStarObj; }
    }
    public UIGrid m_PetTable
    {
        get { return petComponent.m_PetTable; }
    }

    /// <summary>
    /// The setter writes the listener's onClick and keeps a copy in mOnMouseButtonUp, which Update
    /// calls after a long press when LongPressDefaultIsRunClickAction is true. ClearGoodsIcon nulls
    /// the copy, so a cleared icon no longer fires the click from a long press.
    /// </summary>
    public UIEventListener.VoidDelegate OnMouseButtonUp
    {
        get { return mOnMouseButtonUp; }
        set
        {
            listener.onClick = value;
            mOnMouseButtonUp = value;
        }
    }
    private UIEventListener.VoidDelegate mOnMouseButtonUp;

    private bool showRedPoint = false;

    /// <summary>
    /// The position (25, 25) is reapplied on every set, whether the point is shown or hidden;
    /// without m_redPoint only the flag changes.
    /// </summary>
    public bool ShowRedPoint
    {
        set
        {
            showRedPoint = value;
            if (m_redPoint != null)
            {
                m_redPoint.SetActive(showRedPoint);
                this.m_redPoint.transform.localPosition = new Vector3(25f, 25f, 0f);
            }
        }
        get
        {
            return showRedPoint;
        }
    }

    /// <summary>
    /// Going through this setter also toggles ZhanLiSprite, unlike ClearGoodsIcon and
    /// SetZhanLiSprite's direct writes.
    /// </summary>
    public bool ShowZhanLi
    {
        get { return showZhanLi; }
        set
        {
            showZhanLi = value;
            if (ZhanLiSprite != null)
                ZhanLiSprite.gameObject.SetActive(showZhanLi);
        }
    }

    public GameObject m_redPoint;

    /// <summary>
    /// Set by the onPress handler from Awake and cleared by OnDrag movement, by Update after
    /// firing, and by ClearGoodsIcon.
    /// </summary>
    public bool isPress = false;//长按使用
    //长按使用
    public UIEventListener.VoidDelegate OnLongPress;
    /// <summary>
    /// When false, Update fires only OnLongPress at the end of a hold, leaving the stored click
    /// delegate to the caller.
    /// </summary>
    public bool LongPressDefaultIsRunClickAction = true;//长按默认触发点击事件,false时若想触发点击事件请自行调用

    /// <summary>
    /// Setter only. True rebinds the overlay click to open the guide window and enables its
    /// collider; false removes the handler and disables the collider, so the overlay stops catching
    /// touches. ClearGoodsIcon sets it back to true.
    /// </summary>
    public bool ZheZhaoHandle
    {
        set
        {
            zheZhaoHandle = value;
            if (ZheZhao != null)
            {
                if (zheZhaoHandle)
                {
                    UIEventListener.Get(ZheZhao.gameObject).onClick = (GameObject e) =>
                    {
                        Super.ShowGuideWindow(goodsData.GoodsID);
                    };
                }
                else
                {
                    UIEventListener.Get(ZheZhao.gameObject).onClick = null;
                }
                BoxCollider zhezCollider = ZheZhao.GetComponent<BoxCollider>();
                if (zhezCollider != null)
                {
                    zhezCollider.enabled = zheZhaoHandle;
                }
            }
        }
    }

    //移动点击取消事件相关
    private void Awake()
    {
        // The local here shadows the listener field. onPress records the press state and restarts
        // the countdown on each press and release, so every hold is timed from its own start.
        UIEventListener listener = UIEventListener.Get(this.gameObject);
        listener.onPress = (GameObject obj, bool state) =>
        {
            isPress = state;
            longClickDuration = _longClickDuration;
        };

        // Same handler as ZheZhaoHandle(true); the lambda reads goodsData when clicked, not now,
        // so it follows whatever goods the icon shows later.
        if (ZheZhao != null)
        {
            UIEventListener.Get(ZheZhao.gameObject).onClick = (GameObject e) =>
            {
                Super.ShowGuideWindow(goodsData.GoodsID);
            };
        }

        // Falls back to a direct child named effectRoot; if none exists, ClearQualityEffect
        // returns early without releasing anything.
        if(null == effectRoot)
        {
            effectRoot = this.transform.FindChild("effectRoot");
        }
    }

    /// <summary>
    /// Seconds left in the current hold. Update counts it down, and it is reset to
    /// _longClickDuration on each press change, after firing, and whenever goodsData is set.
    /// </summary>
    private float longClickDuration = _longClickDuration;
    //the longClickDuration
    private static float _longClickDuration = 1.0f;

    public DPSelectedItemEventHandler DPSelectedItem;
    public bool ShowSallIcon;
    private object _Tag;
    private GoodsData mGoodsData;
    /// <summary>
    /// 82 is the default, but UpdateSize runs only when Width or Height is set, so the defaults
    /// alone resize nothing.
    /// </summary>
    protected int _Width = 82;
    protected int _Height = 82;
    private string _GoodImageName = string.Empty;

    /// <summary>
    /// NGUI sends drag deltas here. A move of more than 2 units on either axis in one event cancels
    /// the hold, so dragging a list does not end in a long press: a delta of (1.5, -2) keeps it,
    /// (0, 3) cancels it.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (isPress)
        {
            if (delta.x > 2 || delta.x < -2) 
                isPress = false;
            if (delta.y > 2 || delta.y < -2) 
                isPress = false;
        }
    }
    /// <summary>
    /// Counts down only while pressed. At 60 frames per second the one-second hold drops below zero
    /// on about the 61st frame. OnLongPress then fires, the stored click fires if allowed, and the
    /// state resets, so a held finger fires once, not once per second.
    /// </summary>
    void Update()
    {
        if (isPress) {
            longClickDuration -= Time.deltaTime;
            if (longClickDuration < 0.0f) {
                if (null != OnLongPress) {
                    OnLongPress(this.gameObject);
                }
                if (LongPressDefaultIsRunClickAction && null != mOnMouseButtonUp) {
                    mOnMouseButtonUp(this.gameObject);
                }
                isPress = false;
                longClickDuration = _longClickDuration;
            }
        }
    }
    #region 公开属性
    public object Tag
    {
        get { return _Tag; }
        set
        {
            _Tag = value;
        }
    }
    /// <summary>
    /// 宽度
    /// </summary>
    public int Width
    {
        // Each set resizes at once through UpdateSize; setting Width and then Height runs it
        // twice, the first time with the old height.
        set
        {
            _Width = value;
            UpdateSize();
        }
        get
        {
            return _Width;
        }
    }

    /// <summary>
    /// 高度
    /// </summary>
    public int Height
    {
        set
        {
            _Height = value;
            UpdateSize();
        }
        get
        {
            return _Height;
        }
    }
    /// <summary>
    /// Null clears the slot; any other value goes to SetGoodsIcon directly, without ClearGoodsIcon
    /// first. mGoodsData is assigned again after the call, and the hold countdown restarts.
    /// </summary>
    public GoodsData goodsData
    {
        set
        {
            if (value == null)
                ClearGoodsIcon();
            else
                SetGoodsIcon(value);
            mGoodsData = value;
            longClickDuration = _longClickDuration;
        }
        get
        {
            return mGoodsData;
        }
    }

    /// <summary>
    /// Written only by the GoodsId setter; AwakenLevel falls back to it when goodsData is null.
    /// </summary>
    private int _GoodsId;
    /// <summary>
    /// GoodVo中的icon资源名
    /// </summary>
    public string GoodImageName
    {
        get { return _GoodImageName; }
        // Clears the whole slot first, so data, counts and effects from before are dropped. The
        // value is used raw as the image file name; SetGoodIconValue passes a number as text here.
        set
        {
            ClearGoodsIcon();
            InitGoodsIcon();
            _GoodImageName = value;
            GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", value);
            ZheZhao.gameObject.SetActive(false);
        }
    }
	/// <summary>
	/// Good表里面对应的Id
	/// </summary>
	public int GoodsId 
	{ 
		set 
		{
            // A lighter fill path than SetGoodsIcon: from the config row it sets only the image,
            // the pet flag, the frame and the quality effect, and it does not clear first. If the
            // id has no config row, it shows -1.png and returns before touching mGoodsData, the
            // frame or effects.
            _GoodsId = value;
            InitGoodsIcon();
            GoodVO gdvo = ConfigVO<GoodVO>.Instance.GetData(_GoodsId);
            if (ZheZhao != null) ZheZhao.gameObject.SetActive(false);
            if (gdvo != null)
            {
                GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", gdvo.IconCode.ToString());
            }
            else
            {
                GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/-1.png");
                return;
            }
            // 当GoodsData也属于外部给的，则icon的G≡等不能重新new，否则外界就不是引用，而是新的
            if (mGoodsData == null || mGoodsData.GoodsID != value)
            {
                mGoodsData = new GoodsData();
                mGoodsData.GoodsID = value;
            }

            // Effects are released before the frame is chosen, so the new quality effect below is
            // not stacked on an old one.
            ClearQualityEffect();
            if (gdvo.Categoriy == 33 && hasPet != null)
            {
                int petID = PetStarVO.GetPetIDByGoodID(mGoodsData.GoodsID);
                GoodsData pData = PetDataController.GetPetDataByListAndID(Global.Data.allPet, petID);
                hasPet.SetActive(pData != null ? true : false);
            }
            else
            {
                if (hasPet != null)
                {
                    hasPet.SetActive(false);
                }
            }

            // Ordinary goods (category 0..32) and mount equipment take the frame from the config
            // quality; everything else asks GetGoodsQuality, passing the id and no config row.
            // Both branches map 1..5 to the same five frames and anything else to WuPinKuang_Di;
            // quality 3, for instance, gives WuPinKuang_Zi.
            if ((gdvo.Categoriy >= 0 && gdvo.Categoriy < 33) || EquipManager.IsMountEquip(gdvo))
            {
                switch (gdvo.GoodsQuality)
                {
                    case 2:
                        BackgroundSprite.spriteName = "WuPinKuang_Lan";
                        break;
                    case 3:
                        BackgroundSprite.spriteName = "WuPinKuang_Zi";
                        break;
                    case 4:
                        BackgroundSprite.spriteName = "WuPinKuang_Cheng";
                        break;
                    case 1:
                        BackgroundSprite.spriteName = "WuPinKuang_Lv";
                        break;
                    case 5:
                        BackgroundSprite.spriteName = "WuPinKuang_Hong";
                        break;
                    default:
                        BackgroundSprite.spriteName = "WuPinKuang_Di";
                        break;
                }
            }
            else
            {
                int q = AldaRix.GameFramework.Logic.Super.GetGoodsQuality(_GoodsId, null);
                if (q == 1)
                {
                    BackgroundSprite.spriteName = "WuPinKuang_Lv";
                }
                else if (q == 2)
                {
                    BackgroundSprite.spriteName = "WuPinKuang_Lan";
                }
                else if (q == 3)
                {
                    BackgroundSprite.spriteName = "WuPinKuang_Zi";
                }
                else if (q == 4)
                {
                    BackgroundSprite.spriteName = "WuPinKuang_Cheng";
                }
                else if (q == 5)
                {
                    BackgroundSprite.spriteName = "WuPinKuang_Hong";
                }
                else
                {
                    BackgroundSprite.spriteName = "WuPinKuang_Di";
                }
            }
            // Suit goods (SuitGroup 0 or more with a non-empty SuitName) get their effect from
            // SetQualityEffect, and the rest get the PuTong variant. Qualities other than purple,
            // orange and red get no effect in either case, because the New* builders return null
            // for them.
            if (gdvo.SuitGroup >= 0 && !string.IsNullOrEmpty(gdvo.SuitName))
            {
                SetQualityEffect((GoodsQuality)gdvo.GoodsQuality);
            }
            else
            {
                SetPuTongQualityEffect((GoodsQuality)gdvo.GoodsQuality);
            }
		}
        get
        {
            return _GoodsId;
        }
	}
    #endregion

    private int _TipType;
    /// <summary>
    /// Stored as an int and cast to TipTypes for IGoodTipSender; there is no range check, so an int
    /// with no matching member passes through as is.
    /// </summary>
    public int TipType
    {
        get { return _TipType; }
        set
        {
            _TipType = value;
        }
    }

    // 实现tip接口
    public GoodsData GoodData
    {
        get { return goodsData; }
    }

    public TipTypes GoodTipType
    {
        get { return (TipTypes)TipType; }
    }

    public bool GoodCanSell
    {
        get { return ShowSallIcon; }
    }


    public DPSelectedItemEventHandler TipOperationHandler
    {
        get { return DPSelectedItem; }
    }

    // 恢复默认状态
    /// <summary>
    /// 清空信息
    /// </summary>
    public void ClearGoodsIcon()
    {
        // Returns every overlay to its empty state so the icon can be refilled. ZheZhaoHandle and
        // ShowRedPoint are set through their properties because their setters also rebind the
        // overlay click and reposition the point.
        if (hasPet != null)
        {
            hasPet.SetActive(false);
        }
        GoodImg.ToGrayBitmap = false;
        BackgroundSprite.GrayScale = false;
        GoodsLifeTimeShow = false;
        ZheZhaoHandle = true;
        // Writes the field, not ShowZhanLi, so the sprite is not shown here; it is hidden a few
        // steps below.
        showZhanLi = true;
        // 红点设置为false清空
        ShowRedPoint = false;
        if (GoodImg.gameObject.activeSelf == false)
        {
            GoodImg.gameObject.SetActive(true);
        }
        if (BackgroundSprite.gameObject.activeSelf == false)
        {
            BackgroundSprite.gameObject.SetActive(true);
        }
        // Both the URL and the UITexture's mainTexture are cleared, so no earlier image remains on
        // the texture.
        GoodImg.URL = string.Empty;
        ZheZhao.gameObject.SetActive(false);
        ZheZhao.spriteName = "Icon_JiaDaoJu";
        var texture = GoodImg.GetComponent<UITexture>();
        texture.GrayScale = false;
        texture.mainTexture = null;
        BackgroundSprite.spriteName = "WuPinKuang_Di";
        if (BindingSprite.gameObject.activeSelf)
        {
            BindingSprite.gameObject.SetActive(false);
        }
        if (CanNotUseSprite.gameObject.activeSelf)
        {
            CanNotUseSprite.gameObject.SetActive(false);
        }
        ZhanLiSprite.gameObject.SetActive(false);
        // 16x16 is the size of SetZhanLiSprite's up/down markers; the GuiShu marker enlarges the
        // sprite to 24x24, so the size is restored here.
        ZhanLiSprite.width = 16;
        ZhanLiSprite.height = 16;
        SelectSprite.spriteName = "WuPinKuang_Xuanzhong";
        if (SelectSprite.gameObject.activeSelf)
        {
            SelectSprite.gameObject.SetActive(false);
        }
        G_ZhuJiaTxt.gameObject.SetActive(false);
        // None hides titleSp only when the previous flag differed, because the setter skips
        // unchanged values.
        flagType = GoodsFlagType.None;
        // DestroyImmediate makes the reference compare equal to null at once, so a SetGoodsIcon in
        // the same frame builds a fresh label instead of reusing this one.
        if (m_GoodsLifeTimeText != null)
        {
            GameObject.DestroyImmediate(m_GoodsLifeTimeText.gameObject);
        }
		if (this.jianDing != null) {
			jianDing.gameObject.SetActive(false);
		}
        if (null != EnhanceLevel)
        {
            this.EnhanceLevel.gameObject.SetActive(false);
        }
        this.SelectSprite.alpha = 1.0f;
        EnhanceLevel.text = string.Empty;
        GoodsNum.text = string.Empty;
        // The default count colour, the same one SetGoodsNum uses when the held count is enough.
        GoodsNum.color = TMUITool.HexToColorEx(0xF0E5DCu);
        mOnMouseButtonUp = null;
        ClearQualityEffect();
        OnLongPress = null;
        isPress = false;

        // Drops the drag forwarder so a reused icon is not tied to an earlier scroll view;
        // SetIconParent adds one again when the new parent sits inside a UIScrollView.
        UIDragScrollView ddsv = this.gameObject.GetComponent<UIDragScrollView>();
        if (null != ddsv)
        {
            GameObject.DestroyImmediate(ddsv);
        }

        // Hands the pet object back to the shared pool and resets isHidePet.
        ClearPet();

        if (awakenText != null)
            awakenText.gameObject.SetActive(false);
    }

    private void InitGoodsIcon()
    {
        // Re-shows the enhance label that ClearGoodsIcon hides; SetGoodsIcon, GoodsId and
        // GoodImageName all call this, and the label's text then decides whether anything is
        // visible.
        if (null != this.EnhanceLevel)
        {
            this.EnhanceLevel.gameObject.SetActive(true);
        }
    }

    private bool IsEquip(int equipCategory)
    {
        // Equipment here means categories 0 to 25 except 7, 9 and 10: 8 and 25 count, 9 and 26 do
        // not. GoodsManager.IsEquip, used in AwakenLevel, is a separate check.
        if (equipCategory >= 0 && equipCategory <= 25 && equipCategory != 9 && equipCategory != 10 && equipCategory != 7)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Set by HidePet and cleared only by ClearPet, so a hidden pet panel stays hidden across
    /// ShowPet calls until the icon is cleared; only ShowPet reads it.
    /// </summary>
    bool isHidePet = false;
    public void HidePet()
    {
        isHidePet = true;
        if (_petObj != null)
        {
            _petObj.SetActive(false);
        }
    }

    private bool showZhanLi = true;
    /// <summary>
    /// 显示魂石信息
    /// </summary>
    /// <param name="type"></param>
    private void ShowSoulStone(int type)
    {
        // Only the three categories 1000..1002 use the pet panel here, and only for its level
        // label. The star grid and second label are hidden, and ziZhiLab shows the localized level
        // format with Forge_level, or is hidden when the level is 0 or below.
        if (type == 1002||type == 1000||type == 1001)
        {
            petObj.SetActive(true);
            m_PetTable.gameObject.SetActive(false);
            if (goodsData.Forge_level > 0)
            {
                ziZhiLab.gameObject.SetActive(true);
                ziZhiLab.color = Color.white;
                ziZhiLab.text = System.String.Format(TMUITool.GetStringByLocalization("STR_LEVEL"), goodsData.Forge_level.ToString());
            }
            else
            {
                ziZhiLab.gameObject.SetActive(false);
                ziZhiLab.text = System.String.Empty;
            }
            petLevelLab.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 显示饰品信息
    /// </summary>
    /// <param name="type"></param>
    private void ShowShiPin(int type)
    {
        // Category 720 moves the texts SetGoodsIcon has just written into the pet panel, so it
        // must run after them. EnhanceLevel ("+AppendPropLev") goes to ziZhiLab and G_ZhuJiaTxt
        // (Forge_level) goes to petLevelLab, and both sources are blanked. With AppendPropLev 3
        // and Forge_level 5, the panel shows +3 and 5 and the normal labels show nothing.
        if (type == 720)
        {
            petObj.SetActive(true);
            m_PetTable.gameObject.SetActive(false);

            ziZhiLab.text = EnhanceLevel.text;
            NGUITools.SetActive(ziZhiLab.gameObject, !string.IsNullOrEmpty(ziZhiLab.text));

            ziZhiLab.color = NGUIText.ParseColor("ffffff", 0);
            ziZhiLab.effectColor = NGUIText.ParseColor("ffffff", 0);

            EnhanceLevel.text = string.Empty;

            if (!string.IsNullOrEmpty(G_ZhuJiaTxt.text))
            {
                petLevelLab.text = G_ZhuJiaTxt.text;
                petLevelLab.gameObject.SetActive(true);
            }
            else
            {
                petLevelLab.gameObject.SetActive(false);
            }
            G_ZhuJiaTxt.text = System.String.Empty;
            // The sprite on the level label's first child is restyled exactly as ShowPet restyles
            // it for pets without awakening.
            Transform child = petLevelLab.transform.GetChild(0);
            if (null != child)
            {
                UISprite sprite = child.GetComponent<UISprite>();
                if (null != sprite)
                {
                    child.localEulerAngles = new Vector3(0, 180, 0);
                    child.localPosition = new Vector3(34, 13, 0);
                    sprite.spriteName = "BeiBaoQiangHuaDI";
                    sprite.width = 40;
                }
            }
        }
    }

    /// <summary>
    /// 显示宠物
    /// </summary>
    private void ShowPet()
    {
        // Only stored items (Id above 0) with a config row are handled. For those, any category
        // other than 9 hands the pet panel back to the pool, which is how a slot that showed a pet
        // loses the panel when refilled.
        GoodVO conf = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);

		if (goodsData.Id <= 0 || conf == null) {
			return;
		}
        if (conf.Categoriy != 9)
        {
            ClearPet();
            return;
        }
        // petObj is read here even when the panel is hidden, so the object is fetched from the
        // pool either way; isHidePet only keeps it inactive.
        if (petObj != null && !isHidePet)
        {
            petObj.SetActive(true);
        }
        if (petLevelLab != null)
        {
            // The level label shows when Forge_level is above 1 or the awaken level is positive.
            // With awakening it shows the localized awaken text, otherwise Global.SetLevel of
            // Forge_level; AwakenLevel was set from EquipAwakeLevel earlier in SetGoodsIcon.
            petLevelLab.gameObject.SetActive((goodsData.Forge_level > 1) || AwakenLevel > 0);
            petLevelLab.text = AwakenLevel <= 0 ? Global.SetLevel(goodsData.Forge_level, true, false) : string.Format("[eae598]{0}[-]", string.Format(TMUITool.GetStringByLocalization("STR_GOODSICON_JUEXING"), AwakenLevel.ToString()));

            Transform child = petLevelLab.transform.GetChild(0);
            if (null != child)
            {
                UISprite sprite = child.GetComponent<UISprite>();
                if (null != sprite)
                {
                    // Awakened pets pick the backing sprite by PetVO.AwarkType 1..5, move it to
                    // (-5, 13) and widen it to 80. Any other AwarkType keeps the previous sprite
                    // name but still gets the new position and width, and with no PetVO row only
                    // the rotation changes.
                    if (goodsData.EquipAwakeLevel > 0)
                    {
                        child.localEulerAngles = Vector3.zero;
                        PetVO vo = ConfigVO<PetVO>.Instance.GetData(goodsData.GoodsID);
                        if (vo != null)
                        {
                            switch (vo.AwarkType)
                            {
                                case 1:
                                    sprite.spriteName = "JingLingJueXing_Huo";
                                    break;
                                case 2:
                                    sprite.spriteName = "JingLingJueXing_Shui";
                                    break;
                                case 3:
                                    sprite.spriteName = "JingLingJueXing_Feng";
                                    break;
                                case 4:
                                    sprite.spriteName = "JingLingJueXing_Tu";
                                    break;
                                case 5:
                                    sprite.spriteName = "JingLingJueXing_Lei";
                                    break;
                            }
                            child.localPosition = new Vector3(-5, 13, 0);
                            sprite.width = 80;
                        }
                    }
                    else
                    {
                        child.localEulerAngles = new Vector3(0, 180, 0);
                        child.localPosition = new Vector3(34, 13, 0);
                        sprite.spriteName = "BeiBaoQiangHuaDI";
                        sprite.width = 40;
                    }

                }
            }
        }
        if (ziZhiLab != null)
        {
            // The colour level passed on is the number of ExcellenceDic entries, or 0 when the
            // dictionary is missing.
            ziZhiLab.text = PetDataController.GetPetZiZhiText(goodsData);
            NGUITools.SetActive(ziZhiLab.gameObject, !string.IsNullOrEmpty(ziZhiLab.text));

            if (goodsData == null)
            {
                PetDataController.SetZiZhiLabColor(ziZhiLab, 0);
            }
            else
            {
                PetDataController.SetZiZhiLabColor(ziZhiLab, goodsData.ExcellenceDic != null ? goodsData.ExcellenceDic.Count : 0);
            }
        }
        if (m_PetTable != null)
        {
            bool result = false;
            int total = 0;

            m_PetTable.gameObject.SetActive(true);
            if (petStarObj != null && petStarObj.Length > 0)
            {
                // Star i (0-based) is shown when i + 1 <= AppendPropLev. With five star objects
                // and AppendPropLev 3, stars 0..2 show, 3..4 hide and total is 3; the grid is
                // repositioned only when at least one star shows.
                for (int i = 0; i < petStarObj.Length; i++)
                {
                    result = (i + 1) <= goodsData.AppendPropLev;
                    if (result)
                    {
                        total++;
                    }
                    petStarObj[i].SetActive(result);
                }
            }
            if (total > 0)
            {
                m_PetTable.repositionNow = true;
            }
        }
    }

    /// <summary>
    /// Categories 260..280 except 273 show stars from Forge_Star rather than AppendPropLev on the
    /// same pooled panel, with both labels hidden. Other goods are left untouched, so a panel set
    /// up by ShowPet or ShowShiPin stays as it was.
    /// </summary>
    public void ShowStar()
    {
        GoodVO conf = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodsData.Id <= 0 || conf == null)
        {
            return;
        }
        if (conf.Categoriy >= 260 && conf.Categoriy <= 280 && conf.Categoriy != 273)
        {
            if (m_PetTable != null)
            {
                bool result = false;
                int total = 0;

                petObj.SetActive(true);
                m_PetTable.gameObject.SetActive(true);
                if (petStarObj != null && petStarObj.Length > 0)
                {
                    for (int i = 0; i < petStarObj.Length; i++)
                    {
                        result = (i + 1) <= goodsData.Forge_Star;
                        if (result)
                        {
                            total++;
                        }
                        petStarObj[i].SetActive(result);
                    }
                }
                ziZhiLab.gameObject.SetActive(false);
                petLevelLab.gameObject.SetActive(false);
                if (total > 0)
                {
                    m_PetTable.repositionNow = true;
                }
            }
        }
    }

    /// <summary>
    /// 强制刷新Icon
    /// </summary>
    public void ForceShow()
    {
        // Turning the object off and on makes Unity run OnDisable and then OnEnable on the icon
        // and its children, so components that refresh on enable do so in one call.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 清理宠物Icon
    /// </summary>
    private void ClearPet()
    {
        // Hides the object, clears its component and reparents it under the UI camera before
        // queuing it, so destroying this icon later does not destroy the pooled object. Both
        // cached references are dropped so the next read of petObj pulls a fresh one.
        if (_petObj != null)
        {
            _petObj.SetActive(false);
            petComponent.Clear();
            _petObj.transform.SetParent(Global.UICamera.transform);
            cachePetGo.Enqueue(_petObj);
            _petObj = null;
            _petComponent = null;
        }
        isHidePet = false;
    }

    /// <summary>
    /// 设置物品图标信息
    /// </summary>
    /// <param name="data"></param>
    public void SetGoodsIcon(GoodsData data)
    {
        // Main fill path. data is stored first because helpers called below, such as
        // NeedGoodsCount, AwakenLevel, ShowPet and SetZhanLiSprite's zero case, read goodsData
        // rather than the argument. Null data only shows -1.png and resets the flag, leaving
        // counts, frame and effects as they were.
        mGoodsData = data;

        // The lifetime label is built only for fashion that is not a mount-type fashion, and only
        // while GoodsLifeTimeShow is already true. Font and layout are set only when EnhanceLevel
        // exists, since its bitmap font is borrowed.
        if (mGoodsData != null && GoodsManager.IsFashion(mGoodsData.GoodsID))
        {
            // 时装限时
            if (!GoodsManager.IsFashionZuoQi(mGoodsData) && GoodsLifeTimeShow)
            {
                m_GoodsLifeTimeText = NGUITools.AddChild<UILabel>(this.gameObject);
                m_GoodsLifeTimeText.name = "GoodsTime";
                if (EnhanceLevel != null)
                {
					m_GoodsLifeTimeText.ambigiousFont = EnhanceLevel.bitmapFont;
                    m_GoodsLifeTimeText.UpdateNGUIText();
                    m_GoodsLifeTimeText.fontSize = 18;
                    m_GoodsLifeTimeText.height = 20;
                    m_GoodsLifeTimeText.width = 80;
                    m_GoodsLifeTimeText.depth = 200;
                    m_GoodsLifeTimeText.pivot = UIWidget.Pivot.TopRight;
                    m_GoodsLifeTimeText.transform.localPosition = new Vector3(35, 37, 0);
                    m_GoodsLifeTimeText.applyGradient = false;
                }
            }
        }

        // When the label exists it follows GoodsLifeTimeShow, so turning that flag off hides the
        // label without destroying it.
        if (m_GoodsLifeTimeText != null)
        {
            m_GoodsLifeTimeText.gameObject.SetActive(GoodsLifeTimeShow);
        }

        // The lifetime text is written only when a label exists.
        if (GoodsLifeTimeShow && m_GoodsLifeTimeText != null)
        {
            string str = SetGoodsShowTime(data);
            m_GoodsLifeTimeText.text = "[FFF17AFF]" + str + "[-]";
        }

        // Everything below needs a config row; if the goods id has none, only flagType is taken
        // from data.
        if (data != null)
        {
            GoodVO gdvo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
            if (gdvo != null)
            {
                if (gdvo.Categoriy == 33 && hasPet != null)
                {
                    int petID = PetStarVO.GetPetIDByGoodID(mGoodsData.GoodsID);
                    GoodsData pData = PetDataController.GetPetDataByListAndID(Global.Data.allPet, petID);
                    hasPet.SetActive(pData != null ? true : false);
                }
                else
                {
                    if (hasPet != null)
                    {
                        hasPet.SetActive(false);
                    }
                }

                // NeedGoodsCount's setter writes GoodsNum as "have/need" and colours it; goods with
                // no need show their stack count instead.
                if (data.NeedCount > 0)
                {
                    NeedGoodsCount = data.NeedCount;
                }
                else
                {
                    // The stack count shows only above 1: GCount 0 or 1 gives hidden empty text,
                    // and 12 gives "12".
                    GoodsNum.text = (data.GCount <= 1) ? string.Empty : data.GCount.ToString();
                    if (data.GCount > 1)
                    {
                        GoodsNum.gameObject.SetActive(true);
                    }
                    else
                    {
                        GoodsNum.gameObject.SetActive(false);
                    }
                }

                // Set before the enhance label and ShowPet, which read it; its setter may also
                // show awakenText for equipment.
                AwakenLevel = data.EquipAwakeLevel;

                int gCategory = gdvo.Categoriy;
                // Enhance text by category, first match wins. Equipment, mount equipment and 500
                // show "+Forge_level"; 350..369 add a localized suffix; 600 formats Forge_level
                // unless it is an exp good; 720 shows "+AppendPropLev"; anything else is read from
                // the ExecMagic key. A level of 0 or below gives empty text in each case.
                if (EnhanceLevel != null)
                {
                    if ((IsEquip(gCategory)) || EquipManager.IsMountEquip(gdvo) || gdvo.Categoriy == 500)
                    {
                        EnhanceLevel.text = data.Forge_level <= 0 ? string.Empty : "+" + data.Forge_level.ToString();
                    }
                    else if (gdvo.Categoriy >= 350 && gdvo.Categoriy <= 369)
                    {
                        EnhanceLevel.text = data.Forge_level <= 0 ? string.Empty : data.Forge_level.ToString() + Localization.Get("STR_JI477");
                    }
                    else if (gdvo.Categoriy == 600)
                    {
                        if (XingHenJiChuVO.IsExpGood (data.GoodsID) == false && data.Forge_level > 0)
                        {
                            EnhanceLevel.text = string.Format (Localization.Get("STR_JI1986"), data.Forge_level);
                        }
                        else
                        {
                            EnhanceLevel.text = string.Empty;
                        }
                    }
					else if (gdvo.Categoriy == 720) {
						EnhanceLevel.text = data.AppendPropLev <= 0 ? string.Empty : ("+" + data.AppendPropLev);
					} else {
                        string key = string.Empty;
                        string val = string.Empty;
                        // ExecMagic has the form KEY(value): for ADD_DJ(100) the key is ADD_DJ and
                        // val is 100, and each key in the first group shows val as is. Without
                        // both brackets, key and val come back null and the label is blanked.
                        GetExecMagicKeyAndVal(gdvo.ExecMagic, out key, out val);
                        if (key != null && val != null)
                        {
                            switch (key)
                            {
                                case "NEW_ADD_YINLIANG":
                                case "NEW_ADD_MONEY":
                                case "ADD_DJ":
                                case "ADD_BINDYUANBAO":
                                case "ADD_XINGHUN":
                                case "NEW_PACK_JINGYUAN":
                                case "NEW_ADD_CHENGJIU":
                                case "ADD_SHENGWANG":
                                case "ADD_VIPEXP":
                                case "ADDYSFM":
                                case "ADD_LINGJING":
                                case "ADD_ZAIZAO":
                                case "ADD_BRAVEMONEY":
                                case "ADD_GODTREASURE_ELITE":
                                    EnhanceLevel.text = val;
                                    break;
                                // When this goods is the item GetGoodIDByCurrencyType returns for
                                // ornament powder, its count goes in EnhanceLevel and GoodsNum is
                                // blanked. Other goods show the parsed amount and keep the count
                                // only above 1. int.Parse throws if val is not an integer.
                                case "ADD_ORNAMENT_POWDER":
                                    {
                                        int iGoodID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.PowderOfOrnament);
                                        if (iGoodID == data.GoodsID)
                                        {
                                            EnhanceLevel.text = data.GCount.ToString();
                                            GoodsNum.text = string.Empty;
                                        }
                                        else if (!string.IsNullOrEmpty(val))
                                        {
                                            int v = int.Parse(val);
                                            EnhanceLevel.text = v + string.Empty;
                                            if (data.GCount > 1)
                                            {
                                                GoodsNum.text = data.GCount.ToString();
                                            }
                                        }
                                        else
                                        {
                                            GoodsNum.text = string.Empty;
                                        }
                                    }
                                    break;
                                // Both branches do the same when val is set; when this is the
                                // currency's own item but val is empty, neither label changes.
                                case "ADD_SURFACEMONEY":
                                    {
                                        int gid = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.SurfaceMoney);
                                        if (gid == data.GoodsID)
                                        {
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                int v = int.Parse(val);
                                                EnhanceLevel.text = v + string.Empty;
                                                if (data.GCount > 1)
                                                {
                                                    GoodsNum.text = data.GCount.ToString();
                                                }
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(val))
                                        {
                                            int v = int.Parse(val);
                                            EnhanceLevel.text = v + string.Empty;
                                            if (data.GCount > 1)
                                            {
                                                GoodsNum.text = data.GCount.ToString();
                                            }
                                        }
                                        else
                                        {
                                            GoodsNum.text = string.Empty;
                                        }
                                    }
                                    break;
                                case "NEW_ADD_LINGJING":
                                    {
                                        // The FairyRecycleShow system parameter is split with '|'
                                        // and ',' into an id dictionary. Goods whose id is a key
                                        // show their count in EnhanceLevel instead of the amount.
                                        Dictionary<int, int> shenQiDic = UIHelper.GetSplitDic(ConfigSystemParam.GetSystemParamByName("FairyRecycleShow", true), '|', ',');
                                        if (shenQiDic.ContainsKey(data.GoodsID))
                                        {
                                            EnhanceLevel.text = data.GCount.ToString();
                                            GoodsNum.text = string.Empty;
                                        }
                                        else if (!string.IsNullOrEmpty(val))
                                        {
                                            int v = int.Parse(val);
                                            EnhanceLevel.text = v + string.Empty;
                                            if (data.GCount > 1)
                                            {
                                                GoodsNum.text = data.GCount.ToString();
                                            }
                                        }
                                        else
                                        {
                                            GoodsNum.text = string.Empty;
                                        }
                                    }
                                    break;
                                // Shows the stack count in EnhanceLevel only above 1 and leaves
                                // GoodsNum, already filled above, as it is, so both labels can
                                // carry the count.
                                case "DYNAMIC_COUNT":
                                    {
                                        if (data.GCount > 1)
                                        {
                                            EnhanceLevel.text = data.GCount.ToString();
                                        }
                                    }
                                    break;
                                default:
                                    {
                                        EnhanceLevel.text = string.Empty;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            EnhanceLevel.text = string.Empty;
                        }
                    }
                }

                if (BindingSprite != null)
                {
                    if (data.Binding > 0)
                    {
                        if (BindingSprite.gameObject.activeSelf == false) BindingSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        if (BindingSprite.gameObject.activeSelf) BindingSprite.gameObject.SetActive(false);
                    }
                }
                
                // Effects are released before new ones attach. Unlike the GoodsId setter, mount
                // equipment here takes the GetGoodsQuality branch, which also receives the config
                // row.
                ClearQualityEffect();
                
                if (gdvo.Categoriy >= 0 && gdvo.Categoriy < 33)
                {
                    int q = gdvo.GoodsQuality;
                    switch (q)
                    {
                        case 2:
                            BackgroundSprite.spriteName = "WuPinKuang_Lan";
                            break;
                        case 3:
                            BackgroundSprite.spriteName = "WuPinKuang_Zi";
                            break;
                        case 4:
                            BackgroundSprite.spriteName = "WuPinKuang_Cheng";
                            break;
                        case 1:
                            BackgroundSprite.spriteName = "WuPinKuang_Lv";
                            break;
                        case 5:
                            BackgroundSprite.spriteName = "WuPinKuang_Hong";
                            break;
                        default:
                            BackgroundSprite.spriteName = "WuPinKuang_Di";
                            break;
                    }
                }
                else
                {
                    int q = AldaRix.GameFramework.Logic.Super.GetGoodsQuality(data.GoodsID, gdvo);
                    if (q == 1)
                    {
                        BackgroundSprite.spriteName = "WuPinKuang_Lv";
                    }
                    else if (q == 2)
                    {
                        BackgroundSprite.spriteName = "WuPinKuang_Lan";
                    }
                    else if (q == 3)
                    {
                        BackgroundSprite.spriteName = "WuPinKuang_Zi";
                    }
                    else if (q == 4)
                    {
                        BackgroundSprite.spriteName = "WuPinKuang_Cheng";
                    }
                    else if (q == 5)
                    {
                        BackgroundSprite.spriteName = "WuPinKuang_Hong";
                    }
                    else
                    {
                        BackgroundSprite.spriteName = "WuPinKuang_Di";
                    }
                }

                if (gdvo.SuitGroup >= 0 && !string.IsNullOrEmpty(gdvo.SuitName))
                {
                    SetQualityEffect((GoodsQuality)gdvo.GoodsQuality);
                }
                else
                {
                    SetPuTongQualityEffect((GoodsQuality)gdvo.GoodsQuality);
                }

                // The can't-use mark shows when the goods fails the use check or the awakening
                // check, or passes both but fails the attribute check, and only for stored items
                // (Id above 0). For Id 0 or below a failing result leaves the mark as it was,
                // while a passing result hides it whatever the Id.
                bool bCanUse = GoodsManager.CanUseGoods(data.GoodsID, false, true, false, gdvo);
                bool bCanUseJueXing = EquipManager.IsCanUseJueXing(data);
                if (null != CanNotUseSprite)
                {
                    if (!bCanUse || !bCanUseJueXing)
                    {
                        if (data.Id > 0)
                        {
                            if (CanNotUseSprite.gameObject.activeSelf == false) CanNotUseSprite.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (!GoodsManager.CanUseGoodsAttr(data.GoodsID, false, gdvo))
                        {
                            if (data.Id > 0)
                            {
                                if (CanNotUseSprite.gameObject.activeSelf == false) CanNotUseSprite.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            if (CanNotUseSprite.gameObject.activeSelf == true) CanNotUseSprite.gameObject.SetActive(false);
                        }
                    }
                }
				
				// Only goods not in use (Using 0) get the up/down marker evaluated; for goods in
				// use, ZhanLiSprite keeps its prior state, which is hidden after a clear.
				GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", gdvo.IconCode.ToString());
				if (data.Using == 0)
					SetZhanLiSprite(data, null);
                UpdateFashionFuLingState();
                // G_ZhuJiaTxt by category: empty for 33, 10 and 9; Forge_level for 720;
                // "+Forge_level" for 260..280; otherwise a localized prefix plus AppendPropLev.
                // The label is activated even when its text is empty.
                if (data != null && this.G_ZhuJiaTxt != null)
                {
                    if (gdvo.Categoriy == 33 || gdvo.Categoriy == 10 || gdvo.Categoriy == 9) {
                        //宠物\骑宠\时装
                        G_ZhuJiaTxt.text = String.Empty;
                    }                    
					else if (gdvo.Categoriy == 720) {
                        G_ZhuJiaTxt.text = (data.Forge_level <= 0) ? string.Empty : data.Forge_level.ToString();
                    }
                    else if (gdvo.Categoriy >= 260 && gdvo.Categoriy <= 280)
                    {
                        G_ZhuJiaTxt.text = (data.Forge_level <= 0) ? string.Empty : ("+" + data.Forge_level.ToString());
                    }
                    else
                    {
						G_ZhuJiaTxt.text = (data.AppendPropLev <= 0) ? string.Empty : (Localization.Get("STR_ZHUI2644") + data.AppendPropLev);
                    }
                    this.G_ZhuJiaTxt.gameObject.SetActive(true);
                }

                // The four panel steps share one pooled pet object, and each acts only on its own
                // categories. ShowPet goes first because for stored non-pet goods it hands the
                // panel back; the later steps fetch another when their category needs it.
                // ShowShiPin must follow the enhance and G_ZhuJiaTxt texts it moves.
                ShowPet();

                ShowShiPin(gdvo.Categoriy);

                ShowStar();

                ShowSoulStone(gdvo.Categoriy);
            }
            // The title flag comes from data even though the overlays above needed a config row.
            flagType = (GoodsFlagType)data.flagType;
        }
        else
        {
            GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/-1.png");
            flagType = GoodsFlagType.None;
        }

        InitGoodsIcon();
    }

    /// <summary>
    /// Acts only while the mark is hidden, so it can show a mark SetGoodsIcon left off, for example
    /// for Id 0 or below, but never hides one already shown. The checks match SetGoodsIcon's,
    /// without the config row argument or the Id test.
    /// </summary>
    public void ForceShowUseSprite()
    {
        if (goodsData == null)
            return;
        if (CanNotUseSprite == null || CanNotUseSprite.gameObject.activeSelf)
            return;
        bool bCanUse = GoodsManager.CanUseGoods(goodsData.GoodsID, false, true, false);
        bool bCanUseJueXing = EquipManager.IsCanUseJueXing(goodsData);
        if (!bCanUse || !bCanUseJueXing)
        {
            CanNotUseSprite.gameObject.SetActive(true);
        }
        else
        {
            if (!GoodsManager.CanUseGoodsAttr(goodsData.GoodsID, false))
            {
                CanNotUseSprite.gameObject.SetActive(true);
            }
            else
            {
                CanNotUseSprite.gameObject.SetActive(false);
            }
        }
    }
    // 是否是需求物品，并且集够
    public bool _isNeedEnough = false;
    public bool IsNeedEnough
    {
        get { return _isNeedEnough; }
    }

    // 需求物品个数
    int m_NeedGoodsCount = 0;

    /// <summary>
    /// Looks up the total held for goodsData's id and passes it to SetGoodsNum, which stores the
    /// value; goodsData must be set first.
    /// </summary>
    public int NeedGoodsCount
    {
        get { return m_NeedGoodsCount; }
        set
        {
            // 需求物品数量
            int totalNum = GoodsManager.GetTotalGoodsCountByID(goodsData.GoodsID);
            SetGoodsNum(totalNum, value);
        }
    }

    /// <summary>
    /// Shows "have/need" and toggles ZheZhao. With 3 held against 5 needed, it shows "3/5" in the
    /// shortfall colour, shows the overlay and leaves IsNeedEnough false. With 5 or more, it uses
    /// the normal colour, hides the overlay and sets it true. A need of 0 always counts as enough.
    /// </summary>
    public void SetGoodsNum(int totalNum, int value)
    {
        m_NeedGoodsCount = value;
        this.GoodsNum.gameObject.SetActive(true);

        this.GoodsNum.text = string.Format("{0}/{1}", totalNum, value);
        if (totalNum >= value)
        {
            this.GoodsNum.color = TMUITool.HexToColorEx(0xF0E5DCu);

            _isNeedEnough = true;
            if (null != ZheZhao)
            {
                ZheZhao.gameObject.SetActive(false);
            }
        }
        else
        {

            this.GoodsNum.color = TMUITool.HexToColorEx(0xF94F4Fu);
            _isNeedEnough = false;
            if (null != ZheZhao)
            {
                ZheZhao.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Queried from GoodsManager on every read, not cached.
    /// </summary>
    public int GoodsTotalNum
    {
        get { return GoodsManager.GetTotalGoodsCountByID(goodsData.GoodsID); }
    }

    /// <summary>
    /// Setter only. It does nothing when titleSp is missing or the value is unchanged, but always
    /// stores the value. None hides titleSp without resetting its sprite name, so a later named
    /// flag sets a name before showing it.
    /// </summary>
    public GoodsFlagType flagType
    {
        set
        {
            if (titleSp && _flagType != value)
            {
                switch (value)
                {
                    case GoodsFlagType.None: break;
                    case GoodsFlagType.ShouTong: titleSp.spriteName = "ShouTong"; break;
                    case GoodsFlagType.GaoE: titleSp.spriteName = "GaoE"; break;
                    case GoodsFlagType.ShouSheng: titleSp.spriteName = "ShouSheng"; break;
                }
                titleSp.gameObject.SetActive(value != GoodsFlagType.None);
            }

            _flagType = value;
        }
    }
    private GoodsFlagType _flagType = GoodsFlagType.None;

    /// <summary>
    /// 觉醒等级
    /// </summary>
    int _AwakenLevel = 0;
    /// <summary>
    /// The label shows only for a positive level on goods that GoodsManager.IsEquip accepts or that
    /// are mount equipment. The id comes from goodsData, or from GoodsId when goodsData is null,
    /// and the value is stored even without awakenText.
    /// </summary>
    public int AwakenLevel
    {
        get { return _AwakenLevel; }
        set {
            if (awakenText != null)
            {
                int t = goodsData == null ? GoodsId : goodsData.GoodsID;
                GoodVO gdvo = ConfigVO<GoodVO>.Instance.GetData(t);
                if (value > 0 && ((gdvo != null && GoodsManager.IsEquip(gdvo)) || EquipManager.IsMountEquip(t)))
                {
                    awakenText.text = string.Format(TMUITool.GetStringByLocalization("STR_GOODSICON_JUEXING"), value.ToString());      //"觉醒{0}级";
                    awakenText.gameObject.SetActive(true);
                }
                else
                {
                    awakenText.gameObject.SetActive(false);
                }
            }
            _AwakenLevel = value; 
        }
    }

    /// <summary>
    /// 设置Icon的父物体
    /// </summary>
    /// <param name="parent"></param>
    public void SetIconParent(Transform parent)
    {
        // Attaches the icon, then looks for a UIScrollView on the parent and up to three
        // ancestors, four levels in all. With parent Grid under a ScrollView, the first pass
        // checks Grid, the second finds the scroll view and the third stops. When found, a
        // UIDragScrollView is added or reused so dragging the icon scrolls that view.
        SetPartent(parent);

        // 上上级UIScrollView
        UIScrollView scroll = null;
        Transform findParent = parent;
        for (int i = 0; i < 4; ++i)
        {
            if (scroll == null)
            {
                if (findParent != null)
                {
                    scroll = findParent.GetComponent<UIScrollView>();
                    findParent = findParent.parent;
                }
            }
            else
            {
                break;
            }
        }

        if (scroll != null)
        {
            UIDragScrollView ddrag = NGUITools.AddMissingComponent<UIDragScrollView>(gameObject);
            ddrag.scrollView = scroll;
        }
    }

    //判断时装是否需要显示剑锭图标
    public void UpdateFashionFuLingState()
    {
        // Fashion items that exist (Id above 0), fit the role's base occupation when restricted
        // and are not category 273 get the jianDing mark while the fashion feature is open and
        // function 353 is not forbidden. The mark shows at (33, -30) while SurfaceFuLing has no
        // entries and hides once it has one. Any failed condition returns without touching
        // jianDing.
        bool result;
        if (GoodsManager.IsFashion(mGoodsData))
        {
            GoodVO gv = ConfigVO<GoodVO>.Instance.GetData(mGoodsData.GoodsID);
            if (gv == null)
            {
                return;
            }
            if (mGoodsData.Id <= 0)
            {
                return;
            }

            // A _ToOccupation of -1 or below skips the occupation check; otherwise the compare
            // uses the role's original occupation id.
            if (gv._ToOccupation > -1)
            {
                if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) != gv.ToOccupation)
                {
                    return;
                }
            }
            if (jianDing == null)
            {
                return;
            }
            if (gv.Categoriy != 273 && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Fashion, false, false) && !Global.IsForbidFun(353, false))
            {
                result = mGoodsData.SurfaceFuLing != null && mGoodsData.SurfaceFuLing.Count > 0;
                if (result)
                {
                    jianDing.gameObject.SetActive(false);
                }
                else
                {
                    jianDing.gameObject.SetActive(true);
                    jianDing.spriteName = "JianDing";
                    jianDing.width = 20;
                    jianDing.height = 22;
                    jianDing.transform.localPosition = new UnityEngine.Vector3(33, -30, 0);
                }
            }
        }
    }

    /// <summary>
    /// Decides the up/down marker by comparing this goods with what the role has in use. gVO is
    /// looked up when not passed, and the category falls back to GoodVOLogic when there is no row.
    /// Equipment categories also drive jianDing, shown at (35, 26) while nIdentified is 0.
    /// </summary>
    public void SetZhanLiSprite(GoodsData data, GoodVO gVO = null)
    {
		if (data == null) {
			return;
		}
        if (gVO == null)
            gVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
        int category = gVO == null ? GoodVOLogic.GetCategoriyByGoodsID(data.GoodsID) : gVO.Categoriy;
        if (IsEquip(category) && jianDing != null)
        {
            if (data.nIdentified == 0)
            {
                jianDing.gameObject.SetActive(true);
                jianDing.spriteName = "JianDing";
                jianDing.width = 20;
                jianDing.height = 22;
                jianDing.transform.localPosition = new Vector3(35f, 26f, 0f);
            }
            else
            {
                jianDing.gameObject.SetActive(false);
            }
        }
        if (ZhanLiSprite == null)
        {
            ShowZhanLi = false;
            return;
        }
        // Categories 9 and 10 never get a marker.
        if (category == 9 || category == 10)
        {
            ShowZhanLi = false;
            ZhanLiSprite.gameObject.SetActive(false);
        }
        else if (category == 500)
        {
            ShowZhanLi = true;
            ZhanLiSprite.spriteName = "up";

            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null)
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                GoodsData goodData = Global.Data.roleData.GoodsDataList[i];
                EpigraphVO oldVO = EpigraphVO.GetEpigraphVOWithGoodsID(goodData.GoodsID);
                EpigraphVO newVO = EpigraphVO.GetEpigraphVOWithGoodsID(data.GoodsID);
                if (oldVO != null && newVO != null && Global.Data.roleData.GoodsDataList[i].Using == 1 && oldVO.MWType == newVO.MWType)
                {
                    if (CombatforceCtr.GetMingWenZhanDouLi(data) > CombatforceCtr.GetMingWenZhanDouLi(goodData))
                    {
                        ZhanLiSprite.spriteName = "up";
                        ZhanLiSprite.gameObject.SetActive(true);
                    }
                    else if (CombatforceCtr.GetMingWenZhanDouLi(data) < CombatforceCtr.GetMingWenZhanDouLi(goodData))
                    {
                        ZhanLiSprite.spriteName = "down";
                        ZhanLiSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        ZhanLiSprite.gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (category == 600)
        {
            // Category 600 compares with the item loaded in its CaoWei slot, slot 1 when there is
            // no row. A locked slot hides the marker and an empty slot shows "up"; loaded 120
            // against new 150 gives "up", 150 against 120 gives "down", and equal values hide it.
            XingHenJiChuVO mWXingHenJiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(data.GoodsID);
            int posid = 1;
            if (mWXingHenJiChuVO != null)
            {
                posid = mWXingHenJiChuVO.CaoWei;
            }
            if (XinZuoManager.XingZuoIsUnLock(posid) == false)
            {
                ShowZhanLi = false;
            }
            else
            {
                GoodsData mGoodsData = XingHenDataManager.GetXingPanLoadGoodsData(posid);
                if (mGoodsData == null)
                {
                    ShowZhanLi = true;
                    ZhanLiSprite.spriteName = "up";
                }
                else
                {
                    int loadmgd_combat = XingHenDataManager.CalcCombat(mGoodsData);
                    int mgd_combat = XingHenDataManager.CalcCombat(data);

                    if (loadmgd_combat > mgd_combat)
                    {
                        ShowZhanLi = true;
                        ZhanLiSprite.spriteName = "down";
                    }
                    else if (loadmgd_combat < mgd_combat)
                    {
                        ShowZhanLi = true;
                        ZhanLiSprite.spriteName = "up";
                    }
                    else
                    {
                        ShowZhanLi = false;
                    }
                }
            }
        }
        else
        {
            // Mount equipment compares against the first in-use mount item of the same category,
            // or against 0 when there is none, so any positive power on a free slot shows "up".
            if (EquipManager.IsMountEquip(data))
            {
                double newPower = GoodsManager.GetEquipZhanLi(data, true);
                double usingPower = 0.0;
                var it = Super.GData.MountUsingGoodsDataList.GetEnumerator();
                while (it.MoveNext())
                {
                    GoodVO gd = ConfigVO<GoodVO>.Instance.GetData(it.Current.Value.GoodsID);
                    if (gd.Categoriy == gVO.Categoriy)
                    {
                        usingPower = GoodsManager.GetEquipZhanLi(it.Current.Value, true);
                        break;
                    }
                }
                if (newPower > usingPower)
                {
                    ZhanLiSprite.spriteName = "up";
                    ZhanLiSprite.gameObject.SetActive(true);
                }
                else if (newPower < usingPower)
                {
                    ZhanLiSprite.spriteName = "down";
                    ZhanLiSprite.gameObject.SetActive(true);
                }
                else
                {
                    ZhanLiSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                // Other goods take the sign of SetEquipGoodsZhanLiStat: positive gives "up",
                // negative gives "down", both 16x16 at (28, -28).
                double zhanLi = GoodsManager.SetEquipGoodsZhanLiStat(null, data, true);
                if (zhanLi > 0d)
                {
                    ZhanLiSprite.gameObject.SetActive(true);
                    ZhanLiSprite.spriteName = "up";
                    ZhanLiSprite.width = 16;
                    ZhanLiSprite.height = 16;
                    ZhanLiSprite.transform.localPosition = new Vector3(28f, -28f, 0f);
                }
                else if (zhanLi < 0d)
                {
                    ZhanLiSprite.gameObject.SetActive(true);
                    ZhanLiSprite.spriteName = "down";
                    ZhanLiSprite.width = 16;
                    ZhanLiSprite.height = 16;
                    ZhanLiSprite.transform.localPosition = new Vector3(28f, -28f, 0f);
                }
                else
                {
                    // A zero difference shows GuiShu at 24x24 when the goods belongs to another
                    // occupation and is either category 0..32 other than 7, 8, 9 and 10, or a
                    // fashion with ToOccupation 0 or more. Otherwise the marker hides. The goods
                    // is looked up from goodsData, not data.
                    GoodVO gdvo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
					int gCategory = gdvo == null ? 0: gdvo.Categoriy;
                    bool isCurrentOccupationEquip = GoodsManager.IsCurrentOccupationEquip(gdvo);
                    if (gdvo != null && !isCurrentOccupationEquip && gCategory >= 0 && ((gCategory < 33 && gCategory != 9 && gCategory != 10 && gCategory != 7 && gCategory != 8) || ((int)gdvo.ToOccupation >= 0 && GoodsManager.IsFashion((ItemCategories)(gCategory)))))
                    {
						ZhanLiSprite.gameObject.SetActive (true);
						ZhanLiSprite.spriteName = "GuiShu";
						ZhanLiSprite.width = 24;
						ZhanLiSprite.height = 24;
						ZhanLiSprite.transform.localPosition = new Vector3(28f, -28f, 0f);
                    }
                    else
                    {
                        ZhanLiSprite.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    // 设置选中状态
    public void SetSelectSprite(bool select, GoodsIconSelectType selectType = GoodsIconSelectType.Kuang)
    {
        // Shows or hides the sprite and sets its name either way, so a later show keeps the last
        // chosen style.
        this.SelectSprite.gameObject.SetActive(select);
        switch (selectType)
        {
            case GoodsIconSelectType.Kuang:
                this.SelectSprite.spriteName = "WuPinKuang_Xuanzhong";
                break;
            case GoodsIconSelectType.DuiGou:
                this.SelectSprite.spriteName = "XuanZhongDuiGou";
                break;
        }
    }

    /// <summary>
    /// 设置背包相关
    /// </summary>
    /// <param name="spriteName"></param>
    public void SetGoodsBackSprite(string spriteName)
    {
        // Re-shows the frame in case SetBackgroundSprite(false) hid it.
        BackgroundSprite.gameObject.SetActive(true);
        BackgroundSprite.spriteName = spriteName;
    }

    // 设置父物体
    public void SetPartent(Transform parent)
    {
        // Reparents with zero local position and unit scale and tells NGUI the parent changed. It
        // repoints an existing, enabled drag forwarder to the nearest UIScrollView above, but
        // never adds one, unlike SetIconParent.
        this.transform.parent = parent;
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        NGUITools.MarkParentAsChanged(gameObject);

        UIDragScrollView drag = gameObject.GetComponent<UIDragScrollView>();
        if (drag && drag.isActiveAndEnabled)
        {
            drag.scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }

    // 设置值
    public void SetGoodIconValue(int type, int GCount)
    {
        // Goes through GoodImageName, which clears the slot first, so type is used as a raw image
        // file name and GCount only drives the count label: 1 or less leaves it empty and hidden.
        this.GoodImageName = type + string.Empty;
        if (GCount > 1)
        {
            this.GoodsNum.text = GCount + String.Empty;
        }
        if (GCount > 1)
        {
            GoodsNum.gameObject.SetActive(true);
        }
        else
        {
            GoodsNum.gameObject.SetActive(false);
        }
    }

    public void SetColliderSize(Vector3 newSize)
    {
        // UpdateSize overwrites this on the next Width or Height change.
        Collider.size = newSize;
    }

	/// <summary>
	/// Moves this icon's effects back into the shared static caches instead of destroying them.
	/// PuTong effects go first because their names also contain the plain names. Children are
	/// walked from the last index down, since each reparent removes one from effectRoot.
	/// </summary>
	public void ClearQualityEffect()
	{
        if(null == effectRoot)
        {
            return;
        }
        ClearQualityPuTongEffect();
        
        int childCount = effectRoot.childCount;
        GameObject effect = null;
        GoodsQuality type;
        for (int i = childCount - 1; i >= 0; --i)
        {
            effect = effectRoot.GetChild(i).gameObject;
            if (effect.name.Contains(QualityPurple))
            {
                type = GoodsQuality.Purple;
            }
            else if (effect.name.Contains(QualityOrange))
            {
                type = GoodsQuality.Orange;
            }
            else if (effect.name.Contains(QualityPink))
            {
                type = GoodsQuality.Red;
            }
            else
            {
                continue;
            }
            // Parked under the UI camera, 2000 units down, and deactivated, so cached effects
            // outlive this icon and stay out of view.
            effect.transform.parent = Global.UICamera.transform;
            effect.transform.localPosition = new Vector3(0, -2000, 0);
            List<GameObject> CacheList = GetCacheListByType(type);
            CacheList.Add(effect);
            effect.SetActive(false);
        }

        // Any child still under effectRoot matched no known name and is destroyed, not cached;
        // this includes pink PuTong clones, which neither loop matches. Destroy takes effect at
        // the end of the frame.
        int leftoverCount = effectRoot.childCount;
        for (int j = leftoverCount - 1; j >= 0; --j)
        {
            GameObject leftover = effectRoot.GetChild(j).gameObject;
            GameObject.Destroy(leftover);
        }
    }

    /// <summary>
    /// Expects effectRoot to be set; ClearQualityEffect checks it before calling. Only purple and
    /// orange PuTong names are recognised.
    /// </summary>
    public void ClearQualityPuTongEffect()
    {
        int childCount = effectRoot.childCount;
        GameObject effect = null;
        GoodsQuality type;
        for (int i = childCount - 1; i >= 0; --i)
        {
            effect = effectRoot.GetChild(i).gameObject;
            if (effect.name.Contains(QualityPurpleSuit))
            {
                type = GoodsQuality.Purple;
            }
            else if (effect.name.Contains(QualityOrangeSuit))
            {
                type = GoodsQuality.Orange;
            }
            else
            {
                continue;
            }
            effect.transform.parent = Global.UICamera.transform;
            effect.transform.localPosition = new Vector3(0, -2000, 0);
            List<GameObject> CacheList = GetPuTongCacheListByType(type);
            CacheList.Add(effect);
            effect.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the most recently cached effect of that quality, otherwise builds one. For a quality
    /// NewQualityEffect does not handle, effect is null and nothing is attached.
    /// </summary>
    public void SetQualityEffect(GoodsQuality type)
    {
        List<GameObject> CacheList = GetCacheListByType(type);
        GameObject effect;
        if (CacheList.Count > 0)
        {
            if (CacheList[CacheList.Count - 1] != null)
            {
                effect = CacheList[CacheList.Count - 1];
                CacheList.RemoveAt(CacheList.Count - 1);
            }
            else
            {
                effect = NewQualityEffect(type);
            }
        }
        else
        {
            effect = NewQualityEffect(type);
        }
        if (null != effect)
        {
            // Places the effect under effectRoot with zero offset, unit scale and no rotation,
            // undoing the parking done on clear.
            effect.gameObject.SetActive(true);
            effect.transform.parent = effectRoot;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            effect.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Same steps as SetQualityEffect, but with the PuTong prefabs and cache.
    /// </summary>
    public void SetPuTongQualityEffect(GoodsQuality type)
    {
        List<GameObject> CacheList = GetPuTongCacheListByType(type);
        GameObject effect;
        if (CacheList.Count > 0)
        {
            if (CacheList[CacheList.Count - 1] != null)
            {
                effect = CacheList[CacheList.Count - 1];
                CacheList.RemoveAt(CacheList.Count - 1);
            }
            else
            {
                effect = NewQualityPuTongEffect(type);
            }
        }
        else
        {
            effect = NewQualityPuTongEffect(type);
        }
        if (null != effect)
        {
            effect.gameObject.SetActive(true);
            effect.transform.parent = effectRoot;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            effect.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Prefab references loaded by NewQualityEffect on first need. They are instance fields, so
    /// each icon keeps its own reference, while the clones go to the static caches.
    /// </summary>
    private GameObject mEffectPurple;

    private GameObject mEffectOrange;

    private GameObject mEffectPink;

    /// <summary>
    /// Loads the Purple, Orange or Red prefab from Resources on first need and clones it; any other
    /// quality returns null. Each clone is moved to the MUUI layer, and every renderer gets a
    /// TMUIRendererWidget set to InFrontOfWidget, reusing one if present.
    /// </summary>
    private GameObject NewQualityEffect(GoodsQuality type)
    {
        GameObject effect = null;
        if (type == GoodsQuality.Purple)
        {
            if (null == mEffectPurple)
            {
                mEffectPurple = (GameObject)Resources.Load("UITeXiao/Prefabs_new/pinzhi/" + QualityPurple);
            }
            effect = GameObject.Instantiate(mEffectPurple) as GameObject;
        }
        else if (type == GoodsQuality.Orange)
        {
            if (null == mEffectOrange)
            {
                mEffectOrange = (GameObject)Resources.Load("UITeXiao/Prefabs_new/pinzhi/" + QualityOrange);
            }
            effect = GameObject.Instantiate(mEffectOrange) as GameObject;
        }
        else if (type == GoodsQuality.Red)
        {
            if (null == mEffectPink)
            {
                mEffectPink = (GameObject)Resources.Load("UITeXiao/Prefabs_new/pinzhi/" + QualityPink);
            }
            effect = GameObject.Instantiate(mEffectPink) as GameObject;
        }
        if (null != effect)
        {
            U3DUtils.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("MUUI"));
            Renderer[] ReplaceRenders = effect.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < ReplaceRenders.Length; i++)
            {
                TMUIRendererWidget trew = ReplaceRenders[i].gameObject.GetComponent<TMUIRendererWidget>();
                if (null == trew)
                {
                    trew = ReplaceRenders[i].gameObject.AddComponent<TMUIRendererWidget>();
                }
                trew.queue = TMUIRendererQueue.InFrontOfWidget;
            }
        }
        return effect;
    }

    private GameObject mPuTongEffectPurple;

    private GameObject mPuTongEffectOrange;

    private GameObject mPuTongEffectPink;

    /// <summary>
    /// PuTong counterpart of NewQualityEffect, with its own three prefab fields and the *Suit
    /// names.
    /// </summary>
    private GameObject NewQualityPuTongEffect(GoodsQuality type)
    {
        GameObject effect = null;
        if (type == GoodsQuality.Purple)
        {
            if (null == mPuTongEffectPurple)
            {
                mPuTongEffectPurple = (GameObject)Resources.Load("UITeXiao/Prefabs_new/pinzhi/" + QualityPurpleSuit);
            }
            effect = GameObject.Instantiate(mPuTongEffectPurple) as GameObject;
        }
        else if (type == GoodsQuality.Orange)
        {
            if (null == mPuTongEffectOrange)
            {
                mPuTongEffectOrange = (GameObject)Resources.Load("UITeXiao/Prefabs_new/pinzhi/" + QualityOrangeSuit);
            }
            effect = GameObject.Instantiate(mPuTongEffectOrange) as GameObject;
        }
        else if (type == GoodsQuality.Red)
        {
            if (null == mPuTongEffectPink)
            {
                mPuTongEffectPink = (GameObject)Resources.Load("UITeXiao/Prefabs_new/pinzhi/" + QualityPinkSuit);
            }
            effect = GameObject.Instantiate(mPuTongEffectPink) as GameObject;
        }
        if (null != effect)
        {
            U3DUtils.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("MUUI"));
            Renderer[] ReplaceRenders = effect.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < ReplaceRenders.Length; i++)
            {
                TMUIRendererWidget trew = ReplaceRenders[i].gameObject.GetComponent<TMUIRendererWidget>();
                if (null == trew)
                {
                    trew = ReplaceRenders[i].gameObject.AddComponent<TMUIRendererWidget>();
                }
                trew.queue = TMUIRendererQueue.InFrontOfWidget;
            }
        }
        return effect;
    }

    /// <summary>
    /// Static pool of inactive effect clones keyed by quality as an int and shared by every icon;
    /// lists are created on first use.
    /// </summary>
    private static AldaRix.Common.DictionaryView<int, List<GameObject>> CacheEffect = new AldaRix.Common.DictionaryView<int, List<GameObject>>();

    /// <summary>
    /// Returns the list for the quality, creating it when the key is missing or holds null. It
    /// first removes entries Unity has destroyed, which compare equal to null, walking backwards so
    /// removals do not skip items.
    /// </summary>
    private List<GameObject> GetPuTongCacheListByType(GoodsQuality type)
    {
        List<GameObject> CacheList = null;
        if (CachePuTongEffect.TryGetValue((int)type, out CacheList))
        {
            if (null == CacheList)
            {
                CacheList = new List<GameObject>();
                CachePuTongEffect[(int)type] = CacheList;
            }
        }
        else
        {
            CacheList = new List<GameObject>();
            CachePuTongEffect.Add((int)type, CacheList);
        }
        for (int i = CacheList.Count - 1; i >= 0; --i)
        {
            if (null == CacheList[i])
            {
                CacheList.RemoveAt(i);
            }
        }
        return CacheList;
    }


    private static AldaRix.Common.DictionaryView<int, List<GameObject>> CachePuTongEffect = new AldaRix.Common.DictionaryView<int, List<GameObject>>();

    /// <summary>
    /// Same steps as GetPuTongCacheListByType, for CacheEffect.
    /// </summary>
    private List<GameObject> GetCacheListByType(GoodsQuality type)
    {
        List<GameObject> CacheList = null;
        if (CacheEffect.TryGetValue((int)type, out CacheList))
        {
            if (null == CacheList)
            {
                CacheList = new List<GameObject>();
                CacheEffect[(int)type] = CacheList;
            }
        }
        else
        {
            CacheList = new List<GameObject>();
            CacheEffect.Add((int)type, CacheList);
        }
        for (int i = CacheList.Count - 1; i >= 0; --i)
        {
            if (null == CacheList[i])
            {
                CacheList.RemoveAt(i);
            }
        }
        return CacheList;
    }

    /// <summary>
    /// Splits at the first '(' and the last ')': "ADD_DJ(100)" gives ADD_DJ and 100, and "A(B(1))"
    /// gives A and B(1). If either bracket is missing, both outputs are null; a ')' before the '('
    /// makes Substring throw.
    /// </summary>
    private void GetExecMagicKeyAndVal(string execMagic, out string val1, out string val2)
    {
        int index = execMagic.IndexOf("(");
        int end = execMagic.LastIndexOf(")");
        if (index != -1 && end != -1)
        {
            val1 = execMagic.Substring(0, index);
            val2 = execMagic.Substring(index + 1, end - index - 1);
        }
        else
        {
            val1 = null;
            val2 = null;
        }
    }

    /// <summary>
    /// 更新size
    /// </summary>
    private void UpdateSize()
    {
        // The texture is resized only when MakePixelPerfect is off; the frame and collider always
        // follow. Width and Height of 82 give an 84 x 84 x 1 collider.
        if (!GoodImg.MakePixelPerfect)
        {
            var iconTexture = GoodImg.GetComponent<UITexture>();
            if (null != iconTexture)
            {
                iconTexture.width = Width;
                iconTexture.height = Height;
            }
        }
        Collider.size = new Vector3(Width + 2, Height + 2, 1);
        BackgroundSprite.width = Width;
        BackgroundSprite.height = Height;
    }
    /// <summary>
    /// 设置背包框是否显示
    /// </summary>
    /// <param name="visible"></param>
    public void SetBackgroundSprite(bool visible = true)
    {
        BackgroundSprite.gameObject.SetActive(visible);
    }

    /// <summary>
    /// 显示获得剩余时间
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public string SetGoodsShowTime(GoodsData gd)
    {
        // Returns the remaining-time text for a goods: "-1" with no config row, the permanent text
        // when Time is 0 or below, and otherwise days, hours or the expiring text.
        GoodVO gv = null;
        if (gd != null)
        {
            gv = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        }
        if (gv != null)
        {
            if (gd == null || gv == null || gv.Time <= 0)
            {
                return Localization.Get("STR_YONGJIU6563");      //"永久";
            }

            DateTime gameTime = Global.GetCorrectDateTime();
            DateTime getTime = new DateTime();
            long getTimes = 0;
            // DateTime.Parse throws on bad text; empty text leaves getTime at DateTime's default
            // of zero ticks.
            if (!string.IsNullOrEmpty(gd.GainTime))
            {
                getTime = DateTime.Parse(gd.GainTime);
            }
            getTimes = getTime.Ticks;

            // The 1970 epoch converted to local time; GainTime ticks become an offset from it.
            DateTime AllCTimes = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            long times = 0;
            long endIms = 0;
            if (getTimes != 0)
            {
                times = getTimes - AllCTimes.Ticks;
                // gv.Time is in seconds and one second is 10,000,000 ticks, so a Time of 86400
                // gives exactly one day.
                endIms = gv.Time * 1000L * 10000L;
            }
            else
            {
                times = 0;
                endIms = gv.Time * 1000L * 10000L;
            }
            TimeSpan tsts = new TimeSpan(times);
            TimeSpan ts = new TimeSpan(endIms);
            // End time is epoch + (gain - epoch) + duration, which is gain + duration. Without a
            // gain time it is epoch + duration, so the remaining span is the full duration.
            tsts = tsts + ts;

            DateTime ecTimes = AllCTimes.Add(tsts);
            TimeSpan tsa = new TimeSpan();
            if (getTimes <= 0)
            {
                tsa = ecTimes - AllCTimes;
            }
            else
            {
                tsa = ecTimes - gameTime;
            }


            // Example: Time 172800 with the goods gained 36 hours ago leaves 12 hours, Days 0, so
            // it returns 12 plus the hours text. Thirty minutes left, or an end already past
            // (Hours negative), gives the expiring text, and 3 days 5 hours returns 3 plus the
            // days text.
            if (tsa.Days <= 0)
            {
                if (tsa.Hours >= 1)
                {
                    return tsa.Hours.ToString() + Localization.Get("STR_XIAOSHI1935");      //"小时";
                }
                else
                {

                    return Localization.Get("STR_JIJIANGGUOQI361");
                }

            }

            return tsa.Days.ToString() + Localization.Get("STR_TIAN506");     //"天"
        }
        else
        {
            return "-1";
        }

    }
}
