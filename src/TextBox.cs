/// <summary>
/// A text field whose text the settings windows read and clamp.
/// </summary>
public class TextBox
{
    public string Text = string.Empty;
}
