/*
 * Drives one item slot: a GoodsData or goods ID becomes an icon image URL, a count or need label,
 * a forge-level label, binding and insure markers, a quality frame and, for two of the frames, an
 * effect prefab instantiated under TeXiao. Setting goodsData resets the slot when the goods ID
 * changes. GoodsId then loads the image and SetGoodsData fills the overlays from the GoodVO config
 * row. Setting GoodsId on an icon with no data creates a GoodsData holding only that ID, and
 * isNewReturn makes that nested assignment store the value without refreshing again. Awake wires
 * the click listener and calls ResetUIIcon, which hides the overlays and sets the size to 80 by
 * 80.
 */
using UnityEngine;
using System.Collections;
using System;
using Server.Data;
using AldaRix.GameFramework.Logic;
using Server;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;

public class GoodIcon : MonoBehaviour, IGoodTipSender
{
    public static readonly string Path = "BackPack/GoodIcon";
    /// <summary>
    /// The prefabs for the three effect types are loaded on first request and kept in these
    /// statics, shared by all instances; later requests only instantiate a copy.
    /// </summary>
    private static object mTeXiaoZuoYueCheng;
    private static object mTeXiaoZuoYueZi;
    private static object mTeXiaoZuoYuefen;
    /// <summary>
    /// Returns a new instance of the effect prefab for type 0, 1 or 2, with it and all its children
    /// moved onto the MUUI layer; any other type returns null. The caller owns the returned object
    /// and must parent or destroy it.
    /// </summary>
    public static GameObject GetTeXiaoRes(byte type)
    {
        GameObject gameObject = null;
        if (type == 0)
        {
            if (null == mTeXiaoZuoYueCheng)
            {
                mTeXiaoZuoYueCheng = Resources.Load("UITeXiao/Prefabs_new/pinzhi/zhuangbeipinzhi_cheng");
            }
            gameObject = Instantiate(mTeXiaoZuoYueCheng as GameObject) as GameObject;
        }
        else if (type == 1)
        {
            if (null == mTeXiaoZuoYueZi)
            {
                mTeXiaoZuoYueZi = Resources.Load("UITeXiao/Prefabs_new/pinzhi/zhuangbeipinzhi_zi");
            }
            gameObject = Instantiate(mTeXiaoZuoYueZi as GameObject) as GameObject;
        }
        else if (type == 2)
        {
            if (null == mTeXiaoZuoYuefen)
            {
                mTeXiaoZuoYuefen = Resources.Load("UITeXiao/Prefabs/zhuangbeipinzhi/zhuangbeipinzhi_fen");
            }
            gameObject = Instantiate(mTeXiaoZuoYuefen as GameObject) as GameObject;
        }
        if (null != gameObject)
        {
            U3DUtils.ReplaceLayerInChildren(gameObject, LayerMask.NameToLayer("MUUI"));
        }
        return gameObject;
    }
    public ShowNetImage GoodImg;

    public UISprite BackgroundSprite;
    public UISprite QualityBackgroundSprite;
    public UISprite BindingSprite;
    public UISprite NoUseSprite;
    public UISprite  TouBaoSprite;
    public UISprite ZhanLiSprite;
    public UISprite SellSelectSprite;

    public CAnimation    TeXiao;
    public UILabel TopContentText;
    public UILabel BottomContentText;
    public UILabel RongLianLvText;
    public BoxCollider _Collider;
    /// <summary>
    /// NeedGoodsCount sets this to whether the bag holds at least the needed amount; ResetUIIcon
    /// sets it back to true.
    /// </summary>
    public bool IsNeedEnough = true;
    /// <summary>
    /// GoodsId and GoodImageName both reapply this stored name to BackgroundSprite each time they
    /// are set.
    /// </summary>
    private string _BackSpriteName = "WuPinKuang_Di";
    private string _GoodImageName = string.Empty;
    /// <summary>
    /// These start at 82, but ResetUIIcon, which Awake calls, sets them to 80.
    /// </summary>
    protected int _Width = 82;
    protected int _Height = 82;
    /// <summary>
    /// Hex colour of the default top text; SetGoodsData also applies it to the bottom text, and the
    /// TopTextColor setter overwrites it.
    /// </summary>
    private uint _TopNormalTextColor = 0xfff1d4;
    private int _TopNormalSize = 14;
    private int _ItemCategory = 50;
    private ListBoxTypes _BoxTypes = ListBoxTypes.None;

