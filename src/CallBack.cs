/*
 * Delegate type taking one GameObject and returning nothing.
 */
using UnityEngine;

public delegate void CallBack(GameObject obj);
