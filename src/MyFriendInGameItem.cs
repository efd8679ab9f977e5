/*
 * A friend-list entry that reports clicks through DPSelectedItem and shows a server's load as a
 * status sprite. InitFriendData wires the click, and SetServerState stores the BuffServerInfo that
 * each click later passes as event data. If SetServerState has not yet run, a click still fires
 * the event, with null Data.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class MyFriendInGameItem : MonoBehaviour
{
    public UILabel LevelLabel;
    public UILabel PingTaiNameLabel;
    public UILabel GameNameLabel;

    public ShowNetImage OccSpr;

    public UILabel ZhanDouLiLabel;

    public UILabel ServerNameLabel;

    public UISprite ServerState;
    public UITexture HeadTexture;

    public DPSelectedItemEventHandler DPSelectedItem;

    private BuffServerInfo ServerInfo;

    public string openid;
    public int roleid;

    public string nickName;
    public string roleName;

    public long serverId;
    public string serverName;

    void Start()
    {

    }

    public void InitFriendData()
    {
        // Assigning onClick rather than adding to it replaces any earlier handler, so calling
        // InitFriendData twice does not raise the event twice.
        UIEventListener.Get(gameObject).onClick = s =>
        {
            MUDebug.LogError("点击好友服务器1111" + DPSelectedItem != null);
            if (DPSelectedItem != null)
            {
                MyFriendInGameItem sender = this;
                DPSelectedItemEventArgs e = new DPSelectedItemEventArgs();
                e.ID = 1;
                e.Data = ServerInfo;
                DPSelectedItem(sender, e);
            }
        };
    }

    public void SetServerState(BuffServerInfo info)
    {
        ServerInfo = info;
        int nState = info.nStatus;
        // The branches are checked in order, so the order decides the sprite. Status 7 wins even
        // when newstatus is "1". Status 3 with newstatus "1" shows "tongchang", because the second
        // branch is reached first.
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
            ServerState.spriteName = "tongchang";
        }
    }
}
