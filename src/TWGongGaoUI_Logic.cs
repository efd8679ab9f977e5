/*
 * Full-screen notice window that pages through images in a scroll view. On load it reads the
 * "HuoDongGG" system parameter and places one image per page, 678 units apart. After a delay it
 * advances pages on a timer, bouncing between the first and last page. Drags pause the timed steps
 * and snap to the nearest page when they end, and the arrow buttons step one page within bounds.
 * Every move updates up to five page-indicator toggles from the shared page index.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;

public class TWGongGaoUI_Logic : SelroRel
{
    /// <summary>
    /// Names of child nodes looked up in InitializeComponent.
    /// </summary>
    protected const string n_KuaFuZhanTipsClose = "KuaFuZhanTipsClose";
    protected const string n_KuaFuZhanTipsSelfLeft = "KuaFuZhanTipsSelfLeft";
    protected const string n_KuaFuZhanTipsSelfRight = "KuaFuZhanTipsSelfRight";

    protected const string n_Toggle = "Toggle";
    protected const string n_Toggle1 = "Toggle1";
    protected const string n_Toggle2 = "Toggle2";
    protected const string n_Toggle3 = "Toggle3";
    protected const string n_Toggle4 = "Toggle4";
    protected const string n_tabselect = "tabselect";
    protected const string n_imgGrid1 = "imgGrid";

    protected const string n_BlackBack = "BlackBack";
    protected const string n_pointPanel = "pointPanel";
    protected const string n_pointGrid = "pointGrid";
    protected const string n_imgGrid = "imgGrid";
    protected const string n_Texture1 = "Texture1";

    protected const string n_PanelImg = "PanelImg";

    protected TMButton m_KuaFuZhanTipsClose;
    protected TMButton m_KuaFuZhanTipsSelfLeft;
    protected TMButton m_KuaFuZhanTipsSelfRight;
    protected UIToggle m_Toggle;
    protected UIToggle m_Toggle1;
    protected UIToggle m_Toggle2;
    protected UIToggle m_Toggle3;
    protected UIToggle m_Toggle4;
    protected GameObject m_tabselect;
    protected GameObject m_imgGrid1;
    protected GameObject m_BlackBack;
    protected GameObject m_pointPanel;
    protected UIGrid m_pointGrid;
    protected UIGrid m_imgGrid;
    protected GameObject m_Texture1;
    protected UIScrollView m_PanelImg;

    private UIPanel Panel;

    /// <summary>
    /// Stays true during a drag so that AutoMove skips its steps.
    /// </summary>
    private bool isBegin = false;//是否开始
    /// <summary>
    /// Index of the shown page, counting from 0; it only ever holds whole numbers.
    /// </summary>
    private float page = 0;
    /// <summary>
    /// Number of loaded images, so the last page index is MaxPage - 1.
    /// </summary>
    private float MaxPage = 0f;
    /// <summary>
    /// Seconds before the first automatic step and between later steps.
    /// </summary>
    private float strTime = 0f;
    /// <summary>
    /// Direction of automatic paging, flipped at either end.
    /// </summary>
    private bool isRight = false;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TW_GongGaoUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Reopening closes the current window first so that it loads fresh.
        if (isOpen())
        {
            Close();
        }

        m_bIsFullScreenUI = false;

        base.Open();

        LoadUIByPath(UIConst.UI_TW_GongGaoUI_PATH);

        OpenForm();
    }

    /// <summary>
    /// Resolves child controls by name and wires the close button, arrow buttons and drag
    /// callbacks. Panel is the scroll view's panel, whose clip offset gives the dragged position.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_KuaFuZhanTipsClose = GetTMButton(n_KuaFuZhanTipsClose);
        m_KuaFuZhanTipsSelfLeft = GetTMButton(n_KuaFuZhanTipsSelfLeft);
        m_KuaFuZhanTipsSelfRight = GetTMButton(n_KuaFuZhanTipsSelfRight);
        m_Toggle = GetToggle(n_Toggle);
        m_Toggle1 = GetToggle(n_Toggle1);
        m_Toggle2 = GetToggle(n_Toggle2);
        m_Toggle3 = GetToggle(n_Toggle3);
        m_Toggle4 = GetToggle(n_Toggle4);
        m_tabselect = GetGameObject(n_tabselect);
        m_imgGrid1 = GetGameObject(n_imgGrid);
        m_BlackBack = GetGameObject(n_BlackBack);
        m_pointPanel = GetGameObject(n_pointPanel);
        m_pointGrid = GetGrid(n_pointGrid);
        m_imgGrid = GetGrid(n_imgGrid);
        m_Texture1 = GetGameObject(n_Texture1);
        m_PanelImg = GetUIScrollView(n_PanelImg);

        m_KuaFuZhanTipsClose.MouseLeftButtonUp = OnKuaFuZhanTipsCloseClick;
        m_KuaFuZhanTipsSelfLeft.MouseLeftButtonUp = OnKuaFuZhanTipsSelfLeftClick;
        m_KuaFuZhanTipsSelfRight.MouseLeftButtonUp = OnKuaFuZhanTipsSelfRightClick;
        m_PanelImg.onDragFinished = onDragFinished;
        m_PanelImg.onDragStarted = onDragStarted;
        Panel = m_PanelImg.GetComponent<UIPanel>();
        
    }

    void onDragStarted()
    {
        isBegin = true;
    }

    void onDragFinished()
    {
        isBegin = false;
        if (Panel == null)
        {
            return;
        }
        // Snaps to the nearest page. For example, a clip offset of 1000 gives 1000 / 678 ≈ 1.47,
        // which rounds to page 1, and the panel springs to x = -678.
        page = Mathf.Round(Panel.clipOffset.x / 678);
        SpringPanel.Begin(Panel.gameObject, new Vector3(-page * 678, -36, 0), 10);
        Refreshselect();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Expected format is seconds, a comma, then image names joined by '|'. For example,
        // "5,a.jpg|b.jpg" gives a 5-second interval and two pages at x 0 and 678. With fewer than
        // two comma parts, no images load and no timer starts.
        string _TipsContent = ConfigSystemParam.GetSystemParamByName("HuoDongGG",true);
        string[] info = _TipsContent.Split(new char[] { ',' });
        if (info.Length >= 2)
        {
            strTime = Global.SafeConvertToFloat(info[0]);

            string[] Img = info[1].Split(new char[] { '|' });
            GameObject go = null;
            MaxPage = Img.Length;
            for (int i = 0; i < Img.Length; i++)
            {
                go = NGUITools.AddChild(m_imgGrid.gameObject, m_Texture1.gameObject);
                if (go != null)
                {
                    go.SetActive(true);
                    ShowNetImage netimg = go.GetComponent<ShowNetImage>();
                    if (netimg != null)
                    {
                        netimg.URL = "NetImages/GameRes/MU2Images/LoadingMap/" + Img[i];
                        netimg.gameObject.transform.localPosition = new Vector3(678 * i, 0, 0);
                    }
                }
            }
            Refreshselect();
            aTmUIPanel.StartCoroutine(BeginAutoMove());
        }
    }

    public override void Close()
    {
        base.Close();
    }

    private void OnKuaFuZhanTipsCloseClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TW_GongGaoUI, false, false, true, true);
    }

    private void OnKuaFuZhanTipsSelfLeftClick(GameObject go)
    {
        LeftMove();
        Refreshselect();
    }

    private void OnKuaFuZhanTipsSelfRightClick(GameObject go)
    {
        RightMove();
        Refreshselect();
    }

    /// <summary>
    /// Does nothing while dragging, without a panel, or with at most one page.
    /// </summary>
    private void AutoMove()
    {
        if (isBegin)
        {
            return;
        }
        if (Panel == null)
        {
            return;
        }
        if (MaxPage <= 1)
        {
            return;
        }
        // Example with three pages: the page goes 0 → 1 → 2 → 1 → 0 → 1, turning at each end.
        if (page == 0)
        {
            page++;
            isRight = true;
            SpringPanel.Begin(Panel.gameObject, new Vector3(-page * 678, -36, 0), 10);
            return;
        }
        if (page == MaxPage-1)
        {
            page--;
            isRight = false;
            SpringPanel.Begin(Panel.gameObject, new Vector3(-page * 678, -36, 0), 10);
            return;
        }
        if(isRight)
        {
            page++;
        }
        else
        {
            page--;
        }
        SpringPanel.Begin(Panel.gameObject, new Vector3(-page * 678, -36, 0), 10);
    }
    private void RightMove()
    {
        if (Panel == null)
        {
            return;
        }
        // Stops at the last page; LeftMove likewise stops at page 0.
        if (page == MaxPage - 1)
        {
            return;
        }
        page++;
        SpringPanel.Begin(Panel.gameObject, new Vector3(-page * 678, -36, 0), 10);
    }
    private void LeftMove()
    {
        if (Panel == null)
        {
            return;
        }
        if (page == 0)
        {
            return;
        }
        page--;
        SpringPanel.Begin(Panel.gameObject, new Vector3(-page * 678, -36, 0), 10);
    }
    private IEnumerator BeginAutoMove()
    {
        yield return new WaitForSeconds(strTime);
        // TickProc loops without end, stepping and refreshing the indicators every strTime
        // seconds.
        aTmUIPanel.StartCoroutine<bool>(TickProc());
    }

    private IEnumerator TickProc()
    {
        while (true)
        {
            AutoMove();
            Refreshselect();
            yield return new WaitForSeconds(strTime);
        }
    }

    private void Refreshselect()
    {
        // Only five indicators exist, so pages past index 4 leave all of them unchecked. Because
        // the page count is whole, the first two toggles share the same visibility condition.
        NGUITools.SetActive(m_Toggle.gameObject, (MaxPage > 1));
        NGUITools.SetActive(m_Toggle1.gameObject, (MaxPage >= 2));
        NGUITools.SetActive(m_Toggle2.gameObject, (MaxPage >= 3));
        NGUITools.SetActive(m_Toggle3.gameObject, (MaxPage >= 4));
        NGUITools.SetActive(m_Toggle4.gameObject, (MaxPage >= 5));
        m_Toggle.value = page == 0;
        m_Toggle1.value = page == 1;
        m_Toggle2.value = page == 2;
        m_Toggle3.value = page == 3;
        m_Toggle4.value = page == 4;

    }
}
