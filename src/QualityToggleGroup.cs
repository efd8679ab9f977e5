/*
 * Treats an array of sprites as radio buttons: the selected one gets the hover sprite name and the
 * rest get the normal one. Initialize selects index 0 without raising OnSelectionChanged, then
 * maps each sprite's GameObject to its index and hooks its click listener. A click on a different
 * sprite updates the selection and raises the event.
 */
using UnityEngine;

[System.Serializable]
public class QualityToggleGroup
{
    public UISprite[] sprites;

    public System.Action<int> OnSelectionChanged;

    private System.Collections.Generic.Dictionary<GameObject, int> mToggleMap;

    private int mSelectedIndex = -1;
    /// <summary>
    /// The setter ignores an unchanged index. Like Initialize, it skips null sprites.
    /// </summary>
    public int SelectedIndex
    {
        get { return mSelectedIndex; }
        set
        {
            if (mSelectedIndex == value) return;

            mSelectedIndex = value;
            for (int i = 0; i < sprites.Length; i++)
            {
                if (!sprites[i]) continue;
                sprites[i].spriteName = (i == mSelectedIndex) ? "selectState_hover2" : "selectState_normal2";
            }
        }
    }

    public void Initialize()
    {
        // The setter runs even on this first call, because the field starts at -1.
        SelectedIndex = 0;

        mToggleMap = new System.Collections.Generic.Dictionary<GameObject, int>();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (!sprites[i]) continue;

            // Add throws if the same sprite GameObject appears at two indices.
            mToggleMap.Add(sprites[i].gameObject, i);
            UIEventListener listener = sprites[i].GetComponent<UIEventListener>();
            listener.onClick += (GameObject go) =>
            {
                int index = mToggleMap[go];
                // Clicking the sprite that is already selected does nothing and raises no event.
                if (index == mSelectedIndex) return;

                SelectedIndex = index;
                if (OnSelectionChanged != null) OnSelectionChanged(SelectedIndex);
            };
        }
    }
}
