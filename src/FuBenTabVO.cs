/// <summary>
/// 副本页签页
/// </summary>
using AldaRix.Common;
using UnityEngine;
using Mellalia.Xml;

/// <summary>
/// Holds one copy tab read from XML, keyed by its TabID attribute. FuBenType holds the numeric copy
/// category listed beside it.
/// </summary>
public class FuBenTabVO : TableVO
{
    public int FuBenType; //副本类型1副本：专属BOSS2：秘境试炼Boss3：单挑Boss4：8人副本Boss5：4人副本Boss6：4人本（无英雄）7：打坐副本8：培育副本9：渡劫副本100：除妖11：活动副本12噬灵之渊 13宝物副本14世界BOSS15组队副本(前三个Boss / 最后一个Boss)16：组队副本(无英雄)17：跨服PK18：仙将副本19：镇魔副本20：雷劫本
    public string Name; //页签名称
    public string Preview; //效果预览
    public string RewardExplain; //奖励说明
    public bool Form; //界面表现 FALSE正常表现　TRUE升级表现
    public int NumLimit; //次数限制

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("TabID", ref this.ID);
        xml.ParseInt("FuBenType", ref this.FuBenType);
        xml.ParseStr("Name", ref this.Name);
        xml.ParseStr("Preview", ref this.Preview);
        xml.ParseStr("RewardExplain", ref this.RewardExplain);
        xml.ParseBool("Form", ref this.Form);
        // NumLimit is stored as read; nothing in this class checks counts against it.
        xml.ParseInt("NumLimit", ref this.NumLimit);
       
    }
}
