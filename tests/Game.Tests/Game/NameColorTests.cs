using AldaRix.GameEngine.Logic;
using Xunit;

namespace Game.Tests.Game
{
    // The PK name colour the scene, the sprites and the map windows read: 2 and up is a red name that may not travel.
    public class NameColorTests
    {
        [Fact]
        public void PKPointsTurnTheNameYellowThenRed()
        {
            Assert.Equal(0, Global.GetNameColorIndexByPKPoints(0));
            Assert.Equal(0, Global.GetNameColorIndexByPKPoints(Global.PKValueEqPKPoints - 1));
            Assert.Equal(1, Global.GetNameColorIndexByPKPoints(Global.PKValueEqPKPoints));
            Assert.Equal(1, Global.GetNameColorIndexByPKPoints(Global.MinRedNamePKPoints - 1));
            Assert.Equal(2, Global.GetNameColorIndexByPKPoints(Global.MinRedNamePKPoints));
        }
    }
}
