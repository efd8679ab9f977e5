/*
 * Describes the log record for a trade between two players. It has 35 "type|name" columns: the
 * shared header, a Trade block for one side, and a mirrored Accept block for the other.
 * RegisterAllField hands them to the inherited listAllFields in declaration order. LogType and
 * LogName return the record's byte code and name. This class holds no state of its own.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SafeP2PTradeFlow : SafeLogBase
{
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    /// <summary>
    /// The Trade block runs from TradeOpenID through TradeMoney2. It has the same column kinds, in
    /// the same order, as the Accept block below.
    /// </summary>
    public const string FIELD_TradeOpenID = "string|TradeOpenID";
    public const string FIELD_TradeRoleUid = "uint64|TradeRoleUid";
    public const string FIELD_TradeRoleJobID = "int|TradeRoleJobID";
    public const string FIELD_TradeRoleLevel = "int|TradeRoleLevel";
    public const string FIELD_TradeRoleBattlePoint = "int|TradeRoleBattlePoint";
    public const string FIELD_TradeUserIP = "string|TradeUserIP";
    public const string FIELD_TradeUseVIP = "int|TradeUseVIP";
    /// <summary>
    /// The item id, count, UUID, level and quality columns are typed string here. The auction
    /// records type the matching columns as int or biguint, so values for these columns go in as
    /// text.
    /// </summary>
    public const string FIELD_TradeItemID = "string|TradeItemID";
    public const string FIELD_TradeItemCount = "string|TradeItemCount";
    public const string FIELD_TradeItemUUID = "string|TradeItemUUID";
    public const string FIELD_TradeItemLevel = "string|TradeItemLevel";
    public const string FIELD_TradeItemQlty = "string|TradeItemQlty";
    /// <summary>
    /// The two money columns have different types: Money1 is biguint and Money2 is int. The Accept
    /// block repeats the same pairing.
    /// </summary>
    public const string FIELD_TradeMoney1 = "biguint|TradeMoney1";
    public const string FIELD_TradeMoney2 = "int|TradeMoney2";
    /// <summary>
    /// The Accept block mirrors the Trade block column for column. If a column is added to one
    /// side, keep the two blocks parallel.
    /// </summary>
    public const string FIELD_AcceptOpenID = "string|AcceptOpenID";
    public const string FIELD_AcceptRoleUid = "uint64|AcceptRoleUid";
    public const string FIELD_AcceptRoleJobID = "int|AcceptRoleJobID";
    public const string FIELD_AcceptRoleLevel = "int|AcceptRoleLevel";
    public const string FIELD_AcceptRoleBattlePoint = "int|AcceptRoleBattlePoint";
    public const string FIELD_AcceptUserIP = "string|AcceptUserIP";
    public const string FIELD_AcceptUseVIP = "int|AcceptUseVIP";
    public const string FIELD_AcceptItemID = "string|AcceptItemID";
    public const string FIELD_AcceptItemCount = "string|AcceptItemCount";
    public const string FIELD_AcceptItemUUID = "string|AcceptItemUUID";
    public const string FIELD_AcceptItemLevel = "string|AcceptItemLevel";
    public const string FIELD_AcceptItemQlty = "string|AcceptItemQlty";
    public const string FIELD_AcceptMoney1 = "biguint|AcceptMoney1";
    public const string FIELD_AcceptMoney2 = "int|AcceptMoney2";

    public SafeP2PTradeFlow()
    {
    }

    public override void RegisterAllField()
    {
        // The Trade columns are registered before the Accept columns. Any constant left out of
        // this list never reaches listAllFields.
        listAllFields.Add(FIELD_GameSvrId);
        listAllFields.Add(FIELD_dtEventTime);
        listAllFields.Add(FIELD_GameAppID);
        listAllFields.Add(FIELD_OpenID);
        listAllFields.Add(FIELD_PlatID);
        listAllFields.Add(FIELD_AreaID);
        listAllFields.Add(FIELD_ZoneID);
        listAllFields.Add(FIELD_TradeOpenID);
        listAllFields.Add(FIELD_TradeRoleUid);
        listAllFields.Add(FIELD_TradeRoleJobID);
        listAllFields.Add(FIELD_TradeRoleLevel);
        listAllFields.Add(FIELD_TradeRoleBattlePoint);
        listAllFields.Add(FIELD_TradeUserIP);
        listAllFields.Add(FIELD_TradeUseVIP);
        listAllFields.Add(FIELD_TradeItemID);
        listAllFields.Add(FIELD_TradeItemCount);
        listAllFields.Add(FIELD_TradeItemUUID);
        listAllFields.Add(FIELD_TradeItemLevel);
        listAllFields.Add(FIELD_TradeItemQlty);
        listAllFields.Add(FIELD_TradeMoney1);
        listAllFields.Add(FIELD_TradeMoney2);
        listAllFields.Add(FIELD_AcceptOpenID);
        listAllFields.Add(FIELD_AcceptRoleUid);
        listAllFields.Add(FIELD_AcceptRoleJobID);
        listAllFields.Add(FIELD_AcceptRoleLevel);
        listAllFields.Add(FIELD_AcceptRoleBattlePoint);
        listAllFields.Add(FIELD_AcceptUserIP);
        listAllFields.Add(FIELD_AcceptUseVIP);
        listAllFields.Add(FIELD_AcceptItemID);
        listAllFields.Add(FIELD_AcceptItemCount);
        listAllFields.Add(FIELD_AcceptItemUUID);
        listAllFields.Add(FIELD_AcceptItemLevel);
        listAllFields.Add(FIELD_AcceptItemQlty);
        listAllFields.Add(FIELD_AcceptMoney1);
        listAllFields.Add(FIELD_AcceptMoney2);
    }

    /// <summary>
    /// This override is empty, so this record registers no max or min fields.
    /// </summary>
    public override void RegisterMaxAndMinField()
    {
    }

    public override byte LogType()
    {
        // Returns 10, distinct from the codes of the other log classes shown.
        return 10;
    }

    public override string LogName()
    {
        return "SafeP2PTradeFlow";
    }
}
