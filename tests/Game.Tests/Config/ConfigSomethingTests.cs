using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Xunit;

namespace Game.Tests.Config
{
    // The combat-power weights by property, from an occupation's row of Config/Roles/CombatForceInfo.xml. A row of our
    // own, removed again, with the cached row put back.
    public class ConfigSomethingTests
    {
        [Fact]
        public void TheMagicMinimumDefenseIsWeighedByTheMagicWeightAndNotThePhysicalOne()
        {
            CombatForceInfoVO old = CombatForceInfoVO.vo;
            DictionaryView<int, CombatForceInfoVO> rows = ConfigVO<CombatForceInfoVO>.Instance.GetData();
            rows[90] = new CombatForceInfoVO { ID = 90, Occupation = 90, MinDefenseV = 2, MinMDefenseV = 3 };
            try
            {
                Dictionary<int, double> weights = ConfigSomething.GetCombatForceInfo(90);
                Assert.Equal(2, weights[(int)ExtProp.MinDefense]);
                Assert.Equal(3, weights[(int)ExtProp.MinMDefense]);
            }
            finally
            {
                rows.Remove(90);
                CombatForceInfoVO.vo = old;
            }
        }
    }
}
