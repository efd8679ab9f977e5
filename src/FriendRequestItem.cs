/*
 * A list row for one incoming friend request: each property reads or writes a field of a UI
 * widget, so the row shows whatever it is given and stores only the role ID and raw request time
 * itself. Whoever fills the row sets these properties, and RequestTime both keeps the raw value
 * and formats a date label from it.
 */
using UnityEngine;
using Server.Data;

public class FriendRequestItem : MonoBehaviour
{
    public UILabel lblOccu;
    public UILabel lblName;
    public UILabel lblLevel;
    public GCheckBox chkSelected;
    public UISprite _Sex;
    public UILabel _ZhanLi;
    public UILabel _RequestTime;
    public UISprite texBak;
    private long requestTime;
    private int _roleID;
    public string Occupation
    {
        get
        {
            return lblOccu.text;
        }
        set
        {
            lblOccu.text = value;
        }
    }
    public string Sex
    {
        get
        {
            return _Sex.spriteName;
        }
        set
        {
            _Sex.spriteName = value;
        }
    }
    public string ZhanLi
    {
        get
        {
            return _ZhanLi.text;
        }
        set
        {
            _ZhanLi.text = value;
        }
    }
    public string RoleName
    {
        get
        {            
            return lblName.text;
        }
        set
        {
            lblName.text = value;
        }
    }
    public string RoleLevel
    {
        get
        {
            return lblLevel.text;
        }
        set
        {
            lblLevel.text = value;
        }
    }
    /// <summary>
    /// Write-only, and it sets the same checkbox as SelectedState, so either property can be used
    /// to select the row.
    /// </summary>
    public bool ItemSelected
    {
        set
        {
            chkSelected.Check = value;
        }
    }

  public  int RoleID { get { return _roleID; } set { _roleID = value; } }
    public bool SelectedState
    {
        get
        {
            return chkSelected.Check;
        }
        set
        {
            chkSelected.Check = value;
        }
    }
    public long RequestTime
    {
        get { return requestTime; }
        set
        {
            // The raw value is kept before formatting, so the getter returns it even if the
            // DateTime constructor below throws.
            requestTime = value;
            // Multiplying by 10000 turns milliseconds into 100-nanosecond DateTime ticks counted
            // from year 1, so 1000 becomes 10,000,000 ticks, one second past the DateTime minimum;
            // a negative value or one past DateTime.MaxValue throws ArgumentOutOfRangeException.
            System.DateTime time = new System.DateTime(value * 10000);
            // Only year, month and day are passed to the localized format string, so the time of
            // day is dropped from the label.
            _RequestTime.text = string.Format(Localization.Get ("STR_NIANYUERI2981"), time.Year, time.Month, time.Day);
        }
    }
}
