/// <summary>
/// Action goal kinds, from NoneGoal at zero to DoMagic.
/// </summary>
public enum ActionGoalTypes
{
    NoneGoal = 0,
    DoMagic = 1,
}
