/*
 * Holds one ranking row's widgets, which KuaFuZhanPaiHangBangLogic.Start and SetMingCi fill in.
 */
using UnityEngine;

public class PaiHangBangitem : MonoBehaviour 
{
    public UISprite G_MingCiIcon;
    public UILabel G_MingCiNum;
    public ShowNetImage G_icon;
    public ShowNetImage G_Profession;//职业图标
    public UILabel G_playername;
    public UILabel G_zhanMengLb;//帮派Lable
    public UILabel G_PlayerZhanLi;//战力
}
