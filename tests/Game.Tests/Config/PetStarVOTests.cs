using AldaRix.Common;
using Xunit;

namespace Game.Tests.Config
{
    // The pets' star rows (Config/Fairy/FairyStar.xml) against the pets (Config/Fairy/Fairy.xml): a pet and its star row
    // of our own, removed again, with the fragments' map built anew.
    public class PetStarVOTests
    {
        [Fact]
        public void AStarRowsFirstCostItemIsAFragmentOfThePetThatHasTheRowsStarID()
        {
            DictionaryView<int, PetVO> pets = ConfigVO<PetVO>.Instance.GetData();
            DictionaryView<int, PetStarVO> stars = ConfigVO<PetStarVO>.Instance.GetData();
            pets[90001] = new PetVO { ID = 90001, StarID = 90001, PartialId = 2 };
            stars[90001] = new PetStarVO { ID = 90001, StarID = 90001, StarLevel = 0, StarCost = "90011,5" };
            PetStarVO.suiPianTypes = null;
            try
            {
                Assert.Equal(2, PetStarVO.GetPetSuiPianType(90011));
            }
            finally
            {
                pets.Remove(90001);
                stars.Remove(90001);
                PetStarVO.suiPianTypes = null;
            }
        }
    }
}
