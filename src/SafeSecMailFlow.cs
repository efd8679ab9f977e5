/*
 * Describes the log record for a mail, with 24 "type|name" columns. These are the same 16
 * sender-side columns SafeSecEditFlow starts with, followed by receiver and message columns.
 * RegisterAllField adds them to the inherited listAllFields in declaration order, and LogType and
 * LogName identify the record.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SafeSecMailFlow : SafeLogBase
{
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    /// <summary>
    /// The columns from ClientVersion to PicUrl are shared with SafeSecEditFlow and use identical
    /// names and types.
    /// </summary>
    public const string FIELD_ClientVersion = "string|ClientVersion";
    public const string FIELD_RoleName = "string|RoleName";
    public const string FIELD_RoleId = "biguint|RoleId";
    public const string FIELD_RoleType = "int|RoleType";
    public const string FIELD_RoleLevel = "int|RoleLevel";
    public const string FIELD_RoleBattlePoint = "int|RoleBattlePoint";
    public const string FIELD_UserIP = "string|UserIP";
    public const string FIELD_GroupID = "string|GroupID";
    public const string FIELD_PicUrl = "string|PicUrl";
    /// <summary>
    /// The receiver block uses biguint for its role id, the same type as the sender's RoleId.
    /// </summary>
    public const string FIELD_ReceiverOpenID = "string|ReceiverOpenID";
    public const string FIELD_ReceiverRoleID = "biguint|ReceiverRoleID";
    public const string FIELD_ReceiverRoleType = "int|ReceiverRoleType";
    public const string FIELD_ReceiverRoleLevel = "int|ReceiverRoleLevel";
    public const string FIELD_MailType = "int|MailType";
    /// <summary>
    /// The title and body are separate string columns, next to the int MailType and MsgType codes.
    /// </summary>
    public const string FIELD_TitleContents = "string|TitleContents";
    public const string FIELD_ChatContents = "string|ChatContents";
    public const string FIELD_MsgType = "int|MsgType";

    public SafeSecMailFlow()
    {
    }

    public override void RegisterAllField()
    {
        // Sender columns are registered before receiver and message columns. A constant missing
        // from this list never reaches listAllFields.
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
        listAllFields.Add(FIELD_MailType);
        listAllFields.Add(FIELD_TitleContents);
        listAllFields.Add(FIELD_ChatContents);
        listAllFields.Add(FIELD_MsgType);
    }

    public override void RegisterMaxAndMinField()
    {
    }

    public override byte LogType()
    {
        // Returns 6, distinct from the codes of the other log classes shown.
        return 6;
    }

    public override string LogName()
    {
        return "SafeSecMailFlow";
    }
}
