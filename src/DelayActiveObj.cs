/*
 * Hides a target object at Start, shows it again once delayTime seconds of scaled frame time have
 * passed, then removes itself.
 */
using UnityEngine;

public class DelayActiveObj : MonoBehaviour
{

    public float delayTime;//延时长度

    public GameObject toBeActiveGameObj;//需要设置为激活状态的GameObject

    private float elapsedTime = 0.0f;//记录运行时间

    // Use this for initialization
    void Start()
    {
        if (toBeActiveGameObj == null)
        {

            MUDebug.LogError(new string[] { "toBeActiveGameObj is Null,parent ===" + this.transform.parent.name });
            toBeActiveGameObj = this.gameObject;
        }

        toBeActiveGameObj.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        // The activation runs only while the target is inactive in the hierarchy.
        if (elapsedTime >= delayTime && !toBeActiveGameObj.activeInHierarchy)
        {
            toBeActiveGameObj.SetActive(true);
            // Destroy(this) removes only this component, not its GameObject, so the activation
            // happens once.
            Destroy(this);
        }
    }
}
