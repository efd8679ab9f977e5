/*
 * Publishes the last DataObject to run Awake as a static Instance, which stays null until one has.
 */
using UnityEngine;

public class DataObject : MonoBehaviour
{

    private static DataObject _Instance;
    public static DataObject Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        _Instance = this;
    }

}
