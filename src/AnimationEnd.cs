/// <summary>
/// Called with the name of the action whose animation has ended.
/// </summary>
public delegate void AnimationEnd(string actionName);
