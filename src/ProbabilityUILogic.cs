/*
 * Shows a full-screen probability window listing the rows built by ProbabilityData. SetParam turns
 * the caller's argument into a SetTypeData call on dataView. Open loads the prefab, and
 * OnUILoadFinish then binds widgets, wires closing to the close button and the black backdrop,
 * sets the title and starts a coroutine that fills the grid from dataView.Cache a batch at a time.
 * Close stops that coroutine, when the panel exists, before disposing dataView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;

/// <summary>
/// 概率UI
/// </summary>
public class ProbabilityUILogic:SelroRel
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    protected const string n_Close = "Close";
    /// <summary>
    /// 单项背景图片
    /// </summary>
    protected const string n_ProbabilityItemBack = "ProbabilityItemBack";
    /// <summary>
    /// 黑色背景
    /// </summary>
    protected const string n_BlackBack = "BlackBack";
    /// <summary>
    /// 背景图片
    /// </summary>
    protected const string n_Back = "Back";
    /// <summary>
    /// 底框
    /// </summary>
    protected const string n_Bak = "Bak";
    /// <summary>
    /// 右侧装饰
    /// </summary>
    protected const string n_Right = "Right";
    /// <summary>
    /// 左侧装饰
    /// </summary>
    protected const string n_Left = "Left";
    /// <summary>
    /// 名称标签
    /// </summary>
    protected const string n_ProbabilityItemName = "ProbabilityItemName";
    /// <summary>
    /// 数字标签
    /// </summary>
    protected const string n_ProbabilityItemNumber = "ProbabilityItemNumber";
    /// <summary>
    /// 标题
    /// </summary>
    protected const string n_LblTitle = "LblTitle";
    /// <summary>
    /// 概率单项
    /// </summary>
    protected const string n_ProbabilityItem = "ProbabilityItem";
    /// <summary>
    /// 网格
    /// </summary>
    protected const string n_Grid = "Grid";

    /// <summary>
    /// 关闭按钮
    /// </summary>
    protected TMButton m_Close;
    /// <summary>
    /// 单项背景图片
    /// </summary>
    protected UISprite m_ProbabilityItemBack;
    /// <summary>
    /// 黑色背景
    /// </summary>
    protected UISprite m_BlackBack;
    /// <summary>
    /// 背景图片
    /// </summary>
    protected UISprite m_Back;
    /// <summary>
    /// 底框
    /// </summary>
    protected UISprite m_Bak;
    /// <summary>
    /// 右侧装饰
    /// </summary>
    protected UISprite m_Right;
    /// <summary>
    /// 左侧装饰
    /// </summary>
    protected UISprite m_Left;
    /// <summary>
    /// 名称标签
    /// </summary>
    protected UILabel m_ProbabilityItemName;
    /// <summary>
    /// 数字标签
    /// </summary>
    protected UILabel m_ProbabilityItemNumber;
    /// <summary>
    /// 标题
    /// </summary>
    protected UILabel m_LblTitle;
    /// <summary>
    /// 概率单项
    /// </summary>
    protected GameObject m_ProbabilityItem;
    /// <summary>
    /// 网格
    /// </summary>
    protected UIGrid m_Grid;
    /// <summary>
    /// 数据类
    /// </summary>
    ProbabilityData dataView;
    /// <summary>
    /// Handle of the running fill coroutine, kept so Close can stop it; it is set again on each UI
    /// load.
    /// </summary>
    IEnumerator addItem = null;
    /// <summary>
    /// 关闭按钮方法
    /// </summary>
    /// <param name="go"></param>
    private void OnCloseClick(GameObject go)
    {
        // Both the close button and a click on the black backdrop call this.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_PROBABILITY, false);
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PROBABILITY;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            if (addItem != null)
            {
                // Stopping first keeps the coroutine from reading the cache after dataView is
                // disposed below.
                aTmUIPanel.StopCoroutine(addItem);
                addItem = null;
            }
        }
        if (dataView!=null)
        {
            dataView.Dispose();
            dataView = null;
        }
        base.Close();
    }
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            // Reopening an already open window closes it first, which disposes dataView. A new
            // empty ProbabilityData is then created below, so data given through SetParam before
            // this point is discarded.
            Close();
        }
        base.Open();
        if (dataView == null)
        {
            dataView = new ProbabilityData();
        }
        // Loading ends in OnUILoadFinish, which builds rows from whatever Cache holds at that
        // moment.
        LoadUIByPath(UIConst.UI_PROBABILITY_PATH);
        OpenForm();
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Widgets are found by the n_ names. The item-level labels found here belong to the
        // template row, and each built row looks up its own labels later.
        m_Close = GetTMButton(n_Close);
        m_ProbabilityItemBack = GetSprite(n_ProbabilityItemBack);
        m_BlackBack = GetSprite(n_BlackBack);
        m_Back = GetSprite(n_Back);
        m_Bak = GetSprite(n_Bak);
        m_Right = GetSprite(n_Right);
        m_Left = GetSprite(n_Left);
        m_ProbabilityItemName = GetLabel(n_ProbabilityItemName);
        m_ProbabilityItemNumber = GetLabel(n_ProbabilityItemNumber);
        m_LblTitle = GetLabel(n_LblTitle);
        m_ProbabilityItem = GetGameObject(n_ProbabilityItem);
        m_Grid = GetGrid(n_Grid);

        //注册事件
        m_Close.MouseLeftButtonUp = OnCloseClick;
        // UIEventListener is NGUI's click hook, so a click on the black backdrop closes the window
        // as well.
        UIEventListener.Get(m_BlackBack.gameObject).onClick = OnCloseClick;

        InitStatic();
        if (aTmUIPanel!=null)
        {
            addItem= ShowProbabilityItem();
            aTmUIPanel.StartCoroutine(addItem);
        }
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    public override void SetParam(object param)
    {
        // Creates dataView if needed, so a parameter can be stored whether or not Open has run.
        if (dataView == null)
        {
            dataView = new ProbabilityData();
        }
        if (param == null)
        {
            return;
        }
        // The argument's runtime type picks the source: a draw pool response, a char code or a
        // RefineTypeVO. Anything else is ignored.
        if (param is Server.Data.MsgGodTreasureGetDrawPoolRsp)//神器
        {
            Server.Data.MsgGodTreasureGetDrawPoolRsp rsp = (Server.Data.MsgGodTreasureGetDrawPoolRsp)param;
            dataView.SetTypeData(rsp);
        }
        else if (param is char)//宠物
        {
            char rsp = (char)param;
            // Each known char code maps to dig index 1, 2 or 3, or to 4 for the divination tables.
            // An unknown char sets nothing.
            if (rsp == UIConst.Probability_Sprite)//精灵
            {
                dataView.SetTypeData(1);
            }
            else if (rsp == UIConst.Probability_Dragon)//飞行坐骑
            {
                dataView.SetTypeData(2);
            }
            else if (rsp == UIConst.Probability_ShiPin)//饰品
            {
                dataView.SetTypeData(3);
            }
            else if (rsp == UIConst.Probability_YSDivination)//远古占卜老虎机
            {
                dataView.SetTypeData(4);
            }
        }
        else if (param is RefineTypeVO)//心之火概率
        {
            RefineTypeVO rsp = (RefineTypeVO)param;
            dataView.SetTypeData(rsp);
        }
    }
    /// <summary>
    /// 静态文字初始化
    /// </summary>
    private void InitStatic()
    {
        m_LblTitle.text = TMUITool.GetStringByLocalization("STR_PROBABILITY");
    }
    /// <summary>
    /// 每帧初始化内容数量，防止卡顿
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowProbabilityItem()
    {
        if (dataView!=null)
        {
            // Cache is read once at the start, and the coroutine walks that list object.
            var dic = dataView.Cache;
            if (dic!=null)
            {
                int index = 0;
                // Existing grid children are reused in order before new rows are cloned from
                // m_ProbabilityItem.
                int count = m_Grid.transform.childCount;
                var dicEnumerator = dic.GetEnumerator();
                while (dicEnumerator.MoveNext())
                {
                    var itemData = dicEnumerator.Current;
                    if (itemData!=null)
                    {
                        GameObject item = null;
                        if (index < count)
                        {
                            item = m_Grid.transform.GetChild(index).gameObject;
                        }
                        else
                        {
                            item = NGUITools.AddChild(m_Grid.gameObject, m_ProbabilityItem);
                        }
                        if (item!=null)
                        {
                            // Positions are set by hand in two columns, so index 5 lands in column
                            // 1, row 2, at (cellWidth, −2 × cellHeight).
                            item.transform.localPosition = new Vector3(m_Grid.cellWidth * (index % 2), -m_Grid.cellHeight * (index / 2), 0);
                            // These locals shadow the fields of the same names and refer to the
                            // labels inside this row.
                            UILabel m_ProbabilityItemName = GetLabel(n_ProbabilityItemName, item);
                            UILabel m_ProbabilityItemNumber = GetLabel(n_ProbabilityItemNumber, item);
                            GameObject m_GoodPoint = GetGameObject("GoodPoint", item); //物品挂点
                            m_ProbabilityItemName.text = itemData.pName;
                            m_ProbabilityItemNumber.text = itemData.pRate;
                            GoodsIcon goodsIcon = null;
                            int temp = m_GoodPoint.transform.childCount;
                            // If GoodPoint already holds a child, its GoodsIcon is reused;
                            // otherwise a new icon is created and parented there.
                            if (temp > 0)
                            {
                                goodsIcon = m_GoodPoint.transform.GetChild(0).GetComponent<GoodsIcon>();
                            }else{
                                goodsIcon = GetGoodsIcon(null);
                                goodsIcon.SetPartent(m_GoodPoint.transform);
                            }
                            if (goodsIcon!=null)
                            {
                                goodsIcon.goodsData = itemData.pGoodsData;
                                // Hides the ZhanLiSprite and jianDing parts of the icon for these
                                // rows.
                                goodsIcon.ZhanLiSprite.gameObject.SetActive(false);
                                goodsIcon.jianDing.gameObject.SetActive(false);
                                // UIDragScrollView lets a drag that starts on the icon scroll the
                                // list, and it is added only when the icon lacks one.
                                UIDragScrollView dragScrollView = goodsIcon.transform.GetComponent<UIDragScrollView>();
                                if (dragScrollView == null)
                                {
                                    goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                                }
                                goodsIcon.OnMouseButtonUp = ShowTips;
                            }
                        }
                        index += 1;
                        // Yields after the first row and then after every tenth (rows 1, 11, 21,
                        // …), so 25 rows finish over four frames.
                        if (index % 10 == 1)
                        {
                            yield return null;
                        }
                    }
                }
                dicEnumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// 物品tips
    /// </summary>
    /// <param name="s"></param>
    void ShowTips(GameObject s)
    {
        // Marks the goods as identified, then opens the goods tip for that icon.
        GoodsIcon icon = s.GetComponent<GoodsIcon>();
        if (icon!=null && icon.goodsData!=null)
        {
            icon.goodsData.nIdentified = 1;
            TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData, true);
        }
    }
}
