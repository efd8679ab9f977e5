/*
 * When enabled, waits startShakeTime seconds and then shakes a camera through a CameraShake
 * component. If a camera is assigned, its own CameraShake is used, and one is added if missing;
 * otherwise CameraShake.Instance is used. A non-zero shakeVector takes precedence over shakeX and
 * shakeY. Every enable starts a fresh wait, so re-enabling before the delay ends can queue a
 * second shake.
 */
using UnityEngine;
using System.Collections;

/************************************************************************/
/* 挂载该脚本的对象播放指定时间后对指定摄像头进行抖动                   */
/* 用途:控制技能祷告摄像头抖动                                  */
/* 挂载：proctrl ,                                                      */
/************************************************************************/
public class FxInvokeCameraShake : MonoBehaviour
{
    public Camera     camera;                 //指定对象播放指定时间后对指定摄像头进行抖动
    public float      startShakeTime;          //该对象开始播放后抖动时间，角色放技能时控制
    public float      shakeTimeLength  = 0.4f;
    public float      shakeFreq        = 0.01f;
    public float      shakeX           = 0.02f;
    public float      shakeY           = 0.02f;
    public Vector3 shakeVector;
    public bool            IsEnableShake    = true;

    private void OnEnable() { 
        if (IsEnableShake)
        {
            StartCoroutine(this.WaitForInvoke()); 
        }
     }

    private IEnumerator WaitForInvoke()
    {
        yield return new WaitForSeconds(startShakeTime);

        // Rechecked after the wait because disabling the component does not stop a running
        // coroutine; only deactivating the GameObject does.
        if (!this.enabled || !IsEnableShake)
        {
            yield break;
        }
        if (null == camera)
        {
            CameraShake Instance = CameraShake.Instance;
            if (null != Instance && this.enabled)
            {
                // A non-zero vector selects the vector overload; a zero vector falls back to the
                // separate X and Y amounts.
                if (shakeVector != Vector3.zero)
                {
                    Instance.ShakeForSeconds(shakeTimeLength,shakeFreq,shakeVector);
                }
                else{
                    Instance.ShakeForSeconds(shakeTimeLength,shakeFreq,shakeX,shakeY);
                }
            }
        }
        else
        {
            CameraShake shakeScript = camera.GetComponent<CameraShake>();
            if (shakeScript == null)
            {
                // CameraShake is added to the camera on first use, so later shakes reuse it.
                shakeScript = camera.gameObject.AddComponent<CameraShake>();
            }
            if (shakeVector != Vector3.zero)
            {
                shakeScript.ShakeForSeconds(shakeTimeLength,shakeFreq,shakeVector);
            }
            else{
                shakeScript.ShakeForSeconds(shakeTimeLength,shakeFreq,shakeX,shakeY);
            }
        }
    }   
}
