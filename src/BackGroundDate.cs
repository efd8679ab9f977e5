/*
 * Holds one background index on a Unity game object.
 */
using UnityEngine;

public class BackGroundDate : MonoBehaviour {

    public int backIndex;

}
