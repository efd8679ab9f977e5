/// <summary>
/// A reward row of the temple (Config/ShenDianAward.xml).
/// </summary>
public class ShenDianAwardVO : TableVO
{
}
