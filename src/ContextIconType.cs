/// <summary>
/// Context icon kinds; only Type_ReliveBack, with value 1, is defined.
/// </summary>
public enum ContextIconType
{
    Type_ReliveBack = 1,
}
