/*
 * Shows an activity card whose time label and join button appear only while open, with the
 * not-open marker shown instead otherwise.
 */
using UnityEngine;

public class ActivityItemTT : ActivityItemBase
{
    public ActivityItemTT(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();

        TimeLb.gameObject.SetActive(isOpen);
        JoinBtn.gameObject.SetActive(isOpen);
        NotOpenObj.gameObject.SetActive(!isOpen);

    }

    public override void UpdateTime()
    {
        base.UpdateTime();
    }


    public override void RegHongDian()
    {

    }

    public override void UnRegHongDian()
    {

    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();

        OnItemClick();
    }

    /// <summary>
    /// Left empty, so refreshes never change this card's labels.
    /// </summary>
    public override void RefreshUI(string param = "")
    {
    }
}
