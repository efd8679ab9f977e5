/*
 * Static state for a wave-defence team dungeon: the wave table, score updates and a countdown
 * shown in the team damage window. Wave rows are copied lazily from the LangHunYaoSaiVO config
 * into a dictionary keyed by ID. RecvCMD_MiJiShouHuScoreInfo handles each server update: it
 * announces wave changes, stores the end time and wave, refreshes the damage window and then calls
 * UpdateUI. SetMijiSourceName loads the model names that MiJiMonster reads.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public static class ZuduiFuBen_MiJiShouHu
{
    #region 怪物总数量信息
    public static string[] MonsterNames = null;
    /// <summary>
    /// Set by MiJiMonster.Start once all four models are found, and cleared by its OnDestroy.
    /// </summary>
    public static MiJiMonster mijiMonster = null;
    public static string MonsterName = string.Empty;
    #endregion
    #region 奇迹的守护基础数据结构体
    public class MiJiShouHuMonsterXmlData
    {
        public int ID;
        public string MonstersID;
        public int NextTime;
        public string Site;
        public string Intro;//简介
        public string DropId;
        public int LingJingAward;
        public int YuanSuFenMo;
    }
    #endregion
    /// <summary>
    /// This is the number of loaded wave rows, which is passed to the damage window as its total.
    /// </summary>
    public static int WaveAmount
    {
        get
        {
            InitMiJiShouHuMonsterXmlDataDict();
            return MiJiShouHuMonsterXmlDataDict.Count;
        }
    }

    public static MiJiShouHuMonsterXmlData GetWaveData(int nWaveID)
    {
        InitMiJiShouHuMonsterXmlDataDict();

        if (MiJiShouHuMonsterXmlDataDict.Count <= 0)
            return null;

        MiJiShouHuMonsterXmlData wolfMonsterData;
        if (MiJiShouHuMonsterXmlDataDict.TryGetValue(nWaveID, out wolfMonsterData))
            return wolfMonsterData;

        return null;
    }

    private static long endTime = 0;

    public static long EndTime
    {
        get { return endTime; }
    }

    /// <summary>
    /// The dictionary is filled once, but an empty dictionary is refilled on every later call. When
    /// IDs repeat, the first row is kept.
    /// </summary>
    private static void InitMiJiShouHuMonsterXmlDataDict()
    {
        if (MiJiShouHuMonsterXmlDataDict == null)
            MiJiShouHuMonsterXmlDataDict = new DictionaryView<int, MiJiShouHuMonsterXmlData>();
        else if (MiJiShouHuMonsterXmlDataDict.Count > 0)
        {
            return;
        }

        ListView<LangHunYaoSaiVO> langHunYaoSaiList = ConfigVO<LangHunYaoSaiVO>.Instance.GetDataList();
        for (int i = 0; i < langHunYaoSaiList.Count; i++)
        {
            LangHunYaoSaiVO vo = langHunYaoSaiList[i];
            var data = new MiJiShouHuMonsterXmlData();
            data.ID = vo.ID;
            data.MonstersID = vo.MonstersID;
            data.NextTime = Global.SafeConvertToInt32(vo.NextTime);
            data.Site = vo.Site;
            data.Intro = vo.Intro;
            data.DropId = vo.DropId;
            data.LingJingAward = vo.LingJingAward;
            data.YuanSuFenMo = vo.YuanSuFenMo;
            int nWaveID = data.ID;
            if (!MiJiShouHuMonsterXmlDataDict.ContainsKey(nWaveID))
                MiJiShouHuMonsterXmlDataDict.Add(nWaveID, data);
        }
    }

    public static void RecvCMD_MiJiShouHuScoreInfo(CopyWolfScoreData result)
    {
        if (result != null)
        {
            var kk = GetWaveData(result.Wave);
            // The hint shows only when the wave differs from the last stored one and a row exists
            // for it, and because thisWave starts at 0, a first nonzero wave shows its Intro.
            if (thisWave != result.Wave && kk != null)
            {
                SystemHelpPart.ShowHintTextNoTarget(true, kk.Intro, 3);
            }

            int AllMonsterAmount = ZuduiFuBen_MiJiShouHu.WaveAmount;
            int killed = 0;
            // The local role's kill count stays 0 when the role has no entry.
            if (result.RoleMonsterScore.ContainsKey(Global.Data.roleData.RoleID))
            {
                result.RoleMonsterScore.TryGetValue(Global.Data.roleData.RoleID, out killed);
            }

            endTime = result.EndTime;

            thisWave = result.Wave;
            var wolfCaveDamageWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox) as ZuduiFubenDamageBox;
            if (wolfCaveDamageWindow != null && wolfCaveDamageWindow.isOpen())
            {
                string pickUp = string.Empty;
                int ljaward = 0;
                int ysaward = 0;
                if (kk != null)
                {
                    pickUp = kk.DropId;
                    ljaward = kk.LingJingAward;
                    ysaward = kk.YuanSuFenMo;
                }
                wolfCaveDamageWindow.refreshDamageValue(result.FortLifeMax, result.FortLifeNow, AllMonsterAmount, result.Wave, killed, pickUp, ljaward, ysaward);
            }
            UpdateUI();
        }
    }

    public static void UpdateUI()
    {
        // Both times are milliseconds scaled up to DateTime ticks, and nothing is drawn when
        // EndTime is 0 or already reached.
        System.DateTime et = new System.DateTime(EndTime * System.TimeSpan.TicksPerMillisecond);
        System.DateTime nt = new System.DateTime(Global.GetCorrectLocalTime() * System.TimeSpan.TicksPerMillisecond);
        if (EndTime > 0 && et > nt)
        {
            // These are components of the difference, so hours are left out. With 125 seconds left
            // this gives 2 minutes and 5 seconds, and when under a minute is left only the seconds
            // form is shown.
            int minutes = (et - nt).Minutes;
            int seconds = (et - nt).Seconds;
            var wolfCaveDamageWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox) as ZuduiFubenDamageBox;
            if (wolfCaveDamageWindow != null && wolfCaveDamageWindow.isOpen())
            {
                if (minutes > 0)
                {
                    wolfCaveDamageWindow.refreshNextTime(minutes + Localization.Get("STR_FEN300") + seconds + Localization.Get("STR_MIAO5489"));
                }
                else
                {
                    wolfCaveDamageWindow.refreshNextTime(seconds + Localization.Get("STR_MIAO5489"));
                }
            }
        }
    }
    #region 静态变量

    public static void SetMijiSourceName()
    {
        // This runs only while MonsterName still has its initial value, so the parameter is split
        // on commas once and MonsterName takes the first entry.
        if (MonsterName == string.Empty)
        {
            MonsterNames = ConfigSystemParam.GetSystemParamByName("LangHunYaoSaiMonstersMod", true).Split(',');
            MonsterName = MonsterNames[0];
        }
    }

    private static int thisWave = 0;

    private static DictionaryView<int, MiJiShouHuMonsterXmlData> MiJiShouHuMonsterXmlDataDict;
    #endregion
}
