/*
 * Declares a callback for effect loads and a plain settings object for one effect: parent,
 * placement, asset and sound names, owner and skill IDs and flags. It also declares a component
 * that holds one GameObject.
 */
using UnityEngine;

public delegate void OnFxResLoadComplete(FxResLoaderData pData, GameObject pObj);

/// <summary>
/// All fields are public and set by the caller; only placement, camera shake and three flags have
/// defaults.
/// </summary>
public class FxResLoaderData
{
	public UnityEngine.Transform parent;
	public Vector3 localPosition = Vector3.zero;
	public Quaternion localRotation = Quaternion.identity;
	public EffectEvent effEvent;
	public string assetName;
	public string soundName;
	public string category;
	public string EffectPoint;
	public bool m_isShakeCamera = true;
	public int objID;
	public int magicID;
	public bool isLimited = false;
	public int skillID;
	public bool autoSetEmptyParent = false;
	public int HangPos;
	public int layer;
	public bool isShenGeJueXingActionEffect = false;
}
public class GongJianManager : MonoBehaviour
{
    public GameObject JianObj;
}
