/*
 * Shows a tips window for one skill of a scheme and its two attached skills. The caller opens the
 * window and then calls ShowSkillTips with the scheme data and skill ID; the widget fields it uses
 * are filled by InitializeComponent. ClickSkill fills the main panel from the player's
 * learned-skill lookup and the magic config. ProcessAttachSkill then fills the Skill1 and Skill2
 * panels from the skill's relation config, locking each one by the role level parsed from its
 * learn condition. Instance is set when the UI finishes loading and cleared on Close, which also
 * hands the close sprite's blurred background back to UIManage.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class SkillTipsUILogic : SelroRel
{
    private const string Lock = "Lock";
    private const string SkillState = "SkillState";
    private const string ActiveSprite = "ActiveSprite";
    private const string SkillName = "SkillName";
    private const string SkillEffect = "SkillEffect";
    private const string ActiveValue = "ActiveValue";
    private const string SkillIcon = "SkillIcon";
    private const string Equiped = "Equiped";
    private const string MainLockLabel = "MainLockLabel";
    /// <summary>
    /// Set in OnUILoadFinish and cleared in Close, so it is non-null only while the window is
    /// loaded and open.
    /// </summary>
    public static SkillTipsUILogic Instance;

    private TMButton m_CloseBtn;
    private UISprite m_MainLock;
    private UITexture m_CloseSprite;
    private UILabel m_MainSkillEffect;
    private UILabel m_MainSkillName;
    private UITexture m_MainSkillIcon;

    private GameObject m_MainSkill;
    private GameObject m_Skill2;
    private GameObject m_Skill1;
    private UISprite m_Equiped;
    private UILabel m_MainLockLabel;

    private const string CloseBtn = "CloseBtn";
    private const string MainLock = "MainLock";
    private const string CloseSprite = "CloseSprite";
    private const string MainSkillEffect = "MainSkillEffect";
    private const string MainSkillName = "MainSkillName";
    private const string MainSkillIcon = "MainSkillIcon";
    private const string MainSkill = "MainSkill";
    private const string Skill2 = "Skill2";
    private const string Skill1 = "Skill1";

    #region private

    /// <summary>
    /// Stored by ShowSkillTips before ClickSkill runs, because ProcessAttachSkill indexes this
    /// scheme's PartialNums.
    /// </summary>
    private ZhanHunSchemeData curZhunSchemeData;

    /// <summary>
    /// 查看当前TIPS的技能信息
    /// </summary>
    public void ShowSkillTips(ZhanHunSchemeData curZhunSchemeData, int skillID, bool isEquiped = false)
    {
        this.curZhunSchemeData = curZhunSchemeData;
        ClickSkill(skillID, isEquiped);
    }

    /// <summary>
    /// 点击显示技能信息
    /// </summary>
    private void ClickSkill(int CurSkillID, bool isEquiped=false)
    {
        bool isUnLocked = false;

        // A skill counts as unlocked only when the skill manager returns data for it; a null
        // result shows the lock sprite, the fixed lock label and a gray icon.
        SkillData mainSkillData = SkillManager.GetSkillDataByID(CurSkillID);
        if (mainSkillData == null)
        {
            isUnLocked = false;            
            m_MainLock.gameObject.SetActive(!isUnLocked);
        }
        else
        {
            isUnLocked = true;
            m_MainLock.gameObject.SetActive(!isUnLocked);
        }

        m_MainLockLabel.text = !isUnLocked ? "Lv.00开启" : string.Empty;

        IsEquiped = isEquiped;

        MagicInfoVO mainMagicInfoVo = ConfigVO<MagicInfoVO>.Instance.GetData(CurSkillID);
        // The icon path is built from the config's MagicIcon field, not from the skill ID.
        m_MainSkillIcon.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/Images/Skill/{0}.png", mainMagicInfoVo.MagicIcon);
        m_MainSkillIcon.GetComponent<UITexture>().shader = !isUnLocked ? Shader.Find("Unlit/Gray") : Shader.Find("Unlit/Transparent Colored");
        m_MainSkillName.text = TMTools.GetString("[ ", mainMagicInfoVo.Name, " ]");
        m_MainSkillEffect.text = mainMagicInfoVo.Description;

        // Entries 0 and 1 of the relation's skillNeed go to the Skill1 and Skill2 panels, so
        // skillNeed must hold at least two entries.
        SkillRelateVO relateVO = ConfigVO<SkillRelateVO>.Instance.GetData(CurSkillID);
        ProcessAttachSkill(m_Skill1, relateVO, 0);
        ProcessAttachSkill(m_Skill2, relateVO, 1);
    }

    private void ProcessAttachSkill(GameObject go, SkillRelateVO relateVO, int type)
    {
        // type picks the skillNeed entry: Key is the attached skill ID and Value is the count
        // first written to the label.
        int needSkillID = relateVO.skillNeed[type].Key;
        int needNum     = relateVO.skillNeed[type].Value;

        int curNum    = curZhunSchemeData.PartialNums[(int)relateVO.Partial];

        GetSprite(ActiveSprite, go).spriteName = ZhanHunSkillUILogic.GetYuanSuImg(relateVO.Partial);
        UILabel activeValueLabel = GetLabel(ActiveValue, go);

        activeValueLabel.gameObject.SetActive(true);

        // This count is always overwritten below, either by the level text or by an empty string.
        activeValueLabel.text = needNum.ToString();

        #region LevelLimit

        bool isUnLock = false;


        MagicInfoVO magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(needSkillID);

        int needLevel = 0;
        // LearnCondition is comma-separated and its second field is the required level, so "x,30"
        // gives needLevel 30. A blank condition leaves needLevel at 0, which any role level meets.
        // A non-blank condition with only one field throws IndexOutOfRangeException.
        if (magicInfo.LearnCondition.Trim().Length>0)
        {
            needLevel = int.Parse(magicInfo.LearnCondition.Split(',')[1]);
        }


        // Below the required level the label shows the localized unlock text with the formatted
        // level, and the icon is drawn with the gray shader.
        if (Global.Data.roleData.Level < needLevel)
        {
            isUnLock = false;
            activeValueLabel.text = string.Format(Localization.Get("STR_KAIQI388"), Global.SetLevel(needLevel));
        }
        else
        {
            isUnLock = true;
            activeValueLabel.text = string.Empty;
        }

        #endregion

        MagicInfoVO curMagicInfoVO = ConfigVO<MagicInfoVO>.Instance.GetData(needSkillID);

        GetUITexture(SkillIcon, go).GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconStringLX(curMagicInfoVO);
        GetUITexture(SkillIcon, go).GetComponent<UITexture>().shader = !isUnLock ? Shader.Find("Unlit/Gray") : Shader.Find("Unlit/Transparent Colored");

        GetLabel(SkillName, go).text = curMagicInfoVO.Name;
        // Uses NGUI color tags: a localized heading in one color, then the description in another,
        // each closed by [-].
        GetLabel(SkillEffect, go).text = TMTools.GetString("[adbac8]", Localization.Get("STR_JINENGMIAOSHU7003"), "[-]", "[8dacc8]", curMagicInfoVO.Description, "[-]");
    }


    /// <summary>
    /// 是否已经被装备
    /// </summary>
    private bool IsEquiped
    {
        set { m_Equiped.gameObject.SetActive(value); }
    }

    #endregion

    #region Base Override

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SkillTips;
    }

    /// <summary>
    /// Looks up the widgets by name in the loaded prefab. If the close sprite has no texture yet,
    /// it becomes a second click target for closing and receives a blurred background from
    /// UIManage, which Close releases later.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_CloseBtn = GetTMButton(CloseBtn);
        m_MainLock = GetSprite(MainLock);
        m_CloseSprite = GetUITexture(CloseSprite);
        m_MainSkillEffect = GetLabel(MainSkillEffect);
        m_MainSkillName = GetLabel(MainSkillName);
        m_MainSkillIcon = GetUITexture(MainSkillIcon);

        m_MainSkill = GetGameObject(MainSkill);
        m_Skill2 = GetGameObject(Skill2);
        m_Skill1 = GetGameObject(Skill1);
        m_Equiped = GetSprite(Equiped);
        m_MainLockLabel = GetLabel(MainLockLabel);

        m_CloseBtn.MouseLeftButtonUp = (go) => { Close();};

        if (m_CloseSprite != null && m_CloseSprite.mainTexture == null)
        {
            UIEventListener.Get(m_CloseSprite.gameObject).onClick = (go) => { Close(); };
            m_CloseSprite.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }


    /// <summary>
    /// Reopening an open window closes it first, so the blurred texture is released and Instance is
    /// cleared before the prefab loads again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        m_bIsFullScreenUI = true;
        LoadUIByPath(UIConst.UI_SkillTips_Path);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

        Instance = this;
    }

    public override void Close()
    {
        // The texture is released as a RenderTexture and set to null before base.Close, so a
        // repeated Close skips the release.
        if (m_CloseSprite && m_CloseSprite.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_CloseSprite.mainTexture as RenderTexture);
            m_CloseSprite.mainTexture = null;
        }
        base.Close();
        Instance = null;
    }

    #endregion

    /// <summary>
    /// Changes the close sprite's collider size when a BoxCollider is attached, resizing the area
    /// that takes the click.
    /// </summary>
    public void SetCloseSpriteWidth(Vector3 size)
    {
        BoxCollider collider = m_CloseSprite.GetComponent<BoxCollider>();
        if (collider)
        {
            collider.size = size;
        }
    }

}
