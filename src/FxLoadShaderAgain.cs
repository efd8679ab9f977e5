/*
 * Moves its GameObject to the "Non-Barrier" layer at Start; any collision behaviour comes from how
 * that layer is set up in the project's physics settings.
 */
using UnityEngine;
/************************************************************************/
/* 主角进入触发器后触发特定层（NO-Barrier）                            */
/* 用途：让本身未触发的对象参与到与主角的碰撞中去，                     */
/*       常用用处是让树叶挡住主角                                       */
/* 挂载：itween                                                     */
/************************************************************************/
public class FxLoadShaderAgain : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("Non-Barrier");
    }
}
