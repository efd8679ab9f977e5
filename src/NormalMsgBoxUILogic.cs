/*
 * Runs a general confirm box with OK, cancel and close buttons, a message label and an optional
 * row of item icons. Callers set Message, OKName, CancelName, OkDel, CancelDel and the two flags,
 * then call Open. OnUILoadFinish looks up the controls, copies any text already set onto the
 * labels and attaches the click handlers. Each button handler closes the window first and then
 * runs the matching callback. Message can also be changed later, and it then updates the label
 * directly.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class NormalMsgBoxUILogic : SelroRel
{
    //*********控件名称*************
    protected const string n_CloseBtn = "CloseBtn";             //关闭按钮
    protected const string n_BtnCancel = "BtnCancel";           //取消按钮
    protected const string n_BtnOk = "BtnOk";					//确定按钮
    /// <summary>
    /// These names are passed to the Get* lookups in OnUILoadFinish and must match children in the
    /// loaded layout. The three buttons, and Close when ClickOutSideToClose is true, must exist
    /// because handlers are attached to them with no null check.
    /// </summary>
    protected const string n_Checkmark = "Checkmark";
    protected const string n_HuoBiIcon = "HuoBiIcon";
    protected const string n_HuoBiName = "HuoBiName";
    protected const string n_HuoBiNum = "HuoBiNum";
    protected const string n_Title = "Title";					//标题
    protected const string n_LabelCancel = "LabelCancel";         //取消按钮文本
    protected const string n_LabelOk = "LabelOk";					//确定按钮文本
    protected const string n_info2 = "info2";
    protected const string n_Context = "Context";				//提示文本内容
    protected const string n_Close = "Close";
    protected const string n_isDontShowToggle = "isDontShowToggle";
    protected const string n_GoodsContainer = "GoodsContainer"; //道具容器
    protected const string n_Cost = "Cost";

    protected const string n_BtnGrid = "BtnGrid";

    //**********控件变量*************
    protected TMButton m_CloseBtn = null;
    protected TMButton m_BtnCancel = null;
    protected TMButton m_BtnOk = null;
    protected UISprite m_Checkmark = null;
    protected UISprite m_HuoBiIcon = null;
    protected UILabel m_HuoBiName = null;
    protected UILabel m_HuoBiNum = null;
    protected UILabel m_Title = null;
    protected UILabel m_LabelCancel = null;
    protected UILabel m_LabelOk = null;
    protected UILabel m_info2 = null;
    protected UILabel m_Context = null;
    protected GameObject m_Close = null;
    protected GameObject m_isDontShowToggle = null;
    protected GameObject m_GoodsContainer = null;
    protected UITable m_Cost = null;
    protected UIGrid m_BtnGrid = null;

    //**********变量*************
    private string message = string.Empty;

    /// <summary>
    /// Before the layout has loaded, only the field is stored, because m_Context is still null.
    /// OnUILoadFinish copies the stored text onto the label once the label exists.
    /// </summary>
    public string Message
    {
        get
        {
            return message;
        }
        set
        {
            message = value;
            if (m_Context != null)
            {
                m_Context.text = message;
            }
        }
    }                  //外部传入 消息

    /// <summary>
    /// An empty value keeps whatever text the layout already has on the button label, because
    /// OnUILoadFinish only overwrites it when this is non-empty.
    /// </summary>
    public string OKName = string.Empty;                            //确定的文字
    public string CancelName = string.Empty;                        //取消的文字

    /// <summary>
    /// When this is false, the close button only closes the window and CancelDel is not called.
    /// </summary>
    public bool CloseIsCancel = true;                                   //关闭按钮是否为取消
    /// <summary>
    /// When this is true, clicking the Close object takes the same path as the cancel button, so it
    /// also runs CancelDel.
    /// </summary>
    public bool ClickOutSideToClose = true;
    /// <summary>
    /// Each delegate receives the clicked GameObject and runs after Close, so the window is already
    /// closed when it runs. A null delegate means the click only closes the box.
    /// </summary>
    public UIEventListener.VoidDelegate OkDel;
    public UIEventListener.VoidDelegate CancelDel;
    private static UIEventListener.VoidDelegate isw = null;

    private void OnCloseBtnClick(GameObject go)
    {
        Close();
        if (CloseIsCancel && CancelDel != null)
        {
            CancelDel(go);
        }
    }

    private void OnBtnCancelClick(GameObject go)
    {
        Close();
        if (CancelDel != null)
        {
            CancelDel(go);
        }
    }

    private void OnBtnOkClick(GameObject go)
    {
        Close();
        if (OkDel != null)
        {
            OkDel(go);
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NORMALMSGBOX;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Closing an already open instance first makes a second Open start over from a fresh load
    /// instead of stacking on the current one.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_NORMALMSGBOX_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_BtnCancel = GetTMButton(n_BtnCancel);
        m_BtnOk = GetTMButton(n_BtnOk);
        m_Checkmark = GetSprite(n_Checkmark);
        m_HuoBiIcon = GetSprite(n_HuoBiIcon);
        m_HuoBiName = GetLabel(n_HuoBiName);
        m_HuoBiNum = GetLabel(n_HuoBiNum);
        m_Title = GetLabel(n_Title);
        m_LabelCancel = GetLabel(n_LabelCancel);
        m_LabelOk = GetLabel(n_LabelOk);
        m_info2 = GetLabel(n_info2);
        m_Context = GetLabel(n_Context);
        m_Close = GetGameObject(n_Close);
        m_isDontShowToggle = GetGameObject(n_isDontShowToggle);
        m_GoodsContainer = GetGameObject(n_GoodsContainer);
        m_Cost = GetTable(n_Cost);
        m_BtnGrid = GetGrid(n_BtnGrid);

        // The empty checks leave the layout's own default text in place when the caller set
        // nothing.
        if (m_Context != null && !string.IsNullOrEmpty(message))
            m_Context.text = message;
        if (m_LabelOk != null && !string.IsNullOrEmpty(OKName))
            m_LabelOk.text = OKName;
        if (m_LabelCancel != null && !string.IsNullOrEmpty(CancelName))
            m_LabelCancel.text = CancelName;

        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_BtnCancel.MouseLeftButtonUp = OnBtnCancelClick;
        m_BtnOk.MouseLeftButtonUp = OnBtnOkClick;

        if (this.ClickOutSideToClose)
        {
            UIEventListener.Get(m_Close.gameObject).onClick = OnBtnCancelClick;
        }
    }

    /// <summary>
    /// Existing icons in the container are reused by position. A new icon is created when the
    /// container has no child at that position.
    /// </summary>
    public void SetGoodsData(AldaRix.Common.ListView<GoodsData> listData)
    {
        GoodsIcon goodscon = null;

        if (m_GoodsContainer != null)
        {
            // For example, with 2 existing children and 3 items, indices 0 and 1 reuse those
            // children, and index 2 creates a new icon and parents it to the container. Children
            // past the end of the list are left as they are.
            for (int i = 0; i < listData.Count; i++)
            {
                if (i < m_GoodsContainer.transform.childCount)
                {
                    // Reuse the child at this position.
                    Transform trans = m_GoodsContainer.transform.GetChild(i);
                    if (trans != null)
                    {
                        goodscon = trans.GetComponent<GoodsIcon>();
                    }
                }
                else
                {
                    goodscon = GetGoodsIcon(null);
                    goodscon.SetPartent(m_GoodsContainer.transform);
                }
                if (goodscon != null)
                {
                    goodscon.goodsData = listData[i];
                    // The handler reads goodsData from the clicked object's own GoodsIcon rather
                    // than from the loop variable. Because of this, the tip always shows the data
                    // currently on that icon, even after the icon has been reused.
                    goodscon.OnMouseButtonUp = (GameObject go2) =>
                    {
                        GoodsIcon gi = go2.GetComponent<GoodsIcon>();
                        if (gi != null)
                            TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData);
                    };
                }
            }
        }
    }

    /// <summary>
    /// This always goes through the cancel handler, whatever CloseIsCancel is set to, so CancelDel
    /// runs whenever it is set.
    /// </summary>
    public void OnButtonClose()
    {
        OnBtnCancelClick(m_Close.gameObject);
    }

    private void InitUIEvent()
    {
    }
}
