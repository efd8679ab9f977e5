/*
 * Describes a short log record with nine "type|name" columns. These are the seven shared header
 * columns plus PlayerOpenID and the int GetMode. RegisterAllField adds them to the inherited
 * listAllFields, and LogType and LogName identify the record.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SafeGetblackListFlow : SafeLogBase
{
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    public const string FIELD_PlayerOpenID = "string|PlayerOpenID";
    public const string FIELD_GetMode = "int|GetMode";

    public SafeGetblackListFlow()
    {
    }

    public override void RegisterAllField()
    {
        // The header columns are added first, in the same order as in the other log classes shown.
        listAllFields.Add(FIELD_GameSvrId);
        listAllFields.Add(FIELD_dtEventTime);
        listAllFields.Add(FIELD_GameAppID);
        listAllFields.Add(FIELD_OpenID);
        listAllFields.Add(FIELD_PlatID);
        listAllFields.Add(FIELD_AreaID);
        listAllFields.Add(FIELD_ZoneID);
        listAllFields.Add(FIELD_PlayerOpenID);
        listAllFields.Add(FIELD_GetMode);
    }

    public override void RegisterMaxAndMinField()
    {
    }

    public override byte LogType()
    {
        // Returns 7. This override and RegisterMaxAndMinField above it are the only places the
        // record's code and range fields are set.
        return 7;
    }

    public override string LogName()
    {
        return "SafeGetblackListFlow";
    }
}
