/// <summary>
/// Role action names a weapon's ActionType gives, numbered as the role actions (stand 0, walk 1,
/// attack 3).
/// </summary>
public enum RoleActionNameTypes
{
    ACTION_STAND = 0,
    ACTION_WALK = 1,
    ACTION_ATTACK = 3,
    ACTION_RIDE = 11,
}
