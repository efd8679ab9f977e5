/// <summary>
/// The ActionType of a fashion accessory.
/// </summary>
public enum E_FashionActionType
{
    E_Show,
}
