/*
 * Opens the terms panel: clicking G_YueDu instantiates the terms prefab under G_ParObj and sets
 * FuWuTiaoKuanIsOpen, which the terms panel clears when confirmed.
 */
using UnityEngine;

public class FuWuTiaoKuanRuKou : MonoBehaviour
{

    public UIToggle G_TongYi;

    public GameObject G_YueDu;

    public GameObject G_ParObj;

    public bool FuWuTiaoKuanIsOpen = false;

    void Awake()
    {
        FuWuTiaoKuanIsOpen = false;
        UIEventListener.Get(G_YueDu).onClick = ClickObj;
    }

    public void ClickObj(GameObject obj)
    {
        GameObject mw = (GameObject)Resources.Load(UIConst.UI_FUWUTIAOKUAN_PATH);
        GameObject tw = NGUITools.AddChild(G_ParObj, mw);
        FuWuTiaoKuanIsOpen = true;

    }
}
