// Stands in for the UI widget library: a progress bar the player drags.
public class UISlider : UIProgressBar
{
}
