/*
 * Collects a player name and starts a search for it, for whichever FriendsSearchResultDataSource
 * SetData has chosen. On search, it rejects an empty name and the player's own name, and it
 * reports a name already in the local lists along with its list. Any other name is sent as a
 * search command tagged with the source, and the input is cleared. The close button, the cancel
 * button and the blurred mask all close the window, and Close releases the blur texture and
 * detaches the mask handler.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using Server.Tools;
using Server.Data;

public class FriendsUI_SearchLogic : SelroRel {

    #region Control Names
    protected const string btnClose = "btnClose";
    protected const string btnSearch = "btnSearch";
    protected const string CancelBtn = "CancelBtn";
    protected const string userNameLb = "userNameLb";
    protected const string TitleLb = "TitleLb";
    protected const string UserNameHint = "UserNameHint";
    protected const string HintLb = "HintLb";
    protected const string Mask = "Mask";
    protected const string InputUserName = "InputUserName";
    #endregion

    #region Control Variables
    protected TMButton m_btnClose;
    protected TMButton m_btnSearch;
    protected TMButton m_CancelBtn;
    protected UILabel m_userNameLb;
    protected UILabel m_TitleLb;
    protected UILabel m_UserNameHint;
    protected UILabel m_HintLb;
    protected UITexture m_Mask;
    protected GameObject m_InputUserName;
    #endregion

    private UIInput m_Input;
    /// <summary>
    /// Set by SetData and sent with each search request; until SetData is called it holds the
    /// enum's default value.
    /// </summary>
    private FriendsSearchResultDataSource mDataSource;
    
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendUISearch;
    }

    public override void Open()
    {
        // Marked full screen before the base open runs.
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_Friends_SearchPath);
        OpenForm();
    }

    public override void Close()
    {
        base.Close();
        if (m_Mask && m_Mask.mainTexture)
        {
            // Removes exactly the handler that InitCtrl adds with +=, so reopening does not stack
            // a second close handler on the mask.
            UIEventListener.Get(m_Mask.gameObject).onClick -= OnNoBTnClick;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as RenderTexture);
            m_Mask.mainTexture = null;
        }
    }

	protected override void InitializeComponent(bool bSuccess){
	   if(!bSuccess){
		   Close();
		   return;
	   }
		m_btnClose = GetTMButton(btnClose);
		m_btnSearch = GetTMButton(btnSearch);
		m_CancelBtn = GetTMButton(CancelBtn);
		m_userNameLb = GetLabel(userNameLb);
		m_TitleLb = GetLabel(TitleLb);
		m_UserNameHint = GetLabel(UserNameHint);
		m_HintLb = GetLabel(HintLb);
		m_Mask = GetUITexture(Mask);
		m_InputUserName = GetGameObject(InputUserName);
        m_Input = m_InputUserName.GetComponent<UIInput>();
        if (m_Mask != null && m_Mask.mainTexture == null)
        {
            m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
        if(m_btnClose != null)
        {
            m_btnClose.MouseLeftButtonUp = (GameObject e) =>
            {
                Close();
            };
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
        InitTextInPrefabs();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    public override void Release()
    {
        base.Release();
    }

    private void InitCtrl()
    {
        UIEventListener.Get(m_InputUserName).onClick = OnClickInput;
        m_btnClose.MouseLeftButtonUp = new ButtonUpEventHandler(OnNoBTnClick);
        m_CancelBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnNoBTnClick);
        m_btnSearch.MouseLeftButtonUp = new ButtonUpEventHandler(OnYesBtnClick);
        UIEventListener.Get(m_Mask.gameObject).onClick += OnNoBTnClick;
    }

    public void OnClickInput(GameObject g)
    {
    }

    private void InitTextInPrefabs()
    {
    }

	private void OnYesBtnClick(GameObject go)
	{
        if (!string.IsNullOrEmpty(m_Input.value))
		{
			var roleData = Global.Data.roleData;
            // Compared with Global.FormatRoleName of the player's own role data, so entering one's
            // own displayed name brings up a message box whose callback clears the input.
            if (m_Input.value == Global.FormatRoleName(roleData))
			{
                TMUITool.MessageBoxStyle1(Localization.Get("STR_BUNENGTIANJIAZIJI5998"), ClearInput); ;
            }
			else
			{
                // A name already present in the local friend data is not searched; instead, the
                // hint names the input and the list it is in.
                FriendData pFriendData = Global.FindFriendData(m_Input.value);
                if(null == pFriendData)
                {
                    string data = m_Input.value;
                    Global.SendEvent("600", Localization.Get("STR_TIANJIAHAOYOUCISHU5999"));
                    // The search is sent with the current source so the result belongs to the
                    // right list, and the input is cleared once the command is sent.
                    GameInstance.Game.SpriteSearchFriendCmd(mDataSource, data);

                    m_Input.value = string.Empty;
                }
                else
                {
                    string friendType = Localization.Get("STR_HAOYOU978");
                    // Any friend type other than the two checked keeps the default label.
                    if(pFriendData.FriendType == (int)FriendType.Sudi)
                    {
                        friendType = Localization.Get("STR_PINGBI1712");
                    }
                    else if(pFriendData.FriendType == (int)FriendType.BlackList)
                    {                        
                        friendType = Localization.Get("STR_SUDI51");
                    }
                    Super.HintMainText(StringUtil.substitute(Localization.Get("STR_YIJINGZAILIEBIAOZHONG3370"), m_Input.value, friendType));
                }
			}
        }
        else
        {
            // An empty name shows this hint and nothing is sent.
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_MINGZIBUNENGWEIKONG6000")));
        }
    }

    private void OnNoBTnClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Takes a GameObject to match the message box callback; the parameterless ClearInput below
    /// does the same for other callers.
    /// </summary>
    void ClearInput(GameObject go)
    {
        m_Input.value = string.Empty;
    }

    public void SetData(FriendsSearchResultDataSource dataSourceType)
    {
        mDataSource = dataSourceType;
        string szTitle = string.Empty;
        // A source outside these three cases leaves the title empty.
        switch (mDataSource)
        {
            case FriendsSearchResultDataSource.SearchFriends:
                szTitle = Localization.Get("STR_TIANJIAHAOYOU411");
                break;
            case FriendsSearchResultDataSource.SearchEnemy:
                szTitle = Localization.Get("STR_TIANJIASUDI348");
                break;
            case FriendsSearchResultDataSource.SearchShield:
                szTitle = Localization.Get("STR_TIANJIAPINGBI1166");
                break;
        }
        m_TitleLb.text = szTitle;
    }

    public void ClearInput()
    {
        m_Input.value = string.Empty;
    }
}
