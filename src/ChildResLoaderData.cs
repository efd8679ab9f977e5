/*
 * Plain data naming a bundle asset plus its parent, local position, scale and layer.
 */
using UnityEngine;
using AldaRix.Common;


public class ChildResLoaderData
{
    public GameObject parent;
    public string bundleID;
    public string assetName;
    public Vector3 localPosition;
    public float scale = 1;
    public int layer = -1;
}
