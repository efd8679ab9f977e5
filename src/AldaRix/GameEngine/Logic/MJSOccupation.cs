/*
 * Numeric codes shared by the game logic: occupations, basic skill slots, extra attribute IDs and
 * excellence attribute slots. Each member's value is fixed either by its position or by an
 * explicit number, so these enums act as IDs. Inserting or moving members changes those IDs. The
 * aliases Sword and Max_Configed share a value with another member. ExtProp also has an explicit
 * block at 104 and a tail past Max.
 */
namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Members are numbered from zero in order, so reordering them changes the stored values.
    /// </summary>
    public enum MJSOccupation
    {
        //战士
        PhySical,
        //法师
        Magic,
        /// <summary>
        /// Sword takes PhySical's value 0, so the enum has two names for 0 and a switch cannot list
        /// both as cases.
        /// </summary>
        Sword = PhySical,
    }

    /// <summary>
    /// PuGong is 0, and the explicit values keep each skill slot fixed even if members move.
    /// </summary>
    public enum MJSSkill
    {
        /// <summary>
        /// The value -1 means no skill, keeping zero free for the basic attack.
        /// </summary>
        None = -1,
        PuGong = 0,
        PhySicalSkill = 1,
        MagicSkill = 2,
    }

    //硬编码的额外属性id（服务器系统）
    public enum ExtProp
    {
        /// <summary>
        /// None is -1, so Strong starts at 0 and each following member counts up by one.
        /// </summary>
        None = -1,
        Strong,                     //力量(暂时用不到)
        AttackSpeed,                //攻击速度
        MoveSpeed,                  //移动速度

        /// <summary>
        /// MinDefense is 3. Members marked for removal still hold their numbers, so deleting one
        /// would shift every later ID.
        /// </summary>
        MinDefense,                 //身体防御 将废弃（合并到下一个额外属性中(DefensePercent)）
        MaxDefense,                 //身体防御 将废弃（合并到下一个额外属性中(DefensePercent)）
        MinMDefense,                //魔法防御 将废弃（合并到下一个额外属性中(DefensePercent)）
        MaxMDefense,                //魔法防御 将废弃（合并到下一个额外属性中(DefensePercent)）
        MinAttack,                  //物理攻击 将废弃（合并到下一个额外属性中(AttackPercent)）
        MaxAttack,                  //物理攻击 将废弃（合并到下一个额外属性中(AttackPercent)）
        MinMAttack,                 //魔法攻击 将废弃（合并到下一个额外属性中(AttackPercent)）
        MaxMAttack,                 //魔法攻击 将废弃（合并到下一个额外属性中(AttackPercent)）

        IncreasePhyAttack,          //增加物理攻击 将废弃（合并到下一个额外属性中(AddAttackInjure)）
        IncreaseMagAttack,          //增加魔法攻击 将废弃（合并到下一个额外属性中(AddAttackInjure)）

        MaxLifeV,                   //增加生命上限值 将废弃（合并到下一个额外属性中(MaxLifePercent)）
        MaxLifePercent,             //增加生命上限（百分比）
        MaxMagicV,                  //增加魔法上限值 将废弃（合并到下一个额外属性中(MaxMagicPercent)）
        MaxMagicPercent,            //增加魔法上限（百分比）

        Lucky,                      //幸运(不用)
        HitV,                       //增加命中值 将废弃（合并到下一个额外属性中(HitPercent)）
        Dodge,                      //增加闪避 将废弃（合并到下一个额外属性中(DodgePercent)）

        LifeRecoverPercent,         //每秒恢复生命(不用了)
        MagicRecoverPercent,        //每秒恢复魔法(不用了)
        LifeRecover,                //每秒恢复生命(值，非百分比)
        MagicRecover,               //每秒恢复魔法(值，非百分比)
        /// <summary>
        /// SubAttackInjurePercent is 24. Members marked 万分比 are in parts per ten thousand, so 1500
        /// means 15%.
        /// </summary>
        SubAttackInjurePercent,     //免伤率 万分比
        SubAttackInjure,            //免伤值 点
        AddAttackInjurePercent,     //攻击伤害 万分比
        AddAttackInjure,            //攻击伤害 点
        IgnoreDefensePercent,       //增加无视防御 万分比
        DamageThornPercent,         //反弹 万分比
        DamageThorn,                //反弹 点
        PhySkillIncreasePercent,    //物理伤害增加 万分比
        PhySkillIncrease,           //物理伤害增加 点
        MagicSkillIncreasePercent,  //魔法伤害增加 万分比
        MagicSkillIncrease,         //魔法伤害增加 点
        /// <summary>
        /// FatalAttack is 35 and DoubleAttack is 36.
        /// </summary>
        FatalAttack,                //会心伤害
        DoubleAttack,               //双倍伤害
        DecreaseInjurePercent,      //伤害减免 万分比
        DecreaseInjureValue,        //伤害减免 值
        CounteractInjurePercent,    //伤害抵挡 万分比
        CounteractInjureValue,      //伤害抵挡 值
        IgnoreDefenseRate,          //无视防御 

        IncreasePhyDefense,         //物理防御（暂时没有）
        IncreaseMagDefense,         //魔法防御（暂时没有）
        LifeSteal,                  //生命吸取（万分比）
        AddAttack,                  //增加攻击值
        AddDefense,                 //增加防御值
        MinDAttack,                 //最小魔法攻击值
        MaxDAttack,                 //最大魔法攻击值
        IncreaseDaoAttack,          //增加魔法攻击值
        GenieAttack,                //精灵攻击 将废弃（不使用）
        DeLucky,                    //降低对方幸运值
        DeFatalAttack,              //降低对方会心值
        DeDoubleAttack,             //降低对方双倍值
        HitPercent,                 //增加命中（万分比）
        DodgePercent,               //增加闪避（万分比）

        /// <summary>
        /// StateDingShen is 56, so the state block ends with StateHunMi at 59.
        /// </summary>
        StateDingShen,              //定身状态
        StateMoveSpeed,             //减速状态
        StateJiTui,                 //自己是否会被击退 还有[134] 属性改变到其他人身上的击退效果
        /// <summary>
        /// Because Max_Configed shares the value 59, Enum.ToString on 59 may return either name.
        /// </summary>
        StateHunMi,                 //自己是否会被放到 混乱状态 还有[135] 属性改变到其他人身上的混乱效果
        /// <summary>
        /// Max_Configed is an alias of StateHunMi and takes no number of its own, so the next
        /// member continues counting from StateHunMi plus one.
        /// </summary>
        Max_Configed = StateHunMi,

        //--------------------------元素属性-----------------------------
        ElementAttack,              //属性攻击万分比
        /// <summary>
        /// ElementAttack, right after the alias, is 60, and ElementMinAttack is 61.
        /// </summary>
        ElementMinAttack,           //最少属性攻击值
        ElementMaxAttack,           //最高属性攻击值
        ElementAttackInjure,        //属性攻击伤害力（直接伤害量）
        EleDmgInc,                  //属性伤害增加（万分比）
        ElementDecreaseInjure,      //属性伤害减免（万分比）
        ElementAttackPercent,       //属性伤害减免（万分比）
        ElementAdditionPercent,     //属性加成增加（万分比）

        /// <summary>
        /// The earth block runs from 68 to 73, ice from 74 to 79, and fire from 80 to 85.
        /// </summary>
        EarthMinDefense,            //土属性最小值
        EarthMaxDefense,            //土属性最大值
        EarthDefense,               //增加土属性防御（直接生效量）
        EarthAddition,              //增加土属性加成（万分比）
        EarthDmgDec,                //增加土属性防御（万分比）
        EarthDefensePercent,        //增加土属性加成（万分比）

        IceMinDefense,              //冰属性最小值
        IceMaxDefense,              //冰属性最大值
        IceDefense,                 //增加冰属性防御（直接生效量）
        IceAddition,                //增加冰属性加成（万分比）
        IceDmgDec,                  //增加冰属性防御（万分比）
        IceDefensePercent_old,      //增加冰属性加成（万分比）（已经不用了）

        FireMinDefense,             //火属性最小值
        FireMaxDefense,             //火属性最大值
        FireDefense,                //增加火属性防御（直接生效量）
        FireAddition,               //增加火属性加成（万分比）
        FireDmgDec,                 //增加火属性防御（万分比）
        FireDefensePercent_old,     //增加火属性加成（万分比）（已经不用了）
        //------------------------------------------------------------

        FatalAddition,              //增加会心



        /// <summary>
        /// FatalAddition is 86, so FatalInjurePercent is 87.
        /// </summary>
        FatalInjurePercent,         //指定会心伤害百分比(不使用？)
        FatalDecreaseInjure,        //降低会心伤害（暂时没有）
        FatalAbsorb,                //会心减少(暂时没有）
        FatalLifeSteal,             //会心偷取兰(暂时没有）
        LuckyDecreaseInjure,        //降低幸运伤害（暂时没有）
        LuckyAbsorb,                //幸运减少(暂时没有）
        LuckyInjureInjure,          //幸运偷蓝(暂时没有）
        LuckyAddition,              //增加幸运几率

        Attack,                     //物理攻击(暂时没有）
        Mattack,                    //魔法攻击(暂时没有）
        AttackPercent,              //增加物理和魔法攻击(万分比）
        PhDefense,                  //物理防御(暂时没有）
        MaDefense,                  //魔法防御(暂时没有）
        IgnoreDefense,              //忽视防御(暂时没有）
        DefensePercent,             //增加物理和法术防御（万分比）
        MoveSpeedPercent,           //移动速度百分比
        /// <summary>
        /// AddEXP lands on 103, right before the explicit SD = 104. A member added anywhere above
        /// would push AddEXP to 104, and C# allows that clash without complaint.
        /// </summary>
        AddEXP,                     //增加经验(暂时没有）

        #region 盾的属性
        //时间增加盾属性
        SD = 104, 	//盾
        /// <summary>
        /// The shield block is numbered explicitly from 104 to 109, so these IDs hold even if
        /// members above move.
        /// </summary>
        MaxSDV = 105, //盾值上限
        SDAbsorb = 106, //盾吸收
        IgnoreSD = 107, //盾无视
        //增加盾属性
        SDAttack = 108, //盾攻击
        SDSteal = 109, //盾汲取
        #endregion

        /// <summary>
        /// Counting resumes after SDSteal, so MinAttackEx is 110.
        /// </summary>
        MinAttackEx,                  //紫装最小攻击力
        /// <summary>
        /// The purple-equipment block runs from 110 to 115, followed by InjurePenetrationPercent at
        /// 116.
        /// </summary>
        MaxAttackEx,                  //紫装最大攻击力
        MinMAttackEx,                  //紫装最小魔法攻击力
        MaxMAttackEx,                   //紫装最大魔法攻击力
        AttackEx,                   //紫装全身外理攻击
        MAttackEx,                  //紫装全身魔法攻击 

        InjurePenetrationPercent,   //无视伤害率
        FinalAddInjurePercent,          //最终攻击伤害加成
        /// <summary>
        /// ShenGeSuppressInjureP is 118. The five elemental blocks of eleven that follow run fire
        /// 119–129, thunder 130–140, soil 141–151, wind 152–162 and ice 163–173.
        /// </summary>
        ShenGeSuppressInjureP,          //神格压伤万分比

        //火属性
        AddFireAttack,//增加火属性攻击值
        MinFireAttack,//最小火属性攻击值
        MaxFireAttack,//最大火属性攻击值
        AddFireDefense,//增加火属性防御值
        MinFireDefense,//最小火属性防御值
        MaxFireDefense,//最大火属性防御值
        DeFireAttack,//降低对方火属性攻击值
        MinusDeFireAttack,//降低对方最小火属性攻击值
        FireAttackPercent,//火属性攻击加成
        FireDefensePercent,//火属性防御加成
        FireInjurePenetrationPercent,//应用与火属性攻击时增加伤害提升比
        //雷属性
        AddThunderAttack,//增加雷
        MinThunderAttack,
        MaxThunderAttack,
        AddThunderDefense,
        MinThunderDefense,
        MaxThunderDefense,
        DeThunderAttack,
        MinusDeThunderAttack,
        ThunderAttackPercent,
        ThunderDefensePercent,
        ThunderInjurePenetrationPercent,
        //土属性
        AddSoilAttack,//增加
        MinSoilAttack,
        MaxSoilAttack,
        AddSoilDefense,
        MinSoilDefense,
        MaxSoilDefense,
        DeSoilAttack,
        MinusDeSoilAttack,
        SoilAttackPercent,
        SoilDefensePercent,
        SoilInjurePenetrationPercent,
        //风属性
        AddWindAttack,//增加风属性攻击值
        MinWindAttack,//最小风属性攻击值
        MaxWindAttack,//最大风属性攻击值
        AddWindDefense,//增加风属性防御值
        MinWindDefense,//最小风属性防御值
        MaxWindDefense,//最大风属性防御值
        DeWindAttack,//降低对方风属性攻击值
        MinusDeWindAttack,//降低对方最小风属性攻击值
        WindAttackPercent,//风属性攻击加成
        WindDefensePercent,//风属性防御加成
        WindInjurePenetrationPercent,//应用与风属性攻击时增加伤害提升比
        //冰
        AddIceAttack,//增加
        MinIceAttack,
        MaxIceAttack,
        AddIceDefense,
        MinIceDefense,
        MaxIceDefense,
        DeIceAttack,
        MinusDeIceAttack,
        IceAttackPercent,
        IceDefensePercent,
        IceInjurePenetrationPercent,
        //针对火雷土冰风属性攻击的属性
        //5中属性全加
        //属性全攻击
        MinEleAttack,
        /// <summary>
        /// MinEleAttack is 174, so the all-element block spans 174 to 191.
        /// </summary>
        MaxEleAttack,
        AddEleAttack,
        MinEleDefense,
        MaxEleDefense,
        AddEleDefense,
        EleAttackPercent,
        //针对火雷土冰风5中属性生效
        EleInjurePercent,
        EleDefensePercent,
        EleAdditionPercent,
        DeEleAdditionPercent,
        EleAdditionInjurePercent,
        EleFixedDamage,
        DeEleAdditionInjurePercent,
        EleLucky,
        DeEleLucky,
        EleAddAttackInjure,
        EleIgnoreDefenseRate,
        //火属性
        FireAdditionPercent,
        /// <summary>
        /// The per-element blocks of nine run fire 192–200, ice 201–209, thunder 210–218, soil
        /// 219–227 and wind 228–236.
        /// </summary>
        DeFireAdditionPercent,
        FireAdditionInjurePercent,
        DeFireAdditionInjurePercent,
        FireLucky,
        DeFireLucky,
        FireAddAttackInjure,
        FireAddAttackInjurePercent,
        FireIgnoreDefenseRate,
        //冰
        IceAdditionPercent,
        DeIceAdditionPercent,
        IceAdditionInjurePercent,
        DeIceAdditionInjurePercent,
        IceLucky,
        DeIceLucky,
        IceAddAttackInjure,
        IceAddAttackInjurePercent,
        IceIgnoreDefenseRate,
        //雷
        ThunderAdditionPercent,
        DeThunderAdditionPercent,
        ThunderAdditionInjurePercent,
        DeThunderAdditionInjurePercent,
        ThunderLucky,
        DeThunderLucky,
        ThunderAddAttackInjure,
        ThunderAddAttackInjurePercent,
        ThunderIgnoreDefenseRate,
        //土属性
        SoilAdditionPercent,
        DeSoilAdditionPercent,
        SoilAdditionInjurePercent,
        DeSoilAdditionInjurePercent,
        SoilLucky,
        DeSoilLucky,
        SoilAddAttackInjure,
        SoilAddAttackInjurePercent,
        SoilIgnoreDefenseRate,
        //风属性
        WindAdditionPercent,
        DeWindAdditionPercent,
        WindAdditionInjurePercent,
        DeWindAdditionInjurePercent,
        WindLucky,
        DeWindLucky,
        WindAddAttackInjure,
        WindAddAttackInjurePercent,
        /// <summary>
        /// WindIgnoreDefenseRate is 236, which makes Max 237.
        /// </summary>
        WindIgnoreDefenseRate,
        /// <summary>
        /// Max is one past the last attribute and can serve as an array length or loop bound, so
        /// new attributes belong before it.
        /// </summary>
        Max,

        /// <summary>
        /// Named by their RoleProp.xml field (the lookup goes by name), past Max so that the
        /// numbers above keep their places.
        /// </summary>
        Strength,                   //力量
        /// <summary>
        /// Strength is 238 and Intelligence 239. An array sized by Max has no slot for these tail
        /// members.
        /// </summary>
        Intelligence,               //智力
        Dexterity,                  //敏捷
        Constitution,               //体力
        ExtMinDefV,
        ExtMinAttackV,
        ExtPhyMinAtkV,
        ExtMagMinAtkV,
        Speed,
        MaxAttackV,
        MaxMAttackV,
        MaxDSAttackV,
        Define_1,
        MDefine_1,
        Attack_1,
        MAttack_1,
        Critical,
        MCritical,
        Hit,
        miss,
        dodge,
        block,
        blockAdjust,
        MisLevel,
        ParryLevel,
        /// <summary>
        /// ShenGJ is the last member, at 263.
        /// </summary>
        ShenGJ,
    }

    /// <summary>
    /// EXCELLENCEPORPMAXINDEX equals the count of the entries before it, eleven.
    /// </summary>
    public enum ExcellencePorp
    {
        /// <summary>
        /// ZhuoYueAttack is 0, so each slot number runs from 0 to 10 and equals its position.
        /// </summary>
        ZhuoYueAttack,
        DoubleAttack,
        InjureAdd,
        AttackP,
        HitP,
        MaxLifeVJiaCheng,
        SubAttackInjure,
        DamageThorn,
        DecreaseZhuoYueAttack,
        DefenseP,
        DodgeP,
        EXCELLENCEPORPMAXINDEX,
    }
}
