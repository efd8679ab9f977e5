/*
 * Builds timed visual effects for one sprite from DecorationVO config entries and keeps them in
 * groups keyed by an action name in EffEventDir. Each entry becomes an EffectEvent holding an
 * FxResLoader, and that loader reports its result to OnFxLoadComplete. The group built by the most
 * recent StartEffect becomes CurrentList, and only that group is advanced by Update, using
 * PlayTime in milliseconds. Delayed events stay paused until their StartTime, and looping events
 * are removed once their Duration has passed. StartEffect calls RemoveEffect for its action name
 * before building the new group, unless it returns early on empty input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;


public class EffectControl
{
    /// <summary>
    /// Milliseconds since the last StartEffect, advanced in Update by Time.deltaTime * 1000. It is
    /// one counter reset by each StartEffect, so it only times CurrentList.
    /// </summary>
    public float PlayTime = 0;
    /// <summary>
    /// Update advances only this group. Groups that are still in EffEventDir but are no longer
    /// current keep their state but are not advanced.
    /// </summary>
    public List<EffectEvent> CurrentList;
    /// <summary>
    /// Holds at most one group per action name, because StartEffect removes any old group under
    /// that name before storing the new one.
    /// </summary>
    public Dictionary<string, List<EffectEvent>> EffEventDir = new Dictionary<string, List<EffectEvent>>();
	//为了解决特效加载完成后对象可能被外部重置问题
	public GSprite curSprite;

    public delegate void OnLoadEffectCallBack(GameObject Obj);
    /// <summary>
    /// A single field set by each StartEffect, including to null. Any load that completes after a
    /// later StartEffect call sees that later call's callback.
    /// </summary>
    public OnLoadEffectCallBack LoadFinishCallBack;

	/// <summary>
	/// The sprite supplies the sprite type, transforms, fire point and locked target that every
	/// placement and load callback below reads.
	/// </summary>
	public EffectControl(GSprite sprite)
	{
		this.curSprite = sprite;
	}

    /// <summary>
    /// effectStr is a '|' separated list of effect IDs; a non-numeric entry makes int.Parse throw.
    /// Starting again under the same ActionName removes the old list through RemoveEffect first.
    /// </summary>
    public void StartEffect(string ActionName, string effectStr, int skillID = -1, bool autoSetEmptyParent = false, OnLoadEffectCallBack loadFinishCallBack = null)
    {
        // Null or empty input returns before anything changes, so the existing groups, PlayTime
        // and the callback are kept.
        if (string.IsNullOrEmpty(effectStr))
        {
            return;
        }
         
        LoadFinishCallBack = loadFinishCallBack;

        PlayTime = 0;
        List<EffectEvent> EffList = new List<EffectEvent>();

        // The old group is removed before parsing. If a later entry fails int.Parse, the action
        // name is left with no group at all.
        RemoveEffect(ActionName);
        // For example, "101|102" yields two IDs. An ID that is not in the config is skipped, so
        // the stored list can be shorter than the entry count, or empty.
        string[] effArr = effectStr.Split(new char[] { '|' });
        for (int i = 0; i < effArr.Length; i++)
        {
            int tempEffID = int.Parse(effArr[i]);
            DecorationVO eff = ConfigVO<DecorationVO>.Instance.GetData(tempEffID);
            if (eff != null) 
            {
                FxResLoaderData fxData = new FxResLoaderData();
                EffectEvent effectEvent = new EffectEvent();
                fxData.autoSetEmptyParent = autoSetEmptyParent;
                fxData.effEvent = effectEvent;
                fxData.assetName = eff.ResName;
                fxData.soundName = eff.Sound;
                fxData.skillID = skillID;
                // The Limit flag from the config takes effect only for sprites that are not the
                // Leader.
                fxData.isLimited = eff.Limit && (curSprite.SpriteType != GSpriteTypes.Leader);
                fxData.HangPos = eff.HangPos;

                if (curSprite.SpriteType == GSpriteTypes.Other) {
                    fxData.m_isShakeCamera = false;
                }

                // No parent is set here. When the sprite is mounted and has a HitPoint, the
                // position is the HitPoint's offset from the model root; otherwise it is the
                // model's localPosition. With no model the position keeps its default, but the
                // rotation is still copied from the sprite.
                if (eff.HangPos == 0)//跟随坐骑绑点
                {
                    if (curSprite.The3DGameObject != null)
                    {
                        if (curSprite.OnHorse)
                        {
                            if (curSprite.HitPoint)
                            {
                                fxData.localPosition = curSprite.HitPoint.position - curSprite.The3DGameObject.transform.position;
                            }
                            else
                            {
                                fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                            }
                        }
                        else
                        {
                            fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                        }
                    }
                    fxData.localRotation = curSprite.Rotation;
                }
                else if (eff.HangPos == 1)
                {
                    // The effect is parented to the model root at zero offset with identity
                    // rotation. With no model, only the zero offset and rotation are set.
                    if (curSprite.The3DGameObject != null)
                    {
                        fxData.parent = curSprite.The3DGameObject.transform;
                    }
                    fxData.localPosition = Vector3.zero;
                    fxData.localRotation = Quaternion.Euler(Vector3.zero);
                }
                else if (eff.HangPos == 13)
                {
                    // Same position rule as HangPos 0, but the rotation is left unset. Because 13
                    // is handled here, its bone name from GetHangPosObjNameByID is never looked
                    // up. OnFxLoadComplete later adjusts the height for this case.
                    if (curSprite.The3DGameObject != null)
                    {
                        if (curSprite.OnHorse)
                        {
                            if (curSprite.HitPoint)
                            {
                                fxData.localPosition = curSprite.HitPoint.position - curSprite.The3DGameObject.transform.position;
                            }
                            else
                            {
                                fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                            }
                        }
                        else
                        {
                            fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                        }
                    }
                }

                else
                {
                    // Any other HangPos is turned into a bone name and searched for under
                    // BodyObject. If no object is found, the effect keeps no parent and default
                    // placement.
                    GameObject HangPosObj = U3DUtils.FindGameObjectByName(curSprite.BodyObject, GetHangPosObjNameByID(eff.HangPos));
                    if (null != HangPosObj)
                    {
                        fxData.parent = HangPosObj.transform;
                        fxData.localPosition = Vector3.zero;
                        fxData.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }

                effectEvent.Duration = eff.Duration;
                effectEvent.ID = eff.ID;
                effectEvent.IsEnable = false;
                effectEvent.StartTime = eff.StartTime;
                effectEvent.isLoop = eff.isLoop;
                // An event with StartTime 0 or less starts enabled. Others wait for Update: for
                // example, StartTime 300 is enabled on the first frame where PlayTime reaches 300.
                if (effectEvent.StartTime <= 0)
                {
                    effectEvent.IsEnable = true;
                }

                // fxData.effEvent links the load result back to this event when OnFxLoadComplete
                // receives the fxData.
                effectEvent.Loader = new FxResLoader(fxData, OnFxLoadComplete);
                EffList.Add(effectEvent);
            }
        }
        // The list is stored even when empty, so CurrentList becomes an empty group rather than
        // keeping the previous one.
        EffEventDir[ActionName] = EffList;
        CurrentList = EffList;
    }

    /// <summary>
    /// Single-ID form with the same placement rules. A negative ID returns before anything changes.
    /// An ID missing from the config still removes the old group and stores an empty list.
    /// </summary>
    public void StartEffect(string ActionName, int effectID, int skillID = -1, bool autoSetEmptyParent = false, OnLoadEffectCallBack loadFinishCallBack = null)
    {
        if (effectID < 0)
        {
            return;
        }

        LoadFinishCallBack = loadFinishCallBack;

        PlayTime = 0;
        List<EffectEvent> EffList = new List<EffectEvent>();

        RemoveEffect(ActionName);
        DecorationVO eff = ConfigVO<DecorationVO>.Instance.GetData(effectID);
        if (eff != null)
        {
            FxResLoaderData fxData = new FxResLoaderData();
            EffectEvent effectEvent = new EffectEvent();
            fxData.autoSetEmptyParent = autoSetEmptyParent;
            fxData.effEvent = effectEvent;
            fxData.assetName = eff.ResName;
            fxData.soundName = eff.Sound;
            fxData.skillID = skillID;
            fxData.isLimited = eff.Limit && (curSprite.SpriteType != GSpriteTypes.Leader);
            fxData.HangPos = eff.HangPos;

            if (curSprite.SpriteType == GSpriteTypes.Other)
            {
                fxData.m_isShakeCamera = false;
            }

            if (eff.HangPos == 0)//跟随坐骑绑点
            {
                if (curSprite.The3DGameObject != null)
                {
                    if (curSprite.OnHorse)
                    {
                        if (curSprite.HitPoint)
                        {
                            fxData.localPosition = curSprite.HitPoint.position - curSprite.The3DGameObject.transform.position;
                        }
                        else
                        {
                            fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                        }
                    }
                    else
                    {
                        fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                    }
                }
                fxData.localRotation = curSprite.Rotation;
            }
            else if (eff.HangPos == 1)
            {
                if (curSprite.The3DGameObject != null)
                {
                    fxData.parent = curSprite.The3DGameObject.transform;
                }
                fxData.localPosition = Vector3.zero;
                fxData.localRotation = Quaternion.Euler(Vector3.zero);
            }
            else if (eff.HangPos == 13)
            {
                if (curSprite.The3DGameObject != null)
                {
                    if (curSprite.OnHorse)
                    {
                        if (curSprite.HitPoint)
                        {
                            fxData.localPosition = curSprite.HitPoint.position - curSprite.The3DGameObject.transform.position;
                        }
                        else
                        {
                            fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                        }
                    }
                    else
                    {
                        fxData.localPosition = curSprite.The3DGameObject.transform.localPosition;
                    }
                }
            }
            else
            {
                GameObject HangPosObj = U3DUtils.FindGameObjectByName(curSprite.BodyObject, GetHangPosObjNameByID(eff.HangPos));
                if (null != HangPosObj)
                {
                    fxData.parent = HangPosObj.transform;
                    fxData.localPosition = Vector3.zero;
                    fxData.localRotation = Quaternion.Euler(Vector3.zero);
                }
            }

            effectEvent.Duration = eff.Duration;
            effectEvent.ID = eff.ID;
            effectEvent.IsEnable = false;
            effectEvent.StartTime = eff.StartTime;
            effectEvent.isLoop = eff.isLoop;
            if (effectEvent.StartTime <= 0)
            {
                effectEvent.IsEnable = true;
            }

            effectEvent.Loader = new FxResLoader(fxData, OnFxLoadComplete);
            EffList.Add(effectEvent);
        }
        EffEventDir[ActionName] = EffList;
        CurrentList = EffList;
    }

    private void OnFxLoadComplete(FxResLoaderData data, GameObject go)
    {
        // A null result is ignored and Obj stays null, so removal and Update fall back to
        // Loader.Stop for this event.
        if (null == go)
        {
            return;
        }

        // The callback receives the object before it is stored on the event.
        if (LoadFinishCallBack != null)
        {
            LoadFinishCallBack(go);
        }

        data.effEvent.Obj = go;
        // An event not yet due keeps its FxPlayController disabled. Update re-enables it once
        // PlayTime reaches StartTime. If the event was enabled before the load finished, the
        // controller is left running.
        if (!data.effEvent.IsEnable)
        {
            FxPlayController pfx = go.GetComponentInChildren<FxPlayController>();
            if (null != pfx)
            {
                pfx.enabled = false;
            }
        }

        // Flying effects are placed at FirePoint, or at the model root when there is no FirePoint.
        // They are then aimed at the sprite's locked target and carry the skill ID passed to
        // StartEffect.
        FlyDecorationFollow g = go.GetComponent<FlyDecorationFollow>();
        if (null != g)
        {
            if (curSprite.FirePoint)
            {
                go.transform.position = curSprite.FirePoint.position;
            }
            else if (curSprite.The3DGameObject != null)
            {
                go.transform.position = curSprite.The3DGameObject.transform.position;
            }

            g.hitDelayTime = 0.7f;
            g.targetID = curSprite.LockedSpriteID;
            g.magicID = data.skillID;
            g.enabled = true;
        }

        // The child named dimian keeps its x and z but takes the y of the model root.
        if (data.HangPos == 13)
        {
            Transform tr = go.transform.FindChild("dimian");
            if (null != tr)
            {
                tr.position = new Vector3(tr.position.x, curSprite.The3DGameObject.transform.position.y, tr.position.z);
            }
        }
    }

    

    /// <summary>
    /// Effects that have not loaded get Loader.Stop. Loaded effects that loop, or are not yet
    /// enabled, go through ManagedObject.RemoveObject. Loaded, enabled one-shot effects stay in the
    /// scene and are no longer tracked. An unknown name changes nothing; otherwise CurrentList is
    /// cleared if it was this group.
    /// </summary>
    public void RemoveEffect(string ActionName)
    {
        List<EffectEvent> list = null;
        if (EffEventDir.TryGetValue(ActionName, out list))
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (null != list[i].Obj)
                    {
                        // An enabled, non-looping object is deliberately kept.
                        if (list[i].IsEnable && !list[i].isLoop)
                        {
                        }
                        else
                        {
                            ManagedObject.RemoveObject(list[i].Obj);
                        }
                    }
                    else//还没加载出来
                    {
                        list[i].Loader.Stop();
                    }
                }
            }
        }
        if (list == CurrentList)
        {
            CurrentList = null;
        }
        EffEventDir.Remove(ActionName);
    }

    public void Update()
    {
        // For example, a 0.016 s frame adds 16. PlayTime keeps advancing even when there is no
        // current group.
        PlayTime = PlayTime + (Time.deltaTime * 1000);
        if (CurrentList == null)
        {
            return;
        }
        for (int i = 0; i < CurrentList.Count; i++)
        {
            if (PlayTime < CurrentList[i].StartTime)
            {
                continue;
            }

            // Only looping events expire here. With StartTime 200 and Duration 1000, the event is
            // disabled and removed, or its load stopped, once PlayTime reaches 1200. It stays in
            // the list, so this branch runs again on every later frame.
            if ((PlayTime - CurrentList[i].StartTime) >= CurrentList[i].Duration && CurrentList[i].isLoop)
            {
                CurrentList[i].IsEnable = false;
                if (null != CurrentList[i].Obj)
                {
                    ManagedObject.RemoveObject(CurrentList[i].Obj);
                }
                else
                {
                    CurrentList[i].Loader.Stop();
                }
            }
            else if (!CurrentList[i].IsEnable)
            {
                CurrentList[i].IsEnable = true;
                if (null != CurrentList[i].Obj)
                {
                    CurrentList[i].Obj.SetActive(true);
                    FxPlayController pm = CurrentList[i].Obj.GetComponentInChildren<FxPlayController>();
                    if (null != pm)
                    {
                        pm.enabled = true;
                    }
                    ManagedObject mg = CurrentList[i].Obj.GetComponent<ManagedObject>();
                    if (null != mg)
                    {
						mg.isSkillManage = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the name of the child object that is searched for under the sprite's body. 10 and 11
    /// share a name. 0, 1, 6 and any unlisted value log an error and return String.Empty.
    /// </summary>
    public static string GetHangPosObjNameByID(int hangPos)
	{
		int iHangPos = hangPos;
		switch (iHangPos) {
		case 2:
			return "buff";
		case 3:

			return "mingzhong";
		case 4:
			return "dun";
		case 5:
			return "zuoshou";
		case 7:
			return "youshou";
		case 8:
			return "wing";
		case 9:
			return "BW_zuo";
		case 10:
		case 11:
			return "BW_you";
		case 12:
			return "BW_dunpai";
		case 13:
			return "Bip001 Head";
		case 14:
			return "Bip001 Spine1";
        case 15:
            return "zuojian";
        case 16:
            return "youjian";
        case 17:
            return "Bip001 L Forearm";   //左前臂
        case 18:
            return "Bip001 R Forearm";   //右前臂
        case 19:
            return "Bip001 L Calf";      //左小腿
        case 20:
            return "Bip001 R Calf";      //右小腿

		default:
            Debug.LogError("没有这个绑点" + hangPos);
			return String.Empty;
		}
	}
}
