using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The promotion window, from the class change tab (the function grid's role window) and its promote button.
        private static void OpenPromotion()
        {
            Press("BtnGongNeng");
            Assert.True(RunUntil(() => Shown("CenterBtn_JueSe") != null));
            Press("CenterBtn_JueSe");
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_TouXian") != null));
            Press("NormalState/E_UIWindows_TouXian");
            Assert.True(RunUntil(() => Shown("TiShengBtn") != null));
            Press("TiShengBtn");
        }

        // The promotion window, from the class change tab of the function grid's role window, lists the standards of
        // the role's level; a go-button opens the window its row links to (this build's number of the strengthening
        // window) and closes the promotion window, which that window's close (the top bar's) opens again.
        [Fact]
        public void APromotionGoButtonOpensItsWindowWhoseCloseComesBack()
        {
            OpenPromotion();
            PromoteUIlogic promote = Window<PromoteUIlogic>(E_UIWindows_Type.E_UIWindows_Promote);
            Assert.True(RunUntil(() => Shown("ItemTable/1/GoLabel") != null && Shown("ItemTable/2/GoLabel") != null));

            Press("ItemTable/1/GoLabel");

            NewQiangHuaLogic strengthen = Window<NewQiangHuaLogic>(E_UIWindows_Type.E_UIWindows_LianLuQiangHua);
            Assert.True(RunUntil(() => strengthen.isOpen() && strengthen.isUILoadFinish));
            Assert.False(promote.isOpen());
            Press("TopUI/Close_Button");
            Assert.True(RunUntil(() => !strengthen.isOpen() && Window<PromoteUIlogic>(E_UIWindows_Type.E_UIWindows_Promote).isOpen()));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Promote, false);
        }
    }
}
