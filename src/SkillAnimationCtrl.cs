/*
 * Forwards two calls to the SkillUILogic instance when it exists and does nothing when it is null.
 */
using UnityEngine;

public class SkillAnimationCtrl : MonoBehaviour
{
    void PlaySkillItemAnimation()
    {
        if (SkillUILogic.Instance != null)
        {
            SkillUILogic.Instance.PlaySkillItemAnimation();
        }
    }

    void PlayConfigPanelAnimation()
    {
        if (SkillUILogic.Instance != null)
        {
            SkillUILogic.Instance.PlayConfigPanelAnimation();
        }
    }
}
