/// <summary>
/// The root container that the game's windows are shown on.
/// </summary>
public class StageSL : SpriteSL
{
}
