/*
 * Delegate type for a handler that is given the GameObject that raised it.
 */
using UnityEngine;

public delegate void ButtonUpEventHandler(GameObject sender);
