using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Game info messages: shown as the floating hint and, for the box types, written to the
    /// system chat channel too.
    /// </summary>
    public static class GGameInfocs
    {
        public static void AddGameInfoMessage(GameInfoTypeIndexes index, ShowGameInfoTypes type, string text, int goodsId = 0, int x = -1, int y = -1, int sort = 0, int showTicks = 0)
        {
            if (string.IsNullOrEmpty(text) || type == ShowGameInfoTypes.None)
            {
                return;
            }
            if (type != ShowGameInfoTypes.SysHintAndChatBox)
            {
                Super.HintMainText(text, goodsId, MainHintLogic.HintIconType.Goods);
            }
            if (type != ShowGameInfoTypes.OnlyErr)
            {
                ChatUILogic.AddSystemChatMessage(text, ENUM_ChatChannel.System);
            }
        }
    }
}
