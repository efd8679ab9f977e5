namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Where an effect (DecorationVO.HangPos) is shown: 0 at a place of the ground with no parent,
    /// 1 on the player, moving with it.
    /// </summary>
    public enum DecorationPosTypes
    {
        POS_TARGET_GRID = 0,
        POS_PLAYER = 1,
    }
}
