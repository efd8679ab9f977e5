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
        // The house's feed (Hostile, HiredKill, Normal), the enemy mark (Declare, JieDing) and the
        // guild list (BHGX_JIEMENG, League) name one relation each with a number of its own; each is now the one sent. No
        // relation (GData's Unknown) is the list's BHGX_NONE.
        HiredKill = JieDing,
        Hostile = Declare,
        JieDing = 13,
        League = BHGX_JIEMENG,
        Normal = BHGX_JIEMENG,
        OTHER_ANSWER = 16,
        Unknown = BHGX_NONE,
    }
}
