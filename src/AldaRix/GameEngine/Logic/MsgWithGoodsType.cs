namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The kind of a server notice with goods (NotifyMsgWithGoodsData.index); 24 is the lost tower's.
    /// </summary>
    public enum MsgWithGoodsType
    {
        BattleKilling = 0,
        OverBattleKilling = 1,
        JingJiChangConWin = 2,
        JingJiChangOverWin = 3,
        JingJiChangTenChange = 4,
        ZhanShenTaTenChange = 5,
        BroadcastInfos = 6,
        ShiLuoZhiTa = 24,
        ClimbingTower = 25,
        KuaFuBabelTower = 26,
    }
}
