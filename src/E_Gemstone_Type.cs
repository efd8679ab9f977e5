/// <summary>
/// Gemstone type values; only GEM_SPECIAL, equal to 10, is defined.
/// </summary>
public enum E_Gemstone_Type
{
    GEM_SPECIAL = 10,
}
