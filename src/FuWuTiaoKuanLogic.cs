/*
 * Shows a terms panel whose title and body come from Global.GetTencentGongGao and records
 * acceptance in PlayerPrefs under "GameLoginAgreement". Start checks whether acceptance was
 * already stored. Clicking confirm then sets the flag, clears the open flag on the entry object
 * two levels up, and destroys the panel. On a first acceptance it also opens the announcement
 * window unless that window is already open. An announcement panel that is open but inactive is
 * then reactivated.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

public class FuWuTiaoKuanLogic : MonoBehaviour
{

    public GameObject G_BtnSure;

    public UIScrollView uiScroll;

    public UILabel G_Content;

    public UILabel G_LabelTitle;

    /// <summary>
    /// True when no acceptance was stored at Start, so confirming also opens the announcement
    /// window.
    /// </summary>
    bool TanGongGao = false;

    void Awake()
    {
        G_LabelTitle.text = Global.GetTencentGongGao(0);
        G_Content.text = Global.GetTencentGongGao(1);
    }

    // Use this for initialization
    void Start()
    {
        if (G_BtnSure != null)
        {
            UIEventListener.Get(G_BtnSure).onClick = ClickObj;

            // GetInt returns 0 for a missing key, so a first run counts as not yet accepted; both
            // branches enable the button and only TanGongGao differs.
            if (PlayerPrefs.GetInt("GameLoginAgreement") == 0)
            {
                G_BtnSure.GetComponent<TMButton>().isEnabled = true;
                TanGongGao = true;


            }
            else
            {
                G_BtnSure.GetComponent<TMButton>().isEnabled = true;
                TanGongGao = false;
            }
        }


        if(uiScroll != null)
        uiScroll.onDragFinished = OndragFinish;
    }

    void ClickObj(GameObject obj)
    {
        PlayerPrefs.SetInt("GameLoginAgreement", 1);
        // Requires the grandparent to carry FuWuTiaoKuanRuKou; a null result would throw here
        // before the flag is cleared.
        transform.parent.parent.GetComponent<FuWuTiaoKuanRuKou>().FuWuTiaoKuanIsOpen = false;
        // Destroy takes effect at the end of the frame, so the rest of this method still runs.
        Destroy(this.gameObject);

        if (TanGongGao)
        {
            GongGaoLogic.type = 0;

            GongGaoLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GongGao) as GongGaoLogic;

            if (logic == null || !logic.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GongGao, true, false, true);
            }
        }

        // Looked up again because the branch above may have just opened the window.
        GongGaoLogic gongGaoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GongGao) as GongGaoLogic;
        if (gongGaoLogic != null
            && gongGaoLogic.isOpen()
            && gongGaoLogic.aTmUIPanel != null
            && gongGaoLogic.aTmUIPanel.gameObject.activeSelf == false)
        {
            gongGaoLogic.aTmUIPanel.gameObject.SetActive(true);
        }
    }

    void OndragFinish()
    {
        if (uiScroll.verticalScrollBar.value >= 0)
        {
            G_BtnSure.GetComponent<TMButton>().isEnabled = true;
        }
    }
}
