using Mellalia.Xml;
using Xunit;

namespace Game.Tests.Base
{
    // The occupation table keeps its walk and run speeds in MemSafeDouble; a speed the row leaves
    // out reads back as -1.
    public class OccupationSpeedTests
    {
        [Fact]
        public void SpeedsReadBackFromTheRowAndAMissingOneIsMinusOne()
        {
            OccupationVO vo = new OccupationVO();
            vo.CopyFrom(XElement.Parse("<Occupation ID=\"2\" NormSkills=\"7\" WalkSpeed=\"1.25\" />"));

            Assert.Equal(2, vo.ID);
            Assert.Equal(1.25, vo.WalkSpeed.Value);
            Assert.Equal(-1, vo.RunSpeed.Value);
        }
    }
}
