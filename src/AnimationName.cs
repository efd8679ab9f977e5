/// <summary>
/// Clip names of the models' animations.
/// </summary>
public static class AnimationName
{
    public const string Anim_Stand = "Stand";
    public const string Anim_Walk = "Walk";
    public const string Anim_Relax = "Relax";
    public const string Anim_Attack01 = "Attack01";
}
