/// <summary>
/// 5.1	开局流水日志（SecRoundStartFlow）
/// </summary>
public class SafeSecRoundStartFlow : SafeLogBase
{
    /// <summary>
    /// Each constant holds a type tag and a column name joined by '|'. For example,
    /// "datetime|dtEventTime" pairs the tag datetime with the name dtEventTime. RegisterAllField
    /// adds these string values, not the C# identifiers. Editing the text after the bar therefore
    /// changes what gets registered, while code that uses the constant name compiles unchanged.
    /// </summary>
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";

    /// <summary>
    /// These are the identity and session fields of the player whose round is logged. The platform,
    /// area and zone are int and the battle id is a string. The client-side start time is tagged
    /// datetime, separately from the dtEventTime above.
    /// </summary>
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    public const string FIELD_BattleID = "string|BattleID";
    public const string FIELD_ClientStartTime = "datetime|ClientStartTime";
    public const string FIELD_UserName = "string|UserName";
    public const string FIELD_PicUrl = "string|PicUrl";

    /// <summary>
    /// The seven money fields do not share one tag: slot 1 is biguint, slots 4 and 5 are uint64,
    /// and slots 2, 3, 6 and 7 are int. Each slot's tag has to be read on its own rather than
    /// assumed from its neighbours.
    /// </summary>
    public const string FIELD_SvrUserMoney1 = "biguint|SvrUserMoney1";
    public const string FIELD_SvrUserMoney2 = "int|SvrUserMoney2";
    public const string FIELD_SvrUserMoney3 = "int|SvrUserMoney3";
    public const string FIELD_SvrUserMoney4 = "uint64|SvrUserMoney4";
    public const string FIELD_SvrUserMoney5 = "uint64|SvrUserMoney5";
    public const string FIELD_SvrUserMoney6 = "int|SvrUserMoney6";
    public const string FIELD_SvrUserMoney7 = "int|SvrUserMoney7";
    /// <summary>
    /// Round, map and mode values are all tagged int. SvrMapidBattlePoint belongs to this map
    /// group, not to the role's own battle point registered further down.
    /// </summary>
    public const string FIELD_SvrRoundRank = "int|SvrRoundRank";
    public const string FIELD_SvrMapLv = "int|SvrMapLv";
    public const string FIELD_SvrMapid = "int|SvrMapid";
    public const string FIELD_SvrMapidBattlePoint = "int|SvrMapidBattlePoint";
    public const string FIELD_SvrRoundType = "int|SvrRoundType";
    public const string FIELD_SvrRoundMode = "int|SvrRoundMode";
    public const string FIELD_SvrEndlessFlag1 = "int|SvrEndlessFlag1";
    public const string FIELD_SvrEndlessFlag2 = "int|SvrEndlessFlag2";
    /// <summary>
    /// The role id is the only biguint in the role block. Type, level, battle point and the four
    /// base stats that follow are all int.
    /// </summary>
    public const string FIELD_SvrRoleID = "biguint|SvrRoleID";
    public const string FIELD_SvrRoleType = "int|SvrRoleType";
    public const string FIELD_SvrRoleLevel = "int|SvrRoleLevel";
    public const string FIELD_SvrRoleBattlePoint = "int|SvrRoleBattlePoint";
    public const string FIELD_SvrRoleStr = "int|SvrRoleStr";
    public const string FIELD_SvrRoleDex = "int|SvrRoleDex";
    public const string FIELD_SvrRoleInt = "int|SvrRoleInt";
    public const string FIELD_SvrRoleCon = "int|SvrRoleCon";
    /// <summary>
    /// Attack, magic attack, defence and magic defence each come as a Min/Max pair, and
    /// RegisterMaxAndMinField registers all four pairs. HP and MP, declared between them, are
    /// single values and take no part in that pairing.
    /// </summary>
    public const string FIELD_SvrRoleAtkMin = "int|SvrRoleAtkMin";
    public const string FIELD_SvrRoleAtkMax = "int|SvrRoleAtkMax";
    public const string FIELD_SvrRoleMAtkMin = "int|SvrRoleMAtkMin";
    public const string FIELD_SvrRoleMAtkMax = "int|SvrRoleMAtkMax";
    public const string FIELD_SvrRoleHP = "int|SvrRoleHP";
    public const string FIELD_SvrRoleMP = "int|SvrRoleMP";
    public const string FIELD_SvrRoleDefMin = "int|SvrRoleDefMin";
    public const string FIELD_SvrRoleDefMax = "int|SvrRoleDefMax";
    public const string FIELD_SvrRoleMDefMin = "int|SvrRoleMDefMin";
    public const string FIELD_SvrRoleMDefMax = "int|SvrRoleMDefMax";
    /// <summary>
    /// SvrRoleinf is the only string in the role block. RegisterAllField adds it right after the
    /// magic defence pair and before the first skill slot, matching its place here.
    /// </summary>
    public const string FIELD_SvrRoleinf = "string|SvrRoleinf";
    /// <summary>
    /// The skill slots repeat Type, CD and Lv in that order. RegisterAllField adds them slot by
    /// slot in the same sequence, so inserting a slot means adding its constants in both places at
    /// the matching position.
    /// </summary>
    public const string FIELD_SvrRoleSkillType1 = "int|SvrRoleSkillType1";
    public const string FIELD_SvrRoleSkillCD1 = "int|SvrRoleSkillCD1";
    public const string FIELD_SvrRoleSkillLv1 = "int|SvrRoleSkillLv1";
    public const string FIELD_SvrRoleSkillType2 = "int|SvrRoleSkillType2";
    public const string FIELD_SvrRoleSkillCD2 = "int|SvrRoleSkillCD2";
    public const string FIELD_SvrRoleSkillLv2 = "int|SvrRoleSkillLv2";
    public const string FIELD_SvrRoleSkillType3 = "int|SvrRoleSkillType3";
    public const string FIELD_SvrRoleSkillCD3 = "int|SvrRoleSkillCD3";
    public const string FIELD_SvrRoleSkillLv3 = "int|SvrRoleSkillLv3";
    public const string FIELD_SvrRoleSkillType4 = "int|SvrRoleSkillType4";
    public const string FIELD_SvrRoleSkillCD4 = "int|SvrRoleSkillCD4";
    public const string FIELD_SvrRoleSkillLv4 = "int|SvrRoleSkillLv4";
    public const string FIELD_SvrRoleSkillType5 = "int|SvrRoleSkillType5";
    public const string FIELD_SvrRoleSkillCD5 = "int|SvrRoleSkillCD5";
    public const string FIELD_SvrRoleSkillLv5 = "int|SvrRoleSkillLv5";
    public const string FIELD_SvrRoleSkillType6 = "int|SvrRoleSkillType6";
    public const string FIELD_SvrRoleSkillCD6 = "int|SvrRoleSkillCD6";
    public const string FIELD_SvrRoleSkillLv6 = "int|SvrRoleSkillLv6";
    public const string FIELD_SvrRoleSkillType7 = "int|SvrRoleSkillType7";
    public const string FIELD_SvrRoleSkillCD7 = "int|SvrRoleSkillCD7";
    public const string FIELD_SvrRoleSkillLv7 = "int|SvrRoleSkillLv7";
    public const string FIELD_SvrRoleSkillType8 = "int|SvrRoleSkillType8";
    public const string FIELD_SvrRoleSkillCD8 = "int|SvrRoleSkillCD8";
    /// <summary>
    /// Nineteen participant blocks follow, each made of four constants in the order OpenID
    /// (string), Side, Type and BattlePoint (int). Only the number in the name changes from block
    /// to block, so the registered sequence is strictly periodic with length four.
    /// </summary>
    public const string FIELD_Player1OpenID = "string|Player1OpenID";
    public const string FIELD_Player1Side = "int|Player1Side";
    public const string FIELD_Player1Type = "int|Player1Type";
    public const string FIELD_Player1BattlePoint = "int|Player1BattlePoint";
    public const string FIELD_Player2OpenID = "string|Player2OpenID";
    public const string FIELD_Player2Side = "int|Player2Side";
    public const string FIELD_Player2Type = "int|Player2Type";
    public const string FIELD_Player2BattlePoint = "int|Player2BattlePoint";
    public const string FIELD_Player3OpenID = "string|Player3OpenID";
    public const string FIELD_Player3Side = "int|Player3Side";
    public const string FIELD_Player3Type = "int|Player3Type";
    public const string FIELD_Player3BattlePoint = "int|Player3BattlePoint";
    public const string FIELD_Player4OpenID = "string|Player4OpenID";
    public const string FIELD_Player4Side = "int|Player4Side";
    public const string FIELD_Player4Type = "int|Player4Type";
    public const string FIELD_Player4BattlePoint = "int|Player4BattlePoint";
    public const string FIELD_Player5OpenID = "string|Player5OpenID";
    public const string FIELD_Player5Side = "int|Player5Side";
    public const string FIELD_Player5Type = "int|Player5Type";
    public const string FIELD_Player5BattlePoint = "int|Player5BattlePoint";
    public const string FIELD_Player6OpenID = "string|Player6OpenID";
    public const string FIELD_Player6Side = "int|Player6Side";
    public const string FIELD_Player6Type = "int|Player6Type";
    public const string FIELD_Player6BattlePoint = "int|Player6BattlePoint";
    public const string FIELD_Player7OpenID = "string|Player7OpenID";
    public const string FIELD_Player7Side = "int|Player7Side";
    public const string FIELD_Player7Type = "int|Player7Type";
    public const string FIELD_Player7BattlePoint = "int|Player7BattlePoint";
    public const string FIELD_Player8OpenID = "string|Player8OpenID";
    public const string FIELD_Player8Side = "int|Player8Side";
    public const string FIELD_Player8Type = "int|Player8Type";
    public const string FIELD_Player8BattlePoint = "int|Player8BattlePoint";
    public const string FIELD_Player9OpenID = "string|Player9OpenID";
    public const string FIELD_Player9Side = "int|Player9Side";
    public const string FIELD_Player9Type = "int|Player9Type";
    public const string FIELD_Player9BattlePoint = "int|Player9BattlePoint";
    public const string FIELD_Player10OpenID = "string|Player10OpenID";
    public const string FIELD_Player10Side = "int|Player10Side";
    public const string FIELD_Player10Type = "int|Player10Type";
    public const string FIELD_Player10BattlePoint = "int|Player10BattlePoint";
    public const string FIELD_Player11OpenID = "string|Player11OpenID";
    public const string FIELD_Player11Side = "int|Player11Side";
    public const string FIELD_Player11Type = "int|Player11Type";
    public const string FIELD_Player11BattlePoint = "int|Player11BattlePoint";
    public const string FIELD_Player12OpenID = "string|Player12OpenID";
    public const string FIELD_Player12Side = "int|Player12Side";
    public const string FIELD_Player12Type = "int|Player12Type";
    public const string FIELD_Player12BattlePoint = "int|Player12BattlePoint";
    public const string FIELD_Player13OpenID = "string|Player13OpenID";
    public const string FIELD_Player13Side = "int|Player13Side";
    public const string FIELD_Player13Type = "int|Player13Type";
    public const string FIELD_Player13BattlePoint = "int|Player13BattlePoint";
    public const string FIELD_Player14OpenID = "string|Player14OpenID";
    public const string FIELD_Player14Side = "int|Player14Side";
    public const string FIELD_Player14Type = "int|Player14Type";
    public const string FIELD_Player14BattlePoint = "int|Player14BattlePoint";
    public const string FIELD_Player15OpenID = "string|Player15OpenID";
    public const string FIELD_Player15Side = "int|Player15Side";
    public const string FIELD_Player15Type = "int|Player15Type";
    public const string FIELD_Player15BattlePoint = "int|Player15BattlePoint";
    public const string FIELD_Player16OpenID = "string|Player16OpenID";
    public const string FIELD_Player16Side = "int|Player16Side";
    public const string FIELD_Player16Type = "int|Player16Type";
    public const string FIELD_Player16BattlePoint = "int|Player16BattlePoint";
    public const string FIELD_Player17OpenID = "string|Player17OpenID";
    public const string FIELD_Player17Side = "int|Player17Side";
    public const string FIELD_Player17Type = "int|Player17Type";
    public const string FIELD_Player17BattlePoint = "int|Player17BattlePoint";
    public const string FIELD_Player18OpenID = "string|Player18OpenID";
    public const string FIELD_Player18Side = "int|Player18Side";
    public const string FIELD_Player18Type = "int|Player18Type";
    public const string FIELD_Player18BattlePoint = "int|Player18BattlePoint";
    public const string FIELD_Player19OpenID = "string|Player19OpenID";
    public const string FIELD_Player19Side = "int|Player19Side";
    public const string FIELD_Player19Type = "int|Player19Type";
    public const string FIELD_Player19BattlePoint = "int|Player19BattlePoint";
    /// <summary>
    /// This is the monster summary for the round: a count, a boss type, peak attack and skill
    /// values, and an HP range. Its HpMax/HpMin pair is also listed by RegisterMaxAndMinField.
    /// </summary>
    public const string FIELD_SvrMonsterCount = "int|SvrMonsterCount";
    public const string FIELD_SvrBossType = "int|SvrBossType";
    public const string FIELD_SvrMonsterAtkMAX = "int|SvrMonsterAtkMAX";
    public const string FIELD_SvrMonsterSkillMAX = "int|SvrMonsterSkillMAX";
    public const string FIELD_SvrMonsterHpMax = "int|SvrMonsterHpMax";
    public const string FIELD_SvrMonsterHpMin = "int|SvrMonsterHpMin";
    /// <summary>
    /// The boss values mirror the monster block, again with an HP Max/Min pair that
    /// RegisterMaxAndMinField picks up. The attack and skill maxima have no Min partner and stay
    /// out of that pairing.
    /// </summary>
    public const string FIELD_SvrBossAtkMAX = "int|SvrBossAtkMAX";
    public const string FIELD_SvrBossSkillMAX = "int|SvrBossSkillMAX";
    public const string FIELD_SvrBossHpMax = "int|SvrBossHpMax";
    public const string FIELD_SvrBossHpMin = "int|SvrBossHpMin";

