/*
 * Fills one row from an XML element, reading seven integer attributes, including its own ID and a
 * PosX/PosY position, with no derived values.
 */
using Mellalia.Xml;

    /// <summary>
    /// Declared internal, so it is visible only inside its own assembly.
    /// </summary>
    internal class HolyGrailVO : TableVO
    {
        public int MonsterID;
        public int Time;
        public int BUFFID;
        public int Score;
        public int PosX;
        public int PosY;

        public HolyGrailVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("ID", ref this.ID);
            xml.ParseInt("MonsterID", ref this.MonsterID);
            xml.ParseInt("Time", ref this.Time);
            xml.ParseInt("BUFFID", ref this.BUFFID);
            xml.ParseInt("Score", ref this.Score);
            xml.ParseInt("PosX", ref this.PosX);
            xml.ParseInt("PosY", ref this.PosY);
        }
    }
