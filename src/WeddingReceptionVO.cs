/*
 * Loads one configuration row from XML, holding costs, reward strings, participation limits, time
 * strings and a map position, and builds display strings for its rewards. CopyFrom runs the base
 * parsing first, then fills each field by attribute name; the static lookups read rows already
 * loaded into the ConfigVO singleton. GetWeddingpartyRewardString also resolves a title name
 * through ChengHaoVO's table, so that table must be loaded before it is called.
 */
using System.Text;
using Mellalia.Xml;
using AldaRix.Common;
using System;
public class WeddingReceptionVO : TableVO
{

    public int Type;                 //宴会类别（1普通婚宴，2豪华婚宴）

    public string Name;               //宴会名字

    public int IconId;                //图标ID

    public string RosourcesName;       //界面资源名

    public int CostType;              //消费资源类型

    public int CostNum;               //消费资源数目

    public string HoldReward;          //举办婚宴的奖励

    public string ReservationTitle;     //预约奖励的  称号

    public string ReservationAward;     //预约奖励(两份奖励 以|分割)

    public float ExchangePropertion;     //奖励的第一个属性兑换比例

    public int ConversionProps;          //奖励的第一个属性-婚宴人数=实际得到的数量

    public float ExchangePropertion1;    //奖励的第二个属性兑换比例

    public int ConversionProps1;          //奖励的第二个属性-婚宴人数=实际得到的数量

    public string RegistrationStartTime;	//报名开始时间

    public string RegistrationEndTime;		//报名结束时间

    public string OtherStartTime;		//飨宴开始时间

    public string OtherEndTime;			//飨宴结束时间

    public int TotalParticipation;		//可参加人数

    public int ParticipateCostType;    //参加一次飨宴所需要的物品类型

    public int ParticipateCostNum;     //参加一次飨宴所需要的物品数量 

    public string ParticipateRewards;  //参加飨宴的奖励


    public int ActivityID;   //活动ID

    public int NPCID;        //NPCID

    public int MapID;     //婚宴的地图ID

    public int XCoordinate; //X
    public int YCoordinate; //Y
    public int Direction;   //方向


    public string ParticipateDisplay;//参加飨宴奖励的展示字段

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        // The Type attribute goes into the inherited ID; the Type field itself is never filled by
        // this method.
        xml.ParseInt("Type", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("IconId", ref IconId);
        xml.ParseStr("RosourcesName", ref RosourcesName);    
        xml.ParseInt("CostType", ref CostType);
        xml.ParseInt("CostNum", ref CostNum);
        xml.ParseStr("HoldReward", ref HoldReward);
        xml.ParseStr("ReservationTitle", ref ReservationTitle);
        xml.ParseStr("ReservationAward", ref ReservationAward);


        // Each float ratio is parsed alongside its paired integer; within this class only the
        // integers feed the reward string built below.
        xml.ParseFloat("ExchangePropertion",ref ExchangePropertion);
        xml.ParseInt("ConversionProps",ref ConversionProps);

        xml.ParseFloat("ExchangePropertion1",ref ExchangePropertion1);
        xml.ParseInt("ConversionProps1",ref ConversionProps1);

        xml.ParseStr("RegistrationStartTime", ref RegistrationStartTime);
        xml.ParseStr("RegistrationEndTime", ref RegistrationEndTime);
        xml.ParseStr("OtherStartTime", ref OtherStartTime);
        xml.ParseStr("OtherEndTime", ref OtherEndTime);

        xml.ParseInt("TotalParticipation", ref TotalParticipation);



        xml.ParseInt("ParticipateCostType",ref ParticipateCostType);
        xml.ParseInt("ParticipateCostNum",ref ParticipateCostNum);

        xml.ParseStr("ParticipateRewards", ref ParticipateRewards);

        xml.ParseInt("ActivityID",ref ActivityID);

        xml.ParseInt("NPCID", ref NPCID);

        xml.ParseInt("MapID", ref MapID);
        xml.ParseInt("XCoordinate",ref XCoordinate);
        xml.ParseInt("YCoordinate",ref YCoordinate);
        xml.ParseInt("Direction",ref Direction);
        
        xml.ParseStr("ParticipateDisplay", ref ParticipateDisplay);


    }

    public static WeddingReceptionVO GetDataByID(int id)
    {
        return ConfigVO<WeddingReceptionVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, WeddingReceptionVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<WeddingReceptionVO>.Instance.GetData().GetEnumerator();
      
    }


    //获取报名婚宴的奖励字符串 由预约的称号 预约奖励 兑换的道具
    public string GetWeddingpartyRewardString()
    {
        StringBuilder sb = new StringBuilder();
        // Only the first comma-separated part of ReservationTitle is used, parsed as an int ID
        // into ChengHaoVO's table; a non-numeric first part makes int.Parse throw, and an unknown
        // ID silently drops the title.
        if (!string.IsNullOrEmpty(ReservationTitle))
        {
            string[] props = ReservationTitle.Split(',');
            ChengHaoVO titleData = ConfigVO<ChengHaoVO>.Instance.GetData(int.Parse(props[0]));
            if (titleData != null)
            {
                sb.Append(titleData.title);
                sb.Append("|");
            }
        }
        if (!string.IsNullOrEmpty(ReservationAward))
        {
            sb.Append(ReservationAward);
            sb.Append("|");
        }


        // Parts are joined with |, each separator written after its part, so a trailing | can
        // remain: title X, award "a|b", ConversionProps 3 and ConversionProps1 0 give "X|a|b|3|",
        // while ConversionProps1 5 gives "X|a|b|3|5". Zero or negative counts are skipped.
        if (ConversionProps > 0)
        {
            sb.Append(ConversionProps);
            sb.Append("|");
        }

        if (ConversionProps1 > 0)
        {
            sb.Append(ConversionProps1);
        }

        return sb.ToString();

    }


    public string GetTakePartRewardString()
    {

        // Joins the participation rewards and their display text with no separator between them,
        // giving an empty string when both are null or empty.
        StringBuilder sb = new StringBuilder();

        if (!string.IsNullOrEmpty(ParticipateRewards))
        {
            sb.Append(ParticipateRewards);
        }

        if(!string.IsNullOrEmpty(ParticipateDisplay))
        {
            sb.Append(ParticipateDisplay);
        }
        return sb.ToString();
    }
}
