/// <summary>
/// Callback taking one bool named visible and returning nothing.
/// </summary>
public delegate void DisableBack(bool visible);
