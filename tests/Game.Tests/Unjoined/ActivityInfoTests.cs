using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class RestTests
    {
        // The hub's fortress of the mo neng shows its boss's life on its map as the fight has it (HandleBossInfo); the
        // camp battle's window, from the NPC whose link names it, its info (NotifyHuoDongData), no score kept; the
        // dragon treasure's draws their double points while its time lasts (HandleTicks).
        [Fact]
        public void TheFortressTheCampBattleAndTheDragonTreasureShowTheirAnswers()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, true);
            Opened<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(ShownSoon("ActivityTab10051/ItemCollider"));
            Press("ActivityTab10051/ItemCollider");
            Opened<MoNengYaoSaiLogic>(E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic);
            int[] life = m_World.Servers.Area<ServerStandIn.Fight>().LifeOf(140, 101);
            Assert.True(RunUntil(() => Text("ProgressBarNum_Label") == life[0] + "/" + life[1]));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic, false);

            if (Global.Data.roleData.MapCode != 1)
            {
                GameInstance.Game.SpriteGotToMap(1);
                Assert.True(RunUntil(() => Global.Data.roleData.MapCode == 1 && Global.Data.PlayGame && ObjectsManager.FindSprite(20001 + 0x7F000000) != null));
            }
            Global.Data.GameScene.ExternalCallNpcDialog(20001);
            Assert.True(ShownSoon("OptionGrid/1"));
            Press("OptionGrid/1");
            Opened<BingHuoZhanGe>(E_UIWindows_Type.E_UIWindows_BingHuoZhanGe);
            Assert.True(RunUntil(() => Text("Lbl_MyRecord") == "[677880]STR_WODEJIFEN[-][EDD79B]0[-]"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BingHuoZhanGe, false);

            TMUITool.UI(E_UIWindows_Type.E_UIWindow_NewDragonUI, true);
            Opened<NewDragonUILogic>(E_UIWindows_Type.E_UIWindow_NewDragonUI);
            Assert.True(RunUntil(() => Text("GetJiFenOne") == "x2" && Text("GetJiFenTen") == "x2"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_NewDragonUI, false);
        }
    }
}
