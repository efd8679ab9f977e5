/*
 * Shows a rating by activating the first Level objects in mStars and deactivating the rest, then
 * stores the clamped level in mLevel; SetActive is only called on objects whose state differs.
 */
using UnityEngine;
using System.Collections.Generic;


public class TMUIStars : MonoBehaviour {
	public int mLevel = 0;
	public List<GameObject> mStars = new List<GameObject>();

    public void Set(int Level = 1)
    {
        if (null != mStars)
        {
            // Levels above the star count are clamped, e.g. Set(7) with five stars lights all
            // five; a negative level returns before anything changes, mLevel included.
            if (Level >= mStars.Count)
            {
                Level = mStars.Count;
            }
            if (0 > Level)
            {
                return;
            }

            for (int i = 0; i < mStars.Count; i++)
            {

                if (i < Level)
                {

                    if (mStars[i] != null && mStars[i].activeSelf == false)
                    {
                        mStars[i].SetActive(true);
                    }
                }
                else
                {
                    if (mStars[i] != null && mStars[i].activeSelf == true)
                    {
                        mStars[i].SetActive(false);
                    }
                }
            }
        }
		mLevel = Level;
    }
}
