/// <summary>
/// Loads the monster table (MonsterVO) from its binary file in the GameRes_VO bundle.
/// </summary>
public class ConfigMonsters : ConfigBinTable<MonsterVO>
{
    public static MonsterVO GetMonsterXmlNodeByID(int monsterID)
    {
        return ConfigVO<MonsterVO>.Instance.GetData(monsterID);
    }
}
