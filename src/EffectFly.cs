/*
 * Spawns a pooled fly effect at a point on the UI camera and moves it either to a CoinExpTip or
 * toward the leader experience bar, choosing which by the windows that are open and by isDead.
 * ShowEffectFly is the entry point. It maps the world position to the UI camera's world space,
 * takes an object from EffectFlyManager and calls Init. Init starts WaitCGOver, which waits until
 * CgCtrl reports a count of zero and then calls StartFly. With a target the object is moved by an
 * iTween tween; without one, Update lerps it each frame. Both paths return the object to the pool
 * with its isJinBi and isBoss flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic; 
using static AldaRix.GameFramework.Logic.Super;
using AldaRix.GameFramework;
using Object = UnityEngine.Object; 
//特效飞动
public class EffectFly : MonoBehaviour
{
    /// <summary>
    /// Seconds, used both as the tween duration and as the starting countdown of the lerp path.
    /// </summary>
    const float FlyTime = 0.8f;
    private CoinExpTip target = null;
    private Vector2 curPos;
    /// <summary>
    /// Gives the experience bar position only while LeaderExperience exists and is visible;
    /// otherwise it gives Vector3.zero, so the lerp path would head to the world origin.
    /// </summary>
    private Vector3 targetPos
    {
        get
        {
            if (PlayZone.GetInstance().LeaderExperience != null && PlayZone.GetInstance().LeaderExperience.Visibility)
            {
                return PlayZone.GetInstance().LeaderExperience.GetCurExpPos();
            }
            return Vector3.zero;
        }
    }
    
    private GameObject myObj;   

    bool isJinBi = false;

    bool isBoss = false;

    void Awake()
    {
        
    }
    /// <summary>
    /// Must be called before the object flies, since every other method reads the fields set here.
    /// The wait coroutine runs on the manager's MonoBehaviour, so it can tick while this object is
    /// still inactive; the object is only activated inside the coroutine.
    /// </summary>
    public void Init(Vector3 pos, CoinExpTip target,bool isJinBi = false,bool isBoss = false)
    {        
        myObj = gameObject;
        this.isJinBi = isJinBi;
        curPos = pos;
        this.target = target;
        this.isBoss = isBoss;
        myObj.transform.position = curPos;
        EffectFlyManager.Instance.StartCoroutine(WaitCGOver());
    }

    /// <summary>
    /// Polls once per frame until CgCtrl.GetCount() is 0. With a target, it flies only if the
    /// target is active and enabled, and otherwise ends without flying. Without a target, it flies
    /// whenever the object still exists.
    /// </summary>
    IEnumerator WaitCGOver()
    {
        while(true)
        {
            if (CgCtrl.GetCount() == 0)
            {
                if (target != null)
                {
                    if (myObj != null && target.isActiveAndEnabled)
                    {          
                        myObj.SetActive(true);
                        StartFly();
                    }
                }
                else
                {
                    if(myObj != null)
                    {
                        myObj.SetActive(true);
                        StartFly();
                    }
                }
                yield break;
            }
            yield return null;
        }
    }

    void OnDestroy()
    {
        EffectFlyManager.Instance.StopCoroutine(WaitCGOver());
        StopAllCoroutines();        
    }
    /// <summary>
    /// 开始飞行
    /// </summary>
    public void StartFly()
    {
        if (target != null)
        {
            // Tweens linearly to 0.36 units left of the target's Pos. oncompletetarget points the
            // callback at this object, so OnTweenToTartetComplete runs here.
            iTween.MoveTo(myObj, iTween.Hash(
                "position", new Vector3(target.Pos.x - 0.36f, target.Pos.y, target.Pos.z), "time", FlyTime,
                "oncomplete", "OnTweenToTartetComplete",
                "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear
                ));
        }
        else
        {
            // Arms the countdown and flag that Update reads for the lerp path.
            tt = FlyTime;    
            isFly = true;
        }
    }


    private float tt;
    private bool isFly = false;
    void Update()
    {
        if(target == null && isFly)
        {
            tt -= Time.deltaTime;
            // The fraction deltaTime/tt grows as tt shrinks, so the object closes in on targetPos.
            // Example: with 0.02 s frames, tt becomes 0.78 and the object moves about 2.6% of the
            // remaining distance; later frames move larger shares.
            myObj.transform.position = Vector3.Lerp(myObj.transform.position,targetPos, Time.deltaTime / tt);
            // Stops when time is up, or when one more frame would overshoot the countdown, then
            // pools the object.
            if (tt <= 0 || Time.deltaTime > tt)
            {
                isFly = false;
                EffectFlyManager.Instance.PushPool(myObj, isJinBi, isBoss);
            }                
        }
    }

    /// <summary>
    /// Pools the object first, then checks the gold task window and the fighting info window one
    /// after the other, so both tips can play, each with its window's StartPlay as the callback.
    /// </summary>
    public void OnTweenToTartetComplete()
    {
        //存储池中
        EffectFlyManager.Instance.PushPool(myObj, isJinBi, isBoss);
        RiChangJinBiTaskLogic riJinBiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JinBiTask) as RiChangJinBiTaskLogic;        
        if (riJinBiLogic != null && riJinBiLogic.isOpen())
        { 
            CoinExpTip tip = riJinBiLogic.Tip;
            if (tip != null)
            {               
                tip.PlayEffect(riJinBiLogic.StartPlay);                          
            }
        }
        EMoFightingInfoLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoFightingInfo) as EMoFightingInfoLogic;
        if (logic != null && logic.isOpen())
        {
            CoinExpTip tip = logic.Tip;

            if (tip != null)
            {
                tip.PlayEffect(logic.StartPlay);
            }    
        }
    }

    /// <summary>
    /// 显示飞动效果
    /// </summary>
    public static void ShowEffectFly(Vector3 pos,bool isDead = true,bool isBoss = false)
    {
        // This path acts only while the experience or gold task window is open. The gold window
        // takes priority for both the effect type and the target.
        if (!isDead)
        {
            RiChangJinBiTaskLogic riJinBiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JinBiTask) as RiChangJinBiTaskLogic;
            RiChangJingYanTaskLogic riExpLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingYanTask) as RiChangJingYanTaskLogic;
            if ((riExpLogic != null && riExpLogic.isOpen()) || (riJinBiLogic != null && riJinBiLogic.isOpen()))
            {
                if (Camera.main == null)
                {
                    return;
                }
                Vector3 move1_3dPos = pos;
                // The screen point keeps the main camera's depth as z, and that depth is then
                // reused when mapping through the UI camera.
                Vector3 move1_2dPos = Camera.main.WorldToScreenPoint(move1_3dPos);
                Camera UICam = null;
                // Uses the first camera tagged MainUICamera.
                for (int i = 0; i < Camera.allCameras.Length; i++)
                {
                    if ((Camera.allCameras[i]).gameObject.tag == "MainUICamera")
                    {
                        UICam = Camera.allCameras[i];
                        break;
                    }
                }
                move1_3dPos = UICam.ScreenToWorldPoint(move1_2dPos);

                // The first flag selects the gold effect when the gold window is open; false means
                // a non-boss effect.
                GameObject effectObj = EffectFlyManager.Instance.CreateEffect((riJinBiLogic != null && riJinBiLogic.isOpen()), false);
                CoinExpTip tip = null;
                EffectFly fly = null;
                if (effectObj != null)
                {
                    fly = effectObj.GetComponent<EffectFly>();
                    if (fly == null)
                    {
                        fly = effectObj.AddComponent<EffectFly>();
                    }
                }

                if (riJinBiLogic != null && riJinBiLogic.isOpen())
                {
                    tip = riJinBiLogic.Tip;
                    fly.Init(move1_3dPos, tip, (riJinBiLogic != null && riJinBiLogic.isOpen()));                    
                }
                else
                {                
                    // This is reached only when the gold window is closed, so the experience
                    // window is open and riExpLogic is non-null. The fly runs with a null target
                    // (lerp mode) only if the bar is visible, but StartPlay is called either way.
                    if (PlayZone.GetInstance().LeaderExperience != null && PlayZone.GetInstance().LeaderExperience.Visibility)
                    {
                        fly.Init(move1_3dPos, null, (riJinBiLogic != null && riJinBiLogic.isOpen()));
                    }
                    riExpLogic.StartPlay();
                }
                
            }
        }
        else
        {
            
            EMoFightingInfoLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoFightingInfo) as EMoFightingInfoLogic;
            // Only in the GuZhanChang scene with the fighting info window open. It always uses the
            // plain effect and targets that window's Tip.
            if (logic != null && logic.isOpen() && logic.SceneCode == SceneUIClasses.GuZhanChang)
            {              
                Vector3 move1_3dPos = Camera.main.WorldToScreenPoint(pos);                

                Camera UICam = null;
                for (int i = 0; i < Camera.allCameras.Length; i++)
                {
                    if ((Camera.allCameras[i]).gameObject.tag == "MainUICamera")
                    {
                        UICam = Camera.allCameras[i];
                        break;
                    }
                }
                move1_3dPos = UICam.ScreenToWorldPoint(move1_3dPos);
                GameObject effectObj = EffectFlyManager.Instance.CreateEffect(false,false);
                CoinExpTip tip = logic.Tip;                
                EffectFly fly = null;
                if (effectObj != null)
                {
                    fly = effectObj.GetComponent<EffectFly>();
                    if (fly == null)
                    {
                        fly = effectObj.AddComponent<EffectFly>();
                    }
                }
                fly.Init(move1_3dPos, tip);
                
            }
        }
    }
}
