/*
 * Holds one XML-loaded row of durations and distances for three camera steps and a return to
 * normal, and looks rows up in the shared ConfigVO<JumpCameraVO> table.
 */
using UnityEngine;
using Server;


public class JumpCameraVO : TableVO
{
	public string Name;
	
	public float FirstStepDuration;
	
	public float FirstStepDistance;
	
	public float SecondStepDuration;
	
	public float SecondStepDistance;
	
	public float ThirdStepDuration;
	
	public float ThirdStepDistance;
	
	public float BackNormalDuration;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseFloat("FirstStepDuration", ref this.FirstStepDuration);
		xml.ParseFloat("FirstStepDistance", ref this.FirstStepDistance);
		xml.ParseFloat("SecondStepDuration", ref this.SecondStepDuration);
		xml.ParseFloat("SecondStepDistance", ref this.SecondStepDistance);
		xml.ParseFloat("ThirdStepDuration", ref this.ThirdStepDuration);
		xml.ParseFloat("ThirdStepDistance", ref this.ThirdStepDistance);
		xml.ParseFloat("BackNormalDuration", ref this.BackNormalDuration);
	}

    /// <summary>
    /// The argument is used directly as the table key. Returns null, rather than failing, when the
    /// table is missing or has no row for that key.
    /// </summary>
    public static JumpCameraVO GetJumpCameraByOccupation(int id)
    {
        AldaRix.Common.DictionaryView<int, JumpCameraVO> dic = ConfigVO<JumpCameraVO>.Instance.GetData();
        if (dic != null && dic.ContainsKey(id))
        {
            return dic[id];
        }
        return null;
    }
}
