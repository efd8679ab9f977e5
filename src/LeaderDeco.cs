/*
 * Each frame after other updates, this places the leader's guide effect at the leader and turns it
 * to face a target. It also shows or hides the effect and tells LeaderDecoManager whenever the
 * effect's visibility flips. The target is either the sprite given by the static LockedSpriteID or
 * the TargetPos and Radio written in by the manager.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class LeaderDeco : MonoBehaviour
{
    private GameObject mEffObj;
    public Vector3 TargetPos = Vector3.zero;
    public float Radio = -1f;
	
		/// <summary>
		/// Shared by every instance, and a positive ID makes LateUpdate aim at that sprite instead
		/// of TargetPos.
		/// </summary>
		public static int LockedSpriteID = -1;
        public AldaRix.GameEngine.GameCore.GSprite LockedSprite
        {
            get
            {
                if (LockedSpriteID > 0)
                {
                    return AldaRix.GameEngine.Logic.ObjectsManager.FindSprite(LockedSpriteID);
                }
                return null;
            }
        }

    protected void LateUpdate()
    {
		try
		{
        if (AldaRix.GameEngine.Logic.Global.Data == null || AldaRix.GameEngine.Logic.Global.Data.roleData == null)
            return;
		
        if (mEffObj == null
            && transform.childCount > 0)
        {
            mEffObj = transform.GetChild(0).gameObject;
            //解决拖尾，作的特殊处理
            mEffObj.GetComponent<FxPlayController>().onEnd = null;
        }
        if (mEffObj == null) return;

        transform.position = LeaderInfo.LeaderPos + new Vector3(0, 0.2f, 0);
		
        Vector3 offDir = Vector3.zero;
        if (LockedSpriteID > 0)
        {
            if (LockedSprite != null)
            {
                TargetPos = LockedSprite.The3DGameObject.transform.position;
                gameObject.SetActive(true);
            }
            else
            {
                // A locked sprite that can no longer be found collapses the decoration to zero
                // scale rather than deactivating it.
                transform.localScale = Vector3.zero;
                return;
            }
        }
		
        // Flattening the target to the leader's height keeps the rotation horizontal.
        TargetPos.y = LeaderInfo.LeaderPos.y;
        offDir = TargetPos - LeaderInfo.LeaderPos;
		
        // With a positive Radio the effect shows only while the leader is at least Radio away; for
        // example, Radio 3 shows it at distance 3.5 and hides it at 2.
        if (Radio > 0f)
        {
            SetActive(mEffObj, Vector3.Distance(LeaderInfo.LeaderPos, TargetPos) >= Radio);
        }
        else
        {
            SetActive(mEffObj, true);
        }

        // Within 1 unit of the target the decoration shrinks to nothing instead of turning.
        if (offDir.sqrMagnitude > 1f)
        {
            transform.localScale = Vector3.one;
            transform.rotation = Quaternion.LookRotation(offDir, Vector3.up);
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
		}catch(System.Exception ex)
		{
			MUDebug.LogException(ex);
		}
    }

    private void SetActive(GameObject go, bool active)
    {
        if (go == null)
            return;

        // Only real changes notify the manager, and hiding the effect is reported as being inside
        // the circle.
        if (go.activeSelf != active)
        {
            LeaderDecoManager.Inst.InCircleStateChange(!active);
            go.SetActive(active);
        }
    }
}