    public SafeSecRoundStartFlow() { }

    /// <summary>
    /// Appends each FIELD_ constant declared above to the inherited listAllFields, one Add per
    /// constant and in declaration order, 154 entries in all. The list keeps that sequence, so
    /// moving an Add moves that column's position. Nothing here clears the list beforehand.
    /// </summary>
    public override void RegisterAllField()
    {
        // The three header values come first, followed by the player identity and session fields.
        // Both groups keep the order of their declarations.
        listAllFields.Add(FIELD_GameSvrId);
        listAllFields.Add(FIELD_dtEventTime);
        listAllFields.Add(FIELD_GameAppID);

        listAllFields.Add(FIELD_OpenID);
        listAllFields.Add(FIELD_PlatID);
        listAllFields.Add(FIELD_AreaID);
        listAllFields.Add(FIELD_ZoneID);
        listAllFields.Add(FIELD_BattleID);
        listAllFields.Add(FIELD_ClientStartTime);
        listAllFields.Add(FIELD_UserName);
        listAllFields.Add(FIELD_PicUrl);

        // Money, round, map and role values come next, in exactly the order of their constants.
        listAllFields.Add(FIELD_SvrUserMoney1);
        listAllFields.Add(FIELD_SvrUserMoney2);
        listAllFields.Add(FIELD_SvrUserMoney3);
        listAllFields.Add(FIELD_SvrUserMoney4);
        listAllFields.Add(FIELD_SvrUserMoney5);
        listAllFields.Add(FIELD_SvrUserMoney6);
        listAllFields.Add(FIELD_SvrUserMoney7);
        listAllFields.Add(FIELD_SvrRoundRank);
        listAllFields.Add(FIELD_SvrMapLv);
        listAllFields.Add(FIELD_SvrMapid);
        listAllFields.Add(FIELD_SvrMapidBattlePoint);
        listAllFields.Add(FIELD_SvrRoundType);
        listAllFields.Add(FIELD_SvrRoundMode);
        listAllFields.Add(FIELD_SvrEndlessFlag1);
        listAllFields.Add(FIELD_SvrEndlessFlag2);
        listAllFields.Add(FIELD_SvrRoleID);
        listAllFields.Add(FIELD_SvrRoleType);
        listAllFields.Add(FIELD_SvrRoleLevel);
        listAllFields.Add(FIELD_SvrRoleBattlePoint);
        listAllFields.Add(FIELD_SvrRoleStr);
        listAllFields.Add(FIELD_SvrRoleDex);
        listAllFields.Add(FIELD_SvrRoleInt);
        listAllFields.Add(FIELD_SvrRoleCon);
        listAllFields.Add(FIELD_SvrRoleAtkMin);
        listAllFields.Add(FIELD_SvrRoleAtkMax);
        listAllFields.Add(FIELD_SvrRoleMAtkMin);
        listAllFields.Add(FIELD_SvrRoleMAtkMax);
        listAllFields.Add(FIELD_SvrRoleHP);
        listAllFields.Add(FIELD_SvrRoleMP);
        listAllFields.Add(FIELD_SvrRoleDefMin);
        listAllFields.Add(FIELD_SvrRoleDefMax);
        listAllFields.Add(FIELD_SvrRoleMDefMin);
        listAllFields.Add(FIELD_SvrRoleMDefMax);
        listAllFields.Add(FIELD_SvrRoleinf);
        listAllFields.Add(FIELD_SvrRoleSkillType1);
        listAllFields.Add(FIELD_SvrRoleSkillCD1);
        listAllFields.Add(FIELD_SvrRoleSkillLv1);
        listAllFields.Add(FIELD_SvrRoleSkillType2);
        listAllFields.Add(FIELD_SvrRoleSkillCD2);
        listAllFields.Add(FIELD_SvrRoleSkillLv2);
        listAllFields.Add(FIELD_SvrRoleSkillType3);
        listAllFields.Add(FIELD_SvrRoleSkillCD3);
        listAllFields.Add(FIELD_SvrRoleSkillLv3);
        listAllFields.Add(FIELD_SvrRoleSkillType4);
        listAllFields.Add(FIELD_SvrRoleSkillCD4);
        listAllFields.Add(FIELD_SvrRoleSkillLv4);
        listAllFields.Add(FIELD_SvrRoleSkillType5);
        listAllFields.Add(FIELD_SvrRoleSkillCD5);
        listAllFields.Add(FIELD_SvrRoleSkillLv5);
        listAllFields.Add(FIELD_SvrRoleSkillType6);
        listAllFields.Add(FIELD_SvrRoleSkillCD6);
        listAllFields.Add(FIELD_SvrRoleSkillLv6);
        listAllFields.Add(FIELD_SvrRoleSkillType7);
        listAllFields.Add(FIELD_SvrRoleSkillCD7);
        listAllFields.Add(FIELD_SvrRoleSkillLv7);
        listAllFields.Add(FIELD_SvrRoleSkillType8);
        listAllFields.Add(FIELD_SvrRoleSkillCD8);
        // A space before a closing parenthesis, as here and in a few Adds below, is only
        // whitespace in the argument list and does not change the string added. Participants are
        // appended block by block, 1 through 19, keeping the order OpenID, Side, Type, BattlePoint
        // inside each block.
        listAllFields.Add(FIELD_Player1OpenID );
        listAllFields.Add(FIELD_Player1Side);
        listAllFields.Add(FIELD_Player1Type);
        listAllFields.Add(FIELD_Player1BattlePoint);
        listAllFields.Add(FIELD_Player2OpenID);
        listAllFields.Add(FIELD_Player2Side);
        listAllFields.Add(FIELD_Player2Type);
        listAllFields.Add(FIELD_Player2BattlePoint);
        listAllFields.Add(FIELD_Player3OpenID);
        listAllFields.Add(FIELD_Player3Side );
        listAllFields.Add(FIELD_Player3Type);
        listAllFields.Add(FIELD_Player3BattlePoint);
        listAllFields.Add(FIELD_Player4OpenID );
        listAllFields.Add(FIELD_Player4Side);
        listAllFields.Add(FIELD_Player4Type);
        listAllFields.Add(FIELD_Player4BattlePoint);
        listAllFields.Add(FIELD_Player5OpenID);
        listAllFields.Add(FIELD_Player5Side);
        listAllFields.Add(FIELD_Player5Type);
        listAllFields.Add(FIELD_Player5BattlePoint);
        listAllFields.Add(FIELD_Player6OpenID);
        listAllFields.Add(FIELD_Player6Side);
        listAllFields.Add(FIELD_Player6Type);
        listAllFields.Add(FIELD_Player6BattlePoint);
        listAllFields.Add(FIELD_Player7OpenID);
        listAllFields.Add(FIELD_Player7Side);
        listAllFields.Add(FIELD_Player7Type);
        listAllFields.Add(FIELD_Player7BattlePoint);
        listAllFields.Add(FIELD_Player8OpenID);
        listAllFields.Add(FIELD_Player8Side);
        listAllFields.Add(FIELD_Player8Type);
        listAllFields.Add(FIELD_Player8BattlePoint);
        listAllFields.Add(FIELD_Player9OpenID);
        listAllFields.Add(FIELD_Player9Side);
        listAllFields.Add(FIELD_Player9Type);
        listAllFields.Add(FIELD_Player9BattlePoint);
        listAllFields.Add(FIELD_Player10OpenID);
        listAllFields.Add(FIELD_Player10Side);
        listAllFields.Add(FIELD_Player10Type);
        listAllFields.Add(FIELD_Player10BattlePoint);
        listAllFields.Add(FIELD_Player11OpenID);
        listAllFields.Add(FIELD_Player11Side);
        listAllFields.Add(FIELD_Player11Type);
        listAllFields.Add(FIELD_Player11BattlePoint);
        listAllFields.Add(FIELD_Player12OpenID);
        listAllFields.Add(FIELD_Player12Side);
        listAllFields.Add(FIELD_Player12Type);
        listAllFields.Add(FIELD_Player12BattlePoint);
        listAllFields.Add(FIELD_Player13OpenID);
        listAllFields.Add(FIELD_Player13Side);
        listAllFields.Add(FIELD_Player13Type);
        listAllFields.Add(FIELD_Player13BattlePoint);
        listAllFields.Add(FIELD_Player14OpenID);
        listAllFields.Add(FIELD_Player14Side);
        listAllFields.Add(FIELD_Player14Type);
        listAllFields.Add(FIELD_Player14BattlePoint);
        listAllFields.Add(FIELD_Player15OpenID);
        listAllFields.Add(FIELD_Player15Side);
        listAllFields.Add(FIELD_Player15Type);
        listAllFields.Add(FIELD_Player15BattlePoint);
        listAllFields.Add(FIELD_Player16OpenID);
        listAllFields.Add(FIELD_Player16Side);
        listAllFields.Add(FIELD_Player16Type);
        listAllFields.Add(FIELD_Player16BattlePoint);
        listAllFields.Add(FIELD_Player17OpenID);
        listAllFields.Add(FIELD_Player17Side);
        listAllFields.Add(FIELD_Player17Type);
        listAllFields.Add(FIELD_Player17BattlePoint);
        listAllFields.Add(FIELD_Player18OpenID);
        listAllFields.Add(FIELD_Player18Side);
        listAllFields.Add(FIELD_Player18Type);
        listAllFields.Add(FIELD_Player18BattlePoint);
        listAllFields.Add(FIELD_Player19OpenID);
        listAllFields.Add(FIELD_Player19Side);
        listAllFields.Add(FIELD_Player19Type);
        listAllFields.Add(FIELD_Player19BattlePoint);
        // The monster and boss values close the list and take its last ten positions.
        listAllFields.Add(FIELD_SvrMonsterCount);
        listAllFields.Add(FIELD_SvrBossType);
        listAllFields.Add(FIELD_SvrMonsterAtkMAX);
        listAllFields.Add(FIELD_SvrMonsterSkillMAX);
        listAllFields.Add(FIELD_SvrMonsterHpMax);
        listAllFields.Add(FIELD_SvrMonsterHpMin);
        listAllFields.Add(FIELD_SvrBossAtkMAX);
        listAllFields.Add(FIELD_SvrBossSkillMAX);
        listAllFields.Add(FIELD_SvrBossHpMax);
        listAllFields.Add(FIELD_SvrBossHpMin);

    }

