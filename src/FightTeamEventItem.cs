/*
 * Fills one row of the guild request list from a BangHuiUIItem. It keeps the record and its
 * OtherRoleID so the window's submit handlers can act on the row, then writes name, level, online
 * state, head photo, force, VIP badge and class title into the row's widgets.
 */
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class FightTeamEventItem : TMItemUIBase
{
    public UILabel Lbl_MemberName;

    public UILabel Lbl_MemberLevel;

    public UILabel Lbl_ZhanLi;

    public UILabel Lbl_ApplyTime;

    public UILabel Lbl_VipLevel;

    public UILabel Lbl_Online;

    public ShowNetImage NetImg_MemberPhoto;

    public TMButton Btn_Agree;

    public TMButton Btn_Refuse;

    public UISprite Spr_CheckBox;

    public ShowNetImage occImg;

    public int RoleId;

    public BangHuiUIItem BangHuiUIData;

    public void SetItemInfo(BangHuiUIItem data)
    {
        RoleId = data.OtherRoleID;
        BangHuiUIData = data;

        // A positive Level fills the row as a role. At zero or below, the name label takes BHName
        // and the level label is reused for OtherRoleName.
        if (data.Level > 0)
        {
            Lbl_MemberName.text = data.OtherRoleName;
            Lbl_MemberLevel.text = Global.SetLevel(data.Level, true, true);
        }
        else
        {
            Lbl_MemberName.text = data.BHName;
            Lbl_MemberLevel.text = data.OtherRoleName;
        }

        Lbl_Online.text = data.IsOnline ? Localization.Get("STR_ZAIXIAN796") : Localization.Get("STR_LIXIAN334");
        SetHeadIconTex(NetImg_MemberPhoto.gameObject,
                       Global.CalcOriginalOccupationID(data.Occupation),
                       data.openid,
                       data.headIconURL, 80, 80, 5, false);

        Lbl_ZhanLi.text = Localization.Get("STR_ZHANDOULI5783") + data.Force;
        // The VIP label is hidden when VipLv is 0 or below. For example, VipLv 3 shows "v3".
        if (data.VipLv > 0)
        {
            Lbl_VipLevel.gameObject.SetActive(true);
            Lbl_VipLevel.text =  "v"+data.VipLv;
        }
        else
        {
            Lbl_VipLevel.gameObject.SetActive(false);
        }
        occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occupation,data.ZhuanZhiLv));
    }
}
