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

        // The dig's probability list (ProbabilityData, the dragon's and the pets' treasure windows) for a dig table of
        // our own, removed again, whose one entry is a goods pack that is no goods itself (90002, of our own too: goods
        // 2001 and 3001): a row for each goods of the pack, named.
        [Fact]
        public void TheDigsProbabilityListsEachGoodsOfAPackEntry()
        {
            AldaRix.Common.DictionaryView<int, NewDigVO> digs = ConfigVO<NewDigVO>.Instance.GetData();
            NewDigVO dig = new NewDigVO { ID = 90001 };
            dig.AllItemVO.Add(1, new NewDigItemVO { ID = 1, GoodsID = "90002,1,1,0,0,0,0", StartValues = 0, EndValues = 100 });
            digs[90001] = dig;
            AldaRix.Common.DictionaryView<int, GoodsPackVO> packs = ConfigVO<GoodsPackVO>.Instance.GetData();
            packs[90002] = new GoodsPackVO { ID = 90002, Item = "2001,2,1|3001,1,1" };
            try
            {
                ProbabilityData data = new ProbabilityData();
                data.SetTypeData(90001);
                Assert.Equal(new[] { 2001, 3001 }, data.Cache.Select(row => row.pGoodsData.GoodsID).OrderBy(id => id).ToArray());
                Assert.All(data.Cache, row => Assert.False(string.IsNullOrEmpty(row.pName)));
            }
            finally
            {
                digs.Remove(90001);
                packs.Remove(90002);
            }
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
