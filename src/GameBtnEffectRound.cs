/*
 * Moves the object clockwise round a circle of radius size centred on initPos, starting at the
 * top, with speed in radians per second so one lap takes 2π / speed seconds.
 */
using UnityEngine;

public class GameBtnEffectRound : MonoBehaviour {
	public float speed;
	public float size;
	private float recordNum;
	public Vector2 initPos = new Vector2(0,0);
	void FixedUpdate () {
		recordNum +=Time.deltaTime * speed;
		transform.localPosition = new Vector3((float)System.Math.Sin(recordNum)*size+initPos.x,(float)System.Math.Cos(recordNum)*size+initPos.y,transform.localPosition.z);
	}
}
