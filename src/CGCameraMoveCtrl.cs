/*
 * Drives a scripted camera move for a cutscene step. The constructor parses the step's code
 * strings into start and end poses and per-millisecond increments. Start takes control from the
 * scene's PlayerCamera, and OnUpdate places the camera by linear interpolation over elapsed real
 * time. The camera looks at an anchor plus an offset, where the anchor is either a followed object
 * or a fixed point, and sits a set distance back along its own forward axis. ResetState hands
 * control back; if Release comes first, it leaves UpdateCgCamera with PlayerCamera so the end pose
 * keeps being applied.
 */
using System;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class CGCameraMoveCtrl : CGCtrlItem
{

    Transform CameraTrans;
    Transform FollowTrans;
    //选择相机初始和结束角度(旋转)
    bool UseRolePos;
    Vector3 CamraPos = new Vector3(0, 0, 0);
    float StartDis, EndDis, AddDis;
    Vector3 StartRotation, EndRotation, AddRotation;
    float StartX, EndX, AddX;
    float StartY, EndY, AddY;
    float StartZ, EndZ, AddZ;
    int Duration;
    bool IsStartMoveCamera;
    bool HasInit = false;
    float StartTime = 0;




    public CGCameraMoveCtrl(int id, string[] codes)
        : base(id, codes)
    {

        CameraTrans = Global.MainCamera.transform;
        //隐藏建筑
        if (codes[1] == "1")
        {
            int Mask = MainGame._current.MainCamera.cullingMask;
            Mask &= ~(1 << LayerMask.NameToLayer("Building"));
            MainGame._current.MainCamera.cullingMask = Mask;
        }

        // A non-empty codes[6] of the form "x,y,z" selects a fixed anchor point. Otherwise the
        // camera follows codes[2], where "0" is the leader. With two or fewer codes, follow mode
        // has no target.
        if (codes.Length >= 7 && !string.IsNullOrEmpty(codes[6]))
        {
            UseRolePos = false;
            string[] broadcastpos;
            broadcastpos = codes[6].Split(',');
            CamraPos = new Vector3(Global.SafeConvertToFloat(broadcastpos[0]), Global.SafeConvertToFloat(broadcastpos[1]), Global.SafeConvertToFloat(broadcastpos[2]));
        }
        else
        {
            UseRolePos = true;
            if (codes.Length > 2)
            {
                if (codes[2] == "0")
                {
                    FollowTrans = Global.Data.GameScene.Leader.The3DGameObject.transform;
                }
                else
                {
                    //相机指向对象
                    GameObject followTarget = FindObjectInScene(codes[2]);
                    if (followTarget != null)
                    {
                        FollowTrans = followTarget.transform;
                    }
                    else
                    {
                        // This early return leaves HasInit false, so OnUpdate never moves the
                        // camera for this item.
                        return;
                    }
                }
            }

        }


        // codes[3] and codes[4] are "distance,angle,angle,x[,y[,z]]". The two angles become Euler
        // x and y with z left at 0, the distance is parsed as an integer, and a missing y or z
        // offset stays 0.
        string[] startdis = codes[3].Split(',');
        StartDis = Global.SafeConvertToInt32(startdis[0]);
        StartRotation = new Vector3(Global.SafeConvertToInt32(startdis[1]), Global.SafeConvertToInt32(startdis[2]));
        StartX = Global.SafeConvertToFloat(startdis[3]);
        if (startdis.Length > 4) StartY = Global.SafeConvertToFloat(startdis[4]);
        if (startdis.Length > 5) StartZ = Global.SafeConvertToFloat(startdis[5]);

        string[] enddsi = codes[4].Split(',');
        EndDis = Global.SafeConvertToInt32(enddsi[0]);
        EndRotation = new Vector3(Global.SafeConvertToInt32(enddsi[1]), Global.SafeConvertToInt32(enddsi[2]));
        EndX = Global.SafeConvertToFloat(enddsi[3]);
        if (enddsi.Length > 4) EndY = Global.SafeConvertToFloat(enddsi[4]);
        if (enddsi.Length > 5) EndZ = Global.SafeConvertToFloat(enddsi[5]);

        // Duration is in milliseconds and is clamped to at least 1, so the divisions below never
        // divide by zero.
        Duration = Math.Max(Global.SafeConvertToInt32(codes[5]), 1);

        // Each Add value is the change per millisecond. For example, StartDis 10, EndDis 4 and
        // Duration 2000 give AddDis -0.003, so after 1000 ms the distance is 7.
        AddRotation = (EndRotation - StartRotation) / Duration;
        AddX = (EndX - StartX) / Duration;
        AddY = (EndY - StartY) / Duration;
        AddZ = (EndZ - StartZ) / Duration;
        AddDis = (EndDis - StartDis) / Duration;

        HasInit = true;
    }

    /// <summary>
    /// Compared with the follow target's x in OnUpdate to decide whether to keep updating after the
    /// duration has ended.
    /// </summary>
    float PreFllowX = 0;

    public override void Start()
    {
        // Real time is used, so the move keeps its set speed even if Time.timeScale changes.
        StartTime = Time.realtimeSinceStartup;
        CameraTrans.localRotation = Quaternion.Euler(StartRotation);
        //相机可移动
        var objscene = GameObject.Find("scene");
        // Clearing CgCameraMoveUpdate drops any end-pose callback that an earlier camera item left
        // in Release. IsStopCameraCtrl stays raised until ResetState lowers it.
        if (objscene && null != objscene.GetComponent<PlayerCamera>())
        {
            objscene.GetComponent<PlayerCamera>().CgCameraMoveUpdate = null;
            objscene.GetComponent<PlayerCamera>().IsStopCameraCtrl = true;
        }
        IsStartMoveCamera = true;
        base.Start();

    }

    public override void OnUpdate()
    {

        if (IsStartMoveCamera && HasInit)
        {
            float curDuration = (Time.realtimeSinceStartup - StartTime) * 1000;
            // Runs while the move is in progress, and afterwards in follow mode whenever the
            // target's x differs from PreFllowX. Clamping to Duration then holds every value at
            // its end state while the anchor moves.
            if (curDuration <= Duration || (UseRolePos && FollowTrans != null && FollowTrans.position.x != PreFllowX))
            {
                curDuration = Math.Min(curDuration, Duration);

                float tempx = StartX + AddX * curDuration;
                float tempy = StartY + AddY * curDuration;
                float tempz = StartZ + AddZ * curDuration;


                float curdis = StartDis + AddDis * curDuration;


                Vector3 postemp = new Vector3(0, 0, 0);
                // A missing follow target falls back to CamraPos, which stays at the origin in
                // follow mode.
                if (UseRolePos && FollowTrans != null)
                {
                    postemp = FollowTrans.position + new Vector3(tempx, tempy, tempz);
                }
                else
                {
                    postemp = CamraPos + new Vector3(tempx, tempy, tempz);
                }
                // Rotation must be set before forward is read, because the distance is taken back
                // along the new facing. For example, facing +z with curdis 7 puts the camera 7
                // units behind the anchor in z.
                CameraTrans.localRotation = Quaternion.Euler(StartRotation + AddRotation * curDuration);
                var camerapos = postemp - CameraTrans.forward * curdis;
                CameraTrans.position = camerapos;

            }
        }

    }

    void UpdateCgCamera()
    {
        // Snaps straight to the end pose. Release installs this as PlayerCamera's callback when
        // ResetState was not called first.
        CameraTrans.localRotation = Quaternion.Euler(EndRotation);
        Vector3 postemp = new Vector3();
        if (UseRolePos)
        {
            if (FollowTrans == null) return;
            postemp = FollowTrans.position + new Vector3(EndX, EndY, EndZ);
        }
        else
        {
            // In fixed-point mode this end pose uses EndX and EndY only, with a zero z offset.
            postemp = CamraPos + new Vector3(EndX, EndY, 0);
        }

        var camerapos = postemp - CameraTrans.forward * EndDis;
        CameraTrans.position = camerapos;
    }
    bool HaveResetState;
    /// <summary>
    /// Returns camera control to PlayerCamera and records the reset, so Release does not install
    /// UpdateCgCamera.
    /// </summary>
    public override void ResetState()
    {
        var objscene = GameObject.Find("scene");
        if (objscene && null != objscene.GetComponent<PlayerCamera>())
        {
            objscene.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;

        }

        HaveResetState = true;
    }
    public override void Release()
    {
        IsStartMoveCamera = false;
        // Clearing both flags stops OnUpdate from moving the camera if it is still called.
        HasInit = false;
        if (!HaveResetState)
        {
            var objscene = GameObject.Find("scene");
            if (objscene && null != objscene.GetComponent<PlayerCamera>())
            {
                objscene.GetComponent<PlayerCamera>().CgCameraMoveUpdate = new EventDelegate.Callback(UpdateCgCamera);

            }
        }
        base.Release();
    }
}
