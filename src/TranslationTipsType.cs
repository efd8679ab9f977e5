/// <summary>
/// RoleTipVO.Type: 1 an attribute shown as a whole number.
/// </summary>
public enum TranslationTipsType
{
    E_TTT_NORMAL_TYPE = 1,
}
