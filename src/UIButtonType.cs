/// <summary>
/// The button layout of a message box, as MsgBoxUILogic.MsgBoxBtnType numbers it: SpriteOne shows
/// the single confirm button.
/// </summary>
public enum UIButtonType
{
    SpriteOne = (int)MsgBoxUILogic.MsgBoxBtnType.YesOnly,
}
