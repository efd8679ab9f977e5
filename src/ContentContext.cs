/*
 * Drives an NGUI panel for one appearance item. It has three tabs (attributes, level-up and
 * star-up) and a preview panel that loads the role's 3D model wearing the item at star 5. PushData
 * is the entry point: it stores the item's forge level and star, the limited-time flag and the
 * next-level costs, then calls SetVisible to choose sub-panels. SetFacadeData parses the item's
 * property strings through SplitStr and SplitBaseStr and fills the grids. Fields such as forgeLv,
 * forgeStar, m_good, costJinBi, costJinduan, isCanUpStar and UpStarCostMoney are written while a
 * view is built and read later by the click handlers and red-point checks, so PushData must run
 * before any of those.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Data;
using System.IO;
using AldaRix.GameEngine.Logic;
using System.Text;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using ProtoBuf;

public class ContentContext : MonoBehaviour
{
    public const string n_Attribute = "Attribute";
    public const string n_UpGrade = "UpGrade";
    public const string n_UpStar = "UpStar";

    public const string n_BaseAttribute = "BaseAttribute";

    public const string n_TopGrade = "TopGrade";
    public const string n_TopStar = "TopStar";

    public GameObject m_Attribute;
    public GameObject m_UpGrade;
    public GameObject m_UpStar;
    public GameObject m_BaseAttribute;
    public GameObject m_TopGrade;
    public GameObject m_TopStar;

    /// <summary>
    /// Copied from the item's Forge_level by PushData; -1 means no item is loaded, which isNoUpLv
    /// tests. GetUpGradePropertyValue also reads it, through its lv argument, to scale property
    /// values.
    /// </summary>
    private int forgeLv = 0;
    /// <summary>
    /// Copied from the item's Forge_Star by PushData, or -1 when there is no item. Star lookups
    /// treat it as the current star, and forgeStar + 1 as the next one.
    /// </summary>
    private int forgeStar = 0;
    /// <summary>
    /// True when the item's GoodVO has a positive Time. It sends the whole panel into the
    /// limited-time layout, which has no tabs.
    /// </summary>
    private bool isLimit = false;
    private GoodsData m_good;
    /// <summary>
    /// Scratch map from property id to its (Attr, score) pair, rebuilt on every SplitStr call. The
    /// merged result is returned separately, so this map is only an intermediate.
    /// </summary>
    private DictionaryView<int, propertyRate> PropertyUp;
    /// <summary>
    /// Base property id to value, refilled by SplitBaseStr and read directly by CreateItem. It is
    /// shared state, so the last parse wins.
    /// </summary>
    private Dictionary<int, float> BaseProperty;
    private Modal3DShow m_Role3DModal;
    private RoleResLoader roleResLoader;
    /// <summary>
    /// Cached costs of the next level (forgeLv + 1), filled by PushData and RefreshMoney. IsCanLvUp
    /// and the red-point checks compare them with Money1 and SurfaceMoney without reloading the
    /// cost row.
    /// </summary>
    private int costJinBi = 0;
    private int costJinduan = 0;
    /// <summary>
    /// Result of the last InitCost run: true only if every required item was owned in sufficient
    /// quantity. It stays stale until the star view is rebuilt.
    /// </summary>
    private bool isCanUpStar = false;
    /// <summary>
    /// MoneyCost of the next star row, cached by InitStarItem. Checked against Money1 when clicking
    /// and against SurfaceMoney for the red point.
    /// </summary>
    private int UpStarCostMoney;
    public ShowQiangHuaTab Tab;
    /// <summary>
    /// Set by UpStarClick to the ShaderID entry picked by the star before the upgrade; exposed
    /// through GetId.
    /// </summary>
    public int id;

    /// <summary>
    /// Holds one parsed "id,attr,score" entry from the PropertyUp string.
    /// </summary>
    public class propertyRate
    {
        public float Attr;
        public float score;

        public propertyRate(float attr, float score)
        {
            Attr = attr;
            this.score = score;
        }
    }

    /// <summary>
    /// One display row. It either merges the min and max halves of a paired property, or holds a
    /// single property with MinValue equal to MaxValue. state is empty for single properties, and
    /// the display code tests exactly that to choose a single value or a "min-max" range.
    /// </summary>
    public class CombineProperty
    {
        public int id;
        public float MinValue;
        public float MaxValue;
        public float MinScore;
        public float MaxScore;
        public string state;

        public CombineProperty(int id, float minValue, float maxValue, float minScore, float MaxScore, string state)
        {
            this.MinValue = minValue;
            this.MinScore = minScore;
            this.id = id;
            this.MaxScore = MaxScore;
            this.MaxValue = maxValue;
            this.state = state;
        }
    }

    protected List<GoodsIcon> ManagerIcons = new List<GoodsIcon>();

    /// <summary>
    /// Both dictionaries are created here, and SplitStr and SplitBaseStr call Count and Clear on
    /// them. PushData and SetFacadeData therefore depend on Awake having run.
    /// </summary>
    private void Awake()
    {
        InitComponent();
        PropertyUp = new DictionaryView<int, propertyRate>();
        BaseProperty = new Dictionary<int, float>();
    }

    private void InitComponent()
    {
        // trans is this object's parent. SetLimitFacadeVisible toggles it opposite to the bottom
        // container.
        trans = transform.parent.gameObject;
    }

    #region 装备切换  通用控件  添加事件
    public UIToggle ToggleAttr;
    public UIToggle ToggleGrade;
    public UIToggle ToggleStar;

    public const string n_ToggleAttr = "Tab4";
    public const string n_ToggleGrade = "Tab3";
    public const string n_ToggleGradeRed = "RedPoint3";
    public const string n_ToggleStar = "Tab2";
    public const string n_ToggleStarRed = "RedPoint2";

    public GameObject m_ToggleStarRed;
    public GameObject m_ToggleGradeRed;

    /// <summary>
    /// Wires the tab toggles, the close controls and the action buttons. UIEventListener.onClick is
    /// assigned with =, so calling this again replaces those handlers instead of stacking them.
    /// Both m_Box and m_CloseBtn route to the same close handler.
    /// </summary>
    public void AddEvent()
    {
        UIEventListener.Get(ToggleAttr.gameObject).onClick = AttrClick;
        UIEventListener.Get(ToggleGrade.gameObject).onClick = GradeClick;
        UIEventListener.Get(ToggleStar.gameObject).onClick = StarClick;

        UIEventListener.Get(m_Box).onClick = OnCloseBtnClick;

        m_BtnOk.MouseLeftButtonUp = UpGradeClick;

        m_liuGuangBtn.MouseLeftButtonUp = OnLiuGuangSpriteClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_UpStarBtn.MouseLeftButtonUp = UpStarClick;
    }
    /// <summary>
    /// 升星
    /// </summary>
    /// <param name="go"></param>
    private void UpStarClick(GameObject go)
    {
        // With its default notice flag, IsCanUpStar already shows the matching hint or guide
        // window when it refuses. The else branch only returns.
        if (IsCanUpStar())
        {
            if (m_good != null)
            {
                // The comma-separated ShaderID list is indexed by the current star. For example,
                // forgeStar 2 records the third entry. The list needs at least forgeStar + 1
                // entries.
                string[] str = ConfigVO<GoodVO>.Instance.GetData(m_good.GoodsID).ShaderID.Split(',');
                id = Global.SafeConvertToInt32(str[forgeStar]);
                // Sends only the role id and the item's database Id. No local forge field is
                // changed here.
                GameInstance.Game.WaiGuanUpStarCmd(Global.Data.roleData.RoleID,m_good.Id);
            }
        }
        else
        {
            return;
        }
    }

    public int GetId()
    {
        return id;
    }
    /// <summary>
    /// 是否可以升星
    /// </summary>
    public bool IsCanUpStar(bool ShowNotice = true)
    {
        // Checks run in a fixed order: materials (the isCanUpStar flag cached by InitCost), then
        // the level requirement from NotLvLimit, then MoneyCost against Money1. Only the first
        // failure produces a notice.
        if (isCanUpStar)
        {
            if (NotLvLimit(ShowNotice))
            {
                if (UpStarCostMoney > Global.Data.roleData.Money1)
                {
                    if(ShowNotice)
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // The materials flag is false, so the guide window is opened for the first item id of
            // the next star's StarCost. If no next-star row exists, itemId stays 0.
            if (ShowNotice)
                if (m_good != null)
                {
                    int itemId = 0;
                    OutFitStarVO vo = OutFitStarVO.GetDataListByIdAndStar(m_good.GoodsID, m_good.Forge_Star + 1);
                    if (vo != null)
                    {
                        // StarCost entries are "itemId,count" joined by '|'. The first comma field
                        // is therefore the first item's id.
                        itemId = Global.SafeConvertToInt32(vo.StarCost.Split(',')[0]);
                    }
                    Super.ShowGuideWindow(itemId);
                }
            return false;
        }
    }
    /// <summary>
    /// 未开始穿戴限制
    /// 开始穿戴限制获取数据
    /// </summary>
    /// <param name="notice"></param>
    /// <returns></returns>
    private bool NotLvLimit( bool notice = false)
    {
        // Despite its name, this returns true when the requirement is met: forgeLv must reach
        // OutFitLevelMax of the row for the next star. When forgeStar is 0 the target is star 1,
        // the same as forgeStar + 1.
        if (m_good != null)
        {
            int star = 0;
            if (forgeStar == 0)
            {
                star = 1;
            }
            else
            {
                star = forgeStar + 1;
            }
            OutFitStarVO vo = OutFitStarVO.GetDataListByIdAndStar(m_good.GoodsID, star );
            // Having no row for the target star also returns false. This happens, for example,
            // once the star is past the last configured row.
            if (vo == null)
            {
                return false;
            }
            // Example: forgeStar 2 looks up the star-3 row. If its OutFitLevelMax is 40, a forgeLv
            // of 35 fails and, when notice is set, shows the hint below.
            if (vo != null && forgeLv >= vo.OutFitLevelMax)
            {
                return true;
            }
            else
            {
                if (notice)
                {
                    // The hint is assembled from localized fragments with the required level and
                    // the target star inserted between them. The final Remove only empties this
                    // local builder.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Localization.Get("STR_XUWAIGUANDENGJIDA364"));
                    sb.Append(vo.OutFitLevelMax);
                    sb.Append(Localization.Get("STR_JI477"));
                    sb.Append(Localization.Get("STR_KESHENGZHI365"));
                    sb.Append(star);
                    sb.Append(Localization.Get("STR_XING5640"));
                    Super.HintMainText(sb.ToString());
                    sb.Remove(0, sb.Length);
                }
                return false;
            }
        }
        return false;
    }


    public bool IsCanUpStarShowRedPoint()
    {
       // Combines three things without showing any notice: the cached materials flag, the cached
       // star money compared with SurfaceMoney, and the level requirement.
       return isCanUpStar && UpStarCostMoney <= Global.Data.roleData.SurfaceMoney && NotLvLimit();
    }

    public bool IsCanUpGradeShowRedPoint()
    {
      // Uses only cached values: forgeLv against the role Level, costJinBi against Money1 and
      // costJinduan against SurfaceMoney.
      return  forgeLv <= Global.Data.roleData.Level && costJinBi <= Global.Data.roleData.Money1 && costJinduan <= Global.Data.roleData.SurfaceMoney;
    }

    public void SetUpGradeRedPointVisible(bool isVisible)
    {
        m_ToggleGradeRed.gameObject.SetActive(isVisible);
    }

    public void SetUpStarRedPontVisible(bool isVisible)
    {
        m_ToggleStarRed.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="go"></param>
    private void UpGradeClick(GameObject go)
    {
        // IsCanLvUp with its default notice flag reports the reason for refusing, so the handler
        // only sends the command when the check passes.
        if (IsCanLvUp())
        {
            if (m_good != null)
            {
                GameInstance.Game.WaiGuanLevelUpCmd(Global.Data.roleData.RoleID, m_good.Id);
            }
        }
        else
        {
            return;
        }
    }

    private bool IsCanLvUp(bool notice = true)
    {
        // Checks run in this order: the level cap at the role's Level, then Jinduan against
        // SurfaceMoney, then JinBi against Money1. For example, forgeLv 10 with role Level 10 is
        // refused with the level hint before any cost is looked at.
        if (forgeLv >= Global.Data.roleData.Level)
        {
            if (notice)
            {
                Super.HintMainText(Localization.Get("STR_WAIGUANDENGJIBUNENG366"));
            }
            return false;
        }
        else if (costJinduan > Global.Data.roleData.SurfaceMoney)
        {
            if(notice)
                Super.ShowGuideWindow(BaodianUILogic.GuideType.JinDuan);
            return false;
        }
        else if (costJinBi > Global.Data.roleData.Money1)
        {
            if (notice)
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return false;
        }
        else
        {
            return true;
        }
    }
    #endregion



    public void PlayUpStarEffect(int level)
    {
        // Star items are named "1", "2" and so on by InitStarAttrItem, so level selects the item
        // by its position. The effect is attached under that item's icon child.
        Transform trans = StateItemGrid.transform.Find(level.ToString()).Find(LiuGuangIcon);
        if (trans != null)
        {
            GameObject go = NGUITools.AddChild(trans.gameObject, Effect).gameObject;
            if (go != null)
            {
                // Fixed local offset of the spawned effect relative to the icon.
                go.transform.localPosition = new Vector3(-223, -120, 0);
                go.SetActive(true);
            }
        } 
    }


    #region 流光面板

    public const string NoWaiGuan = "NoWaiGuan";
    public const string LiuGuangBtn = "ItemIcon";
    public const string LiuGuangName = "name";
    public const string LiuGuangIcon = "icon";
    public const string LiuGuangLock = "lock";
    public const string activeLab = "activeLab";
    public const string frame = "frame";

    public GameObject m_NoWaiGuan;
    public UILabel m_NoWaiGuanDes;
    public UILabel m_WuXingJiHuoLabel;

    public TMButton m_liuGuangBtn;
    public GameObject m_PanelLiuGuang;
    public GameObject m_Box;
    public UILabel m_nameLabel;
    public UIScrollView m_UpStarScrollView;
    public GameObject m_UpStarItem;
    public UISprite m_frame;
    public UIGrid StateItemGrid;
    public UIGrid m_UpCost;
    public UILabel m_SLabel;
    public UILabel m_TLabel;
    public UILabel m_UpStarCostMoney;
    public TMButton m_UpStarBtn;
    public UILabel m_LiuGuangName;
    public UISprite m_LiuGuangIcon;
    public GameObject m_LiuGuangLock;
    public UILabel m_activeLab;
    public GameObject m_UpStarBtnRed;
    public GameObject m_UpGradeBtnRed;
    public GameObject m_Sprite1;
    public GameObject m_Sprite2;
    public GameObject m_Sprite3;
    public GameObject m_Label1;
    public GameObject Effect;

    public const string PanelLiuGuang = "PanelLiuGuang";
    public const string n_CloseBtn = "CloseBtn";
    public const string n_Title = "Title";
    public const string n_TipsAttribute = "TipsAttribute";

    public TMButton m_CloseBtn;
    public UILabel m_Title;
    public UILabel m_TipsAttribute;

    public const string n_NoLabel = "NoLabel";

    public UILabel m_NoLabel;

    public const string n_AttribLabel1 = "AttribLabel1";
    public const string n_AttribLabel3 = "AttribLabel3";
    public const string n_AttribLabel2 = "AttribLabel2";
    public const string n_AttribLabel4 = "AttribLabel4";
    public const string n_AttribLabel5 = "AttribLabel5";
    public const string n_AttribLabel6 = "AttribLabel6";
    public const string n_close = "close";
    public const string n_Center = "Center";
    public const string n_CenterRole3DModal = "CenterRole3DModal";
    public const string n_CenterTexture = "CenterTexture";

    public UILabel m_AttribLabel1;
    public UILabel m_AttribLabel3;
    public UILabel m_AttribLabel2;
    public UILabel m_AttribLabel4;
    public UILabel m_AttribLabel5;
    public UILabel m_AttribLabel6;
    public GameObject m_close;
    public GameObject m_Center;
    public GameObject m_CenterRole3DModal;
    public ShowNetImage m_CenterTexture;

    public const string n_Box = "Box";

    public const string n_nameLabel = "nameLabel";
    public const string n_ScrollView = "UpState";
    public const string n_UpStarItem = "Item2";
    public const string StateItem = "StateItem";

    public const string n_SLabel = "SLabel";
    public const string n_TLabel = "TLabel";
    public const string n_UpCost = "UpCost";
    public const string n_UpCostMoney = "TCostValue";
    public const string n_UpStarBtn = "BtnOk";

    public const string upGradeBtnRed = "RedPoint1";
    public const string upStarBtnRed = "RedPoint2";
    public const string n_sprite1 = "Sprite1";
    public const string n_sprite2 = "Sprite2";
    public const string n_sprite3 = "Sprite3";
    public const string Label1 = "Label1";

    public const string NoWaiGuanDes = "Label";
    public const string WuXingJiHuoLabel = "wuxingJihuo";

    public const string n_Effect = "Effect";


    private void OnCloseBtnClick(GameObject go)
    {
        m_PanelLiuGuang.gameObject.SetActive(false);
    }

    private void AttrClick(GameObject go)
    {
        // Each tab click only records the tab and rebuilds the views through SetVisible.
        curUptype = UpType.Attr;
        SetVisible(curUptype);
    }

    private void GradeClick(GameObject go)
    {
        curUptype = UpType.upGrade;
        SetVisible(curUptype);
    }

    private void StarClick(GameObject go)
    {
        curUptype = UpType.upStar;
        SetVisible(curUptype);
    }

    private void OnLiuGuangSpriteClick(GameObject go)
    {
        m_PanelLiuGuang.SetActive(true);
        ShowPanelAward3DModal();
    }

    public void ShowPanelAward3DModal()
    {
        // The Modal3DShow component is looked up once and then reused.
        if (m_Role3DModal == null)
        {
            m_Role3DModal = m_CenterRole3DModal.GetComponent<Modal3DShow>();
        }

        // Stops any earlier model load before starting a new one, so results from two loads cannot
        // mix.
        if (roleResLoader != null)
        {
            roleResLoader.Stop();
            roleResLoader = null;
        }

        if (m_good == null)
        {
            return;
        }

        m_Title.text = Localization.Get("STR_LIUGUANGYULAN367");

        m_NoLabel.gameObject.SetActive(true);
        m_CenterTexture.gameObject.SetActive(true);

        // Compares against a literal 5, not the configurable top star used by IsTopStar.
        if (m_good.Forge_Star == 5)
        {
            m_WuXingJiHuoLabel.text = Localization.Get("STR_SHIYONGZHONG66");
        }
        else
        {
            m_WuXingJiHuoLabel.text = Localization.Get("STR_WUXINGJIHUO60");
        }
          

        m_Role3DModal.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        ListView<OutFitStarVO> outFitStarList = OutFitStarVO.GetDataListById(m_good.GoodsID);

        // Every row with a non-empty LiuGuangId overwrites the two labels, so the last such row
        // decides what is shown.
        for( int i = 0; i<outFitStarList.Count; i++)
            {
                {
                    if (!outFitStarList[i].LiuGuangId.Equals(string.Empty))
                    {

                        m_NoLabel.text = Global.GetLang(outFitStarList[i].LiuGuangDes);
                        m_nameLabel.text = Global.GetLang(outFitStarList[i].LiuGuangName);
                    }
                }
            }


        int WingId = 0;
        int HeiguanSuitId = 0;
        RoleData rd = Global.Data.roleData;
        List<GoodsData> roleGoodsList = new List<GoodsData>(rd.surfaceList.Count);
        List<SurfaceData> surfaceList = new List<SurfaceData>(rd.surfaceList.Count);
        bool isSet = false;
        // On the first pass, a clone of m_good with Forge_Star forced to 5 takes the place of
        // GoodsDataList[0]. Later passes copy the role's own items. If GoodsDataList is empty, the
        // clone is never added.
        for (int i = 0; i < rd.GoodsDataList.Count; i++)
        {
            if (m_good != null && !isSet)
            {
                GoodsData foreGD = m_good.Clone() as GoodsData;
                if (foreGD != null)
                {
                    foreGD.Forge_Star = 5;
                    roleGoodsList.Add(foreGD);
                    isSet = true;
                }
            }
            else
            {
                roleGoodsList.Add(rd.GoodsDataList[i]);
            }
        }
        // A protobuf-net serialize and deserialize round trip builds a separate list of new
        // SurfaceData objects. The edits below therefore do not touch the role's live surface
        // data.
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, rd.surfaceList);
            ms.Position = 0;
            surfaceList = Serializer.Deserialize<List<SurfaceData>>(ms);
        }


        GoodVO gv = null;
        int categoriy = 0;
        int bagIndex = 0;
        if (m_good != null)
        {
            gv = ConfigVO<GoodVO>.Instance.GetData(m_good.GoodsID);
            bagIndex = m_good.BagIndex;
        }
        if (gv != null)
        {
            categoriy = gv.Categoriy;
        }
        // The surface entry with the same categoriy as the item takes the item's ids, bag index
        // and star 5. Every entry gets state 1.
        for (int i = 0; i < surfaceList.Count; i++)
        {
            if (surfaceList[i].categoriy == categoriy)
            {
                surfaceList[i].goodId = m_good.GoodsID;
                surfaceList[i].state = 1;
                surfaceList[i].bagIndex = bagIndex;
                surfaceList[i].goods_dbid = m_good.Id;
                surfaceList[i].forgeStar = 5;
                surfaceList[i].rid = Global.Data.roleData.RoleID;
            }
            else
            {
                surfaceList[i].state = 1;
            }
        }
        // Only these two categoriy values feed the extra wing or suit argument of LoadRoleRes; any
        // other category leaves both at 0.
        if (categoriy == 272)
        {
            WingId = m_good.GoodsID;
        }
        if (categoriy == 274)
        {
            HeiguanSuitId = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit);
        }
        // The loader is kept so that the next call, or a later preview, can stop it.
        roleResLoader = UIHelper.LoadRoleRes(m_Role3DModal,
                                                    rd.Occupation, rd.RoleSex, Global.FormatRoleName(rd.ZoneID, rd.RoleName),
                                                    roleGoodsList, null, rd.MyWingData, rd.RoleID, rd.MyShieldData, rd.RoleEquipPartDataDic, 2,
                                                    WingId, null, HeiguanSuitId, null, surfaceList);
    }
    #endregion


    /// <summary>
    /// 0  attr   1 upgrade  2 upstar
    /// </summary>
    public UpType curUptype = UpType.Attr;

    private void SetVisible(UpType _type)
    {
        // Limited-time goods skip the tab logic entirely: every tab panel is hidden and only the
        // data fill runs.
        if (isLimitTimeGoods())
        {
            SetAllNoVisible();
            HideNoWaiGuan();
            SetFacadeData();
        }
        else
        {
            switch (_type)
            {
                case UpType.Attr:
                    {
                        m_UpGrade.gameObject.SetActive(false);
                        m_UpStar.gameObject.SetActive(false);
                        // A forgeLv of -1 means no item. The empty-state message replaces the tab,
                        // and the early return skips SetFacadeData and the button red point.
                        if (isNoUpLv())
                        {
                            ShowNoWaiGuan();
                            HideTopGrade();
                            HideTopStar();
                            m_Attribute.gameObject.SetActive(false);
                            return;
                        }
                        else
                        {
                            m_Attribute.gameObject.SetActive(true);
                            HideNoWaiGuan();
                            HideTopGrade();
                            HideTopStar();
                            SetLiuGuangIcon(m_good);
                        }
                    }
                    break;
                case UpType.upGrade:
                    {
                        m_Attribute.gameObject.SetActive(false);
                        m_UpStar.gameObject.SetActive(false);
                        if (isNoUpLv())
                        {
                            ShowNoWaiGuan();
                            m_UpGrade.gameObject.SetActive(false);
                            return;
                        }
                        else
                        {
                            // The grade tab swaps to the top-grade panel once IsTopGrade holds.
                            // Otherwise it shows the normal level-up panel and hides both top
                            // panels, which also restores the cost widgets through HideTopStar.
                            if (IsTopGrade(forgeLv))
                            {
                                ShowTopGrade();
                                HideNoWaiGuan();
                                HideTopStar();
                            }
                            else
                            {
                                m_UpGrade.gameObject.SetActive(true);
                                HideNoWaiGuan();
                                HideTopGrade();
                                HideTopStar();
                            }
                        }
                    }
                    break;
                case UpType.upStar:
                    {
                        m_Attribute.gameObject.SetActive(false);
                        m_UpGrade.gameObject.SetActive(false);
                        m_UpStar.gameObject.SetActive(true);
                        // The star tab tests forgeStar for the -1 marker, while the other two tabs
                        // test forgeLv.
                        if (isNoUpStar())
                        {
                            ShowNoWaiGuan();
                            m_UpStar.gameObject.SetActive(false);
                            return;
                        }
                        else
                        {
                            if (IsTopStar(forgeStar))
                            {
                                ShowTopStar();
                                HideNoWaiGuan();
                                HideTopGrade();
                            }
                            else
                            {
                                m_UpStar.gameObject.SetActive(true);
                                HideNoWaiGuan();
                                HideTopGrade();
                                HideTopStar();
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // SetFacadeData must run before the red-point check. For the star tab it calls
            // InitStarItem, which refreshes isCanUpStar and UpStarCostMoney, and
            // IsCanUpStar(false) reads those values.
            SetFacadeData();
            if (curUptype == UpType.upGrade)
            {
                SetBtnRedState(IsCanLvUp(false));
            }
            if (curUptype == UpType.upStar)
            {
                SetBtnRedState(IsCanUpStar(false));
            }
        }
    }

    private void SetBtnRedState(bool visible)
    {
        // Only the button for the current tab is updated; the other tab's dot keeps its last
        // state.
        if (curUptype == UpType.upGrade)
        {
            m_UpGradeBtnRed.gameObject.SetActive(visible);
        }
        else if (curUptype == UpType.upStar)
        {
            m_UpStarBtnRed.SetActive(visible);
        }
    }

    public Dictionary<int, bool> GetRedPointState(GoodsData gd)
    {
        // The result holds key 1 for "can raise star" and key 2 for "can raise level". It comes
        // back empty when gd is null or when the next star's StarCost is empty.
        Dictionary<int, bool> stateArr = new Dictionary<int, bool>();
        if (gd == null)
        {
            UtilityFunctions.ShowErrorLog("gd is null");
            return stateArr;
        }

        // Item fields come from gd. However, NotLvLimit, and GetStarVo's check on m_good, use the
        // panel's own loaded item, not gd.
        var starLv = gd.Forge_Star;
        var gradeLv = gd.Forge_level;
        var starState = starLv + 1;
        ListView<OutFitStarVO> vos = GetStarVo(gd.GoodsID);
        OutFitLevelCostVO outFitLevelCostVO = GetCostVo(gd.Forge_level + 1);
        //升星
        int needMoneyUp = 0;
        bool isGoodsEnoughUp = true;
        // Only the row with StarLevel equal to Forge_Star + 1 is examined. Every "id,count" entry
        // must be covered by the role's total count; the first short entry sets the flag to false
        // and stops the loop.
        for (int i = 0; i < vos.Count; i++)
        {
            OutFitStarVO vo = vos[i];
            int index = vo.StarLevel;
            if (index == starState)
            {
                needMoneyUp = vo.MoneyCost;
                string itemCode = vo.StarCost;
                if (string.IsNullOrEmpty(itemCode))
                {
                    return stateArr;
                }
                string[] tempArr = itemCode.Split('|');
                foreach (string s in tempArr)
                {
                    string[] costArr = s.Split(',');
                    if ((costArr != null) && (costArr.Length > 1))
                    {
                        int needCount = Global.SafeConvertToInt32(costArr[1]);
                        int itemId = Global.SafeConvertToInt32(costArr[0]);
                        if (needCount <= GoodsManager.GetTotalGoodsCountByID(itemId))
                        {
                            isGoodsEnoughUp = true;
                        }
                        else
                        {
                            isGoodsEnoughUp = false;
                            break;
                        }
                    }
                    else
                    {
                        // An entry with fewer than two fields is logged and leaves the flag as it
                        // was.
                        MUDebug.LogError("Star Up Data Error:" + itemCode);
                    }
                }
            }
        }
        // If no next-star row matches, needMoneyUp stays 0 and the goods flag stays true. The
        // top-star and level checks then decide the result.
        bool stateup = needMoneyUp <= Global.Data.roleData.Money1;
        bool tempStateup = stateup && isGoodsEnoughUp != false && !IsTopStar(starLv) && NotLvLimit();
        //升级
        bool stateAdvance = outFitLevelCostVO != null && outFitLevelCostVO.CostJinBi <= Global.Data.roleData.Money1 && outFitLevelCostVO.CostJingDuan <= Global.Data.roleData.SurfaceMoney && Global.Data.roleData.Level > gradeLv && !IsTopGrade(gradeLv);
        // Level-up readiness (key 2) needs four things: a cost row for level + 1, both currencies
        // covered, a role Level strictly above the item's level, and the item not already at the
        // top grade.
        stateArr.Add(1, tempStateup);
        stateArr.Add(2, stateAdvance);
        return stateArr;
    }

    public bool JudgeRedPoint(int goodId, int StarLv, int GradeLv)
    {
        // Returns true if either a star-up or a level-up is affordable; goodId 0 always returns
        // false. At the top star the goods flag stays false, so only the level path can return
        // true.
        if (goodId == 0)
            return false;
        int gradelv = GradeLv + 1;
        int index = StarLv + 1;
        ListView<OutFitStarVO> vos = GetStarVo(goodId);
        OutFitLevelCostVO outFitLevelCostVO = GetCostVo(gradelv);
        int needMoneyUp = 0;
        bool isGoodsEnoughUp = false;
        if (IsTopStar(StarLv))
        {
            isGoodsEnoughUp = false;
        }
        else
        {
            for (int i = 0; i < vos.Count; i++)
            {
                OutFitStarVO vo = vos[i];
                int levelindex = vo.StarLevel;
                if (levelindex == index)
                {
                    needMoneyUp = vo.MoneyCost;
                    string itemCode = vo.StarCost;
                    if (string.IsNullOrEmpty(itemCode))
                    {
                        return false;
                    }
                    string[] tempArr = itemCode.Split('|');
                    foreach (string s in tempArr)
                    {
                        string[] costArr = s.Split(',');
                        // As in GetRedPointState, a short item ends the check. Here, though, the
                        // loop also breaks out after the matching row, and malformed entries are
                        // not logged.
                        if ((costArr != null) && (costArr.Length > 1))
                        {
                            int needCount = Global.SafeConvertToInt32(costArr[1]);
                            int itemId = Global.SafeConvertToInt32(costArr[0]);
                            if (needCount <= GetGoodsNum(itemId))
                            {
                                isGoodsEnoughUp = true;
                            }
                            else
                            {
                                isGoodsEnoughUp = false;
                            }
                        }
                        if(!isGoodsEnoughUp)
                        {
                            break;
                        }

                    }
                    break;
                }
            }
        }
        // A ready star-up returns at once. A top grade returns the star result, so level costs are
        // never examined at the cap. For example, GradeLv 400 under the default cap returns
        // whatever the star check gave.
        bool stateup = needMoneyUp <= Global.Data.roleData.Money1;
        bool tempStateup = stateup && isGoodsEnoughUp && NotLvLimit();
        //升级
        if (tempStateup || IsTopGrade(GradeLv))
        {
            return tempStateup;
        }
        // Like GetRedPointState, the level path requires the role Level to be strictly above
        // GradeLv, and it reads the cost row for GradeLv + 1.
        bool stateAdvance = outFitLevelCostVO != null && outFitLevelCostVO.CostJinBi <= Global.Data.roleData.Money1 && outFitLevelCostVO.CostJingDuan <= Global.Data.roleData.SurfaceMoney && Global.Data.roleData.Level > GradeLv;
        return tempStateup || stateAdvance;
    }


    private void SetAllNoVisible()
    {
        // HideTopStar turns the cost widgets back on, so those stay active even though every panel
        // is hidden.
        HideTopGrade();
        HideTopStar();
        m_Attribute.gameObject.SetActive(false);
        m_UpGrade.gameObject.SetActive(false);
        m_UpStar.gameObject.SetActive(false);
    }

    public const string n_name_1 = "name_1";
    public const string n_name_2 = "name_2";
    public const string n_name_1_Item = "1";
    public const string n_name_2_Item = "2";
    public const string name_1_grid = "Grid1";
    public const string name_2_grid = "Grid2";
    public const string n_name_3 = "BaseAttribute/name_3";
    public const string n_name_3_Item = "LabelA";
    public const string name_3_grid = "Grid3";
    public const string name_4_grid = "Grid4";
    public const string n_name_4_Item = "LabelB";
    public const string n_SLv = "SLv1";
    public const string TLv = "TLv";
    public const string scost = "SCostValue";
    public const string tcost = "TCostValue1";
    public const string BtnOk = "BtnOk1";
    public const string n_name_5_Item = "LabelB5";
    public const string name_5_grid = "Grid5";
    public const string _SLV = "SLv";

    public UIGrid m_name_1_Grid;
    public UIGrid m_name_2_Grid;
    public GameObject m_name_1_Item;
    public GameObject m_name_2_Item;
    public GameObject m_name_1;
    public GameObject m_name_2;
    public GameObject m_buttomContainer;
    public GameObject m_name_3;
    public GameObject m_name_3_Item;
    public UIGrid m_name_3_Grid;
    public GameObject m_name_4_Item;
    public UIGrid m_name_4_Grid;
    public UILabel m_SLv;
    public UILabel m_TLv;
    public UILabel m_scost;
    public UILabel m_tcost;
    public TMButton m_BtnOk;
    public GameObject m_name_5_Item;
    public UIGrid m_name_5_Grid;
    public UILabel SlvLabel;

    public GameObject trans;
    public const string buttomContainer = "BottomCotainer";

    private void SetLimitFacadeVisible(bool isvisible)
    {
        // The two objects are always set to opposite states: limited-time mode shows the bottom
        // container and hides trans.
        trans.transform.gameObject.SetActive(!isvisible);
        m_buttomContainer.SetActive(isvisible);
    }

    private bool IsTopGrade(int curForgeLv)
    {
        // The cap comes from the WaiGuanGradeMaxLevel system parameter, with 400 used when the
        // parameter is not positive. For example, with the parameter at 0, forgeLv 400 counts as
        // top.
        int grade = 400;
        int paramGrade = (int)ConfigSystemParam.GetSystemParamIntByName("WaiGuanGradeMaxLevel");
        if (paramGrade > 0)
        {
            grade = paramGrade;
        }
        return curForgeLv >= grade;
    }

    private bool IsTopStar(int curStar)
    {
        // Same pattern as IsTopGrade: WaiGuanStarMaxLevel, falling back to 5 when the parameter is
        // not positive.
        int star = 5;
        int paramStar = (int)ConfigSystemParam.GetSystemParamIntByName("WaiGuanStarMaxLevel");
        if (paramStar > 0)
        {
            star = paramStar;
        }
        return curStar >= star;
    }

    private bool isNoUpLv()
    {
        // The -1 marker is written by PushData when it receives null data.
        return forgeLv == -1;
    }

    private bool isNoUpStar()
    {
        return forgeStar == -1;
    }

    private bool isLimitTimeGoods()
    {
        //限时
        return isLimit;
    }

    private void ShowNoWaiGuan()
    {
        // The message text is chosen by Tab. For a tab not listed here, the label keeps its
        // previous text.
        if (Tab == ShowQiangHuaTab.Fashion)
        {
            m_NoWaiGuanDes.text = Localization.Get("STR_DANGQIANWEIZHUANGPEISHI368");
        }
        if (Tab == ShowQiangHuaTab.Horcrux)
        {
            m_NoWaiGuanDes.text = Localization.Get("STR_DANGQIANWEIZHUANGPEIHUN369");
        }
        if (Tab == ShowQiangHuaTab.Wings)
        {
            m_NoWaiGuanDes.text = Localization.Get("STR_DANGQIANWEIZHUANGPEICHI370");
        }
        if (Tab == ShowQiangHuaTab.Weapon)
        {
            m_NoWaiGuanDes.text = Localization.Get("STR_DANGQIANWEIZHUANGPEIWU371");
        }
        m_NoWaiGuan.gameObject.SetActive(true);
    }
    private void HideNoWaiGuan()
    {
        m_NoWaiGuan.gameObject.SetActive(false);
    }

    private void ShowTopGrade()
    {
        m_UpGrade.gameObject.SetActive(false);
        m_TopGrade.gameObject.SetActive(true);
    }

    private void ShowTopStar()
    {
        // Hiding the cost widgets together with the star button prevents a star-up click once the
        // top star is reached. HideTopStar reverses this.
        m_TopStar.gameObject.SetActive(true);
        SetCostState(false);
    }

    private void HideTopGrade()
    {
        m_TopGrade.gameObject.SetActive(false);
    }

    private void HideTopStar()
    {
        SetCostState(true);
        m_TopStar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Main entry point. It loads the state for one item, or the empty state when data is null.
    /// With null data, m_good keeps the previously set item, and the star lookups that only check
    /// m_good still use that item.
    /// </summary>
    public void PushData(GoodsData data, ShowQiangHuaTab tab)
    {
        Tab = tab;
        if (data != null)
        {
            forgeLv = data.Forge_level;

            forgeStar = data.Forge_Star;

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);

            if (vo != null)
            {
                // isLimit is only updated when a GoodVO exists. A missing config row keeps the
                // previous flag.
                isLimit = vo.Time > 0;
            }

            m_good = data;
        }
        else
        {
            forgeLv = -1;
            forgeStar = -1;
            isLimit = false;
        }
        // Limited-time goods go straight to the base-property layout and never reach SetVisible.
        if (isLimit)
        {
            SetLimitFacadeVisible(true);
            HideNoWaiGuan();
            SetFacadeData();
        }
        else
        {
            SetLimitFacadeVisible(false);
            // The costs are refreshed only when a row for the next level exists. At the last
            // configured level, the previous item's costs remain cached.
            OutFitLevelCostVO vo = GetCostVo(forgeLv + 1);
            if (vo != null)
            {
                costJinBi = vo.CostJinBi;
                costJinduan = vo.CostJingDuan;
            }
            SetVisible(curUptype);
        }
    }

    #region 页面布局显示
    /// <summary>
    /// 
    /// 设置页面布局
    /// </summary>
    private void SetFacadeData()
    {
        // Both property strings are re-parsed on every call. SplitBaseStr's result is used through
        // the shared BaseProperty field, and SplitStr's result is passed to the grid builders.
        OutFitVO outFitVo = GetVo();
        string names = GetPropertyUp(outFitVo);
        string basenames = GetProperty(outFitVo);
        DictionaryView<int, CombineProperty> combineProperties = SplitStr(names);
        SplitBaseStr(basenames);
        // Limited-time goods fill only the base grid; the merged properties are not shown for
        // them.
        if (isLimitTimeGoods())
        {

            //限时
            CreateItem(combineProperties, m_name_3_Grid, null, m_name_3_Item, null);
        }
        else
        {
            if (curUptype == UpType.Attr)
            {
                CreateItem(combineProperties, m_name_1_Grid, m_name_2_Grid, m_name_1_Item, m_name_2_Item);
            }
            else if (curUptype == UpType.upGrade)
            {
                if (IsTopGrade(forgeLv))
                {
                    CreateTopGradeItem(combineProperties, m_name_5_Grid, m_name_5_Item);
                    SlvLabel.text = forgeLv.ToString() + Localization.Get("STR_JI477");
                }
                else
                {
                    m_SLv.text = forgeLv.ToString() + Localization.Get("STR_JI477");
                    m_TLv.text = (forgeLv + 1).ToString() + Localization.Get("STR_JI477");
                    CreateUpGridItem(combineProperties, m_name_4_Grid, m_name_4_Item);
                }
            }
            else
            {
                // The star tab dereferences m_good, so it needs an item to have been loaded at
                // some point.
                InitStarItem(m_good.GoodsID);
            }
        }
    }
    /// <summary>
    /// 刷新货币数量
    /// </summary>
    private void RefreshMoney()
    {
        // Rewrites the cached level costs and both labels. Each label is then re-wrapped in NGUI
        // color markup: one color when the role's currency is short, another when it is enough.
        // With no row for the next level, labels and caches are left untouched.
        OutFitLevelCostVO outFitLevelCostVO = GetCostVo(forgeLv + 1);
        if (outFitLevelCostVO != null)
        {

            m_scost.text = outFitLevelCostVO.CostJinBi.ToString();
            m_tcost.text = outFitLevelCostVO.CostJingDuan.ToString();
            costJinBi = outFitLevelCostVO.CostJinBi;
            costJinduan = outFitLevelCostVO.CostJingDuan;
        }
        else
        {
            return;
        }
        if (costJinBi > Global.Data.roleData.Money1)
        {
            m_scost.text = "[f94f4f]" + outFitLevelCostVO.CostJinBi + "[-]";
        }
        else
        {
            m_scost.text = "[ffffff]" + outFitLevelCostVO.CostJinBi + "[-]";
        }
        if (costJinduan > Global.Data.roleData.SurfaceMoney)
        {
            m_tcost.text = "[f94f4f]" + outFitLevelCostVO.CostJingDuan + "[-]";
        }
        else
        {
            m_tcost.text = "[ffffff]" + outFitLevelCostVO.CostJingDuan + "[-]";
        }
    }

    /// <summary>
    /// 顶级时布局
    /// </summary>
    /// <param name="property"></param>
    /// <param name="Grid"></param>
    /// <param name="item"></param>
    private void CreateTopGradeItem(DictionaryView<int, CombineProperty> property, UIGrid Grid, GameObject item)
    {
        // Shows each merged property at the current level only. There is no next-level column at
        // the cap.
        Grid.Clear();
        int s = 0;
        foreach (KeyValuePair<int, CombineProperty> kvp in property)
        {
            s++;
            GameObject go = NGUITools.AddChild(Grid.gameObject, item);
            go.SetActive(true);
            UILabel left = go.GetComponent<UILabel>();
            UILabel n = go.transform.Find("SValueB").GetComponent<UILabel>();
            // s starts at 1, so the first, third and other odd rows hide their "Sprite" child,
            // which alternates the row backgrounds.
            if (s % 2 != 0)
            {
                //双数变灰
                go.transform.Find("Sprite").gameObject.SetActive(false);
            }
            left.text = GetUpGradePropertyName(kvp.Key);

            if (kvp.Value.state.Equals(string.Empty))
            {
                var value = GetUpGradePropertyValue(forgeLv, kvp.Value.MinValue);

                // Values in (0, 1] are shown as percentages: 0.25 becomes "25%" and 1 becomes
                // "100%". Zero and values above one are shown as plain numbers.
                n.text = (value <= 1f && value != 0f) ? (value * 100) + "%" : value.ToString();
            }
            else
            {
                var modifyMinValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MinValue);

                var modifyMaxValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MaxValue);

                var temp = modifyMinValue <= 1f && modifyMinValue != 0f ? (modifyMinValue * 100) + "%" : modifyMinValue.ToString();
                var temp2 = modifyMaxValue <= 1f && modifyMaxValue != 0f ? (modifyMaxValue * 100) + "%" : modifyMaxValue.ToString();
                n.text = temp + "-" + temp2;
            }
        }
        Grid.Reposition();
        RefreshMoney();
    }
    /// <summary>
    /// 升阶布局
    /// </summary>
    /// <param name="property"></param>
    /// <param name="Grid"></param>
    /// <param name="item"></param>
    private void CreateUpGridItem(DictionaryView<int, CombineProperty> property, UIGrid Grid, GameObject item)
    {
        // Each row shows the value at forgeLv in one column and the value at forgeLv + 1 in the
        // other. Paired properties show a "min-max" range in both columns. value stays 0, so the
        // additions leave every result unchanged.
        Grid.Clear();
        int s = 0;
        if (property != null)
        {
            foreach (KeyValuePair<int, CombineProperty> kvp in property)
            {
                s++;
                GameObject go = NGUITools.AddChild(Grid.gameObject, item);
                go.SetActive(true);
                UILabel left = go.GetComponent<UILabel>();
                UILabel n = go.transform.Find("SValueB").GetComponent<UILabel>();
                UILabel m = go.transform.Find("TValueB").GetComponent<UILabel>();
                if (s % 2 != 0)
                {
                    //双数变灰
                    go.transform.Find("Sprite").gameObject.SetActive(false);
                }
                left.text = GetUpGradePropertyName(kvp.Key);
                float value = 0f;
                if (kvp.Value.state.Equals(string.Empty))
                {
                    var modifyMinValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MinValue);
                    modifyMinValue += value;
                    n.text = (modifyMinValue <= 1f && modifyMinValue != 0f) ? (modifyMinValue * 100) + "%" : modifyMinValue.ToString();
                    var modifyMinValue2 = GetUpGradePropertyValue(forgeLv + 1, kvp.Value.MinValue);
                    modifyMinValue2 += value;
                    m.text = (modifyMinValue2 <= 1f && modifyMinValue2 != 0f) ? (modifyMinValue2 * 100) + "%" : modifyMinValue2.ToString();
                }
                else
                {
                    var modifyMinValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MinValue);
                    modifyMinValue += value;

                    var modifyMaxValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MaxValue);
                    modifyMaxValue += value;
                    var modifyMinValue2 = GetUpGradePropertyValue(forgeLv + 1, kvp.Value.MinValue);
                    modifyMinValue2 += value;

                    var modifyMaxValue2 = GetUpGradePropertyValue(forgeLv + 1, kvp.Value.MaxValue);
                    modifyMaxValue2 += value;

                    var temp = modifyMinValue <= 1f && modifyMinValue != 0f ? (modifyMinValue * 100) + "%" : modifyMinValue.ToString();
                    var temp2 = modifyMaxValue <= 1f && modifyMaxValue != 0f ? (modifyMaxValue * 100) + "%" : modifyMaxValue.ToString();
                    n.text = temp + "-" + temp2;

                    var temp3 = modifyMinValue2 <= 1f && modifyMinValue2 != 0f ? (modifyMinValue2 * 100) + "%" : modifyMinValue2.ToString();
                    var temp4 = modifyMaxValue2 <= 1f && modifyMaxValue2 != 0f ? (modifyMaxValue2 * 100) + "%" : modifyMaxValue2.ToString();
                    m.text = temp3 + "-" + temp4;
                }
            }
        }
        Grid.Reposition();
        RefreshMoney();
    }

    /// <summary>
    /// Grid1 lists raw base values with no level scaling. Grid2 lists the merged properties scaled
    /// by forgeLv. Grid1 must be non-null, because rows are added to it unconditionally.
    /// </summary>
    private void CreateItem(DictionaryView<int, CombineProperty> property, UIGrid Grid1, UIGrid Grid2, GameObject item1, GameObject item2)
    {
        if (Grid2 != null)
        {
            Grid2.Clear();
        }
        if (Grid1 != null)
        {
            Grid1.Clear();
        }
        int s = 0;

        foreach (KeyValuePair<int, float> kvp in BaseProperty)
        {
            s++;
            GameObject go = NGUITools.AddChild(Grid1.gameObject, item1);
            go.SetActive(true);
            UILabel left = go.GetComponent<UILabel>();
            UILabel n = go.transform.Find("Value").GetComponent<UILabel>();
            if (s % 2 != 0)
            {
                //双数变灰
                go.transform.Find("Sprite").gameObject.SetActive(false);
            }
            left.text = GetUpGradePropertyName(kvp.Key);
            float value = 0;
            BaseProperty.TryGetValue(kvp.Key, out value);

            n.text = (value <= 1 && value != 0) ? (value * 100) + "%" : value.ToString();


        }
        if (property == null)
        {
            Grid1.Reposition();
            return;
        }
        int i = 0;
        // When Grid2 or item2 is null, the method returns at the first merged property. The
        // repositioning at the end is then skipped.
        foreach (KeyValuePair<int, CombineProperty> kvp in property)
        {
            i++;
            if (Grid2 == null || item2 == null)
            {
                return;
            }
            GameObject go = NGUITools.AddChild(Grid2.gameObject, item2);
            go.SetActive(true);
            UILabel left = go.GetComponent<UILabel>();
            UILabel n = go.transform.Find("Value").GetComponent<UILabel>();
            if (i % 2 != 0)
            {
                //双数变灰
                go.transform.Find("Sprite").gameObject.SetActive(false);
            }
            left.text = GetUpGradePropertyName(kvp.Key);
            if (kvp.Value.state.Equals(string.Empty))
            {
                var value = GetUpGradePropertyValue(forgeLv, kvp.Value.MinValue);
                n.text = (value <= 1f && value != 0f) ? (value * 100) + "%" : value.ToString();
            }
            else
            {
                var modifyMinValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MinValue);

                var modifyMaxValue = GetUpGradePropertyValue(forgeLv, kvp.Value.MaxValue);

                var temp = modifyMinValue <= 1f && modifyMinValue != 0f ? (modifyMinValue * 100) + "%" : modifyMinValue.ToString();
                var temp2 = modifyMaxValue <= 1f && modifyMaxValue != 0f ? (modifyMaxValue * 100) + "%" : modifyMaxValue.ToString();
                n.text = temp + "-" + temp2;
            }
        }
        // The two scroll views are reset only outside limited-time mode, which is also the only
        // mode that uses Grid2.
        if (isLimitTimeGoods())
        {
            Grid1.Reposition();
        }
        else
        {
            Grid1.Reposition();
            Grid2.Reposition();
            m_name_1.GetComponent<UIScrollView>().ResetPosition();
            m_name_2.GetComponent<UIScrollView>().ResetPosition();
        }
    }
    /// <summary>
    /// 初始化升星
    /// </summary>
    /// <param name="goodId"></param>
    public void InitStarItem(int goodId)
    {
        // Walks the item's star rows in table order. Each row adds one star item, and the rows for
        // the current and next star also fill the percent labels and the cost. Example: with
        // forgeStar 2, and StarParam 1.5 on row 2 and 2 on row 3, the labels read "150%" and
        // "200%".
        ListView<OutFitStarVO> listVo = GetStarVo(goodId);
        StateItemGrid.Clear();
        m_SLabel.text = "0";
        m_TLabel.text = "0";
        int index = 0;

        foreach (OutFitStarVO vo in listVo)
        {
            int level = vo.StarLevel;
            if (level == forgeStar)
            {
                m_SLabel.text = (vo.StarParam * 100) + "%";
            }
            // At star 0 the current multiplier is always shown as 100%, whatever row 0 would hold.
            if (forgeStar == 0)
            {
                m_SLabel.text = 100 + "%";
            }
            if (level == forgeStar + 1)
            {
                m_TLabel.text = (vo.StarParam * 100) + "%";
                if (vo.MoneyCost > Global.Data.roleData.Money1)
                {
                    m_UpStarCostMoney.text = "[f94f4f]" + vo.MoneyCost + "[-]";
                }
                else
                {
                    m_UpStarCostMoney.text = "[ffffff]" + vo.MoneyCost + "[-]";
                }

                UpStarCostMoney = vo.MoneyCost;

                // InitCost runs only for the next-star row. At the top star there is no such row,
                // and isCanUpStar keeps its last value.
                InitCost(vo);
                m_UpCost.Reposition();
            }


            // This test uses a literal 5. At that star, the next label and the arrow are hidden.
            if (forgeStar == 5)
            {
                m_SLabel.text = vo.StarParam <= 0 ? "0" : (vo.StarParam * 100) + "%";
                m_TLabel.gameObject.SetActive(false);
                m_UpStar.transform.Find("SpriteArrow").gameObject.SetActive(false);
            }
            else
            {
                m_TLabel.gameObject.SetActive(true);
                m_UpStar.transform.Find("SpriteArrow").gameObject.SetActive(true);
            }

            // index counts rows from 1 in list order. It names the item and sets how many stars it
            // shows, regardless of the row's StarLevel.
            index++;
            InitStarAttrItem(index, vo, forgeStar);
        }
        StateItemGrid.Reposition();
        m_UpStarScrollView.ResetPosition();
    }

    private void InitStarAttrItem(int level, OutFitStarVO vo, int starLv)
    {
        GameObject item = NGUITools.AddChild(StateItemGrid.gameObject, m_UpStarItem);
        item.name = level.ToString();
        item.SetActive(true);
        // An item is lit once the current star reaches its position. With starLv 2, items 1 and 2
        // are lit and later items use the "Black" sprites.
        bool enable = starLv >= level;
        if (item != null)
        {
            InitItem(item, starLv, vo, enable, level);
        }
    }
    /// <summary>
    /// 初始化升星属性item
    /// </summary>
    /// <param name="go"></param>
    /// <param name="level"></param>
    /// <param name="enable"></param>
    private void InitItem(GameObject go, int level, OutFitStarVO vo, bool enable, int index)
    {
        // Callers pass the current star as level and the item's position as index. Enabled and
        // disabled rows differ only in sprite names and label colors.
        UISprite sprite = go.transform.Find(LiuGuangIcon).GetComponent<UISprite>();
        if (sprite == null || vo == null)
        {
            return;
        }
        if (enable )
        {
            sprite.spriteName = GetSpriteName(vo);
        }
        else
        {
            sprite.spriteName = GetSpriteName(vo) + "Black";
        }

        // The first index children of "Astar", named "1" to "n", show a star sprite; the rest are
        // hidden. Item 3 therefore shows three stars.
        GameObject star = go.transform.Find("Astar").gameObject;
        for (int i = 1; i <= star.transform.childCount; i++)
        {

            GameObject stargo = star.transform.Find(i.ToString()).gameObject;
            if (enable)
            {
                if (i <= index)
                {
                    stargo.GetComponent<UISprite>().spriteName = "JingLing_StarBig01";
                }
                else
                {
                    stargo.gameObject.SetActive(false);
                }
            }
            else
            {
                if (i <= index)
                {
                    stargo.GetComponent<UISprite>().spriteName = "JingLing_StarLittle01Black";
                }
                else
                {
                    stargo.gameObject.SetActive(false);
                }
            }
        }
        UIGrid grid = go.transform.Find("Grid").GetComponent<UIGrid>();
        if (vo != null)
        {
            // StarProperty is a list of "field,value" entries joined by '|'. With fewer than three
            // entries, the last entry's field name and value fill the left label, and the center
            // label is hidden.
            string[] _str = vo.StarProperty.Split('|');
            UILabel left = grid.transform.Find(n_name_3_Item).GetComponent<UILabel>();
            UILabel center = grid.transform.Find(n_name_4_Item).GetComponent<UILabel>();
            center.gameObject.SetActive(true);
            left.gameObject.SetActive(true);
            string type = string.Empty;
            string propValue = string.Empty;
            if (_str.Length >= 3)
            {
            }
            else
            {
                for (int i = 0; i < _str.Length; i++)
                {
                    type = RoleTipVO.GetNameByZiDuan(_str[i].Split(',')[0]);
                    propValue = _str[i].Split(',')[1];
                }
                center.gameObject.SetActive(false);
            }
            if (enable)
            {
                center.text = string.Empty;
                // Only the fifth item, when enabled, adds the LiuGuangName line to the center
                // label.
                if (index == 5)
                {
                    center.text = Localization.Get("STR_JIHUOLIUGUANG372") + "[7ae47a]" + vo.LiuGuangName + "[-]";
                }
                left.text = "[8dacc8]" + type + "[-]" + "+" + "[FFFFFF]" + propValue + "[-]";
            }
            else
            {
                left.text = "[8E8E8FFF]" + type + ":" + "+" + propValue + "[-]";
            }
        }
        grid.Reposition();
    }

    private string GetSpriteName(OutFitStarVO vo)
    {
        // Only the first comma field of StarProperty picks the icon; any unrecognised field falls
        // back to the default sprite.
        string behaveType = vo.StarProperty.Split(',')[0];
        switch (behaveType)
        {
            case "AddAttack":
                return "JingLing_001";
            case "MaxLifeV":
                return "JingLing_003";
            case "AddDefense":
                return "JingLing_002";
            default:
                return "JingLing_004";
        }
    }
    /// <summary>
    /// 初始化消耗品
    /// </summary>
    /// <param name="cost"></param>
    private void InitCost(OutFitStarVO cost)
    {
        // Builds one icon per "itemId,count" entry of the next star's cost. It also recomputes
        // isCanUpStar, which ends true only if every entry is covered. Example: for "A,3|B,1" with
        // 5 of A and 0 of B, the result is false.
        m_UpCost.Clear();
        bool isEnough = true;
        string itemCode = cost.StarCost;
        if (string.IsNullOrEmpty(itemCode))
        {
            UnityEngine.Debug.LogError("OutFitStarVO StarCost 不能为空");
            return;
        }
        string[] tempArr = itemCode.Split('|');
        for (int i = 0; i < tempArr.Length; i++)
        {
            GoodsIcon goodIcon = GoodIconManager.GetGoodsIcon();
            if (goodIcon != null)
            {
                // int.Parse is used here, unlike SafeConvertToInt32 elsewhere, so a non-numeric id
                // or count throws.
                var temp = GoodsManager.GetGoodsDataByID(int.Parse(tempArr[i].Split(',')[0]));
                if (temp != null)
                {
                    int count = temp.GCount;
                    // A new GoodsData is built that carries only the owned count and the goods id,
                    // so the icon does not hold the bag's own object.
                    temp = new GoodsData();
                    temp.GCount = count;
                }
                else
                {
                    temp = new GoodsData();
                    temp.GCount = 0;
                }
                temp.GoodsID = int.Parse(tempArr[i].Split(',')[0]);
                goodIcon.goodsData = temp;
                goodIcon.NeedGoodsCount = int.Parse(tempArr[i].Split(',')[1]);
                goodIcon.TipType = 1;
                // The click handler captures goodIcon. ClearGoodsIcon removes it again before the
                // icon is given back.
                goodIcon.OnMouseButtonUp = delegate (GameObject mg)
                {
                    //打开Tip
                    Super.ShowGuideWindow(goodIcon.goodsData.GoodsID);
                };
                if (goodIcon.NeedGoodsCount <= GetGoodsNum(temp.GoodsID))
                {
                    isCanUpStar = true;
                }
                else
                {
                    isCanUpStar = false ;
                }
                // isEnough only ever moves from true to false, so one short entry decides the
                // final flag even if later entries are covered.
                if (!isCanUpStar)
                {
                    isEnough = isCanUpStar;
                }
                // Every created icon is recorded so that OnDestroy can release it.
                ManagerIcons.Add(goodIcon);
            }
            goodIcon.SetPartent(m_UpCost.transform);
            m_UpCost.Reposition();
            goodIcon.transform.localPosition = new Vector3(0, -7.8f, 0);
            goodIcon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        isCanUpStar = isEnough;
    }

    public int GetGoodsNum(int goodId)
    {
        //遍历所有物品的总数
        int sum = GoodsManager.GetTotalGoodsCountByID(goodId);
        return sum;
    }
    /// <summary>
    /// 可以升星
    /// </summary>
    /// <param name="id">goodId</param>
    /// <param name="num">需要道具数量</param>
    private bool IsUpStarEnough(int id, int num)
    {
        int sum = GoodsManager.GetTotalGoodsCountByID(id);
        if (sum >= num)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 清除物品
    /// </summary>
    private void ClearGoodsIcon()
    {
        // The click handlers are cleared before each icon is handed to
        // GoodIconManager.ReleaseGoodsIcon. The list is then emptied.
        GoodsIcon goodIcon = null;
        for (int i = 0; i < ManagerIcons.Count; i++)
        {
            goodIcon = ManagerIcons[i];
            if (goodIcon != null)
            {
                goodIcon.OnMouseButtonUp = null;
                GoodIconManager.ReleaseGoodsIcon(goodIcon);
            }
        }
        ManagerIcons.Clear();
    }

    /// <summary>
    /// 设置星星数
    /// </summary>
    /// <param name="level"></param>
    /// <param name="go"></param>
    private void SetStarNum(int level, GameObject go)
    {
        int childCount = go.transform.childCount;
        for (int i = 1; i <= childCount; i++)
        {
            UISprite sprite = go.transform.Find(i.ToString()).GetComponent<UISprite>();
        }
    }
    /// <summary>
    /// 设置升星属性
    /// </summary>
    /// <param name="level"></param>
    /// <param name="go"></param>
    private void SetStarDes(int level, GameObject go, int value, string des)
    {
        UILabel left = go.GetComponent<UILabel>();
        left.text = des;

    }
    /// <summary>
    /// 获取升星数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private ListView<OutFitStarVO> GetStarVo(long id)
    {
        // Returns an empty list whenever m_good is null, even if id is valid. The red-point
        // helpers see no star rows until an item has been loaded.
        ListView<OutFitStarVO> vo = new ListView<OutFitStarVO>();
        if (m_good != null)
        {
            vo = OutFitStarVO.GetDataListById(id);
            return vo;
        }
        return vo;
    }

    //设置等级
    private void RefrshGradeItem(int id, int lv)
    {
        forgeLv = lv;
    }

    private OutFitVO GetVo(int id = 0)
    {
        OutFitVO outFit = null;

        // m_good's GoodsID takes precedence, so the id argument is only used when no item is
        // loaded.
        if (m_good != null)
        {
            outFit = OutFitVO.GetOutFitVOByGoodID(m_good.GoodsID);
        }
        else
        {
            outFit = OutFitVO.GetOutFitVOByGoodID(id);
        }

        return outFit;
    }

    private string GetPropertyUp(OutFitVO vo)
    {
        // An empty string makes SplitStr or SplitBaseStr return an empty dictionary.
        if (vo != null)
        {
            return vo.PropertyUp;
        }
        return string.Empty;
    }

    private string GetProperty(OutFitVO vo)
    {
        if (vo != null)
        {
            return vo.ProPerty;
        }
        return string.Empty;
    }

    /// <summary>
    /// 单级时装数值分解
    /// </summary>
    /// <param name="str"></param>
    private DictionaryView<int, CombineProperty> SplitStr(string str)
    {
        // Parses "id,attr,score" entries joined by '|'. Paired ids are merged into one row each:
        // 3/4 under 98, 5/6 under 99, 7/8 under 95 and 9/10 under 96. Every other id is copied
        // with min equal to max and an empty state. Example: "3,2,10|4,5,20|1,100,7" yields key 98
        // with min 2 and max 5, and key 1 with 100 to 100.
        if (PropertyUp.Count > 0)
        {
            PropertyUp.Clear();
        }
        if (string.IsNullOrEmpty(str))
        {
            return new DictionaryView<int, CombineProperty>();
        }
        string[] strArr = str.Split('|');
        foreach (string cam in strArr)
        {
            string[] _str = cam.Split(',');
            PropertyUp.Add(int.Parse(_str[0]), new propertyRate(float.Parse(_str[1]), float.Parse(_str[2])));
        }
        DictionaryView<int, propertyRate>.Enumerator iter = PropertyUp.GetEnumerator();

        DictionaryView<int, CombineProperty> dic = new DictionaryView<int, CombineProperty>();
        while (iter.MoveNext())
        {
            // For a pair, the first half to arrive creates the row with 0 for the other side, and
            // the second half fills that side in. A repeat of the same half is logged and ignored.
            switch (iter.Current.Key)
            {
                //处理防御
                #region - 防御 -
                case 3:
                    if (dic.ContainsKey(98))
                    {
                        if (dic[98].state.Equals("MinDefense"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[98] = new CombineProperty(98, iter.Current.Value.Attr, dic[98].MaxValue, iter.Current.Value.score, dic[98].MaxScore, "MinDefense");
                        }
                    }
                    else
                    {
                        dic.Add(98, new CombineProperty(98, iter.Current.Value.Attr, 0, iter.Current.Value.score, 0, "MinDefense"));
                    }
                    break;
                case 4:

                    if (dic.ContainsKey(98))
                    {
                        if (dic[98].state.Equals("MaxDefense"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[98] = new CombineProperty(98, dic[98].MinValue, iter.Current.Value.Attr, dic[98].MinScore, iter.Current.Value.score, "MaxDefense");
                        }
                    }
                    else
                    {
                        dic.Add(98, new CombineProperty(98, 0f, iter.Current.Value.Attr, 0, iter.Current.Value.score, "MaxDefense"));
                    }
                    break;
                //处理魔防
                case 5:

                    if (dic.ContainsKey(99))
                    {
                        if (dic[99].state.Equals("MinMDefense"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[99] = new CombineProperty(99, iter.Current.Value.Attr, dic[99].MaxValue, iter.Current.Value.score, dic[99].MinScore, "MinMDefense");
                        }
                    }
                    else
                    {
                        dic.Add(99, new CombineProperty(99, iter.Current.Value.Attr, 0, iter.Current.Value.score, 0, "MinMDefense"));
                    }
                    break;
                case 6:

                    if (dic.ContainsKey(99))
                    {
                        if (dic[99].state.Equals("MaxMDefense"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[99] = new CombineProperty(99, dic[99].MinValue, iter.Current.Value.Attr, dic[99].MinScore, iter.Current.Value.score, "MaxMDefense");
                        }
                    }
                    else
                    {
                        dic.Add(99, new CombineProperty(99, 0f, iter.Current.Value.Attr, 0f, iter.Current.Value.score, "MaxMDefense"));
                    }
                    break;
                #endregion

                #region - 攻击 -
                //attack
                case 7:
                    if (dic.ContainsKey(95))
                    {
                        if (dic[95].state.Equals("MinAttack"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[95] = new CombineProperty(95, iter.Current.Value.Attr, dic[95].MaxValue, iter.Current.Value.score, dic[95].MaxScore, "MinAttack");
                        }
                    }
                    else
                    {
                        dic.Add(95, new CombineProperty(95, iter.Current.Value.Attr, 0, iter.Current.Value.score, 0, "MinAttack"));
                    }
                    break;
                case 8:

                    if (dic.ContainsKey(95))
                    {
                        if (dic[95].state.Equals("MaxAttack"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[95] = new CombineProperty(95, dic[95].MinValue, iter.Current.Value.Attr, dic[95].MinScore, iter.Current.Value.score, "MaxAttack");
                        }
                    }
                    else
                    {
                        dic.Add(95, new CombineProperty(95, 0, iter.Current.Value.Attr, 0, iter.Current.Value.score, "MaxAttack"));
                    }
                    break;

                case 9:

                    if (dic.ContainsKey(96))
                    {
                        if (dic[96].state.Equals("MinMAttack"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[96] = new CombineProperty(96, iter.Current.Value.Attr, dic[96].MaxValue, iter.Current.Value.score, dic[96].MinScore, "MinMAttack");
                        }
                    }
                    else
                    {
                        dic.Add(96, new CombineProperty(96, iter.Current.Value.Attr, 0, iter.Current.Value.score, 0, "MinMAttack"));
                    }
                    break;
                case 10:

                    if (dic.ContainsKey(96))
                    {
                        if (dic[96].state.Equals("MaxMAttack"))
                        {
                            Debug.Log("表里配有重复属性");
                        }
                        else
                        {
                            dic[96] = new CombineProperty(96, dic[96].MinValue, iter.Current.Value.Attr, dic[96].MinScore, iter.Current.Value.score, "MaxMAttack");
                        }
                    }
                    else
                    {
                        dic.Add(96, new CombineProperty(96, 0, iter.Current.Value.Attr, 0, iter.Current.Value.score, "MaxMAttack"));
                    }
                    break;
                default:
                    // A key that appears here directly, rather than through a pair, is added with
                    // Add, so its id must not already be in dic.
                    dic.Add(iter.Current.Key, new CombineProperty(iter.Current.Key, iter.Current.Value.Attr, iter.Current.Value.Attr, iter.Current.Value.score, iter.Current.Value.score, string.Empty));
                    break;
                #endregion
            }

        }
        iter.Dispose();
        return dic;
    }

    private Dictionary<int, float> SplitBaseStr(string str)
    {
        if (BaseProperty.Count > 0)
        {
            BaseProperty.Clear();
        }
        if (string.IsNullOrEmpty(str))
        {
            return BaseProperty;
        }
        string[] strArr = str.Split('|');
        foreach (string cam in strArr)
        {
            string[] _str = cam.Split(',');
            // Each entry must have at least an id and a value. The method returns the shared
            // BaseProperty field, not a copy.
            BaseProperty.Add(int.Parse(_str[0]), float.Parse(_str[1]));
        }

        return BaseProperty;
    }

    private string GetUpGradePropertyName(int id)
    {
        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);
        // Ids 3 and 4 borrow the name from entry 98, matching how SplitStr merges them. A missing
        // entry shows "no property".
        if (id == 3 || id == 4)
        {
            vo = ConfigVO<RoleTipVO>.Instance.GetData(98);
        }
        if (vo != null)
        {
            return vo.Name;
        }
        return "no property";
    }
    /// <summary>
    /// 获取属性
    /// </summary>
    /// <param name="lv">质核等级</param>
    /// <param name="scoreRate">评分系数</param>
    private float GetUpGradePropertyValue(int lv, float scoreRate)
    {
        // The star multiplier comes from the row whose StarLevel equals forgeStar; the lv argument
        // plays no part in it. At star 0 the multiplier stays 1. Example: forgeStar 2 with
        // StarParam 1.5, lv 10 and scoreRate 0.5 gives 7.5, returned as 8.
        int level = 0;
        float starRate = 1f;
        float value = 0;
        if (forgeStar == 0)
        {
            level = 1;
        }
        else
        {
            level = forgeStar;
        }
        if (m_good != null)
        {
            if (forgeStar != 0)
            {
                ListView<OutFitStarVO> vos = OutFitStarVO.GetDataListById(m_good.GoodsID);
                for (int i = 0; i < vos.Count; i++)
                {
                    if (vos[i].StarLevel == level)
                    {
                        starRate = vos[i].StarParam;
                    }
                }
            }
        }
        // A zero level or a zero rate returns 0. The display code shows that as a plain "0", not a
        // percentage.
        if (lv != 0 && scoreRate != 0)
        {
            // A scaled value above one is rounded up to the next whole number whenever it has any
            // fraction. Example: lv 3, scoreRate 1.5, starRate 1 gives 4.5, shown as 5. A fraction
            // below one, such as 0.25 at level 1, is a percentage and is kept, shown as 25%.
            value = (lv * scoreRate) * starRate;
            value = value > 1 && value - (int)value > 0 ? ((int)value + 1) : value;
            return value;
        }
        return 0f;
    }

    private int GetCEValue(int lv, int rateCe)
    {
        return lv * rateCe;
    }
    /// <summary>
    /// 设置流光icon解锁条件
    /// </summary>
    /// <param name="gd"></param>
    private void SetLiuGuangIcon(GoodsData gd)
    {
        // gd must be non-null. The first pass gives the icon its locked look for any row that has
        // a LiuGuangId. The second pass unlocks it when the item's current star equals such a
        // row's StarLevel. Later matching rows overwrite earlier ones.
        ListView<OutFitStarVO> vos = OutFitStarVO.GetDataListById(gd.GoodsID);
        for (int i = 0; i < vos.Count; i++)
        {
            if (!vos[i].LiuGuangId.Equals(string.Empty))
            {
                m_LiuGuangLock.gameObject.SetActive(true);
                m_LiuGuangIcon.spriteName = "WaiGuanStreamer_1";
                m_frame.spriteName = "jinengkuang";
                UILabel noWaiGuangDesNew = m_frame.transform.Find(NoWaiGuanDes).GetComponent<UILabel>();
                noWaiGuangDesNew.gameObject.SetActive(true);
                m_activeLab.gameObject.SetActive(false);
                m_LiuGuangName.text = Global.GetLang(vos[i].LiuGuangName);
            }
        }
        for (int i = 0; i < vos.Count; i++)
        {
            if (gd.Forge_Star == vos[i].StarLevel && !vos[i].LiuGuangId.Equals(string.Empty))
            {
                m_LiuGuangLock.gameObject.SetActive(false);
                m_LiuGuangIcon.spriteName = "WaiGuanStreamer_1";
                m_LiuGuangIcon.alpha = 1.0f;
                m_frame.spriteName = "XuanZhong_AoYi";
                m_activeLab.text = Localization.Get("STR_SHIYONGZHONG373");
                m_activeLab.gameObject.SetActive(true);
                UILabel noWaiGuangDes = m_frame.transform.Find(NoWaiGuanDes).GetComponent<UILabel>();
                noWaiGuangDes.gameObject.SetActive(false);
                m_LiuGuangName.text = Global.GetLang(vos[i].LiuGuangName);
            }
        }

    }

    private void SetCostState(bool visible)
    {
        // All cost widgets and the star button are switched together.
        m_Sprite1.gameObject.SetActive(visible);
        m_Sprite2.gameObject.SetActive(visible);
        m_Sprite3.gameObject.SetActive(visible);
        m_Label1.gameObject.SetActive(visible);
        m_UpCost.gameObject.SetActive(visible);
        m_UpStarCostMoney.transform.parent.gameObject.SetActive(visible);
        m_UpStarBtn.transform.gameObject.SetActive(visible);
    }

    #endregion

    private OutFitLevelCostVO GetCostVo(int lv)
    {
        // Cost rows are keyed by target level, so callers pass forgeLv + 1 to get the price of the
        // next level.
        OutFitLevelCostVO vo = OutFitLevelCostVO.GetDataByID(lv);
        return vo;
    }


    private void OnDestroy()
    {
        // Releases every cost icon that InitCost created.
        ClearGoodsIcon();
    }
}
