/*
 * Binds a reward task record to a list row. InitItemData stores the record and row object,
 * computes an expiry timestamp and shows the row's time label only for tasks owned by other roles.
 * Update checks that timestamp.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Logic;
using Server.Data;

public class XuanShangTaskItem
{
    private RewardTaskData itemData;
    private GameObject obj;
    private UILabel TimeLabel;
    private long lastTime;
    public XuanShangTaskItem()
    {
    }

    public void InitItemData(RewardTaskData data, GameObject obje)
    {
        // Null data leaves every field unassigned.
        if (data != null)
        {
            itemData = data;
            obj = obje;
            string[] xuanShangTaskParam = ConfigSystemParam.GetSystemParamByName("XuanShangTaskTime").Split(',');
            // Adds the first XuanShangTaskTime field times 3,600,000 to AddTime. For example,
            // AddTime 1000 with a field of 2 gives 7,201,000. An AddTime of 0 yields 0, and
            // long.Parse throws on a non-numeric field.
            lastTime = data.AddTime == 0 ? 0 : data.AddTime + long.Parse(xuanShangTaskParam[0]) * (3600 * 1000);
            lastTime = lastTime < 0 ? 0 : lastTime;
            TimeLabel = obje.transform.FindChild("TimeLabel").gameObject.GetComponent<UILabel>();
            if (data.RoleId == global::AldaRix.GameEngine.Logic.Global.Data.RoleID)
            {
                TimeLabel.gameObject.SetActive(false);
            }
            else
            {
                TimeLabel.gameObject.SetActive(true);
            }

        }
    }
    public void Update()
    {
        if (lastTime > 0)
        {

        }
    }
}
