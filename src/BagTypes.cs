/// <summary>
/// Bag kinds: Null is zero and the default, and Guard is 1008.
/// </summary>
public enum BagTypes
{
    Null = 0,
    Guard = 1008,
}
