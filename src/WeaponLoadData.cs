using System.Collections.Generic;

using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.AssetManagement;

/// <summary>
/// The weapons a role model shows and the hand bones they hang on. weaponList and hangPointList
/// are filled by InitWeaponDataAndHangPoints and stay index-aligned; WeaponResLoader loads
/// weaponList in that order.
/// </summary>
public class WeaponLoadData
{
    public GameObject parent;
    public float scale = 1f;
    public int occupation;
    public int roleSex;
    public Dictionary<int, RoleEquipData> roleEquipData;
    public List<SurfaceData> surfaceList;
    public List<GoodsData> shengeJueXingWeaponDataList;
    public CacheType cacheType = CacheType.CacheAutoRelease;

    public List<GoodsData> weaponList = new List<GoodsData>();
    public List<string> hangPointList = new List<string>();

    /// <summary>
    /// The "guang" glow object of the last weapon loaded, set by WeaponResLoader.
    /// </summary>
    public GameObject WeapEffect;

    /// <summary>
    /// Picks the weapons to show: the awakening weapons if there are any, else the worn fashion
    /// weapons, else the equipped weapons, else the default weapon of the occupation. Each gets
    /// its hand bone: shields "dun", quivers "jiantong", bag slot 1 "youshou", the rest "zuoshou".
    /// </summary>
    public void InitWeaponDataAndHangPoints(List<GoodsData> goodsDataList)
    {
        weaponList.Clear();
        hangPointList.Clear();

        if (null != shengeJueXingWeaponDataList && shengeJueXingWeaponDataList.Count > 0)
        {
            for (int i = 0; i < shengeJueXingWeaponDataList.Count; i++)
            {
                AddWeapon(shengeJueXingWeaponDataList[i]);
            }
        }

        if (weaponList.Count <= 0 && null != goodsDataList && null != surfaceList)
        {
            for (int index = 0; index < surfaceList.Count; index++)
            {
                if (surfaceList[index].goods_dbid <= 0 || surfaceList[index].state <= 0)
                {
                    continue;
                }
                for (int i = 0; i < goodsDataList.Count; i++)
                {
                    if (null == goodsDataList[i] || goodsDataList[i].Using <= 0 || goodsDataList[i].Id != surfaceList[index].goods_dbid)
                    {
                        continue;
                    }
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                    if (vo != null && GoodsManager.IsFashionWeapon(vo))
                    {
                        AddWeapon(goodsDataList[i]);
                    }
                }
            }
        }

        if (weaponList.Count <= 0 && null != goodsDataList)
        {
            for (int i = 0; i < goodsDataList.Count; i++)
            {
                if (null == goodsDataList[i] || goodsDataList[i].Using <= 0)
                {
                    continue;
                }
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                if (vo == null || vo.Categoriy < (int)GoodsCategoriy.WeaponSword || vo.Categoriy >= (int)GoodsCategoriy.WeaponEnd)
                {
                    continue;
                }
                AddWeapon(goodsDataList[i]);
            }
        }

        if (weaponList.Count <= 0)
        {
            GoodsData defaultWeapon = RoleDataHelper.GetDefaultWeaponData(occupation);
            if (null != defaultWeapon && defaultWeapon.GoodsID > 0)
            {
                AddWeapon(defaultWeapon);
            }
        }
    }

    private void AddWeapon(GoodsData goodsData)
    {
        if (null == goodsData)
        {
            return;
        }
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (vo == null)
        {
            return;
        }
        string hangPoint;
        if (vo.Categoriy == (int)GoodsCategoriy.WeaponShield)
        {
            hangPoint = "dun";
        }
        else if (vo.Categoriy == 24)
        {
            hangPoint = "jiantong";
        }
        else if (goodsData.BagIndex == 1)
        {
            hangPoint = "youshou";
        }
        else
        {
            hangPoint = "zuoshou";
        }
        weaponList.Add(goodsData);
        hangPointList.Add(hangPoint);
    }

    /// <summary>
    /// The pose the shown weapons give: the first weapon whose action is not one-handed decides
    /// it, two one-handed weapons give SD (D for the spell sword), none gives K. Shields and the
    /// shooting kinds do not count. With weapon objects given, only weapons whose object loaded
    /// count.
    /// </summary>
    public WeaponStates CalcWeaponState(List<GameObject> weaponObjects = null)
    {
        WeaponStates weaponState = WeaponStates.K;
        for (int i = 0; i < weaponList.Count; i++)
        {
            if (null != weaponObjects && (i >= weaponObjects.Count || null == weaponObjects[i]))
            {
                continue;
            }
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(weaponList[i].GoodsID);
            if (vo == null || vo.ActionType <= 0)
            {
                continue;
            }
            if (vo.Categoriy == (int)GoodsCategoriy.WeaponGun
                || vo.Categoriy == (int)GoodsCategoriy.WeaponGunShoot
                || vo.Categoriy == (int)GoodsCategoriy.WeaponBowShoot
                || vo.Categoriy == (int)GoodsCategoriy.WeaponShield)
            {
                continue;
            }
            WeaponStates actionState = (WeaponStates)vo.ActionType;
            if (actionState != WeaponStates.D)
            {
                return actionState;
            }
            if (weaponState == WeaponStates.D)
            {
                if (Global.CalcOriginalOccupationID(occupation) == Occupation.SpellSword)
                {
                    return WeaponStates.D;
                }
                return WeaponStates.SD;
            }
            weaponState = WeaponStates.D;
        }
        return weaponState;
    }
}
