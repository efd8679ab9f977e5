using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// Plays a shown role model's attack clip over the whole body, then its stand clip, and again
/// after a pause. Driven every frame while the component lives.
/// </summary>
public class PlayRoleActions : MonoBehaviour
{
    private const float StandSeconds = 5f;

    public int Occupation;
    public int roleSex;
    public string AttackName;
    public string StandName;
    public bool DontPlayAttack;

    private Animator m_Animator;
    private bool m_Attacking;
    private float m_NextTime;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        PlayAnimationAgain();
    }

    void Update()
    {
        if (m_Animator == null || Time.time < m_NextTime)
        {
            return;
        }
        if (m_Attacking || DontPlayAttack)
        {
            PlayStand();
        }
        else
        {
            PlayAttack();
        }
    }

    /// <summary>
    /// Plays the attack clip from its start now.
    /// </summary>
    public void PlayAnimationAgain()
    {
        if (m_Animator == null)
        {
            m_Animator = GetComponent<Animator>();
        }
        if (m_Animator == null)
        {
            return;
        }
        if (DontPlayAttack)
        {
            PlayStand();
        }
        else
        {
            PlayAttack();
        }
    }

    private void PlayAttack()
    {
        AnimationClip clip = GetClip(m_Animator, AttackName);
        if (clip == null)
        {
            PlayStand();
            return;
        }
        PlayFull(AttackName);
        m_Attacking = true;
        m_NextTime = Time.time + clip.length;
    }

    private void PlayStand()
    {
        if (!string.IsNullOrEmpty(StandName))
        {
            PlayFull(StandName);
        }
        m_Attacking = false;
        m_NextTime = Time.time + StandSeconds;
    }

    private void PlayFull(string name)
    {
        for (int i = 0; i < m_Animator.parameterCount; i++)
        {
            m_Animator.SetBool(m_Animator.parameters[i].name, false);
        }
        m_Animator.SetBool(name, true);
        m_Animator.SetLayerWeight(1, 0);
    }

    /// <summary>
    /// The clip of the animator's controller with this name, or null.
    /// </summary>
    public static AnimationClip GetClip(Animator anim, string name)
    {
        if (anim == null || anim.runtimeAnimatorController == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == name)
            {
                return clips[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The full-body skill clip of a weapon state, as "DXuanJueAttack", and its stand clip, as
    /// "DXuanJueStand".
    /// </summary>
    public static string GetSpecialSkillActionName(WeaponStates weaponState, out string standName)
    {
        standName = weaponState.ToString() + "XuanJueStand";
        return weaponState.ToString() + "XuanJueAttack";
    }
}
