/*
 * Shows floating name labels over NPCs and teleport points on a UI panel, plus one task-state
 * marker that only one NPC holds at a time. NPC label objects move between three pools: unused
 * ones (32 created in Awake), cached ones (filled by PreloadSceneNPCInfo or by RemoveNPCInfo) and
 * active ones (bound to a live NPC transform by AddNPCInfo). Teleport labels use only unused and
 * active pools. ManualUpdate drops active entries whose anchor is gone and projects the rest from
 * world to panel space. Awake must run first, since it sets the shared projection matrix and
 * Instance; ReleaseAllInfo sends every label back to the unused pools.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Teleport;

public class NPCInfoManager : ManualUpdateBehaviour 
{
    /// <summary>
    /// Assigned at the end of Awake, so it stays null until Awake has run.
    /// </summary>
    public static NPCInfoManager Instance;
    /// <summary>
    /// Captured once in Awake from the panel's worldToLocalMatrix; both display classes use it to
    /// turn UI-camera world points into panel-local positions.
    /// </summary>
    private static Matrix4x4 WorldToPanel;
    public UIPanel panel;
    public Font font;
    /// <summary>
    /// Instantiated once in Awake; its first five children are the icons that SetNPCState switches
    /// between, so it needs at least five children.
    /// </summary>
    public GameObject npcStatePrefab;

    /// <summary>
    /// The single shared state marker; it is parked at (2000, -2000) whenever no NPC owns it.
    /// </summary>
    private Transform mNPCStateEffect;
    /// <summary>
    /// The display that currently owns mNPCStateEffect, or null; only this display has a non-null
    /// stateEffect.
    /// </summary>
    private NPCInfoDisplay mStateNPCDisplay;

    /// <summary>
    /// One NPC name label; while pooled its anchor is null and its npcID is 0.
    /// </summary>
    private class NPCInfoDisplay
    {
        public NHUDLabel label;
        public Transform stateEffect;
        public int npcID;
        public Vector3 offset;
        public Transform anchor;

        /// <summary>
        /// Adds the offset to the anchor, projects that point to the screen with the main camera,
        /// maps it back into world space with the UI camera, then into panel space with
        /// WorldToPanel, flattening z. The marker, if this display owns it, follows 60 units above
        /// the label.
        /// </summary>
        public void UpdatePosition()
        {
            Vector3 screenPos = anchor.position + offset;

            Vector3 localPos = screenPos - Global.MainCamera.transform.position;
            // A point behind the camera still gets a mirrored screen position from
            // WorldToScreenPoint, so such points are parked off-panel instead.
            if (Vector3.Dot(localPos, Global.MainCamera.transform.forward) < 0f)
            {
                label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
                if (stateEffect) stateEffect.localPosition = new Vector3(2000f, -2000f, 0f);
                return;
            }

            screenPos = Global.MainCamera.WorldToScreenPoint(screenPos);
            screenPos = Global.UICamera.ScreenToWorldPoint(screenPos);

            Vector3 position = WorldToPanel.MultiplyPoint(screenPos);
            position.z = 0f;

            label.cachedTransform.localPosition = position;

            position.y += 60f; ;
            if (stateEffect) stateEffect.localPosition = position;
        }
    }

    /// <summary>
    /// Same projection as NPCInfoDisplay, but it also hides when the anchor is inactive, and it
    /// toggles label.enabled instead of only moving the label.
    /// </summary>
    private class TeleInfoDisplay
    {
        public NHUDLabel label;
        public Vector3 offset;
        public int teleID;
        public Transform anchor;

        public void UpdatePosition()
        {
            Vector3 screenPos = anchor.position + offset;
            Vector3 localPos = screenPos - Global.MainCamera.transform.position;
            if (Vector3.Dot(localPos, Global.MainCamera.transform.forward) < 0f || !anchor.gameObject.activeInHierarchy)
            {
                label.enabled = false;
                label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
                return;
            }

            screenPos = Global.MainCamera.WorldToScreenPoint(screenPos);
            screenPos = Global.UICamera.ScreenToWorldPoint(screenPos);

            Vector3 position = WorldToPanel.MultiplyPoint(screenPos);
            position.z = 0f;

            if (!label.enabled)
            {
                label.enabled = true;
            }

            label.cachedTransform.localPosition = position;
        }
    }

    /// <summary>
    /// When false, ManualUpdate still drops dead entries but skips repositioning, so labels stay
    /// where HideNPCHUD parked them until it is set back to true.
    /// </summary>
    private bool mEnableNPCHUD = true;
    public bool EnableNPCHUD
    {
        set
        {
            if (value == mEnableNPCHUD) return;
            mEnableNPCHUD = value;
            // Setting true does not reposition anything itself; the next ManualUpdate does.
            if (!value) HideNPCHUD();
        }
        get { return mEnableNPCHUD; }
    }

    /// <summary>
    /// Keyed by npcID. An NPC can be in the active or the cached map; unused entries are free
    /// labels that are always taken from the end of the list.
    /// </summary>
    private DictionaryView<int, NPCInfoDisplay> mActiveNPCInfos = new DictionaryView<int, NPCInfoDisplay>(32);
    private DictionaryView<int, NPCInfoDisplay> mCachedNPCInfos = new DictionaryView<int, NPCInfoDisplay>(32);
    private ListView<NPCInfoDisplay> mUnusedNPCInfos = new ListView<NPCInfoDisplay>(32);

    /// <summary>
    /// Keys are collected here while a dictionary is being enumerated and removed afterwards; the
    /// list is used for the NPC pass, cleared, then reused for the teleport pass.
    /// </summary>
    private List<int> mTempRemoveList = new List<int>(32);
    private DictionaryView<int, TeleInfoDisplay> mActiveTeleInfos = new DictionaryView<int, TeleInfoDisplay>(8);
    private ListView<TeleInfoDisplay> mUnusedTeleInfos = new ListView<TeleInfoDisplay>(8);

    void Awake()
    {
        // The marker starts parked off-panel until SetNPCStateSprite gives it to a display.
        GameObject go = NGUITools.AddChild(panel.gameObject, npcStatePrefab);
        mNPCStateEffect = go.transform;
        mNPCStateEffect.localPosition = new Vector3(2000f, -2000f, 0f);

        // Preallocate 32 objects
        for (int i = 0; i < 32; ++i)
        {
            // Pooled labels start disabled and parked; AddNPCInfo enables one when it is taken.
            NPCInfoDisplay nd = new NPCInfoDisplay();
            NHUDLabel sd = NHUDLabel.AddChild(panel.cachedTransform);
            sd.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
            sd.enabled = false;
            sd.dynamicFont = font;
            sd.color = TMUITool.HexToColorEx(0x7BF883u);
            sd.fontSize = 14;
            sd.effectStyle = NHUDLabel.EffectStyle.Outline4;
            sd.effectColor = new Color32(0, 0, 0, 255);
            nd.label = sd;
            mUnusedNPCInfos.Add(nd);
        }

        // Preallocate 8 objects
        for (int i = 0; i < 8; ++i)
        {
            TeleInfoDisplay td = new TeleInfoDisplay();
            NHUDLabel label = NHUDLabel.AddChild(panel.cachedTransform);
            td.label = label;
            label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
            label.enabled = false;
            label.dynamicFont = font;
            label.color = new Color32(27, 217, 22, 255);
            label.effectStyle = NHUDLabel.EffectStyle.Outline4;
            label.effectColor = new Color32(10, 53, 0, 255);
            label.fontSize = 16;
            mUnusedTeleInfos.Add(td);
        }

        // Set once here, so later moves or scaling of the panel are not reflected in label
        // positions.
        WorldToPanel = panel.cachedTransform.worldToLocalMatrix;
        Instance = this;
    }

    public override void ManualUpdate()
    {
        var enumrator = mActiveNPCInfos.GetEnumerator();
        while (enumrator.MoveNext())
        {
            NPCInfoDisplay nd = enumrator.Current.Value;
            // An entry is dropped when its anchor has been destroyed or when ObjectsManager has no
            // sprite for npcID + 2130706432. AddNPCInfo subtracts the same constant from
            // nextNpcId, so sprite IDs and NPC IDs differ by this offset.
            if (!nd.anchor || ObjectsManager.FindSprite(2130706432 + nd.npcID) == null)
            {
                mTempRemoveList.Add(enumrator.Current.Key);
            }
            else if (mEnableNPCHUD)
            {
                nd.UpdatePosition();
            }
        }

        if (mTempRemoveList.Count > 0)
        {
            for (int i = 0; i < mTempRemoveList.Count; ++i)
            {
                RemoveNPCInfo(mTempRemoveList[i]);
            }
            mTempRemoveList.Clear();
        }

        var iter = mActiveTeleInfos.GetEnumerator();
        while (iter.MoveNext())
        {
            TeleInfoDisplay td = iter.Current.Value;
            // Teleport entries are only dropped when their anchor is destroyed; an inactive anchor
            // is just hidden by UpdatePosition.
            if (!td.anchor)
            {
                mTempRemoveList.Add(iter.Current.Key);
            }
            else if (mEnableNPCHUD)
            {
                td.UpdatePosition();
            }
        }

        if (mTempRemoveList.Count > 0)
        {
            for (int i = 0; i < mTempRemoveList.Count; ++i)
            {
                RemoveTeleportInfo(mTempRemoveList[i]);
            }
            mTempRemoveList.Clear();
        }
    }

    // preload the npc info for later use, typically it can be invoked when loading a scene
    public void PreloadSceneNPCInfo(int npcID)
    {
        // Only the cached map is checked. If the NPC is also active, a second entry gets cached,
        // and RemoveNPCInfo will later send the active one to the unused pool because the key is
        // already cached. Without config data nothing is prepared.
        if (mCachedNPCInfos.ContainsKey(npcID)) return;
        NPCInfoVO data = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (data == null) return;
        NPCInfoDisplay npcInfo = null;

        if (mUnusedNPCInfos.Count > 0)
        {
            npcInfo = mUnusedNPCInfos[mUnusedNPCInfos.Count - 1];
            mUnusedNPCInfos.RemoveAt(mUnusedNPCInfos.Count - 1);
        }
        else
        {
            // Pool exhausted: a new label gets the same font, colour, size and outline as the ones
            // from Awake.
            npcInfo = new NPCInfoDisplay();
            NHUDLabel label = NHUDLabel.AddChild(panel.cachedTransform);
            npcInfo.label = label;
            label.dynamicFont = font;
            label.color = TMUITool.HexToColorEx(0x7BF883u);
            label.fontSize = 14;
            label.effectStyle = NHUDLabel.EffectStyle.Outline4;
            label.effectColor = new Color32(0, 0, 0, 255);
            label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
        }
        var npcNameStr = "";
        int diaoxiangnpcId = WeddingPartyManager.GetDiaoXiangNpcId();
        // If the config ID equals WeddingPartyManager.GetDiaoXiangNpcId(), the text is
        // GetDiaoXiangName(). Otherwise it is SName, prefixed by Function and "•" when Function is
        // set: Function "Shop" and SName "Keeper" give "Shop•Keeper".
        if (diaoxiangnpcId == data.ID)
        {
             npcNameStr  = WeddingPartyManager.GetDiaoXiangName();
             npcInfo.label.text = npcNameStr;
        }
        else
        {
           npcNameStr = data.SName;
           if (!string.IsNullOrEmpty(data.Function)) npcNameStr = new StringBuilder(data.Function).Append("•").Append(data.SName).ToString();
           npcInfo.label.text = npcNameStr;
        }
        // The label stays parked, and npcID is left unset, until AddNPCInfo or ShowNpcTaskState
        // picks it up.
        mCachedNPCInfos.Add(npcID, npcInfo);
    }

    // release all npc info, typically it can be called when destroying a scene
    public void ReleaseAllInfo()
    {
        // Runs first so the current owner's stateEffect link is cleared before the displays are
        // pooled.
        ReleaseNPCStateSprite();

        // Each active entry is disabled, parked and cleared of anchor and npcID before it goes
        // back to the unused pool.
        var enumrator = mActiveNPCInfos.GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, NPCInfoDisplay> kvPair = enumrator.Current;

            NPCInfoDisplay distInfoTemp = kvPair.Value;
            distInfoTemp.label.enabled = false;
            distInfoTemp.label.cachedTransform.localPosition = new Vector3(2000f, -2000, 0f);
            distInfoTemp.anchor = null;
            distInfoTemp.npcID = 0;
            mUnusedNPCInfos.Add(distInfoTemp);
        }
        mActiveNPCInfos.Clear();

        // Cached entries are pooled too, so their names must be preloaded again after this call.
        enumrator = mCachedNPCInfos.GetEnumerator();
        while (enumrator.MoveNext())
        {
            NPCInfoDisplay distInfoTemp = enumrator.Current.Value;
            distInfoTemp.label.enabled = false;
            distInfoTemp.label.cachedTransform.localPosition = new Vector3(2000f, -2000, 0f);
            distInfoTemp.anchor = null;
            distInfoTemp.npcID = 0;
            mUnusedNPCInfos.Add(distInfoTemp);
        }
        mCachedNPCInfos.Clear();

        var iter = mActiveTeleInfos.GetEnumerator();
        while (iter.MoveNext())
        {
            TeleInfoDisplay distInfoTemp = iter.Current.Value;
            NHUDLabel label = distInfoTemp.label;
            label.enabled = false;
            label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);

            distInfoTemp.anchor = null;
            distInfoTemp.teleID = 0;
            mUnusedTeleInfos.Add(distInfoTemp);
        }
        mActiveTeleInfos.Clear();
    }

    /// <summary>
    /// Checks cached entries before active ones; for an ID in neither map the call does nothing and
    /// preloads nothing.
    /// </summary>
    public void SetNpcName(int npcId, string npcName)
    {
        NPCInfoDisplay npcInfo = null;
        if (mCachedNPCInfos.TryGetValue(npcId, out npcInfo))
        {
            npcInfo.label.text = npcName;
        }
        else if (mActiveNPCInfos.TryGetValue(npcId, out npcInfo))
        {
            npcInfo.label.text = npcName;
        }
    }

    /// <summary>
    /// Follows one of three paths. An already active entry only gets a new anchor and offset,
    /// keeping its text. A cached entry is promoted to active. Otherwise a label is taken from the
    /// pool and named from config data.
    /// </summary>
    public void AddNPCInfo(NpcSprite npcSprite, Vector3 offset)
    {
        if (npcSprite == null || !npcSprite.The3DGameObject)
            return;

        NPCInfoDisplay npcInfo = null;
        if (mActiveNPCInfos.TryGetValue(npcSprite.ExtensionID, out npcInfo))
        {
            npcInfo.anchor = npcSprite.The3DGameObject.transform;
            npcInfo.offset = offset;

            return;
        }

        // Applies a pending state stored in nextNpcState and nextNpcId when the sprite whose
        // RoleID matches arrives. nextNpcId is not reset here. Because the entry is not active
        // yet, ShowNpcTaskState takes its preload branch.
        if (nextNpcId != -1 && nextNpcId == npcSprite.RoleID) {
            if (nextNpcState != AldaRix.GameEngine.Logic.NPCTaskStates.None) {
                ShowNpcTaskState(nextNpcId - 2130706432, nextNpcState, true);
            }
        }

        if (mCachedNPCInfos.TryGetValue(npcSprite.ExtensionID, out npcInfo))
        {
            npcInfo.anchor = npcSprite.The3DGameObject.transform;
            npcInfo.label.enabled = true;
            npcInfo.offset = offset;

            // Cache expanded, we need to activate it
            npcInfo.npcID = npcSprite.ExtensionID;
            mCachedNPCInfos.Remove(npcSprite.ExtensionID);
            mActiveNPCInfos.Add(npcSprite.ExtensionID, npcInfo);

            return;
        }

        // With no config data the NPC gets no label. Unlike PreloadSceneNPCInfo, this path uses
        // SName without the Function prefix.
        NPCInfoVO vo = ConfigVO<NPCInfoVO>.Instance.GetData(npcSprite.ExtensionID);
        if (vo == null) return;
        if (mUnusedNPCInfos.Count > 0)
        {
            npcInfo = mUnusedNPCInfos[mUnusedNPCInfos.Count - 1];
            npcInfo.label.enabled = true;
            mUnusedNPCInfos.RemoveAt(mUnusedNPCInfos.Count - 1);
        }
        else
        {
            npcInfo = new NPCInfoDisplay();
            NHUDLabel label = NHUDLabel.AddChild(panel.cachedTransform);
            label.dynamicFont = font;
            label.color = TMUITool.HexToColorEx(0x7BF883u);
            label.fontSize = 14;
            label.effectStyle = NHUDLabel.EffectStyle.Outline4;
            label.effectColor = new Color32(0, 0, 0, 255);
            label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
            npcInfo.label = label;
        }
        npcInfo.anchor = npcSprite.The3DGameObject.transform;
        npcInfo.npcID = npcSprite.ExtensionID;
        npcInfo.offset = offset;
        var npcNameStr = "";
        int diaoxiangnpcId = WeddingPartyManager.GetDiaoXiangNpcId();
        if (diaoxiangnpcId == vo.ID)
        {
            npcNameStr = WeddingPartyManager.GetDiaoXiangName();
            npcInfo.label.text = npcNameStr;
        }
        else
        {
            npcNameStr = vo.SName;
        }
        npcInfo.label.text = npcNameStr;

        mActiveNPCInfos.Add(npcInfo.npcID, npcInfo);
    }

    /// <summary>
    /// Keyed by teleport.Key and needs a live TempEffectObj. An existing entry only gets its anchor
    /// rebound; its offset and text stay as they were.
    /// </summary>
    public void AddTeleportInfo(GTeleport teleport, Vector3 offset)
    {
        if (teleport == null || !teleport.TempEffectObj)
            return;

        TeleInfoDisplay td = null;
        if (mActiveTeleInfos.TryGetValue(teleport.Key, out td))
        {
            td.anchor = teleport.TempEffectObj.transform;

            return;
        }
        else
        {
            if (mUnusedTeleInfos.Count > 0)
            {
                td = mUnusedTeleInfos[mUnusedTeleInfos.Count - 1];
                mUnusedTeleInfos.RemoveAt(mUnusedTeleInfos.Count - 1);
            }
            else
            {
                td = new TeleInfoDisplay();
                NHUDLabel label = NHUDLabel.AddChild(panel.cachedTransform);
                td.label = label;
                label.dynamicFont = font;
                label.color = new Color32(27, 217, 22, 255);
                label.effectStyle = NHUDLabel.EffectStyle.Outline4;
                label.effectColor = new Color32(10, 53, 0, 255);
                label.fontSize = 16;
                label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
            }
            td.anchor = teleport.TempEffectObj.transform;      
            // The label text is the teleport's Tip.
            td.label.text = teleport.Tip;
            td.label.enabled = true;
            td.teleID = teleport.Key;
            td.offset = offset;

            mActiveTeleInfos.Add(td.teleID, td);
        }
    }

    /// <summary>
    /// A pending state that AddNPCInfo applies when a sprite whose RoleID equals nextNpcId arrives;
    /// -1 means nothing is pending.
    /// </summary>
    public NPCTaskStates nextNpcState = NPCTaskStates.None;
    public int nextNpcId = -1;

    /// <summary>
    /// If the NPC is not active, its entry is preloaded into the cache so the marker can attach
    /// before the NPC's sprite exists. Without config data the preload adds nothing and the call
    /// has no effect.
    /// </summary>
    public void ShowNpcTaskState(int npcId, NPCTaskStates taskState, bool refresh)
    {
        NPCInfoDisplay npcInfo = null;
        if (mActiveNPCInfos.TryGetValue(npcId, out npcInfo))
        {
            SetNPCStateSprite(npcInfo, taskState, refresh);
        }
        else
        {
            PreloadSceneNPCInfo(npcId);
            if (mCachedNPCInfos.TryGetValue(npcId, out npcInfo))
            {
                // SetNPCStateSprite matches tasks by display.npcID, which is still 0 on a freshly
                // preloaded entry.
                npcInfo.npcID = npcId;
                SetNPCStateSprite(npcInfo, taskState, refresh);
            
            }
        }
    }

    /// <summary>
    /// Does nothing for an unknown ID; otherwise the label is disabled, parked and the entry goes
    /// back to the unused pool.
    /// </summary>
    public void RemoveTeleportInfo(int teleID)
    {
        TeleInfoDisplay distInfoTemp = null;
        if (!mActiveTeleInfos.TryGetValue(teleID, out distInfoTemp))
            return;
        NHUDLabel label = distInfoTemp.label;
        label.enabled = false;
        label.cachedTransform.position = new Vector3(2000f, -2000f, 0);
        distInfoTemp.teleID = 0;
        distInfoTemp.anchor = null;
        mUnusedTeleInfos.Add(distInfoTemp);
        mActiveTeleInfos.Remove(teleID); 
    }

    /// <summary>
    /// Moves an active entry to the cache, so a returning NPC is promoted by AddNPCInfo with its
    /// text intact. If the cache already holds that ID, the entry goes to the unused pool instead.
    /// The marker is released if this entry owns it.
    /// </summary>
    private void RemoveNPCInfo(int npcID)
    {
        NPCInfoDisplay distInfoTemp = null;
        if (!mActiveNPCInfos.TryGetValue(npcID, out distInfoTemp))
            return;
        distInfoTemp.label.enabled = false;
        distInfoTemp.label.cachedTransform.position = new Vector3(2000f, -2000, 0);
        distInfoTemp.npcID = 0;
        distInfoTemp.anchor = null;
        if (distInfoTemp.stateEffect) ReleaseNPCStateSprite();
        mActiveNPCInfos.Remove(npcID);
        if (!mCachedNPCInfos.ContainsKey(npcID))
        {
            mCachedNPCInfos.Add(npcID, distInfoTemp);
        }
        else
        {
            mUnusedNPCInfos.Add(distInfoTemp);
        }        
    }

    /// <summary>
    /// Parks the marker and clears the owner's link; with no owner it only parks the marker.
    /// </summary>
    private void ReleaseNPCStateSprite()
    {
        mNPCStateEffect.localPosition = new Vector3(2000f, -2000f, 0f);
        if (mStateNPCDisplay != null)
        {
            mStateNPCDisplay.stateEffect = null;
            mStateNPCDisplay = null;
        }
    }

    /// <summary>
    /// Tags 0 to 4 show exactly one of the first five children; any other tag hides all five.
    /// GetChild throws if the prefab has fewer than five children.
    /// </summary>
    private void SetNPCState(int tag)
    {
        mNPCStateEffect.GetChild(0).gameObject.SetActive(tag == 0);
        mNPCStateEffect.GetChild(1).gameObject.SetActive(tag == 1);
        mNPCStateEffect.GetChild(2).gameObject.SetActive(tag == 2);
        mNPCStateEffect.GetChild(3).gameObject.SetActive(tag == 3);
        mNPCStateEffect.GetChild(4).gameObject.SetActive(tag == 4);
    }

    void SetNPCStateSprite(NPCInfoDisplay display, NPCTaskStates state, bool refresh)
    {
        if (display == null) return;
        // With None and refresh, the marker is released at once. With None and no refresh, the
        // final else branch releases it after assignment, so both end unowned.
        if (state == NPCTaskStates.None)
        {
            if (refresh)
            {
                ReleaseNPCStateSprite();
                return;
            }
        }

        // Taking the marker for a new display first clears the old owner's stateEffect, keeping
        // one owner at a time.
        if (display != mStateNPCDisplay && state != NPCTaskStates.None) ReleaseNPCStateSprite();

        mStateNPCDisplay = display;
        mStateNPCDisplay.stateEffect = mNPCStateEffect;
        // Scans the role's doing-task list for tasks whose SourceNPC is this NPC. The first match
        // is kept, but a TaskClass 0 match replaces it and ends the scan. For example, classes 7
        // then 0 give icon 0; class 7 alone gives icon 1.
        if (state == NPCTaskStates.NEWTASK && Global.Data.roleData.TaskDataList != null)
        {
            TaskVO resultTaskVo = null;
            for (int i = 0; i < Global.Data.roleData.TaskDataList.Count; i++)
            {
                TaskVO currentTaskVo = ConfigVO<TaskVO>.Instance.GetData(Global.Data.roleData.TaskDataList[i].DoingTaskID);
                if (currentTaskVo == null) continue;
                if (currentTaskVo.SourceNPC != display.npcID) continue;
                if (resultTaskVo == null)
                {
                    resultTaskVo = currentTaskVo;
                }

                if (currentTaskVo.TaskClass == 0)
                {
                    resultTaskVo = currentTaskVo;
                    break;
                }
            }

            if (resultTaskVo != null)
            {
                if (resultTaskVo.TaskClass == 0)
                {
                    SetNPCState(0);
                }
                else if (resultTaskVo.TaskClass == 8 || resultTaskVo.TaskClass == 7)
                {
                    SetNPCState(1);
                }
            }
            else if (display.npcID == 232 || display.npcID == 119)
            {
                SetNPCState(1);
            }
            else
            {
                ReleaseNPCStateSprite();
            }
        }
        else if (state == NPCTaskStates.DOINGTASK)
        {
            SetNPCState(2);
        }
        else if (state == NPCTaskStates.OKTASK)
        {
            SetNPCState(3);
        }
        else if (state == NPCTaskStates.NOTCONDDITION)
        {
            SetNPCState(4);
        }
        else
        {
            ReleaseNPCStateSprite();
        }
    }

    /// <summary>
    /// Only parks the labels and the marker. Entries stay in their pools and labels stay enabled,
    /// so ManualUpdate can show them again once EnableNPCHUD is true.
    /// </summary>
    private void HideNPCHUD()
    {
        var npiter = mActiveNPCInfos.GetEnumerator();
        while (npiter.MoveNext())
        {
            NPCInfoDisplay npcinfoTemp = npiter.Current.Value;
            npcinfoTemp.label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
            if (npcinfoTemp.stateEffect) npcinfoTemp.stateEffect.localPosition = new Vector3(2000f, -2000f, 0f);
        }
        var tpItar = mActiveTeleInfos.GetEnumerator();
        while (tpItar.MoveNext())
        {
            TeleInfoDisplay teleinfoTemp = tpItar.Current.Value;
            teleinfoTemp.label.cachedTransform.localPosition = new Vector3(2000f, -2000f, 0f);
        }
    }
}
