/// <summary>
/// Requirement types of equipment as the goods table names them.
/// </summary>
public static class EquipRequirementTypes
{
    /// <summary>
    /// Each value is spelled exactly like its constant's name, so matching a requirement key
    /// against these is an exact, case-sensitive string comparison.
    /// </summary>
    public const string VIP = "VIP";
    public const string JinMai = "JinMai";
    public const string MaxAttack = "MaxAttack";
    public const string MaxDSAttack = "MaxDSAttack";
    public const string MaxMAttack = "MaxMAttack";
    public const string UseYuanBao = "UseYuanBao";
    public const string AddIntoBH = "AddIntoBH";
    public const string WuXue = "WuXue";
    public const string ChengJiu = "ChengJiu";
    public const string ZhanHunLevel = "ZhanHunLevel";
    public const string RongYuLevel = "RongYuLevel";
    /// <summary>
    /// Text that equals none of these twelve values matches no requirement type.
    /// </summary>
    public const string TaskLevel = "TaskLevel";
}
