/*
 * Holds one passive skill row with its localized text, trigger type, rate and parameter, cooldown,
 * and the buffs shown during cooldown and when the skill is usable. Static helpers look rows up by
 * ID through the shared ConfigVO table or expose its enumerator.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
public class BeiDongJiNengVO : TableVO
{

    public int BeiDongJiNengID;

    public string Text;

    public int TriggerType;

    public float TriggerRate;

    public string TriggerParam;

    public int ColdDownTime;

    public int ColdDownShowBuff;

    public int UsableShowBuff;

    /// <summary>
    /// 被动技能添加特效ID
    /// </summary>
    public string DecorationsID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The key is taken from the BeiDongJiNengID attribute and stored in the inherited ID; this
        // method does not assign the BeiDongJiNengID field.
        xml.ParseInt("BeiDongJiNengID", ref this.ID);
        xml.ParseStr("Text", ref this.Text);

        // Text holds a localization key until this line replaces it with the translated string, so
        // Text must be parsed before this line.
        this.Text = Localization.Get(this.Text);
        xml.ParseInt("TriggerType", ref this.TriggerType);
        xml.ParseFloat("TriggerRate", ref this.TriggerRate);
        xml.ParseStr("TriggerParam", ref this.TriggerParam);
        xml.ParseInt("ColdDownTime", ref this.ColdDownTime);
        xml.ParseInt("ColdDownShowBuff", ref this.ColdDownShowBuff);
        xml.ParseInt("UsableShowBuff", ref this.UsableShowBuff);
        xml.ParseStr("DecorationsID", ref this.DecorationsID);
    }

    /// <summary>
    /// Returns an empty string, not null, when no row has this id.
    /// </summary>
    public static string GetText(int id)
    {
        BeiDongJiNengVO vo = ConfigVO<BeiDongJiNengVO>.Instance.GetData(id);

        if (vo != null)
        {
            return vo.Text;
        }

        return string.Empty;
    }

    /// <summary>
    /// 根据ID获取被动技能
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static BeiDongJiNengVO GetDataByID(int id)
    {
        return ConfigVO<BeiDongJiNengVO>.Instance.GetData(id);
    }


    public static DictionaryView<int, BeiDongJiNengVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<BeiDongJiNengVO>.Instance.GetData().GetEnumerator();
    }

}
