/// <summary>
/// 娱乐盛宴带经验奖励-表
/// </summary>

public class GleeFeastExpAwardVO : TableVO
{
    public string GleeName;
    public int type;
    public int minlvl;
    public int maxlvl;
    public int exp;
    public GleeFeastExpAwardVO()
    {
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row's ID is read from the GleeId attribute rather than from an ID attribute, so any
        // lookup by ID in the loaded table uses the GleeId value.
        xml.ParseInt("GleeId", ref ID);
        xml.ParseStr("GleeName", ref GleeName);//-盛宴名字
        xml.ParseInt("type", ref type);//-条件类型
        xml.ParseInt("minlvl", ref minlvl);//-盛宴最低等级
        xml.ParseInt("maxlvl", ref maxlvl);//-盛宴最高等级
        xml.ParseInt("exp", ref exp);//-盛宴经验
    }
}
