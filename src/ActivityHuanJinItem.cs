/*
 * Boss-list entry widget for the activity window. It holds the entry's widgets and its activity
 * record, and switches between a normal look and a locked look. The list window assigns data,
 * calls SetState, and reads State to decide what clicks and red dots do.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class ActivityHuanJinItem : MonoBehaviour {

    public enum HuanJinItemState
    {
        Normal,
        Locked
    }

    public GameObject selectObj;
    public ShowNetImage icon;//模型图片

    public UILabel bossName;//boss名称
    public GameObject tip;//红点
    public GameObject die;//死亡状态
    public GameObject lockGo;//未开放

    /// <summary>
    /// Starts as Locked, so an entry whose SetState was never called reports Locked.
    /// </summary>
    private HuanJinItemState mState = HuanJinItemState.Locked;
    public HuanJinItemState State
    {
        get { return mState; }
    }

    public ActivityAllVO data;

    /// <summary>
    /// Both states hide the death marker; only Locked greys the icon and shows the lock overlay.
    /// </summary>
    public void SetState(HuanJinItemState state)
    {
        mState = state;
        switch (state)
        {
            case HuanJinItemState.Normal:
                {
                    icon.ToGrayBitmap = false;
                    this.die.SetActive(false);
                    this.lockGo.SetActive(false);

                    break;
                }
            case HuanJinItemState.Locked:
                {
                    icon.ToGrayBitmap = true;
                    this.die.SetActive(false);
                    this.lockGo.SetActive(true);
                    break;
                }
        }
    }
}
