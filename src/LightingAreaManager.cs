/*
 * Drives the main light and ambient lighting from zone settings. Awake applies defaultLighting and
 * builds one trigger box per area, whose LightingTrigger reports entries and exits back here.
 * Entered areas form a stack with the most recent at index 0; the front one, or defaultLighting
 * when none remain, is the fade target. SetLightingChange records the current values as the fade
 * start, and LightFading interpolates toward the target over its fadeTime, with only one coroutine
 * running at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightingAreaManager : MonoBehaviour
{
    public List<AreaLightSettings> areas = new List<AreaLightSettings>();
    public AreaLightSettings defaultLighting;

    Light mMainLight;
    List<AreaLightSettings> mEnteredLightingAreas = new List<AreaLightSettings>();
    AreaLightSettings mTargetSetting;
    Color mStartLightColor;
    Color mStartAmbientColor;
    float mStartLightIntensity;
    float mStartAmbientIntensity;
    float mStartTime;
    float mFadeLength;
    bool mIsChanging = false;

    void Awake()
    {
        GameObject go = GameObject.FindGameObjectWithTag("MainLight");
        if (!go)
        {
            return;
        }
        mMainLight = go.GetComponent<Light>();
        mMainLight.color = defaultLighting.lightColor;
        mMainLight.intensity = defaultLighting.lightIntensity;
        mMainLight.shadows = LightShadows.None;
        RenderSettings.ambientIntensity = defaultLighting.ambientIntensity;
        RenderSettings.ambientLight = defaultLighting.ambientColor;
        // Each layer index is masked with 31 so the shift stays in 0–31; the three UI layers are
        // removed from what the main light affects.
        mMainLight.cullingMask &= ~(1 << (LayerMask.NameToLayer("MUUI")&31) |
            1 << (LayerMask.NameToLayer("UIScene")&31) |
            1 << (LayerMask.NameToLayer("UIRole")&31));

        for (int i = 0; i < areas.Count; i++)
        {
            AreaLightSettings data = areas[i];
            GameObject luminanceTrigger = new GameObject("LightTrigger");
            luminanceTrigger.layer = gameObject.layer;
            luminanceTrigger.transform.position = data.Position;
            luminanceTrigger.transform.rotation = Quaternion.Euler(0, data.EulerY, 0);
            luminanceTrigger.transform.parent = transform;
            BoxCollider col = luminanceTrigger.AddComponent<BoxCollider>();
            // The trigger takes the area's x and z size and yaw, with a fixed height of 5.
            col.size = new Vector3(data.Size.x, 5, data.Size.z);
            col.isTrigger = true;
            LightingTrigger lt = luminanceTrigger.AddComponent<LightingTrigger>();
            lt.data = data;
            lt.lightControl = this;
        }
    }

    /// <summary>
    /// Pushing to the front makes the latest entered area win while areas overlap.
    /// </summary>
    public void EnterLightingArea(AreaLightSettings data)
    {
        SetLightingChange(data);
        mEnteredLightingAreas.Insert(0, data);
    }
    public void ExitLightingArea(AreaLightSettings data)
    {
        // Leaving an area other than the front one only drops it from the stack; lighting changes
        // only when the active area is left, then the next most recent area is used.
        if (mEnteredLightingAreas.Count > 0 && data != mEnteredLightingAreas[0])
        {
            mEnteredLightingAreas.Remove(data);
            return;
        }
        mEnteredLightingAreas.Remove(data);
        //如果没有区域则自动fadeout
        if (mEnteredLightingAreas.Count > 0)
        {
            SetLightingChange(mEnteredLightingAreas[0]);
            return;
        }
        SetLightingChange(defaultLighting);
    }

    /// <summary>
    /// Asking for the current target again is ignored, so repeated triggers do not restart a fade.
    /// Otherwise the present values, possibly mid-fade, become the new start and the clock
    /// restarts; a running coroutine reads these fields, so no second one is started.
    /// </summary>
    void SetLightingChange(AreaLightSettings data)
    {
        if (mTargetSetting != null && mTargetSetting == data)
        {
            return;
        }
        mTargetSetting = data;
        mStartLightColor = mMainLight.color;
        mStartLightIntensity = mMainLight.intensity;
        mStartAmbientColor = RenderSettings.ambientLight;
        mStartAmbientIntensity = RenderSettings.ambientIntensity;
        mFadeLength = data.fadeTime;
        mStartTime = Time.time;

        if (!mIsChanging)
        {
            StartCoroutine(LightFading());
        }
    }

    IEnumerator LightFading()
    {
        mIsChanging = true;
        float lerp = 0;
        while (Time.time - mStartTime < mFadeLength && mTargetSetting != null)
        {
            // With fadeTime 2, after 0.5 seconds lerp is 0.25.
            lerp = (Time.time - mStartTime) / mFadeLength;
            mMainLight.color = Color.Lerp(mStartLightColor, mTargetSetting.lightColor, lerp);
            mMainLight.intensity = Mathf.Lerp(mStartLightIntensity, mTargetSetting.lightIntensity, lerp);
            RenderSettings.ambientLight = Color.Lerp(mStartAmbientColor, mTargetSetting.ambientColor, lerp);
            RenderSettings.ambientIntensity = Mathf.Lerp(mStartAmbientIntensity, mTargetSetting.ambientIntensity, lerp);
            yield return new WaitForEndOfFrame();
        }

        // The loop exits before lerp reaches 1, so the exact target is applied here; a fadeTime of
        // 0 or less skips the loop and applies it at once.
        if (mTargetSetting != null)
        {
            mMainLight.color = mTargetSetting.lightColor;
            mMainLight.intensity = mTargetSetting.lightIntensity;
            RenderSettings.ambientLight = mTargetSetting.ambientColor;
            RenderSettings.ambientIntensity = mTargetSetting.ambientIntensity;
        }
        mIsChanging = false;
    }
}
