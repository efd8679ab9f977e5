/*
 * Turns the game server's world commands into the client's state. Each command arrives as a
 * MUSocketConnectEventArgs, and its payload is read in one of three ways: as typed objectData, as
 * bytes through DataHelperEx.BytesToObject, or as text fields through the Text, Int, Long and
 * Double helpers. ProcessWorldCommand first handles the commands that only touch the leader's data
 * in Global.Data (goods, warehouse, tasks, friends, chat and ornaments), and each of these returns
 * at once. Any other command reaches a second switch that needs the live scene, and it is dropped
 * while there is none. Goods changes run through ModGoodsData, which keeps the bag list, the
 * warehouse list and the open windows in step, while star marks and ornaments sit in lists of
 * their own and move in and out of the bag. Windows are redrawn only when open; the lists are what
 * they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using Server.Data;

/// <summary>
/// The world's own commands: the leader's goods, tasks, friends and properties, and the roles, monsters, NPCs,
/// goods packs and decorations on the map, handed to the data and the scene that show them. Text
/// commands carry their fields in the order of the method that takes them.
/// </summary>
public partial class PlayZone
{
    /// <summary>
    /// The star marks' bag, as the star chart's moves name it (XingHenDataManager.RequestGalaxyStoneLoad): new goods there
    /// go to it, not to the leader's bag.
    /// </summary>
    private const int StarMarksBag = 1005;

    /// <summary>
    /// The star chart, where the marks placed stand (XingHenDataManager.RequestGalaxyStoneLoad's destination).
    /// </summary>
    private const int StarChart = 1004;

    /// <summary>
    /// The star marks among the goods begin game gives go out of the bag into the marks' bag and the chart, by their site,
    /// the lists the star chart reads (Global.Data.XingHenBagGoodsDataList, XingPanBagGoodsDataList).
    /// </summary>
    public static void TakeStarMarks(RoleData roleData)
    {
        // A role without a goods list gets an empty list here, so both FindAll calls below give
        // empty mark lists and the RemoveAll takes nothing from the role.
        List<GoodsData> goods = null != roleData.GoodsDataList ? roleData.GoodsDataList : new List<GoodsData>();
        // FindAll builds new lists, so the star chart's lists share the GoodsData objects but not
        // the list with the bag. The marks must be copied out before the RemoveAll below, or there
        // would be nothing left to find.
        Global.Data.XingHenBagGoodsDataList = goods.FindAll(x => x.Site == StarMarksBag);
        Global.Data.XingPanBagGoodsDataList = goods.FindAll(x => x.Site == StarChart);
        // After this the leader's list no longer holds goods at site 1005 or 1004, so code walking
        // GoodsDataList does not meet a star mark.
        goods.RemoveAll(x => x.Site == StarMarksBag || x.Site == StarChart);
    }

    /// <summary>
    /// A star mark moved between its bag and the chart (MsgBagGoodsMoveRsp): the client's mark takes its place in the
    /// other list, and the open star chart shows it placed or taken off. False for other stores' moves.
    /// </summary>
    private static bool MoveStarMark(MsgBagGoodsMoveRsp moved)
    {
        // A move to the chart is a placing (load) and a move to the marks' bag is a taking off.
        // The destination alone picks the direction and which list the mark is looked up in.
        bool load = moved.m_dest_type == StarChart;
        // Any other destination is not a star mark move: false is returned and nothing changes.
        if (!load && moved.m_dest_type != StarMarksBag)
        {
            return false;
        }
        // Placing looks the mark up in the marks' bag and taking off looks it up in the chart,
        // that is, in the list the mark is leaving.
        GoodsData gd = load ? XingHenDataManager.getXingHenBagGoodsDataById(moved.m_goodsDbId)
            : XingHenDataManager.getXingPanBagGoodsDataById(moved.m_goodsDbId);
        if (null == gd)
        {
            // A star mark move whose mark is in neither list still returns true, like a found one,
            // but no list or window changes.
            return true;
        }
        // The client's own GoodsData object takes the server's site, grid and use, and this same
        // updated object is what moves between the lists below.
        gd.Site = moved.m_goodsData.Site;
        gd.BagIndex = moved.m_goodsData.BagIndex;
        gd.Using = moved.m_goodsData.Using;
        // Each branch removes the mark from the list it leaves before adding it to the other, so
        // it ends in one list only. The window event comes last, after both lists agree.
        if (load)
        {
            XingHenDataManager.RemoveGoodsDataToXingHenBag(gd);
            XingHenDataManager.AddGoodsDataToXingPanBag(gd);
            MingXingShenGongUILogic.HandlerChuanDaiEvent(gd);
        }
        else
        {
            XingHenDataManager.RemoveGoodsDataToXingPanBag(gd);
            XingHenDataManager.AddGoodsDataToXingHenBag(gd);
            MingXingShenGongUILogic.HandlerXiaXieEvent(gd);
        }
        return true;
    }

    /// <summary>
    /// Dispatches one server command by CmdID. Every case of the first switch returns inside it. A
    /// command the first switch does not name falls past it to the scene switch, which needs scene
    /// to be set.
    /// </summary>
    private void ProcessWorldCommand(MUSocketConnectEventArgs e)
    {
        switch ((TCPGameServerCmds)e.CmdID)
        {
            case TCPGameServerCmds.CMD_SPR_GOODSCHANGE:
                {
                    SCModGoods modGoods = e.objectData as SCModGoods;
                    // Only changes for the leader's own role are applied; a change for another
                    // role id, or a payload of another type, is ignored.
                    if (null != modGoods && modGoods.RoleID == Global.Data.roleData.RoleID)
                    {
                        ModGoodsData(modGoods.ID, modGoods.IsUsing, modGoods.Site, modGoods.GCount, modGoods.BagIndex, modGoods.ModType);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_USEGOODS:
                {
                    SC_SprUseGoods useGoods = e.objectData as SC_SprUseGoods;
                    // A negative Result means the use failed and changes nothing. On success the
                    // goods keep their own use, site and grid and take only the server's new
                    // count. For example, 3 potions used down to GCount 2 just update the count;
                    // the last use sends 0, which removes them in ModGoodsData.
                    if (null != useGoods && useGoods.Result >= 0)
                    {
                        GoodsData gd = GoodsManager.GetGoodsDataByDbID(useGoods.DbId);
                        if (null != gd)
                        {
                            ModGoodsData(gd.Id, gd.Using, gd.Site, useGoods.GCount, gd.BagIndex, (int)ModGoodsTypes.ModValue);
                        }
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_ADD_GOODS:
                {
                    GoodsData gd = DataHelperEx.BytesToObject<GoodsData>(e.bytesData, 0, e.bytesData.Length);
                    // Goods arriving at the marks' bag site join the star chart's mark list only,
                    // so they skip the leader's bag, the auto use and the pet check.
                    if (null != gd && gd.Site == StarMarksBag)
                    {
                        XingHenDataManager.AddGoodsDataToXingHenBag(gd);
                    }
                    else if (null != gd)
                    {
                        // The list is created with the first goods, so a role that began with none
                        // can still receive goods.
                        if (null == Global.Data.roleData.GoodsDataList)
                        {
                            Global.Data.roleData.GoodsDataList = new List<GoodsData>();
                        }
                        Global.Data.roleData.GoodsDataList.Add(gd);
                        // The goods are already in the list when AutoEat and AutoEquipPet see
                        // them. The open bag gets only this one cell added rather than a full
                        // redraw.
                        GoodsManager.AutoEat(gd);
                        if (null != CommonBackPackUILogic.CommonBackInstance && CommonBackPackUILogic.CommonBackInstance.isOpen())
                        {
                            CommonBackPackUILogic.CommonBackInstance.AddBackpackGoods(gd);
                        }
                        PetDataController.AutoEquipPet(gd);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_CTOS_OrnamentSys_Inlay:
                {
                    SOrnamentSys_Inlay_Ret inlay = DataHelperEx.BytesToObject<SOrnamentSys_Inlay_Ret>(e.bytesData, 0, e.bytesData.Length);
                    // Only a successful answer that carries a hole list moves anything; an error
                    // code leaves the bag and the ornament bag as they were.
                    if (null != inlay && inlay.nErrCode == (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS && null != inlay.listHoleInfo)
                    {
                        // The whole hole list is handed over, not just the changed hole, because
                        // MoveOrnaments works out the moves both in and out from what the holes
                        // hold now.
                        MoveOrnaments(inlay.listHoleInfo);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_CTOS_OrnamentSys_TakeOff:
                {
                    SOrnamentSys_TakeOff_Ret takeOff = DataHelperEx.BytesToObject<SOrnamentSys_TakeOff_Ret>(e.bytesData, 0, e.bytesData.Length);
                    // Taking off uses the same reconciliation as inlaying: an ornament that no
                    // hole holds any more is what goes back to the bag.
                    if (null != takeOff && takeOff.nErrCode == (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS && null != takeOff.listHoleInfo)
                    {
                        MoveOrnaments(takeOff.listHoleInfo);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_GETGOODSLISTBYSITE:
                // A null list from the bytes becomes an empty warehouse inside SetWarehouseGoods.
                SetWarehouseGoods(DataHelperEx.BytesToObject<List<GoodsData>>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_RESETBAG:
                EndBagSort();
                return;
            case TCPGameServerCmds.CMD_SPR_RESETPORTABLEBAG:
                // No payload is read here: the warehouse list already held is re-sorted in place
                // by grid and redrawn.
                SetWarehouseGoods(Global.Data.PortableGoodsDataList);
                return;
            case TCPGameServerCmds.CMD_SPR_NEWTASK:
                {
                    TaskData taskData = DataHelperEx.BytesToObject<TaskData>(e.bytesData, 0, e.bytesData.Length);
                    if (null != taskData)
                    {
                        if (null == Global.Data.roleData.TaskDataList)
                        {
                            Global.Data.roleData.TaskDataList = new List<TaskData>();
                        }
                        Global.Data.roleData.TaskDataList.Add(taskData);
                        // The tracker gets the new task's DoingTaskID; every other refresh in this
                        // file passes -1.
                        RefreshTasks(taskData.DoingTaskID);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_MODTASK:
                {
                    // roleID:dbID:taskID:val1:val2, the task's new values.
                    string[] mod = e.fields;
                    // The task is found by its database id in field 1, and only when field 0 is
                    // the leader's role id. Field 2, the task id, is not read.
                    TaskData taskData = Int(mod, 0) == Global.Data.roleData.RoleID && null != Global.Data.roleData.TaskDataList
                        ? Global.Data.roleData.TaskDataList.Find(x => x.DbID == Int(mod, 1)) : null;
                    if (null != taskData)
                    {
                        // Only the two progress values change, and the tracker then redraws with
                        // no new task (-1).
                        taskData.DoingTaskVal1 = Int(mod, 3);
                        taskData.DoingTaskVal2 = Int(mod, 4);
                        RefreshTasks(-1);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_TRANSPORT:
                // The answer to a transport asked for (SpriteTaskTransport counts it, and the leader stays till it comes).
                if (Global.Data.GameScene != null)
                {
                    // The scene hears of the answer first; then ChangeMap moves the leader's data
                    // and opens the loading window.
                    Global.Data.GameScene.OnTransportRespond();
                }
                ChangeMap(DataHelperEx.BytesToObject<SCMapChange>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_ABANDONTASK:
                {
                    // The task is removed by its database id in field 1, and field 0 is not
                    // compared with the leader's id. The tracker redraws even when the list is
                    // missing or no task matched.
                    int dbID = Int(e.fields, 1);
                    if (null != Global.Data.roleData.TaskDataList)
                    {
                        Global.Data.roleData.TaskDataList.RemoveAll(x => x.DbID == dbID);
                    }
                    RefreshTasks(-1);
                }
                return;
            case TCPGameServerCmds.CMD_SPR_CHAT:
                ProcessChatMessage(e.fields);
                return;
            case TCPGameServerCmds.CMD_SPR_ENTERFUBEN:
                // roleID:result, ending the wait the entry put up; the map change follows an entry.
                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                return;
            case TCPGameServerCmds.CMD_GETFUBENTIMES:
                // A null answer becomes an empty list, so the loop and later readers do not meet
                // null. Each dungeon's counts then go to the dungeon window one at a time.
                Global.Data.roleData.FuBenDatas = DataHelperEx.BytesToObject<List<FuBenData>>(e.bytesData, 0, e.bytesData.Length) ?? new List<FuBenData>();
                foreach (FuBenData fuBenData in Global.Data.roleData.FuBenDatas)
                {
                    FuBenBaseUILogic.UpdateFubenTimes(fuBenData);
                }
                return;
            case TCPGameServerCmds.CMD_SPR_QUERY_CHENGJIU_DATA:
                Global.Data.ChengJiuData = DataHelperEx.BytesToObject<ChengJiuData>(e.bytesData, 0, e.bytesData.Length);
                return;
            case TCPGameServerCmds.CMD_SPR_CHALLENGE_INVITE:
                ShowDuelInvitation(DataHelperEx.BytesToObject<ChallengeInviteData>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_EQUIPPROPS:
                {
                    Global.Data.CurrentPropData = DataHelperEx.BytesToObject<EquipPropsData>(e.bytesData, 0, e.bytesData.Length);
                    // The equipment properties are always stored; the role window redraws from
                    // them only when an instance of it exists.
                    RoleUILogic roleUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RoleUI) as RoleUILogic;
                    if (null != roleUI)
                    {
                        roleUI.RefreshUI(RefreshUIBecause.Data);
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_CLEARCHAT:
                AldaRix.GameEngine.ChatManager.GetInstance().ClearRoleMsg(DataHelperEx.BytesToObject<ClearChatTalk>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_QUERYFRIENDS:
                Global.Data.FriendDataList = DataHelperEx.BytesToObject<List<FriendData>>(e.bytesData, 0, e.bytesData.Length);
                FriendsManager.RefreshFriendsUI();
                if (null != OpenInviteList())
                {
                    OpenInviteList().SetFriendDatas(TeamInviteListUILogic.UITeamInviteRoleType.Friend, Global.Data.FriendDataList);
                }
                return;
            case TCPGameServerCmds.CMD_SPR_LISTMAPROLE:
                if (null != OpenInviteList())
                {
                    OpenInviteList().SetNearDatas(TeamInviteListUILogic.UITeamInviteRoleType.NearRole, DataHelperEx.BytesToObject<ListRolesData>(e.bytesData, 0, e.bytesData.Length));
                }
                return;
            case TCPGameServerCmds.CMD_SPR_FRIEND_SERCH:
                ShowFriendSearch(DataHelperEx.BytesToObject<SearchFriendData>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB:
            case TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB2:
                ShowOtherRole(DataHelperEx.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_OTHER_INFO:
            case TCPGameServerCmds.CMD_SPR_GETUSINGDATALIST:
                ShowRoleData4Selector(DataHelperEx.BytesToObject<RoleData4Selector>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_GETPAIHANG:
                ITopListUI.instance.SetRankData(DataHelperEx.BytesToObject<PaiHangData>(e.bytesData, 0, e.bytesData.Length));
                return;
            case TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE:
                ProcessGoodsExchange(e.fields);
                return;
            case TCPGameServerCmds.CMD_SPR_EXCHANGEDATA:
                Global.Data.ExchangeDataItem = DataHelperEx.BytesToObject<ExchangeData>(e.bytesData, 0, e.bytesData.Length);
                // The trade data is always stored, but the trade window redraws only when it is
                // open.
                if (null != P2PTradeUILogic.Instance && P2PTradeUILogic.Instance.isOpen())
                {
                    P2PTradeUILogic.Instance.RefreshExchangeData();
                }
                return;
            case TCPGameServerCmds.CMD_SPR_GETTASKGOODS:
                {
                    GoodIconTip tip = Window(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
                    if (null != tip)
                    {
                        tip.NotifyGetGoodsDataByDBID(DataHelperEx.BytesToObject<GoodsData>(e.bytesData, 0, e.bytesData.Length));
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL:
                {
                    ZhanHunSchemeData scheme = DataHelperEx.BytesToObject<ZhanHunSchemeData>(e.bytesData, 0, e.bytesData.Length);
                    // The waiting mark is hidden whether or not the scheme decoded, so a bad
                    // answer does not leave it up.
                    AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                    if (null != scheme)
                    {
                        // The scheme is stored under its SchemeID, replacing the one held there,
                        // and the skill data is then rebuilt.
                        Global.Data.roleData.ZhanHunSchemes[scheme.SchemeID] = scheme;
                        SkillManager.ResetSkillData();
                    }
                }
                return;
            case TCPGameServerCmds.CMD_SPR_GETHUODONGDATA:
                Global.Data.MyHuoDongData = DataHelperEx.BytesToObject<HuodongData>(e.bytesData, 0, e.bytesData.Length);
                return;
            case TCPGameServerCmds.CMD_SPR_FRIEND_ADD:
                {
                    FriendData friendData = DataHelperEx.BytesToObject<FriendData>(e.bytesData, 0, e.bytesData.Length);
                    if (null != friendData)
                    {
                        if (null == Global.Data.FriendDataList)
                        {
                            Global.Data.FriendDataList = new List<FriendData>();
                        }
                        // Any friend already held with the same DbID is dropped before the add, so
                        // a repeated add replaces the friend rather than doubling it. For example,
                        // friends 3 and 7 plus a new 7 leave 3 and the new 7.
                        Global.Data.FriendDataList.RemoveAll(x => x.DbID == friendData.DbID);
                        Global.Data.FriendDataList.Add(friendData);
                        FriendsManager.AddFriendsItem(friendData);
                    }
                }
                return;
        }

        // With no scene, the remaining commands are dropped, not kept for later. The first
        // switch's commands never get here, because each of them returns.
        GScene gameScene = scene;
        if (null == gameScene)
        {
            return;
        }
        // Each text case sets fields from e.fields; the cases that decode objectData or bytes
        // leave it null.
        string[] fields = null;
        switch ((TCPGameServerCmds)e.CmdID)
        {
            case TCPGameServerCmds.CMD_SPR_NEWUSER:
                // Field 0 is read directly, without the Int helper's length guard, so this command
                // expects at least one field.
                gameScene.ServerPlayGame(Global.SafeConvertToInt32(e.fields[0]));
                // On the map a portal led to, the walk across maps goes on (or ends at its target).
                gameScene.CheckMoveComplete();
                // The world starts: the role's activity tabs.
                GameInstance.Game.CMD_SPR_ACTIVITY_GET_LIST();
                break;
            case TCPGameServerCmds.CMD_SPR_OTHERROLE:
                {
                    RoleData roleData = DataHelperEx.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
                    // The leader's own data is not added as another role. Any other role is stored
                    // by RoleID, replacing an earlier copy, and the scene then queues it for
                    // loading at its place and facing.
                    if (null != roleData && roleData.RoleID != Global.Data.RoleID)
                    {
                        Global.Data.OtherRoles[roleData.RoleID] = roleData;
                        gameScene.AddRoleToLoadingList(roleData, roleData.PosX, roleData.PosY, roleData.RoleDirection);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_NEWMONSTER:
                {
                    MonsterData monsterData = DataHelperEx.BytesToObject<MonsterData>(e.bytesData, 0, e.bytesData.Length);
                    if (null != monsterData)
                    {
                        // Monsters are keyed by RoleID, so a monster sent again replaces its
                        // stored data instead of adding a second entry.
                        Global.Data.SystemMonsters[monsterData.RoleID] = monsterData;
                        gameScene.AddMonsterToLoadingList(monsterData, monsterData.PosX, monsterData.PosY, monsterData.RoleDirection);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_LEAVE:
                fields = e.fields;
                gameScene.ServerRoleLeave(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_MOVETO:
                {
                    SpriteNotifyOtherMoveData move = e.objectData as SpriteNotifyOtherMoveData;
                    if (null != move)
                    {
                        // A missing path is passed as an empty list, so the scene always gets a
                        // list and not null.
                        gameScene.ServerLinearMove(move.roleID, move.mapCode, move.action, move.toX, move.toY, move.moveCost,
                            move.extAction, move.fromX, move.fromY, 0, move.pathString ?? new List<int>());
                    }
                }
                break;
            case TCPGameServerCmds.CMD_CS_MOVE_END:
                {
                    SCMoveEnd moveEnd = e.objectData as SCMoveEnd;
                    if (null != moveEnd)
                    {
                        // The end of a move always puts the role in the Stand action at the
                        // server's end point and facing.
                        gameScene.ServerMoveEnd(moveEnd.RoleID, moveEnd.MapCode, (int)GActions.Stand, moveEnd.ToMapX, moveEnd.ToMapY, moveEnd.ToDiection, 0);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_EX_LOAD_ALREADY:
                {
                    LoadAlreadyData load = e.objectData as LoadAlreadyData;
                    if (null != load)
                    {
                        // A role that is already moving when it loads in carries its move with it:
                        // target, cost, start ticks, path, and how far along the path it is
                        // (currentPathIndex). A missing path is passed as empty.
                        gameScene.ServerLoadAlready(load.roleID, load.mapCode, load.currentX, load.currentY, load.currentDirection,
                            load.action, load.toX, load.toY, load.moveCost, load.extAction, load.startMoveTicks,
                            load.pathString ?? new List<int>(), load.currentPathIndex);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_STOPMOVE:
                fields = e.fields;
                gameScene.ServerStopMove(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_ACTION:
                {
                    SpriteActionData action = e.objectData as SpriteActionData;
                    if (null != action)
                    {
                        gameScene.ServerRunAction(action.roleID, action.mapCode, action.direction, action.action, action.toX, action.toY,
                            action.targetX, action.targetY, action.yAngle, action.moveToX, action.moveToY);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_CHANGEANGLE:
                fields = e.fields;
                gameScene.ServerChangeAngle(Int(fields, 0), Int(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_CHANGEPOS:
                fields = e.fields;
                gameScene.ServerChangePos(Int(fields, 0), Int(fields, 1), Int(fields, 2), Int(fields, 3), Int(fields, 4));
                break;
            case TCPGameServerCmds.CMD_SPR_FINDMONSTER:
                fields = e.fields;
                gameScene.ServerFindMonster(Int(fields, 0), Int(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_MAGIC_CODE:
                {
                    SpriteMagicCodeData magic = e.objectData as SpriteMagicCodeData;
                    if (null != magic)
                    {
                        gameScene.ServerMagicCode(magic.roleID, magic.mapCode, magic.magicCode, magic.targetPosX, magic.targetPosY, magic.attackRoleID);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_ATTACK:
                {
                    SpriteAttackResultData attack = e.objectData as SpriteAttackResultData;
                    if (null != attack)
                    {
                        gameScene.ServerAttack(attack);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_INJURED:
                {
                    SpriteInjuredData injured = e.objectData as SpriteInjuredData;
                    if (null != injured)
                    {
                        gameScene.ServerInjured(injured.attackerRoleID, injured.injuredRoleID, injured.burst, injured.injure, injured.injuredRoleLife,
                            injured.attackerLevel, injured.toHitGridX, injured.toHitGridY, injured.injureElement);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_HITED:
                {
                    SpriteHitedData hited = e.objectData as SpriteHitedData;
                    if (null != hited)
                    {
                        gameScene.ServerHited(hited.attacker, hited.enemy, hited.enemyX, hited.enemyY, hited.magicCode);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_HITED_EX:
                {
                    SpriteHitedDataEx hited = e.objectData as SpriteHitedDataEx;
                    if (null != hited)
                    {
                        // The plain and Ex hit commands read the same five values and go to the
                        // same ServerHited.
                        gameScene.ServerHited(hited.attacker, hited.enemy, hited.enemyX, hited.enemyY, hited.magicCode);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_REALIVE:
                fields = e.fields;
                gameScene.ServerRealive(Int(fields, 0), Int(fields, 1), Int(fields, 2), Int(fields, 3));
                // The revive window closes only when the revived role is the leader; other roles'
                // revives just update the scene.
                if (Int(fields, 0) == Global.Data.RoleID)
                {
                    RelifeLogic.CloseRelife();
                }
                break;
            case TCPGameServerCmds.CMD_SPR_RELIFE:
                {
                    SpriteRelifeData relife = e.objectData as SpriteRelifeData;
                    if (null != relife)
                    {
                        gameScene.ServerRealife(relife.roleID, relife.x, relife.y, relife.direction, relife.lifeV, relife.magicV, relife.force);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_RELIFEINFO:
                fields = e.fields;
                // Field 6 is read as a long and the other seven as ints; missing fields read as 0.
                RelifeLogic.ShowRelife(Int(fields, 0), Int(fields, 1), Int(fields, 2), Int(fields, 3), Int(fields, 4), Int(fields, 5), Long(fields, 6), Int(fields, 7));
                break;
            case TCPGameServerCmds.CMD_SPR_CHGCODE:
                gameScene.ServerChangeCode(DataHelperEx.BytesToObject<ChangeEquipData>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_COMPLETETASK:
                fields = e.fields;
                // The scene is told of every role's completion. The leader's own completion also
                // records the completed task id, drops the task from the list by DoingTaskID (not
                // by DbID, as abandoning does) and redraws the tracker.
                gameScene.ServerCompeteTask(Int(fields, 0), Int(fields, 1), Int(fields, 2), Int(fields, 3));
                if (Int(fields, 0) == Global.Data.RoleID)
                {
                    int taskID = Int(fields, 2);
                    TaskManager.UpdateCompleteTaskID(taskID);
                    if (null != Global.Data.roleData.TaskDataList)
                    {
                        Global.Data.roleData.TaskDataList.RemoveAll(x => x.DoingTaskID == taskID);
                    }
                    RefreshTasks(-1);
                }
                break;
            case TCPGameServerCmds.CMD_SPR_EXPCHANGE:
                fields = e.fields;
                // Fields 1 and 3 are read as longs and the rest as ints.
                gameScene.ServerExpChange(Int(fields, 0), Long(fields, 1), Int(fields, 2), Long(fields, 3), Int(fields, 4), Int(fields, 5), Int(fields, 6));
                break;
            case TCPGameServerCmds.CMD_DB_GOODS_LIST:
                {
                    NewGoodsPackData goodsPack = e.objectData as NewGoodsPackData;
                    if (null != goodsPack)
                    {
                        gameScene.ServerNewGoodsPack(goodsPack);
                    }
                }
                break;
            case TCPGameServerCmds.CMD_SPR_DELGOODSPACK:
                fields = e.fields;
                gameScene.ServerDelGoodsPack(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_GETTHINGS:
                fields = e.fields;
                gameScene.ServerPickUpGoodsPack(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_NEWNPC:
                gameScene.ServerNewNPC(DataHelperEx.BytesToObject<NPCRole>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_DELNPC:
                gameScene.ServerDelNPC(Int(e.fields, 0));
                break;
            case TCPGameServerCmds.CMD_SPR_UPDATENPCSTATE:
                fields = e.fields;
                gameScene.ServerUpdateNPCTaskState(Int(fields, 0), Int(fields, 1), true);
                break;
            case TCPGameServerCmds.CMD_SPR_UPDATE_ROLEDATA:
                fields = e.fields;
                // Fields 1 and 3 are read as doubles with the invariant culture, so a decimal
                // point parses the same on any locale.
                gameScene.ServerUpdateRoleData(Int(fields, 0), Double(fields, 1), Int(fields, 2), Double(fields, 3), Int(fields, 4));
                break;
            case TCPGameServerCmds.CMD_SPR_UPDATE_OTHERLIFE:
                fields = e.fields;
                gameScene.ServerUpdateOtherRoleLifeData(Int(fields, 0), Long(fields, 1), Long(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_UPDATE_ROLEMAGIC:
                fields = e.fields;
                gameScene.ServerUpdateRoleMagicData(Int(fields, 0), Int(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_UPDATEPKMODE:
                fields = e.fields;
                gameScene.ServerChangePKMode(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_UPDATEPKVALUE:
                fields = e.fields;
                gameScene.ServerChangePKValue(Int(fields, 0), Int(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_STALLNAME:
                fields = e.fields;
                // A missing name field gives an empty string rather than an exception; the text
                // fields of the guild cases below use the same guard.
                gameScene.ServerChangeStallName(Int(fields, 0), fields.Length > 1 ? fields[1] : string.Empty);
                break;
            case TCPGameServerCmds.CMD_SPR_OPENMARKET:
                fields = e.fields;
                gameScene.ServerOpenMarket(Int(fields, 0), fields.Length > 1 ? fields[1] : string.Empty);
                break;
            case TCPGameServerCmds.CMD_SPR_CHANGE_TEAMID:
                fields = e.fields;
                gameScene.ServerChangeTeamID(Int(fields, 0), Long(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_PLAY_DECO:
                fields = e.fields;
                // The eleven int fields, 0 to 10, go to ServerPlayDeco in order, and a shorter
                // line gives 0 for the missing ones.
                gameScene.ServerPlayDeco(Int(fields, 0), Int(fields, 1), Int(fields, 2), Int(fields, 3), Int(fields, 4), Int(fields, 5),
                    Int(fields, 6), Int(fields, 7), Int(fields, 8), Int(fields, 9), Int(fields, 10));
                break;
            case TCPGameServerCmds.CMD_SPR_NEWDECO:
                gameScene.ServerNewDeco(DataHelperEx.BytesToObject<DecorationData>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_NEWDECO_EX:
                gameScene.ServerNewDecoEx(DataHelperEx.BytesToObject<DecorationExData>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_DELDECO:
                gameScene.ServerDelDeco(Int(e.fields, 0));
                break;
            case TCPGameServerCmds.CMD_SPR_BIAOCHE_LIFE:
                fields = e.fields;
                gameScene.ServerBiaoCheChageLife(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_CHGBATTLENAME:
                fields = e.fields;
                gameScene.ServerChangeBattleName(Int(fields, 0), Long(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_CHGBANGHUIINFO:
                fields = e.fields;
                // Field 2 is the text field, guarded like the stall name, and field 3 after it is
                // read as an int.
                gameScene.ServerChangeBangHuiInfo(Int(fields, 0), Int(fields, 1), fields.Length > 2 ? fields[2] : string.Empty, Int(fields, 3));
                break;
            case TCPGameServerCmds.CMD_SPR_CHGBHZHIWU:
                fields = e.fields;
                gameScene.ServerChangeBHZhiWu(Int(fields, 0), Int(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_CHGBHLINGDI:
                fields = e.fields;
                gameScene.ServerChangeBHLingDi(Int(fields, 0), Int(fields, 1), Int(fields, 2), Int(fields, 3),
                    fields.Length > 4 ? fields[4] : string.Empty, Int(fields, 5));
                break;
            case TCPGameServerCmds.CMD_SPR_NEWJUNQI:
                gameScene.ServerNewJunQi(DataHelperEx.BytesToObject<JunQiData>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_DELJUNQI:
                gameScene.ServerHideJunQi(Int(e.fields, 0));
                break;
            case TCPGameServerCmds.CMD_SPR_JUNQI_LIFE:
                fields = e.fields;
                gameScene.ServerJunQiChageLife(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_NEWSTATUE:
                gameScene.ServerNewStatueRole(DataHelperEx.BytesToObject<StatueRoleData>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_DELSTATUE:
                gameScene.ServerHideStatueRole(Int(e.fields, 0));
                break;
            case TCPGameServerCmds.CMD_SPR_NEWFAKEROLE:
                gameScene.ServerNewFakeRole(DataHelperEx.BytesToObject<FakeRoleData>(e.bytesData, 0, e.bytesData.Length));
                break;
            case TCPGameServerCmds.CMD_SPR_DELFAKEROLE:
                gameScene.ServerHideFakeRole(Int(e.fields, 0));
                break;
            case TCPGameServerCmds.CMD_SPR_FAKEROLE_LIFE:
                fields = e.fields;
                gameScene.ServerFakeRoleChageLife(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_SPR_AUTOFIGHT_PROTECT:
                gameScene.ServerEnterAutoFightingProtect(Int(e.fields, 0));
                break;
            case TCPGameServerCmds.CMD_SPR_ROLESTATUS:
                fields = e.fields;
                gameScene.ServerRoleStatusChanged(Int(fields, 0), Int(fields, 1), Long(fields, 2), Int(fields, 3), Double(fields, 4));
                break;
            case TCPGameServerCmds.CMD_SPR_JIERICHENGHAO:
                fields = e.fields;
                gameScene.ServerJieriChengHaoChanged(Int(fields, 0), Int(fields, 1));
                break;
            case TCPGameServerCmds.CMD_CLIENT_HEART:
                fields = e.fields;
                gameScene.ServerClientHeart(Int(fields, 0), Double(fields, 1), Int(fields, 2));
                break;
            case TCPGameServerCmds.CMD_SPR_STARTMEDITATE:
                fields = e.fields;
                gameScene.ServerStartMeditate(Int(fields, 0), Int(fields, 1));
                break;
        }
    }

    /// <summary>
    /// The leader's goods with that database id (in the bag's list, or in the warehouse's) take the server's site,
    /// use, count and grid; a count of zero takes them out. Goods moved into or out of the warehouse (Global's
    /// PortableBagSite) move between the two lists. The open bag, its worn slots and the warehouse show the change;
    /// a piece worn or taken off (modType EquipLoad or EquipUnload: the client marks its use as it asks) leaves the
    /// bag's grid for its worn slot or comes back. The pets' moves are MovePet's.
    /// </summary>
    private void ModGoodsData(long id, int isUsing, int site, int gcount, int bagIndex, int modType)
    {
        // Pets are checked first; when MovePet takes the change, the bag and warehouse lists are
        // not touched.
        if (MovePet(id, isUsing, site, gcount, bagIndex))
        {
            return;
        }
        List<GoodsData> warehouse = Global.Data.PortableGoodsDataList;
        // The bag list is searched first, then the warehouse list if there is one; goods found in
        // neither are ignored.
        GoodsData gd = GoodsManager.GetGoodsDataByDbID(id);
        if (null == gd && null != warehouse)
        {
            gd = GoodsManager.GetGoodsDataByDbID(id, warehouse);
        }
        if (null == gd)
        {
            return;
        }
        CommonBackPackUILogic backpack = CommonBackPackUILogic.CommonBackInstance;
        bool showBackpack = null != backpack && backpack.isOpen();
        // These are read before the goods take the new values, because every branch below compares
        // the old state with the new one.
        bool wasInWarehouse = gd.Site == Global.PortableBagSite;
        bool wasUsing = gd.Using > 0;
        // recounted is true only for goods that were in the warehouse and whose count changed, for
        // example 20 arrows in the warehouse now 15.
        bool recounted = wasInWarehouse && gd.GCount != gcount;
        if (gcount <= 0)
        {
            // A count of 0 or less removes the goods from whichever list held them. Warehouse
            // goods leave only the warehouse window. Bag goods leave the open bag, and the worn
            // slots are redrawn if the goods were worn.
            if (wasInWarehouse)
            {
                warehouse.Remove(gd);
                CangKuUILogic.RemoveGoods(gd);
                return;
            }
            GoodsManager.RemoveGoodsData(gd);
            if (showBackpack)
            {
                backpack.RemoveBackpackGoods(gd);
            }
            if (wasUsing)
            {
                RefreshRoleEquip();
            }
            return;
        }
        // The goods take all four server values before the checks below, so each window draws the
        // new state.
        gd.Using = isUsing;
        gd.Site = site;
        gd.GCount = gcount;
        gd.BagIndex = bagIndex;
        // This branch is taken when exactly one of the old and new sites is the warehouse, that
        // is, when the goods crossed between warehouse and bag.
        if (wasInWarehouse != (site == Global.PortableBagSite))
        {
            if (wasInWarehouse)
            {
                warehouse.Remove(gd);
                // On leaving the warehouse, the same object moves into the bag list, out of the
                // warehouse window and into the open bag.
                Global.Data.roleData.GoodsDataList.Add(gd);
                CangKuUILogic.RemoveGoods(gd);
                if (showBackpack)
                {
                    backpack.AddBackpackGoods(gd);
                }
            }
            else
            {
                Global.Data.roleData.GoodsDataList.Remove(gd);
                // The warehouse list is created when the first goods go in, since it may be null
                // until now.
                if (null == Global.Data.PortableGoodsDataList)
                {
                    Global.Data.PortableGoodsDataList = new List<GoodsData>();
                }
                Global.Data.PortableGoodsDataList.Add(gd);
                if (showBackpack)
                {
                    backpack.RemoveBackpackGoods(gd);
                }
                CangKuUILogic.AddGoods(gd);
            }
            return;
        }
        if (recounted)
        {
            // A recount in the warehouse rebuilds the whole warehouse: the list is re-sorted by
            // grid and the open window redrawn.
            SetWarehouseGoods(warehouse);
            return;
        }
        // A change of worn state moves the goods between the bag's grid and the worn slots, and so
        // does a modType of EquipLoad or EquipUnload even when the use mark is the same. Worn
        // goods leave the open bag, unworn goods come back to it, and the worn slots are redrawn.
        if (wasUsing != (isUsing > 0) || modType == (int)ModGoodsTypes.EquipLoad || modType == (int)ModGoodsTypes.EquipUnload)
        {
            if (showBackpack)
            {
                if (isUsing > 0)
                {
                    backpack.RemoveBackpackGoods(gd);
                }
                else
                {
                    backpack.AddBackpackGoods(gd);
                }
            }
            RefreshRoleEquip();
            return;
        }
        // Any other change, such as count, grid or site inside the bag, updates only the goods'
        // cell in the open bag.
        if (showBackpack)
        {
            backpack.UpdataBackpackGoods(gd);
        }
    }

    /// <summary>
    /// The server carried the leader to another map: the role data takes the map, place and facing,
    /// and the loading window loads the new map into the scene and tells the server the role is there.
    /// </summary>
    private void ChangeMap(SCMapChange change)
    {
        RoleData roleData = Global.Data.roleData;
        // The change applies only to the leader's own role; a null change, null role data or
        // another role's id does nothing.
        if (null == change || null == roleData || change.RoleID != roleData.RoleID)
        {
            return;
        }
        // The teleport flag is cleared as soon as the server's map change arrives, before any
        // loading starts.
        Global.Data.LeaderTeleporting = false;
        roleData.MapCode = change.NewMapCode;
        roleData.PosX = change.ToNewMapX;
        roleData.PosY = change.ToNewMapY;
        roleData.RoleDirection = change.ToNewDiection;
        // The loading window is opened first; its instance is then looked up and given the new map
        // code and LoadType 0.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LoadingMapUI, true, true);
        LoadingMapUILogic loading = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
        loading.MapCode = change.NewMapCode;
        loading.LoadType = 0;
    }

    /// <summary>
    /// Another role invites the leader to a duel: the invitation waits in the queue the duel window shows, valid for the
    /// InviteCD of the leader's level, and the window opens on it.
    /// </summary>
    private static void ShowDuelInvitation(ChallengeInviteData data)
    {
        if (null == data)
        {
            return;
        }
        if (null == Global.Data.qieCuoQueue)
        {
            Global.Data.qieCuoQueue = new AldaRix.Common.DictionaryView<int, ChallengeInviteDataInfo>();
        }
        // The queue is locked while the invitation is written. Entries are keyed by the inviter's
        // roleId, so a second invitation from the same role replaces the first and restarts its
        // time.
        lock (Global.Data.qieCuoQueue)
        {
            // The validity comes from QieCuoVO.GetCDTime for the leader's level, and it is counted
            // from the time stored here.
            Global.Data.qieCuoQueue[data.roleId] = new ChallengeInviteDataInfo { challengeInviteData = data, qieCuoDataTime = AldaRix.GameEngine.Network.Tools.MyDateTime.Now(), qieCuoDelayTime = QieCuoVO.GetCDTime(Global.Data.roleData.Level) };
        }
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_QieCuoUI);
    }

    /// <summary>
    /// The open bag's worn slots and its goods' worn marks after a piece is worn or taken off.
    /// </summary>
    private static void RefreshRoleEquip()
    {
        NewBackpackUILogic bag = NewBackpackUILogic.Instance;
        if (null != bag && bag.isOpen())
        {
            bag.LoadRoleEquip();
            bag.RefreshGoodsUsing();
        }
    }

    /// <summary>
    /// The goods of the site asked (CMD_GETGOODSLISTBYSITE, the warehouse's -1000) by their grids: the warehouse's
    /// list, which the open warehouse shows; at the end of the warehouse's sort (CMD_SPR_RESETPORTABLEBAG, after the
    /// goods' new grids) its own list, drawn again, which lets it sort again.
    /// </summary>
    private static void SetWarehouseGoods(List<GoodsData> goods)
    {
        // A null list is replaced by an empty one, so the warehouse list is not null after this.
        goods = null != goods ? goods : new List<GoodsData>();
        // The list passed in is sorted in place by BagIndex and then becomes the warehouse list
        // itself; for example, grids 5, 2, 9 end as 2, 5, 9. For CMD_SPR_RESETPORTABLEBAG the list
        // passed is already the warehouse list, so it is reordered where it stands.
        goods.Sort((x, y) => x.BagIndex - y.BagIndex);
        Global.Data.PortableGoodsDataList = goods;
        CangKuUILogic warehouse = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_CangKu) as CangKuUILogic;
        if (null != warehouse && warehouse.isOpen())
        {
            warehouse.RefreshStaticUI();
        }
    }

    /// <summary>
    /// The end of the bag's sort (CMD_SPR_RESETBAG, after the goods' new grids): the bag's goods in grid order, and
    /// the open bag drawn again, which lets it sort again.
    /// </summary>
    private static void EndBagSort()
    {
        List<GoodsData> goods = Global.Data.roleData.GoodsDataList;
        if (null != goods)
        {
            // OrderBy is stable, so goods with the same BagIndex keep their earlier order; for
            // example, grids 3a, 1, 3b become 1, 3a, 3b.
            List<GoodsData> sorted = goods.OrderBy(g => g.BagIndex).ToList();
            // The sorted copy is put back into the same list object rather than assigned, so
            // anything holding a reference to GoodsDataList sees the new order.
            goods.Clear();
            goods.AddRange(sorted);
        }
        CommonBackPackUILogic backpack = CommonBackPackUILogic.CommonBackInstance;
        if (null != backpack && backpack.isOpen())
        {
            backpack.RefreshGoods(backpack.CurrentTab, true);
        }
    }

    /// <summary>
    /// The ornaments the holes now hold go from the bag into the ornament bag, those no hole holds back into the bag.
    /// </summary>
    private void MoveOrnaments(List<SOrnamentSys_HoleInfo> holes)
    {
        // The set holds the DBIDs the holes hold now. An empty hole (no ItemInfo) adds nothing,
        // and an id in two holes counts once.
        HashSet<long> fitted = new HashSet<long>();
        foreach (SOrnamentSys_HoleInfo hole in holes)
        {
            if (null != hole.ItemInfo)
            {
                fitted.Add(hole.ItemInfo.nDBID);
            }
        }
        CommonBackPackUILogic backpack = CommonBackPackUILogic.CommonBackInstance;
        bool showBackpack = null != backpack && backpack.isOpen();
        foreach (long id in fitted)
        {
            // Only ornaments still in the bag list are moved; one already in the ornament bag is
            // not found here and stays where it is.
            GoodsData gd = Global.Data.roleData.GoodsDataList.Find(x => x.Id == id);
            if (null != gd)
            {
                GoodsManager.RemoveGoodsData(gd);
                if (showBackpack)
                {
                    backpack.RemoveBackpackGoods(gd);
                }
                // The fitted ornament is marked as in use after it leaves the bag and before it
                // joins the ornament bag.
                gd.Using = 1;
                ShiPinManager.AddToOrnamentBagList(gd);
            }
        }
        List<GoodsData> ornaments = Global.Data.roleData.OrnamentGoodsList;
        // FindAll copies the ornaments no hole holds, so removing them from the ornament list
        // inside the loop does not disturb the walk. For example, if the holes hold 11 and 12, the
        // bag holds 11 and the ornament bag holds 12 and 13, then 11 moves in, 12 stays, and 13
        // comes back to the bag with use 0.
        foreach (GoodsData gd in null != ornaments ? ornaments.FindAll(x => !fitted.Contains(x.Id)) : new List<GoodsData>())
        {
            ShiPinManager.RemoveFromOrnamentBagList(gd);
            gd.Using = 0;
            Global.Data.roleData.GoodsDataList.Add(gd);
            if (showBackpack)
            {
                backpack.AddBackpackGoods(gd);
            }
        }
    }

    /// <summary>
    /// The task tracker shows the leader's tasks again (newTaskID: the task just taken, or -1).
    /// </summary>
    private void RefreshTasks(int newTaskID)
    {
        TaskBoxMiniUILogic taskBoxMini = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
        // Only an open tracker redraws; a closed one is not told.
        if (null != taskBoxMini && taskBoxMini.isOpen())
        {
            taskBoxMini.RefreshTasks(newTaskID);
        }
    }

    /// <summary>
    /// A chat line (fromRoleID:fromRoleName:status:toRoleName:chatIndex:textMsg:chatType:occupation:
    /// roleSex:speakZoneID:listenZoneID) goes into its channel's list (the leader's own private line
    /// into the talk with the role it names); the chat window and the main screen show it.
    /// </summary>
    private void ProcessChatMessage(string[] fields)
    {
        int fromRoleID = Int(fields, 0);
        // The channel comes from field 4 (chatIndex). Field 6 (chatType) is only passed on to
        // ParseChatMessage.
        AldaRix.GameEngine.ENUM_ChatChannel channel = (AldaRix.GameEngine.ENUM_ChatChannel)Int(fields, 4);
        AldaRix.GameEngine.ChatMsg msg = new AldaRix.GameEngine.ChatMsg(fromRoleID, channel);
        msg.sSpeakerName = Text(fields, 1);
        msg.ToRoleName = Text(fields, 3);
        // The private partner's id is looked up from the target name in field 3; the server does
        // not send it.
        msg.ToRoleID = AldaRix.GameEngine.ChatManager.GetInstance().GetPrivateRoleID(msg.ToRoleName);
        msg.Content = Text(fields, 5);
        msg.occupation = Int(fields, 7);
        msg.roleSex = Int(fields, 8);
        msg.SpeakZoneID = Int(fields, 9);
        msg.ListenZoneID = Int(fields, 10);
        // bIsSelf marks the leader's own lines by comparing the sender with the leader's role id.
        msg.bIsSelf = fromRoleID == Global.Data.RoleID;
        AldaRix.GameEngine.ChatManager.GetInstance().AddMsg(msg);
        // The parser gets status (field 2) and chatType (field 6), which the ChatMsg does not
        // keep. It also gets the two zone fields as raw text, alongside the ints stored on msg.
        ChatUILogic.ParseChatMessage(fromRoleID, msg.sSpeakerName, Int(fields, 2), msg.ToRoleName, (int)channel, msg.Content, Int(fields, 6),
            msg.occupation, msg.roleSex, Text(fields, 9), Text(fields, 10));
        if (null != ChatUILogic.Instance)
        {
            // The chat window is told of the new message in its channel whenever an instance
            // exists; the main screen is told only when it is open.
            ChatUILogic.Instance.GetNewMsg(channel);
        }
        MainUILogic mainUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (null != mainUI && mainUI.isOpen())
        {
            mainUI.ShowChatContent((int)channel);
        }
    }

    /// <summary>
    /// A change of the leader's money (roleID:moneyType:value, the type by MoneyTypes): the RoleData field the type names
    /// (the reputation's common value) takes the new value, and the windows showing money are refreshed, as the galaxy
    /// money's change does.
    /// </summary>
    public static void RespondMoneyChange(MUSocketConnectEventArgs e)
    {
        // Only a change for the leader's own role id is applied; a missing event or missing fields
        // do nothing.
        if (e == null || e.fields == null || Int(e.fields, 0) != Global.Data.roleData.RoleID)
        {
            return;
        }
        int moneyType = Int(e.fields, 1);
        long value = Long(e.fields, 2);
        // Each money type writes one RoleData field, and the types held there as int take the long
        // value cast to int.
        switch ((MoneyTypes)moneyType)
        {
            case MoneyTypes.TongQian:
                Global.Data.roleData.Money1 = value;
                break;
            case MoneyTypes.YinLiang:
                Global.Data.roleData.YinLiang = value;
                break;
            case MoneyTypes.ZuanShi:
                Global.Data.roleData.UserMoney = (int)value;
                break;
            case MoneyTypes.BindYuanBao:
                Global.Data.roleData.Gold = (int)value;
                break;
            case MoneyTypes.ShengWang:
                // Reputation has no field of its own; it is kept in RoleCommonUseIntPamams at the
                // ShengWang index.
                Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShengWang] = (int)value;
                break;
            case MoneyTypes.ZhanGong:
                Global.Data.roleData.BangGong = (int)value;
                break;
            case MoneyTypes.SpriteMoney:
                Global.Data.roleData.ElementPowderMoney = (int)value;
                break;
            default:
                // An unlisted type returns before the refresh, so no money window is redrawn for
                // it.
                return;
        }
        // The refresh is told which money type changed, the same number that picked the case
        // above.
        UIGlobal.RefreshHuoBi(moneyType);
    }

    /// <summary>
    /// Returns the field at the index, or an empty string when the line is shorter. The number
    /// helpers below share this length guard, so a short line reads its missing fields as empty or
    /// 0.
    /// </summary>
    private static string Text(string[] fields, int index)
    {
        return index < fields.Length ? fields[index] : string.Empty;
    }

    /// <summary>
    /// The text-to-number conversion is left to Global.SafeConvertToInt32; only the missing-field
    /// case is decided here, giving 0.
    /// </summary>
    private static int Int(string[] fields, int index)
    {
        return index < fields.Length ? Global.SafeConvertToInt32(fields[index]) : 0;
    }

    private static long Long(string[] fields, int index)
    {
        long value = 0;
        if (index < fields.Length)
        {
            // TryParse sets value to 0 when the text is not a number, so text such as "abc" or an
            // empty field gives 0, the same as a missing field.
            long.TryParse(fields[index], out value);
        }
        return value;
    }

    private static double Double(string[] fields, int index)
    {
        double value = 0;
        if (index < fields.Length)
        {
            // The invariant culture makes "2.5" parse as 2.5 whatever the machine's locale is;
            // text that fails to parse leaves 0.
            double.TryParse(fields[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        }
        return value;
    }
}
