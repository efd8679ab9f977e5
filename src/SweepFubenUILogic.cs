/*
 * Renders dungeon sweep rewards one run at a time, replacing the base class's timed display step.
 * The base Update calls InvervalShow every DISPLAY_INTERVAL seconds. Each call dequeues a single
 * AwardData from the shared m_AwardDatas queue and clones an award row under m_Grid. It fills the
 * row with a title, an optional win or fail tag and one animated icon per reward, then grows the
 * row, scrolls the view and sets the OK button. SweepTypes picks extras: 1 adds two more rewards,
 * 2 shortens the interval and rewrites the title from a daily task, 3 refreshes another window.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

public class SweepFubenUILogic : SweepResultUILogic
{
    /// <summary>
    /// Set the first time an entry with SweepTypes 3 refreshes the WuZiCaiJi window, so later
    /// entries skip the refresh; nothing shown clears it again.
    /// </summary>
    bool WuZhiCaiJiYiJianWanCheng = false;
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SweepFuBenResult;
    }

    /// <summary>
    /// Unlike the base version, which merges up to StepPerCount entries into one row, this shows
    /// exactly one entry per tick.
    /// </summary>
    protected override void InvervalShow()
    {
        RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_GetAward");
        SweepResultUILogic.AwardData data = new SweepResultUILogic.AwardData();
        // With an empty or null queue, data stays a new AwardData with every field at zero, so a
        // row with only a title is still added while counting stops.
        if (m_AwardDatas == null || m_AwardDatas.Count <= 0)
        {
            StopCount();
        }
        else
        {
            data = m_AwardDatas.Dequeue();
            // Stopping as soon as the last entry is taken keeps the next Update tick from running
            // this on an empty queue.
            if (m_AwardDatas.Count <= 0)
            {
                StopCount();
            }
        }
        // DISPLAY_INTERVAL is static and shared with the base class, so after one SweepTypes 2
        // entry every later tick, in any instance, comes after 0.3 seconds instead of the initial
        // 0.6.
        if (data.SweepTypes == 2)
            SweepResultUILogic.DISPLAY_INTERVAL = 0.3f;
        GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_AwardItem);

        UILabel TitlLb = GetLabel("TitleLb", go);
        UISprite tagSprite = GetSprite("tag", go);
        //设置 胜利 失败图标
        if (data.fuBenId == 7007)
        {
            if (tagSprite != null)
            {
                tagSprite.gameObject.SetActive(true);
                if (data.isSuccess)
                {
                    tagSprite.spriteName = "zi_win";
                }
                else
                {
                    tagSprite.spriteName = "zi_fail";
                }
            }
        }
        else if (tagSprite != null)
        {
            tagSprite.gameObject.SetActive(false);
        }

        TitlLb.text = string.Format(Localization.Get("STR_DICI5338"), data.mapID);

        UIGrid gridShow = GetGrid(n_Grid, go);
        // Without an inner grid the row keeps only its title and tag; icons, height, scrolling and
        // the OK button update are all skipped.
        if(gridShow == null)
        {
            return;
        }

        GameObject awardWidget = GetGameObject("AwardWidget", go);
        UIWidget awardWidgetComponent = null;
        if (awardWidget != null)
        {
            awardWidgetComponent = awardWidget.GetComponent<UIWidget>();
        }

        // goodsCount is both the stagger index for GameObjectAnim and the icon total used to size
        // the row.
        int goodsCount = 0;
        if (data.exp > 0)
        {
            GoodsIcon expIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = 7002;
            goodsData.GCount = data.exp;
            expIcon.goodsData = goodsData;
            //更新双倍图标
            if (data.SweepTypes == 2)
            {
                // The daily task found by class 8 is changed in place: its Quality is synced to
                // the entry and its RecNum set one past the entry's, before its quality string is
                // read as the title's colour tag.
                DailyTaskData taskData = TaskManager.FindDailyTaskDataByTaskClass(8);
                if (taskData != null && taskData.Quality != data.Quality)
                    taskData.Quality = data.Quality;
                if (taskData != null)
                    taskData.RecNum = data.RecNum + 1;
                string _icon = TaskUILogic.GetDailyTaskQuality(taskData);
                if (data.isSuccess)
                {
                    expIcon.titleSp.spriteName = "shuangbei";
                    expIcon.titleSp.gameObject.SetActive(true);
                }
                else
                {
                    expIcon.titleSp.gameObject.SetActive(false);
                }
                // RecNum -1 keeps the plain title; otherwise the format gets (RecNum + 1) / 10 in
                // integer division, mapID and 10, so RecNum 14 gives 15 / 10 = 1.
                if (data.RecNum != -1)
                {
                    TitlLb.text = string.Format("[" + _icon + "]" + Localization.Get("STR_DILUNRENWU316"), (data.RecNum + 1) / 10, data.mapID, 10);
                }
            }
            else
                expIcon.titleSp.gameObject.SetActive(false);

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
        //扫荡获取声望
        if (data.ShengWang > 0 && data.SweepTypes == 1)
        {
            GoodsIcon moneyIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = 7008;
            goodsData.GCount = data.ShengWang;
            moneyIcon.goodsData = goodsData;
            moneyIcon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(moneyIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, moneyIcon.goodsData, true);
            };
            GameObjectAnim(moneyIcon.gameObject, goodsCount);
            goodsCount++;
        }
        //扫荡获取勇者币
        if (data.YongZheBi > 0 && data.SweepTypes == 1)
        {
            GoodsIcon moneyIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = 7018;
            goodsData.GCount = data.YongZheBi;
            moneyIcon.goodsData = goodsData;
            moneyIcon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(moneyIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, moneyIcon.goodsData, true);
            };
            GameObjectAnim(moneyIcon.gameObject, goodsCount);
            goodsCount++;
        }

        if (data.goodsDataDic != null)
        {
            foreach (var item in data.goodsDataDic)
            {
                for (int i = 0; i < item.Value.Count; ++i)
                {
                    GoodsIcon goodIcon = GetGoodGo(gridShow.gameObject, m_GoodIconObj);
                    goodIcon.goodsData = item.Value[i];
                    // goodIcon is declared inside the loop, so each closure captures its own icon
                    // and shows that icon's goods.
                    goodIcon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData, true);
                    };
                    GameObjectAnim(goodIcon.gameObject, goodsCount);
                    goodsCount++;
                }
            }
        }

        int goodsRowCount = 4;
        // Rows are the ceiling of goodsCount over 4, each adding 100 to the widget height: 6 icons
        // give 1 + 1 = 2 rows, or 200 units.
        int addOneRow = (goodsCount / goodsRowCount) + ((goodsCount % goodsRowCount) == 0 ? 0 : 1);
        int addheight = addOneRow * 100;
        awardWidgetComponent.height += addheight;
        gridShow.Reposition();

        #region 动画处理
        Vector3 constrain = NGUIMath.CalculateRelativeWidgetBounds(m_Grid.transform).size;
        float diff = constrain.y - lastGridY;
        lastGridY = constrain.y;
        Vector4 clip = m_ScrollView.GetComponent<UIPanel>().baseClipRegion;
        float offset = constrain.y - clip.w;
        if (offset > 0f)
        {
            SpringPanel spring = NGUITools.AddMissingComponent<SpringPanel>(m_ScrollView.gameObject);
            // Moves the spring by the smaller of the growth and the overflow: content 700,
            // previous 550 and clip 600 give a move of 100.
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
                EventDelegate.Add(widgetTween.onFinished, TweenFinish, true);
            }
        }
        #endregion

        // The OK button shows for every type except 2, where it only appears once mapID reaches
        // 10.
        if (data.SweepTypes != 2)
            m_BtnOK.gameObject.SetActive(true);
        if (data.SweepTypes == 2)
        {
            m_BtnOK.gameObject.SetActive(false);
            if (data.mapID >= 10)
                m_BtnOK.gameObject.SetActive(true);
        }

        if (data.SweepTypes == 3 && !WuZhiCaiJiYiJianWanCheng)
        {
            WuZhiCaiJiYiJianWanCheng = true;
            WuZiCaiJiTaskUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_WuZiCaiJi) as WuZiCaiJiTaskUILogic;
            if (logic != null && logic.isOpen())
            {
                logic.RefreshNum();
            }

        }

        m_Grid.Reposition();

    }
}
