/*
 * Shows a dungeon wave-progress bar. When opened on a map with a FuBenMissionVO entry, it parses
 * the mission's monster totals into one id-to-count dictionary per wave, places a marker per wave
 * along the bar and sends a kill-monster query to the server. OnMonsterDead and SetMonsterList
 * draw down those counts and advance curStep as each wave empties, and SetStageState moves the
 * role icon and slider to match. Maps without an entry, or with a single wave, close the window.
 * The onNewSatge handler added in AddListenerToGameEventComMangerPtr is removed in Close.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic = AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;

/// <summary>
/// 关卡通道UI
/// </summary>
public class LevelPTLogic : SelroRel
{

    /// <summary>
    /// Yields null when the frame holds no LevelPTLogic for this window type.
    /// </summary>
    static public LevelPTLogic Instance
    {
        get
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_LevelPT) as LevelPTLogic;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_LevelPT;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUICloseTop;
    }

    private const string Foreground = "Foreground";
    private const string Role = "Role";
    private const string Monster = "Monster";
    private const string levelPt = "levelPt";
    private const string BossComing = "BossComing";
    private const string roleFace = "roleFace";

    private UISprite m_Foreground;
    private GameObject m_Role;
    private GameObject m_Monster;
    private GameObject m_levelPt;
    private GameObject m_BossComing;
    private GameObject m_roleFace;

    //关卡阶数
    private int curStep = 0;
    /// <summary>
    /// Holds one marker transform per wave whose first monster has a MonsterVO, so it can be
    /// shorter than monsterList.
    /// </summary>
    private List<Transform> stageList = new List<Transform>();
    //怪物列表
    private List<Dictionary<int, int>> monsterList = new List<Dictionary<int, int>>();// 怪物个数
    ///////////// 继承函数 ///////////

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
        }

        m_Foreground = GetSprite(Foreground);
        m_Role = GetGameObject(Role);
        m_Monster = GetGameObject(Monster);
        m_levelPt = GetGameObject(levelPt);
        m_BossComing = GetGameObject(BossComing);
        m_roleFace = GetGameObject(roleFace);
    }



    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        m_bIsFullScreenUI = false;

        LoadUIByPath(UIConst.UI_LEVEL_PT_UIPath);

        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        aTmUIPanel.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        int mapCode = GameLogic.Global.Data.roleData.MapCode;
        FuBenMissionVO mapInfo = FuBenMissionVO.GetDataByID(mapCode);
        //活动副本，则隐藏
        if (mapInfo == null)
        {
            Close();
            return;
        }

        // Clearing here means a reopened window does not append to the previous map's waves.
        stageList.Clear();
        monsterList.Clear();

        //设置角色头像   
        m_roleFace.GetComponent<ShowNetImage>().URL = GameLogic.PathUtils.GetOccupationHeadIcon(GameLogic.Global.CalcOriginalOccupationID(GameLogic.Global.Data.roleData.Occupation));

        string monstersTotalStr = mapInfo.MonstersTotal;
        // Waves are separated by '|', and each wave is a flat id,count list. For example,
        // '101,5,102,3|401,1' gives two waves, {101:5, 102:3} and {401:1}.
        string[] monstersTypes = monstersTotalStr.Split('|');

        for (int i = 0; i != monstersTypes.Length; ++i)
        {
            string[] monstersType = monstersTypes[i].Split(',');

            Dictionary<int, int> monsters = new Dictionary<int, int>();

            for (int j = 0; j < monstersType.Length; ++j)
            {
                // The j++ inside the index reads the id, the next element is its count, and the
                // loop's ++j then steps past the count. An odd number of elements throws on the
                // index, and a duplicate id keeps the later count.
                int id = (int.Parse(monstersType[j++]));
                int count = int.Parse(monstersType[j]);
                monsters[id] = count;
            }
            monsterList.Add(monsters);
        }

        // A single wave leaves nothing to progress through, and it would also make the spacing
        // below divide by zero.
        if (monsterList.Count == 1)
        {
            Close(); return;
        }

        int dis = 36 / 2;
        int total = 552 / 2;

        // With 3 waves the spacing is (276 - 18) / 2 = 129, so the markers sit at x = 18, 147 and
        // 276.
        int per = (total - dis) / (monsterList.Count - 1);
        for (int i = 0; i != monsterList.Count; i++)
        {
            Dictionary<int, int>.Enumerator enumerator = monsterList[i].GetEnumerator();
            // A wave's marker type is judged only by the first entry the dictionary enumerates.
            if (!enumerator.MoveNext())
            {
                continue;
            }
            KeyValuePair<int, int> data = enumerator.Current;
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(data.Key);

            if (monsterVO != null)
            {
                string spriteName = string.Empty;
                // MonsterType 401 picks the boss bar sprite; every other type gets the
                // small-monster sprite.
                if (monsterVO.MonsterType == 401)
                {
                    spriteName = "xuetiao_boss";
                }
                else spriteName = "xuetiao_xiaoguai";
                // Clones the m_Monster template under the bar and activates the clone explicitly.
                GameObject waveMarker = NGUITools.AddChild(m_levelPt, m_Monster);
                waveMarker.SetActive(true);

                UISprite sprite = waveMarker.GetComponent<UISprite>();
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();

                // The x position uses the wave index i, so a wave skipped for lack of a MonsterVO
                // leaves a gap rather than shifting later markers.
                waveMarker.transform.localPosition = new Vector3(dis + i * per, 0);

                stageList.Add(waveMarker.transform);
            }
        }
        curStep = 0;
        m_levelPt.GetComponent<UISlider>().value = 0;

        // The role icon starts 5 units left of the first marker position.
        m_Role.transform.localPosition = new Vector3(dis, 0) - new Vector3(5, 0);


        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_COPY_KILL_MONSTER_DICT, GameLogic.Global.Data.RoleID.ToString());
        ShowBossComing();
    }

    public void OnMonsterDead(int monsterID)
    {
        // Once every wave is cleared, further kills only refresh the display.
        if (curStep >= monsterList.Count)
        {
            SetStageState();
            return;
        }
        Dictionary<int, int> monster = monsterList[curStep];
        // Only the current wave is counted; a kill whose id is not in it changes nothing.
        if (monster.ContainsKey(monsterID))
        {
            int count = monster[monsterID];

            // A count of 1 or less removes the id, so an empty dictionary means the wave is
            // finished.
            if (count <= 1)
            {
                monster.Remove(monsterID);
            }
            else { monster[monsterID] = count - 1; }
        }


        if (monster.Count == 0)
        {           
            curStep++;
            ShowBossComing();
            SetStageState();
        }
    }
    // 显示boss出现的UI
    public void showComing()
    {
        // Activates the banner, resets the tween's factor and plays it forward.
        m_BossComing.SetActive(true);
        TweenColor tweener = m_BossComing.GetComponent<TweenColor>();
        tweener.ResetMFactor();
        tweener.PlayForward();
    }

    private void ShowBossComing()
    {
    }

    protected override void AddListenerToGameEventComMangerPtr()
    {
        onNewSatge += Handler_HideNewStage;
    }

    /// <summary>
    /// On a false notification, a tween that is still enabled is destroyed and the banner is
    /// hidden.
    /// </summary>
    void Handler_HideNewStage(bool isShow)
    {
        if (!isShow)
        {
            TweenColor tweener = m_BossComing.GetComponent<TweenColor>();

            if (null != tweener && tweener.enabled)
            {
                Destroy(tweener);
                m_BossComing.SetActive(false);
            }
        }
    }

    public override void Close()
    {
        base.Close();
        // The handler is removed after base.Close, which pairs with the += in
        // AddListenerToGameEventComMangerPtr.
        onNewSatge -= Handler_HideNewStage;
    }


    private void SetStageState()
    {
        // Ticks the toggle of each passed marker except the last wave's. It indexes stageList by
        // wave number, which needs a marker for each wave.
        for (int i = 0; i < curStep; i++)
        {
            if (i < monsterList.Count - 1)
            {
                stageList[i].GetComponent<UIToggle>().value = true;
            }
        }
        if (curStep < monsterList.Count)
        {
            m_Role.transform.localPosition = stageList[curStep].transform.localPosition - new Vector3(5, 0);

            // With 3 markers and curStep 1, the value is 1 / 2 = 0.5.
            m_levelPt.GetComponent<UISlider>().value = ((float)curStep) / (stageList.Count - 1);
        }
        else
        {
            m_Role.transform.localPosition = stageList[stageList.Count - 1].transform.localPosition;

            m_levelPt.GetComponent<UISlider>().value = ((float)curStep) / (stageList.Count - 1);
        }
    }

    /// <summary>
    /// Subtracts reported kill counts from the waves in order, and any surplus for an id carries
    /// over to later waves holding the same id.
    /// </summary>
    public void SetMonsterList(Dictionary<int, int> dict)
    {
        for (int j = 0; j < monsterList.Count; j++)
        {
            List<int> keyLst = new List<int>(monsterList[j].Keys);
            foreach (int key in keyLst)
            {

                // Work on a wave stops at the first id that is missing from dict or not fully
                // covered, leaving that wave's remaining ids untouched.
                if (dict.ContainsKey(key))
                {
                    int val = dict[key];
                    if (val >= monsterList[j][key])
                    {
                        dict[key] = val - monsterList[j][key];
                        monsterList[j].Remove(key);
                    }
                    else
                    {
                        monsterList[j][key] = monsterList[j][key] - val;
                        dict[key] = 0;
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
            // A wave counts as done when no remaining entry is positive, which includes when every
            // entry was removed. It is then cleared and curStep advances.
            bool hasZero = true;
            foreach (KeyValuePair<int, int> kvp in monsterList[j])
            {
                if (kvp.Value > 0)
                {
                    hasZero = false;
                    break;
                }
            }
            if (hasZero)
            {
                monsterList[j].Clear();
                curStep++;
            }
        }

        ShowBossComing();
        SetStageState();

    }

    /// <summary>
    /// Returns true only when the map has a FuBenMissionVO entry, the same test OnUILoadFinish
    /// applies before building the bar.
    /// </summary>
    public static bool IsShowLevelPt(int mapCode)
    {
        FuBenMissionVO mapInfo = FuBenMissionVO.GetDataByID(mapCode);
       return mapInfo != null;
    }
}
