/*
 * Toggles SkillBtn by cooldown state: Start hides it, then each frame Update hides it while
 * SkillManager.SkillCoolDown(skillId) is true and shows it otherwise.
 */
using UnityEngine;

public class ShenQiJiNengMgr : MonoBehaviour {
    public GameObject SkillBtn;

    [HideInInspector]
    public int skillId;

    [HideInInspector]
    public bool CanShow = false;

    void Start()
    {
        SkillBtn.SetActive(false);
    }

    void Update()
    {
        // With skillId at zero or below, or CanShow false, the button keeps its last state.
        if (skillId > 0 && CanShow)
        {
            if (SkillManager.SkillCoolDown(skillId))
            {
                if (SkillBtn.activeSelf)
                {
                    SkillBtn.SetActive(false);
                }
            }
            else
            {
                if (!SkillBtn.activeSelf)
                {
                    SkillBtn.SetActive(true);
                }
            }
        }
    }
}
