using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The activity hub lists a card for each team of its tab (the trial tower, the devil square, the blood castle);
        // the devil square's and the blood castle's cards open their windows, whose enter buttons carry the role into
        // their copies (maps 45300 and 10011), passed when their monster is killed.
        [Fact]
        public void TheHubsCardsOpenTheDevilSquareAndTheBloodCastleWhichAreEntered()
        {
            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("LeftTopGrid/ActivityTab6001") != null && Shown("RightGrid/ActivityTab10001") != null && Shown("RightGrid/ActivityTab10011") != null));

            Press("ActivityTab10001/ItemCollider");
            ActivityDevilSquareUILogic devil = Window<ActivityDevilSquareUILogic>(E_UIWindows_Type.E_UIWindows_EMoGuangChang);
            Assert.True(RunUntil(() => devil.isOpen() && devil.isUILoadFinish));
            RunUntil(() => false, 1);
            Press("BtnEnter");
            Assert.True(RunUntil(() => OnMap(45300)));
            Assert.Equal(45300, Role.Copies.InCopy);
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));

            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("ActivityTab10011/ItemCollider") != null));
            Press("ActivityTab10011/ItemCollider");
            BloodCastleActivityUILogic castle = Window<BloodCastleActivityUILogic>(E_UIWindows_Type.E_UIWindows_YongZheZhiLu);
            Assert.True(RunUntil(() => castle.isOpen() && castle.isUILoadFinish));
            RunUntil(() => false, 1);
            Press("BtnEnter");
            Assert.True(RunUntil(() => OnMap(10011)));
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Global.GetFuBenData(10011).FinishNum);
        }
    }
}
