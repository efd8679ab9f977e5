/// <summary>
/// Phase codes running consecutively from None (-1) through NoEndBattle (6).
/// </summary>
public enum RubiksCubeState
{
    None = -1,
    StartHandIn = 0,//开始交鲁比克魔方
    EnterBattle = 1,//开始进入战斗
    OverHandIn = 2,//交完鲁比克魔方
    CommandSignIn = 3,
    Execute = 4,
    HandInBattle = 5,
    NoEndBattle = 6,
}
