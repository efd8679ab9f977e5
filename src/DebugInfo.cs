/*
 * Publishes the last DebugInfo to run Awake as a static Instance and carries two inspector
 * toggles.
 */
using UnityEngine;


public class DebugInfo : MonoBehaviour
{

    private static DebugInfo _Instance;
    public static DebugInfo Instance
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

    public bool ShowZhangAiWu;
    public bool ShowAnQuanQu;
    

}
