/*
 * Spawns a monster or NPC model for a cutscene step. Start picks the resource by type from CgCodes
 * and starts a loader with a completion callback. The callback names the model, starts its idle
 * animation and places it, and Release stops the loader.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;


public class CGCreateModelCtrl : CGCtrlItem
{

    public CGCreateModelCtrl(int id, string[] codes)
        : base(id, codes)
    {
    }

    private MonsterNPCResLoader mLoader = null;

    public override void Start()
    {
        base.Start();
        int typeId = (int)Global.SafeConvertToInt32(CgCodes[4]);
        int typeState = (int)Global.SafeConvertToInt32(CgCodes[5]);
        MonsterNPCLoaderData data = new MonsterNPCLoaderData();
        // CgCodes[5] of 1 loads a monster and 2 loads an NPC, both by the id in CgCodes[4]. Any
        // other value leaves the resource name and sprite type unset.
        if (typeState == 1)
        {
            data.resName = MonsterVOLogic.GetMonster3DResNameByID(typeId);
            data.spriteType = GSpriteTypes.Monster;
            data.typeID = typeId;
        }
        else if (typeState == 2)
        {
            data.resName = NPCInfoVOLogic.GetNPC3DResNameByID(typeId);
            data.spriteType = GSpriteTypes.NPC;
        }

        data.typeID = typeId;
        data.layer = LayerMask.NameToLayer("Sprites");
        mLoader = new MonsterNPCResLoader(data, new OnLoadMonsterNPCComplete(OnNPCLoadCompleted));
    }

    private void OnNPCLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // The loaded model is detached and its former parent destroyed, so only the model itself
        // stays in the scene.
        var model = go.transform.parent;
        go.transform.parent = null;
        if (model != null)
        {
            GameObject.Destroy(model.gameObject);
        }

        // Naming it CgCodes[1] lets later steps find it through FindObjectInScene, which first
        // looks objects up by name.
        go.name = CgCodes[1];

        Animation ani = go.GetComponent<Animation>();
        if (null != ani)
        {
            // Monsters with a RefreshAnimation play it once, then queue a looping Stand; other
            // models loop Stand directly. AlwaysAnimate keeps them animating even when off screen.
            if (data.spriteType == GSpriteTypes.Monster)
            {
                MonsterVO VOData = ConfigVO<MonsterVO>.Instance.GetData(data.typeID);
                if (!string.IsNullOrEmpty(VOData.RefreshAnimation))
                {
                    ani.cullingType = AnimationCullingType.AlwaysAnimate;

                    ani[VOData.RefreshAnimation].wrapMode = WrapMode.Once;
                    ani.CrossFade(VOData.RefreshAnimation, 0.15f);
                    ani["Stand"].wrapMode = WrapMode.Loop;
                    ani.CrossFadeQueued("Stand");
                }
                else
                {
                    ani.cullingType = AnimationCullingType.AlwaysAnimate;
                    ani.wrapMode = WrapMode.Loop;
                    ani.CrossFade("Stand", 0.15f);
                }
            }
            else
            {
                ani.cullingType = AnimationCullingType.AlwaysAnimate;
                ani.wrapMode = WrapMode.Loop;
                ani.CrossFade("Stand", 0.15f);
            }
        }

        foreach (SkinnedMeshRenderer rendererChild in go.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            rendererChild.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        if (data.spriteType == GSpriteTypes.NPC)
        {
            U3DUtils.ReplaceMaterials4NPC(go, data.typeID);
        }

        {
            string[] endrotation = CgCodes[6].Split(',');
            // CgCodes[2] and CgCodes[3] are scaled by 0.01, so 1250 becomes 12.5. The height comes
            // from the leader's current y, and CgCodes[6] gives "x,y,z" Euler angles.
            go.transform.position = new Vector3(Global.SafeConvertToFloat(CgCodes[2]) * 0.01f,
                Global.Data.GameScene.Leader.The3DGameObject.transform.position.y,
                Global.SafeConvertToFloat(CgCodes[3]) * 0.01f);
            go.transform.rotation = Quaternion.Euler(
                new Vector3(
                Global.SafeConvertToFloat(endrotation[0]),
                Global.SafeConvertToFloat(endrotation[1]),
                Global.SafeConvertToFloat(endrotation[2]))
                );
            go.SetActive(true);
        }

    }


    public override void OnUpdate()
    {

    }

    public override void Release()
    {
        base.Release();
        // The loader is stopped after the base release and the reference cleared, so a second
        // Release does not stop it again.
        if (this.mLoader != null)
        {
            this.mLoader.Stop();
            this.mLoader = null;
        }
    }
}
