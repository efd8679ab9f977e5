/*
 * Spawns a configured effect at a CG step. Start takes its position from an explicit "x,y,z" in
 * CgCodes[3] or from the object named by CgCodes[1]. It then looks up the effect config by
 * CgCodes[2] and hands an EffectEvent to an FxResLoader. OnFxLoadComplete attaches the loaded
 * object to the event and hides it if the event is not yet enabled.
 */
using System;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Network;
using UnityEngine;

/// <summary>
/// CG播放特效类
/// </summary>
public class CGPlaySFxCtrl : CGCtrlItem
{
    public CGPlaySFxCtrl(int id, string[] codes) : base(id, codes) { }

    public override void Start()
    {
        base.Start();

        Vector3 cacheLocalPos = new Vector3();
        Quaternion cacheLocalRotation = Quaternion.identity;
        // With four or more codes, the fourth gives the position and the rotation stays identity.
        // Otherwise the target's world position and rotation are used, or the origin if the target
        // is not found.
        if (CgCodes.Length >= 4)
        {
            string[] pos = CgCodes[3].Split(',');
            cacheLocalPos = new Vector3(Global.SafeConvertToFloat(pos[0]), Global.SafeConvertToFloat(pos[1]), Global.SafeConvertToFloat(pos[2]));
        }
        else
        {
            GameObject go = FindObjectInScene(CgCodes[1]);
            if (go != null)
            {
                cacheLocalPos = go.transform.position;
                cacheLocalRotation = go.transform.rotation;
            }
        }
           DecorationVO decVO = ConfigVO<DecorationVO>.Instance.GetData(Global.SafeConvertToInt32(CgCodes[2]));

           if (decVO != null)
           {

               FxResLoaderData data = new FxResLoaderData();
               EffectEvent evt = new EffectEvent();
               data.effEvent = evt;
               data.assetName = decVO.ResName;
               data.localPosition = cacheLocalPos;
               data.localRotation = cacheLocalRotation;
               evt.Duration = decVO.Duration;
               evt.ID = decVO.ID;
               evt.IsEnable = false;
               evt.StartTime = decVO.StartTime;
               evt.isLoop = decVO.isLoop;
               // Only a start time of zero or less enables the effect at once; a positive start
               // time leaves it disabled, so the load callback deactivates the object.
               if (evt.StartTime <= 0)
               {
                   evt.IsEnable = true;
               }
               evt.Loader = new FxResLoader(data, OnFxLoadComplete);
           }
    }

    private void OnFxLoadComplete(FxResLoaderData data, UnityEngine.GameObject go)
    {
        if(null == go)
        {
            return;
        }
        data.effEvent.Obj = go;
        // Effects that are not yet enabled are flagged as skill-managed and deactivated; a null
        // load result leaves the event without an object.
        if (!data.effEvent.IsEnable)
        {
            ManagedObject manager = go.GetComponent<ManagedObject>();
            if (null != manager)
            {
                manager.isSkillManage = true;
            }
            go.SetActive(false);
        }
    }

    public override void OnUpdate()
    {
    }

    public override void Release()
    {
        base.Release();
    }
}
