/*
 * Drives one selectable boss cell in a grid. SetState records the state and toggles the gray icon
 * and the lock overlay together, while the other widgets and the data field are left for callers
 * to set.
 */
using UnityEngine;

public class ActivityLieMoHunterItemUI : MonoBehaviour
{
    public enum HunterItemState
    {
        Normal,
        Locked
    }
    public GameObject selectObj;
    public ShowNetImage icon;     //显示头像的地方
    public UILabel bossName;        //BOSS名字
    public GameObject tip;          //提示
    public GameObject die;          //已被击杀
    public GameObject lockGo;       //解锁

    /// <summary>
    /// Starts as Locked, but the widgets are not updated until SetState is first called.
    /// </summary>
    private HunterItemState mState = HunterItemState.Locked;
    public HunterItemState State
    {
        get { return mState; }
    }

    /// <summary>
    /// Both states hide the kill marker; Normal removes the gray icon and the lock, and Locked
    /// applies both.
    /// </summary>
    public void SetState(HunterItemState state)
    {
        mState = state;
        switch (state)
        {
            case HunterItemState.Normal:
                icon.ToGrayBitmap = false;
                die.SetActive(false);
                lockGo.SetActive(false);
                break;
            case HunterItemState.Locked:
                icon.ToGrayBitmap = true;
                die.SetActive(false);
                lockGo.SetActive(true);
                break;
        }
    }

    public ActivityAllVO data;
}
