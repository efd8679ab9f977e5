namespace AldaRix.GameEngine
{
    /// <summary>
    /// The role picked on the role list for deletion.
    /// </summary>
    public class RoleInfo
    {
        public int nID;
        public string strName;
        public int nLevel;
        public int OccupType;
        public int nChangeLifeCount;
    }
}
