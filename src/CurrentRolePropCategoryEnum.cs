/// <summary>
/// Both members share the value 1, so they compare equal.
/// </summary>
public enum CurrentRolePropCategoryEnum
{
    BaseAttribPlus = 1,
    BaseAttrPlusAdd = 1,
}
