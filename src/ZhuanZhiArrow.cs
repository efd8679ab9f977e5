/*
 * Toggles an arrow between its gray and normal objects, keeping exactly one active; isGray reads
 * the gray one.
 */
using UnityEngine;
public class ZhuanZhiArrow : MonoBehaviour {
    public GameObject grayObj;
    public GameObject normalObj;
    
    public bool isGray 
    {
        get
        {
            return grayObj.activeSelf;
        }
        set
        {
            grayObj.SetActive( value );
            normalObj.SetActive( !value );
        }
    }
}
