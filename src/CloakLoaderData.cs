using UnityEngine;

/// <summary>
/// 披风加载数据
/// </summary>
public class CloakLoaderData
{
    public GameObject parent;
}
