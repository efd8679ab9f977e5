/// <summary>
/// Loads the NPC table (NPCInfoVO) from its binary file in the GameRes_VO bundle.
/// </summary>
public class ConfigNPCs : ConfigBinTable<NPCInfoVO>
{
    /// <summary>
    /// Loads every NPC row now, where the table is not loaded yet.
    /// </summary>
    public static void PreCacheNPCVOs()
    {
        ConfigVO<NPCInfoVO>.Instance.GetData();
    }
}
