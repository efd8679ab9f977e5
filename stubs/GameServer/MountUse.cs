// Stand-in for the game's servers: the mount used and rested, a skin made active. The use
// (CMD_SPR_MOUNTSV2TAKE, no fields) turns the role's mount between in use and rested; a skin
// (CMD_SPR_MOUNTSV2EXCHANGE id: a row of Config/DuiHuanMounts.xml the mount has not) takes the row's NeedGoods
// ("goodsID,count") from the bag and joins the mount's skins with the time it was made active. Both answer the mount
// (MountsDataV2) as it stands, which begin game gives too; with no mount, or no such skin or goods, not answered
// (logged).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class MountUse : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_MOUNTSV2TAKE, Use);
            table.Add(TCPGameServerCmds.CMD_SPR_MOUNTSV2EXCHANGE, Skin);
        }

        private static void Use(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            MountsDataV2 answer = null;
            if (role != null)
            {
                connection.Server.Store.Change(role, r =>
                {
                    if (r.Growth.Mount != null)
                    {
                        r.Growth.Mount.IsUse = !r.Growth.Mount.IsUse;
                    }
                    answer = GrowthMounts.ToMountsData(r.Growth.Mount);
                });
            }
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: no mount, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MOUNTSV2TAKE, answer);
        }

        private static void Skin(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            int skinID = request.IntField(0);
            XElement row = ConfigRows.Row("Config/DuiHuanMounts.xml", "DuiHuan", skinID);
            List<SCModGoods> changes = null;
            MountsDataV2 answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Growth.MountRecord mount = r.Growth.Mount;
                if (mount == null || row == null || mount.SkinIDs.Contains(skinID) || (changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "NeedGoods")))) == null)
                {
                    return;
                }
                mount.SkinIDs.Add(skinID);
                mount.SkinGainTimes.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                answer = GrowthMounts.ToMountsData(mount);
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: skin {2} not to be made active, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), skinID);
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MOUNTSV2EXCHANGE, answer);
        }
    }
}
