/*
 * Plays a timed camera move toward and away from a target. When the component is enabled it
 * records the camera's distance and direction from the target point and builds a five-key curve of
 * distance over time. Each frame it places the camera along that fixed direction at the curve's
 * distance. A run ends when the component is disabled, either by Update at the end or from
 * outside, and OnDisable then puts the camera back at the recorded distance.
 */
using UnityEngine;

/// <summary>
/// 用来二次跳的动画
/// </summary>
[RequireComponent(typeof(Camera))]
public class JumpingCameraAnimation : MonoBehaviour
{
    /// <summary>
    /// Only used as int constants for Keyframe.tangentMode; several names share one value, so the
    /// names are not distinct states.
    /// </summary>
    private enum TangentMode
    {
        Auto = 10,
        FreeSmooth = 0,
        Flat = 0,
        Broken = 1,
        LeftTangent_Free = 1,
        LeftTangent_Linear = 257,
        LeftTangent_Constant = 273,
        RightTangent_Free = 1,
        RightTangent_Linear = 65537,
        RightTangent_Constant = 69633,
    };

    public Transform m_targetTransform;
    public Vector3 m_targetTransformOffset = new Vector3(0f, 1f, 0f);

    public float m_firstStepDistance = 1f;
    public float m_firstStepDuration = 0.5f;
    public float m_secondStepDistance = 1f;
    public float m_secondStepDuration = 0.5f;
    public float m_thirdStepDistance = 1f;
    public float m_thirdStepDuration = 1f;
    public float m_backToNormalDuration = 0.5f;

    private float m_elapsed;
    private bool m_isStartAnimation;
    /// <summary>
    /// Distance from the target point, keyed by seconds since enable; rebuilt on every enable.
    /// </summary>
    AnimationCurve m_curve = new AnimationCurve();
    float m_originalDistanceToTarget = 1f;
    float m_animationTotalTime;
    /// <summary>
    /// Unit vector from the target point to the camera, fixed at enable so the camera moves along
    /// one line even if the target later turns.
    /// </summary>
    private Vector3 m_targetToCameraDirWhenStart = Vector3.zero;

    void Update()
    {
        if (m_isStartAnimation)
        {
            // The curve is evaluated before m_elapsed advances, so the first frame puts the camera
            // at the starting distance.
            float distanceToTarget = CalcuteDistanceToTarget(m_elapsed);
            SetCameraPositionByDistanceToTarget(distanceToTarget, m_targetToCameraDirWhenStart);

            m_elapsed += Time.deltaTime;
            if (m_elapsed > m_animationTotalTime)
            {
                // Disabling fires OnDisable, which snaps the camera back to the original distance.
                this.enabled = false;
            }
        }
    }

    void OnEnable()
    {
        if (m_targetTransform != null)
        {
            m_isStartAnimation = true; 
            // This must be set before InitCurveKey, which uses it for the first and last keys.
            // Example: target at the origin, offset (0,1,0) and camera at (0,1,-5) give distance 5
            // and direction (0,0,-1); the default fields then give keys 5 at 0s, 1 at 0.5s, 1 at
            // 1s, 1 at 2s and 5 at 2.5s, so the total time is 2.5s.
            m_originalDistanceToTarget = Vector3.Distance(GetTargetPositionWithOffset(), this.transform.position);
            m_targetToCameraDirWhenStart = (this.transform.position - GetTargetPositionWithOffset()).normalized;
            m_elapsed = 0f;
            m_animationTotalTime = InitCurveKey();
        }
        else
        {
            // m_isStartAnimation stays false, so the OnDisable this triggers returns without
            // moving the camera.
            this.enabled = false;
            Debug.LogError("没有目标对象");
        } 
    }

    void OnDisable()
    {
        if (!m_isStartAnimation) return;
        m_isStartAnimation = false;
        m_elapsed = 0f;
        SetCameraPositionByDistanceToTarget(m_originalDistanceToTarget, m_targetToCameraDirWhenStart);
    }

    private float InitCurveKey()
    {
        Keyframe kf0 = new Keyframe(0f, m_originalDistanceToTarget);
        // 257 | 65537 gives 65793, the same mode set on all five keys.
        kf0.tangentMode = (int)TangentMode.LeftTangent_Linear | (int)TangentMode.RightTangent_Linear;//设置为直线
        Keyframe kf1 = new Keyframe(m_firstStepDuration, m_firstStepDistance);
        kf1.tangentMode = (int)TangentMode.LeftTangent_Linear | (int)TangentMode.RightTangent_Linear;
        Keyframe kf2 = new Keyframe(m_firstStepDuration + m_secondStepDuration, m_secondStepDistance);
        kf2.tangentMode = (int)TangentMode.LeftTangent_Linear | (int)TangentMode.RightTangent_Linear;
        Keyframe kf3 = new Keyframe(m_firstStepDuration + m_secondStepDuration + m_thirdStepDuration, m_thirdStepDistance);
        kf3.tangentMode = (int)TangentMode.LeftTangent_Linear | (int)TangentMode.RightTangent_Linear;
        // The last key is the starting distance, so a run that completes ends where it began.
        Keyframe kf4 = new Keyframe(m_firstStepDuration + m_secondStepDuration + m_thirdStepDuration + m_backToNormalDuration, m_originalDistanceToTarget);
        kf4.tangentMode = (int)TangentMode.LeftTangent_Linear | (int)TangentMode.RightTangent_Linear;
        Keyframe[] kfs = new Keyframe[] { kf0, kf1, kf2, kf3, kf4 };
        m_curve.keys = kfs;
        return kf4.time;
    }

    private float CalcuteDistanceToTarget(float time)
    {
        float distanceToTarget = m_curve.Evaluate(time);
        return distanceToTarget;
    }

    private void SetCameraPositionByDistanceToTarget(float distanceToTarget, Vector3 dirToTarget)
    {
        // The target position is read live, so the camera follows a moving target while its
        // direction stays as recorded at enable.
        transform.position = GetTargetPositionWithOffset() + dirToTarget * distanceToTarget;
    }

    private Vector3 GetTargetPositionWithOffset()
    {
        if (m_targetTransform != null)
        {
            return m_targetTransform.position + m_targetTransformOffset;
        }
        else
        {
            // Without a target, the offset alone is used as a world position.
            return m_targetTransformOffset;
        }
    }
}
