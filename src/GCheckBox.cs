/// <summary>
/// A check box; Check is whether it is ticked.
/// </summary>
public class GCheckBox : UIToggle
{
    public bool Check
    {
        get
        {
            return value;
        }
        set
        {
            this.value = value;
        }
    }
}
