/*
 * MonoBehaviour that pairs an integer key with a UILabel for a menu entry.
 */
using UnityEngine;

public class MenuItemUI : MonoBehaviour {
	public int key;
	public UILabel txt;
}
