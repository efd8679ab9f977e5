using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;

/// <summary>
/// The other players: the actions on a role touched on the map, the look at a role, a role's look for the screen
/// that asked, the rank lists, the friend search, the roles near the leader, the trade and goods a chat line links to.
/// </summary>
public partial class PlayZone
{
    private static SelroRel Window(E_UIWindows_Type type)
    {
        return GameUIFrameLogic.GetInstance().GetUIInstanceByType(type);
    }

    /// <summary>
    /// A touch on another player's role opens the actions on it, with the role as the map holds it.
    /// </summary>
    private void ShowOtherRoleFace(int roleID)
    {
        RoleData roleData;
        if (!Global.Data.OtherRoles.TryGetValue(roleID, out roleData))
        {
            return;
        }
        OtherRoleInfoUILogic face = GameUIFrameLogic.GetInstance().m_OtherRoleInfoUILogic;
        face.Open();
        face.ObjectFaceType = GSpriteTypes.Other;
        face.RoleID = roleID;
        face.OtherRoleData = roleData;
        face.ShowName = Global.FormatRoleName(roleData);
        face.RLevel = Global.SetLevel(roleData.Level, true);
    }

    /// <summary>
    /// The look at a role (its RoleData): the other role's window, or the marriage window's other side when the
    /// marriage window asked.
    /// </summary>
    private void ShowOtherRole(RoleData roleData)
    {
        Super.HideNetWaiting();
        if (null == roleData || roleData.RoleID <= 0)
        {
            return;
        }
        if (GameInstance.Game.isRequestMarryRole)
        {
            YuanFenUILogic yuanFen = Window(E_UIWindows_Type.E_UIWindows_YuanFenUI) as YuanFenUILogic;
            if (null != yuanFen)
            {
                yuanFen.GetOtherRoleInfo(roleData);
            }
            return;
        }
        Super.GData.OtherRoleData = roleData;
        OtherRoleUILogic otherRole = Window(E_UIWindows_Type.E_UIWindows_OtherRole) as OtherRoleUILogic;
        // The properties the window reads (Global.GetOtherRoleProp): the role's, as the leader's own come
        // (CMD_SPR_EQUIPPROPS).
        otherRole.InitData(roleData.PropsData);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_OtherRole, true);
    }

    /// <summary>
    /// A role's look, to the screen that asked for it (RoleSelectDataEnum).
    /// </summary>
    private void ShowRoleData4Selector(RoleData4Selector data)
    {
        switch (RoleSelectDataEnum)
        {
            case AskRoleSelect.RoleSelect:
                {
                    SelectRoleUILogic selectRole = Window(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
                    if (null != selectRole && selectRole.isOpen())
                    {
                        selectRole.GetRoleUsingGoodsDataList(data);
                    }
                }
                break;
            case AskRoleSelect.Arena:
                {
                    JingJiChangLogic arena = Window(E_UIWindows_Type.E_UIWindow_JingJiChang) as JingJiChangLogic;
                    if (null != arena && arena.isOpen())
                    {
                        arena.ShowItemModels(data);
                    }
                    KuaFuJingJiChangLogic kuaFuArena = Window(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang) as KuaFuJingJiChangLogic;
                    if (null != kuaFuArena && kuaFuArena.isOpen())
                    {
                        kuaFuArena.ReceiveChellengerDetailInfo(data);
                    }
                }
                break;
            case AskRoleSelect.TopList:
                if (null != RankUILogic.Inst && RankUILogic.Inst.isOpen())
                {
                    RankUILogic.Inst.RefreshModel(data);
                }
                break;
        }
    }

    /// <summary>
    /// The roles a friend search found: the results window shows them.
    /// </summary>
    private void ShowFriendSearch(SearchFriendData data)
    {
        Global.Data.SearchFriendDataList = data;
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearchResult, true);
        FriendsUI_SearchResultLogic result = Window(E_UIWindows_Type.E_UIWindows_FriendUISearchResult) as FriendsUI_SearchResultLogic;
        if (null != result && result.isOpen())
        {
            result.SetData(Global.Data.SearchFriendDataType, data);
        }
    }

    private static TeamInviteListUILogic OpenInviteList()
    {
        TeamInviteListUILogic invite = Window(E_UIWindows_Type.E_UIWindows_TeamNewInvite) as TeamInviteListUILogic;
        return null != invite && invite.isOpen() ? invite : null;
    }

    /// <summary>
    /// The leader's trade, as the server tells each step (exchangeType:otherRoleID:exchangeID): a role asking to trade
    /// is answered from a box, an agreed trade opens the trade window, a trade ended closes it.
    /// </summary>
    private void ProcessGoodsExchange(string[] fields)
    {
        GoodsExchangeCmds step = (GoodsExchangeCmds)Int(fields, 0);
        int otherRoleID = Int(fields, 1);
        int exchangeID = Int(fields, 2);
        switch (step)
        {
            case GoodsExchangeCmds.Request:
                {
                    Global.Data.ExchangeID = exchangeID;
                    RoleData other;
                    string name = Global.Data.OtherRoles.TryGetValue(otherRoleID, out other) ? Global.FormatRoleName(other) : otherRoleID.ToString();
                    MsgBoxUILogic box = TMUITool.MessageBox(StringUtil.substitute("{0} {1}", name, Localization.Get("STR_JIAOYI545")), delegate
                    {
                        GameInstance.Game.SpriteGoodsExchange(otherRoleID, (int)GoodsExchangeCmds.Agree, exchangeID);
                    }, delegate
                    {
                        GameInstance.Game.SpriteGoodsExchange(otherRoleID, (int)GoodsExchangeCmds.Refuse, exchangeID);
                    });
                    if (null != box)
                    {
                        box.SetParam(otherRoleID, 0);
                    }
                }
                break;
            case GoodsExchangeCmds.Agree:
                Global.Data.ExchangeID = exchangeID;
                Global.Data.ExchangeDataItem = null;
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_P2PTrade, true);
                if (null != P2PTradeUILogic.Instance)
                {
                    P2PTradeUILogic.Instance.InitOtherRoleInfo(otherRoleID);
                }
                break;
            case GoodsExchangeCmds.Refuse:
            case GoodsExchangeCmds.Cancel:
            case GoodsExchangeCmds.Done:
                Global.Data.ExchangeID = -1;
                Global.Data.ExchangeDataItem = null;
                P2PTradeUILogic.CloseP2PTrade();
                break;
        }
    }
}
