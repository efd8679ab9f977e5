/*
 * Publishes two global shader matrices. Before this camera renders, it sets one whose rows are the
 * camera's right vector, world up and a horizontal axis perpendicular to right. Each Update, it
 * sets a rotation about Y driven by Time.time.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MuCharacterCameraHelper : MonoBehaviour
{
    private Transform mTransform;
    int mWorld2HVMatID;
    int mEnvRotMatID;

    void Awake()
    {
        mTransform = transform;

        mWorld2HVMatID = Shader.PropertyToID("_Wolrd2HV");
        mEnvRotMatID = Shader.PropertyToID("_RotateMatrix");
    }

    void OnPreRender()
    {
        Vector4 r = mTransform.right;
        Vector4 u = Vector3.up;
        // Turns right's x and z by 90° in the ground plane and ignores r.y; a right vector of
        // (1,0,0) gives (0,0,-1).
        Vector4 f = new Vector4(r.z, 0, -r.x);

        Matrix4x4 m = new Matrix4x4();
        m.SetRow(0, r);
        m.SetRow(1, u);
        m.SetRow(2, f);

        Shader.SetGlobalMatrix(mWorld2HVMatID, m);
    }

    void Update()
    {
        Matrix4x4 envWind;
        envWind = new Matrix4x4();
        // The angle is Time.time in radians, so the rotation repeats about every 6.28 seconds.
        float s = Mathf.Sin(Time.time);
        float c = Mathf.Cos(Time.time);
        //--------------------Y--------------------
        //c     0   -s      0
        //0     1   0       0
        //s     0   c       0
        //0     0   0       1

        envWind[0, 0] = c;
        envWind[0, 2] = -s;

        envWind[1, 1] = 1;

        envWind[2, 0] = s;
        envWind[2, 2] = c;

        envWind[3, 3] = 1;

        Shader.SetGlobalMatrix(mEnvRotMatID, envWind);
    }
}
