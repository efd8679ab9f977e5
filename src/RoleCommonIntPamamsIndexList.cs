using AldaRix.GameEngine.Logic;

/// <summary>
/// Keys of RoleData.RoleCommonUseIntPamams.
/// </summary>
public enum RoleCommonIntPamamsIndexList
{
    JUEXING_CHONG_ZHI_Num = RoleCommonUseIntParamsIndexs.JueXingChongZhiNum,
}
