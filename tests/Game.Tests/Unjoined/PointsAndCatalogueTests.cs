using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class RestTests
    {
        // The pets' catalogue tab of the pets window lists the pets the role has (HandlePetTujian) first, as had: the
        // seed's pet 20001.
        [Fact]
        public void ThePetsCatalogueListsThePetTheRoleHasFirst()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, true);
            Opened<PetFightUILogic>(E_UIWindows_Type.E_UIWindows_JingLin_Main);
            Press("NormalState/E_UIWIndow_JingLin_TuJian");
            Opened<PetTuJianUI>(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian);
            Assert.True(RunUntil(() => Shown("GridGet").GetComponentsInChildren<PetShowItem>().Length > 1));
            PetShowItem first = Shown("GridGet").GetComponentsInChildren<PetShowItem>()[0];
            Assert.Equal(20001, first.petInfo);
            Assert.Contains(first.GetComponentsInChildren<UILabel>(), l => l.text == "STR_TUJIANJIACHENG6199");
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, false);
        }

        // The attribute points put in and reset from the role window: the points free again for XiDianCost's diamonds,
        // and the answer (NotifyResult) lets the reset button go again; a reset with no point put is refused with its
        // hint.
        [Fact]
        public void TheAttributePointsResetFreesThemForTheirCostAndARefusalShowsItsHint()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleUI, true);
            RoleUILogic role = Opened<RoleUILogic>(E_UIWindows_Type.E_UIWindows_RoleUI);
            Press("JiaDianBtn");
            Assert.True(RunUntil(() => Text("lastPointValue") == "10"));
            Press("tuijianAdd");
            Press("tuijianAdd");
            Assert.True(RunUntil(() => Role.Growth.Strength + Role.Growth.Intelligence + Role.Growth.Dexterity + Role.Growth.Constitution == 10));
            Assert.True(RunUntil(() => Text("lastPointValue") == "0"));
            RunUntil(() => false, 1);
            int diamonds = Global.Data.roleData.UserMoney;
            Press("ClearPoint");
            Assert.True(ShownSoon("ClearPointTipPanel/OkBtn"));
            Press("ClearPointTipPanel/OkBtn");
            Assert.False(Shown("ClearPoint").GetComponent<BoxCollider>().enabled);
            Assert.True(RunUntil(() => Text("lastPointValue") == "10" && Shown("ClearPoint").GetComponent<BoxCollider>().enabled));
            Assert.True(RunUntil(() => Global.Data.roleData.UserMoney == diamonds - 20));
            Assert.Equal(diamonds - 20, Role.UserMoney);

            GameInstance.Game.SpriteClearPoint();
            Assert.True(RunUntil(() => Hinted("STR_JIADIAN_LESSPOINT")));
            Assert.Equal(diamonds - 20, Role.UserMoney);
            role.Close();
        }
    }
}
