namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Items are implicit 0 to 20; Max is fixed at 21, so adding an item needs Max raised as well.
    /// </summary>
    public enum BufferItemTypesNew
    {
        None			,//0
        LowLifeRock		,//1低级血石  
        CenterLifeRock	,//2中级血石  
        HighLifeRock	,//3高级血石  
        LowMagicRock	,//4低级魔法石
        CenterMagicRock	,//5中级魔法石
        HighMagicRock	,//6高级魔法石
        PowerWater		,//7力量药水 
        QuickWater		,//8敏捷药水 
        BodyPowerWater	,//9体力药水 
        SmartWater		,//10智力药水
        FatalAttackFu	,//11必杀符  
        LuckyAttackFu	,//12暴击符  
        SpeedUpFu		,//13加速符  
        CrazyAttackFu	,//14疯狂符  
        LifeFu			,//15生命符  
        MagicFu			,//16魔法符  
        DefenseFu		,//17防御符  
        Exp5			,//18经验x5符
        Exp10			,//19经验x10符
        Exp100			,//20经验x100符
        Max    	 		= 21,
    }
}
