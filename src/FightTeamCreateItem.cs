//------------------------------------------------------
// Purpose: 帮会列表physicsItem
//------------------------------------------------------

using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using System.Collections.Generic;
using Server;
using Server.Data;
using AldaRix.GameFramework.Logic;

/// <summary>
/// One row in the guild list. Its public fields are set from outside, and itemData must be assigned
/// before SetStartWarState does anything.
/// </summary>
public class FightTeamCreateItem : MonoBehaviour
{
    public UILabel Item_Lbl_ID;
    public UILabel Lbl_TeamName;
    public UILabel Lbl_TeamLevel;
    public UILabel Lbl_MemberCount;

    public GameObject Applyed;
    public GameObject selectGo;

    public int ZhanMengId;

    private bool _ShenQing = false;
    /// <summary>
    /// Setting ShenQing also shows or hides the Applyed marker, so Applyed has to be assigned
    /// before the setter is used.
    /// </summary>
    public bool ShenQing
    {
        set
        {
            _ShenQing = value;
            Applyed.SetActive(value);
        }
        get
        {
            return _ShenQing;
        }
    }

    // 战盟砸旗按钮
    public UISprite StartWarSprite;

    // 战盟砸旗按钮刷新
    public void SetStartWarState()
    {
        if ((null == itemData) || (null == StartWarSprite))
        {
            return;
        }

        BangHuiRelationShip relationship = Global.Data.GetBangHuiRelationShip(itemData.BHID, itemData.ZoneID);
        // The sprite is shown for any relation other than none. The branches below then set
        // visibility from FightTeamListUILogic's war or alliance flag and choose the sprite: 01
        // for enemy, 02 for ex-enemy, 03 for war and 04 for union. Any other relation that is not
        // none stays visible and keeps its current sprite.
        StartWarSprite.gameObject.SetActive(relationship != BangHuiRelationShip.BANGHUI_RELATION_NO);
        if (relationship == BangHuiRelationShip.BANGHUI_RELATION_ENEMY)
        {
            StartWarSprite.gameObject.SetActive(FightTeamListUILogic.CanDeclareWar);
            StartWarSprite.spriteName = "ZhanMeng_DiDui01";
        }
        else if (relationship == BangHuiRelationShip.BANGHUI_RELATION_EXENEMY)
        {
            StartWarSprite.gameObject.SetActive(FightTeamListUILogic.CanDeclareWar);
            StartWarSprite.spriteName = "ZhanMeng_DiDui02";
        }
        else if (relationship == BangHuiRelationShip.BANGHUI_RELATION_WAR)
        {
            StartWarSprite.gameObject.SetActive(FightTeamListUILogic.CanDeclareWar);
            StartWarSprite.spriteName = "ZhanMeng_DiDui03";
        }
        else if (relationship == BangHuiRelationShip.BANGHUI_RELATION_UNION)
        {
            StartWarSprite.gameObject.SetActive(FightTeamListUILogic.CanBeLeague);
            StartWarSprite.spriteName = "ZhanMeng_DiDui04";

        }
    }
    /// <summary>
    /// SetStartWarState reads BHID and ZoneID from this to look up the relationship.
    /// </summary>
    public BangHuiItemData itemData;


    public void Init()
    {

    }

    /// <summary>
    /// Returns true only when the siege config exists, the server has been open for at least
    /// KaiFuDay days, and the current time falls inside a configured fighting window.
    /// </summary>
    private bool IsInShaBaKeActive()
    {
        XmlNodeData data = XmlDataManager.GetXmlData("Config/SiegeWarfare.Xml");
        if (data == null)
        {
            return false;
        }
        List<XmlNodeData> list = data.NodeList;
        // Only the first node of the config is read.
        int KaifuDay = XmlManager.GetXElementAttributeInt(list[0], "KaiFuDay");
        DateTime StartDate = Global.GetServerStartTime();
        DateTime now = Global.GetCorrectDateTime();
        TimeSpan timeSpan = now - StartDate;
        // For example, with KaiFuDay 7 and 5.8 days since server start, (int)5.8 gives 5, the
        // difference is 2, and the result is false. At 7.2 days the difference is 0 and the check
        // goes on.
        int diffday = KaifuDay - (int)timeSpan.TotalDays;
        if (diffday > 0)
        {
            return false;
        }

        string TimePointsStr = XmlManager.GetXElementAttributeStr(list[0], "TimePoints");
        string[] WeekPointStr = XmlManager.GetXElementAttributeStr(list[0], "WeekPoints").Split('|');
        int FightingSecs = XmlManager.GetXElementAttributeInt(list[0], "FightingSecs");
        List<int> TimePointsList = UIHelper.ParserTimeArrayString2(TimePointsStr);

        int timeBegin, dayOfWeek, dayOfWeekDef, ret;

        // timeBegin counts seconds since midnight to the minute, so 20:30 gives 73800.
        timeBegin = Global.GetCorrectDateTime().Hour * 3600 + Global.GetCorrectDateTime().Minute * 60;
        dayOfWeekDef = (int)Global.GetCorrectDateTime().DayOfWeek;
        // Sunday's 0 becomes 7, so days run from 1 for Monday to 7 for Sunday.
        dayOfWeekDef = 0 == dayOfWeekDef ? 7 : dayOfWeekDef;
        dayOfWeek = dayOfWeekDef;
        ret = 0;
        // WeekPoints are scanned in order and the loop stops at the first entry later than today.
        // On a matching day only the first time point is checked, so a start of 72000 with
        // FightingSecs 3600 counts 20:00 to 21:00 inclusive as active.
        for (int j = 0; j < WeekPointStr.Length; j++)
        {
            if (dayOfWeek < Global.SafeConvertToInt32(WeekPointStr[j]))
            {
                break;
            }
            else if (dayOfWeek == Global.SafeConvertToInt32(WeekPointStr[j]))
            {
                if (TimePointsList[0] <= timeBegin && timeBegin <= (TimePointsList[0] + FightingSecs))
                {
                    ret = -1;
                    break;
                }
            }
        }
        return ret == -1;
    }

    /// <summary>
    /// This property is write-only and shows or hides the selection highlight.
    /// </summary>
    public bool IsSelected
    {
        set
        {
            NGUITools.SetActive(selectGo, value);
        }
    }
}
