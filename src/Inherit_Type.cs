//根据具体的继承物品，来定义继承类型
public enum Inherit_Type
{
    /// <summary>
    /// The values are bit sums: Strength=1, ZhuiJia=2, Refining=4 and Awake=8 combine by addition.
    /// Strength is the exception because it is 0, not 1.
    /// </summary>
    None = -1,
    Strength = 0,//强化
    ZhuiJia = 1,//追加
    Strenth_ZhuiJia = 2,//强化_追加
    Gem = 3,//宝石
    Refining = 4,//精炼
    Strength_Refining = 5,//强化_精炼
    ZhuiJia_Refining = 6,//追加_精炼
    Strength_ZhuiJia_Refining = 7,//强化_追加_精炼

    /// <summary>
    /// Adding the Awake bit (8) to any of the values 0–7 gives the matching *_Awake member. For
    /// example, 7 + 8 = 15.
    /// </summary>
    AwakeLevel = 8,//觉醒继承
    Strength_Awake = 9,//强化_觉醒继承
    ZhuiJia_Awake = 10,//追加_觉醒继承
    Strength_ZhuiJia_Awake = 11,//强化_追加_觉醒继承
    Refining_Awake = 12,//精炼_觉醒继承
    Strength_Refining_Awake = 13,//强化_精炼_觉醒继承
    ZhuiJia_Refining_Awake = 14,//追加_精炼_觉醒继承
    Strength_ZhuiJia_Refining_Awake = 15//强化_追加_精炼_觉醒继承
}
