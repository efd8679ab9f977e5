/*
 * Presents the trial-ground activity entry, basing its state on the time left on the first map
 * from Global.GetGuMuMapList. RequestServerInfo asks the server for that time. RefreshUI shows
 * either a done state or the remaining time with a join button. OnJoinBtnClick checks the feature
 * lock, the time left and the player's level range before running the NPC script.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using System.Collections.Generic;
using UnityEngine;

public class ActivityItemSLZD : ActivityItemBase
{
    public ActivityItemSLZD(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            RefreshUI(string.Empty);
        }
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        GameInstance.Game.SendRequestShiLianZhiDiTime();
    }
    public override void UpdateTime()
    {
        base.UpdateTime();
        if (requestTime.Day != Global.GetCorrectDateTime().Day)
        {
        }
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);

        List<int> shiLianMapList = Global.GetGuMuMapList();
        // Only the first map decides the time left. An empty list counts as no time left.
        long limitTime = shiLianMapList.Count > 0 ? Global.GetMapLimitTime(shiLianMapList[0]) : 0;
        bool b = limitTime <= 0;
        // reminTime is 1 while any time is left and 0 otherwise. The base class uses it as the
        // remaining-count value.
        reminTime = b ? 0 : 1;


        if (b)
        {
            JoinBtn.gameObject.SetActive(false);
            ContentLb.text = Localization.Get("STR_YIWANCHENG5359");
            SetDoneState(true);
        }
        else
        {
            JoinBtn.gameObject.SetActive(true);
            JoinBtn.Text = Localization.Get("STR_QIANWANG78");

            // Wraps the label and the formatted seconds in bracketed colour codes, each closed
            // with [-].
            ContentLb.text = "[8DACC8]"+Localization.Get("STR_GUAJISHENGYU5360")+"[-]" + "[7ae47a]" + UIHelper.FormatSecs(limitTime) + "[-]";

            SetDoneState(false);
        }
    }

    public override void OnJoinBtnClick()
    {
        // The feature lock is checked before the base click handler, so a locked feature does
        // nothing at all.
        if(Global.IsForbidFun( (int)GongNengIDs.ShiLianZhiDi, true) )
            return;

        base.OnJoinBtnClick();

        int minLevel = 0;
        int maxLevel = 0;

        Dictionary<int, int> shiLianLevelLimit = Global.GetGuMuMapLevelLimit();
        var e = shiLianLevelLimit.GetEnumerator();

        int myLevel = Global.Data.roleData.Level;
        // Scans every level range. If several ranges contain the player's level, the last one
        // enumerated wins. If none does, both bounds stay 0 and the two level checks below are
        // skipped.
        while (e.MoveNext())
        {
            if (myLevel >= e.Current.Key && myLevel <= e.Current.Value)
            {
                minLevel = e.Current.Key;
                maxLevel = e.Current.Value;
            }
        }

        List<int> shiLianMapList = Global.GetGuMuMapList();
        long limitTime = shiLianMapList.Count > 0 ? Global.GetMapLimitTime(shiLianMapList[0]) : 0;
        // Repeats the RefreshUI calculation so a click is refused once the time has run out, even
        // if the label is out of date.
        if (limitTime <= 0)
        {
            Super.HintMainText(Localization.Get("STR_JINRIYIWUJINRU5114"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (maxLevel > 0 && myLevel > maxLevel)
        {
            Super.HintMainText(Localization.Get("STR_CHAOCHUSHILIANZUIDA5333"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (minLevel > 0 && myLevel < minLevel)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZU5278"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        ShiLianZhiDiLogic.SpriteRunNPCScript(-1, 800);
    }
}
