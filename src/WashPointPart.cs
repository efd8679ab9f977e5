/*
 * Drives a confirmation panel: Awake fills its labels from Localization and wires the close, back,
 * cancel and OK controls. Every control except OK only deactivates the panel, while OK first
 * invokes WashPointReqeust. A blurred background texture is taken from UIManage while the panel is
 * enabled and handed back when it is disabled or destroyed.
 */
using UnityEngine;
using AldaRix.GameEngine;

public class WashPointPart : MonoBehaviour
{
    public UILabel Title;
    public UILabel ReduceAttr;
    public UILabel ReduceVal;
    public UIButton CancelBtn;
    public UIButton OkBtn;
    public TMButton CloseBtn;
    public UILabel XiDianLb2;

    public GameObject CostObj;

    public UIGrid Grid;

    public UILabel FreeLb;
    public UILabel LastTimes;

    /// <summary>
    /// Invoked by the OK button with this panel and a "mouseUp" MouseEvent, just before the panel
    /// hides.
    /// </summary>
    public MouseLeftButtonUpEventHandler WashPointReqeust;

    public GameObject m_back = null;
    public UITexture mBak;

    public void CloseBak()
    {
        // Returning the texture and then nulling it means OnDestroy after OnDisable finds nothing
        // more to release.
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture);
            mBak.mainTexture = null;
        }
    }

    public void AddBak()
    {
        // Requests a texture only when none is held, so repeated enables do not take a second one.
        if (mBak != null && mBak.mainTexture == null)
        {
            mBak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }

    void OnEnable()
    {
        this.AddBak();
    }

    void OnDisable()
    {
        this.CloseBak();
    }

    void OnDestroy()
    {
        this.CloseBak();
    }

    void Awake()
    {
        Title.text = Localization.Get("STR_JIANGSUOYOUSHUXINGDIAN7226");
        ReduceAttr.text = Localization.Get("STR_XIAOHAOZUANSHI36");

        XiDianLb2.text = Localization.Get("STR_JIADIAN_WASHPOINT");
        // Expects a child named "Label" under the cancel button.
        CancelBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_Common_Cancel");
       
        // CloseBtn and m_back may be left unassigned; the other labels and buttons are used
        // without checks.
        if (CloseBtn != null)
        {
            CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
                CloseWindow();
            };
        }

        if (m_back != null)
        {
            ShowNetImage image = m_back.GetComponent<ShowNetImage>();
            if (image != null)
            {
                image.URL = "NetImages/GameRes/MU2ImagesNew/RoleUI/2CiQueRenJieMian_02.png";
                image.ForceShow();
            }

            UIEventListener.Get(m_back).onClick = delegate(GameObject s)
            {
                CloseWindow();
            };
        }

        OkBtn.onClick.Add(new EventDelegate(SetSuggestMsg));
        CancelBtn.onClick.Add(new EventDelegate(CloseWindow));
    }

    void CloseWindow()
    {
        this.gameObject.SetActive(false);
    }

    void SetSuggestMsg()
    {
        if (WashPointReqeust != null)
        {
            WashPointReqeust(this, new MouseEvent("mouseUp"));
           
        }
        this.gameObject.SetActive(false);
    }
}
