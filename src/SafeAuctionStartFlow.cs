/*
 * Describes the log record for putting an item up for auction. Its 21 "type|name" column
 * descriptors are handed to the inherited listAllFields by RegisterAllField. LogType and LogName
 * return the record's byte code and name. This class holds no state of its own.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SafeAuctionStartFlow : SafeLogBase
{
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    /// <summary>
    /// A single role block follows the shared header columns. Unlike the end-of-auction record,
    /// this one has no separate buyer and seller columns.
    /// </summary>
    public const string FIELD_RoleUid = "uint64|RoleUid";
    public const string FIELD_RoleJobID = "int|RoleJobID";
    public const string FIELD_RoleLevel = "int|RoleLevel";
    public const string FIELD_UserIP = "string|UserIP";
    public const string FIELD_UseVIP = "int|UseVIP";
    public const string FIELD_AuctionPriceType = "int|AuctionPriceType";
    /// <summary>
    /// Both auction prices are typed biguint, the same type the end-of-auction record uses for deal
    /// prices.
    /// </summary>
    public const string FIELD_AuctionPrice1 = "biguint|AuctionPrice1";
    public const string FIELD_AuctionPrice2 = "biguint|AuctionPrice2";
    public const string FIELD_AuctionCount = "int|AuctionCount";
    public const string FIELD_AuctionItemID = "int|AuctionItemID";
    public const string FIELD_AuctionUUID = "biguint|AuctionUUID";
    public const string FIELD_AuctionLevel = "int|AuctionLevel";
    public const string FIELD_AuctionQlty = "int|AuctionQlty";
    /// <summary>
    /// This is the second datetime column, next to dtEventTime. It is registered last.
    /// </summary>
    public const string FIELD_AuctionTime = "datetime|AuctionTime";

    public SafeAuctionStartFlow()
    {
    }

    public override void RegisterAllField()
    {
        // The order of these calls matches the order in which the constants are declared. A new
        // constant has to be added here as well, or it never reaches listAllFields.
        listAllFields.Add(FIELD_GameSvrId);
        listAllFields.Add(FIELD_dtEventTime);
        listAllFields.Add(FIELD_GameAppID);
        listAllFields.Add(FIELD_OpenID);
        listAllFields.Add(FIELD_PlatID);
        listAllFields.Add(FIELD_AreaID);
        listAllFields.Add(FIELD_ZoneID);
        listAllFields.Add(FIELD_RoleUid);
        listAllFields.Add(FIELD_RoleJobID);
        listAllFields.Add(FIELD_RoleLevel);
        listAllFields.Add(FIELD_UserIP);
        listAllFields.Add(FIELD_UseVIP);
        listAllFields.Add(FIELD_AuctionPriceType);
        listAllFields.Add(FIELD_AuctionPrice1);
        listAllFields.Add(FIELD_AuctionPrice2);
        listAllFields.Add(FIELD_AuctionCount);
        listAllFields.Add(FIELD_AuctionItemID);
        listAllFields.Add(FIELD_AuctionUUID);
        listAllFields.Add(FIELD_AuctionLevel);
        listAllFields.Add(FIELD_AuctionQlty);
        listAllFields.Add(FIELD_AuctionTime);
    }

    /// <summary>
    /// This override is empty, so this record registers no max or min fields.
    /// </summary>
    public override void RegisterMaxAndMinField()
    {
    }

    public override byte LogType()
    {
        // Returns 8, distinct from the codes of the other log classes shown.
        return 8;
    }

    public override string LogName()
    {
        return "SafeAuctionStartFlow";
    }
}