    public ButtonUpEventHandler OnMouseButtonUp;   
    public  GameObject chengTexiao;
    public  GameObject ziTexiao;

    #region --------------接口---------------------------
    /// <summary>
    /// Members of IGoodTipSender, exposing this icon's data, tip type, sale flag and tip action
    /// handler.
    /// </summary>
    public GoodsData GoodData
    {
        get { return goodsData; }
    }
    public TipTypes GoodTipType
    {
        // TipType is stored as an int and cast to TipTypes on read, so any int value is accepted.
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
    public DPSelectedItemEventHandler DPSelectedItem;

    private object _Tag;
    public object Tag { get { return _Tag; } set { _Tag = value; } }
    /// <summary>
    /// Read through GoodCanSell; nothing in this class sets it.
    /// </summary>
    public bool ShowSallIcon = false;

    #endregion

    public UISprite petTypeSprite; //伙伴类型
    public GameObject downSprite;
    public GameObject fitSprite;
    public GameObject jiandSprite;
    private bool showRedPoint;

    //一个红点，显示在左上角
    public bool ShowRedPoint
    {
        // Stores the flag and, when m_redPoint is assigned, shows or hides it and places it at
        // local (25, 25) each time.
        set
        {
            showRedPoint = value;
            if (m_redPoint != null)
            {
                m_redPoint.SetActive(showRedPoint);
                m_redPoint.transform.localPosition = new Vector3(25f, 25f, 0f);
            }
        }
    }
    public GameObject m_redPoint;

    /// <summary>
    /// Clicks go to OnClickEventButton, which forwards them to OnMouseButtonUp. TeXiao is emptied,
    /// disabled and given a 60 by 60 UISprite at depth 106, and then the overlays are reset.
    /// ResetUIIcon dereferences the UISprite fields, TeXiao, GoodImg, RongLianLvText and _Collider
    /// without null checks, so these must be assigned on the prefab.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickEventButton;
        if (null != TeXiao)
        {
            ClearObjChild(TeXiao.gameObject);
            TeXiao.enabled = false;
            UISprite sprite = TeXiao.GetComponent<UISprite>();
            if (null == sprite)
            {
                sprite = TeXiao.gameObject.AddComponent<UISprite>();
            }
            sprite.width = 60;
            sprite.height = 60;
            sprite.depth = 106;
        }
        ResetUIIcon();
    }

