/*
 * On enable, looks up the NewerGuideVO for GuideID and triggers it on UserHelpManager only when
 * one is found. MoveDir is set to Dir in either case.
 */
using UnityEngine;

public class TestNewerGuide : MonoBehaviour
{
    public int GuideID = 18;
    public int Dir = -1;

	void OnEnable ()
    {
        NewerGuideVO ngVO = ConfigVO<NewerGuideVO>.Instance.GetData(GuideID);

        if (ngVO != null)
        {
            UserHelpManager.Instance.TriggleHelpEvent(ngVO);
        }
        UserHelpManager.Instance.MoveDir = Dir;
    }
}
