/*
 * Lays items on an arc and turns the outer ring (waiHuan) that holds them by drag, snap and click.
 * SetItemPosition places the items and sets the rotation limits. HandleDragMsg, fed by the static
 * DragComponent.onDrag event, moves waiHuanTargetZ during a drag and snaps to a multiple of Angle
 * when the drag ends. Each frame, Update either follows a click tween started by SetRotateAngle or
 * springs the ring toward waiHuanTargetZ, and asks FuBenBaseUILogic.Instance to refresh item
 * angles. Euler z values above 180 are read as z - 360.
 */
using System;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class RotateList : MonoBehaviour
{
    public delegate void OnRotateEnd(float angle);
    public Transform waiHuan;
    public TweenRotation waiHuanTweenRoatation;
    public bool IsPlayWaiHuanTween = false;
    /// <summary>
    /// Target angles that the spring in WaiHuanRotation pulls the ring toward, with only z used.
    /// Drag, snap, click and SetItemPosition all write it.
    /// </summary>
    public Vector3 waiHuanTargetZ;
    public bool IsStart = false;
    /// <summary>
    /// Clamp limits for z during a drag; SetItemPosition replaces them with plus or minus
    /// (half-span + 5).
    /// </summary>
    public int MaxRotation = 180;
    public int MinRotation = -180;
    /// <summary>
    /// Divides the horizontal drag delta to give degrees of rotation.
    /// </summary>
    public float rate = 1;
    public float strength = 10f;
    /// <summary>
    /// Degrees per second used to time the snap tween after a drag, so duration is distance /
    /// huiTanSpeed.
    /// </summary>
    public float huiTanSpeed = 10f;
    /// <summary>
    /// While IsStart is false, frame time is divided by this value, so the default of 2 springs at
    /// half speed.
    /// </summary>
    public float StartSpeed = 2;

    /// <summary>
    /// 点击旋转
    /// </summary>
    public bool isClickRotate = false;
    public float ClickRotateAnagle = 0;
    public float ClickRotateDuration = 0.3f;
    public int ItemAngle = 0;

    public GameObject Prefab;
    public float Radius;
    public float Angle;
    public static OnRotateEnd onRotateEnd;
    /// <summary>
    /// Resolved through the current FuBenBaseUILogic and null when there is none.
    /// </summary>
    public static RotateList Instance
    {
        get
        {
            if (FuBenBaseUILogic.Instance != null)
            {
                return FuBenBaseUILogic.Instance.RotateListInstance;
            }
            return null;
        }
    }

    void Awake()
    {
        // waiHuan must carry a TweenRotation; every rotation path uses this cached tween.
        waiHuanTweenRoatation = waiHuan.GetComponent<TweenRotation>();
    }

    /// <summary>
    /// 设置列表项坐标/角度
    /// </summary>
    /// <param name="itemList"></param>
    /// <param name="idx"></param>
    public void SetItemPosition(ListView<GameObject> itemList, int idx = 0)
    {
        // Integer division halves the count before scaling. With 5 items at Angle 20, max is 40
        // and offset is -130, so the items sit at -130, -110, -90, -70 and -50. The item at idx
        // gets ring rotation -90 minus its angle (0 for index 2, 40 for index 0), which turns it
        // to -90. The limits become ±45, and every item starts hidden.
        float max = itemList.Count / 2 * Angle;
        float offset = -90f - max;
        for (int i = 0; i < itemList.Count; i++)
        {
            float tempAngle = offset + (i) * Angle;
            if (i == idx)
            {
                waiHuanTargetZ = new Vector3(0, 0, -90 - tempAngle);
                waiHuan.transform.localRotation = Quaternion.Euler(waiHuanTargetZ);
            }
            float x = Radius * Mathf.Cos(tempAngle * Mathf.Deg2Rad);
            float y = Radius * Mathf.Sin(tempAngle * Mathf.Deg2Rad);
            itemList[i].transform.localPosition = new Vector3(x, y);
            itemList[i].GetComponentInChildren<FuBenItem>().ItemAngle = (int)tempAngle;
            itemList[i].SetActive(false);
        }

        MinRotation = (int)(-max - 5);
        MaxRotation = (int)(max + 5);
    }

    void Start()
    {
        // Subscribes to the static drag event; OnDestroy removes the handler so a destroyed list
        // is no longer called.
        DragComponent.onDrag += HandleDragMsg;
        if (FuBenBaseUILogic.Instance != null)
        {
            FuBenBaseUILogic.Instance.UpdateItemListAngle();
        }
    }
    void RotateEnd()
    {

    }

    /// <summary>
    /// 拖拽消息回调
    /// </summary>
    /// <param name="dragStart"></param>
    /// <param name="dragEnd"></param>
    /// <param name="delta"></param>
    void HandleDragMsg(bool dragStart, bool dragEnd, Vector2 delta)
    {
        //拖拽结束
        if (dragEnd && FuBenBaseUILogic.Instance != null && !FuBenBaseUILogic.Instance.IsOpenDlg)
        {
            WaiHuanDragEnd();
        }
        //拖拽中
        else if (dragStart == false)
        {
            // During a drag, any snap tween is stopped and only the target moves: delta.x/rate
            // degrees are added to the normalised z, then clamped. For example, with rate 1, a z
            // of 350 read as -10 plus a delta of 15 gives 5. The spring in Update then turns the
            // ring.
            waiHuanTweenRoatation.enabled = false;
            float angle = delta.x / rate;
            Vector3 angles = waiHuan.transform.localEulerAngles;
            if (angles.z > 180)
            {
                angles.z -= 360;
            }
            angles.z += angle;
            angles.z = angles.z > MaxRotation ? MaxRotation : angles.z;
            angles.z = angles.z < MinRotation ? MinRotation : angles.z;
            waiHuanTargetZ = angles;
        }
    }

    /// <summary>
    /// 外环拖拽结束
    /// </summary>
    private void WaiHuanDragEnd()
    {
        Vector3 currEuler = waiHuan.transform.localRotation.eulerAngles;
        if (currEuler.z > 180)
        {
            currEuler.z -= 360;
        }
        // C# % keeps the sign of z, so offset lies in (-Angle, Angle). With Angle 20, z 33 gives
        // 13, which is past half, so the ring goes to 40 over 7/huiTanSpeed s. z 5 returns to 0, z
        // -33 gives -13 and goes to -40, and z -5 returns to 0.
        float offset = currEuler.z % Angle;//偏移
        waiHuanTweenRoatation.from = currEuler;
        if (offset > Angle / 2)
        {
            waiHuanTweenRoatation.to = currEuler + new Vector3(0, 0, (Angle - offset));
            waiHuanTweenRoatation.duration = (Angle - offset) / huiTanSpeed;
        }
        else if (offset >= 0)
        {
            waiHuanTweenRoatation.to = currEuler - new Vector3(0, 0, (offset));
            waiHuanTweenRoatation.duration = (offset) / huiTanSpeed;
        }
        else if (offset < -Angle / 2)
        {
            waiHuanTweenRoatation.to = currEuler - new Vector3(0, 0, (Angle + offset));
            waiHuanTweenRoatation.duration = Mathf.Abs(Angle + offset) / huiTanSpeed;
        }
        else if (offset <= 0)
        {
            waiHuanTweenRoatation.to = currEuler + new Vector3(0, 0, (-offset));
            waiHuanTweenRoatation.duration = Mathf.Abs((offset)) / huiTanSpeed;
        }
        // The target matches the tween end so the spring does not pull the ring away once the
        // tween stops.
        waiHuanTargetZ = waiHuanTweenRoatation.to;
        waiHuanTweenRoatation.PlayForward();
    }

    void Update()
    {
        if (isClickRotate)
        {
            RotateAngle();
        }
        else
        {
            WaiHuanRotation();
        }
    }

    /// <summary>
    /// 点击旋转
    /// </summary>
    public void RotateAngle()
    {
        // While a click tween runs, this only refreshes item angles; the tween itself moves the
        // ring.
        Vector3 rotationA = waiHuan.localRotation.eulerAngles;
        if (rotationA.z > 180)
        {
            rotationA.z -= 360;
        }
        if (FuBenBaseUILogic.Instance != null)
        {
            FuBenBaseUILogic.Instance.UpdateItemListAngle();
        }
    }

    /// <summary>
    /// 设置旋转角度
    /// </summary>
    /// <param name="ItemAngle"></param>
    /// <param name="cb"></param>
    public void SetRotateAngle(int ItemAngle, System.Action cb)
    {
        // Tweens the ring from its current z to FuBenItem.CenterAngle - ItemAngle over
        // ClickRotateDuration. The finish handler is added one-shot: it runs cb, then clears
        // isClickRotate, which hands Update back to the spring. waiHuanTargetZ is set to the end
        // angle so the spring then holds the ring there.
        ClickRotateAnagle = ItemAngle;
        isClickRotate = true;

        Vector3 rotationA = waiHuan.localRotation.eulerAngles;
        if (rotationA.z > 180)
        {
            rotationA.z -= 360;
        }

        waiHuanTweenRoatation.from = rotationA;

        rotationA.z = FuBenItem.CenterAngle - ItemAngle;
        waiHuanTweenRoatation.to = rotationA;
        EventDelegate.Add(waiHuanTweenRoatation.onFinished, () =>
        {
            cb();
            isClickRotate = false;
        }, true);
        waiHuanTargetZ = rotationA;
        waiHuanTweenRoatation.duration = ClickRotateDuration;
        waiHuanTweenRoatation.PlayForward();
    }
    /// <summary>
    /// 外环旋转
    /// </summary>
    protected virtual void WaiHuanRotation()
    {
        // While any tween plays, the spring stays off and only item angles refresh.
        if (waiHuanTweenRoatation.enabled)
        {
            if (FuBenBaseUILogic.Instance != null)
            {
                FuBenBaseUILogic.Instance.UpdateItemListAngle();
            }
            return;
        }
        float deltaTime = RealTime.deltaTime;
        if (!IsStart)
        {
            deltaTime /= StartSpeed;
        }
        Vector3 angles = waiHuan.transform.localEulerAngles;
        if (angles.z > 180)
        {
            angles.z -= 360;
        }

        Vector3 tempV = NGUIMath.SpringLerp(angles, waiHuanTargetZ, strength, deltaTime);
        // Within 0.1 squared distance of the target the ring is not written, so it rests just
        // short of the target and item angles are not refreshed.
        if ((tempV - waiHuanTargetZ).sqrMagnitude < 0.1f)
        {
            return;
        }
        waiHuan.transform.localEulerAngles = tempV;
        // Item angles refresh only while the window is open.
        if (FuBenBaseUILogic.Instance != null && FuBenBaseUILogic.Instance.isOpen())
        {
            FuBenBaseUILogic.Instance.UpdateItemListAngle();
        }
    }

    void OnDestroy()
    {
        DragComponent.onDrag -= HandleDragMsg;
    }
}
