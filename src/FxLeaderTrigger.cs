/*
 * Makes each listed object translucent while a collider is inside this trigger and restores it on
 * exit, through an FxInvisibleBuilding on each object that Awake adds when missing.
 */
using UnityEngine;

/************************************************************************/
/* 主角进出时，使指定对象变为半透明或恢复                               */
/* 用途：控制挂上脚本的对象在主角进出时触发*/
/* 挂载：用于触发的对象*/
/************************************************************************/
public class FxLeaderTrigger : MonoBehaviour
{
    public GameObject[] hideObjects;		//需要做透明效果的对象 
    public float transparency = 0.3F;		//需要做透明效果对象的透明度
    private FxInvisibleBuilding[] invisibleBuilding;

    private void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("LeaderTrigger");
        // Filled index by index to match hideObjects; empty slots stay null and both trigger
        // callbacks skip them.
        invisibleBuilding = new FxInvisibleBuilding[hideObjects.Length];
        for (int i = 0; i < hideObjects.Length; i++)
        {
            if (!hideObjects[i])
            {
                continue;
            }
            invisibleBuilding[i] = hideObjects[i].GetComponent<FxInvisibleBuilding>();
            if (null == invisibleBuilding[i])
            {
                invisibleBuilding[i] = hideObjects[i].AddComponent<FxInvisibleBuilding>();
            } 
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < invisibleBuilding.Length; i++)
        {
            if (!invisibleBuilding[i])
            {
                continue;
            }
            // Passes itself so the object can tell which trigger hid it.
            invisibleBuilding[i].SetVisible(this, transparency);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        for (int i = 0; i < invisibleBuilding.Length; i++)
        {
            if (!invisibleBuilding[i])
            {
                continue;
            }
            // A value of 1.0 is above the 0.99 threshold, so it counts as a show request and works
            // only if this trigger was the last to hide the object.
            invisibleBuilding[i].SetVisible(this, 1.0f);
        }
    }
}
