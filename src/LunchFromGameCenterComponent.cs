/*
 * Displays one platform badge chosen from three child objects, each with a sprite and a label, and
 * lets callers change how it looks. CreateInstance puts a copy of the prefab under a parent. Init
 * then stores the platform and activates only the matching child, and the later setters read that
 * stored platform. Start fills all three labels and wires all three sprites to OpenTeQuanUI,
 * whatever the platform is. EnableClick and size act only on the active platform's child, while
 * LunchFromCenter grays all three sprites but tints only the active label.
 */
using UnityEngine;

public class LunchFromGameCenterComponent : MonoBehaviour
{

    private static readonly string PREFAB_PATH = "MU2Prefabs/NewUI/QinPengUI/LunchFromCenterObj";

    /// <summary>
    /// None is the default value of the platform field, so a component that never had Init called
    /// behaves as None in every switch below.
    /// </summary>
    public enum LunchType
    {
        None,
        QQ,
        WX,
        TencentVideo,
    }
    /// <summary>
    /// The stored size starts as Normal, so the size setter treats a first assignment of Normal as
    /// no change.
    /// </summary>
    public enum ItemSize
    {
        Normal = 0,
        Small,
    }

    public GameObject QQObj;
    public GameObject WXObj;
    public GameObject TencentVedioObj;

    public UILabel QQtext;
    public UISprite QQsprite;
    public UILabel WXtext;
    public UISprite WXsprite;
    public UILabel TencentVediotext;
    public UISprite TencentVediosprite;


    private LunchType platform;
    private ItemSize _size = ItemSize.Normal;

    public LunchType Platform
    {
        get { return platform; }
    }

    /// <summary>
    /// Unity runs this once before the first frame, which is later than any Init called right after
    /// CreateInstance. Texts and click handlers are set on all three children even though only one
    /// is active, and each step is skipped when its reference is unset.
    /// </summary>
    void Start()
    {
        if (QQtext)
        {
            QQtext.text = Localization.Get("STR_YOUXIZHONGXINQIDONG871");
        }

        if (WXtext)
        {
            WXtext.text = Localization.Get("STR_LIJIQIDONGTEQUAN6601");
        }

        if (TencentVediotext)
        {
            TencentVediotext.text = Localization.Get("STR_TENGXUNSHIPINQIDONG873");
        }

        if (QQsprite)
        {
            UIEventListener.Get(QQsprite.gameObject).onClick = (e) =>
            {
                OpenTeQuanUI(AldaRix.GameEngine.SheJiaoTeQuanUILogic.SheJiaoTeQuanUIType.QQ);
            };
        }

        if (WXsprite)
        {
            UIEventListener.Get(WXsprite.gameObject).onClick = (e) =>
            {
                OpenTeQuanUI(AldaRix.GameEngine.SheJiaoTeQuanUILogic.SheJiaoTeQuanUIType.WX);
            };
        }

        if (TencentVediosprite)
        {
            UIEventListener.Get(TencentVediosprite.gameObject).onClick = (e) =>
            {
                OpenTeQuanUI(AldaRix.GameEngine.SheJiaoTeQuanUILogic.SheJiaoTeQuanUIType.Video);
            };
        }
    }

    /// <summary>
    /// Only QQ and WX reach the shared handler, and both pass false; a Video click returns without
    /// any action.
    /// </summary>
    void OpenTeQuanUI(AldaRix.GameEngine.SheJiaoTeQuanUILogic.SheJiaoTeQuanUIType teQuanType)
    {
        if (teQuanType != AldaRix.GameEngine.SheJiaoTeQuanUILogic.SheJiaoTeQuanUIType.Video)
            AldaRix.GameEngine.SheJiaoTeQuanUILogic.OpenSheJiaoTeQuanHandler(false);
    }


    /// <summary>
    /// Returns null when the prefab can't be loaded from Resources. Otherwise NGUITools.AddChild
    /// parents the copy under the given object, and the result is null if the prefab root lacks
    /// this component. Callers still need Init to pick a platform.
    /// </summary>
    public static LunchFromGameCenterComponent CreateInstance(GameObject parent)
    {
        GameObject go = Resources.Load(PREFAB_PATH) as GameObject;
        if (!go)
            return null;

        GameObject iconOb = NGUITools.AddChild(parent, go);
        return iconOb.GetComponent<LunchFromGameCenterComponent>();
    }

