/*
 * Cross-fades the assigned Animation to enterClip when a collider enters this object's trigger and
 * to leaveClip when it exits, over 0.1 seconds.
 */
using UnityEngine;

/************************************************************************/
/* 主角上场时，挂上该脚本的将自动播放对象身上指定的的两个动作*/
/* 用途：控制挂上脚本的对象在主角进出时触发*/
/************************************************************************/
public class FxLeaderAnimationTrigger : MonoBehaviour
{
    public Animation triggerAnimation;  //用于请求触发的Animation组件
    public string enterClip;		//对象内所带有的主角进入时需要播放的动画名字
    public string leaveClip;		//对象内所带有的主角离开时需要播放的动画名字

    private void Awake()
    {
        // Which colliders can reach the callbacks depends on the layer matrix for "LeaderTrigger";
        // the callbacks themselves do not check the collider.
        this.transform.gameObject.layer = LayerMask.NameToLayer("LeaderTrigger");
    }

    private void OnTriggerEnter(Collider other)
    {
        triggerAnimation.CrossFade(enterClip, 0.1f);
    }

    private void OnTriggerExit(Collider other)
    {
        triggerAnimation.CrossFade(leaveClip, 0.1f);
    }
}
