using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// Replies whose readers the first commit has and nothing handed them to: the bag's and the warehouse's online time
/// toward their next grid, a store's grids unlocked, the titles (their buff), the bounty's tasks (the task tracker's
/// lines), the guild's relations with other guilds, a red packet picked, the bag's and the warehouse's grids opened for
/// diamonds.
/// </summary>
public partial class PlayZone
{
    private static void RegisterReaderEvents()
    {
        // roleID:seconds online toward the bag's next grid: the unlock box opens with its time and cost.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QUERYOPENGRIDTICK, delegate(MUSocketConnectEventArgs e)
        {
            Global.Data.OnLineTimeBagGrid = Global.SafeConvertToInt64(e.fields[1]);
            if (null != CommonBackPackUILogic.CommonBackInstance && CommonBackPackUILogic.CommonBackInstance.isOpen())
            {
                CommonBackPackUILogic.CommonBackInstance.ShowExtWindow((int)(Global.Data.OnLineTimeBagGrid + Global.Data.roleData.OpenGridTime));
            }
        });
        // The same for the warehouse's portable page.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_QUERYOPENPORTABLEGRIDTICK, delegate(MUSocketConnectEventArgs e)
        {
            Global.Data.OnLineTimePortableGrid = Global.SafeConvertToInt64(e.fields[1]);
            if (null != BeiBaoLogic.Instance && BeiBaoLogic.Instance.isOpen())
            {
                BeiBaoLogic.Instance.ShowExtWindow((int)(Global.Data.OnLineTimePortableGrid + Global.Data.roleData.OpenPortableGridTime));
            }
        });
        // The bag's (the warehouse portable page's) grids opened for diamonds, result:roleID:grids:seconds (0 done, -2 too
        // few diamonds): the grids and the time banked toward the next, the open window's new grids.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_EXTBAGNUMBYYUANBAO, delegate(MUSocketConnectEventArgs e)
        {
            int opened = GridsOpened(e, Global.Data.roleData.BagNum);
            if (opened > 0)
            {
                Global.Data.roleData.BagNum += opened;
                Global.Data.roleData.OpenGridTime = Global.SafeConvertToInt64(e.fields[3]);
                Global.Data.OnLineTimeBagGrid = 0;
                if (null != CommonBackPackUILogic.CommonBackInstance && CommonBackPackUILogic.CommonBackInstance.isOpen())
                {
                    CommonBackPackUILogic.CommonBackInstance.ExpandGrid(opened);
                }
            }
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_EXTGRIDBYYUANBAO, delegate(MUSocketConnectEventArgs e)
        {
            int opened = GridsOpened(e, Global.Data.roleData.MyPortableBagData.ExtGridNum);
            if (opened > 0)
            {
                Global.Data.roleData.MyPortableBagData.ExtGridNum += opened;
                Global.Data.roleData.OpenPortableGridTime = Global.SafeConvertToInt64(e.fields[3]);
                Global.Data.OnLineTimePortableGrid = 0;
                if (null != BeiBaoLogic.Instance && BeiBaoLogic.Instance.isOpen())
                {
                    BeiBaoLogic.Instance.ExpandGrid(opened);
                }
            }
        });
        // A store's grids as they stand after an unlock (BagGridData): the role's record of them, and the element
        // guard's window redraws its guards or the guard's stones.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BAG_GRID_UNLOCK, delegate(MUSocketConnectEventArgs e)
        {
            BagGridData grids = DataHelperEx.BytesToObject<BagGridData>(e.bytesData, 0, e.bytesData.Length);
            BagGridData kept = null != grids ? Global.Data.roleData.GetCangKuByID(grids.m_type) : null;
            if (null == kept)
            {
                return;
            }
            kept.m_size = grids.m_size;
            kept.m_openTick = grids.m_openTick;
            YSGuardUILogic guard = Window(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (null != guard && guard.isOpen())
            {
                if (grids.m_type == (int)BagTypes.Guard)
                {
                    guard.LockGuardGrid(grids.m_size);
                }
                else
                {
                    guard.LockStoneGrid(grids);
                }
            }
        });
        // The role's titles: each worn one (roleData.TitleID1, TitleID2: its Config/Fashion.xml row) gives the title's
        // buff in the role's buff list.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, delegate(MUSocketConnectEventArgs e)
        {
            List<GoodsData> titles = DataHelperEx.BytesToObject<List<GoodsData>>(e.bytesData, 0, e.bytesData.Length);
            foreach (ChengHaoVO vo in ConfigVO<ChengHaoVO>.Instance.GetData().Values)
            {
                GoodsData title = null != titles ? titles.Find(x => x.GoodsID == vo.title) : null;
                if (null != title && ChengHaoDataManager._IsPeiDai(vo.ID))
                {
                    UIGlobal.AddFashionBuff(title);
                }
            }
        });
        // The bounty's tasks (the panel's info, the award's), a task taken, a new deal: the task manager's, whose
        // changes redraw the tracker's bounty lines.
        RegisterSocketEvent((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, e => TaskManager.XuanShangTaskData = DataHelperEx.BytesToObject<RewardTaskMainData>(e.bytesData, 0, e.bytesData.Length));
        RegisterSocketEvent((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_REWARD_REQUEST, e => TaskManager.XuanShangTaskData = DataHelperEx.BytesToObject<RewardTaskMainData>(e.bytesData, 0, e.bytesData.Length));
        RegisterSocketEvent((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_JIEQU_REQUEST, e => TaskManager.SetXuanShangTaskState(Global.SafeConvertToInt32(e.fields[0])));
        RegisterSocketEvent((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_REFRESH_REQUEST, delegate(MUSocketConnectEventArgs e)
        {
            List<RewardTaskData> deal = DataHelperEx.BytesToObject<List<RewardTaskData>>(e.bytesData, 0, e.bytesData.Length);
            if (null != deal && null != TaskManager.XuanShangTaskData && null != TaskManager.XuanShangTaskData.RewardTaskDataList)
            {
                TaskManager.XuanShangTaskData.RewardTaskDataList.Clear();
                deal.ForEach(TaskManager.AddXuanShangTaskData);
            }
        });
        // A war declared, an alliance made or dissolved between the role's guild and another (BangHuiEnemyListData:
        // the relation as the role's guild holds it): the role's guild relations, the house's feed, the open guild
        // list's rows and the other guild's roles' marks.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BANGHUI_DECLARE_WAR, e => GuildRelations(e, true));
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BANGHUI_REQUST_LEAGUE, e => GuildRelations(e, true));
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_BANGHUI_DISMISS_LEAGUE, e => GuildRelations(e, false));
        // A red packet picked (RedPacketPickData): the packet's window opens on it, with the role's share and its pickers.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK, delegate(MUSocketConnectEventArgs e)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagItemUI, true);
            RedBagItemUILogic packet = Window(E_UIWindows_Type.E_UIWindows_RedBagItemUI) as RedBagItemUILogic;
            if (null != packet && packet.isOpen())
            {
                packet.ShowOpenItem(DataHelperEx.BytesToObject<RedPacketPickData>(e.bytesData, 0, e.bytesData.Length));
            }
        });
    }

    /// <summary>
    /// The grids a diamond unlock's answer opened past those open; the waiting sign goes, and too few diamonds show the
    /// guide to them.
    /// </summary>
    private static int GridsOpened(MUSocketConnectEventArgs e, int open)
    {
        Super.HideNetWaiting();
        if (Global.SafeConvertToInt32(e.fields[0]) == -2)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
        }
        return Global.SafeConvertToInt32(e.fields[0]) == 0 ? Global.SafeConvertToInt32(e.fields[2]) - open : 0;
    }

    private static void GuildRelations(MUSocketConnectEventArgs e, bool made)
    {
        BangHuiEnemyListData data = DataHelperEx.BytesToObject<BangHuiEnemyListData>(e.bytesData, 0, e.bytesData.Length);
        if (null == data || null == data.listBangHuiEnemyData)
        {
            return;
        }
        if (made)
        {
            Global.Data.AddBangHuiEnemy(data);
        }
        else
        {
            Global.Data.RemoveBangHuiEnemy(data);
        }
        if (null != FightTeamHouseEventLogic.Instance && FightTeamHouseEventLogic.Instance.isOpen())
        {
            if (made)
            {
                FightTeamHouseEventLogic.Instance.AddBangHuiEnemyEvent(data);
            }
            else
            {
                data.listBangHuiEnemyData.ForEach(FightTeamHouseEventLogic.Instance.AddDismissLeagueData);
            }
        }
        if (null != FightTeamListUILogic.Instance && FightTeamListUILogic.Instance.isOpen())
        {
            FightTeamListUILogic.Instance.OnChangeBangHuiEnemy(data);
        }
        foreach (RoleData other in Global.Data.OtherRoles.Values)
        {
            AldaRix.GameEngine.GameCore.OtherRoleSprite sprite = ObjectsManager.FindSprite(other.RoleID) as AldaRix.GameEngine.GameCore.OtherRoleSprite;
            if (null != sprite && data.listBangHuiEnemyData.Exists(x => x.nEnemyBHID == other.Faction))
            {
                sprite.UpdateLifeBarStyle(true);
            }
        }
    }
}
