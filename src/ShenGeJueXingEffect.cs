/*
 * Plain holder grouping an effect GameObject, its FxResLoader and a resource name that starts
 * empty.
 */
using UnityEngine;

public class ShenGeJueXingEffect
{
	public GameObject effectObj;
	public FxResLoader fxResLoader;
	public string resName = string.Empty;
}
