/*
 * Runs one clickable entry in a list of timed features. InitData takes a numeric type and, for
 * that type, wires the click handler, may register an ActivityTipManager callback that shows
 * HuoDongTip, and loads the daily start times and window length from config. It then starts
 * TickProc, which ticks every half second, finds where the time of day falls among the start times
 * and writes into Info either a green countdown to the end of the open window or a red countdown
 * to the next start. The two methods share beginTimeList, PrepareTime, TipsStr, LeftTime and type,
 * so InitData has to fill them before the coroutine starts. Branches that return early, such as
 * locked features or missing config, never start the countdown and keep their static text, and
 * OnDestroy removes the tip callbacks that InitData registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using UnityEngine;

/// <summary>
/// Needs the serialized image, lockImage, Info and HuoDongTip references and a UIEventListener on
/// the same GameObject, because InitData uses each of them without null checks.
/// </summary>
public class HuoDongItem : MonoBehaviour
{
    /// <summary>
    /// Coroutine started only at the end of InitData. beginTime and nextTime cache the current
    /// window in seconds since midnight and are recomputed only when the clock leaves it. Both
    /// start at 0, so nextTime &lt;= currentTime holds on the first tick and it always recomputes.
    /// </summary>
    protected IEnumerator TickProc()
    {
        // Checked once on entry. When the feature is not open the loop never runs, so Info keeps
        // what InitData wrote, which for several types is the unopened-feature text.
        if (!GongnengYugaoMgr.IsGongNengOpened(this.gongnengKaiQiID, false, false))
        {
            base.StopCoroutine(this.TickProc());
            yield break;
        }
        int beginTime = 0;
        int nextTime = 0;
        for (;;)
        {
            // Seconds since midnight of the corrected clock, 0 to 86399; 14:30:05 gives 50400 +
            // 1800 + 5 = 52205.
            DateTime now = Global.GetCorrectDateTime();
            int currentTime = now.Hour * 3600 + now.Minute * 60 + now.Second;
            bool noCanfig = false;
            // List entries are compared directly with currentTime, so they are read as seconds of
            // the day. For type 203 InitData may already have pushed the first entry past 86400.
            if (currentTime < beginTime || nextTime <= currentTime)
            {
                noCanfig = false;
                // A null list sets noCanfig and shows plain text. An empty list matches no branch
                // and leaves beginTime and nextTime as they were.
                if (this.beginTimeList == null)
                {
                    noCanfig = true;
                }
                else if (this.beginTimeList.Count == 1)
                {
                    // With one start, nextTime is today's start or, once that has passed, the same
                    // time tomorrow; start 72000 at currentTime 80000 gives nextTime 158400. Type
                    // 203 keeps the stored value because InitData may already have moved it whole
                    // days ahead.
                    beginTime = this.beginTimeList[0];
                    if (this.type == 203)
                    {
                        nextTime = this.beginTimeList[0];
                    }
                    else if (currentTime <= this.beginTimeList[0])
                    {
                        nextTime = this.beginTimeList[0];
                    }
                    else
                    {
                        nextTime = this.beginTimeList[0] + 86400;
                    }
                }
                else if (this.beginTimeList.Count >= 2)
                {
                    // With two or more starts, the window is the pair of neighbouring entries
                    // around currentTime, which relies on ascending order; [36000, 50400, 72000]
                    // at 60000 gives beginTime 50400 and nextTime 72000.
                    beginTime = this.beginTimeList[0];
                    nextTime = this.beginTimeList[this.beginTimeList.Count - 1];
                    if (currentTime >= beginTime && currentTime < nextTime)
                    {
                        for (int i = 0; i < this.beginTimeList.Count - 1; i++)
                        {
                            if (currentTime >= this.beginTimeList[i] && currentTime < this.beginTimeList[i + 1])
                            {
                                beginTime = this.beginTimeList[i];
                                nextTime = this.beginTimeList[i + 1];
                                break;
                            }
                        }
                    }
                    else if (currentTime < beginTime)
                    {
                        // Before the first start, the window runs from the previous day's last
                        // start, which comes out negative, to the first start; [36000, 72000] at
                        // 20000 gives -14400 and 36000.
                        beginTime = nextTime - 86400;
                        nextTime = this.beginTimeList[0];
                    }
                    else if (this.type == 201)
                    {
                        // Type 201 past the last entry uses the first entry plus 46800 s from
                        // 23:00 on, otherwise plus 32400 s, and sets beginTime to the same value;
                        // a first entry of 36000 at 15:00 gives 68400 for both.
                        if (now.Hour >= 23)
                        {
                            nextTime = this.beginTimeList[0] + 46800;
                        }
                        else
                        {
                            nextTime = this.beginTimeList[0] + 32400;
                        }
                        beginTime = nextTime;
                    }
                    else
                    {
                        // Past the last entry, the window runs from the last start to tomorrow's
                        // first start; [36000, 72000] at 80000 gives 72000 and 122400.
                        beginTime = nextTime;
                        nextTime = this.beginTimeList[0] + 86400;
                    }
                }
            }
            // With no config or a PrepareTime of zero or less there is no countdown, and the label
            // shows whatever InitData left in LeftTime and TipsStr. Type 104 puts TipsStr first.
            if (noCanfig || this.PrepareTime <= 0)
            {
                this.Info.text = this.LeftTime + this.TipsStr;
                if (this.type == 104)
                {
                    this.Info.text = this.TipsStr + this.LeftTime;
                }
            }
            else if (currentTime >= beginTime && this.PrepareTime + beginTime >= currentTime)
            {
                // This branch is the green window from beginTime to beginTime + PrepareTime,
                // inclusive at both ends. Types 201 and 204 keep the TipsStr they already had.
                // With beginTime 72000, PrepareTime 600 and currentTime 72100, the label shows 500
                // seconds left.
                if (this.type == 202 || this.type == 203)
                {
                    this.TipsStr = Global.GetColorStringForNGUIText(new object[]
                    {
                        "c39550",
                        Localization.Get("STR_HUODONGSHENGYUSHIJIAN7224")
                    });
                }
                else if (this.type != 201 && this.type != 204)
                {
                    this.TipsStr = Global.GetColorStringForNGUIText(new object[]
                    {
                        "c39550",
                        Localization.Get("STR_JINCHANGSHENGYUSHIJIAN7225")
                    });
                }
                int endTime = beginTime + this.PrepareTime;
                this.LeftTime = UIHelper.FormatSecs(endTime - currentTime, "-");
                this.Info.color = new Color(0f, 1f, 0f);
                this.Info.text = this.TipsStr + this.LeftTime;
            }
            else if (nextTime >= currentTime)
            {
                // Between windows, most types show a red countdown to nextTime. Types 201 and 204
                // do not touch TipsStr or LeftTime here, so their text stays as it was.
                if (this.type != 201 && this.type != 204)
                {
                    this.TipsStr = Global.GetColorStringForNGUIText(new object[]
                    {
                        "EDDDBF",
                        Localization.Get("STR_HOUKAIQI5449")
                    });
                    this.LeftTime = UIHelper.FormatSecs2(nextTime - currentTime, string.Empty);
                    this.Info.color = new Color(1f, 0f, 0f);
                }
                else if (this.type == 201)
                {
                    // Type 201 queries the remaining count again when the clock reads exactly
                    // 13:00:00 or 23:00:00. The test matches whole seconds, so it depends on a
                    // half-second tick landing inside that second.
                    if ((now.Hour == 13 && now.Minute == 0 && now.Second == 0) || (now.Hour == 23 && now.Minute == 0 && now.Second == 0))
                    {
                        GameInstance.Game.SpriteQueryCaijiLastNum(0);
                    }
                }
                this.Info.text = this.LeftTime + this.TipsStr;
            }
            // The loop has no exit of its own and ends only when Unity stops the object's
            // coroutines, for example when the object is destroyed.
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Sets up the entry for one type ID and records it in type for TickProc and OnDestroy. Each
    /// branch picks its own feature gate, click target and config source, and any branch that
    /// returns skips the StartCoroutine at the end.
    /// </summary>
    public void InitData(int ID, string TexName)
    {
        this.type = ID;
        // The tip marker starts hidden, and only branches that register an ActivityTipManager
        // callback can show it again.
        this.HuoDongTip.gameObject.SetActive(false);
        this.image.URL = "NetImages/GameRes/MU2Images/Activity/" + TexName;
        if (ID == 100)
        {
            // Requests boss data from the server during setup, before any click.
            GameInstance.Game.SpriteGetBossInfoDictData();
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                // Most click handlers share this guard: while Global.CloseLianZhanGuWu is set, a
                // click only shows a hint and opens nothing.
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 0;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_WorldBoss, true, true, true, true, null);
            };
            // Mirrors the tip's IsActive onto HuoDongTip. OnDestroy clears key 1004 for this type,
            // so any new registration needs a matching entry there.
            ActivityTipManager.RegActivityTipItem(1004, delegate (int _, ActivityTipItem e)
            {
                this.HuoDongTip.gameObject.SetActive(e.IsActive);
            });
        }
        else if (ID == 104)
        {
            this.gongnengKaiQiID = GongNengIDs.GuZhanChang;
            // When locked, it shows the unopened text, greys the texture, sets the lock image and
            // returns before the click handler and the countdown exist, so the entry stays static.
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GuZhanChang, false, false))
            {
                this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.GuZhanChang);
                this.image.Texture.color = Color.gray;
                this.lockImage.URL = "NetImages/GameRes/Images/Plate/HuoDong/SJBS_SuoLian.png";
                return;
            }
            else
            {
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    // At click time the feature is checked again with the second argument set to
                    // true, whereas the display checks pass false.
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GuZhanChang, true, false))
                    {
                        return;
                    }
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    ID = 6;
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiLianZhiDiLogic, true, true, true, true, null);
                };
                // The remaining time comes from the first map in the list; with an empty list
                // LeftTime stays empty and the color is not set. The color is one of two hex
                // values, chosen by whether any time is left.
                List<int> mapList = Global.GetGuMuMapList();
                this.Info.gameObject.SetActive(true);
                if (mapList.Count > 0)
                {
                    long leftTime = Global.GetMapLimitTime(mapList[0]);
                    this.LeftTime = UIHelper.FormatSecs2(leftTime, "-");
                    if (leftTime > 0L)
                    {
                        this.Info.color = TMUITool.HexToColorEx(4278222848u);
                    }
                    else
                    {
                        this.Info.color = TMUITool.HexToColorEx(4294901760u);
                    }
                }
                // This type gets no start times, so TickProc takes its no-countdown path and shows
                // TipsStr followed by LeftTime.
                this.TipsStr = Localization.Get("STR_JINRISHENGYUSHIJIAN7221");
            }
        }
        else if (ID == 101)
        {
            GameInstance.Game.SpriteGetBossInfoDictData();
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 3;
            };
            ActivityTipManager.RegActivityTipItem(1007, delegate (int _, ActivityTipItem e)
            {
                this.HuoDongTip.gameObject.SetActive(e.IsActive);
            });
        }
        else if (ID == 105)
        {
            GameInstance.Game.SpriteGetBossInfoDictData();
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 9;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_JingYingBoss, true, true, true, true, null);
            };
        }
        else if (ID == 102)
        {
            // gongnengKaiQiID is the feature TickProc checks before it starts. The unopened text
            // written below stays on the label when that check fails; otherwise the first tick
            // overwrites it.
            this.gongnengKaiQiID = GongNengIDs.EMoGuangChang;
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.EMoGuangChang, true, false))
                {
                    return;
                }
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 1;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EMoGuangChang, true, true, true, true, null);
            };
            ActivityTipManager.RegActivityTipItem(1010, delegate (int _, ActivityTipItem e)
            {
                this.HuoDongTip.gameObject.SetActive(e.IsActive);
            });
            this.beginTimeList.Clear();
            this.Info.gameObject.SetActive(true);
            this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.EMoGuangChang);
            // Only the first config row supplies the start times and PrepareTime.
            ListView<DemonVO> dataList = ConfigVO<DemonVO>.Instance.GetDataList();
            string tTime = dataList[0].BeginTime;
            this.beginTimeList = UIHelper.ParserTimeArrayString2(tTime);
            this.PrepareTime = Global.SafeConvertToInt32(dataList[0].PrepareTime);
        }
        else if (ID == 106)
        {
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 11;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic, true, true, true, true, null);
            };
        }
        else if (ID == 103)
        {
            this.beginTimeList.Clear();
            this.gongnengKaiQiID = GongNengIDs.XueSeChengBao;
            ListView<BloodCastleInfoVO> dataList = ConfigVO<BloodCastleInfoVO>.Instance.GetDataList();
            // Missing config returns before the click handler and tip callback are set, so the
            // entry does nothing when clicked and no countdown runs.
            if (dataList == null || dataList.Count <= 0)
            {
                return;
            }
            string tTime = dataList[0].BeginTime;
            this.beginTimeList = UIHelper.ParserTimeArrayString2(tTime);
            this.PrepareTime = dataList[0].PrepareTime;
            this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.XueSeChengBao);
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.XueSeChengBao, true, false))
                {
                    return;
                }
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 4;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YongZheZhiLu, true, true, true, true, null);
            };
            ActivityTipManager.RegActivityTipItem(1017, delegate (int _, ActivityTipItem e)
            {
                this.HuoDongTip.gameObject.SetActive(e.IsActive);
            });
        }
        else if (ID == 301)
        {
            this.gongnengKaiQiID = GongNengIDs.YongZheShiLian;
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YongZheShiLian, false, false))
            {
                this.Info.gameObject.SetActive(true);
                this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.YongZheShiLian);
                this.image.Texture.color = Color.gray;
                this.lockImage.URL = "NetImages/GameRes/Images/Plate/HuoDong/SJBS_SuoLian.png";
                return;
            }
            else
            {
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YongZheShiLian, true, false))
                    {
                        return;
                    }
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    ID = 13;
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YongZheShiLian, true, true, true, true, null);
                };
            }
            // Reached only when opened. beginTimeList stays empty and PrepareTime stays 0, so the
            // tick loop writes LeftTime + TipsStr, which holds the same text.
            this.LeftTime = Localization.Get("STR_BUXIANSHI7222");
            this.Info.text = this.LeftTime;
        }
        else if (ID == 200)
        {
            ListView<ArenaBattleVO> arenaBattleVOs = ArenaBattleVO.GetAllData();
            this.gongnengKaiQiID = GongNengIDs.ChiSeYaoSai;
            // A null list returns before anything is wired. Row 0 gives the start times, and
            // WaitingEnterSecs becomes the green window length.
            if (arenaBattleVOs == null)
            {
                return;
            }
            string tTime = arenaBattleVOs[0].TimePoints;
            this.beginTimeList = UIHelper.ParserTimeArrayString2(tTime);
            this.PrepareTime = arenaBattleVOs[0].WaitingEnterSecs;
            this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.ChiSeYaoSai);
            base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
            {
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChiSeYaoSai, true, false))
                {
                    return;
                }
                if (Global.CloseLianZhanGuWu)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ID = 5;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChiSeYaoSai, true, false, true, true, null);
            };
            ActivityTipManager.RegActivityTipItem(1011, delegate (int _, ActivityTipItem e)
            {
                this.HuoDongTip.gameObject.SetActive(e.IsActive);
            });
        }
        else
        {
            if (ID == 203)
            {
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    ID = 8;
                };
                // When locked, it greys the texture and returns. The click handler above is
                // already in place, and no countdown runs.
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.LuoLanChengZhan, false, false))
                {
                    this.image.Texture.color = Color.gray;
                    this.lockImage.URL = "NetImages/GameRes/Images/Plate/HuoDong/SJBS_SuoLian.png";
                    return;
                }
                // Missing SiegeWarfare config returns with the label unchanged; only node 0 is
                // read.
                XmlNodeData siegeData = XmlDataManager.GetXmlData("Config/SiegeWarfare.Xml");
                if (siegeData == null)
                {
                    return;
                }
                List<XmlNodeData> siegeNodes = siegeData.NodeList;
                // Server-age gate: elapsed days are truncated, so KaiFuDay 7 with 2.6 days since
                // server start gives 7 - 2 = 5. The label shows the day count and the method
                // returns without a countdown.
                int kaiFuDay = XmlManager.GetXElementAttributeInt(siegeNodes[0], "KaiFuDay");
                DateTime serverStartTime = Global.GetServerStartTime();
                DateTime correctNow = Global.GetCorrectDateTime();
                TimeSpan openedSpan = correctNow - serverStartTime;
                int daysLeft = kaiFuDay - (int)openedSpan.TotalDays;
                this.Info.gameObject.SetActive(true);
                if (daysLeft > 0)
                {
                    this.TipsStr = Global.GetColorStringForNGUIText(new object[]
                    {
                        "EDDDBF",
                        Localization.Get("STR_HOUKAIQIJINGJIA7223")
                    });
                    this.LeftTime = daysLeft + Localization.Get("STR_TIAN506");
                    this.Info.color = new Color(1f, 0f, 0f);
                    return;
                }
                string timePoints = XmlManager.GetXElementAttributeStr(siegeNodes[0], "TimePoints");
                // WeekPoints is a '|' list of weekdays numbered the same way as today below, and
                // the loop expects them in ascending order.
                string[] weekPoints = XmlManager.GetXElementAttributeStr(siegeNodes[0], "WeekPoints").Split(new char[]
                {
                    '|'
                });
                // Only beginTimeList[0] is moved below, by whole days, which can push it past
                // 86400 so that TickProc counts down across days.
                this.beginTimeList = UIHelper.ParserTimeArrayString2(timePoints);
                this.PrepareTime = XmlManager.GetXElementAttributeInt(siegeNodes[0], "WaitingEnterSecs");
                DateTime hourNow = Global.GetCorrectDateTime();
                // nowSecs has minute resolution; the current second is not added.
                int nowSecs = hourNow.Hour * 3600 + Global.GetCorrectDateTime().Minute * 60;
                int today = (int)Global.GetCorrectDateTime().DayOfWeek;
                // Sunday is remapped from 0 to 7, so days run from 1 (Monday) to 7 and compare
                // directly with WeekPoints.
                if (today == 0)
                {
                    today = 7;
                }
                // After the loop, -1 means today is listed and its first start plus PrepareTime is
                // still ahead. -2 means today's run has passed and no later day is listed. 0 means
                // every listed day is before today. A positive value is the later day minus one,
                // with that day in nextDay.
                int state = 0;
                int nextDay = 0;
                int prevDay = 0;
                // Example: WeekPoints "3|6" on day 4. Entry 3 is earlier and goes to prevDay;
                // entry 6 is later, so state becomes 5 and nextDay 6.
                for (int i = 0; i < weekPoints.Length; i++)
                {
                    if (today < Global.SafeConvertToInt32(weekPoints[i]))
                    {
                        state = Global.SafeConvertToInt32(weekPoints[i]) - 1;
                        nextDay = Global.SafeConvertToInt32(weekPoints[i]);
                        break;
                    }
                    if (today == Global.SafeConvertToInt32(weekPoints[i]))
                    {
                        // Today's run counts as pending until its first start plus PrepareTime; a
                        // start of 72000 with PrepareTime 600 stays at -1 until 20:10.
                        if (nowSecs < this.beginTimeList[0] + this.PrepareTime)
                        {
                            state = -1;
                            break;
                        }
                        state = -2;
                    }
                    else
                    {
                        prevDay = Global.SafeConvertToInt32(weekPoints[i]);
                    }
                }
                if (state == -2)
                {
                    // After today's run with no later war day this week, the next war is the
                    // week's first war day. A day at or before today wraps around the week: day 2
                    // seen from day 5 is (2 - 5 + 7) * 86400 = 3 days ahead.
                    int targetDay = Global.SafeConvertToInt32(weekPoints[0]);
                    if (targetDay > today)
                    {
                        int offset = (targetDay - today) * 3600 * 24;
                        if (this.beginTimeList.Count > 0)
                        {
                            this.beginTimeList[0] = this.beginTimeList[0] + offset;
                        }
                    }
                    else
                    {
                        int offset = (targetDay - today + 7) * 3600 * 24;
                        if (this.beginTimeList.Count > 0)
                        {
                            this.beginTimeList[0] = this.beginTimeList[0] + offset;
                        }
                    }
                }
                else if (state != -1)
                {
                    // State -1 skips all shifting, so today's times are used as parsed. State 0
                    // falls back to the first listed day, which is at or before today and
                    // therefore wraps by a week.
                    if (state == 0)
                    {
                        nextDay = Global.SafeConvertToInt32(weekPoints[0]);
                    }
                    // Day 6 seen from day 4 adds (6 - 4) * 86400 = 172800 to the first start.
                    if (nextDay > today)
                    {
                        int offset = (nextDay - today) * 3600 * 24;
                        if (this.beginTimeList.Count > 0)
                        {
                            this.beginTimeList[0] = this.beginTimeList[0] + offset;
                        }
                    }
                    else
                    {
                        int offset = (nextDay - today + 7) * 3600 * 24;
                        if (this.beginTimeList.Count > 0)
                        {
                            this.beginTimeList[0] = this.beginTimeList[0] + offset;
                        }
                    }
                }
            }
            else if (ID == 201)
            {
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    ID = 2;
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_XingChenHuanJing, true, true, true, true, null);
                };
                // When locked, it greys the texture and returns after the click handler is already
                // wired, so clicks still work but the countdown never starts.
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.KuangDong, false, false))
                {
                    this.image.Texture.color = Color.gray;
                    this.lockImage.URL = "NetImages/GameRes/Images/Plate/HuoDong/SJBS_SuoLian.png";
                    return;
                }
                // Queries the remaining count once during setup; TickProc repeats the query at
                // 13:00:00 and 23:00:00.
                GameInstance.Game.SpriteQueryCaijiLastNum(0);
                this.beginTimeList.Clear();
                // MuKuangDoubleAward holds either one "start,end" pair or two such pairs separated
                // by '|'.
                string[] doubleAwardParts = ConfigSystemParam.GetSystemParamByName("MuKuangDoubleAward", true).Split(new char[]
                {
                    '|'
                });
                if (doubleAwardParts.Length > 1)
                {
                    string[] firstRange = doubleAwardParts[0].ToString().Split(new char[]
                    {
                        ','
                    });
                    string[] secondRange = doubleAwardParts[1].ToString().Split(new char[]
                    {
                        ','
                    });
                    List<int> allTimes = UIHelper.ParserTimeArrayString2(doubleAwardParts[0].ToString());
                    List<int> secondTimes = UIHelper.ParserTimeArrayString2(doubleAwardParts[1].ToString());
                    allTimes.AddRange(secondTimes);
                    DateTime correctDateTime = Global.GetCorrectDateTime();
                    // Fewer than four parsed values leaves beginTimeList empty and PrepareTime
                    // unchanged.
                    if (allTimes.Count >= 4)
                    {
                        // The first pair is used when the current hour lies between the hour parts
                        // of its start and end, inclusive; otherwise the second pair is used.
                        // Since only hours are compared, "10:00,12:00" is still chosen at 12:40.
                        // beginTimeList then holds [start, end], and PrepareTime is end minus
                        // start, so the green window covers the whole pair.
                        if (correctDateTime.Hour >= int.Parse(firstRange[0].Split(new char[]
                        {
                            ':'
                        })[0]) && correctDateTime.Hour <= int.Parse(firstRange[1].Split(new char[]
                        {
                            ':'
                        })[0]))
                        {
                            this.PrepareTime = allTimes[1] - allTimes[0];
                            this.beginTimeList = UIHelper.ParserTimeArrayString2(firstRange[0] + "," + firstRange[1]);
                        }
                        else
                        {
                            this.PrepareTime = allTimes[3] - allTimes[2];
                            this.beginTimeList = UIHelper.ParserTimeArrayString2(secondRange[0] + "," + secondRange[1]);
                        }
                    }
                }
                else
                {
                    // Single pair: only the start stays in beginTimeList, and PrepareTime is end
                    // minus start; a pair that parses to [72000, 75600] gives [72000] and 3600.
                    string[] doubleAwardTimes = ConfigSystemParam.GetSystemParamByName("MuKuangDoubleAward", true).Split(new char[]
                    {
                        ','
                    });
                    this.beginTimeList = UIHelper.ParserTimeArrayString2(doubleAwardTimes[0]);
                    List<int> doubleAwardSecs = UIHelper.ParserTimeArrayString2(ConfigSystemParam.GetSystemParamByName("MuKuangDoubleAward", true));
                    this.PrepareTime = doubleAwardSecs[1] - doubleAwardSecs[0];
                }
            }
            else if (ID == 300)
            {
                // No feature gate and no start times are set, so TickProc runs with an empty list.
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BossJiTan, true, false, true, true, null);
                };
            }
            else if (ID == 202)
            {
                this.beginTimeList.Clear();
                this.gongnengKaiQiID = GongNengIDs.ShengMoZhanChang;
                ListView<BattleVO> battleVOs = BattleVO.GetAllData();
                if (battleVOs == null)
                {
                    return;
                }
                string tTime = battleVOs[0].TimePoints;
                this.beginTimeList = UIHelper.ParserTimeArrayString2(tTime);
                // FightingSecs is used as PrepareTime, the length of the green window.
                this.PrepareTime = battleVOs[0].FightingSecs;
                this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.ShengMoZhanChang);
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ShengMoZhanChang, true, false))
                    {
                        return;
                    }
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BingHuoZhanGe, true, false, true, true, null);
                };
                ActivityTipManager.RegActivityTipItem(1012, delegate (int _, ActivityTipItem e)
                {
                    this.HuoDongTip.gameObject.SetActive(e.IsActive);
                });
            }
            else if (ID == 205)
            {
                this.beginTimeList.Clear();
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    // This type's gate is ShengMoZhanChang, and gongnengKaiQiID is not assigned in
                    // this branch.
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ShengMoZhanChang, true, false))
                    {
                        return;
                    }
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_WangZheXiaGu, true, false, true, true, null);
                };
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ShengMoZhanChang, false, false))
                {
                    this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.ShengMoZhanChang);
                    return;
                }
                ConfigSomething.LoadActivityTipCfg();
                ActivityTipConfigItem shengMoOpenTimeData = ConfigSomething.GetActivityOpenTimeData(5);
                // Only the first configured window is used. Its open and close clock times are
                // joined and parsed, PrepareTime is their difference, and the close entry is then
                // removed by value, leaving one start. If open equals close, Remove deletes the
                // first copy of that same value, so the result is unchanged.
                string shengMoOpenTime = shengMoOpenTimeData.TimeList[0].DateTimeLeft.ToString("HH:mm");
                string shengMoCloseTime = shengMoOpenTimeData.TimeList[0].DateTimeRight.ToString("HH:mm");
                this.beginTimeList = UIHelper.ParserTimeArrayString2(shengMoOpenTime + "," + shengMoCloseTime);
                this.PrepareTime = this.beginTimeList[1] - this.beginTimeList[0];
                this.beginTimeList.Remove(this.beginTimeList[1]);
                ActivityTipManager.RegActivityTipItem(1018, delegate (int _, ActivityTipItem e)
                {
                    this.HuoDongTip.gameObject.SetActive(e.IsActive);
                });
            }
            else if (ID == 302)
            {
                this.beginTimeList.Clear();
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.TieXueLuJing, true, false))
                    {
                        return;
                    }
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing, true, false, true, true, null);
                };
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.TieXueLuJing, false, false))
                {
                    this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.TieXueLuJing);
                    return;
                }
                // Same pattern as type 205, using activity config 18. No tip callback is
                // registered, so HuoDongTip stays hidden.
                ConfigSomething.LoadActivityTipCfg();
                ActivityTipConfigItem tieXueOpenTimeData = ConfigSomething.GetActivityOpenTimeData(18);
                string tieXueOpenTime = tieXueOpenTimeData.TimeList[0].DateTimeLeft.ToString("HH:mm");
                string tieXueCloseTime = tieXueOpenTimeData.TimeList[0].DateTimeRight.ToString("HH:mm");
                this.beginTimeList = UIHelper.ParserTimeArrayString2(tieXueOpenTime + "," + tieXueCloseTime);
                this.PrepareTime = this.beginTimeList[1] - this.beginTimeList[0];
                this.beginTimeList.Remove(this.beginTimeList[1]);
            }
            else if (ID == 204)
            {
                GameInstance.Game.GetFireKing();
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (Global.CloseLianZhanGuWu)
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGZANWEIKAIFANG7220"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    ID = 10;
                };
                // At least three nodes are required, but only node 0 is read. DuoBeiTime is
                // reduced to one start plus PrepareTime, as for type 205.
                XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/KaoHuo.xml");
                if (xmlData == null)
                {
                    return;
                }
                List<XmlNodeData> nodeList = xmlData.NodeList;
                if (3 > nodeList.Count)
                {
                    return;
                }
                string duoBeiTime = XmlManager.GetXElementAttributeStr(nodeList[0], "DuoBeiTime");
                this.beginTimeList.Clear();
                this.beginTimeList = UIHelper.ParserTimeArrayString2(duoBeiTime);
                this.PrepareTime = this.beginTimeList[1] - this.beginTimeList[0];
                this.beginTimeList.Remove(this.beginTimeList[1]);
                // The lock check comes after the times are loaded; a locked entry still returns
                // without a countdown.
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MoNengYaoSai, false, false))
                {
                    this.image.Texture.color = Color.gray;
                    this.lockImage.URL = "NetImages/GameRes/Images/Plate/HuoDong/SJBS_SuoLian.png";
                    return;
                }
            }
            else if (ID == 192)
            {
                // Opens its UI through PlayZone rather than TMUITool. A locked entry shows the
                // unopened text and skips both the tip registration and the countdown.
                base.gameObject.GetComponent<UIEventListener>().onClick = delegate (GameObject s)
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingJiChang, true, false))
                    {
                        return;
                    }
                    ID = 12;
                    PlayZone.GetInstance().ShowUI(ChuanQiUI.JingJiChang, 0);
                };
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingJiChang, false, false))
                {
                    this.Info.text = GongnengYugaoMgr.GetUnOpenedStr(GongNengIDs.JingJiChang);
                    return;
                }
                ActivityTipManager.RegActivityTipItem(4001, delegate (int _, ActivityTipItem e)
                {
                    this.HuoDongTip.gameObject.SetActive(e.IsActive);
                });
            }
        }
        // Reached only by branches that did not return. beginTimeList and PrepareTime must be
        // final here, because TickProc reads them from its first tick.
        base.StartCoroutine(this.TickProc());
    }

    public void RefushState(int num)
    {
    }

    public void RefushWineState(string num)
    {
    }

    /// <summary>
    /// Clears the callback for each type whose branch registered one by re-registering its key with
    /// null; these keys must stay paired with those in InitData. Types that registered nothing do
    /// nothing here.
    /// </summary>
    private void OnDestroy()
    {
        if (this.type == 101)
        {
            ActivityTipManager.RegActivityTipItem(1007, null);
            return;
        }
        if (this.type == 100)
        {
            ActivityTipManager.RegActivityTipItem(1004, null);
            return;
        }
        if (this.type == 103)
        {
            ActivityTipManager.RegActivityTipItem(1017, null);
            return;
        }
        if (this.type == 102)
        {
            ActivityTipManager.RegActivityTipItem(1010, null);
            return;
        }
        if (this.type == 200)
        {
            ActivityTipManager.RegActivityTipItem(1011, null);
            return;
        }
        if (this.type == 202)
        {
            ActivityTipManager.RegActivityTipItem(1012, null);
            return;
        }
        if (this.type == 192)
        {
            ActivityTipManager.RegActivityTipItem(4001, null);
            return;
        }
        if (this.type == 205)
        {
            ActivityTipManager.RegActivityTipItem(1018, null);
        }
    }

    /// <summary>
    /// Main picture. Its URL is built from TexName, and its texture is greyed when the feature is
    /// locked.
    /// </summary>
    public ShowNetImage image;

    /// <summary>
    /// Set to the lock picture only by the locked branches.
    /// </summary>
    public ShowNetImage lockImage;

    public UILabel Name;

    /// <summary>
    /// Status label, written by InitData and then on every tick by TickProc.
    /// </summary>
    public UILabel Info;

    /// <summary>
    /// Length in seconds of the green window after a start; zero or less turns off the countdown.
    /// The field is public, so a branch that never sets it keeps the serialized value.
    /// </summary>
    public int PrepareTime;

    /// <summary>
    /// Copy of the ID passed to InitData; TickProc and OnDestroy branch on it.
    /// </summary>
    public int type;

    /// <summary>
    /// Tip marker toggled by the ActivityTipManager callbacks.
    /// </summary>
    public GameObject HuoDongTip;

    /// <summary>
    /// Start times for TickProc in ascending seconds of the day. Most branches replace the list
    /// rather than fill it, and type 203 may move its first entry ahead by whole days.
    /// </summary>
    private List<int> beginTimeList = new List<int>();

    /// <summary>
    /// Joined with LeftTime into Info.text, in an order that depends on type and on which TickProc
    /// branch runs.
    /// </summary>
    private string TipsStr = string.Empty;

    private string LeftTime = string.Empty;

    /// <summary>
    /// Feature checked once when TickProc starts; it stays None for branches that do not set it.
    /// </summary>
    private GongNengIDs gongnengKaiQiID = GongNengIDs.None;
}
