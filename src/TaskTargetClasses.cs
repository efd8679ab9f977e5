/// <summary>
/// Task target kinds, numbered from 1, so zero is none of them.
/// </summary>
public enum TaskTargetClasses
{
    NpcDialog = 1,
    LevelUp = 2,
    KillMonster = 3,
    DakaiJiemian = 4,
}
