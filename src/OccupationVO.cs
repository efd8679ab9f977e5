/*
 * Stores an occupation's NormSkills value, and reads its walk and run speeds as doubles into
 * MemSafeDouble holders, passing -1 as the fallback.
 */
using AldaRix.GameEngine.Logic;
public class OccupationVO : TableVO
{
    public int NormSkills = 0;
    public MemSafeDouble WalkSpeed = new MemSafeDouble(0);
    public MemSafeDouble RunSpeed = new MemSafeDouble(0);

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("NormSkills", ref this.NormSkills);
        this.WalkSpeed.Value = xml.GetAttributeDouble("WalkSpeed", -1);
		this.RunSpeed.Value = xml.GetAttributeDouble("RunSpeed", -1);
    }

}
