/*
 * Shows sweep rewards in a scrolling list, revealing them on a timer. A caller passes a queue of
 * AwardData to SetData and calls StartCount. Update then calls InvervalShow every DISPLAY_INTERVAL
 * seconds; each call dequeues up to StepPerCount entries, sums them with AwardData's + operator
 * and adds one row of staggered, animated reward icons to m_Grid. When the queue empties,
 * StopCount stops the timer, shows m_SweepOk and starts coroutines that recheck the scroll
 * position and hide m_SweepOk again. Subclasses override InvervalShow and reuse GetGoodGo,
 * GameObjectAnim, TweenFinish and the shared fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.UIEngine;

public class SweepResultUILogic : SelroRel
{
    /// <summary>
    /// Optional mapping from a map id to the step shown in row titles; when it is null,
    /// ShiLuoZhiTaInfoLogic.GetStepByID is used instead.
    /// </summary>
    public delegate int GetStepByFuBenIDHandler(int fubenID);
    public GetStepByFuBenIDHandler GetStepByFuBenID = null;
    public class AwardData
	{
		public int mapID;
		public int exp;
		public int money;
        public int lingLi;
		public bool isSuccess;
        public int YongZheBi;
        public int ShengWang;
        public int fuBenId;
        public int SweepTypes;
        public int RecNum;
        public int Quality;

        public Dictionary<int, List<GoodsData>> goodsDataDic;

        /// <summary>
        /// Groups goods by GoodsID. A new id gets a list holding that same GoodsData object. A
        /// repeated id with Categoriy below 33 is appended as a separate entry; any other category
        /// adds its GCount to the first entry, so counts 3 then 5 leave one entry of 8. The first
        /// item with no GoodVO config returns at once, dropping it and every later item in the
        /// list.
        /// </summary>
        public void AddGoods(List<GoodsData> datas)
        {
            if(goodsDataDic == null)
            {
                goodsDataDic = new Dictionary<int, List<GoodsData>>();
            }

            for(int i = 0; i < datas.Count; ++i)
            {
                GoodsData goodData = datas[i];
                GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
                if(goodVo == null)
                {
                    return;
                }
                if (!goodsDataDic.ContainsKey(goodData.GoodsID))
                {
                    goodsDataDic.Add(goodData.GoodsID, new List<GoodsData>() { goodData });
                    continue;
                }
               if(goodVo.Categoriy < 33)
               {
                   goodsDataDic[goodData.GoodsID].Add(goodData);
               }
               else
               {
                   goodsDataDic[goodData.GoodsID][0].GCount += goodData.GCount;
               }
            }
        }

        /// <summary>
        /// Builds a new AwardData: exp, money and lingLi are summed only when both sides are
        /// non-null, and the goods of each side are merged through AddGoods. Fields such as mapID,
        /// isSuccess and SweepTypes stay at their defaults, so InvervalShow tracks map ids
        /// separately.
        /// </summary>
        public static AwardData operator + (AwardData a, AwardData b)
        {
            AwardData r = new AwardData();
            if (a != null && b != null)
            {
                r.exp = a.exp + b.exp;
                r.money = a.money + b.money;
                r.lingLi = a.lingLi + b.lingLi;
            }

			r.goodsDataDic = new Dictionary<int, List<GoodsData>>();
            if(a != null && a.goodsDataDic != null)
            {
                foreach(var item in a.goodsDataDic)
                {
                    r.AddGoods(item.Value);
                }
            }
            if (b != null && b.goodsDataDic != null)
            {
                foreach (var item in b.goodsDataDic)
                {
                    r.AddGoods(item.Value);
                }
            }
            return r;
        }
    }
 

    /// <summary>
    /// Child names that OnUILoadFinish looks up once the prefab loads.
    /// </summary>
    protected const string n_BtnOK = "BtnOK";
    protected const string n_AwardItem = "AwardItem";
    protected const string n_ScrollView = "ScrollView";
    protected const string n_SweepOk = "SweepOk";
    protected const string n_Grid = "Grid";
    protected const string n_GoodIconObj = "GoodIconObj";

    protected TMButton m_BtnOK;
    protected GameObject m_AwardItem;
    protected GameObject m_GoodIconObj;
    protected GameObject m_SweepOk;
    protected UIScrollView m_ScrollView;
    protected UITable m_Grid;

    /// <summary>
    /// Unit text appended to row titles, read from localization when the instance is created.
    /// </summary>
    public string UnitStr = Localization.Get("STR_CENG5286");

    /// <summary>
    /// Pending entries; SetData swaps in the caller's own queue, which InvervalShow then empties
    /// with Dequeue.
    /// </summary>
    protected Queue<AwardData> m_AwardDatas = new Queue<AwardData>();
    protected float m_TimeDelta = 0f;
    protected bool m_CountTime = false;
    /// <summary>
    /// Grid content height at the previous scroll update, used to measure how much the list grew.
    /// </summary>
    protected float lastGridY;
    
    /// <summary>
    /// Number of entries merged into each row by the base display step.
    /// </summary>
    public int StepPerCount = 5;
    /// <summary>
    /// Static and not readonly, so a subclass can change it, and the change applies to every
    /// instance.
    /// </summary>
    protected static float DISPLAY_INTERVAL = 0.6f;
    protected static readonly float DELAY_INTERVAL = 0.1f;
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SweepResult;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Reopening an open window closes it first, which stops its coroutines, before the prefab is
    /// loaded again.
    /// </summary>
    public override void Open()
    {
        if(isOpen())
        {
            Close();
        }

        base.Open();
        this.LoadUIByPath(UIConst.UI_SWEEPRESULT_PATH);

        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        base.Close();
    }

    /// <summary>
    /// A failed load closes the window; on success nothing else happens here, and widgets are bound
    /// in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
    }

    /// <summary>
    /// Caches widgets by name and wires the OK button to close the window; bSuccess is not checked
    /// here.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnOK = GetTMButton(n_BtnOK);
        m_AwardItem = GetGameObject(n_AwardItem);
        m_GoodIconObj = GetGameObject(n_GoodIconObj);
        m_SweepOk = GetGameObject(n_SweepOk);
        m_ScrollView = GetUIScrollView(n_ScrollView);
        m_Grid = GetTable(n_Grid);

        m_BtnOK.MouseLeftButtonUp = OnBtnOKClick;

        m_BtnOK.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs at most one display step per frame and keeps the leftover time: with an interval of
    /// 0.6, a total of 0.65 fires a step and leaves 0.05, so the next step needs 0.55 more.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > DISPLAY_INTERVAL)
            {
                InvervalShow();
                m_TimeDelta -= DISPLAY_INTERVAL;
            }
        }
    }

    void OnBtnOKClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Resets the timer; with updateImmediately the first row appears now instead of after one
    /// interval.
    /// </summary>
    public void StartCount(bool updateImmediately=true)
    {
        m_CountTime = true;
        m_TimeDelta = 0.0f;
        if (updateImmediately)
        {
            InvervalShow();
        }
    }
    /// <summary>
    /// Checks the scroll position now and again 0.3 seconds later through DelayUpdatePos, and shows
    /// m_SweepOk for two seconds before DelayHideObj hides it.
    /// </summary>
    public void StopCount()
    {
        PosUpdate();
        m_CountTime = false;
        m_TimeDelta = 0.0f;
        m_SweepOk.SetActive(true);
       StartCoroutine( DelayUpdatePos(),"SweepResultUILogic.DelayUpdatePos",false);
       StartCoroutine(DelayHideObj(), "SweepResultUILogic.DelayHideObj", false);
    }
    IEnumerator DelayHideObj()
    {
        yield return new WaitForSeconds(2);
        m_SweepOk.SetActive(false);
    }
    protected IEnumerator DelayUpdatePos()
    {
        yield return new WaitForSeconds(0.3f);
        PosUpdate();
    }

    /// <summary>
    /// Clears the old queue and destroys the rows of a previous run, then keeps the caller's queue
    /// by reference and hides m_SweepOk.
    /// </summary>
    public void SetData(Queue<AwardData> datas)
    {
        m_AwardDatas.Clear();
        NGUITools.DestroyTabelChild(m_Grid);
        m_AwardDatas = datas;
        m_SweepOk.SetActive(false);
    }

    /// <summary>
    /// Merges up to StepPerCount entries into one row. Null entries are skipped, and minStep and
    /// maxStep keep the mapID of the first and last non-null entry. The loop breaks and StopCount
    /// runs once the queue empties, so a queue of 7 with StepPerCount 5 gives rows of 5 and 2.
    /// </summary>
    protected virtual void InvervalShow()
    {
        if (m_AwardDatas == null || m_AwardDatas.Count <= 0)
        {
            StopCount();
            return;
        }
        RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_GetAward");
        AwardData data = new AwardData();
        int minStep = -1; 
        int maxStep = -1;
        if (m_AwardDatas != null)
        {
            for (int i = 0; i < StepPerCount; i++)
            {
                var tempData = m_AwardDatas.Dequeue();
                if (tempData == null)
                {
                    continue;
                }
                if (minStep < 0)
                {
                    minStep = tempData.mapID;
                }
                maxStep = tempData.mapID;
                data += tempData;
                if (m_AwardDatas.Count <= 0)
                {
                    StopCount();
                    break;
                }
            }
        }
        

        GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_AwardItem);

        UILabel TitlLb = GetLabel("TitleLb", go);
        int mineStepShow = 0;
        int maxStepShow = 0;
        if(GetStepByFuBenID == null)
        {
            mineStepShow = ShiLuoZhiTaInfoLogic.GetStepByID(minStep);
            maxStepShow = ShiLuoZhiTaInfoLogic.GetStepByID(maxStep);
        }
        else
        {
            mineStepShow = GetStepByFuBenID(minStep);
            maxStepShow = GetStepByFuBenID(maxStep);
        }
        // One step is shown when both ends map to the same step, otherwise the range; UnitStr
        // follows in both cases.
        if (mineStepShow == maxStepShow)
        {
            TitlLb.text = string.Format(Localization.Get("STR_SAODANGHUODE317"), mineStepShow , UnitStr);
        }
        else
        {
            TitlLb.text = string.Format(Localization.Get("STR_SAODANGHUODE318"), mineStepShow, maxStepShow, UnitStr);
        }
         

        UIGrid gridShow = GetGrid(n_Grid, go);
        // Without an inner grid the row keeps only its title; icons, height and scrolling are
        // skipped.
        if (null == gridShow)
            return;

        GameObject awardWidget = GetGameObject("AwardWidget", go);
        UIWidget awardWidgetComponent = null;
        if (awardWidget != null)
        {
            awardWidgetComponent = awardWidget.GetComponent<UIWidget>();
        }

        int goodsCount = 0;
        if (data.exp > 0)
        {
            GoodsIcon expIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = 7002;
            goodsData.GCount = data.exp;
            expIcon.goodsData = goodsData;
            expIcon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(expIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, expIcon.goodsData, true);
            };
            GameObjectAnim(expIcon.gameObject, goodsCount);
            goodsCount++;
        }

        if (data.money > 0)
        {
            GoodsIcon moneyIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = 7003;
            goodsData.GCount = data.money;
            moneyIcon.goodsData = goodsData;
            moneyIcon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(moneyIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, moneyIcon.goodsData, true);
            };
            GameObjectAnim(moneyIcon.gameObject, goodsCount);
            goodsCount++;
        }

        if (data.lingLi > 0)
        {
            GoodsIcon icon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
            GoodsData goodsData = new GoodsData();
            // lingLi is shown under the goods id that UIHelper maps from the GodHeadLingLi
            // currency.
            goodsData.GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi);
            goodsData.GCount = data.lingLi;
            icon.goodsData = goodsData;
            icon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true);
            };
            GameObjectAnim(icon.gameObject, goodsCount);
            goodsCount++;
        }

        if (data.goodsDataDic != null)
        {
            foreach(var item in data.goodsDataDic)
            {
                for(int i = 0; i < item.Value.Count; ++i)
                {
                    GoodsIcon goodIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
                    goodIcon.goodsData = item.Value[i];
                    goodIcon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData, true);
                    };
                    GameObjectAnim(goodIcon.gameObject, goodsCount);
                    goodsCount++;
                }
            }
        }

        // Rows are the ceiling of goodsCount over 4 at 100 units each: 5 icons give 1 + 1 = 2 rows
        // and 200 units of extra height.
        int goodsRowCount = 4;
        int addOneRow = (goodsCount / goodsRowCount) + ((goodsCount % goodsRowCount) == 0 ? 0 : 1);
        int addheight = addOneRow * 100;
        awardWidgetComponent.height += addheight;
        gridShow.Reposition();

        #region 动画处理
        NGUITools.AddWidgetCollider(m_Grid.gameObject);

        // diff is the content growth since the last update and offset is the overflow past the
        // clip height. The spring moves by the smaller of the two, so growth 150 with overflow 100
        // moves it 100; without overflow the view resets to its start.
        Vector3 constrain = NGUIMath.CalculateRelativeWidgetBounds(m_Grid.transform).size;
        float diff = constrain.y - lastGridY;
        lastGridY = constrain.y;
        Vector4 clip = m_ScrollView.GetComponent<UIPanel>().baseClipRegion;
        float offset = constrain.y - clip.w;
        if (offset > 0f)
        {
            SpringPanel spring = NGUITools.AddMissingComponent<SpringPanel>(m_ScrollView.gameObject);
            spring.target.y += Mathf.Min(offset, diff);
            spring.enabled = true;
        }
        else
        {
            m_ScrollView.ResetPosition();
        }
        if (null != awardWidget)
        {
            TweenPosition widgetTween = awardWidget.GetComponent<TweenPosition>();
            if (widgetTween != null)
            {
                // Added as one-shot, so TweenFinish runs once, when this row's position tween
                // ends.
                EventDelegate.Add(widgetTween.onFinished, TweenFinish, true);
            }
        }
        #endregion

        m_Grid.Reposition();
    }

    /// <summary>
    /// Rebuilds colliders and lays the table out again once a row's position tween has finished.
    /// </summary>
    protected void TweenFinish()
    {
        NGUITools.AddWidgetCollider(m_Grid.gameObject);
        m_Grid.Reposition();
    }

    /// <summary>
    /// Works like the display step, but moves the spring target by the full growth since the last
    /// check instead of capping it at the overflow.
    /// </summary>
    protected void PosUpdate()
    {
        Vector3 constrain = NGUIMath.CalculateRelativeWidgetBounds(m_Grid.transform).size;
        float diff = constrain.y - lastGridY;
        lastGridY = constrain.y;
        Vector4 clip = m_ScrollView.GetComponent<UIPanel>().baseClipRegion;
        float offset = constrain.y - clip.w;
        if (offset > 0f)
        {
            SpringPanel spring = NGUITools.AddMissingComponent<SpringPanel>(m_ScrollView.gameObject);
            spring.target.y += diff;
            spring.enabled = true;
            spring.onFinished = delegate ()
            {
                DelayUpdatePos();
            };
        }
        else
        {
            m_ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Clones the icon template under parent and adds UIDragScrollView so dragging an icon drags
    /// the scroll view. It then activates the clone and returns its GoodsIcon.
    /// </summary>
    protected GoodsIcon GetGoodGo(GameObject parent, GameObject source)
    {
        GameObject go = NGUITools.AddChild(parent, source);
        go.AddComponent<UIDragScrollView>();
        go.SetActive(true);
        return go.GetComponentInChildren<GoodsIcon>();
    }

    /// <summary>
    /// Staggers each icon's scale and alpha tweens by idx * DELAY_INTERVAL, so the fourth icon (idx
    /// 3) starts 0.3 seconds after the first.
    /// </summary>
    protected void GameObjectAnim(GameObject go, int idx)
    {
        TweenScale scaleTween = go.GetComponent<TweenScale>();
        if (scaleTween)
        {
            scaleTween.delay = idx * SweepResultUILogic.DELAY_INTERVAL;
            scaleTween.PlayForward();
        }
        TweenAlpha alphaTween = go.GetComponent<TweenAlpha>();
        if (alphaTween)
        {
            alphaTween.delay = idx * SweepResultUILogic.DELAY_INTERVAL;
            alphaTween.PlayForward();
        }
    }
}
