using Xunit;

namespace Game.Tests.Social
{
    // The texts the guild's answers show for their error codes.
    public class BangHuiErrorCodesTests
    {
        [Fact]
        public void ALeaderToldToHandTheGuildOverBeforeLeavingSeesTheGuildWindowsOwnTextAndNotTheUnknownError()
        {
            Assert.Equal(Localization.Get("STR_ZHISHENGMENGZHURENSHI5930"), BangHuiErrorCodes.GetErrorMsg((int)BangHuiErrorCodes.BangHuiErrorEnum.QuitError_NeedChgMengZhu));
        }
    }
}
