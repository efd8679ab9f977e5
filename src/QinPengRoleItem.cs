/*
 * Holds inspector-set references to one role row's buttons, badges, labels, icon, VIP grid and
 * badge parent, plus the row's openid, roleid, nickName and roleName; it has no behavior of its
 * own.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class QinPengRoleItem : MonoBehaviour
{
    public TMButton zengSongBtn;
    public TMButton addQQFriendBtn;
    public UISprite QinPengItemRank;
    public UISprite qqVip;
    public UISprite tencentVedioVip;
    public UILabel playerNameLabel;
    public UILabel playerLevelLabel;
    public UILabel playerServerLabel;
    public UILabel playerPowerLabel;
    public UILabel RankLabel;
    public UITexture QinPengItemIcon;
    public UIGrid VIPFlagGrid;

    public GameObject tongFuSp;
    public GameObject LunchFromCenterParent;

    public string openid;
    public int roleid;
    public string nickName;

    public string roleName;
}
