// Stand-in for the game's servers: a child skill put on its main skill, or taken off. CMD_SPR_ACTIVE_TALENT
// roleID:childID:off: a skill of Config/SkillAct.xml with a main skill (MainSkillID), both learned by the role; with
// off 0 the child becomes the main skill's RelateSkillID (the one it held before replaced), with off 1 the main skill
// holds none again. Answered with the main skill (SkillData with its RelateSkillID), which begin game gives too; a
// request refused is not answered (logged).
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class ChildSkills : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVE_TALENT, PutOn);
        }

        private static void PutOn(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int childID = request.IntField(1);
            bool off = request.IntField(2) == 1;
            XElement act = ConfigRows.Rows("Config/SkillAct.xml", "SkillAct").FirstOrDefault(x => ConfigRows.Int(x, "ID") == childID);
            int mainID = act != null ? ConfigRows.Int(act, "MainSkillID") : 0;
            SkillData answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Skill main = r.Skills.FirstOrDefault(k => k.SkillID == mainID);
                if (mainID == 0 || main == null || !r.Skills.Any(k => k.SkillID == childID) || (off && main.RelateSkillID != childID))
                {
                    return;
                }
                main.RelateSkillID = off ? 0 : childID;
                answer = new SkillData { DbID = main.DbID, SkillID = main.SkillID, SkillLevel = main.SkillLevel, RelateSkillID = main.RelateSkillID };
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: skill {2} not a learned child of a learned skill, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), childID);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVE_TALENT, answer);
        }
    }
}
