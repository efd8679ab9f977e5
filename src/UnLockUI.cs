/*
 * A slide-to-unlock handler: dragging the slider to 0.95 or more sets the static g_UnLockTigger
 * flag. In GuaJiShengDian state, a released slider drifts back toward zero.
 */
using UnityEngine;

public class UnLockUI : MonoBehaviour
{
    public UISlider MySlider;
    public GameObject G_RightPoint;

    public static bool g_UnLockTigger = false;
    private float temp = 0;
	// Use this for initialization
	void Start () {
        if (MySlider != null && MySlider.transform.FindChild("Thumb").gameObject != null)
        {
            // Enlarges the thumb's collider to 140 by 140.
            MySlider.transform.FindChild("Thumb").gameObject.GetComponent<BoxCollider>().size = new Vector2(140, 140);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(MySlider.value >= 0.95)
	    {
	        g_UnLockTigger = true;
	    }
        else
        {
            if (guaJiShengDianTrigger.g_IsGuaJiShengDianState)
            {
                if (!Input.GetMouseButton(0))
                {
                    if (MySlider.value >= 0.005f)
                    {
                        // Each frame keeps two thirds of the value, for example 0.6, then 0.4,
                        // then about 0.267, and it stops once the value drops below 0.005.
                        MySlider.value = MySlider.value - MySlider.value / 3;
                    }
                }
            }
        }
	}
}
