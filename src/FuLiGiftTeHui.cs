/*
 * FuLiGiftTeHuiItemData resolves one discount pack's award record, and FuLiGiftTeHuiLogic drives
 * the full-screen discount-pack window. Open first makes sure the welfare parent panel is open,
 * then loads this window. InitializeComponent then builds one box per config pack and binds each
 * box's labels, images, reward icons and buy button. OnUILoadFinish asks the server for activity
 * 18. The reply arrives through the registered observer and is written into
 * FuLiGiftTeHuiItemDataList, which maps a box's position in the grid to a state; this map is
 * shared by the buy handler, RefreshBtnState and the reply handler. isLock blocks repeat purchases
 * until Close clears it.
 */
using System.Collections.Generic;

using System;
using System.Linq;
using Server.Data;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using Object = UnityEngine.Object;
using AldaRix.GameFramework.Logic;

public class FuLiGiftTeHuiItemData
{
    public int ID;
    public int btnState;

    #region VO数据
    /// <summary>
    /// The default -1 means "use the stored ID". Any other value overwrites ID first. The lookup
    /// goes through the config record under key 0 and returns null if that record, its map or the
    /// id is missing.
    /// </summary>
    public FuLiTeHuiLiBaoAwardVO GetStaticData(int id = -1)
    {
        if (id == -1)
        {
            id = ID;
        }
        else
        {
            ID = id;
        }

        FuLiTeHuiLiBaoVO a = ConfigVO<FuLiTeHuiLiBaoVO>.Instance.GetData(0);
        if (a != null)
        {
            if (a.AllItemVO != null)
            {
                if (a.AllItemVO.ContainsKey(id))
                {
                    return a.AllItemVO[id];
                }
            }
        }

        return null;

    }
    #endregion
}


public class FuLiGiftTeHuiLogic : SelroRel
{
    #region ui 组件
    protected const string n_BoxItem = "BoxItem";
    protected const string n_UpGrid = "UpGrid";
    protected const string n_BtnZhiGou = "BtnZhiGou";
    protected const string n_curIcon = "curIcon";
    protected const string n_zuanshisprite = "zuanshisprite";
    protected const string n_day = "day";
    protected const string n_zuanshiLAb = "zuanshiLAb";
    protected const string n_BtnLab = "BtnLab";
    protected const string n_BtnGetLab = "BtnGetLab";
    protected const string n_tx = "tx";
    protected const string n_yiwancheng = "yiwancheng";
    protected const string n_bgLeft = "bgLeft";
    protected const string n_Award = "Award";
    protected const string n_boxClose = "boxClose";
    protected const string n_boxOpen = "boxOpen";
    protected const string n_boxBg = "boxBg";
    protected const string n_valueLabel = "valueLabel";
    protected const string n_boxLabel = "boxLabel";
    #endregion

    /// <summary>
    /// The {0} placeholder is filled with a pack's Model, effect or ChongZhiID value to build the
    /// image path for the closed box, the opened box and the label.
    /// </summary>
    private const string TEHUI_IMAGE_PATH = "NetImages/GameRes/MU2Images/ChongZhiFuLi/{0}.png";

    /// <summary>
    /// These component fields are rebound per box by InitBoxItem and RefreshBtnState. After a loop
    /// they refer to the last box processed, not to any particular pack.
    /// </summary>
    protected GameObject m_BoxItem;
    protected UIGrid m_UpGrid;
    protected TMButton m_BtnZhiGou;
    protected UISprite m_curIcon;
    protected UISprite m_zuanshisprite;
    protected UILabel m_day;
    protected UILabel m_zuanshiLAb;
    protected UILabel m_BtnLab;
    protected UILabel m_BtnGetLab;
    protected GameObject m_tx;
    protected GameObject m_yiwancheng;
    protected GameObject m_bgLeft;
    protected UIGrid m_Award;
    protected ShowNetImage m_boxClose;
    protected ShowNetImage m_boxOpen;
    protected ShowNetImage m_boxBg;
    protected ShowNetImage m_valueLabel;
    protected ShowNetImage m_boxLabel;
    /// <summary>
    /// Set to true by the purchase confirmation callback and cleared in Close. While it is true, a
    /// buy click shows the busy hint instead of another confirmation.
    /// </summary>
    public bool isLock = false;
    /// <summary>
    /// Key is a box's sibling index in the up grid and value is the server state for that pack.
    /// InitPartData seeds each entry with 0, and RefreshBtnState treats any value above 1 as done.
    /// </summary>
    public Dictionary<int, int> FuLiGiftTeHuiItemDataList = new Dictionary<int, int>();

