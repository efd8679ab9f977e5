#region
using System;
#endregion
using UnityEngine;

/// <summary>
/// 圆圈转动组
/// </summary>
public class CircleControlGroup : IDisposable
{
    /// <summary>
    /// Items sit on a circle of radius halfLine, spaced deltaAngle degrees apart, counting down
    /// from maxAngle.
    /// </summary>
    public float halfLine = 100; //半径
    public float deltaAngle = 30; //角度差
    public float minAngle; //最小角度
    public float maxAngle = 360; //最大角度
    public float lastAngle; // 最小角度的上一个点角度
    public GameObject parent;
    public GameObject item;
    private int maxNum; // 生成的item最大数量小于角度的等分数
    private int nextIndex; // 需要数据初始化的index
    public TweenRotation circlRota;
    private UIEventListener.FloatDelegate initAction;

    public int MaxNum { get { return maxNum; } }

    /// <summary>
    /// 需要内部调用初始化函数指针
    /// </summary>
    /// <param name="action"></param>
    public void InitAction(UIEventListener.FloatDelegate action)
    {
        initAction = action;
    }

    /// <summary>
    /// 设置item角度以及数据初始化
    /// 
    /// 外部调用
    /// </summary>
    public void InitControl(bool init = true)
    {
        // With the defaults, (360 - 0) / 30 = 12 items.
        maxNum = Mathf.RoundToInt((maxAngle - minAngle) / deltaAngle);
        nextIndex = maxNum / 2 + 1;
        int count = parent.transform.childCount;
        // Existing children are reused and new ones are only added, so surplus children beyond
        // maxNum are left untouched.
        for (int i = 0; i < maxNum; i++)
        {
            GameObject childObj = null;
            if (i < count)
            {
                Transform tran = parent.transform.GetChild(i);
                if (tran != null)
                {
                    childObj = tran.gameObject;
                }

            }
            else
            {
                childObj = NGUITools.AddChild(parent, item);
            }
            if (childObj != null)
            {
                childObj.SetActive(true);
                if (init)
                {
                    // The item at index i is placed at maxAngle - deltaAngle*(i+1): with the
                    // defaults, 330, 300, … down to 0.
                    float newAngle = maxAngle - deltaAngle * (i + 1);
                    SetAngle(childObj, newAngle);
                }
                // The data index is centred on the middle item: with 12 items, the indices run
                // from -6 to 5.
                Init(childObj, i - maxNum / 2);
            }
        }
    }

    /// <summary>
    /// 设置角度
    /// </summary>
    /// <param name="go"></param>
    /// <param name="nextAngle"></param>
    private void SetAngle(GameObject go, float nextAngle)
    {
        float radian = nextAngle * Mathf.PI / 180;
        float x = Mathf.Cos(radian) * halfLine;
        float y = Mathf.Sin(radian) * halfLine;
        // With a TweenRotation present, the position is tweened through its 'to' field instead of
        // being set directly.
        var rota = go.GetComponent<TweenRotation>();
        if (rota != null)
        {
            rota.to = new Vector3(x, y, 0);
            rota.PlayForward();

        }
        else
        {
            go.transform.localPosition = new Vector3(x, y, 0);
        }

    }

