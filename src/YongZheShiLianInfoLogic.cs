/*
 * Shows the in-dungeon countdown and opponent panel for this trial mode, reusing the arena info
 * window it inherits from. Loading ends in the time view. Callers then push titles and countdowns
 * through SetTimeInfo and switch panels through SetShowType.
 */
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class YongZheShiLianInfoLogic : JingJiChangInfoLogic
{
    public YongZheShiLianInfoLogic() : base() { }

    public enum ShowType
    {
        vs,
        box,
        time
    }

    /// <summary>
    /// UI窗口类型
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YongZheShiLianInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }


    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        SetShowType(ShowType.time);
    }

    /// <summary>
    /// Stores the enemy in both this instance and the shared static field that the lines below
    /// read. Mathf.Lerp clamps the health bar width, so 300 of 1200 life gives 0.25 of MAX_LENGTH.
    /// A null role hides the second role panel.
    /// </summary>
    public override void SetEnemyInfo(Server.Data.RoleData roleData)
    {
        m_EnemyData = roleData;
        JingJiChangInfoLogic.m_EnemyRoleData = roleData;

        if (JingJiChangInfoLogic.m_EnemyRoleData != null)
        {
            m_RoleInfo2.SetActive(true);
            string header = AldaRix.GameEngine.Logic.PathUtils.GetOccupationHeadIcon((int)AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(JingJiChangInfoLogic.m_EnemyRoleData.Occupation));
            m_RoleIconImg2.ShowImage(header);

            m_nameLb2.text = JingJiChangInfoLogic.m_EnemyRoleData.RoleName;

            float perenctage = (float)JingJiChangInfoLogic.m_EnemyRoleData.NewLifeV / (float)JingJiChangInfoLogic.m_EnemyRoleData.NewMaxLifeV;
            m_fg2.width = (int)Mathf.Lerp(0, MAX_LENGTH, perenctage);
        }
        else
        {
            m_RoleInfo2.SetActive(false);
        }
    }

    /// <summary>
    /// 设置倒计时信息，毫秒单位
    /// </summary>
    public void SetTimeInfo(string title,int millTimes)
    {
        m_LblState.text = title;
        m_BoxLblState.text = title;
        // Integer division drops the remainder, so 2500 ms becomes 2.
        CurrentTimes = millTimes / 1000;
    }

    /// <summary>
    /// Each panel is shown only for its own type, so time hides both.
    /// </summary>
    public void SetShowType(ShowType showType)
    {
        if (m_PKObj != null)
        {
            m_PKObj.SetActive(showType == ShowType.vs);
        }

        if (m_BoxObj != null)
        {
            m_BoxObj.SetActive(showType == ShowType.box);
        }
    }
}
