/*
 * Declares completion callbacks for loaded Unity resources. Most pass a loader-data object
 * together with the loaded GameObject. OnLoadComplete passes only a Texture,
 * ShouHuChongLoaderComplete passes only a GameObject, and OnWeaponLoadComplete passes a List of
 * GameObjects, which is why System.Collections.Generic is imported.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void OnCloakLoadComplete(CloakLoaderData data, GameObject go);

public delegate void OnHolyShieldLoadComplete(HolyShieldLoaderData data, GameObject go);

public delegate void OnHorseLoadComplete(HorseLoadData data, GameObject go);

public delegate void OnHunQiLoadComplete(HunQiLoaderData data, GameObject go);

public delegate void OnLoadChildResComplete(ChildResLoaderData data, GameObject obj);

public delegate void OnLoadComplete(Texture tex);

public delegate void OnLoadFxResComplete(FxResLoaderData data, GameObject obj);

public delegate void OnLoadJunQiComplete(JunQiLoaderData data, GameObject obj);

public delegate void OnLoadMonsterNPCComplete(MonsterNPCLoaderData data, GameObject obj);

public delegate void OnLoadUIModelComplete(UIModelLoaderData data, GameObject obj);

public delegate void OnMoHunLoadComplete(MoHunLoaderData data, GameObject go);

public delegate void OnShouHuChongLoadComplete(ShouHuChongLoadData data, GameObject go);

/// <summary>
/// Delivers a list rather than one object, so handlers should iterate over it instead of assuming
/// exactly one element.
/// </summary>
public delegate void OnWeaponLoadComplete(WeaponLoadData data, List<GameObject> go);

public delegate void OnWingsLoadComplete(WingsLoadData data, GameObject go);

public delegate void ShouHuChongLoaderComplete(GameObject go);
