/*
 * Moves the camera from its current pose to a target pose for a cutscene step. The constructor
 * works out an end position a set distance back from a target point along an end rotation.
 * OnUpdate then interpolates position and rotation over two separate millisecond durations. The
 * target is either a fixed point from codes[7] or an object named by codes[2], optionally shifted
 * by an offset, and a helper object carries the end rotation so its forward axis can be read.
 * Start takes control from PlayerCamera and ResetState returns it; if Release comes first, it
 * leaves UpdateCgCamera with PlayerCamera to hold the end pose.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class CGCameraZoomCtrl : CGCtrlItem
{

    Transform CameraTrans;
    Transform TragetTrans;
    //选择相机初始和结束角度(旋转)
    bool UseRolePos;
    Vector3 TargetPos = new Vector3(0, 0, 0);
    float EndDis;
    Vector3 StartRotation, EndRotation, AddRotation;
    Vector3 StartPos, EndPos, AddPos;
    float MoveDuration, RotateDuration;
    GameObject TargetTransObj;
    bool IsStartMoveCamera;
    float StartTime = 0;
    Vector3 TargetOffset;
    public CGCameraZoomCtrl(int id, string[] codes)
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


        // When codes[8] is present and not "0", codes[7] holds an "x,y,z" offset added to the
        // followed target instead of a fixed point.
        if (codes.Length >= 9 && !string.IsNullOrEmpty(codes[8]) && codes[8] != "0" && !string.IsNullOrEmpty(codes[7]))
        {
            //偏移
            string[] offtemp = codes[7].Split(',');
            TargetOffset = new Vector3(Global.SafeConvertToFloat(offtemp[0]), Global.SafeConvertToFloat(offtemp[1]), Global.SafeConvertToFloat(offtemp[2]));
        }
        // A codes[7] that is not "0" is taken as a fixed target point only when it is not an offset.
        if (codes.Length >= 8 && !string.IsNullOrEmpty(codes[7]) && codes[7] != "0" && (codes.Length < 9 || string.IsNullOrEmpty(codes[8]) || codes[8] == "0"))
        {
            UseRolePos = false;
            string[] broadcastpos;
            broadcastpos = codes[7].Split(',');
            TargetPos = new Vector3(Global.SafeConvertToFloat(broadcastpos[0]), Global.SafeConvertToFloat(broadcastpos[1]), Global.SafeConvertToFloat(broadcastpos[2]));

        }
        else
        {
            // In follow mode an object that cannot be found leaves TragetTrans null.
            UseRolePos = true;
            if (codes[2] == "0")
            {
                TragetTrans = Global.Data.GameScene.Leader.The3DGameObject.transform;
            }
            else
            {
                //相机指向对象
                GameObject targetObject = FindObjectInScene(codes[2]);
                if (targetObject != null)
                {
                    TragetTrans = targetObject.transform;
                }
            }
            //相机指向对象
            if (TragetTrans != null)
            {
                // Recording the target's starting position lets OnUpdate detect when the target
                // moves and retarget.
                PreFllowX = TragetTrans.position.x;
                PreFllowY = TragetTrans.position.y;
                PreFllowZ = TragetTrans.position.z;
            }
        }


        EndDis = Global.SafeConvertToFloat(codes[3]);
        string[] endrotation = codes[4].Split(',');


        // The start rotation is the camera's current local Euler angles, so the move begins from
        // wherever the camera already is. The end angles from codes[4] set x and y only, with z at
        // 0.
        StartRotation = CameraTrans.localRotation.eulerAngles;
        EndRotation = new Vector3(Global.SafeConvertToInt32(endrotation[0]), Global.SafeConvertToInt32(endrotation[1]));

        // This helper only turns EndRotation into a forward vector, and Release destroys it.
        TargetTransObj = new GameObject("CgMoveTargetPos");
        TargetTransObj.transform.rotation = Quaternion.Euler(EndRotation);
        var targetpos = Vector3.zero;
        if (UseRolePos && TragetTrans != null)
        {
            targetpos = TragetTrans.transform.position;
        }
        else
        {
            targetpos = TargetPos;
        }
        targetpos += TargetOffset;
        // The end position sits EndDis back from the target along the end facing. For example,
        // facing +z with target (0,0,0) and EndDis 5 gives (0,0,-5).
        EndPos = targetpos - TargetTransObj.transform.forward * EndDis;


        // StartPos is read in the constructor, not in Start, so the camera's position at
        // construction is where the move begins.
        StartPos = CameraTrans.transform.position;


        // codes[5] is the move time and codes[6] the rotation time, both in milliseconds.
        MoveDuration = Mathf.Max(Global.SafeConvertToInt32(codes[5]), 1);
        RotateDuration = Mathf.Max(Global.SafeConvertToInt32(codes[6]), 1);

        // Per-millisecond steps; each duration is at least 1 ms, so the steps stay finite.
        AddRotation = (EndRotation - StartRotation) / RotateDuration;
        AddPos = (EndPos - StartPos) / MoveDuration;


    }

    float PreFllowX = 0;
    float PreFllowY = 0;
    float PreFllowZ = 0;

    public override void Start()
    {
        StartTime = Time.realtimeSinceStartup;
        CameraTrans.localRotation = Quaternion.Euler(StartRotation);
        //相机可移动
        var objscene = GameObject.Find("scene");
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

        if (IsStartMoveCamera)
        {
            float curDuration = (Time.realtimeSinceStartup - StartTime) * 1000;
            if (UseRolePos && TragetTrans != null)
            {
                // When the followed target moves, the path is rebuilt from the camera's current
                // spot, but elapsed time still counts from Start. For example, with MoveDuration
                // 1000 and a target move at 500 ms, the camera jumps halfway toward the new end
                // and arrives at 1000 ms.
                if (TragetTrans.position.x != PreFllowX || TragetTrans.position.y != PreFllowY || TragetTrans.position.z != PreFllowZ)
                {
                    PreFllowX = TragetTrans.position.x;
                    PreFllowY = TragetTrans.position.y;
                    PreFllowZ = TragetTrans.position.z;

                    StartPos = CameraTrans.transform.position;
                    EndPos = TragetTrans.transform.position - TargetTransObj.transform.forward * EndDis;
                    AddPos = (EndPos - StartPos) / MoveDuration;
                    // Once both durations have passed, the interpolation below no longer runs, so
                    // the new end position is applied directly.
                    if (curDuration > RotateDuration && curDuration > MoveDuration)
                    {
                        CameraTrans.localPosition = EndPos;
                    }
                }
            }
            // Each part clamps to its own duration. For example, RotateDuration 500 and
            // MoveDuration 2000 at 800 ms give the end rotation and 40% of the path.
            if (curDuration <= RotateDuration || curDuration <= MoveDuration)
            {
                CameraTrans.localRotation = Quaternion.Euler(StartRotation + AddRotation * Mathf.Min(curDuration, RotateDuration));
                CameraTrans.localPosition = StartPos + AddPos * Mathf.Min(curDuration, MoveDuration);
            }
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        var objscene = GameObject.Find("scene");
        if (objscene && null != objscene.GetComponent<PlayerCamera>())
        {
            objscene.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
        }

        // Records that control was returned, so Release does not install UpdateCgCamera.
        HaveResetState = true;

    }
    bool HaveResetState;
    public override void Release()
    {
        this.IsStartMoveCamera = false;
        if (!HaveResetState)
        {
            var objscene = GameObject.Find("scene");
            if (objscene && null != objscene.GetComponent<PlayerCamera>())
            {
                // Without a ResetState, the end pose stays applied through PlayerCamera's callback
                // after this item is released.
                objscene.GetComponent<PlayerCamera>().CgCameraMoveUpdate = new EventDelegate.Callback(UpdateCgCamera);

            }
        }
        if (TargetTransObj != null)
        {
            // UpdateCgCamera rebuilds the helper with EndRotation when it finds it destroyed.
            GameObject.Destroy(TargetTransObj);
        }
        base.Release();
    }

    void UpdateCgCamera()
    {
        // Elapsed time still counts from Start, so the callback acts only while a duration has not
        // run out or the follow target's x differs from PreFllowX.
        float curDuration = (Time.realtimeSinceStartup - StartTime) * 1000;
        if (curDuration <= RotateDuration || curDuration <= MoveDuration || (UseRolePos && TragetTrans != null && TragetTrans.position.x != PreFllowX))
        {
            // Follow mode with no target has nothing to aim at, so this returns before TragetTrans
            // would be read.
            if (UseRolePos && TragetTrans == null) return;
            var targetpos = Vector3.zero;
            if (UseRolePos)
            {
                targetpos = TragetTrans.transform.position;
            }
            else
            {
                targetpos = TargetPos;
            }
            targetpos += TargetOffset;
            // Unity's null check is true once Release has destroyed the helper, so it is rebuilt
            // with the end rotation to give the same forward axis.
            if (TargetTransObj == null)
            {
                TargetTransObj = new GameObject("CgMoveTargetPos");
                TargetTransObj.transform.rotation = Quaternion.Euler(EndRotation);
            }
            EndPos = targetpos - TargetTransObj.transform.forward * EndDis;
            // Unlike OnUpdate, this sets the end rotation and end position at once rather than
            // interpolating.
            CameraTrans.localRotation = Quaternion.Euler(EndRotation);
            CameraTrans.localPosition = EndPos;
        }
    }
}
