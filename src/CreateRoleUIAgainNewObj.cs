/*
 * Unity component whose Start only logs an error with its own GameObject as context, so any object
 * still carrying it shows up in the console.
 */
using UnityEngine;

public class CreateRoleUIAgainNewObj : MonoBehaviour
{
    public float delayTime = 0.0f;				// 资源引用引起问题，特效初始时延迟时间
    private float elapsedTime;				    // 计时器
    public GameObject toBeActiveGameObj;		// 需要特效显示的游戏对象
    public Vector3 v = new Vector3();
    public int  maxDoneNum = 0;
    public int  haveDone = 0;					//动画播放的次数(已经播放次数)

    void Start()
	{
        Debug.LogError("不应该存在的脚本CreateRoleUIAgainNewObj", gameObject);
	}
}