    /// <summary>
    /// Builds two parallel lists. Each pair's Min constant goes into listMinFieldName and its
    /// matching Max into listMaxFieldName in the same step, so entry i of one list belongs with
    /// entry i of the other. For example, the role attack pair lands at index 0 of both lists, the
    /// magic defence pair at index 3, and the boss HP pair at index 5.
    /// </summary>
    public override void RegisterMaxAndMinField()
    {
        listMinFieldName.Add(FIELD_SvrRoleAtkMin);
        listMaxFieldName.Add(FIELD_SvrRoleAtkMax);

        listMinFieldName.Add(FIELD_SvrRoleMAtkMin);
        listMaxFieldName.Add(FIELD_SvrRoleMAtkMax);

        listMinFieldName.Add(FIELD_SvrRoleDefMin);
        listMaxFieldName.Add(FIELD_SvrRoleDefMax);

        listMinFieldName.Add(FIELD_SvrRoleMDefMin);
        listMaxFieldName.Add(FIELD_SvrRoleMDefMax);


        // For the monster and boss HP pairs the Max is added before the Min. Each list still
        // receives exactly one entry per pair, so the swapped call order leaves the index pairing
        // unchanged: monster HP at index 4, boss HP at index 5.
        listMaxFieldName.Add(FIELD_SvrMonsterHpMax);
        listMinFieldName.Add(FIELD_SvrMonsterHpMin);


        listMaxFieldName.Add(FIELD_SvrBossHpMax);
        listMinFieldName.Add(FIELD_SvrBossHpMin);

    }

    /// <summary>
    /// Reports this record's category to the base class as a byte cast from EnumSafeLog. This class
    /// returns the Flow member, while the chat record returns its own SecTalkFlow member.
    /// </summary>
    public override byte LogType()
    {
        return (byte)EnumSafeLog.Flow;
    }

    /// <summary>
    /// Returns the fixed name of this record, spelled the same as the class name. It is a literal,
    /// so renaming the class would not change the value returned.
    /// </summary>
    public override string LogName()
    {
        return "SafeSecRoundStartFlow";
    }
}
