/// <summary>
/// Resets cached static data for equipment, team, VIP, tasks, team UI, globals and several config
/// value types by calling each one's clear method in turn.
/// </summary>
class StaticDataManager
{
    public static void ClearStaticData()
    {
        EquipManager.ClearData();
        TeamManager.ClearData();
        AldaRix.GameEngine.Logic.VipManager.ClearData();
        TeamUIManager.ClearAllData();
        TaskManager.ClearData();
        AldaRix.GameEngine.Logic.Global.ClearData();
        TianFuPropertyVO.ClearData();
        GodheadRefiningVO.ClearMaxStep();
        XingHenTabVO.ClearData();
        XingHenQHLevelUpVO.ClearData();
        StarYunShiCostVO.ClearData();
    }
}
