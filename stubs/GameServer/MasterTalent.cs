// Stand-in for the game's servers: the master talent (Config/TianFu: TianFuDian.xml, the experience and level each
// next point needs, keyed by the points it leads to; TianFuProperty_<occupation>.xml, the trees' nodes with their
// LevelMax, the node and its points they need, NeedTianFu and NeedTianFuLevel, and the points their tree needs,
// NeedInputPoint). Begin game gives the role's talent (RoleData.guruTalentData, VesselRecord.Fill).
// - The exchange (CMD_CTOS_GURUTALENT_INPUTEXP, SCTOS_GuruTalent_InputExp) takes the experience asked from the
//   role's (told, CMD_SPR_EXPCHANGE) and puts it in, each next point's NeedExp filled giving the point; answered
//   SSTOC_GuruTalent_InputExpRet (the experience put in, the points). Refused, the answer tells the talent unchanged:
//   an experience of 0 or more than the role's, no next point, or the role below its NeedLevel.
// - A point put (CMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT, SCTOS_GuruTalent_TalentSkillAddPoint) puts the points asked
//   in the node when the role has them free, the node stays within its LevelMax and what it needs is met; answered
//   SSTOC_GuruTalent_TalentSkillAddPointRet (the talent, the node). Refused, it is not answered (logged): the window
//   waits on nothing.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class MasterTalent : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_CTOS_GURUTALENT_INPUTEXP, InputExp);
            table.Add(TCPGameServerCmds.CMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT, AddPoint);
        }

        private static XElement NextPoint(VesselRecord vessel)
        {
            return ConfigRows.Row("Config/TianFu/TianFuDian.xml", "TianFuDian", vessel.TalentPoints + 1, "TianFuDian");
        }

        private static XElement Node(Store.Role role, int id)
        {
            return ConfigRows.Row(string.Format("Config/TianFu/TianFuProperty_{0}.xml", role.Occupation), "TianFuProperty", id);
        }

        /// <summary>
        /// The role's talent as the client reads it.
        /// </summary>
        public static SSTOC_GuruTalent_GetInfoRet Info(Store.Role role)
        {
            SSTOC_GuruTalent_GetInfoRet info = new SSTOC_GuruTalent_GetInfoRet();
            info.DetailInfo = role.Vessel.TalentNodes.Select(n => new GuruTalent_TalentSkillInfo { nTalentSkillID = n.Key, nPoint = n.Value }).ToList();
            info.nExpInGuruTalentSys = role.Vessel.TalentExp;
            info.nTotalPoint = role.Vessel.TalentPoints;
            info.nUsedPoint = role.Vessel.TalentNodes.Values.Sum();
            return info;
        }

        private static void InputExp(Connection connection, Request request)
        {
            SCTOS_GuruTalent_InputExp ask = DataHelperEx.BytesToObject<SCTOS_GuruTalent_InputExp>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            bool taken = false;
            long experience = 0;
            connection.Server.Store.Change(role, r =>
            {
                XElement next = NextPoint(r.Vessel);
                if (ask.nExpValue <= 0 || ask.nExpValue > r.Experience || next == null || r.Level < ConfigRows.Int(next, "NeedLevel"))
                {
                    return;
                }
                r.Experience -= ask.nExpValue;
                experience = r.Experience;
                r.Vessel.TalentExp += ask.nExpValue;
                while (next != null && r.Vessel.TalentExp >= ConfigRows.Int(next, "NeedExp"))
                {
                    r.Vessel.TalentExp -= ConfigRows.Int(next, "NeedExp");
                    r.Vessel.TalentPoints++;
                    next = NextPoint(r.Vessel);
                }
                taken = true;
            });
            if (taken)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_EXPCHANGE, string.Join(":", role.RoleID, experience, role.Level, 0, 0, 0, 0));
            }
            SSTOC_GuruTalent_InputExpRet ret = connection.Server.Store.Read(role, r => new SSTOC_GuruTalent_InputExpRet { nExpInGuruTalentSys = (int)r.Vessel.TalentExp, nTotalPoint = r.Vessel.TalentPoints });
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_GURUTALENT_INPUTEXP, ret);
        }

        private static void AddPoint(Connection connection, Request request)
        {
            SCTOS_GuruTalent_TalentSkillAddPoint ask = DataHelperEx.BytesToObject<SCTOS_GuruTalent_TalentSkillAddPoint>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            bool put = false;
            connection.Server.Store.Change(role, r =>
            {
                XElement node = Node(r, ask.nTalentSkillID);
                Dictionary<int, int> nodes = r.Vessel.TalentNodes;
                int has;
                int need;
                nodes.TryGetValue(ask.nTalentSkillID, out has);
                nodes.TryGetValue(ConfigRows.Int(node, "NeedTianFu"), out need);
                int type = ConfigRows.Int(node, "TianFuType");
                int inTree = nodes.Where(n => ConfigRows.Int(Node(r, n.Key), "TianFuType") == type).Sum(n => n.Value);
                if (node == null || ask.nAddPoint <= 0 || ask.nAddPoint > r.Vessel.TalentPoints - nodes.Values.Sum() || has + ask.nAddPoint > ConfigRows.Int(node, "LevelMax")
                    || need < ConfigRows.Int(node, "NeedTianFuLevel") || inTree < ConfigRows.Int(node, "NeedInputPoint"))
                {
                    return;
                }
                nodes[ask.nTalentSkillID] = has + ask.nAddPoint;
                put = true;
            });
            if (!put)
            {
                connection.Server.Log("{0} -> {1}: node {2} refused, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), ask.nTalentSkillID);
                return;
            }
            SSTOC_GuruTalent_TalentSkillAddPointRet ret = new SSTOC_GuruTalent_TalentSkillAddPointRet { GuruTalentInfo = connection.Server.Store.Read(role, Info), nSkillID = ask.nTalentSkillID };
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT, ret);
        }
    }
}
