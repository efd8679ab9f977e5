/// <summary>
/// Skill learning results numbered 1 to 10; the values 2 to 10 each name an unmet requirement.
/// </summary>
public enum ELearnSkill
{
    AlreadyLearn = 1,
    NotValidType = 2,
    NotValidOccupation = 3,
    NotEnoughRoleLevel = 4,
    NotEnoughMainTask = 5,
    NotEnoughMainSkillData = 6,
    NotEnoughMainSkillLevel = 7,
    NotEnoughGold = 8,
    NotEnoughMoney = 9,
    NotEnoughGoods = 10,
}
