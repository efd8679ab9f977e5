/*
 * Shows a system notice that scrolls right to left across its parent. One lazily created instance
 * is reparented and refilled on each call. Its tween carries the label past the left edge, and
 * AfterMove destroys it.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class SystemBroadCast : UserControl
{
    public TweenPosition tweenPos;
    public UILabel tipsContent;
    private static SystemBroadCast instance = null;

    public SystemBroadCast()
    {

    }

    void Start()
    {

    }

    /// <summary>
    /// 系统播报
    /// </summary>
    public static void ShowBroadCast(GameObject _parent, string _msg)
    {
        if (null == instance)
        {
            instance = U3DUtils.NEW<SystemBroadCast>("SystemNotice/SystemNotice");
        }
        U3DUtils.AddChild(_parent.gameObject, instance.gameObject);
        instance.InitTextLbl(_msg);
    }

    private void InitTextLbl(string _str)
    {
        tipsContent.text = _str;
        
        MoveText();
    }

    private void MoveText()
    {
        // The end point lies 200 units left of the origin plus the label width, so the whole text
        // leaves view; a width of 450 gives -650.
        float _toX = -200 - tipsContent.width;
        tweenPos.from = new Vector3(200, 0, 0);
        tweenPos.to = new Vector3(_toX, 0, 0);
        // Longer text scrolls longer. NGUI widget width is an int, so the division drops the
        // remainder: a width of 450 gives 9 + 4 = 13 seconds.
        tweenPos.duration = 9f + tipsContent.width / 100;
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
    }

    public void AfterMove()
    {
        Destroy(this.gameObject);
    }
}
