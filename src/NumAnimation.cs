/*
 * Rolls a vertical digit strip with a TweenPosition, in steps of 31 units per digit, so digit n
 * sits at y = n*31 and y = 310 marks one full turn of ten digits. SetTarget starts a roll to a
 * digit, while values that arrive during a roll are queued in nums, and Update starts the next one
 * once the strip is idle. Rolling to an equal or smaller digit first runs up to destination.
 * OnRollCompleted then snaps the strip back to origin and rolls up to the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumAnimation : MonoBehaviour {

    public Vector3 origin = new Vector3(-70, 0, 0);
    public Vector3 destination = new Vector3(-70, 310, 0);

    int[] testArra = new int[] { 5, 3, 7, 8, 4, 8 };
    /// <summary>
    /// Seconds per digit step; rolling from 2 to 7 takes 0.5 seconds.
    /// </summary>
    float duration = 0.1f;
    TweenPosition tweenPosition;
    Transform myTrans;
    List<long> nums = new List<long>();
    long targetNum;
    long curNum;
    Vector3 target;
    bool isAnim;


    void Awake()
    {
        InitAnimConponent();
    }

    void Update()
    {
        // At most one queued value starts per frame, and only while no roll is running.
        if (!isAnim && nums != null && nums.Count > 0)
        {
            long nextTarget = nums[0];
            SetTarget(nextTarget);
            nums.RemoveAt(0);
        }
    }

    void InitAnimConponent()
    {
        if (tweenPosition == null)
        {
            tweenPosition = GetComponent<TweenPosition>();
        }
        if (nums == null)
        {
            nums = new List<long>();
        }
        else
        {
            nums.Clear();
        }
        isAnim = false;
        myTrans = transform;
        curNum = 0;
        targetNum = 0;
        target = origin;
        tweenPosition.duration = duration * (targetNum - curNum);
        // OnRollCompleted is bound by name, with this GameObject as its argument, and runs each
        // time the tween finishes.
        EventDelegate ed = new EventDelegate(this, "OnRollCompleted");
        ed.parameters[0] = new EventDelegate.Parameter();
        ed.parameters[0].obj = this.gameObject;
        tweenPosition.onFinished.Add(ed);
    }

    void OnRollCompleted(Object obj)
    {
        // The digit is recovered from the target height; for example, y 217 gives 7.
        curNum = (int)(target.y / 31);
        // On reaching the top, the strip wraps to 0 and rolls up to targetNum, leaving isAnim true
        // until that second tween ends.
        if (myTrans.localPosition.y >= 310)
        {
            myTrans.transform.localPosition = origin;
            curNum = 0;
            target = new Vector3(origin.x, targetNum * 31, 0);
            tweenPosition.ResetToBeginning();
            tweenPosition.enabled = true;
            tweenPosition.from = new Vector3(origin.x, curNum * 31, 0);
            tweenPosition.to = target;
            tweenPosition.duration = duration * (targetNum - curNum);
            tweenPosition.PlayForward();
            return;
        }
        isAnim = false;
    }
    public void SetTarget(long num, bool forceUpdate = false)
    {
        if (isAnim)
        {
            // Values already queued move to the end, so repeated equal updates play once.
            nums.Remove(num);
            nums.Add(num);
            return;
        }
        // Landing on the digit already shown is skipped unless forceUpdate is set.
        if (curNum == num && !forceUpdate)
        {
            return;
        }
        isAnim = true;
        targetNum = num;
        // From 7 to 3, the strip rolls to 310 in 0.3 seconds, then wraps from 0 to 3 in another
        // 0.3 seconds.
        if (targetNum <= curNum)
        {
            target = destination;
        }
        else
        {
            target = new Vector3(origin.x, num * 31, 0);
        }
        tweenPosition.ResetToBeginning();
        tweenPosition.from = new Vector3(origin.x, curNum * 31, 0);
        tweenPosition.to = target;
        tweenPosition.duration = duration * (target.y / 31 - curNum);
        tweenPosition.enabled = true;
        tweenPosition.PlayForward();
    }
}