    /// <summary>
    /// All three children are hidden first, so calling Init again switches badges without leaving
    /// an old one visible; with None, all three stay hidden.
    /// </summary>
    public void Init(LunchType plat)
    {
        platform = plat;

        QQObj.SetActive(false);
        WXObj.SetActive(false);
        TencentVedioObj.SetActive(false);

        switch (plat)
        {
            case LunchType.QQ:
                QQObj.SetActive(true);
                break;
            case LunchType.WX:
                WXObj.SetActive(true);
                break;
            case LunchType.TencentVideo:
                TencentVedioObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Maps ePlatform_Weixin to WX and ePlatform_QQ to QQ. Any other value leaves platform and the
    /// children exactly as they were, because Init(LunchType) is skipped for None rather than
    /// called to hide everything. TencentVideo can only be set through the other overload.
    /// </summary>
    public void Init(Msdk.ePlatform plat)
    {
        LunchType type = LunchType.None;

        switch (plat)
        {
            case Msdk.ePlatform.ePlatform_Weixin:
                type = LunchType.WX;
                break;
            case Msdk.ePlatform.ePlatform_QQ:
                type = LunchType.QQ;
                break;
            default:
                type = LunchType.None;
                break;
        }

        if (type != LunchType.None)
        {
            Init(type);
        }
    }

    /// <summary>
    /// Write-only. Turns the BoxCollider on the active platform's sprite on or off, which gates the
    /// click handler wired in Start. With platform None, or no collider on that sprite, nothing
    /// changes.
    /// </summary>
    public bool EnableClick
    {
        set
        {
            BoxCollider box = null;
            switch (platform)
            {
                case LunchType.QQ:
                    box = QQsprite.GetComponent<BoxCollider>();
                    break;
                case LunchType.WX:
                    box = WXsprite.GetComponent<BoxCollider>();
                    break;
                case LunchType.TencentVideo:
                    box = TencentVediosprite.GetComponent<BoxCollider>();
                    break;
            }

            if (box)
                box.enabled = value;
        }
    }

    /// <summary>
    /// Write-only. True shows the badge in color and false grays it.
    /// </summary>
    public bool LunchFromCenter
    {
        set
        {
            // All three sprites change, not just the active one, so hidden children already match
            // if Init later switches platform.
            QQsprite.GrayScale = !value;
            WXsprite.GrayScale = !value;
            TencentVediosprite.GrayScale = !value;

            // Only the active label is tinted: each platform has its own color for true, and all
            // share 0x8E8E8F for false. For example, WX set to false gets 0x8E8E8F.
            switch (platform)
            {
                case LunchType.QQ:
                    QQtext.color = value ? TMUITool.HexToColorEx(0xF44444) : TMUITool.HexToColorEx(0x8E8E8F);
                    break;
                case LunchType.WX:
                    WXtext.color = value ? TMUITool.HexToColorEx(0x21B674) : TMUITool.HexToColorEx(0x8E8E8F);
                    break;
                case LunchType.TencentVideo:
                    TencentVediotext.color = value ? TMUITool.HexToColorEx(0x5CB7E3) : TMUITool.HexToColorEx(0x8E8E8F);
                    break;
            }

            // A TencentVideo badge is hidden entirely when false, while every other platform,
            // including None, reactivates this object.
            if (LunchType.TencentVideo == platform)
            {
                this.gameObject.SetActive(value);
            }
            else
            {
                this.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Write-only, and ignored when the value equals the stored size.
    /// </summary>
    public ItemSize size
    {
        set
        {
            if (value != this._size)
            {
                // Every inner case overwrites these defaults, so they never reach a component as
                // applied values.
                Vector3 scale = Vector3.one;
                int fontSize = 19;
                Vector3 offset = new Vector3(-25, -2, 0);

                switch (platform)
                {
                    case LunchType.QQ:
                        switch (value)
                        {
                            case ItemSize.Normal:
                                scale = Vector3.one;
                                fontSize = 19;
                                offset = new Vector3(-25, -2, 0);
                                break;
                            // Example: QQ set to Small scales the sprite to 0.6 on x and y, drops
                            // the font from 19 to 12 and moves the label to x -46. WX and
                            // TencentVideo use the same scale and font but x -36, and x -10 for
                            // Normal.
                            case ItemSize.Small:
                                scale = new Vector3(0.6f, 0.6f, 1);
                                fontSize = 12;
                                offset = new Vector3(-46, -2, 0);
                                break;
                        }

                        if (QQsprite) QQsprite.transform.localScale = scale;

                        if (QQtext)
                        {
                            QQtext.fontSize = fontSize;
                            QQtext.transform.localPosition = offset;
                        }
                        break;
                    case LunchType.WX:
                        switch (value)
                        {
                            case ItemSize.Normal:
                                scale = Vector3.one;
                                fontSize = 19;
                                offset = new Vector3(-10, -2, 0);
                                break;
                            case ItemSize.Small:
                                scale = new Vector3(0.6f, 0.6f, 1);
                                fontSize = 12;
                                offset = new Vector3(-36, -2, 0);
                                break;
                        }

                        if (WXsprite) WXsprite.transform.localScale = scale;

                        if (WXtext)
                        {
                            WXtext.fontSize = fontSize;
                            WXtext.transform.localPosition = offset;
                        }
                        break;
                    case LunchType.TencentVideo:
                        switch (value)
                        {
                            case ItemSize.Normal:
                                scale = Vector3.one;
                                fontSize = 19;
                                offset = new Vector3(-10, -2, 0);
                                break;
                            case ItemSize.Small:
                                scale = new Vector3(0.6f, 0.6f, 1);
                                fontSize = 12;
                                offset = new Vector3(-36, -2, 0);
                                break;
                        }

                        if (TencentVediosprite) TencentVediosprite.transform.localScale = scale;

                        if (TencentVediotext)
                        {
                            TencentVediotext.fontSize = fontSize;
                            TencentVediotext.transform.localPosition = offset;
                        }
                        break;
                }

                // Stored even when platform is None and nothing moved, so the same value set after
                // a later Init is treated as no change and not applied.
                this._size = value;
            }
        }
    }
}
