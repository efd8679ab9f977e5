/*
 * Full-screen window for the tower dungeon, built on the activity tower window. Opening shows the
 * shared top bar and closing hides it before the base class runs. NotifyTiaozhanData adds to the
 * base handling by clamping the current floor, showing the boss marker, and rebuilding the floor
 * grid from pooled items. The grid is filled from the top floor down and slides each row up into
 * place. InitializeComponent wires the close button to close the public panels and this window.
 */
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

using AldaRix.GameFramework.Logic;
using UnityEngine;

public class FuBenShiLuoZhiTaUILogic : ActivityShiLuoZhiTaUILogic
{
    /// <summary>
    /// Name of the close button object, looked up in InitializeComponent.
    /// </summary>
    string CloseBtn = "CloseBtn";
    TMButton m_CloseBtn;

    /// <summary>
    /// Cap shown above the highest floor once the list reaches the last configured floor.
    /// </summary>
    GameObject towerTop;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FuBenShiLuoZhiTa;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }



    /// <summary>
    /// Hides the shared top bar only if it is currently open, then closes this window.
    /// </summary>
    public override void Close()
    {
        PublicTopUILogic ptul = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (ptul != null && ptul.isOpen())
        {
            ptul.ShowTopUI(false);
        }

        base.Close();
    }

    /// <summary>
    /// Marks the window full-screen and shows the shared top bar before the base opening.
    /// </summary>
    public override void Open()
    {

        m_bIsFullScreenUI = true;


      
        PublicTopUILogic ptul = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (ptul != null && ptul.isOpen())
        {
            ptul.ShowTopUI(true);
        }

        base.Open();
    }

    public void NotifyTiaozhanData(int result, int currentLayer, int maxLayer,
    int saodangNum, int saodangIndex, int isReboot, int myJilu)
    {
        base.NotifyTiaozhanData(result, currentLayer, maxLayer, saodangNum, saodangIndex, isReboot, myJilu);
        int nowNum = currentLayer;
        // The reported floor is capped at the number of configured floors; for example, 25 with 20
        // entries displays 20.
        nowNum = nowNum > m_VoDatas.Count ? m_VoDatas.Count : nowNum;
        m_NameSubLb.text = string.Format(Localization.Get("STR_DICENG5456"), nowNum);
        
        GameObject boss = GetGameObject("boss");
        towerTop = GetGameObject("TowerTop");
        UILabel NumLabel = GetLabel("NumNow");
        if (NumLabel != null)
        {
            if (nowNum > 0)
            {
                NumLabel.text = nowNum.ToString();
            }
            else
            {
                // Floor 0 is displayed as floor 1.
                NumLabel.text = "1";
            }
        }

        if (boss != null)
        {
            // Floor 0 uses the first floor's data, matching the displayed floor 1.
            ActivityAllVO vo = m_VoDatas[nowNum > 0 ? nowNum - 1 : 0];
            if (vo != null)
            {
                boss.SetActive(vo.BossId != -1);
            }
            else
            {
                boss.SetActive(false);
            }
        }

        // Every pooled child is hidden first, so rows left from a previous draw don't linger.
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            m_Grid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Rows run from the current floor (at least 1) up to _max floors above it. For example,
        // floor 3 with _max 4 and 20 floors draws floors 7 down to 3.
        int beginCeng = Mathf.Max(nowNum, 1);
        int lastCeng = nowNum + _max;
        int chooseCeng = nowNum - 1;
        int isPlayAni = 5;
        bool isAni2 = false;
        int tempIndex = 0;

        // When the range reaches the last floor, it is clamped and the tower cap takes the first
        // grid slot, shifting pool indices by one.
        if (lastCeng >= m_VoDatas.Count)
        {
            lastCeng = m_VoDatas.Count;

            towerTop.SetActive(true);
            towerTop.transform.parent = m_Grid.transform;
            towerTop.transform.SetAsFirstSibling();

            tempIndex++;
        }


        for (int i = lastCeng; i >= beginCeng; i--)
        {
            // Rows are taken from the pool in order from the top floor down, after the cap if it
            // is shown.
            GameObject item = ItemObjPool(tempIndex);
            tempIndex++;
            item.GetComponent<BoxCollider>().enabled = true;
            // The row name is floor number and map joined by "|", for example "5|" followed by
            // that floor's HuoDongMap.
            item.name = i + "|" + m_VoDatas[i - 1].HuoDongMap;
            item.SetActive(true);
            UILabel num0Label = GetLabel(Num0, item);
            UILabel floorLabel = GetLabel(Num1, item);
            UISprite bgSprite = GetSprite(bg, item);
            UISprite bosssprite = GetSprite("Boss", item);
            floorLabel.text = i + "";
            num0Label.text = string.Empty;
            // Boss floors get the boss background and icon.
            if (m_VoDatas[i - 1].BossId != -1)
            {

                bgSprite.spriteName = "PaTa_BOSSBG02";
                bosssprite.gameObject.SetActive(true);
                
            }
            else
            {
                bgSprite.spriteName = "PaTa_BG02";
                bosssprite.gameObject.SetActive(false);
            }
            bgSprite.MakePixelPerfect();
            // The lowest floor shown, the current one, becomes the selected row.
            if (i == beginCeng)
            {
                SetChooseItem(i);
            }
            // The choose sprite is restyled on every pass, but the last pass is beginCeng, so the
            // selection ends up matching the chosen floor.
            UISprite ChooseSprite = GetSprite(ChooseState, chooseItemObj);
            if (ChooseSprite != null)
            {

                if (m_VoDatas[i - 1].BossId != -1)
                {
                    ChooseSprite.spriteName = "PaTa_BOSSBG01";
                }
                else
                {
                    ChooseSprite.spriteName = "PaTa_BG01";
                }

                ChooseSprite.MakePixelPerfect();
            }

            // Each row starts one 117-unit row below its slot and tweens up into it; beginCeng
            // goes from -117 to 0. Higher floors start slightly later through i * 0.01.
            item.transform.localPosition = new Vector3(0, 117 * (i - beginCeng - 1), 0);
            TweenPosition tp = item.GetComponent<TweenPosition>();
            if (tp != null)
            {
                tp.from = new Vector3(0, 117 * (i - beginCeng - 1), 0);
                tp.to = new Vector3(0, 117 * (i - beginCeng), 0);
                tp.delay = i * 0.01f;
                tp.PlayForward();
            }
            else if (!isAni2)
            {
                isAni2 = true;
             }
            UIEventListener.Get(item).onClick = ClickItemObj;
            isPlayAni--;
        }

        if (isAni2)
        {
            m_Grid.Reposition();
        }

    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_NetPic = GetNetImage("pic");
        m_CloseBtn = GetTMButton(CloseBtn);

        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            CloseByPublicUI();

            if (GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.bIsOpen &&
                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CloseByPublicUIDelegate != null)
            {

                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.ResetDelay();

                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CloseByPublicUIDelegate(E_UIWindows_Type.E_UIWindows_PublicUI);

            }

            Close();
            TMUITool.UI(this.UIWinowsType(), false, false, true, true);
        };

    }

    /// <summary>
    /// The prefab path is the UI_FuBen_WANMOTA_PATH constant.
    /// </summary>
    public override string GetPrefabPath()
    {
        return UIConst.UI_FuBen_WANMOTA_PATH;
    }

    /// <summary>
    /// Left empty, so this window shows no blur.
    /// </summary>
    protected override void ShowBlur()
    {
    }
}
