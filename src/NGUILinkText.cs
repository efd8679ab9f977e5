/*
 * Unity component that stores a public link string on its GameObject.
 */
using UnityEngine;

public class NGUILinkText : MonoBehaviour
{
	public string linkText;
}
