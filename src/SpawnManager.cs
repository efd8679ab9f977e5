/*
 * Wraps GameObject.Instantiate so callers clone any Unity object through one static method.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class SpawnManager
{
    public static Object Instantiate(Object original)
    {
        Object copy = GameObject.Instantiate(original);
        return copy;
    }
}
