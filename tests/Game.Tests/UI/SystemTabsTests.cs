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
    // A window of a system opens through TMUITool.UI with the system's tabs down the left: TMUITool reads each tab's
    // title as "unlock id,label" from the localization table the player carries, loaded at the first look-up.
    public class SystemTabsTests
    {
        [Fact]
        public void ASystemWindowOpensWithItsSystemTabsListed()
        {
            Assert.True(GameStart.RunUntil(() => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) != null));
            if (Global.Data.roleData == null)
            {
                GameInstance.Game.CurrentSession.roleData = new Server.Data.RoleData { RoleID = 1, Level = 1, GoodsDataList = new List<Server.Data.GoodsData>() };
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BeiBao, true);
            FrameLoop.RunFrame();

            PublicNewLeftUILogic left = GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic;
            Assert.True(GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao).isOpen());
            Assert.True(left.isOpen());
            Transform tabs = left.aTmUIPanel.transform.Find("LeftUI/BtnTable");
            Assert.Equal(7, tabs.childCount);
            Assert.Equal("E_UIWindows_RoleUI", tabs.GetChild(0).name);
            Assert.Equal("STR_SHUXING7031", tabs.GetChild(0).Find("NormalState/Button_LabelNormal").GetComponent<UILabel>().text);
            Assert.Equal("E_UIWindows_BeiBao", tabs.GetChild(1).name);
            Assert.Equal("STR_BEIBAO7032", tabs.GetChild(1).Find("ActiveState/Button_LabelActive").GetComponent<UILabel>().text);

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BeiBao, false);
            FrameLoop.RunFrame();
        }
    }
}
