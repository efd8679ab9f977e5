namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The excellence properties by id; their names are those of the property tips (RoleTipVO).
    /// </summary>
    public static class ZhuoyuePropIndexes
    {
        public static readonly PropNames ZhuoyuePropIndexChineseNames = new PropNames();

        public class PropNames
        {
            public string this[int flag]
            {
                get
                {
                    RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(flag);
                    return vo != null ? vo.Name : string.Empty;
                }
            }
        }
    }
}
