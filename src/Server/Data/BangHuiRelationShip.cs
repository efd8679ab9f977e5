namespace Server.Data
{
    public enum BangHuiRelationShip
    {
        BHGX_NONE = 0,
        BANGHUI_RELATION_ENEMY = 1,
        BANGHUI_RELATION_EXENEMY = 2,
        BANGHUI_RELATION_NO = 3,
        BANGHUI_RELATION_UNION = 4,
        BANGHUI_RELATION_WAR = 5,
        BHGX_BEDEC_DISABLE = 6,
        BHGX_JIEMENG = 7,
        DECLARE_WAR = 8,
        Declare = 9,
        FIND_ENEMY_GUILD = 10,
        HiredKill = 11,
        Hostile = 12,
        JieDing = 13,
        League = 14,
        Normal = 15,
        OTHER_ANSWER = 16,
        Unknown = 17,
    }
}
