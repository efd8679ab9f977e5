/*
 * Restarts the assigned tweener from its beginning each time this component is enabled.
 */
using UnityEngine;

public class FxTweenerInvoker:MonoBehaviour {

    public UITweener tweener;

    void OnEnable()
    {
        if(tweener!=null)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }
}
