using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using Xunit;

namespace Game.Tests.Network
{
    // The server answers a request under its id. RoleManagerUILogic hands the replies from
    // CMD_ROLE_LOGIN to CMD_ROLE_CREATE to the role selection as the role list and the created role;
    // the other role replies it handles one by one.
    public class RoleReplyTests
    {
        [Fact]
        public void RoleListReplyReplacesTheRolesAndCreateReplyAddsOne()
        {
            int list = (int)TCPGameServerCmds.CMD_CS_GETROLELIST;
            int create = (int)TCPGameServerCmds.CMD_CS_REGUSER;
            Assert.True(list >= (int)TCPGameServerCmds.CMD_ROLE_LOGIN && list <= (int)TCPGameServerCmds.CMD_ROLE_CREATE);
            Assert.True(create >= (int)TCPGameServerCmds.CMD_ROLE_LOGIN && create <= (int)TCPGameServerCmds.CMD_ROLE_CREATE);
            Assert.Equal((int)TCPGameServerCmds.CMD_ROLE_CREATE, create);
            foreach (TCPGameServerCmds other in new[] { TCPGameServerCmds.CMD_ROLE_ID, TCPGameServerCmds.CMD_ROLE_PRECHECK_CREATE, TCPGameServerCmds.CMD_ROLE_DELETE, TCPGameServerCmds.CMD_ROLEDATA })
            {
                Assert.False((int)other >= (int)TCPGameServerCmds.CMD_ROLE_LOGIN && (int)other <= (int)TCPGameServerCmds.CMD_ROLE_CREATE);
            }

            SelectRoleUILogic roles = new SelectRoleUILogic();
            roles.AddRoleList("7$1$0$Abc$30|8$0$1$Def$12", (TCPGameServerCmds)list);
            roles.AddRoleList("7$1$0$Abc$30|8$0$1$Def$12", (TCPGameServerCmds)list);
            Assert.Equal(2, roles.GetRolesCount());
            roles.AddRoleList("9$1$2$Ghi$1", (TCPGameServerCmds)create);
            Assert.Equal(3, roles.GetRolesCount());
        }
    }
}
