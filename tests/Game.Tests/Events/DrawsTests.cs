using System;
using System.IO;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        private static int BagCount()
        {
            return Global.Data.roleData.GoodsDataList == null ? 0 : Global.Data.roleData.GoodsDataList.Count;
        }

        // The shown message box's OK.
        private static void ConfirmMessageBox()
        {
            TMButton ok = null;
            Assert.True(RunUntil(() => (ok = UnityEngine.Resources.FindObjectsOfTypeAll<TMButton>().FirstOrDefault(b => b.name == "BtnOk" && b.transform.parent != null
                && b.transform.parent.name.StartsWith("Msgbox") && b.gameObject.activeInHierarchy)) != null));
            Touch(ok);
        }

        // The dragon treasure's single draw, confirmed, takes its price in dragon money and shows the goods drawn in
        // the result panel; the gods' treasure's ten draw takes ten keys and brings ten prizes to the bag.
        [Fact]
        public void TheDragonTreasureDrawsOnceAndTheGodsTreasureTenTimes()
        {
            NewDragonUILogic dragon = Open<NewDragonUILogic>(E_UIWindows_Type.E_UIWindow_NewDragonUI);
            int bag = BagCount();
            Click(dragon, "Right/NormalOneBtn");
            ConfirmMessageBox();

            Assert.True(RunUntil(() => BagCount() == bag + 1 && Role.Events.DigMoney == 480, 30));
            DragonRightLogic result = Window<DragonRightLogic>(E_UIWindows_Type.E_UIWindow_NewDragonUIRight);
            Assert.True(RunUntil(() => result.isOpen() && Named(result, "OneItem") != null && Named(result, "OneItem").GetComponentInChildren<GoodsIcon>() != null));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_NewDragonUI, false);

            ThearchyUILogic gods = Open<ThearchyUILogic>(E_UIWindows_Type.E_UIWindows_Thearchy);
            Assert.True(RunUntil(() => Global.Data.roleData.ThearchyKey == 20));
            bag = BagCount();
            Click(gods, "ThearchyMain/NormalTenBtn");
            ConfirmMessageBox();

            Assert.True(RunUntil(() => BagCount() == bag + 10 && Role.Events.GodTreasureKeys == 10));
            Assert.Equal(10, Role.Events.GodTreasureDrawn.Values.Sum());
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, false);
        }

        // The gods' treasure closed while its light runs over the prizes stops the run with the window: no step of it
        // runs on the data the window dropped at its close.
        [Fact]
        public void TheGodsTreasureClosedWhileItsLightRunsLogsNoException()
        {
            ThearchyUILogic gods = Open<ThearchyUILogic>(E_UIWindows_Type.E_UIWindows_Thearchy);
            Assert.True(RunUntil(() => Global.Data.roleData.ThearchyKey > 0));
            Click(gods, "ThearchyMain/NormalOneBtn");
            ConfirmMessageBox();
            Assert.True(RunUntil(() => gods.aTmUIPanel.transform.Find("ThearchyMain/GoodContainer/GoodContainerEffect/Effect").gameObject.activeInHierarchy));

            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, false);
                RunUntil(() => false, 4);
            }
            finally
            {
                Console.SetError(err);
            }
            Assert.DoesNotContain("Exception: ", log.ToString());
        }
    }
}
