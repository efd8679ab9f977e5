/*
 * Role action menu. Each label click raises DPSelectedItem with an action code from 1 to 6 plus
 * RoleID, RoleName or both, so these fields must be set before the menu is shown. Clicking the
 * mask hides the menu.
 */
using System.Windows;

using AldaRix.GameFramework;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

using UnityEngine;

public class ChatRoleListing : UserControl
{
    public UISprite LookZB;
    public UILabel LookZBLab;
    public UISprite PriRole;
    public UILabel PriRoleLab;
    public UISprite AddFriends;
    public UILabel AddFriendsLab;
    public UISprite AddTeam;
    public UILabel AddTeamLab;
    public UISprite AddBangHui;
    public UILabel AddBangHuiLab;

    public UISprite AddPB;
    public UILabel AddPBLab;


    public int RoleID;
    public string RoleName;

    public DPSelectedItemEventHandler DPSelectedItem;

    public UISprite Mask;

    protected override void InitializeComponent()
    {
        UIEventListener.Get(LookZBLab.gameObject).onClick = delegate(GameObject e)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 1, IDType = RoleID});
        };

        UIEventListener.Get(PriRoleLab.gameObject).onClick = delegate(GameObject e)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 2, Title = RoleName });
        };

        UIEventListener.Get(AddFriendsLab.gameObject).onClick = delegate(GameObject e)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 3, IDType = RoleID });
        };

        UIEventListener.Get(AddTeamLab.gameObject).onClick = delegate(GameObject e)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 4, IDType = RoleID});
        };

        UIEventListener.Get(AddBangHuiLab.gameObject).onClick = delegate(GameObject e)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 5 , IDType = RoleID,Title = RoleName});
        };

        UIEventListener.Get(AddPBLab.gameObject).onClick = delegate(GameObject e)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 6, IDType = RoleID});
        };

        UIEventListener.Get(Mask.gameObject).onClick = delegate(GameObject e)
        {
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
            }
        };
    }

    void Start()
    {
    }
}
