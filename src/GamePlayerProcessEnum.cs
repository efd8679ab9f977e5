/// <summary>
/// The base attributes by their index in the role props: strength 0, intelligence 1, dexterity 2, constitution 3.
/// </summary>
public enum GamePlayerProcessEnum
{
    Strength = 0,
    Intelligsence = 1,
    Dexterity = 2,
    Constitution = 3,
}
