using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Start;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The guild's windows are tabs of one system with a title over them: TMUITool opens such a window through the
    // public frame only when the window framework holds a title for it.
    public class GuildWindowsTests
    {
        [Fact]
        public void TheGuildEventsWindowOpensThroughTMUITool()
        {
            Assert.True(GameStart.RunUntil(() => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) != null));
            if (Global.Data.roleData == null)
            {
                GameInstance.Game.CurrentSession.roleData = new Server.Data.RoleData { RoleID = 1, Level = 1, GoodsDataList = new List<Server.Data.GoodsData>() };
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamEvent, true);
            FrameLoop.RunFrame();

            Assert.True(GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamEvent).isOpen());
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamEvent, false);
            FrameLoop.RunFrame();
        }
    }
}
