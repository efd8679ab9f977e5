/*
 * A popup that shows, for one type ID, a map image and name plus three groups of bonus text for
 * common, elite and boss entries. Start makes a click on the background mask hide the panel.
 * SetZhangJieID reads the TaskZhangJieVO record for the image and name, then scans a game-resource
 * XML for entries with the same ID. It fills each group's title with activated and total counts
 * from TuJianPart and two property labels from the formatted attribute string.
 */
using AldaRix.GameEngine.Logic;
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;

//图鉴属性描述
public class TuJianAddAttri : MonoBehaviour
{
    public GameObject bgCollider;//遮罩

    public ShowNetImage DiTuImg;//小地图
    public UILabel DiTuNameLb;//小地图名字

    public UILabel LbTitle0;//图鉴标题
    public UILabel LbProp01;
    public UILabel LbProp02;

    public UILabel LbTitle1;//图鉴标题
    public UILabel LbProp11;
    public UILabel LbProp12;

    public UILabel LbTitle2;//图鉴标题
    public UILabel LbProp21;
    public UILabel LbProp22;

    void Start()
    {
        // Assigning onClick replaces any earlier handler, and the click only deactivates this
        // object, so it can be shown again later.
        UIEventListener.Get(bgCollider).onClick = (e) =>
        {
            this.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// The same ID is both the TaskZhangJieVO key and the ID matched in the XML, so both sources
    /// must share one numbering.
    /// </summary>
    public void SetZhangJieID(int tuJianTypeID)
    {
        TaskZhangJieVO taskZhangJie = ConfigVO<TaskZhangJieVO>.Instance.GetData(tuJianTypeID);
        // With no record, the map image and name keep their previous content, but the attribute
        // part below still runs.
        if (taskZhangJie != null)
        {
            DiTuImg.AutoResize = true;
            // The image file is named after Openstate; for example, Openstate 3 gives
            // NetImages/GameRes/Images/TaskZhangJie/3.png.
            DiTuImg.URL = String.Format("NetImages/GameRes/Images/TaskZhangJie/{0}.png", taskZhangJie.Openstate);
            DiTuNameLb.text = taskZhangJie.ZhangJieName;
        }

        //显示属性
        XElement tujianTypeXml = XmlManager.GetGameResXml("Config/TuJianType.xml");
        // Without the XML, every title and property label keeps its previous text.
        if (null == tujianTypeXml)
            return;

        List<XElement> xeTujianType = XmlManager.GetXElementList(XmlManager.GetXElement(tujianTypeXml, "TuJian"), "*");
        // The loop does not stop on a match, so if IDs repeat, the last matching entry sets the
        // labels.
        for (int i = 0; i < xeTujianType.Count; i++)
        {
            XElement xe = xeTujianType[i];
            int curID = XmlManager.GetXElementAttributeInt(xe, "ID");

            if (curID == tuJianTypeID)
            {
                int listIndex;//图鉴ID
                int commonTotalNum;//普通怪总数
                int eliteTotalNum;//精英怪总数
                int bossTotalNum;//Boss总数
                int needTimes2ActiveAll;
                int activedCommonNum;//已激活的普通怪物数量
                int activedEliteNum;//已激活的精英怪物数量
                int activedBossNum;//已激活的Boss数量

                //使用情况
                TuJianPart.GetAllActivedTujianTypeNumByTypeID(tuJianTypeID, out listIndex, out commonTotalNum, out eliteTotalNum, 
                    out bossTotalNum, out needTimes2ActiveAll, out activedCommonNum, out activedEliteNum, out activedBossNum);
                // The localized format takes the activated count first and the total second, for
                // example 2 then 5.
                LbTitle0.text = String.Format(Localization.Get("STR_JIHUOXIAOGUAITUJIAN464"), activedCommonNum, commonTotalNum);

                //普通怪物属性
                string commonProps = XmlManager.GetXElementAttributeStr(xe, "CommonJiaCheng");
                List<string> commonFormatedProps = TuJianUILogic.GetFormatProps(commonProps);
                // Only the first two formatted entries are shown; a null result leaves both labels
                // unchanged.
                if (commonFormatedProps != null)
                {
                    LbProp01.text = commonFormatedProps[0];
                    LbProp02.text = commonFormatedProps[1];
                }

                //精英怪物属性
                LbTitle1.text = String.Format(Localization.Get("STR_JIHUOJINGYINGTUJIAN465"), activedEliteNum, eliteTotalNum);
                string eliteProps = XmlManager.GetXElementAttributeStr(xe, "EliteJiaCheng");
                List<string> eliteFormatedProps = TuJianUILogic.GetFormatProps(eliteProps);
                if (eliteFormatedProps != null)
                {
                    LbProp11.text = eliteFormatedProps[0];
                    LbProp12.text = eliteFormatedProps[1];
                }

                //boss属性
                LbTitle2.text = String.Format(Localization.Get("STR_JIHUOSHOULINGTUJIAN466"), activedBossNum, bossTotalNum);
                string bossProps = XmlManager.GetXElementAttributeStr(xe, "BOSSJiaCheng");
                List<string> bossFormatedProps = TuJianUILogic.GetFormatProps(bossProps);
                if (bossFormatedProps != null)
                {
                    LbProp21.text = bossFormatedProps[0];
                    LbProp22.text = bossFormatedProps[1];
                }
            }
        }
    }
}
