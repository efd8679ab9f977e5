/*
 * Shows a report window with a summary header and a list of per-match rows. Open loads the layout.
 * OnUILoadFinish then looks up the summary labels, the row template and the grid, wires both close
 * targets, and passes a newly built TestData to UpdateData. UpdateData fills the summary from that
 * data, except ShengWang, which comes from the role's common parameters. RefreshList then matches
 * the grid rows to the list, reusing existing children before cloning new ones.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class KuaFuZhanReportLogic : SelroRel
{
    #region UI组件


    /// <summary>
    /// Row child names are looked up again for each row inside RefreshList, while the header names
    /// are looked up once on the window.
    /// </summary>
    protected const string n_ReportContentItemGetSprite = "ReportContentItemGetSprite";
    protected const string n_ReportContentItemBG = "ReportContentItemBG";
    protected const string n_ReportContentItemCutName = "ReportContentItemCutName";
    protected const string n_ReportContentItemCutValue = "ReportContentItemCutValue";
    protected const string n_ReportContentItemCut = "ReportContentItemCut";
    protected const string n_ReportContentItemGet = "ReportContentItemGet";
    protected const string n_ReportContentItemGetValue = "ReportContentItemGetValue";
    protected const string n_ReportContentItemResult = "ReportContentItemResult";
    protected const string n_ReportContentItemName = "ReportContentItemName";
    protected const string n_ReportContentItemShow = "ReportContentItemShow";
    protected const string n_ReportTopClose = "ReportTopClose";
    protected const string n_ReportTopBGBlack = "ReportTopBGBlack";
    protected const string n_ReportTopShengWang = "ReportTopShengWang";
    protected const string n_ReportTopScore = "ReportTopScore";
    protected const string n_ReportTopWinLong = "ReportTopWinLong";
    protected const string n_ReportTopWin = "ReportTopWin";
    protected const string n_ReportTopRank = "ReportTopRank";
    protected const string n_ReportTopTitle = "ReportTopTitle";
    protected const string n_ReportContentItem = "ReportContentItem";
    protected const string n_ReportTopGrid = "ReportTopGrid";

    protected TMButton m_ReportTopClose;
    protected TMButton m_ReportTopBGBlack;
    protected UILabel m_ReportTopShengWang;
    protected UILabel m_ReportTopScore;
    protected UILabel m_ReportTopWinLong;
    protected UILabel m_ReportTopWin;
    protected UILabel m_ReportTopRank;
    protected UILabel m_ReportTopTitle;
    protected GameObject m_ReportContentItem;
    protected UIGrid m_ReportTopGrid;

    #endregion

    #region 窗口事件处理

    private void OnReportTopCloseClick(GameObject go)
    {
        Close();
    }

    private void OnReportTopBGBlackClick(GameObject go)
    {
        Close();
    }

    #endregion

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_KuaFuReport;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_KuaFuZhanReport_Path);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_ReportTopClose = GetTMButton(n_ReportTopClose);
        m_ReportTopBGBlack = GetTMButton(n_ReportTopBGBlack);

        m_ReportTopShengWang = GetLabel(n_ReportTopShengWang);
        m_ReportTopScore = GetLabel(n_ReportTopScore);
        m_ReportTopWinLong = GetLabel(n_ReportTopWinLong);
        m_ReportTopWin = GetLabel(n_ReportTopWin);
        m_ReportTopRank = GetLabel(n_ReportTopRank);
        m_ReportTopTitle = GetLabel(n_ReportTopTitle);

        m_ReportContentItem = GetGameObject(n_ReportContentItem);

        m_ReportTopGrid = GetGrid(n_ReportTopGrid);

        m_ReportTopClose.MouseLeftButtonUp = OnReportTopCloseClick;
        m_ReportTopBGBlack.MouseLeftButtonUp = OnReportTopBGBlackClick;

        TestData data = new TestData();

        // UpdateData writes to the labels looked up above, so it can only run after those lookups.
        UpdateData(data);
    }

    public void UpdateData(TestData data)
    {
        // ShengWang is read from the player's role parameters rather than from data, so it shows
        // the current value whatever report is passed in.
        m_ReportTopShengWang.text = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();
        m_ReportTopScore.text = data.score.ToString();
        m_ReportTopWinLong.text = data.winlong.ToString();
        m_ReportTopWin.text = data.win.ToString();
        m_ReportTopRank.text = data.rank.ToString();

        RefreshList(data.dataList);
    }

    private void RefreshList(System.Collections.Generic.List<TestDataItem> dataList)
    {
        int index = 0;
        // Grid children act as a row pool. With 12 existing children and 10 new rows, children 10
        // and 11 are hidden and 0 to 9 are reused; with 3 existing and 10 new rows, 0 to 2 are
        // reused and 7 more are cloned from m_ReportContentItem.
        int existingCount = m_ReportTopGrid.transform.childCount;//之前生成的item的数量
        int length = dataList.Count;//向Grid添加Item时根据长度判断该添加关闭

        if (existingCount > length)//以前添加的Item是否比现有的多 
        {
            index = length;
            for (; index < existingCount; index++)//把index到num这个范围里面的对象设为false
            {
                m_ReportTopGrid.transform.GetChild(index).gameObject.SetActive(false);
            }
        }

        index = 0;
        // Reused children hidden by an earlier shorter list are set active again here.
        for (; index < length; index++)
        {
            GameObject rowObj = null;
            if (index < existingCount)//复用
            {
                rowObj = m_ReportTopGrid.transform.GetChild(index).gameObject;
                rowObj.SetActive(true);
            }
            else//新加
            {
                rowObj = NGUITools.AddChild(m_ReportTopGrid.gameObject, m_ReportContentItem);//创建一个
            }
            TestDataItem pcData = dataList[index];
            // A null entry in dataList leaves its row active, still showing the text from its
            // previous use or from the template.
            if (rowObj != null && pcData != null)
            {
                UISprite m_ReportContentItemGetSprite = GetSprite(n_ReportContentItemGetSprite, rowObj);
                UISprite m_ReportContentItemBG = GetSprite(n_ReportContentItemBG, rowObj);
                UILabel m_ReportContentItemCutName = GetLabel(n_ReportContentItemCutName, rowObj);
                UILabel m_ReportContentItemCutValue = GetLabel(n_ReportContentItemCutValue, rowObj);
                UILabel m_ReportContentItemCut = GetLabel(n_ReportContentItemCut, rowObj);
                UILabel m_ReportContentItemGet = GetLabel(n_ReportContentItemGet, rowObj);
                UILabel m_ReportContentItemGetValue = GetLabel(n_ReportContentItemGetValue, rowObj);
                // This label is looked up with the item-name name.
                UILabel m_ReportContentItemName = GetLabel(n_ReportContentItemName, rowObj);
                UILabel m_ReportContentItemResult = GetLabel(n_ReportContentItemResult, rowObj);
                UILabel m_ReportContentItemShow = GetLabel(n_ReportContentItemShow, rowObj);
                m_ReportContentItemCutValue.text = pcData.scoreChange.ToString();
                // For each of these two labels, isWin picks one of two localization keys.
                m_ReportContentItemName.text =  !pcData.isWin ? Localization.Get("STR_SHIBAI659") : Localization.Get("STR_SHENGLI6294") ;
                m_ReportContentItemCut.text = !pcData.isWin ? Localization.Get("STR_KOUCHU660")  : Localization.Get("STR_HUODE662") ;
                m_ReportContentItemResult.text = pcData.name;
                m_ReportContentItemShow.text = pcData.shengwangChange.ToString();
            }
        }
    }
}

/// <summary>
/// Carries the summary values and the rows for the report; the constructor fills them with
/// constants.
/// </summary>
public class TestData
{
    public int rank;
    public int score;
    public int win;
    public int winlong;
    public System.Collections.Generic.List<TestDataItem> dataList;

    public TestData()
    {
        rank = 89;
        score = 100012;
        win = 110;
        winlong = 50;
        dataList = new System.Collections.Generic.List<TestDataItem>();
        // Builds ten rows, DA0 to DA9. Odd indices are wins, so DA1, DA3, DA5, DA7 and DA9 win and
        // the others lose.
        for (int i = 0; i < 10; i++)
        {
            TestDataItem dataItem = new TestDataItem("DA" + i, i % 2 == 1, i);
            dataList.Add(dataItem);
        }
    }
}

public class TestDataItem
{
    public string name = string.Empty;
    public bool isWin = true;
    public int scoreChange;
    public int shengwangChange;

    /// <summary>
    /// Both changes grow with i: for i = 3, scoreChange is 3 * 521 + 18 = 1581 and shengwangChange
    /// is 3 + 1352 + 90 = 1445.
    /// </summary>
    public TestDataItem(string nm, bool win, int i)
    {
        name = nm;
        isWin = win;
        scoreChange = i * 521 + 18;
        shengwangChange = i + 1352 + 90;
    }
}
