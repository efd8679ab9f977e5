using Xunit;

namespace Game.Tests.Game
{
    // The countdown texts the windows show: hours, minutes and seconds, the run-out text at zero, minutes:seconds under an hour.
    public class UIHelperTests
    {
        [Fact]
        public void CountdownsShowTheirUnitsAndTheRunOutText()
        {
            Assert.Equal("01:02:05", UIHelper.FormatSecs(3725, "-"));
            Assert.Equal("25:00:59", UIHelper.FormatSecs(90059, "-"));
            Assert.Equal("-", UIHelper.FormatSecs(0, "-"));
            Assert.Equal("-", UIHelper.FormatSecs(-4, "-"));
            Assert.Equal("00:00:00", UIHelper.FormatSecs(-4));

            Assert.Equal("59:59", UIHelper.FormatSecsMS(3599, "00:00"));
            Assert.Equal("00:00", UIHelper.FormatSecsMS(0, "00:00"));
        }
    }
}
