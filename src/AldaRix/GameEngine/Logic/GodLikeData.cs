/*
 * Holds one battle broadcast for display: the event type, two players' names, sex, occupation,
 * openid and head-icon URL, plus a kill count. Copy fills every field from a WarBroadcastData.
 */
using AldaRix.UIEngine;
using UnityEngine;
namespace AldaRix.GameEngine.Logic
{
	public class GodLikeData
	{
		public Battle_BroadCast_Type type = Battle_BroadCast_Type.None;
		public string RoleName1 = string.Empty;
		public string RoleName2 = string.Empty;
		public int sex1 = -1;
		public int sex2 = -1;
		public int occ1 = -1;
		public int occ2 = -1;
		public string openid1;
		public string openid2;
		public string headIconURL1;
		public string headIconURL2;
		public int killNum;
		/// <summary>
		/// The int type from the source is cast to Battle_BroadCast_Type without a range check.
		/// </summary>
		public void Copy(WarBroadcastData data)
		{
			this.type = (Battle_BroadCast_Type)data.type;
			this.RoleName1 = data.RoleName1;
			this.RoleName2 = data.RoleName2;
			this.sex1 = data.sex1;
			this.sex2 = data.sex2;
			this.occ1 = data.occ1;
			this.occ2 = data.occ2;
			this.openid1 = data.openid1;
			this.openid2 = data.openid2;
			this.headIconURL1 = data.headIconURL1;
			this.headIconURL2 = data.headIconURL2;
			this.killNum = data.killNum;
		}
	}
}
