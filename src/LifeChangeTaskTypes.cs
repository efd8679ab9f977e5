/// <summary>
/// Task kinds with one member, TYPE_CHENGJIU, numbered 1.
/// </summary>
public enum LifeChangeTaskTypes
{
    TYPE_CHENGJIU = 1,
}
