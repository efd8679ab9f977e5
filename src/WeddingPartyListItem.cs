using System;
using UnityEngine;

/// <summary>
/// One banquet of the banquet list: its kind, how often the role has joined it, and the join
/// button, greyed once the role's joins for the day are used up.
/// </summary>
public class WeddingPartyListItem
{
    protected const string n_weddingPartyName = "weddingPartyName";
    protected const string n_joinNumLabel = "joinNumLabel";
    protected const string n_joinBtn = "joinBtn";
    protected const string n_selectedObj = "selectedObj";
    protected const string n_clickObj = "clickObj";

    protected UILabel m_weddingPartyName;
    protected UILabel m_joinNumLabel;
    protected TMButton m_joinBtn;
    protected GameObject m_selectedObj;
    protected GameObject m_clickObj;

    private MarryPartyDataEX m_data;
    private Action<WeddingPartyListItem> m_clickItemCallBack;

    /// <summary>
    /// The callback runs when the row is clicked, for the owner to mark it selected.
    /// </summary>
    public void SetItemData(GameObject parentObj, MarryPartyDataEX data, Action<WeddingPartyListItem> clickItemCallBack, bool joinCountFull)
    {
        m_data = data;
        m_clickItemCallBack = clickItemCallBack;

        m_weddingPartyName = AldaRix.GameEngine.Logic.Global.GetLabel(parentObj, n_weddingPartyName);
        m_joinNumLabel = AldaRix.GameEngine.Logic.Global.GetLabel(parentObj, n_joinNumLabel);
        m_joinBtn = AldaRix.GameEngine.Logic.Global.GetGameObject(parentObj, n_joinBtn).GetComponent<TMButton>();
        m_selectedObj = AldaRix.GameEngine.Logic.Global.GetGameObject(parentObj, n_selectedObj);
        m_clickObj = AldaRix.GameEngine.Logic.Global.GetGameObject(parentObj, n_clickObj);

        m_weddingPartyName.text = WeddingPartyManager.GetWeddingTypeName(data.partyData.PartyType);
        m_joinNumLabel.text = string.Format("{0}/{1}", data.playerPerPartyJoinCount, WeddingPartyManager.GetEveryOneEveryCanJoinMaxNum);

        // Used up for the day, or for this banquet, the button is greyed and does nothing.
        m_joinBtn.isEnabled = !joinCountFull && data.playerPerPartyJoinCount < WeddingPartyManager.GetEveryOneEveryCanJoinMaxNum;
        m_joinBtn.MouseLeftButtonUp = OnJoinClick;

        UIEventListener.Get(m_clickObj).onClick = OnItemClick;
        SetSelectedStatus(false);
    }

    private void OnItemClick(GameObject go)
    {
        if (m_clickItemCallBack != null)
        {
            m_clickItemCallBack(this);
        }
    }

    private void OnJoinClick(GameObject go)
    {
        if (m_data == null || m_data.partyData == null)
        {
            return;
        }
        WeddingPartyManager.TakePartWeddingPartyType = (WeddingPartyType)m_data.partyData.PartyType;
        WeddingPartyManager.SEND_CMD_SPR_MARRY_PARTY_JOIN(m_data.partyData.RoleID);
    }

    public void SetSelectedStatus(bool isSelected)
    {
        NGUITools.SetActive(m_selectedObj, isSelected);
    }
}
