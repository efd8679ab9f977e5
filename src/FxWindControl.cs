using UnityEngine;

public class FxWindControl : MonoBehaviour
{
    /// <summary>
    /// Writing these public fields directly skips the property setters, so after Start the change
    /// does not reach the shader globals.
    /// </summary>
    public Vector4 windDirection;
    public float   windForce;

    public Vector4 WindDirection
    {
        get
        {
            return windDirection;
        }
        set
        {
            // The shader global is pushed only when the value changes, and the property IDs it
            // uses are the ones cached in Start.
            if (value != windDirection)
            {
                windDirection = value;
                Shader.SetGlobalVector(dirHash, windDirection);
            }
        }
    }

    public float WindForce
    {
        get
        {
            return windForce;
        }
        set
        {
            if (value != windForce)
            {
                windForce = value;
                Shader.SetGlobalFloat(forceHash, windForce);
            }
        }
    }

    int   dirHash;
    int   forceHash;

    static FxWindControl instance;

    public static FxWindControl Instance
    {
        get
        {
            // Lazily binds to the component on the main camera, adding one if absent; returns null
            // while no main camera exists and nothing is bound.
            if (!instance && UIManage.GetInstance().MainCamera != null)
            {
                instance = UIManage.GetInstance().MainCamera.GetComponent<FxWindControl>();
                if (!instance)
                {
                    instance = UIManage.GetInstance().MainCamera.gameObject.AddComponent<FxWindControl>();
                }
            }
            return instance;
        }
    }

    void Start ()
    {
        dirHash   = Shader.PropertyToID("_WindDirection");
        forceHash = Shader.PropertyToID("_WindForce");
        // Publishes the initial values once, since the setters only send changes.
        Shader.SetGlobalVector(dirHash, windDirection);
        Shader.SetGlobalFloat(forceHash, windForce);
    }
}
