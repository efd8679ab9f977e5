using System.Collections.Concurrent;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // The old secret store's offer (the stand-in's SecretStore, stage 2), told as the role enters its map, shows the
        // main screen's button, which opens the store on the stage's row of Config/ChongZhiFuLi/ZhiGou.xml; its buy asks
        // the payment (ten times the row's Value, its StraightBuyID), which the stand-in never makes.
        [Fact]
        public void TheOldSecretStoresButtonShowsItsOfferWhoseBuyIsLeftUnpaid()
        {
            Assert.True(RunUntil(() => Shown("TopBtns/BtnSecretStore") != null));
            Press("TopBtns/BtnSecretStore");
            Assert.True(RunUntil(() => Window<SecretStoreUILogic>(E_UIWindows_Type.E_UIWindows_SecretStore).isUILoadFinish && Text("SecretStoreDescription") == "500"));
            Assert.Equal(2, Global.Data.secreStoreInfo.currStage);
            Assert.Equal(2, Shown("SecretStoreAwardGrid").transform.childCount);

            ConcurrentQueue<string> log = new ConcurrentQueue<string>();
            m_World.Servers.Output = log.Enqueue;
            Press("SecretStoreBuy");
            Assert.True(RunUntil(() => log.Any(l => l.Contains("CMD_SPR_TENCENT_PAY_TRY " + Global.Data.RoleID + ":2:120:2"))));
            m_World.Servers.Output = null;
            Assert.NotNull(Shown("SecretStoreBuy"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SecretStore, false);
        }
    }
}
