/*
 * Keeps one float in step between a slider, whose value runs 0–1, and a text input, mapping the
 * slider onto min..max. Slider moves are lerped, shown with two decimals, and raise onChange.
 * Submitted text is parsed, stored unclamped, pushed to the slider, and raises onChange. Assigning
 * value updates both widgets, but SetValue does not call onChange. For example, with min 0 and max
 * 255, a slider at 0.5 gives 127.5, shown as "127.50".
 */
using UnityEngine;

[System.Serializable]
public class SliderController
{
    public UISlider mSlider;
    public UIInput mInput;

    public float min, max;

    public System.Action onChange;

    private float mValue;
    public float value { get { return mValue; } set { SetValue(value); } }

    public void Init()
    {
        // Reads the slider's starting position into mValue before the listeners are added.
        OnSliderValueChanged();
        EventDelegate.Add(mSlider.onChange, OnSliderValueChanged);
        EventDelegate.Add(mInput.onSubmit, OnInputValueChanged);
    }

    private void OnSliderValueChanged()
    {
        float val = Mathf.Lerp(min, max, mSlider.value);
        if (mValue != val)
        {
            mValue = val;
            mInput.value = mValue.ToString("N2");
            if (onChange != null) onChange();
        }
    }

    private void OnInputValueChanged()
    {
        // On a failed parse the value, the slider and the input stay unchanged.
        float val;
        if (float.TryParse(mInput.value, out val))
        {
            mValue = val;
            // InverseLerp clamps, so a typed 300 with max 255 keeps 300 as the value but puts the
            // slider at 1.
            mSlider.value = Mathf.InverseLerp(min, max, mValue);
            if (onChange != null) onChange();
        }
    }

    private void SetValue(float val)
    {
        // An equal value returns early and leaves the input text as it was.
        if (mValue == val) return;

        mValue = val;
        mInput.value = mValue.ToString("N2");
        mSlider.value = Mathf.InverseLerp(min, max, mValue);
    }
}
