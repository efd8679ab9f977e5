/*
 * Describes the log record for an edit action, with 18 "type|name" columns. RegisterAllField adds
 * them to the inherited listAllFields in declaration order, and LogType and LogName identify the
 * record. Its first 16 columns match those of SafeSecMailFlow.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SafeSecEditFlow : SafeLogBase
{
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    /// <summary>
    /// From here to PicUrl, the columns are the same names and types as in SafeSecMailFlow.
    /// </summary>
    public const string FIELD_ClientVersion = "string|ClientVersion";
    public const string FIELD_RoleName = "string|RoleName";
    /// <summary>
    /// The role id is typed biguint and named RoleId. The auction and trade records use uint64
    /// columns ending in RoleUid instead.
    /// </summary>
    public const string FIELD_RoleId = "biguint|RoleId";
    public const string FIELD_RoleType = "int|RoleType";
    public const string FIELD_RoleLevel = "int|RoleLevel";
    public const string FIELD_RoleBattlePoint = "int|RoleBattlePoint";
    public const string FIELD_UserIP = "string|UserIP";
    public const string FIELD_GroupID = "string|GroupID";
    public const string FIELD_PicUrl = "string|PicUrl";
    /// <summary>
    /// Only the last two columns are specific to this record: the int EditType and the string
    /// EditContents.
    /// </summary>
    public const string FIELD_EditType = "int|EditType";
    public const string FIELD_EditContents = "string|EditContents";

    public SafeSecEditFlow()
    {
    }

    public override void RegisterAllField()
    {
        // The call order follows the constant order. A descriptor declared but not added is never
        // registered.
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
        listAllFields.Add(FIELD_EditType);
        listAllFields.Add(FIELD_EditContents);
    }

    public override void RegisterMaxAndMinField()
    {
    }

    public override byte LogType()
    {
        // Returns 5, the lowest code among the log classes shown.
        return 5;
    }

    public override string LogName()
    {
        return "SafeSecEditFlow";
    }
}
