/*
 * Shows a message-box window describing one pet skill slot: its current effect and, when there is
 * one, the next skill with the star level that unlocks it. The window is opened first, and then
 * InitData passes in the slot tag, the lock state, whether to look ahead, the pet star record and
 * an optional MagicInfoVO. InitData then draws through RefreshLockUI or RefreshUI. The curMagics
 * and nextMagics properties read ActivateMagics strings made of "tag,skillId" pairs separated by
 * '|'. They cache their result, and later reads return the cached skill without parsing again. Tag
 * 7 is drawn from the passed-in skill with attribute lines built by GetAwakenDes. Opening adds a
 * blurred background and hides the pet 3D model; Close releases the background and shows the model
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
/// <summary>
/// 宠物技能介绍UI
/// </summary>
public class PetSkillEffectTipsLogic : SelroRel
{
    /// <summary>
    /// Names of child UI elements; GetComponent uses them to look up the widgets kept in the fields
    /// below.
    /// </summary>
    const string BakClose = "BakClose";
    const string LblTitle = "LblTitle";
    const string LblCurrentTitle = "LblCurrentTitle";
    const string LblCurrentContent = "LblCurrentContent";
    const string LblNextTitle = "LblNextTitle";
    const string LblNextContent = "LblNextContent";
    const string Title = "Title";
    const string TitleType = "TitleType";
    const string Next = "Next";
    const string skillicon = "skillicon";
    const string skillLock = "lock";
    const string Close1 = "Close";
    const string unlockTitle = "unlockTitle";
    protected UITexture m_BakClose = null;
    protected UILabel m_LblTitle = null;
    protected UILabel m_LblCurrentTitle = null;
    protected UILabel m_LblCurrentContent = null;
    protected UILabel m_LblNextTitle = null;
    protected UILabel m_LblNextContent = null;
    protected UILabel m_Title = null;
    protected UILabel m_TitleType = null;
    protected GameObject m_Next;
    protected ShowNetImage m_skillicon = null;
    GameObject m_skillLock;
    GameObject m_Close;

    UILabel m_unlockTitle;
    /// <summary>
    /// Slot tag, matched against the first field of each ActivateMagics pair. It stays -1 until
    /// InitData runs. Tags 1 to 4 choose the type label, and tag 7 takes the awakening path.
    /// </summary>
    private int tag = -1;

    /// <summary>
    /// 当前
    /// </summary>
    MagicInfoVO curskill;
    /// <summary>
    /// 升级是解锁技能
    /// </summary>
    PetStarVO nextUnlockStar;
    /// <summary>
    ///  下阶段
    /// </summary>
    MagicInfoVO nextskill;
    /// <summary>
    /// Chooses RefreshLockUI over RefreshUI in InitData. It also lets curMagics fall back to the
    /// per-pet tag lookup.
    /// </summary>
    bool isLock;

    PetStarVO curPetStarVo;
    /// <summary>
    /// When false, nextMagics returns null and caches nothing.
    /// </summary>
    bool showNextLevel;

    /// <summary>
    /// Skill passed into InitData. Only the locked view, the tag 7 branches and GetAwakenDes read
    /// it.
    /// </summary>
    MagicInfoVO magics;

    /// <summary>
    /// 当前
    /// </summary>
    MagicInfoVO curMagics
    {
        get
        {
            // Returns the skill paired with tag in the current star's ActivateMagics. For example,
            // "1,1001|2,2005" with tag 2 yields skill 2005. Entries without exactly two comma
            // fields are skipped, and int.Parse throws on a non-numeric field.
            if (curskill == null && curPetStarVo != null)
            {

                string ss = curPetStarVo.ActivateMagics;
                if (!string.IsNullOrEmpty(ss))
                {
                    var arr = ss.Split('|');
                    if (arr != null && arr.Length > 0)
                    {
                        for (int j = 0; j < arr.Length; j++)
                        {
                            var itemdata = arr[j].Split(',');
                            if (itemdata != null && itemdata.Length == 2)
                            {
                                int skilltag = int.Parse(itemdata[0]);
                                int skid = int.Parse(itemdata[1]);
                                if (skilltag == tag)
                                {
                                    curskill = ConfigVO<MagicInfoVO>.Instance.GetData(skid);
                                    return curskill;
                                }
                            }
                        }
                    }
                }
                // Used only for a locked slot whose tag did not appear in the star's
                // ActivateMagics string.
                if (isLock)
                {
                    var petSkact = PetStarVO.GetSkillIdByIdAndTag(curPetStarVo.petId, tag);
                    if (petSkact != null)
                    {
                        curskill = ConfigVO<MagicInfoVO>.Instance.GetData(petSkact.skillId);
                        return curskill;
                    }
                }

            }

            // Reached with the cached skill or with null when nothing matched; a null result is
            // not cached, so the next read searches again.
            return curskill;
        }
    }
    private MagicInfoVO nextMagics
    {
        get
        {
            if (nextskill == null)
            {
                if (!showNextLevel || curPetStarVo == null)
                {
                    return null;
                }

                int nextStarLevel = curPetStarVo.StarLevel + 1;
                // The outer check and the loop both run to <= MaxStarLevel, so a pet one star
                // below the maximum can still find a next skill.
                if (nextStarLevel <= PetStarVO.MaxStarLevel)
                {
                    // Scans upward one star level at a time. The first level that pairs this tag
                    // with a skill other than the current one wins, and that star record is saved
                    // in nextUnlockStar for the unlock label. Example: at star 3 with skill 1001,
                    // if star 4 still lists 1001 and star 5 lists 1002, the next skill is 1002,
                    // unlocked at star 5.
                    for (int i = nextStarLevel; i <= PetStarVO.MaxStarLevel; i++)
                    {
                        var nextPetStar = PetStarVO.GetPetVOByStarIdAndLevel(curPetStarVo.StarID, i);
                        if (nextPetStar != null)
                        {
                            string ss = nextPetStar.ActivateMagics;
                            if (!string.IsNullOrEmpty(ss))
                            {
                                var arr = ss.Split('|');
                                if (arr != null && arr.Length > 0)
                                {
                                    for (int j = 0; j < arr.Length; j++)
                                    {
                                        var itemdata = arr[j].Split(',');
                                        if (itemdata != null && itemdata.Length == 2)
                                        {
                                            int row = int.Parse(itemdata[0]);
                                            int skilln = int.Parse(itemdata[1]);
                                            // With no current skill, any entry for this tag counts
                                            // as the next skill.
                                            if (row == tag && (curMagics == null || skilln != curMagics.ID))
                                            {
                                                nextskill = ConfigVO<MagicInfoVO>.Instance.GetData(skilln);
                                                nextUnlockStar = nextPetStar;
                                                return nextskill;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return nextskill;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PetSkillEffect;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    /// <summary>
    /// Re-opening an already open window first runs Close, which releases the blurred background
    /// and shows the 3D model again. Loading and AddBak then follow.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_PETSKILL_PATH);
        this.OpenForm();
        AddBak();

        LoadStaticInfo();
    }


    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    /// <summary>
    /// The pet model is hidden while the window shows, and Close makes it visible again.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
        PetTuJianUI.SetRole3DModalIsVisible(false);
    }

    /// <summary>
    /// 在UI被关闭时调用
    /// </summary>
    public override void Close()
    {
        // Reset releases the blurred background texture through CloseBak.
        base.Close();
        Reset();
        PetTuJianUI.SetRole3DModalIsVisible(true);
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    #region 私有方法
    //加载数据
    void LoadStaticInfo()
    {

    }
    //获取组件
    void GetComponent()
    {
        m_unlockTitle = GetLabel(unlockTitle);

        m_BakClose = GetUITexture(BakClose);
        m_LblTitle = GetLabel(LblTitle);
        m_LblCurrentTitle = GetLabel(LblCurrentTitle);
        m_LblCurrentContent = GetLabel(LblCurrentContent);
        m_LblNextTitle = GetLabel(LblNextTitle);
        m_LblNextContent = GetLabel(LblNextContent);
        m_Title = GetLabel(Title);
        m_TitleType = GetLabel(TitleType);
        m_Next = GetGameObject(Next);
        m_skillLock = GetGameObject(skillLock);
        m_skillicon = GetNetImage(skillicon);
        m_Close = GetGameObject(Close1);
        if (m_Close != null)
        {
            // Replaces any earlier click handler on the close button, so repeated loads do not
            // stack handlers.
            UIEventListener.Get(m_Close.gameObject).onClick = (o) =>
            {
                this.Close();
            };
        }
    }
    /// <summary>
    /// 静态界面刷新
    /// </summary>
    void RefreshStaticUI()
    {

    }

    void Reset()
    {
        this.CloseBak();
    }

    #endregion

    #region 数据接口

    #region 外部数据

    /// <summary>
    /// Fills in all state before drawing. The widgets must already exist from GetComponent, because
    /// both refresh paths touch them straight away.
    /// </summary>
    public void InitData(int tag, bool isLock, bool showNextLevel, PetStarVO petStarVo, MagicInfoVO maginInfo = null)
    {
        this.showNextLevel = showNextLevel;
        this.tag = tag;

        this.curPetStarVo = petStarVo;
        this.isLock = isLock;
        this.magics = maginInfo;


        if (!isLock)
        {
            this.RefreshUI();
        }
        else
        {
            this.RefreshLockUI();
        }
    }

    public void RefreshLockUI()
    {
        // Hidden first; only the tag 7 branch can turn it back on.
        m_Next.SetActive(false);
        if (magics != null)
        {
            m_skillicon.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(magics);
            //名称;
            string str = string.Empty;
            // Picks the type label for tags 1 to 4; any other tag leaves the label empty.
            switch (tag)
            {
                case 1:
                    str = Localization.Get("STR_PUGONGJINENG6184");
                    break;
                case 2:
                    str = Localization.Get("STR_JINGLINGJUEJI6185");
                    break;
                case 3:
                    str = Localization.Get("STR_BEIDONGJINENG6186");
                    break;
                case 4:
                    str = Localization.Get("STR_BEIDONGJINENG6187");
                    break;
            }
            m_Title.text = magics.Name;
            // Locked awakening skill: the level line uses magics.ID, and the current content shows
            // a fixed localized text instead of attributes.
            if (tag == 7)
            {
                m_Title.text = magics.Name;
                bool isZhu = magics.SkillType > 0 ? true : false;
                m_LblCurrentTitle.text = string.Format(Localization.Get("STR_DANGQIANDENGJI365"), magics.ID);
                m_LblCurrentContent.text = Localization.Get("STR_WU366");

                bool haveNext = magics.NextSkillID > 0;
                m_Next.gameObject.SetActive(haveNext);
                if (haveNext)
                {
                    // Example: ID 0 shows LV1, while ID 3 with NextSkillID 4 shows LV5. The text
                    // is wrapped in NGUI colour tags.
                    m_unlockTitle.text = string.Format("[B7B7B7]LV{0}[-]", ((magics.ID <= 0) ? magics.ID + 1 : magics.NextSkillID + 1));
                    m_LblNextContent.text = GetAwakenDes(false, isZhu);
                }
            }
            else
            {
                m_TitleType.text = str;
                m_LblCurrentContent.text = string.Format(Localization.Get("STR_ZUOYONGFANWEIJINENG6201"), magics.FanWeiDescription, magics.Description);
                m_LblCurrentTitle.text = Localization.Get("STR_DANGQIANXIAOGUO855");
                m_Next.gameObject.SetActive(false);
                m_LblNextContent.text = string.Empty;
            }
        }
        m_skillLock.SetActive(this.isLock);
    }

    string GetAwakenDes(bool isNext, bool isZhu)
    {
        // The rate comes from the system parameter array: index 1 for an active skill (SkillType >
        // 0), index 0 otherwise. The array therefore needs at least two entries.
        double[] awaklv = ConfigSystemParam.GetSystemParamDoubleArrayByName("FairyAssistPercent");
        float rate = isZhu ? (float)awaklv[1] : (float)awaklv[0];
        // The string builder is a shared instance, so it is cleared before use and again after its
        // text is taken.
        var sd = StringBuilderTool.Instance;
        sd.Clear();
        if (magics != null)
        {
            // The seal record is chosen by UseType and MagicOpenTask. GetSkillAttribute then fills
            // the dictionary for level ID, or NextSkillID when isNext is true.
            var vo = PetSealVO.GetDataByID(magics.UseType, magics.MagicOpenTask);
            if (vo != null)
            {
                Dictionary<int, float> skillAtt = new Dictionary<int, float>();
                vo.GetSkillAttribute(skillAtt, isNext ? magics.NextSkillID : magics.ID, false, rate);
                if (skillAtt != null)
                {
                    var dd = skillAtt.GetEnumerator();
                    while (dd.MoveNext())
                    {
                        //fightIndex -> attribue
                        int index = dd.Current.Key;

                        float attribValue = dd.Current.Value;
                        if (attribValue > 0)
                        {
                            // Only positive values are written, each scaled by rate and put into
                            // SDecoration, one per line. A whole result prints as an integer: 40
                            // at rate 0.25 gives "10", while 3 at rate 0.25 gives "0.75".
                            attribValue *= rate;
                            int z = (int)(attribValue);
                            sd.AppendFormat(magics.SDecoration, (float)(attribValue - z) == 0 ? z.ToString() : attribValue.ToString("F2"));
                            sd.Append("\n");
                        }
                    }
                    dd.Dispose();
                }
            }
        }
        var str = sd.ParseString();
        sd.Clear();
        // With no attribute lines, the common localized "none" text is shown.
        return string.IsNullOrEmpty(str) ? Localization.Get("STR_Common_None") : str;

    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    void RefreshUI()
    {
        // Reading nextMagics here also fills nextUnlockStar, which is used further down.
        m_Next.SetActive(nextMagics != null);
        if (curMagics != null)
        {
            m_skillicon.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(curMagics);
            //名称;
            string str = string.Empty;
            switch (tag)
            {
                case 1:
                    str = Localization.Get("STR_PUGONGJINENG6184");
                    break;
                case 2:
                    str = Localization.Get("STR_JINGLINGJUEJI6185");
                    break;
                case 3:
                    str = Localization.Get("STR_BEIDONGJINENG6186");
                    break;
                case 4:
                    str = Localization.Get("STR_BEIDONGJINENG6187"); break;
            }
            m_Title.text = curMagics.Name;
            m_TitleType.text = str;
            m_LblCurrentContent.text = string.Format(Localization.Get("STR_ZUOYONGFANWEIJINENG6201"), curMagics.FanWeiDescription, curMagics.Description);
            m_LblCurrentTitle.text = Localization.Get("STR_DANGQIANXIAOGUO855");

        }

        m_skillLock.SetActive(isLock);
        //觉醒技能
        if (tag == 7)
        {
            // Tag 7 overwrites the icon and title set above with the passed-in skill. It shows
            // level ID + 1 with attribute lines for this level and, when NextSkillID > 0, for the
            // next one.
            m_skillicon.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(magics);
            //有点击到Tips时传进来的magics才是当前等级magics
            m_Title.text = magics.Name;
            m_LblCurrentTitle.text = string.Format(Localization.Get("STR_DANGQIANDENGJI367"), magics.ID + 1);
            bool isZhu = magics.SkillType > 0 ? true : false;
            m_LblCurrentContent.text = GetAwakenDes(false, isZhu);

            bool haveNext = magics.NextSkillID > 0;
            m_Next.gameObject.SetActive(haveNext);
            if (haveNext)
            {
                m_unlockTitle.text = string.Format("[B7B7B7]LV{0}[-]", (magics.NextSkillID + 1));
                m_LblNextContent.text = GetAwakenDes(true, isZhu);
            }
        }
        else if (nextMagics != null)
        {
            m_Next.gameObject.SetActive(true);
            // The next skill's range and description go in the lower section; the unlock line
            // shows the star level recorded by nextMagics.
            m_LblNextContent.text = string.Format(Localization.Get("STR_ZUOYONGFANWEIJINENG6202"), nextMagics.FanWeiDescription, nextMagics.Description);
            if (nextUnlockStar != null)
            {
                m_unlockTitle.text = string.Format(Localization.Get("STR_XINGJIESUO6203"), nextUnlockStar.StarLevel);
            }
        }
        else
        {
            // With no next skill, the lower section is hidden and its text cleared, so nothing
            // from an earlier skill remains.
            m_Next.gameObject.SetActive(false);
            m_LblNextContent.text = string.Empty;
        }
    }

    void AddBak()
    {
        // Fetches a blurred background only when none is attached yet; CloseBak clears it, so the
        // next open fetches a new one.
        if (this.m_BakClose != null && this.m_BakClose.mainTexture == null)
        {
            m_BakClose.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
        UIManage.GetInstance().RefreshCameras(false);
    }


    void CloseBak()
    {
        // The Unity object bool checks are false for a destroyed texture or widget, so a closed or
        // torn-down window skips the release.
        if (m_BakClose && m_BakClose.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_BakClose.mainTexture as RenderTexture, false);
            m_BakClose.mainTexture = null;
        }
    }

    /// <summary>
    /// 强制显示魔魂身上的技能 UI_PETSKILL_PATH
    ///（开启技能图标点击时显示未开启的技能）
    /// </summary>
    public void ForceShowCurPetSkill()
    {
        // Unlike nextMagics, this looks only at the star level directly above. The loop does not
        // stop on a match, so the last pair for this tag wins. It needs curPetStarVo, which is
        // dereferenced straight away. The skill found is drawn in the current section, replacing
        // what InitData drew.
        m_Next.SetActive(false);
        var nextPetStar = PetStarVO.GetPetVOByStarIdAndLevel(curPetStarVo.StarID, curPetStarVo.StarLevel + 1);
        MagicInfoVO nextMgvo = null;
        if (nextPetStar != null)
        {
            string ss = nextPetStar.ActivateMagics;
            if (!string.IsNullOrEmpty(ss))
            {
                var arr = ss.Split('|');
                if (arr != null && arr.Length > 0)
                {
                    for (int j = 0; j < arr.Length; j++)
                    {
                        var itemdata = arr[j].Split(',');
                        if (itemdata != null && itemdata.Length == 2)
                        {
                            int row = int.Parse(itemdata[0]);
                            int skilln = int.Parse(itemdata[1]);
                            if (row == tag)
                            {
                                nextMgvo = ConfigVO<MagicInfoVO>.Instance.GetData(skilln);
                            }
                        }
                    }
                }
            }
        }
        if (nextMgvo != null)
        {
            m_skillicon.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(nextMgvo);
            //名称;
            string str = string.Empty;
            switch (tag)
            {
                case 1:
                    str = Localization.Get("STR_PUGONGJINENG6184");
                    break;
                case 2:
                    str = Localization.Get("STR_JINGLINGJUEJI6185");
                    break;
                case 3:
                    str = Localization.Get("STR_BEIDONGJINENG6186");
                    break;
                case 4:
                    str = Localization.Get("STR_BEIDONGJINENG6187");
                    break;
            }
            m_Title.text = nextMgvo.Name;
            if (tag == 7)
            {
                // For tag 7 only the level line changes, and it reads the passed-in magics rather
                // than the skill just found.
                m_LblCurrentTitle.text = string.Format(Localization.Get("STR_DANGQIANDENGJI367"), magics.ID + 1);
            }
            else
            {
                m_TitleType.text = str;
                m_LblCurrentContent.text = string.Format(Localization.Get("STR_ZUOYONGFANWEIJINENG6201"), nextMgvo.FanWeiDescription, nextMgvo.Description);
                m_LblCurrentTitle.text = Localization.Get("STR_DANGQIANXIAOGUO855");
            }



        }

    }


    #endregion
    #endregion
}
