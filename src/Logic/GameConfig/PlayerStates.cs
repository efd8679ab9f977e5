namespace Logic.GameConfig
{
    /// <summary>
    /// None is zero, so a default or uninitialised value reads as no state.
    /// </summary>
    public enum PlayerStates
    {
        None = 0, //无状态
        Sit,      //打坐
        Ride,     //骑乘
        Stall,    //摆摊
    }

    /// <summary>
    /// Values run from zero in order, so inserting a member shifts every later value.
    /// </summary>
    public enum PlayerActions
    {
        Stand,    //站立
        Walk,     //行走
        Sit,      //打坐
    }
}
