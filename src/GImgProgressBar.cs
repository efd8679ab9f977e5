/// <summary>
/// A progress bar read and set as a fraction (0 to 1) in double precision.
/// </summary>
public class GImgProgressBar : UIProgressBar
{
    public double Percent
    {
        get
        {
            return value;
        }
        set
        {
            this.value = (float)value;
        }
    }
}
