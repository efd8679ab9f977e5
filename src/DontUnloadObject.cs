/*
 * Keeps its GameObject alive across scene loads, optionally deactivating it at startup.
 */
using UnityEngine;

public class DontUnloadObject : MonoBehaviour
{
	public bool IntantDisable = false; 
    void Start()
    {
        DontDestroyOnLoad(gameObject);//返回到其它场景的时候不会被删除
		if( IntantDisable )
		{
			gameObject.SetActive (false);
		}
    }
}
