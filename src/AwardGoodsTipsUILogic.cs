/*
 * Shows a reward popup for a NotifyMsgWithGoodsData message, with one goods icon per entry. For
 * some tower message types, InitData rewrites the title from the colon-separated fields of param1
 * and puts the experience and coin amounts at the front of the list. Ten entries or fewer are
 * placed straight into the grid. Longer lists go into ten reusable tween slots that ShowGoodsData
 * fills one page at a time, chaining each page to the end of the previous page's animations.
 * OnUILoadFinish fetches the view's tweens that ShowGoodsData drives, and Update forces those
 * tweens to their end five seconds after load.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Data;
using UnityEngine;
using RalroTia;


public class AwardGoodsTipsUILogic : SelroRel
{
    private const string tip = "tip";
    private const string ButtonOk = "ButtonOk";
    private const string IconContainer = "IconContainer";
    private const string n_titleLb = "titleLb";
    private const string GaoPingZhiEffectContainer = "GaoPingZhiEffectContainer";
    private const string RenWuJiangLiGaoPinZhi_effect = "RenWuJiangLiGaoPinZhi_effect";
    private const string tweenScaleItem = "tweenScaleItem";
    /// <summary>
    /// Number of tween slots, and so the number of items per page, when the list is paged.
    /// </summary>
    public const int PageCount = 10;
    private GameObject m_tip;
    private TMButton m_ButtonOk;
    private UIGrid m_IconContainer;
    private UILabel m_titleLb;
    private UIGrid m_GaoPingZhiEffectContainer;
    private GameObject m_RenWuJiangLiGaoPinZhi_effect;
    private GameObject m_tweenScaleItem;
    //缓存指定打开界面需要传递的参数
    private NotifyMsgWithGoodsData dataList = null;
    private List<GoodsIcon> listIcon = new List<GoodsIcon>();
    /// <summary>
    /// Index of the next page ShowGoodsData fills. Each call increases it by one.
    /// </summary>
    private int page = 0;

    /// <summary>
    /// When set, the OK button calls this instead of closing the window.
    /// </summary>
    public DPSelectedItemEventHandler DPSelectedItem;

    private List<TweenScale> mScaleList = new List<TweenScale>();
    private TweenPosition mViewTP;
    private TweenAlpha mViewTA;
    private TweenAlpha mContainerTA;
    private GameObject mView;
    /// <summary>
    /// Time the UI finished loading. Zero means Update has nothing left to do.
    /// </summary>
    private float startTime = 0;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_AWARDGOODSTIPS_PATH);
        OpenForm();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// The whole list is shown as it stands after the tower entries are added. A null message or an
    /// empty list closes the window instead.
    /// </summary>
    public void InitData(NotifyMsgWithGoodsData data)
    {
        if (data != null && !string.IsNullOrEmpty(data.param1))
        {
            switch ((MsgWithGoodsType)data.index)
            {
                case MsgWithGoodsType.ShiLuoZhiTa:
                case MsgWithGoodsType.ClimbingTower:
                case MsgWithGoodsType.KuaFuBabelTower:
                    string towerTypeStr = string.Empty;
                    // Index 24 uses a fixed localized name. The other tower types get their name
                    // from ClimbingTowerDataManager.
                    if (data.index == 24)
                    {
                        towerTypeStr = Localization.Get("STR_WANMOTA443");
                    }
                    else
                    {
                        towerTypeStr = ClimbingTowerDataManager.GetClimbTowerName((MsgWithGoodsType)data.index);
                    }
                    // Example: "3:5:100:20" gives a title with 3 and 5 in the two-number format.
                    // It then puts coin 20 at index 0 and experience 100 after it. Equal first
                    // fields, as in "4:4", use the single-number format instead.
                    var strArgs = data.param1.Split(':');
                    if (m_titleLb != null)
                    {
                        if (string.Equals(strArgs[0], strArgs[1]))
                        {
                            m_titleLb.text = string.Format(Localization.Get("STR_CENGJIANGLI308"), towerTypeStr, strArgs[0]);
                        }
                        else
                        {
                            m_titleLb.text = string.Format(Localization.Get("STR_CENGJIANGLI309"), towerTypeStr,
                                                            strArgs[0], strArgs[1]);
                        }
                    }
                    // The list is created if missing so the currency entries have somewhere to go.
                    if(data.goodsDataList == null)
                        data.goodsDataList = new List<GoodsData>();
                    int exp = Global.SafeConvertToInt32(strArgs[2]);
                    int tongqian = Global.SafeConvertToInt32(strArgs[3]);
                    if (exp > 0)
                    {
                        GoodsData expData = new GoodsData();
                        expData.GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.Exp);
                        expData.GCount = exp;
                        data.goodsDataList.Insert(0, expData);
                    }
                    if(tongqian > 0)
                    {
						GoodsData tqData = new GoodsData();
						tqData.GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.TongQian);
						tqData.GCount = tongqian;
						// This insert runs after the experience insert, so coin ends up ahead of
						// experience.
						data.goodsDataList.Insert(0, tqData);
                    }
                    break;
                default:
                    break;
            }
        }

        if (data == null || data.goodsDataList == null || data.goodsDataList.Count == 0)
        {
            Close();
            return;
        }
        dataList = data;
        page = 0;

        // Above ten items, ten slots are cloned from m_tweenScaleItem. Each slot's delay is the
        // template delay times its index, so the slots scale in one after another.
        if (data.goodsDataList.Count > PageCount)
        {
            MUDebug.LogError("获取物品个数是" + data.goodsDataList.Count);
            var tweenScale = m_tweenScaleItem.GetComponent<TweenScale>();
            mScaleList.Clear();
            for (int i = 0; i < PageCount; i++)
            {
                if (m_IconContainer != null)
                {
                    GameObject item = NGUITools.AddChild(m_IconContainer.gameObject, m_tweenScaleItem);
                    TweenScale newTs = item.GetComponent<TweenScale>();
                    newTs.duration = tweenScale.duration;
                    newTs.delay = tweenScale.delay * i;
                    mScaleList.Add(newTs);
                }
            }
            ShowGoodsData();
        }
        else
        {
            for (int i = 0; i < data.goodsDataList.Count; i++)
            {
                GoodsIcon icon = GetGoodsItemIcon(data.goodsDataList[i]);
                if (icon != null)
                {
                    if (m_IconContainer != null)
                    {
                        icon.SetPartent(m_IconContainer.transform);

                        // Each item of Quality 3 or higher adds one copy of the high-quality
                        // effect.
                        if (data.goodsDataList[i].Quality >= 3)
                        {
                            NGUITools.AddChild(m_GaoPingZhiEffectContainer.gameObject, m_RenWuJiangLiGaoPinZhi_effect).SetActive(true);
                        }
                        // Icons are named by GoodsID.
                        icon.name = icon.goodsData.GoodsID.ToString();
                        //添加拖动控制
                        icon.gameObject.AddComponent<UIDragScrollView>();
                    }
                }
            }
            if (m_IconContainer != null)
                m_IconContainer.Reposition();
        }


        // Index 23 replaces any title with a fixed localized one.
        if (data.index == 23 && m_titleLb)
        {
            m_titleLb.text = Localization.Get("STR_HUODEJIANGLI1107");
        }
    }
    /// <summary>
    /// 每次显示10个，第一波显示完了之后切换下一波显示
    /// </summary>
    private void ShowGoodsData()
    {
        // Works only on the slots built in InitData's paged branch. It also needs the view tweens
        // from OnUILoadFinish.
        if (dataList == null || dataList.goodsDataList == null)
        {
            return;
        }
        ReleaseGoodIcons();
        int i = 0;
        int j = 0;
        // Example with 23 items: the calls fill items 0-9, then 10-19, then 20-22. On that last
        // page j ends at 3, so only slots 0-2 play and slots 3-9 are just reset.
        for (i = page * PageCount; i < dataList.goodsDataList.Count; i++, j++)
        {
            if (i >= dataList.goodsDataList.Count)
                break;
            if (j >= PageCount)
                break;
            GoodsIcon icon = GetGoodsItemIcon(dataList.goodsDataList[i]);
            if (icon != null)
            {
                icon.SetPartent(mScaleList[j].transform);
                if (dataList.goodsDataList[i].Quality >= 3)
                {
                    NGUITools.AddChild(m_GaoPingZhiEffectContainer.gameObject, m_RenWuJiangLiGaoPinZhi_effect).SetActive(
                        true);
                }
                listIcon.Add(icon);
                //添加拖动控制
                if (icon.GetComponent<UIDragScrollView>() == null)
                {
                    icon.gameObject.AddComponent<UIDragScrollView>();
                }
            }
        }
        m_IconContainer.Reposition();
        page++;

        mViewTA.ResetToBeginning();
        mViewTP.ResetToBeginning();
        mContainerTA.ResetToBeginning();
        m_IconContainer.GetComponent<UIWidget>().alpha = 1;
        for (int k = 0; k < mScaleList.Count; k++)
        {
            if (k < j)
            {
				mScaleList[k].ResetToBeginning();
                mScaleList[k].PlayForward();
            }
            else
            {
				mScaleList[k].ResetToBeginning();
            }
        }

        // Items remain only when all ten slots were filled, so the last slot's scale tween
        // finishing marks the end of this page. Both delegates are one-shot, so each page adds its
        // own.
        if (i < dataList.goodsDataList.Count)
        {
            EventDelegate.Add(mScaleList[mScaleList.Count - 1].onFinished, () =>
                {
                    mViewTP.PlayForward();
                    mViewTA.PlayForward();
                    EventDelegate.Add(mViewTA.onFinished, ShowGoodsData, true);
                }, true);
        }
        else
        {
            // On the last page the view tweens are destroyed and both alphas are forced to 1, so
            // the final items stay visible.
            mView.GetComponent<UIPanel>().alpha = 1;
			mViewTA.enabled = false;
            GameObject.Destroy(mViewTA);
			mViewTP.enabled = false;
            GameObject.Destroy(mViewTP);
            m_IconContainer.GetComponent<UIWidget>().alpha = 1;
        }
       
    }

    /// <summary>
    /// Binds the controls and wires OK to close, or to DPSelectedItem when that is set. If a
    /// GoodIconTip instance exists but is not open, TMUITool.UI is called for it. HideText then
    /// follows.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_tip = GetGameObject(tip);
        m_ButtonOk = GetTMButton(ButtonOk);
        m_IconContainer = GetGrid(IconContainer);
        m_GaoPingZhiEffectContainer = GetGrid(GaoPingZhiEffectContainer);
        m_RenWuJiangLiGaoPinZhi_effect = GetGameObject(RenWuJiangLiGaoPinZhi_effect);
        m_ButtonOk.MouseLeftButtonUp = (GameObject s) =>
        {
            if (DPSelectedItem == null)
            {
                Close();
                return;
            }
            this.DPSelectedItem(this, new DPSelectedItemEventArgs());
        };
        m_tweenScaleItem = GetGameObject(tweenScaleItem);
        m_titleLb = GetLabel(n_titleLb);

        {
            GoodIconTip uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
            if (uiLogic != null)
            {
                if (!uiLogic.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_GoodIconTip, false, false, true, true);
                }
            }
        }

        HideText();
    }

    /// <summary>
    /// Returns null for null data or for a GoodsID with no GoodVO, and callers skip null icons.
    /// Tapping an icon shows its goods tip with the SysGifts owner type.
    /// </summary>
    GoodsIcon GetGoodsItemIcon(GoodsData goodsData)
    {
        GoodsIcon icon = null;
        if (goodsData != null)
        {
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            if (goodVo == null)
            {
                MUDebug.LogError("找不到goodsData.GoodsID---" + goodsData.GoodsID);
                return null;
            }
            icon = GetGoodsIcon(null);
            icon.goodsData = goodsData;
            icon.OnMouseButtonUp = (GameObject s) =>
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData);
            };
        }
        return icon;
    }

    void Update()
    {
        // Runs once: after the tweens are forced to their end, startTime is set back to 0.
        if (startTime != 0 && Time.time - startTime > 5f)//剩余中最后一组物品超过五秒后NGUI会判定为鼠标移动
        {
            if (mViewTA != null)
                mViewTA.ResetToEnd();
            if (mViewTP != null)
                mViewTP.ResetToEnd();
            mContainerTA.ResetToEnd();
            startTime = 0;
        }
    }

    /// <summary>
    /// The container's parent is the view whose TweenAlpha and TweenPosition ShowGoodsData resets
    /// and plays.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RalroTiaManager.Instance.PlaySound("HUD_Game_GetAward");
        mView = m_IconContainer.transform.parent.gameObject;
        mViewTA = mView.GetComponent<TweenAlpha>();
        mViewTP = mView.GetComponent<TweenPosition>();
        mContainerTA = m_IconContainer.GetComponent<TweenAlpha>();

		// Moves the panel to z -1000.
		aTmUIPanel.transform.localPosition = new Vector3(0f , 0f , -1000f);

        startTime = Time.time;
    }

    /// <summary>
    /// If the GoodIconTip window is open, clears its TipsSender and calls TMUITool.UI for it. The
    /// local tip object is always hidden.
    /// </summary>
    public void HideText()
    {
        GoodIconTip uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
        if (uiLogic != null)
        {
            if (uiLogic.isOpen())
            {
                GoodIconTip.TipsSender = null;
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GoodIconTip, false, false, true, true);
            }
        }
        m_tip.SetActive(false);
    }

}
