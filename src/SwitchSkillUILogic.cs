/*
 * Lets the player pick a class skill to replace one skill in a scheme and sends that swap to the
 * server. InitializeComponent pairs the children of skillBg with the class skill IDs from a system
 * parameter, by position. ShowSkillListState marks each entry and selects the skill being
 * replaced. Clicking an entry fills the right-hand panel and its two attached skills. The equip
 * button sends the replacement, and the server's reply on the same command reaches RefreshSkill,
 * which moves the markers and makes the new skill the next one to replace. Instance is set when
 * loading finishes and cleared on Close.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class SwitchSkillUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the set answered after a skill is put in a key reaches the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, e => RefreshSkill(DataHelperEx.BytesToObject<ZhanHunSchemeData>(e.bytesData, 0, e.bytesData.Length)));
    }

    private const string Lock = "Lock";
    private const string SkillState = "SkillState";
    private const string ActiveSprite = "ActiveSprite";
    private const string SkillName = "SkillName";
    private const string SkillEffect = "SkillEffect";
    private const string ActiveValue = "ActiveValue";
    private const string SkillIcon = "SkillIcon";
    private const string Already = "Already";
    private const string TheSkill = "TheSkill";
    public static SwitchSkillUILogic Instance;

    private TMButton m_EquipBtn;
    private UISprite m_MainLock;
    private UISprite m_MainSkillState;
    private UILabel m_MainSkillName;
    private UILabel m_MainSkillEffect;
    private UILabel m_CostMagicValue;
    private UITexture m_MainSkillIcon;

    private GameObject m_Skill1;
    private GameObject m_Skill2;
    private GameObject m_skillBg;

    private const string EquipBtn = "EquipBtn";
    private const string MainLock = "MainLock";
    private const string MainSkillState = "MainSkillState";
    private const string MainSkillName = "MainSkillName";
    private const string MainSkillEffect = "MainSkillEffect";
    private const string CostMagicValue = "CostMagicValue";
    private const string MainSkillIcon = "MainSkillIcon";
    private const string Skill1 = "Skill1";
    private const string Skill2 = "Skill2";
    private const string skillBg = "skillBg";
    #region private params

    private int curChangeSkillID = -1;//要更换的技能ID
    private int CurSkillID = -1;//当前右侧技能信息显示的技能ID

    private ZhanHunSchemeData curSchemeData;
    /// <summary>
    /// Built from the scheme's SkillIDs by ShowSkillListState, so InitSkillList can tell which
    /// learned skills are already in the scheme.
    /// </summary>
    private HashSet<int> skillSet;
    /// <summary>
    /// skillList[i] is the list entry for skillIDList[i]; both lists are filled once in
    /// InitializeComponent, in child order and config order.
    /// </summary>
    private List<GameObject> skillList = new List<GameObject>();
    private List<int> skillIDList = new List<int>();

    #endregion

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SwitchSkill;
    }

    /// <summary>
    /// The OccupationSkill parameter holds one comma list per occupation, separated by '|', and the
    /// role's occupation indexes it: for "1,2|3,4" and occupation 1 the IDs are 3 and 4. skillBg
    /// needs at least as many children as there are IDs, because InitSkillList indexes skillList by
    /// each ID's position.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_EquipBtn = GetTMButton(EquipBtn);
        m_MainLock = GetSprite(MainLock);
        m_MainSkillState = GetSprite(MainSkillState);
        m_MainSkillName = GetLabel(MainSkillName);
        m_MainSkillEffect = GetLabel(MainSkillEffect);
        m_CostMagicValue = GetLabel(CostMagicValue);
        m_MainSkillIcon = GetUITexture(MainSkillIcon);

        m_Skill1 = GetGameObject(Skill1);
        m_Skill2 = GetGameObject(Skill2);

        m_skillBg = GetGameObject(skillBg);

        for (int i = 0; i < m_skillBg.transform.childCount; i++)
        {
            skillList.Add(m_skillBg.transform.GetChild(i).gameObject);
        }

        string occupationSkillStr = ConfigSystemParam.GetSystemParamByName("OccupationSkill");
        string[] occupationSkillArr = occupationSkillStr.Split('|');

        occupationSkillStr = occupationSkillArr[Global.Data.roleData.Occupation];

        occupationSkillArr = occupationSkillStr.Split(',');
        for (int i = 0; i < occupationSkillArr.Length; i++)
        {
            skillIDList.Add(int.Parse(occupationSkillArr[i]));
        }
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        m_bIsFullScreenUI = true;

        LoadUIByPath(UIConst.UI_SwitchSkill_Path);

        OpenPrevUI = true;

        OpenForm();
    }

    public override void Close()
    {
        base.Close();
        Instance = null;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        m_EquipBtn.MouseLeftButtonUp = SendModifySkillMsg;
    }

    #region public func

    /// <summary>
    /// 界面打开刷新技能状态列表
    /// </summary>
    public void ShowSkillListState(int selectSkillID, ZhanHunSchemeData curSchemeData)
    {
        // selectSkillID is the equipped skill to be replaced, and it stays the swap target until
        // RefreshSkill moves it.
        this.curChangeSkillID = selectSkillID;
        this.curSchemeData = curSchemeData;
        skillSet = new HashSet<int>(curSchemeData.SkillIDs);

        InitSkillList();
        int index = 0;
        // If selectSkillID is not a class skill, index ends at skillIDList.Count and no entry is
        // selected.
        for (; index < skillIDList.Count; index++)
        {
            if (skillIDList[index] == selectSkillID) break;
        }
        if (index < skillIDList.Count)
        {
            // ClickSkill fills the right-hand panel, and setting the toggle shows the entry as
            // chosen.
            ClickSkill(skillList[index]);

            skillList[index].GetComponent<UIToggle>().value = true;
        }
    }

    private void InitSkillList()
    {
        List<SkillData> m_SkillDataList = Global.Data.roleData.SkillDataList;

        // Without the role's learned-skill list the window closes and no entries are marked.
        if (m_SkillDataList == null)
        {
            Close();
            return;
        }

        for (int i = 0; i < skillIDList.Count; i++)
        {
            // A null result means the skill is not learned, so the entry shows Lock and never
            // shows Already or TheSkill.
            SkillData skillData = SkillManager.GetSkillDataByID(skillIDList[i]);

            GameObject go = skillList[i];
            // The ID is stored as the object's name so ClickSkill can parse it back from the
            // clicked object.
            go.name = skillIDList[i].ToString();

            UITexture Skill_Icon = GetUITexture(SkillIcon, go);
            if (Skill_Icon != null)
            {
                Skill_Icon.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/Images/Skill/{0}.png", skillIDList[i]);
            }

            if (skillData != null)
            {
                if (skillSet.Contains(skillIDList[i]))
                {   // 当前出战技能
                    GetSprite(Already, go).gameObject.SetActive(true);
                }else
                {   // 非出战技能
                    GetSprite(Already, go).gameObject.SetActive(false);
                }

                GetSprite(Lock, go).gameObject.SetActive(false);
            }
            else
            {
                GetSprite(Already, go).gameObject.SetActive(false);
                GetSprite(Lock, go).gameObject.SetActive(true);
            }

            // TheSkill marks the learned entry that is currently chosen to be replaced.
            GetSprite(TheSkill, go).gameObject.SetActive(skillData != null && skillData.SkillID == curChangeSkillID);

            go.GetComponent<TMButton>().MouseLeftButtonUp = ClickSkill;
        }
    }

    /// <summary>
    /// 点击显示技能信息
    /// </summary>
    private void ClickSkill(GameObject go)
    {
        // Sets the skill that the equip button will send as the replacement.
        CurSkillID = int.Parse(go.name);

        SkillData mainSkillData = SkillManager.GetSkillDataByID(CurSkillID);

        m_CostMagicValue.gameObject.SetActive(false);

        // The learned state picks the lock and either the Yijihuo or the Weijihuo sprite, matching
        // the list entry.
        if (mainSkillData == null)
        {
            m_MainLock.gameObject.SetActive(true);
            m_MainSkillState.spriteName = "Weijihuo";
        }
        else
        {
            m_MainLock.gameObject.SetActive(false);
            m_MainSkillState.spriteName = "Yijihuo";
        }

        MagicInfoVO mainMagicInfoVo = ConfigVO<MagicInfoVO>.Instance.GetData(CurSkillID);
        m_MainSkillIcon.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/Images/Skill/{0}.png", CurSkillID);
        m_MainSkillName.text = mainMagicInfoVo.Name;

        // SkillDescription holds values in braces: "{10,20}" is trimmed and split into "10" and
        // "20", which fill {0} and {1} of Description. With fewer than two values, nums[1] throws
        // IndexOutOfRangeException.
        string des = mainMagicInfoVo.SkillDescription;
        des = des.Trim(new char[] { '{', '}' });
        string[] nums = des.Split(',');
        m_MainSkillEffect.text = string.Format(mainMagicInfoVo.Description, nums[0], nums[1]);

        SkillRelateVO relateVO = ConfigVO<SkillRelateVO>.Instance.GetData(CurSkillID);
        ProcessAttachSkill(m_Skill1, relateVO, 0);
        ProcessAttachSkill(m_Skill2, relateVO, 1);

    }

    private void ProcessAttachSkill(GameObject go, SkillRelateVO relateVO, int type)
    {
        int needSkillID = relateVO.skillNeed[type].Key;
        int needNum = relateVO.skillNeed[type].Value;

        // curNum is the scheme's count for the relation's element, and the attached skill is
        // active only when this count reaches needNum.
        int curNum = curSchemeData.PartialNums[(int)relateVO.Partial];

        GetSprite(ActiveSprite, go).spriteName = ZhanHunSkillUILogic.GetYuanSuImg(relateVO.Partial);
        UILabel activeValueLabel = GetLabel(ActiveValue, go);

        // With needNum 5 and curNum 3 the entry shows Weijihuo, the lock and the label 5. With
        // curNum 5 or more, the label is hidden and the state is Yijihuo.
        if (curNum < needNum)
        {
            GetSprite(SkillState, go).spriteName = "Weijihuo";
            GetSprite(Lock, go).gameObject.SetActive(true);
            activeValueLabel.gameObject.SetActive(true);
            activeValueLabel.text = needNum.ToString();
        }
        else
        {
            activeValueLabel.gameObject.SetActive(false);
            GetSprite(SkillState, go).spriteName = "Yijihuo";
            GetSprite(Lock, go).gameObject.SetActive(false);
        }



        MagicInfoVO curMagicInfoVO = ConfigVO<MagicInfoVO>.Instance.GetData(needSkillID);
        GetUITexture(SkillIcon, go).GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/Images/Skill/{0}.png", needSkillID);
        GetLabel(SkillName, go).text = curMagicInfoVO.Name;

        // Uses the same brace-trim formatting as ClickSkill, so this SkillDescription also needs
        // two values.
        string des = curMagicInfoVO.SkillDescription;
        des = des.Trim(new char[] { '{', '}' });
        string[] nums = des.Split(',');
        GetLabel(SkillEffect, go).text = string.Format(curMagicInfoVO.Description, nums[0], nums[1]);
    }

    /// <summary>
    /// 处理装备一技能
    /// </summary>
    private void SendModifySkillMsg(GameObject go)
    {
        // Nothing is sent until ShowSkillListState has set the target and the scheme and an entry
        // has been clicked.
        if (CurSkillID == -1 || curChangeSkillID == -1 || curSchemeData == null) return;

        int index = 0;

        // index is the scheme slot that holds the skill being replaced; if the skill is absent,
        // the loop ends with index equal to SkillIDs.Length.
        for (; index < curSchemeData.SkillIDs.Length; index++)
        {
            if (curSchemeData.SkillIDs[index] == curChangeSkillID)
                break;
        }

        // Joins role ID, scheme ID, slot index and new skill ID with colons, for example
        // 1001:2:0:15.
        string msg = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, curSchemeData.SchemeID, index, CurSkillID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, msg);
    }

    public void RefreshSkill(ZhanHunSchemeData data)
    {
        // Runs on the server's scheme reply and replaces the stored scheme before the markers
        // move.
        this.curSchemeData = data;

        GameObject ori = null;
        GameObject now = null;

        for (int i = 0; i < skillIDList.Count; i++)
        {
            if (curChangeSkillID == skillIDList[i])
            {
                ori = skillList[i];
            }
            if (CurSkillID == skillIDList[i])
            {
                now = skillList[i];
            }
        }

        // Markers are cleared on the old entry before they are set on the new one, so when both
        // IDs match, that entry keeps its markers.
        if (null != ori)
        {
            GetSprite(TheSkill, ori).gameObject.SetActive(false);
            GetSprite(Already, ori).gameObject.SetActive(false);
        }

        if (null != now)
        {
            GetSprite(TheSkill, now).gameObject.SetActive(true);
            GetSprite(Already, now).gameObject.SetActive(true);
        }

        // The newly equipped skill becomes the replacement target, so the next equip looks up its
        // slot in the updated scheme.
        curChangeSkillID = CurSkillID;
    }
    #endregion
}
