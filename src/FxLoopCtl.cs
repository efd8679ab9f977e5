/*
 * Plays child Animators for Duration seconds, stops them for LoopTime seconds, then restarts them
 * from the start of their current state. The two coroutines start each other, so this cycle
 * repeats for as long as the object is active.
 */
using UnityEngine;
using System.Collections;

/************************************************************************/
/* 控制一个对象的动画播放与循环 */
/* 用途：控制对象的动画播放与循环 */
/* 挂载：用于循环播放的对象*/
/************************************************************************/
public class FxLoopCtl : MonoBehaviour {

    Animator[] animator;
    public float Duration;   //动画对象总的时间
    public float LoopTime;   //动画对象循环一次的时间

    void Start ()
    {
        // Children are gathered once, so Animators added later are not controlled.
        animator = GetComponentsInChildren<Animator>();
        StartCoroutine(WaitForFxEnd());
    }

    // 根据Duration参数控制对象动画播放的时间
    IEnumerator WaitForFxEnd()
    {
        yield return new WaitForSeconds(Duration);
        if(animator != null)
        {
            for(int i = 0; i < animator.Length; i++)
            {
                animator[i].enabled = false;
            }
        }        
        StartCoroutine(WaitForFxLoop());
    }
    // 根据LoopTime参数控制对象是否继续播放
    IEnumerator WaitForFxLoop()
    {
        yield return new WaitForSeconds(LoopTime);
        if(animator != null)
        {
            for(int i = 0; i < animator.Length; i++)
            {
                animator[i].enabled = true; 
                // Normalized time 0 on layer 0 restarts the base layer's current state from its
                // beginning.
                animator[i].Play(animator[i].GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0);
            }          
        }
        StartCoroutine(WaitForFxEnd());
    }
}
