// Stands in for the UI widget library: the saved state of a screen part (a scroll view's position among others).
public class ContextDataBase
{
}
