/// <summary>
/// 9.1	聊天流水日志（SecTalkFlow）
/// </summary>
public class SafeSecTalkFlow : SafeLogBase
{
    /// <summary>
    /// These constants use the same "type|Name" format as SafeSecRoundStartFlow and repeat its
    /// header fields. The rest describe a single chat message together with its sender and
    /// receiver.
    /// </summary>
    public const string FIELD_GameSvrId =   "string|GameSvrId";
    public const string FIELD_dtEventTime =   "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    public const string FIELD_ClientVersion = "string|ClientVersion";
    public const string FIELD_RoleName = "string|RoleName";
    /// <summary>
    /// The sender and receiver role ids are tagged biguint. Every other numeric field in this
    /// record is int, and the text values are strings.
    /// </summary>
    public const string FIELD_RoleId = "biguint|RoleId";
    public const string FIELD_RoleType = "int|RoleType";
    public const string FIELD_RoleLevel = "int|RoleLevel";
    public const string FIELD_RoleBattlePoint = "int|RoleBattlePoint";
    public const string FIELD_UserIP = "string|UserIP";
    public const string FIELD_GroupID = "string|GroupID";
    public const string FIELD_PicUrl = "string|PicUrl";
    public const string FIELD_ReceiverOpenID = "string|ReceiverOpenID";
    public const string FIELD_ReceiverRoleID = "biguint|ReceiverRoleID";
    public const string FIELD_ReceiverRoleType = "int|ReceiverRoleType";
    public const string FIELD_ReceiverRoleLevel = "int|ReceiverRoleLevel";
    public const string FIELD_ChatType = "int|ChatType";
    public const string FIELD_TitleContents = "string|TitleContents";
    public const string FIELD_ChatContents = "string|ChatContents";
    public const string FIELD_UserSign = "string|UserSign";
    public const string FIELD_MsgType = "int|MsgType";
    
    public SafeSecTalkFlow() { }

    /// <summary>
    /// Appends all 25 constants to listAllFields in declaration order. The header fields come
    /// first, as in the round-start record.
    /// </summary>
    public override void RegisterAllField()
    {
        listAllFields.Add(FIELD_GameSvrId);
        listAllFields.Add(FIELD_dtEventTime);
        listAllFields.Add(FIELD_GameAppID);

        listAllFields.Add(FIELD_OpenID);
        listAllFields.Add(FIELD_PlatID);
        listAllFields.Add(FIELD_AreaID);
        listAllFields.Add(FIELD_ZoneID);
        listAllFields.Add(FIELD_ClientVersion);
        listAllFields.Add(FIELD_RoleName);
        listAllFields.Add(FIELD_RoleId);
        listAllFields.Add(FIELD_RoleType);
        listAllFields.Add(FIELD_RoleLevel);
        listAllFields.Add(FIELD_RoleBattlePoint);
        listAllFields.Add(FIELD_UserIP);
        listAllFields.Add(FIELD_GroupID);
        listAllFields.Add(FIELD_PicUrl);
        listAllFields.Add(FIELD_ReceiverOpenID);
        listAllFields.Add(FIELD_ReceiverRoleID);
        listAllFields.Add(FIELD_ReceiverRoleType);
        listAllFields.Add(FIELD_ReceiverRoleLevel);
        listAllFields.Add(FIELD_ChatType);
        listAllFields.Add(FIELD_TitleContents);
        listAllFields.Add(FIELD_ChatContents);
        listAllFields.Add(FIELD_UserSign);
        listAllFields.Add(FIELD_MsgType);

    }

    /// <summary>
    /// Left empty because this record defines no Min/Max pairs. Neither pair list receives any
    /// entry from this class.
    /// </summary>
    public override void RegisterMaxAndMinField()
    {

    }

    /// <summary>
    /// Returns the SecTalkFlow member of EnumSafeLog cast to a byte, not the Flow member used by
    /// the round-start record.
    /// </summary>
    public override byte LogType()
    {
        return (byte)EnumSafeLog.SecTalkFlow;
    }

    /// <summary>
    /// Returns a literal name matching the class name. The value does not follow the class name if
    /// the class is renamed.
    /// </summary>
    public override string LogName()
    {
        return "SafeSecTalkFlow";
    }
}
