/*
 * Shows a role's level and occupation head icon. Both are driven by property setters, and each
 * setter updates its widget only when that widget is wired.
 */
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;

public class MyServerHeadInGameItem : MonoBehaviour
{
    [SerializeField]
    private UILabel LevelLabel;

    [SerializeField]
    private ShowNetImage HeadTexture;

    private int _level = 0;

    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            // The value is stored even when the label is missing, so the getter always returns the
            // last level set.
            _level = value;
            if (LevelLabel != null)
            {
                LevelLabel.text = string.Format(Localization.Get("STR_JI1986"), value);
            }

        }
    }

    public int Occ
    {
        set
        {
            // The raw occupation goes through Global.CalcOriginalOccupationID. The result is cast
            // to Occupation to look up the icon URL.
            int ConfigTableID = (int)Global.CalcOriginalOccupationID(value);

            if (HeadTexture != null)
            {
                HeadTexture.URL = ZhuanZhiDataManager.GetOccupationHeadIcon((Occupation)ConfigTableID);
            }

        }
    }
}
