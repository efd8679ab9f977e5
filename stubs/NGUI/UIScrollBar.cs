// Stands in for the UI widget library: a progress bar that shows and sets a scroll view's position.
public class UIScrollBar : UIProgressBar
{
}
