/*
 * Configures the tower screen for the normal tower: its background images, window, prefab, team
 * type and function ID, and how one group's fuben IDs are read from a system parameter.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Tools;

/// <summary>
/// 通天塔
/// </summary>
public class ShengTianTaUILogic : ClimbingTowerBaseLogic {
    protected override string MaxLayerNetImageURL {
        get {
            return "NetImages/GameRes/MU2Images/ShengTianTa/ShengTianTaDi_2.png";
        }
    }
    protected override string NormalLayerNetImageURL {
        get {
            return "NetImages/GameRes/MU2Images/ShengTianTa/ShengTianTaDi.png";
        }
    }
    public override int StartIdxOffset() {
        return 1;
    }
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_ShengTianTa;
    }
    public override int CurrentTowerType() {
        return (int)ProtoCsmap.ClimingTowerType.CLIMING_TOWER_NORMAL;
    }
    public override ActivityTeamType CurrentActivityTeamType() {
        return ActivityTeamType.ShengTianTa;
    }
    public override string GetUIPrefabName() {
        return UIConst.UI_ShengTianTa_PATH;
    }
    public override int CurrentGongNengIDs() {
        return (int)ProtoCsmap.GongNengIDDefine.GONG_NENG_SHEN_GUANG_TA;
    }
    /// <summary>
    /// 获取通天塔组别下的副本Id数据，groupIndex从0开始
    /// </summary>
    public override string[] GetClimbingTowerFuBenID(int groupIndex ) {
        // The ShengGuangTaFenZu parameter holds groups separated by '|', and each group is a
        // comma-separated ID list. The index is clamped: a negative index becomes 0 and one past
        // the end becomes the last group, so with three groups index 7 reads group 2.
        string systemParam = ConfigSystemParam.GetSystemParamByName("ShengGuangTaFenZu", true);
        string[] groups = systemParam.Split('|');
        if(groups == null || groups.Length <= 0) return null;
        if(groupIndex < 0) groupIndex = 0;
        if(groupIndex >= (groups.Length - 1)) groupIndex = (groups.Length - 1);
        string[] fubenids = groups[groupIndex].Split(',');
        return fubenids;
    }
    protected override void InitializeComponent(bool bSuccess) {
        base.InitializeComponent(bSuccess);
    }
    protected override void OnUILoadFinish(bool bSuccess) {
        base.OnUILoadFinish(bSuccess);
    }
    /// <summary>
    /// Skips the base close when the screen is not open.
    /// </summary>
    public override void Close() {
        if(!this.m_bIsOpen)
            return;
        base.Close();
    }
}
