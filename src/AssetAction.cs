/// <summary>
/// Load mode of an AssetState record.
/// </summary>
public enum AssetAction
{
}
