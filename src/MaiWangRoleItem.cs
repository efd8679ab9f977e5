/*
 * Holds inspector-assigned widgets for one role entry plus that role's OpenID and RoleID; it has
 * no logic, so other code fills it.
 */
using UnityEngine;
using Server.Data;
using AldaRix;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server;
using AldaRix.GameFramework;

public class MaiWangRoleItem : MonoBehaviour
{

    public TMButton supportBtn;
    public UILabel nameLb;
    public UILabel ShowLabel;
    public UILabel idLb;
    public UILabel CountLb;
    public UITexture headIconImg;
    public GameObject DoneObj;

    public string OpenID;
    public int RoleID;
}
