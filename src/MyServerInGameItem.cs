/*
 * A server entry in the in-game server list. Init must run first: it hooks the click and blanks
 * the name, sprite and role grid. SetServerInfor then stores the server info, empties the grid and
 * fills in the name and status sprite. Clicks raise DPSelectedItem with ID 1 and the info stored
 * by the last SetServerInfor call, or null before any.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;

public class MyServerInGameItem : MonoBehaviour
{
    public DPSelectedItemEventHandler DPSelectedItem;

    [SerializeField]
    private UILabel ServerNameLabel;

    [SerializeField]
    private UISprite ServerState;

    [SerializeField]
    private UIGrid gridRoleList;

    private BuffServerInfo serverInfo;

    private void OnClickItem(GameObject obj)
    {
        if (DPSelectedItem != null)
        {
            MyServerInGameItem sender = this;
            DPSelectedItemEventArgs e = new DPSelectedItemEventArgs();
            e.ID = 1;
            e.Data = serverInfo;
            DPSelectedItem(sender, e);
        }
    }

    public void Init()
    {
        // Replacing onClick keeps one handler even if Init is called again on a reused item.
        UIEventListener.Get(gameObject).onClick = OnClickItem;

        if (ServerNameLabel != null)
        {
            ServerNameLabel.text = string.Empty;
        }

        if (ServerState != null)
        {
            ServerState.spriteName = string.Empty;
        }
        
        if (gridRoleList != null)
        {
            // Sorting is turned off so children keep their insertion order when the grid lays them
            // out.
            gridRoleList.sorting = UIGrid.Sorting.None;
            gridRoleList.Clear();
        }
    }

    public void SetServerInfor(BuffServerInfo info, GameObject m_MyServerItemHeadPrefab)
    {
        serverInfo = info;

        if (gridRoleList != null)
        {
            gridRoleList.Clear();
            // This asks the grid to lay out its now-empty child list again, so stale spacing is
            // not kept.
            gridRoleList.repositionNow = true;
        }

        if (ServerNameLabel != null)
        {
            ServerNameLabel.text = info.strServerName;
        }

        if (ServerState != null)
        {
            int nState = info.nStatus;
            // Status 7 is tested first and outranks newstatus. Status 6, or newstatus "1", shows
            // "tongchang" before codes 1 and 3 are tested. Any unmatched code also shows
            // "tongchang".
            if (nState == 7)
            {
                ServerState.spriteName = "weihu";
            }
            else if (nState == 6 || info.newstatus == "1")
            {
                ServerState.spriteName = "tongchang";
            }
            else if (nState == 1)
            {
                ServerState.spriteName = "yongji";
            }
            else if (nState == 3)
            {
                ServerState.spriteName = "baoman";
            }
            else
            {
                ServerState.spriteName = "tongchang";;
            }
        }
    }
}
