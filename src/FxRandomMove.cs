/*
 * Moves each child of this object along a wandering path around the parent's origin, with random
 * turns, vertical bobbing and a pull back toward the centre when a child strays too far.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 随机转向移动
/// </summary>
public class FxRandomMove : MonoBehaviour
{
    public float Speed = 1;

    public float RangeWidth;//范围
    public float RangeHigh;
    List<Transform> transNode;
    float per = 0.5f;//运动轨迹
    float[] randomAngle;
    float[] waiteTime;//等待时间
    float[] distance;//运动距离
    float anglerang = 180;//转向范围
    float AngleSpeed = 10;//转向速度

    public float UpDownSpeed = 1;
    Vector3 center;

    int index = 1;

    void OnEnable()
    {
        if (transNode == null)
        {
            transNode = new List<Transform>();
            // The child list and per-child arrays are built on the first enable only; later
            // enables reuse them.
            for (int i = 0; i < transform.childCount; i++)
            {
                transNode.Add(transform.GetChild(i));
            }
            randomAngle = new float[transNode.Count];
            waiteTime = new float[transNode.Count];
            distance = new float[transNode.Count];
        }

        for (int i = 0; i < transNode.Count; i++)
        {
            transNode[i].localPosition = Vector3.zero;
            transNode[i].rotation = Quaternion.Euler(Vector3.zero);
        }

        // The children were just reset, so the centre is always the local origin.
        center = transNode[0].localPosition;

        // Integer division: with 4 children d is 90, with 7 it is 51.
        float d = 360 / transNode.Count;

        for (int i = 0; i < transNode.Count; i++)
        {
            float e = Random.RandomRange(0, d);
            // Child i starts facing a random heading inside its own slice, e.g. child 2 of 4 gets
            // 180 to 270 degrees.
            transNode[i].Rotate(transNode[i].up, i * d + e, Space.World);
        }
    }
    void Update()
    {
        // Turn speed always follows Speed, so the starting value of 10 is overwritten every frame.
        AngleSpeed = Speed * 2;

        for (int i = 0; i < transNode.Count; i++)
        {
            transNode[i].Translate(transNode[i].forward * Random.Range(Speed / 2, Speed) * Time.deltaTime, Space.World);
            // The distance counter adds the nominal Speed, not the random step actually moved.
            distance[i] += Speed * Time.deltaTime;
            // Sine bobbing uses a phase offset of i·60 so children do not rise and fall together.
            transNode[i].Translate(transNode[i].up * RangeHigh * Mathf.Sin((Time.time + i * 60) * UpDownSpeed) * Time.deltaTime, Space.World);
            if (Vector3.Distance(transNode[i].localPosition, center) >= RangeWidth)
            {
                // Outside the range, the child turns at a rate proportional to the angle between
                // its heading and the centre.
                float angle = Vector3.Angle(center - transNode[i].localPosition, transNode[i].forward);
                transNode[i].Rotate(transNode[i].up, angle * AngleSpeed / 2 * Time.deltaTime, Space.World);
            }
            else
            {
                if (randomAngle[i] == 0)
                {
                    // A new random turn between −180 and 180 degrees is picked only when none is
                    // pending.
                    randomAngle[i] = Random.Range(-anglerang, anglerang);
                }

                if (randomAngle[i] != 0)
                {
                    transNode[i].Rotate(transNode[i].up, randomAngle[i] * AngleSpeed * Time.deltaTime, Space.World);
                    // The pending turn shrinks by the fraction AngleSpeed·deltaTime each frame, so
                    // the turn eases out.
                    randomAngle[i] -= randomAngle[i] * AngleSpeed * Time.deltaTime;
                }

                // After nominally travelling half of RangeWidth, the counter and the pending turn
                // are cleared, so the next frame picks a new turn.
                if (distance[i] > RangeWidth * per)
                {
                    distance[i] = 0;
                    randomAngle[i] = 0;
                }
            }
        }
    }
}
