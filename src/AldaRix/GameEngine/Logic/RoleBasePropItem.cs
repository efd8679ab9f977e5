namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 角色基础属性条目
    /// </summary>
    public class RoleBasePropItem
    {
        /// <summary>
        /// 职业
        /// </summary>
        public int Occupation { get; set; }

        /// <summary>
        /// 基础值
        /// </summary>
        public double[] BaseValue { get; set; }

        /// <summary>
        /// 基础系数
        /// </summary>
        public double[] BaseRate { get; set; }
    }
}
