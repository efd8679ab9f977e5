/*
 * Keeps two objects in opposite active states: each frame, whichever object's active flag changed
 * since last seen forces the other to the inverse.
 */
using UnityEngine;

public class InverseActiveObj : MonoBehaviour {

	public GameObject Obj1;
	public GameObject Obj2;

	bool objActive1;
	bool objActive2;

	// Use this for initialization
	void Start ()
	{
		objActive1 = Obj1.activeSelf;
		objActive2 = Obj2.activeSelf;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (objActive1 != Obj1.activeSelf)
		{
			objActive1 = Obj1.activeSelf;
			Obj2.SetActive(!objActive1);
			objActive2= !objActive1;
			
		}
		
		// The first check already resyncs objActive2, so this fires only when Obj2 itself was
		// toggled.
		if (objActive2 != Obj2.activeSelf)
		{
			objActive2 = Obj2.activeSelf;
			Obj1.SetActive(!objActive2);
			objActive1= !objActive2;
			
		}
	}
}
