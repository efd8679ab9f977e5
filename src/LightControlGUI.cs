/*
 * Lets six SliderController widgets edit one scene light. Awake initializes each slider and
 * subscribes a handler that writes one property back to the light: Euler x or y, one color
 * channel, or intensity. OnEnable and each scene load pick the light and seed the sliders from its
 * current values, so the controls start at the light's state. Every handler returns early while no
 * light has been found.
 */
using UnityEngine;

public class LightControlGUI : MonoBehaviour
{
    public SliderController mRotationX;
    public SliderController mRotationY;
    public SliderController mColorR;
    public SliderController mColorG;
    public SliderController mColorB;
    public SliderController mIntensity;

    private Light mLight;

    void Awake()
    {
        mRotationX.Init();
        mRotationX.onChange += OnRotationXChanged;

        mRotationY.Init();
        mRotationY.onChange += OnRotationYChanged;

        mColorR.Init();
        mColorR.onChange += OnColorRChanged;

        mColorG.Init();
        mColorG.onChange += OnColorGChanged;

        mColorB.Init();
        mColorB.onChange += OnColorBChanged;

        mIntensity.Init();
        mIntensity.onChange += OnIntensityChanged;
    }

    void OnRotationXChanged()
    {
        if (!mLight) return;
        // Reads and writes the whole Euler vector so the other two axes are kept and only x is
        // replaced.
        Vector3 rotation = mLight.transform.eulerAngles;
        rotation.x = mRotationX.value;
        mLight.transform.eulerAngles = rotation;
    }

    void OnRotationYChanged()
    {
        if (!mLight) return;

        Vector3 rotation = mLight.transform.eulerAngles;
        rotation.y = mRotationY.value;
        mLight.transform.eulerAngles = rotation;
    }

    void OnColorRChanged()
    {
        if (!mLight) return;

        var color = mLight.color;
        // Sliders work in 0–255 while Color channels are 0–1, so a slider value of 128 becomes
        // about 0.502.
        color.r = mColorR.value / 255f;
        mLight.color = color;
    }

    void OnColorGChanged()
    {
        if (!mLight) return;

        var color = mLight.color;
        color.g = mColorG.value / 255f;
        mLight.color = color;
    }

    void OnColorBChanged()
    {
        if (!mLight) return;

        var color = mLight.color;
        color.b = mColorB.value / 255f;
        mLight.color = color;
    }

    void OnIntensityChanged()
    {
        if (!mLight) return;
        mLight.intensity = mIntensity.value;
    }

    void OnEnable()
    {
        // Reuses the scene-load scan; the level argument is not read there.
        OnLevelWasLoaded(0);
    }

    void OnLevelWasLoaded(int level)
    {
        // Cleared first so that a light from an earlier scene is not kept when the new scene has
        // none.
        mLight = null;

        Light[] lights = FindObjectsOfType<Light>();
        for (int i = 0; i < lights.Length; i++)
        {
            // A light tagged MainLight is taken at once and ends the scan. Otherwise each
            // directional light overwrites the previous pick, so the last one found is kept. For
            // example, [directional A, directional B] gives B, while [A, tagged C, B] gives C.
            if (lights[i].CompareTag("MainLight"))
            {
                mLight = lights[i];
                break;
            }
            else if (lights[i].type == LightType.Directional)
            {
                mLight = lights[i];
            }
        }

        if (mLight)
        {
            mRotationX.value = mLight.transform.eulerAngles.x;
            mRotationY.value = mLight.transform.eulerAngles.y;

            // Scaled to 0–255 to match the color handlers, which divide by 255 again.
            mColorR.value = mLight.color.r * 255f;
            mColorG.value = mLight.color.g * 255f;
            mColorB.value = mLight.color.b * 255f;

            mIntensity.value = mLight.intensity;
        }
    }
}
