namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// A sprite's action, as the server sends it: 0 stand, 1 walk, 2 run (the moves send 1 and 2,
    /// and the stick passes Walk and Run as 1 and 2), 3 attack, 5 collect (mining), 6 cast a
    /// magic.
    /// </summary>
    public enum GActions
    {
        Stand = 0,
        Stop = Stand,
        Walk = 1,
        Run = 2,
        Attack = 3,
        Sit = 4,
        Collect = 5,
        Magic = 6,
        Injured = 7,
        Death = 8,
        PreAttack = 9,
        IdleStand = 10,
        AngryAttack = 11,
        Jump = 12,
        ChuanGong = 13,
        Plant = 14,
        Mobai = 15,
        Wenhao = 16,
        Genwolai = 17,
        Guzhang = 18,
        Huanhu = 19,
        Jushang = 20,
        Xingli = 21,
        Chongfeng = 22,
        Tiaoxin = 23,
        Zuoxia = 24,
        Shuijiao = 25,
        Italic = 26,
        ZS_Orz = 27,
        FS_Orz = 28,
        GS_Orz = 29,
        MJ_Orz = 30,
    }
}
