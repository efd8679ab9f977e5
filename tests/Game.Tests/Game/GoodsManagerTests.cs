using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using Server.Data;
using Xunit;

namespace Game.Tests.Game
{
    // The bag-full check the windows make before taking goods: the role's bag grids against the goods lying in them.
    public class GoodsManagerTests
    {
        [Fact]
        public void BagIsFullOnlyWhenItsOpenGridsAreTaken()
        {
            Session session = GameInstance.Game.CurrentSession;
            RoleData old = session.roleData;
            List<GoodsData> goods = new List<GoodsData>();
            session.roleData = new RoleData { BagNum = 3, GoodsDataList = goods };
            // Worn gear takes no bag grid.
            goods.Add(new GoodsData { Id = 1, GoodsID = 1001, GCount = 1, Using = 1 });
            goods.Add(new GoodsData { Id = 2, GoodsID = 2001, GCount = 5 });
            Assert.False(GoodsManager.IsBagFull());
            Assert.False(GoodsManager.IsBagFull(0, 2));
            Assert.True(GoodsManager.IsBagFull(0, 3));

            goods.Add(new GoodsData { Id = 3, GoodsID = 2002, GCount = 1 });
            goods.Add(new GoodsData { Id = 4, GoodsID = 2003, GCount = 1 });
            Assert.True(GoodsManager.IsBagFull());
            Assert.True(GoodsManager.IsBagFull(0, 1));
            session.roleData = old;
        }
    }
}
