/*
 * Describes one auction-deal log record for the SafeLogBase machinery. Each constant names one
 * column as "type|name". RegisterAllField hands all 29 of them to the inherited listAllFields, in
 * declaration order. LogType and LogName return the byte code and the text name for the record.
 * The class keeps no state of its own beyond what the base class holds.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SafeAuctionEndFlowForTLog : SafeLogBase
{
    /// <summary>
    /// Each descriptor puts the value type before the bar and the column name after it. For
    /// example, "uint64|BuyerRoleUid" pairs the type uint64 with the column BuyerRoleUid. The type
    /// words used in this class are string, datetime, int, uint64 and biguint.
    /// </summary>
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    public const string FIELD_BuyerOpenID = "string|BuyerOpenID";
    /// <summary>
    /// Buyer and seller role ids are typed uint64, while DealPrice, DealPriceTotal and DealUUID are
    /// typed biguint. Change a prefix only together with whatever reads these descriptors.
    /// </summary>
    public const string FIELD_BuyerRoleUid = "uint64|BuyerRoleUid";
    public const string FIELD_BuyerRoleJobID = "int|BuyerRoleJobID";
    public const string FIELD_BuyerRoleLevel = "int|BuyerRoleLevel";
    public const string FIELD_BuyerRoleBattlePoint = "int|BuyerRoleBattlePoint";
    public const string FIELD_BuyerUserIP = "string|BuyerUserIP";
    public const string FIELD_BuyerUseVIP = "int|BuyerUseVIP";
    public const string FIELD_SellerOpenID = "string|SellerOpenID";
    public const string FIELD_SellerRoleUid = "uint64|SellerRoleUid";
    public const string FIELD_SellerRoleJobID = "int|SellerRoleJobID";
    public const string FIELD_SellerRoleLevel = "int|SellerRoleLevel";
    public const string FIELD_SellerUserIP = "string|SellerUserIP";
    public const string FIELD_DealAuctionID = "string|DealAuctionID";
    public const string FIELD_DealMainType = "int|DealMainType";
    public const string FIELD_DealPriceType = "int|DealPriceType";
    public const string FIELD_DealCount = "int|DealCount";
    public const string FIELD_DealPrice = "biguint|DealPrice";
    public const string FIELD_DealPriceTotal = "biguint|DealPriceTotal";
    public const string FIELD_DealItemID = "int|DealItemID";
    public const string FIELD_DealUUID = "biguint|DealUUID";
    public const string FIELD_DealLevel = "int|DealLevel";
    public const string FIELD_DealQlty = "int|DealQlty";

    public SafeAuctionEndFlowForTLog()
    {
    }

    public override void RegisterAllField()
    {
        // The Add calls follow the constants: seven shared header columns first, then buyer,
        // seller and deal columns. A constant declared above but not added here never reaches
        // listAllFields.
        listAllFields.Add(FIELD_GameSvrId);
        listAllFields.Add(FIELD_dtEventTime);
        listAllFields.Add(FIELD_GameAppID);
        listAllFields.Add(FIELD_OpenID);
        listAllFields.Add(FIELD_PlatID);
        listAllFields.Add(FIELD_AreaID);
        listAllFields.Add(FIELD_ZoneID);
        listAllFields.Add(FIELD_BuyerOpenID);
        listAllFields.Add(FIELD_BuyerRoleUid);
        listAllFields.Add(FIELD_BuyerRoleJobID);
        listAllFields.Add(FIELD_BuyerRoleLevel);
        listAllFields.Add(FIELD_BuyerRoleBattlePoint);
        listAllFields.Add(FIELD_BuyerUserIP);
        listAllFields.Add(FIELD_BuyerUseVIP);
        listAllFields.Add(FIELD_SellerOpenID);
        listAllFields.Add(FIELD_SellerRoleUid);
        listAllFields.Add(FIELD_SellerRoleJobID);
        listAllFields.Add(FIELD_SellerRoleLevel);
        listAllFields.Add(FIELD_SellerUserIP);
        listAllFields.Add(FIELD_DealAuctionID);
        listAllFields.Add(FIELD_DealMainType);
        listAllFields.Add(FIELD_DealPriceType);
        listAllFields.Add(FIELD_DealCount);
        listAllFields.Add(FIELD_DealPrice);
        listAllFields.Add(FIELD_DealPriceTotal);
        listAllFields.Add(FIELD_DealItemID);
        listAllFields.Add(FIELD_DealUUID);
        listAllFields.Add(FIELD_DealLevel);
        listAllFields.Add(FIELD_DealQlty);
    }

    /// <summary>
    /// This override is empty, so this record registers no max or min fields of its own.
    /// </summary>
    public override void RegisterMaxAndMinField()
    {
    }

    /// <summary>
    /// Returns 11, which differs from the codes returned by the other log classes shown (5, 6, 7, 8
    /// and 10).
    /// </summary>
    public override byte LogType()
    {
        return 11;
    }

    public override string LogName()
    {
        // The returned name is exactly the class name.
        return "SafeAuctionEndFlowForTLog";
    }
}
