using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // A slider with its input box (the light panel's, LightControlGUI): both set the one value, from min to max.
    public class SliderControllerTests
    {
        // 0 to 360 with the slider at a quarter: 90. Text that is no number, submitted, leaves the value as it was.
        [Fact]
        public void TextThatIsNoNumberSubmittedLeavesTheValueAndReportsNoChange()
        {
            UISlider slider = new GameObject("slider").AddComponent<UISlider>();
            UIInput input = new GameObject("input").AddComponent<UIInput>();
            slider.value = 0.25f;
            SliderController controller = new SliderController { mSlider = slider, mInput = input, min = 0, max = 360 };
            controller.Init();
            int changes = 0;
            controller.onChange = () => changes++;

            input.value = "abc";
            input.Submit();

            Assert.Equal(90f, controller.value);
            Assert.Equal(0, changes);
        }
    }
}