    /// <summary>
    /// 以中间位置为基准，点击左右两边的Control转到中间位置
    /// 
    /// 外部调用    动画回调由外部提供
    /// </summary>
    public void MoveToTarget(float duration = 0.3f, EventDelegate.Callback callBack = null, bool isLeft = true)
    {
        // A local deltaAngle shadows the field; its sign sets the direction of turn, and each
        // child is rotated by the opposite amount so its icon stays upright.
        float deltaAngle = isLeft ? this.deltaAngle : -this.deltaAngle;
        if (parent == null)
        {
            return;
        }
        // Before the ring turns, the child at the end it turns away from is moved to the next free
        // angle at the other end and given new data.
        CheckPoint(isLeft);
        if (circlRota != null)
        {
            // A running tween is pushed to its end in 0.001 seconds, so the new 'from' value is
            // read from a settled angle.
            if (circlRota.isActiveAndEnabled)
            {
                circlRota.duration = 0.001f;
                circlRota.PlayForward();
            }
            Vector3 ringAngle = circlRota.transform.localEulerAngles;
            circlRota.from = ringAngle;
            circlRota.to = new Vector3(ringAngle.x, ringAngle.y, ringAngle.z + deltaAngle);
            circlRota.duration = duration;
            circlRota.enabled = true;
            if (callBack != null)
            {
                // Callbacks are added and never removed, so each call with a callback adds one
                // more handler to onFinished.
                EventDelegate.Add(circlRota.onFinished, callBack);
            }

            #region 子对象逆向旋转

            int count = parent.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform tran = parent.transform.GetChild(i);
                if (tran != null)
                {
                    GameObject childObj = tran.gameObject;
                    if (childObj == null)
                    {
                        continue;
                    }
                    // This assumes every child has at least one child of its own; GetChild(0)
                    // throws otherwise.
                    GameObject petObj = childObj.transform.GetChild(0).gameObject;
                    if (petObj == null)
                    {
                        continue;
                    }
                    TweenRotation rota = petObj.GetComponent<TweenRotation>();
                    if (rota != null)
                    {
                        if (rota.isActiveAndEnabled)
                        {
                            rota.duration = 0.001f;
                            rota.PlayForward();
                        }
                        Vector3 petAngle = petObj.transform.localEulerAngles;
                        rota.from = petAngle;
                        rota.to = new Vector3(petAngle.x, petAngle.y, petAngle.z - deltaAngle);
                        rota.duration = duration;
                        rota.enabled = true;
                        rota.PlayForward();
                    }
                }
            }

            #endregion
            circlRota.PlayForward();
        }
    }

    /// <summary>
    /// 旋转结束后角度还原
    /// </summary>
    public void Reset(bool notInit = true)
    {
        // Returns the recycling angle to its start, so the next CheckPoint again places an item at
        // minAngle - deltaAngle.
        lastAngle = minAngle;
        if (parent == null)
        {
            return;
        }

        if (circlRota != null && circlRota.isActiveAndEnabled)
        {
            circlRota.to = Vector3.zero;
            circlRota.duration = 0.001f;
            circlRota.PlayForward();
        }
        else if (circlRota != null)
        {
            circlRota.transform.localEulerAngles = Vector3.zero;
        }

        #region 子对象逆向旋转还原
        int count = parent.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform tran = parent.transform.GetChild(i);
            if (tran != null)
            {
                GameObject childObj = tran.gameObject;
                if (childObj == null)
                {
                    continue;
                }
                GameObject petObj = childObj.transform.GetChild(0).gameObject;
                if (petObj == null)
                {
                    continue;
                }
                TweenRotation rota = petObj.GetComponent<TweenRotation>();
                if (rota != null && rota.isActiveAndEnabled)
                {
                    rota.to = Vector3.zero;
                    rota.duration = 0.001f;
                    rota.PlayForward();
                }
                else
                {
                    petObj.transform.localEulerAngles = Vector3.zero;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 位置检测，判断图标是否移至最开始或者最末尾
    /// </summary>
    private void CheckPoint(bool isLeft)
    {
        int count = parent.transform.childCount;
        // Throws when the parent has no children; MoveToTarget is meant to run only after
        // InitControl has filled the ring. The children run from the highest angle to the lowest.
        Transform tran = parent.transform.GetChild(isLeft ? 0 : count - 1);
        if (tran == null)
        {
            return;
        }
        GameObject petObj = tran.GetChild(0).gameObject;
        TweenRotation rota = null;
        if (petObj != null)
        {
            rota = petObj.GetComponent<TweenRotation>();
        }
        if (rota != null && rota.isActiveAndEnabled)
        {
            rota.duration = 0.001f;
            rota.PlayForward();
        }
        // lastAngle is the lowest item's angle. A left turn puts the highest item one slot below
        // it: starting from 0 with a step of 30, -30, -60, and so on. A right turn puts the lowest
        // item one slot above the highest and raises lastAngle by a step.
        lastAngle = isLeft ? lastAngle - deltaAngle : lastAngle + deltaAngle;
        SetAngle(tran.gameObject, isLeft ? lastAngle : lastAngle + deltaAngle * (maxNum - 1));
        // Every item recycled to the low end gets the same nextIndex, the one after the last item,
        // and to the high end the one before the first; neither is advanced here, so the init
        // callback has to work out the data from the object itself.
        Init(tran.gameObject, isLeft ? nextIndex : nextIndex - maxNum - 1);
        // Moving it to the end it now holds keeps the siblings in angle order for the next call.
        if (isLeft)
            tran.SetAsLastSibling();
        else
            tran.SetAsFirstSibling();
    }

    private void Init(GameObject obj, int index)
    {
        if (initAction != null)
        {
            initAction(obj, index);
        }
    }

    public void Dispose()
    {
        parent = null;
        item = null;
        initAction = null;
    }
}
