/// <summary>
/// Map protocol constants: the climbing tower kinds and the tower's feature id.
/// </summary>
public static class ProtoCsmap
{
    public enum ClimingTowerType
    {
        CLIMING_TOWER_NORMAL = 0,
        CLIMING_TOWER_FORCE = 1,
    }

    public enum GongNengIDDefine
    {
        GONG_NENG_SHEN_GUANG_TA = GongNengIDs.ShengTianTa,
    }
}
