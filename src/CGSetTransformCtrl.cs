/*
 * Places or turns a CG target using CgCodes[2] as "x,y,z". If CgCodes[1] finds a GSprite,
 * SetPosition uses x and z as its rounded map coordinate and SetRoation turns the y angle into one
 * of eight directions. Otherwise a scene GameObject takes the raw vector as its world position or
 * Euler rotation.
 */
using System;
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// CG设置实体位置类
/// </summary>
public class CGSetTransformCtrl : CGCtrlItem
{
    public CGSetTransformCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();

        //是否为GSprite实体
        GSprite s = FindSpriteInScence(CgCodes[1]);
        if (s != null)
        {
            string[] pos = CgCodes[2].Split(',');

            if (mCgType == CGTriggleType.SetPosition)
            {
                // The middle value is ignored for sprites; for example "10.6,0,3.4" gives
                // Point(11,3).
                s.Coordinate = new Point(Mathf.RoundToInt(Global.SafeConvertToFloat(pos[0])), Mathf.RoundToInt(Global.SafeConvertToFloat(pos[2])));
            }
            else if (mCgType == CGTriggleType.SetRoation)
            {
                s.Direction = GetDirection(Global.SafeConvertToFloat(pos[1]));
            }
        }
        else
        {
            GameObject go = FindObjectInScene(CgCodes[1]);
            if (go != null)
            {
                string[] pos = CgCodes[2].Split(',');

                if (mCgType == CGTriggleType.SetPosition)
                {
                    go.transform.position = new Vector3(Global.SafeConvertToFloat(pos[0]) , Global.SafeConvertToFloat(pos[1]), Global.SafeConvertToFloat(pos[2]));
                }
                else if (mCgType == CGTriggleType.SetRoation)
                {
                    go.transform.rotation = Quaternion.Euler(new Vector3(Global.SafeConvertToFloat(pos[0]), Global.SafeConvertToFloat(pos[1]), Global.SafeConvertToFloat(pos[2])));
                }
            }
            
        }
    }

    /// <summary>
    /// 将一个角度值[-180,180]转成八方向
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    private int GetDirection(float angle)
    {
        int dir = 0;
        // 将angle的范围转换为0-180度，并按四舍五入旋转方向
        float atemp = Mathf.Abs(angle);
        // The sectors are 45 degrees wide, centred on 0, ±45, ±90, ±135 and 180. Positive angles
        // take 1 to 3 and negative angles take 7 to 5, and the result is then shifted by one
        // modulo 8. So 0 gives 1, 45 gives 2, -45 gives 0 and 180 gives 5.
        if (atemp < 22.5)
        {
            dir = 0;
        }
        else if (atemp >= 22.5 && atemp < 67.5)
        {
            dir = (angle > 0) ? 1 : 7;
        }
        else if (atemp >= 67.5 && atemp < 112.5)
        {
            dir = (angle > 0) ? 2 : 6;
        }
        else if (atemp >= 112.5 && atemp < 157.5)
        {
            dir = (angle > 0) ? 3 : 5;
        }
        else if (atemp >= 157.5)
        {
            dir = 4;
        }

        if (dir >= 0)
        {
            dir = (dir + 1) % 8;
        }
        return dir;
    }

    public override void OnUpdate()
    {
        
    }

    public override void Release()
    {
        base.Release();
    }
}
