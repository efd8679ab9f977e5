/// <summary>
/// Four attribute categories numbered 0 to 3, so the default value is Strength.
/// </summary>
public enum AttrCategory
{
    Strength = 0,
    Intelligence = 1,
    Dexterity = 2,
    Constitution = 3,
}
