/// <summary>
/// The button layout of a message box: SpriteOne shows the single confirm button.
/// </summary>
public enum UIButtonType
{
    SpriteOne = 0,
}
