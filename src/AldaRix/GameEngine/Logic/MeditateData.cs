using Mellalia.Xml;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// A meditation (MingXiang) row: the experience and bound gold it gives in a level range.
    /// </summary>
    public class MeditateData : TableVO
    {
        public int MinLevel;
        public int MaxLevel;
        public long Experience;
        public int BindJinBi;

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseInt("MinLevel", ref MinLevel);
            xml.ParseInt("MaxLevel", ref MaxLevel);
            xml.ParseLong("Experience", ref Experience);
            xml.ParseInt("BindJinBi", ref BindJinBi);
        }
    }
}
