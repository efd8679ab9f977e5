namespace Server.Data
{
    /// <summary>
    /// The kind of an inscription property (MySuitProp.PropType): 1 a base attribute, 2 an extra
    /// property named by RoleTipVO, 3 one named by EpigraphTipsVO.
    /// </summary>
    public enum PropType
    {
        PropType_Shuxing = 1,
        PropType_ShuXingID = 3,
    }
}