    /// <summary>
    /// Replaces whatever effect TeXiao holds with a new one of the given type. With WaiteTeXiao
    /// left at 0 it waits until the end of the current frame before instantiating; with a non-zero
    /// value it attaches in the same frame. TeXiao is activated first because ResetUIIcon hides it,
    /// and the effect is parented with worldPositionStays false so it keeps its prefab-local
    /// offset.
    /// </summary>
    private IEnumerator AddTeXiaoToRoot(byte Type)
    {
        ClearObjChild(TeXiao.gameObject);
        if (mWaiteTeXiao == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        GameObject teXiao = GetTeXiaoRes(Type);
        if (null != teXiao)
        {
            if (!NGUITools.GetActive(TeXiao))
            {
                NGUITools.SetActive(TeXiao.gameObject, true);
            }
            teXiao.transform.SetParent(TeXiao.transform,false);
        }
    }
    private byte mWaiteTeXiao = 0;
    public byte WaiteTeXiao
    {
        set
        {
            mWaiteTeXiao = value;
        }
    }

    /// <summary>
    /// These three setters only toggle optional marker objects and do nothing when the object is
    /// unassigned; the default argument hides them.
    /// </summary>
    public void SetDownSprite(bool isShow = false)
    {
        if (downSprite != null)
        {
            downSprite.SetActive(isShow);
        }
    }
    public void SetFit(bool isShow = false)
    {
        if (fitSprite != null)
        {
            fitSprite.SetActive(isShow);
        }
    }
    public void SetJianDing(bool isShow = false)
    {
        if (jiandSprite != null)
        {
            jiandSprite.SetActive(isShow);
        }
    }
    /// <summary>
    /// 回收的时候 清楚子物体
    /// </summary>
    /// <param name="obj"></param>
    private void ClearObjChild(GameObject obj)
    {
        // Walks the children from last to first so the indices stay valid while each one is
        // removed, and uses DestroyImmediate so childCount is already zero when a new effect is
        // added in the same frame.
        if (null != obj)
        {
            if (0 < obj.transform.childCount)
            {
                for (int i = obj.transform.childCount - 1; i >= 0; i--)
                {
                    Transform tran = obj.transform.GetChild(i);
                    if (null != tran)
                    {
                        DestroyImmediate(tran.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the slot to a blank state: markers and overlays hidden, pending effect coroutines
    /// stopped, labels and image URL cleared, texture dropped, size back to 80 by 80 with the
    /// layout reapplied, and the click callback cleared. It leaves _goodsData, _GoodsId and
    /// _BackSpriteName as they are, so the next goodsData assignment still compares against the
    /// previous goods ID.
    /// </summary>
    public void ResetUIIcon()
    {
        if (m_redPoint != null)
        {
            m_redPoint.SetActive(false);
        }
        if (petTypeSprite != null)
        {
            petTypeSprite.gameObject.SetActive(false);
        }
        if(downSprite != null)
        {
            downSprite.SetActive(false);
        }
        if(fitSprite != null)
        {
            fitSprite.SetActive(false);
        }
        if(jiandSprite != null)
        {
            jiandSprite.gameObject.SetActive(false);
        }
        BackgroundSprite.gameObject.SetActive(false);
        QualityBackgroundSprite.gameObject.SetActive(false);
        BindingSprite.gameObject.SetActive(false);
        NoUseSprite.gameObject.SetActive(false);
        ZhanLiSprite.gameObject.SetActive(false);
        SellSelectSprite.gameObject.SetActive(false);
        TouBaoSprite.gameObject.SetActive(false);
        TeXiao.gameObject.SetActive(false);
        // Stops a pending AddTeXiaoToRoot so an effect for the previous item is not attached after
        // the reset.
        StopAllCoroutines();
        IsNeedEnough = true;
        m_NeedGoodsCount = 0;
        ShowRedPoint = false;
        // The TopText setter also hides the label's backdrop child. Clearing BottomText leaves the
        // label's visibility as it was.
        TopText = string.Empty;
        BottomText = string.Empty;
        RongLianLvText.text = string.Empty;
        GoodImg.URL = string.Empty;
        GoodImg.GetComponent<UITexture>().mainTexture = null;
        // Sets the fields directly and lays out once, because going through Width and Height would
        // run UpdateLayout twice.
        _Width = 80;
        _Height = 80;
        UpdateLayout();
        OnMouseButtonUp = null;
    }

    protected GoodsData _goodsData = null;
    /// <summary>
    /// Assigning data runs the full refresh: a different goods ID resets the slot first, then
    /// GoodsId reloads the image and SetGoodsData fills the overlays. Reassigning the same ID skips
    /// the reset, so a marker from the earlier data stays unless SetGoodsData overwrites it. The
    /// value must not be null because its GoodsID is read.
    /// </summary>
    public GoodsData goodsData
    {
        set
        {
            _goodsData = value;
            // isNewReturn is true only while the GoodsId setter is creating a GoodsData itself;
            // this early return stores that object without going back into GoodsId.
            if (isNewReturn)
            {
                isNewReturn = false;
                return;
            }
            // 否则就是同一个图标传递了新的值（注意：如果传递了和原来相同的值，就会产生刷新浪费，但是程序员应该知道避免这个问题）
            if (value.GoodsID != GoodsId)
            {
                ResetUIIcon();
            }
            GoodsId = value.GoodsID;
            SetGoodsData(value);
        }
        get { return _goodsData; }
    }

    bool isNewReturn = false;
    protected int _GoodsId = 0;
    /// <summary>
    /// Builds the image URL from the GoodVO IconCode. It falls back to the GoodVO ID, or to the raw
    /// id when no config row exists. For example, id 1001 with an empty IconCode gives
    /// NetImages/GameRes/MU2Images/Goods/1001.png.
    /// </summary>
    public int GoodsId
    {
        set
        {
            _GoodsId = value;
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(value);
            if (goodVo != null)
            {
                string iconCode = goodVo.IconCode;
                if (string.IsNullOrEmpty(iconCode))
                {
                    iconCode = goodVo.ID.ToString();
                }
                GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", iconCode);
            }
            else
            {
                GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", value);
            }
            // With no data yet, a GoodsData carrying only this ID is created so that
            // NeedGoodsCount and GoodData have something to read. isNewReturn makes that
            // assignment skip SetGoodsData, so no count, quality or markers are drawn.
            if (goodsData == null)
            {
                isNewReturn = true;
                goodsData = new Server.Data.GoodsData();
                goodsData.GoodsID = value;
            }
            // Reassigning the stored name re-shows BackgroundSprite, which ResetUIIcon hid.
            BackSpriteName = _BackSpriteName;
        }
        get { return _GoodsId; }
    }


    protected int m_NeedGoodsCount = 0;
    /// <summary>
    /// 需要物品的数量
    /// </summary>
    public int NeedGoodsCount
    {
        // Shows the owned total against the needed amount and sets IsNeedEnough. For example, 3
        // owned and 5 needed shows 3/5 in red with IsNeedEnough false, while 5 of 5 uses the light
        // colour and true. goodsData must be set beforehand, since its GoodsID is what gets
        // counted.
        set
        {
            m_NeedGoodsCount = value;
            // 包裹中拥有该类型物品的总数
            int currGoodsCount = GoodsManager.GetTotalGoodsCountByID(goodsData.GoodsID);

            BottomText = string.Format("{0}/{1}", currGoodsCount, value);
            if (currGoodsCount >= value)
            {
                BottomTextColor = 0xf0e5dc;
                IsNeedEnough = true;
            }
            else
            {
                BottomTextColor = 0xf94f4f;
                IsNeedEnough = false;
            }
        }
        get { return m_NeedGoodsCount; }
    }

    /// <summary>
    /// 图片的品质背景
    /// </summary>
    public string BackSpriteName
    {
        // Setting a name always shows BackgroundSprite, even in a Parcel box where BoxTypes hides
        // it; SetGoodsData reapplies BoxTypes after this.
        set
        {
            _BackSpriteName = value;
            BackgroundSprite.spriteName = value;
            NGUITools.SetActive(BackgroundSprite.gameObject, true);
        }
        get
        {
            return _BackSpriteName;
        }
    }

    public string QualityBackgroundName
    {
        get
        {
            return QualityBackgroundSprite.spriteName;
        }
        // Sets the frame sprite, sizes it to the icon when both sides are positive, and shows it.
        // WuPinKuang_Cheng and WuPinKuang_Zi also move TeXiao under GoodImg and start
        // AddTeXiaoToRoot with effect type 0 or 1; other names leave any existing effect in place.
        // The coroutine starts only while this component is active, since Unity cannot start a
        // coroutine on an inactive object.
        set
        {
            QualityBackgroundSprite.spriteName = value;
            if (Width > 0 && Height > 0)
            {
                QualityBackgroundSprite.width = Width;
                QualityBackgroundSprite.height = Height;
            }
            NGUITools.SetActive(QualityBackgroundSprite.gameObject, true);
            QualityBackgroundSprite.enabled = true;
            if ("WuPinKuang_Cheng" == value)
            {
                if (null != GoodImg && null != TeXiao && TeXiao.transform.parent != GoodImg.transform)
                {
                    TeXiao.transform.SetParent(GoodImg.transform, false);
                }
                if (NGUITools.GetActive(this))
                {
                    StartCoroutine(AddTeXiaoToRoot(0));
                }
            }
            else if ("WuPinKuang_Zi" == value)
            {
                if (null != GoodImg && null != TeXiao && TeXiao.transform.parent != GoodImg.transform)
                {
                    TeXiao.transform.SetParent(GoodImg.transform, false);
                }
                if (NGUITools.GetActive(this))
                {
                    StartCoroutine(AddTeXiaoToRoot(1));
                }
            }
        }
    }


    /// <summary>
    /// 物品图片的名字
    /// </summary>
    public string GoodImageName
    {
        // Shows a bare image by name: it resets the slot, points the image into the Goods folder
        // and shows the background, without touching goodsData or GoodsId.
        set
        {
            ResetUIIcon();
            _GoodImageName = value;
            GoodImg.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", value);
            BackSpriteName = _BackSpriteName;
        }
        get { return _GoodImageName; }
    }

    /// <summary>
    /// 物品图标的宽度
    /// </summary>
    public int Width
    {
        // Each change resizes the texture, collider, frames and effect sprite through
        // UpdateLayout.
        set
        {
            _Width = value;
            UpdateLayout();
        }
        get { return _Width; }
    }

    /// <summary>
    /// 物品图标的高度
    /// </summary>
    public int Height
    {
        get { return _Height; }
        set
        {
            _Height = value;
            UpdateLayout();
        }
    }

    /// <summary>
    /// 设置图标左上角的文字
    /// </summary>
    public string TopText
    {
        // A first child of the top label, when present, acts as its backdrop and is shown only
        // while the text is non-empty.
        set
        {
            if (TopContentText != null)
            {
                TopContentText.text = value;
                if (TopContentText.transform.childCount > 0)
                {
                    Transform bg = TopContentText.transform.GetChild(0);
                    if (bg)
                    {
                        bg.gameObject.SetActive(!string.IsNullOrEmpty(value));
                    }
                }
            }
        }
        get { return TopContentText.text; }
    }


    /// <summary>
    /// 设置左上角文字的颜色
    /// </summary>
    public uint TopTextColor
    {
        // Takes a hex colour value and also stores it as the default that SetGoodsData reapplies
        // to the top and bottom text.
        set
        {
            TopContentText.color = TMUITool.HexToColorEx(value);
            _TopNormalTextColor = value;
        }
        get { return (uint)TMUITool.ColorToIntEx(TopContentText.color); }
    }

    public int TopTextSize
    {
        set
        {
            // Also becomes the default size that SetGoodsData reapplies.
            _TopNormalSize = value;
            TopContentText.fontSize = value;
        }
    }

    public bool STextVisibility
    {
        set
        {
            BottomContentText.gameObject.SetActive(value);
        }
        get { return BottomContentText.gameObject.activeSelf; }
    }

    /// <summary>
    /// 设置图标右下角的文字
    /// </summary>
    public string BottomText
    {
        // Non-empty text shows the label. Empty text clears it but leaves visibility unchanged, so
        // hiding is left to STextVisibility.
        set
        {
            BottomContentText.text = value;
            if (value != string.Empty)
            {
                STextVisibility = true;
            }
        }
        get { return BottomContentText.text; }
    }

    /// <summary>
    /// 设置右下角文字的颜色
    /// </summary>
    public uint BottomTextColor
    {
        set
        {
            BottomContentText.color = TMUITool.HexToColorEx(value);
        }
    }

    /// <summary>
    /// 设置右下角文字的大小
    /// </summary>
    public int BottomTextSize
    {
        set
        {
            BottomContentText.fontSize = value;
        }
    }

    /// <summary>
    /// 取得当前物品的类型
    /// </summary>
    public int ItemCategory
    {
        get
        {
            return _ItemCategory;
        }

        set
        {
            _ItemCategory = value;
        }
    }

    /// <summary>
    /// 该物品处在那个背包或者界面中（主要包括：1.包裹 2.提取器 3.仓库）
    /// </summary>
    public ListBoxTypes BoxTypes
    {
        get
        {
            return _BoxTypes;
        }

        // Parcel hides the background square and any other box type shows it. SetGoodsData
        // reassigns the stored value so this rule wins over GoodsId re-showing the background.
        set
        {
            _BoxTypes = value;
            switch (value)
            {
                case ListBoxTypes.Parcel:
                    BackgroundSprite.gameObject.SetActive(false);
                    break;
                default:
                    BackgroundSprite.gameObject.SetActive(true);
                    break;
            }
        }
    }

    private int _TipType;
    public int TipType
    {
        get { return _TipType; }
        set { _TipType = value; }
    }

    /// <summary>
    /// Forwards the clicked object when a callback is set. ResetUIIcon and SetGoodIconValue clear
    /// the callback, so it must be assigned after them.
    /// </summary>
    void OnClickEventButton(GameObject go)
    {
        if (OnMouseButtonUp != null)
            OnMouseButtonUp(go);
    }

    /// <summary>
    /// Fills the overlays from the data and its GoodVO row, and draws nothing when the row is
    /// missing. Order matters: labels first, then the BoxTypes rule, top text from the ExecMagic
    /// key, markers, the quality frame and its effect, and last the no-use marker, whose position
    /// depends on BindingSprite already being shown or hidden.
    /// </summary>
    private void SetGoodsData(GoodsData data)
    {
        if (data != null)
        {
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
            if (goodVo == null) return;
            // 物品类型
            ItemCategory = goodVo.Categoriy;
            // The bottom label starts in the stored top colour, replacing any red left by an
            // earlier NeedGoodsCount.
            BottomTextColor = _TopNormalTextColor;

            // 设置物品数量
            if (goodsData.GCount <= 1)
            {
                // A GCount of 0 or 1 shows no number; for example, 12 shows 12 bottom right.
                BottomText = string.Empty;
            }
            else
            {
                BottomText = goodsData.GCount.ToString();
            }
            int goodCat = GoodVOLogic.GetCategoriyByGoodsID(goodsData.GoodsID);
            // Categories 0 to 25 except 9 and 10 get the forge label, so Forge_level 3 shows +3
            // and level 0 shows nothing; any other category clears it.
            if (goodCat >= 0 && goodCat <= 25 && goodCat != 9 && goodCat != 10)
            {
                // 只有武器和防具才有容炼度
                if (goodsData.Forge_level <= 0)
                {
                    RongLianLvText.text = string.Empty;
                }
                else
                {
                    RongLianLvText.text = "+" + goodsData.Forge_level.ToString();
                }
            }
            else
            {
                RongLianLvText.text = string.Empty;
            }
            // Reapplies the Parcel rule, since GoodsId has just shown the background through
            // BackSpriteName.
            BoxTypes = _BoxTypes;

            #region // 设置顶部文字
            // 设置顶部文字
            if (goodVo != null)
            {
                string execKey = string.Empty;
                string execVal = string.Empty;
                TopTextColor = _TopNormalTextColor;
                TopTextSize = _TopNormalSize;
                // ExecMagic is split into key and value, so ADD_DJ(100) gives key ADD_DJ and top
                // text 100. A key not listed below leaves the top text empty from the reset.
                GetExecMagicKeyAndVal(goodVo.ExecMagic, out execKey, out execVal);
                if (execKey != null && execVal != null)
                {
                    switch (execKey)
                    {
                        case "NEW_ADD_YINLIANG"://银两
                            TopText = execVal;
                            break;
                        case "NEW_ADD_MONEY"://金币
                            TopText = execVal;
                            break;
                        case "ADD_DJ"://钻石
                            TopText = execVal;
                            break;
                        case "ADD_BINDYUANBAO":     // 元宝
                            TopText = execVal;
                            break;
                        case "ADD_XINGHUN":           // 星魂
                            TopText = execVal;
                            break;
                        case "NEW_PACK_JINGYUAN"://精元丹
                            TopText = execVal;
                            break;
                        case "NEW_ADD_CHENGJIU"://经验沙漏
                            TopText = execVal;
                            break;
                        case "ADD_SHENGWANG"://一号声望丸
                            TopText = execVal;
                            break;
                        case "ADD_VIPEXP"://vip经验
                            TopText = execVal;
                            break;
                        case "ADDYSFM"://元素符文
                            TopText = execVal;
                            break;
                        case "ADD_LINGJING":    // 灵晶
                            TopText = execVal;
                            break;
                        case "ADD_ZAIZAO":      //装备再造材料
                            TopText = execVal;
                            break;
                        // For this key the top text is the goods count instead of the ExecMagic
                        // value, shown only above 1.
                        case "DYNAMIC_COUNT":
                            if (data.GCount > 1)
                            {
                                TopText = GetShowVal(data.GCount.ToString());
                            }
                            break;
                    }
                }
            }
            #endregion

            // 设置物品左下角的投保图标
            TouBaoSprite.gameObject.SetActive(data.InsureCount > 0);
            // The insure marker above and this binding marker each show for any positive count.
            BindingSprite.gameObject.SetActive(goodsData.Binding > 0);

            // 处理品质背景框
            int quality;
            // Categories 0 to 32 take quality from the GoodVO row; others ask
            // Super.GetGoodsQuality with the goods ID. Quality 1 to 5 picks a frame, and 3 and 4
            // also bring an effect. Any other value hides the frame and removes the effect
            // children.
            if (goodVo.Categoriy >= 0 && goodVo.Categoriy < 33)
            {
                quality = goodVo.GoodsQuality;
            }
            else
            {
                quality = Super.GetGoodsQuality(goodsData.GoodsID);
            }
            switch (quality)
            {
                case 1:
                    QualityBackgroundName = "WuPinKuang_Lv";
                    break;
                case 2:
                    QualityBackgroundName = "WuPinKuang_Lan";
                    break;
                case 3:
                    QualityBackgroundName = "WuPinKuang_Zi";
                    break;
                case 4:
                    QualityBackgroundName = "WuPinKuang_Cheng";
                    break;
                case 5:
                    QualityBackgroundName = "WuPinKuang_Hong";
                    break;
                default:
                    NGUITools.SetActive(QualityBackgroundSprite.gameObject, false);
                    ClearObjChild(TeXiao.gameObject);
                    break;
            }

            // The full-size no-use marker shows when the item cannot be worn or IsCanUseJueXing
            // returns false; otherwise the small marker appears when CanUseGoodsAttr fails.
            // Neither marker is hidden here, so it stays until the next ResetUIIcon.
            bool bRes = GoodsManager.CanUseGoods(data.GoodsID, false, true, true);//是否可穿戴
            bool bJueXing = EquipManager.IsCanUseJueXing(data);//是否能觉醒
            if (!bRes || !bJueXing)
            {
                RefreshIconPos(0);
            }
            else if (!GoodsManager.CanUseGoodsAttr(goodsData.GoodsID, false, null))
            {
                RefreshIconPos(1);
            }

        }
    }

    /// <summary>
    /// 获取MagicKey和显示的值  //（属性类型(属性数量（X次))）
    /// </summary>
    /// <param name="execMagic"></param>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    private void GetExecMagicKeyAndVal(string execMagic, out string val1, out string val2)
    {
        // The key is everything before the first '(' and the value is what lies between it and the
        // last ')', so A(B(2)) gives key A and value B(2). Without both brackets, both outputs are
        // null and no top text is set. execMagic must not be null.
        int fIndex = execMagic.IndexOf("(");
        int lIndex = execMagic.LastIndexOf(")");
        if (fIndex != -1 && lIndex != -1)
        {
            val1 = execMagic.Substring(0, fIndex);
            val2 = GetShowVal(execMagic.Substring(fIndex + 1, lIndex - fIndex - 1));
        }
        else
        {
            val1 = null;
            val2 = null;
        }
    }

    /// <summary>
    /// Returns its input unchanged; both the ExecMagic value and the DYNAMIC_COUNT count pass
    /// through it.
    /// </summary>
    public string GetShowVal(string val)
    {
        string str = string.Empty;
        str = val;
        return str;
    }

    /// <summary>
    /// type -1 不刷新  0未装备 1不能使用
    /// </summary>
    /// <param name="type"></param>
    public void RefreshIconPos(int type = -1)
    {
        // Type 0 covers the whole slot with an 82 by 82 iconState_nouse2 at the centre. Type 1
        // places a 24 by 24 iconState_nouse1 at BindingSprite's spot, raised 20 units when the
        // binding marker is visible. Any other type, including the default -1, changes nothing.
        Vector3 LocalPosition = BindingSprite.transform.localPosition;
        int activeIndex = 0;
        if (BindingSprite.gameObject.activeSelf)
        {
            activeIndex++;
        }
        if (type == 0)
        {
            NoUseSprite.spriteName = "iconState_nouse2";
            NoUseSprite.gameObject.SetActive(true);
            NoUseSprite.width = 82;
            NoUseSprite.height = 82;
            NoUseSprite.transform.localPosition = new Vector3(0, 0, LocalPosition.z);
        }
        else if (type == 1)
        {
            NoUseSprite.spriteName = "iconState_nouse1";
            NoUseSprite.gameObject.SetActive(true);
            NoUseSprite.width = 24;
            NoUseSprite.height = 24;
            NoUseSprite.transform.localPosition = new Vector3(LocalPosition.x, LocalPosition.y + activeIndex * 20, LocalPosition.z);
        }
    }

    /// <summary>
    /// Sizes the texture to Width and Height unless GoodImg is pixel perfect. The frames get
    /// exactly Width by Height, while the collider and effect sprite get 2 more on each side, so 80
    /// gives an 82 by 82 collider.
    /// </summary>
    private void UpdateLayout()
    {
        if (!GoodImg.MakePixelPerfect)
        {
            UITexture texture = GoodImg.GetComponent<UITexture>();
            if (texture != null)
            {
                texture.width = Width;
                texture.height = Height;
            }
        }
        _Collider.size = new Vector3(Width + 2, Height + 2, 1f);
        BackgroundSprite.width = Width;
        BackgroundSprite.height = Height;
        QualityBackgroundSprite.width = Width;
        QualityBackgroundSprite.height = Height;
        if (null != TeXiao._Sprite)
        {
            TeXiao._Sprite.width = Width + 2;
            TeXiao._Sprite.height = Height + 2;
        }
    }

    /// <summary>
    /// Reparents while keeping local values, then looks for a UIScrollView on the new parent and up
    /// to three ancestors above it. If one is found and the icon has no UIDragScrollView, one is
    /// added so drags on the icon reach that view.
    /// </summary>
    public void SetIconParent(Transform parent)
    {
        transform.SetParent(parent, false);
        UIScrollView scrollView = null;
        Transform parent1 = parent;
        for (int index = 0; index < 4; index++)
        {
            if (scrollView == null)
            {
                if (parent1 != null)
                {
                    scrollView = parent1.GetComponent<UIScrollView>();
                    parent1 = parent1.parent;
                }
            }
            else
            {
                break;
            }
        }
        if (scrollView != null && gameObject.GetComponent<UIDragScrollView>() == null)
        {
            gameObject.AddComponent<UIDragScrollView>();
        }
    }

    /// <summary>
    /// Shows a special icon whose image name is the enum member's numeric value, and shows GCount
    /// bottom right when it is above 1. GoodImageName resets the slot, and the click callback is
    /// cleared afterwards.
    /// </summary>
    public void SetGoodIconValue(GoodIconType type, int GCount)
    {
        goodIconType = type;
        GoodImageName = ((int)type) + string.Empty;
        if (GCount > 1)
        {
            BottomText = GCount + string.Empty;
        }
        OnMouseButtonUp = null;
    }

    /// <summary>
    /// Casts any int as given; IsSpecialGoods tells whether the value matches a GoodIconType
    /// member.
    /// </summary>
    public void SetGoodIconValue(int iconType, int GCount)
    {
        GoodIconType type = (GoodIconType)iconType;
        SetGoodIconValue(type, GCount);
    }

    public GoodIconType goodIconType;

    /// <summary>
    /// True only when goodsID equals the numeric value of a defined GoodIconType member.
    /// </summary>
    public static bool IsSpecialGoods(int goodsID)
    {
        return Enum.IsDefined(typeof(GoodIconType), goodsID);
    }


}
