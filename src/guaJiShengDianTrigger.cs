/*
 * Holds static GuaJiShengDian flags; Awake resets the state flag to false.
 */
using UnityEngine;

public class guaJiShengDianTrigger : MonoBehaviour
{
    public static bool g_IsGuaJiShengDianState;
    public static bool g_IsAutoFindPath;

    void Awake()
    {
        g_IsGuaJiShengDianState = false;
    }
}
