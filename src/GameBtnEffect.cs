/*
 * Moves the object clockwise round a rectangle of width by higth whose top-left corner is the
 * start point, going right, down, left and up at speed units per second and clamping to each
 * corner before turning.
 */
using UnityEngine;

public class GameBtnEffect : MonoBehaviour {
	public float width;
	public float higth;
	public float speed;
	public enum sportType{right,down,left,up}
	private sportType type;
	
	public float mInitPosX;
	public float mInitPosY;
	void Start () {
	
	}
	
	/// <summary>
	/// Each enable restarts the loop from the start corner heading right.
	/// </summary>
	void OnEnable () {
		transform.localPosition = new Vector3(mInitPosX,mInitPosY,transform.localPosition.z);
		type = sportType.right;
	}

	void FixedUpdate () {
		switch(type){
		case sportType.right:
			// Inside FixedUpdate deltaTime is the fixed step, so with speed 100 and width 200 the
			// top edge takes 2 s.
			transform.localPosition = new Vector3(transform.localPosition.x+Time.deltaTime*speed,transform.localPosition.y,transform.localPosition.z);
			if(transform.localPosition.x >=width+mInitPosX)
			{
				// Clamping drops any overshoot, so each corner is hit exactly and the path does
				// not drift.
				transform.localPosition = new Vector3(width+mInitPosX,transform.localPosition.y,transform.localPosition.z);
				type = sportType.down;
			}
			break;
		case sportType.down:
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y-Time.deltaTime*speed,transform.localPosition.z);
			if(transform.localPosition.y <=-higth+mInitPosY)
			{
				transform.localPosition = new Vector3(transform.localPosition.x,-higth+mInitPosY,transform.localPosition.z);
				type = sportType.left;
			}
			break;
		case sportType.left:
			transform.localPosition = new Vector3(transform.localPosition.x-Time.deltaTime*speed,transform.localPosition.y,transform.localPosition.z);
			if(transform.localPosition.x <=mInitPosX)
			{
				transform.localPosition = new Vector3(mInitPosX,transform.localPosition.y,transform.localPosition.z);
				type = sportType.up;
			}
			break;
		case sportType.up:
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y+Time.deltaTime*speed,transform.localPosition.z);
			if(transform.localPosition.y >=mInitPosY)			
			{
				transform.localPosition = new Vector3(transform.localPosition.x,mInitPosY,transform.localPosition.z);
				type = sportType.right;
			}
			break;
		}
	}
}
