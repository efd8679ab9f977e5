/*
 * Shakes the main camera once when the step starts, scaling two of the shake arguments by the
 * strength read from CgCodes[1].
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class CGCameraShakeCtrl : CGCtrlItem
{
    public CGCameraShakeCtrl(int id, string[] cgCodes)
        : base(id, cgCodes)
    {
    }

    public override void Start()
    {
        base.Start();

        CameraShake cameraShake = CameraShake.GetInstance(Global.MainCamera);
        float strength = Global.SafeConvertToFloat(CgCodes[1]);

        // When no instance is returned, nothing shakes.
        if (null != cameraShake)
        {
            cameraShake.ShakeForSeconds(1, 0.01f, 0.02f * strength, 0.01f * strength);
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