    /// <summary>
    /// UI窗口图层等级
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiGiftTeHui;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The reply to this query is delivered to the observer registered in RegisterSocketEvent.
        GameInstance.Game.QueryPayActiveInfo(Global.Data.roleData.RoleID, 18);
    }

    /// <summary>
    /// 注册网络通信处理函数: the packs' states (18:states) reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, e =>
        {
            // fields[0] is the activity type. The rest is passed on, so strArr[0] in
            // InitChongzhiFanliData is fields[1].
            if (Global.SafeConvertToInt32(e.fields[0]) == 18)
            {
                InitChongzhiFanliData(e.fields.Skip(1).ToArray());
            }
        });
    }

    public override void Open()//覆盖基类的方法
    {
        //先打开福利面板
        FuLiPartLogic fuliPartLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        // If the welfare parent panel isn't open, record this window as its default tab and open
        // the parent instead. This returns without loading this window's own UI.
        if (fuliPartLogic == null || !fuliPartLogic.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
            return;
        }

        m_bIsFullScreenUI = true;
        // An already open instance is closed first, so base.Open and the UI load run again from
        // scratch.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_GIFT_TEHUI);
        OpenForm();
    }

    /// <summary>
    /// InitPartData clones m_BoxItem under m_UpGrid, so both must be fetched before it runs.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_BoxItem = GetGameObject(n_BoxItem);
        m_UpGrid = GetGrid(n_UpGrid);
        InitPartData();
    }

    /// <summary>
    /// Binds the box's child components into the shared fields and wires its buy button. It then
    /// fills cost, price and images from the pack config, lays out the reward icons, and applies
    /// the current state.
    /// </summary>
    private void InitBoxItem(GameObject box)
    {
        m_BtnZhiGou = GetTMButton(n_BtnZhiGou, box);
        m_curIcon = GetSprite(n_curIcon, box);
        m_zuanshisprite = GetSprite(n_zuanshisprite, box);
        m_day = GetLabel(n_day, box);
        m_zuanshiLAb = GetLabel(n_zuanshiLAb, box);
        m_BtnLab = GetLabel(n_BtnLab, box);
        m_BtnGetLab = GetLabel(n_BtnGetLab, box);
        m_tx = GetGameObject(n_tx, box);
        m_yiwancheng = GetGameObject(n_yiwancheng, box);
        m_bgLeft = GetGameObject(n_bgLeft, box);
        m_Award = GetGrid(n_Award, box);
        m_boxClose = GetNetImage(n_boxClose, box);
        m_boxOpen = GetNetImage(n_boxOpen, box);
        m_boxBg = GetNetImage(n_boxBg, box);
        m_valueLabel = GetNetImage(n_valueLabel, box);
        m_boxLabel = GetNetImage(n_boxLabel, box);

        #region 事件注册

        // 购买
        m_BtnZhiGou.MouseLeftButtonUp = delegate (GameObject e)
        {
            // The sibling index is the key into the state map, the same position InitPartData used
            // when it seeded the entry.
            int index = box.transform.GetSiblingIndex();
            int btnType = FuLiGiftTeHuiItemDataList[index];

            int chongzhiId = 1;
            // InitPartData named the box after its pack's config ID, so parsing the name recovers
            // which pack was clicked.
            int.TryParse(box.name, out chongzhiId);
            FuLiTeHuiLiBaoVO vo = ConfigVO<FuLiTeHuiLiBaoVO>.Instance.GetData(0);
            if (vo != null && vo.AllItemVO != null && vo.AllItemVO.ContainsKey(chongzhiId))
            {
                FuLiTeHuiLiBaoAwardVO childVo = vo.AllItemVO[chongzhiId];
                if (childVo != null)
                {
                    // A confirmation appears only when the cost is positive and the role's money
                    // covers it. Any other case, including a cost of 0 or less, opens the guide
                    // for needing currency. For example, a cost of 300 with 250 money opens the
                    // guide.
                    if ((childVo.cost > 0) && (Global.Data.roleData.UserMoney >= childVo.cost))
                    {
                        if (!isLock)
                        {
                            // Confirming sets isLock and sends the claim request for activity 18
                            // with the pack's ID.
                            TMUITool.MessageBoxCanSelect((Localization.Get("STR_SHIFOUHUAFEIZUANSHI6016")),
                                (g) => { isLock = true; GameInstance.Game.GetChongZhiJiangLi(Global.Data.roleData.RoleID, 18, childVo.ID); },
                                null, MsgBoxUILogic.MsgBoxBtnType.All, 40, childVo.cost);
                        }
                        else
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_WORKBUSY"));
                        }
                    }
                    else
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                    }
                }
            }
        };
        #endregion

        int boxChongzhiId = 1;
        int.TryParse(box.name, out boxChongzhiId);
        FuLiTeHuiLiBaoVO temp = ConfigVO<FuLiTeHuiLiBaoVO>.Instance.GetData(0);
        if (temp != null)
        {
            FuLiTeHuiLiBaoAwardVO childVo = temp.GetChongZhiVOByID(boxChongzhiId);
            // Existing reward slots under the award grid are reused by position, and icons are
            // created only for rewards beyond that count.
            int maxCount = m_Award == null ? 0 : m_Award.transform.childCount;
            if (childVo != null)
            {
                m_day.text = childVo.ZhanShiJia.ToString();
                m_zuanshiLAb.text = childVo.cost.ToString();
                if (m_boxClose != null)//打开前
                {
                    m_boxClose.ShowImage(string.Format(TEHUI_IMAGE_PATH, childVo.Model));
                }
                if (m_boxOpen != null)//打开后
                {
                    m_boxOpen.ShowImage(string.Format(TEHUI_IMAGE_PATH, childVo.effect));
                }
                if (m_boxLabel != null)
                {
                    m_boxLabel.ShowImage(string.Format(TEHUI_IMAGE_PATH, childVo.ChongZhiID));
                }

                DictionaryView<int, GoodsData> goodsList = childVo.GetGoodsList();
                if (m_Award != null && goodsList != null)
                {
                    int index = 0;
                    DictionaryView<int, GoodsData>.Enumerator enumerator = goodsList.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        GoodsIcon icon = null;
                        GameObject reward;
                        if (maxCount > index)
                        {
                            reward = m_Award.transform.GetChild(index).gameObject;
                            if (reward != null && reward.GetComponent<GoodsIcon>())
                            {
                                icon = reward.GetComponent<GoodsIcon>();
                            }
                        }
                        else
                        {
                            icon = GetGoodsIcon(null);
                            icon.SetIconParent(m_Award.transform);
                        }
                        icon.goodsData = enumerator.Current.Value;
                        // The select sprite stays active but invisible (alpha 0). RefreshBtnState
                        // raises the alpha to 1 once the pack is done.
                        icon.CanNotUseSprite.spriteName = "bagGrid4_bak";
                        icon.SelectSprite.gameObject.SetActive(true);
                        icon.SelectSprite.spriteName = "WuPinKuang_Di01";
                        icon.SelectSprite.MakePixelPerfect();
                        icon.SelectSprite.alpha = 0;

                        // Makes sure the checkmark child exists and hides it until the pack is
                        // done.
                        UISprite sprite = InitDuiHao(icon);
                        if (sprite != null)
                        {
                            sprite.gameObject.SetActive(false);
                        }


                        // icon is declared inside the loop, so each handler shows the tip for its
                        // own reward.
                        icon.OnMouseButtonUp = delegate (GameObject s)
                        {
                            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, icon.goodsData);
                        };
                        ++index;
                    }
                    enumerator.Dispose();

                    if (m_Award.GetComponent<UIGrid>() != null)
                    {
                        // Exactly 4 rewards are laid out 2 per line as a 2x2 block, and any other
                        // count uses 3 per line. More than 6 rewards anchors the grid at the top,
                        // shifts it up by 30 and resets the parent scroll view. For example, 7
                        // rewards form 3 rows of up to 3, starting from the top.
                        if (goodsList.Count == 4)
                        {
                            m_Award.GetComponent<UIGrid>().maxPerLine = 2;
                        }
                        else
                        {
                            m_Award.GetComponent<UIGrid>().maxPerLine = 3;
                        }

                        if (goodsList.Count > 6)
                        {
                            m_Award.GetComponent<UIGrid>().pivot = UIWidget.Pivot.Top;
                            m_Award.transform.localPosition = new Vector3(0, 30, 0);
                            m_Award.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                        }
                        else
                        {
                            m_Award.transform.localPosition = Vector3.zero;
                            m_Award.GetComponent<UIGrid>().pivot = UIWidget.Pivot.Center;
                        }

                        m_Award.GetComponent<UIGrid>().repositionNow = true;
                    }
                }
            }


            // When called from InitPartData, this box's state entry is added only after this
            // method returns. The refresh therefore finds Count not above the index and leaves the
            // prefab visuals until the server reply arrives.
            RefreshBtnState(box);
        }
    }


    /// <summary>
    /// 刷新购买按钮状态
    /// </summary>
    /// <param name="box"></param>
    private void RefreshBtnState(GameObject box)
    {
        if (box != null)
        {
            #region 初始化
            // The components are fetched again from this box because the shared fields may still
            // point at another box.
            m_BtnZhiGou = GetTMButton(n_BtnZhiGou, box);
            m_curIcon = GetSprite(n_curIcon, box);
            m_zuanshisprite = GetSprite(n_zuanshisprite, box);
            m_day = GetLabel(n_day, box);
            m_zuanshiLAb = GetLabel(n_zuanshiLAb, box);
            m_BtnLab = GetLabel(n_BtnLab, box);
            m_BtnGetLab = GetLabel(n_BtnGetLab, box);
            m_tx = GetGameObject(n_tx, box);
            m_yiwancheng = GetGameObject(n_yiwancheng, box);
            m_bgLeft = GetGameObject(n_bgLeft, box);
            m_Award = GetGrid(n_Award, box);
            m_boxClose = GetNetImage(n_boxClose, box);
            m_boxOpen = GetNetImage(n_boxOpen, box);
            #endregion


            int index = box.transform.GetSiblingIndex();
            if (this.FuLiGiftTeHuiItemDataList != null && this.FuLiGiftTeHuiItemDataList.Count > index)
            {
                int getState = this.FuLiGiftTeHuiItemDataList[index];
                // A state above 1 counts as done. For example, state 2 hides the buy button and
                // closed box and shows the finished mark, the open box, the highlighted rewards
                // and their checkmarks. States 0 and 1 leave the pack purchasable.
                bool isDone = getState > 1;

                m_BtnZhiGou.gameObject.SetActive(!isDone);
                m_yiwancheng.gameObject.SetActive(isDone);
                if (m_boxClose != null)
                {
                    m_boxClose.gameObject.SetActive(!isDone);
                }
                if (m_boxOpen != null)
                {
                    m_boxOpen.gameObject.SetActive(isDone);
                }

                if (m_Award != null)
                {
                    for (int i = 0; i < m_Award.transform.childCount; i++)
                    {
                        GameObject reward = m_Award.transform.GetChild(i).gameObject;
                        if (reward != null && reward.GetComponent<GoodsIcon>())
                        {
                            GoodsIcon icon = reward.GetComponent<GoodsIcon>();
                            if (icon != null)
                            {
                                icon.SelectSprite.alpha = isDone ? 1 : 0;
                                // SelectDuiHao is the checkmark child that InitDuiHao creates.
                                Transform t = icon.transform.FindChild("SelectDuiHao");
                                if (t != null && t.gameObject.activeSelf != isDone)
                                {
                                    t.gameObject.SetActive(isDone);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void InitPartData()
    {
        FuLiTeHuiLiBaoVO vo = ConfigVO<FuLiTeHuiLiBaoVO>.Instance.GetData(0);
        if (vo == null || vo.AllItemVO == null)
        {
            return;
        }

        // The config map's enumeration order sets the box order. InitChongzhiFanliData matches
        // server states to boxes by that same position.
        DictionaryView<int, FuLiTeHuiLiBaoAwardVO>.Enumerator enumerator = vo.AllItemVO.GetEnumerator();

        //重置特惠数据
        this.FuLiGiftTeHuiItemDataList.Clear();

        //boxitem的预设为grid的子物件:已有的就直接组装数据,不够就添加，然后组装数据
        int maxCount = m_UpGrid.transform.childCount;
        int index = 0;
        while (enumerator.MoveNext())
        {
            FuLiTeHuiLiBaoAwardVO childVo = enumerator.Current.Value;
            GameObject box = null;
            if (maxCount > index)
            {
                box = m_UpGrid.transform.GetChild(index).gameObject;
            }
            else
            {
                // When the grid has fewer children than config entries, the box template is cloned
                // as a new child.
                box = NGUITools.AddChild(m_UpGrid.gameObject, m_BoxItem);
            }

            if (childVo != null)
            {
                if (box != null)
                {
                    box.name = childVo.ID.ToString();
                    this.InitBoxItem(box);
                }

                if (!this.FuLiGiftTeHuiItemDataList.ContainsKey(index))
                {
                    // A new box starts at state 0, which is not done.
                    this.FuLiGiftTeHuiItemDataList.Add(index, 0);
                }
            }
            ++index;
        }
    }

    /// <summary>
    /// With isInit true, it ensures a SelectDuiHao child exists and carries a checkmark sprite that
    /// borrows m_BgLeft's atlas. With isInit false, it resets the select sprite's depth to 108,
    /// destroys the checkmark and returns null.
    /// </summary>
    private UISprite InitDuiHao(GoodsIcon goodsIcon, bool isInit = true)
    {
        if (goodsIcon == null)
            return null;

        UISprite dhSprite = null;
        Transform t = goodsIcon.transform.FindChild("SelectDuiHao");
        if (isInit)
        {
            if (null == t)
            {
                GameObject go = new GameObject();
                t = go.transform;
                t.parent = goodsIcon.transform;
                t.localEulerAngles = Vector3.zero;
                t.localScale = Vector3.one;
                t.localPosition = Vector3.zero;
                t.name = "SelectDuiHao";
            }
            dhSprite = t.GetComponent<UISprite>();
            if (dhSprite == null)
            {
                dhSprite = t.gameObject.AddComponent<UISprite>();
                if (m_bgLeft != null && m_bgLeft.GetComponent<UISprite>() != null)
                    dhSprite.atlas = m_bgLeft.GetComponent<UISprite>().atlas;
                dhSprite.spriteName = "XuanZhongDuiGou";
                // Depths stack above the goods count. If GoodsNum has depth 10, the select sprite
                // gets 11 and the checkmark gets 12.
                goodsIcon.SelectSprite.depth = goodsIcon.GoodsNum.depth + 1;
                dhSprite.depth = goodsIcon.SelectSprite.depth + 1;
                dhSprite.MakePixelPerfect();
            }
        }
        else
        {
            goodsIcon.SelectSprite.depth = 108;
            if (null != t)
            {
                Object.Destroy(t.gameObject);
            }
        }

        return dhSprite;
    }



    /// <summary>
    /// strArr[0] holds comma-separated states in box order. For example, "0,2,1" gives index 0
    /// state 0, index 1 state 2 (done) and index 2 state 1. Entries that don't parse keep their
    /// previous value and don't trigger a refresh. Each parsed entry refreshes grid child i.
    /// </summary>
    public void InitChongzhiFanliData(string[] strArr)
    {
        string[] strBtnType = strArr[0].Split(',');
        int gState = 0;
        if (this.FuLiGiftTeHuiItemDataList == null)
        {
            this.FuLiGiftTeHuiItemDataList = new Dictionary<int, int>();
        }

        for (int i = 0; i < strBtnType.Length; i++)
        {
            if (int.TryParse(strBtnType[i], out gState))
            {
                if (this.FuLiGiftTeHuiItemDataList.ContainsKey(i))
                {
                    this.FuLiGiftTeHuiItemDataList[i] = gState;
                }
                else
                {
                    this.FuLiGiftTeHuiItemDataList.Add(i, gState);
                }

                GameObject go = m_UpGrid.transform.GetChild(i).gameObject;
                if (go != null)
                {
                    RefreshBtnState(go);
                }

            }
        }
    }

    public override void Close()
    {
        // Every managed icon has its checkmark removed and its select depth reset.
        for (int i = 0; i < ManagerIcons.Count; i++)
        {
            GoodsIcon icon = ManagerIcons[i];
            if (icon != null)
            {
                InitDuiHao(icon, false);
            }
        }

        // Clearing the lock lets the next opening start a purchase again.
        this.isLock = false;
        base.Close();
    }
}
