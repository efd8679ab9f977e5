using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The quality panel's row of choices (QualityControlGUI): one sprite a choice, the chosen one lit.
    public class QualityToggleGroupTests
    {
        private static UISprite Choice(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<UIEventListener>();
            return go.AddComponent<UISprite>();
        }

        // A row whose second slot is empty: the first choice is lit, and a click on the third lights it and reports it.
        [Fact]
        public void ARowWithAnEmptySlotLightsItsFirstChoiceAndTakesAClickOnAnother()
        {
            UISprite first = Choice("first");
            UISprite third = Choice("third");
            QualityToggleGroup group = new QualityToggleGroup { sprites = new[] { first, null, third } };
            int reported = -1;
            group.OnSelectionChanged = index => reported = index;

            group.Initialize();
            Assert.Equal("selectState_hover2", first.spriteName);

            third.gameObject.SendMessage("OnClick");
            Assert.Equal(2, reported);
            Assert.Equal("selectState_normal2", first.spriteName);
            Assert.Equal("selectState_hover2", third.spriteName);
        }
    }
}
