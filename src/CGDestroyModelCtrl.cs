/*
 * Destroys the scene object that FindObjectInScene returns for CgCodes[1], once, when the step
 * starts; if nothing is found, nothing happens, and update and release add nothing beyond the
 * base.
 */
using UnityEngine;

/// <summary>
/// 摧毁模型（npc/怪物）
/// </summary>
public class CGDestroyModelCtrl : CGCtrlItem
{
    public CGDestroyModelCtrl(int id, string[] cgCodes) : base(id, cgCodes)
    {

    }
    public override void Start()
    {
        base.Start();
        GameObject sceneObject = FindObjectInScene(CgCodes[1]);
        if (sceneObject != null)
        {
            GameObject.Destroy(sceneObject);
        }
    }
    public override void OnUpdate()
    {

    }
    public override void Release()
    {
        base.Release();
    }
}
