/// <summary>
/// Describes one auction-end log record for the SafeLogBase pipeline by declaring its field schema
/// and identity. Each constant pairs a type tag and a field name, separated by "|".
/// RegisterAllField pushes the 29 constants into the inherited listAllFields.
/// RegisterMaxAndMinField adds nothing. LogType and LogName supply the fixed code and name that
/// identify this record.
/// </summary>
public class SafeAuctionEndFlow : SafeLogBase
{
    /// <summary>
    /// Each value is "type|Name". The part before the pipe is the value kind, such as string, int,
    /// uint64, datetime or biguint. The part after it is the column name, so changing either part
    /// changes the schema this record declares.
    /// </summary>
    public const string FIELD_GameSvrId = "string|GameSvrId";
    public const string FIELD_dtEventTime = "datetime|dtEventTime";
    public const string FIELD_GameAppID = "string|GameAppID";
    public const string FIELD_OpenID = "string|OpenID";
    public const string FIELD_PlatID = "int|PlatID";
    public const string FIELD_AreaID = "int|AreaID";
    public const string FIELD_ZoneID = "int|ZoneID";
    public const string FIELD_BuyerOpenID = "string|BuyerOpenID";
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
    /// <summary>
    /// Nothing is set up here; the field list is filled only when RegisterAllField is called.
    /// </summary>
    public SafeAuctionEndFlow()
    {
    }
    /// <summary>
    /// Appends the 29 field constants exactly once each, in declaration order. Context fields come
    /// first, then buyer, seller and deal fields. Keep this list in step with the constants above
    /// when adding or renaming a field.
    /// </summary>
    public override void RegisterAllField()
    {
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_GameSvrId);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_dtEventTime);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_GameAppID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_OpenID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_PlatID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_AreaID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_ZoneID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerOpenID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerRoleUid);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerRoleJobID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerRoleLevel);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerRoleBattlePoint);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerUserIP);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_BuyerUseVIP);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_SellerOpenID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_SellerRoleUid);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_SellerRoleJobID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_SellerRoleLevel);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_SellerUserIP);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealAuctionID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealMainType);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealPriceType);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealCount);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealPrice);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealPriceTotal);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealItemID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealUUID);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealLevel);
        this.listAllFields.Add(SafeAuctionEndFlow.FIELD_DealQlty);
    }
    /// <summary>
    /// Registers no fields for max/min tracking, so this record carries only the plain fields
    /// listed above.
    /// </summary>
    public override void RegisterMaxAndMinField()
    {
    }
    /// <summary>
    /// Returns the fixed type code 9 that identifies this record kind to the base class's callers.
    /// </summary>
    public override byte LogType()
    {
        return 9;
    }
    /// <summary>
    /// Returns the record name, which equals the class name.
    /// </summary>
    public override string LogName()
    {
        return "SafeAuctionEndFlow";
    }
}
