/*
 * Drives one dungeon entry on a rotating ring. The entry's dungeon id is parsed from its parent
 * object's name and looked up in the FuBenVO config. UpdateFubenInfo writes the remaining-attempts
 * text and then calls InitFubenInfo, which sets the image, title and lock state. GetDelta turns
 * the ring's rotation plus ItemAngle into the item's current angle. Start, ClickItem, OpenDlg,
 * HandleItemState and SetPanelDepth compare that angle with CenterAngle to stagger the intro, gate
 * clicks, and fade or scale items away from the center. OpenDlg and CloseItem expand and collapse
 * the detail panel through width tweens, and report to FuBenBaseUILogic through its IsOpenDlg
 * flag.
 */
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;


using UnityEngine;

public class FuBenItem : MonoBehaviour
{
    /// <summary>
    /// The angle, in degrees, at which an item counts as centered; every GetDelta result is
    /// compared against it.
    /// </summary>
    public static int CenterAngle = -90;
    public UISprite m_top;
    public UISprite m_bottom;
    public UISprite m_ActivityContentBg;
    public UISprite m_bottombar;
    public GameObject m_bg;
    public UISprite m_BgSprite;

    public GameObject m_DragWidget;
    public UITexture m_Itemimage;
    public GameObject m_ActivityContent;
    public GameObject m_ItemTitlepic;
    public bool OpenItem = false;
    public int ItemAngle = 0;
    public int depth = 0;

    /// <summary>
    /// Divisor that turns angular distance into the start delay: with the default 10, an item 30
    /// degrees from center passes 30 / 10 = 3 to DelayInvoke.
    /// </summary>
    public float AnimationDelta = 10f;
    /// <summary>
    /// Divisor for fading in SetPanelDepth: alpha = 1 - distance / AlphaDelta, so with the default
    /// 10 an item 5 degrees off center gets alpha 0.5.
    /// </summary>
    public float AlphaDelta = 10f;

    public GameObject m_CenterBtn_TiShi;

    /// <summary>
    /// The placeholder is filled with the config's Preview2 value in InitFubenInfo.
    /// </summary>
    public static string Pic_URL = "NetImages/GameRes/MU2Images/FuBen/{0}";

    public UISprite Cover;
    public UILabel titleLabel;
    public UILabel BossName;
    public UILabel Condition;
    public int FuBenID;
    public UISprite Lock;

    private Animation startAni;
    private AldaRix.GameEngine.DispatcherTimer aniTimer;


    public void UpdateFubenInfo()
    {
        // The parent's name must be a plain integer, or int.Parse throws before anything is shown.
        FuBenID = int.Parse(this.transform.parent.name);
        FuBenVO data = ConfigVO<FuBenVO>.Instance.GetData(FuBenID);

        // The attempt text is written only when both the main-task and level requirements are met;
        // otherwise Condition is left for InitFubenInfo to fill with the requirement text.
        if (data != null && Global.Data.roleData.CompletedMainTaskID >= data.TaskID && Global.Data.roleData.Level >= data.MinLevel)
        {
            string strContent = string.Empty;
            // The total is the configured entry count plus VIP extras for experience and gold
            // dungeons; for example, 2 base entries plus 1 VIP extra gives 3.
            int allTimes = data.EnterNumber;
            if (data.FuBenUse == (int)E_FUBEN_USE.JINGYAN)
            {
                allTimes += VipManager.GetJingYanFuBenExternNumByVip(Global.Data.roleData.VIPLevel);
            }
            else if (data.FuBenUse == (int)E_FUBEN_USE.JINBI)
            {
                allTimes += VipManager.GetJinBiFuBenExternNumByVip();
            }

            // Three cases follow: the role has a dungeon record for this id, has records but none
            // for it, or has no record list at all.
            if (Global.Data.roleData.FuBenDatas != null)
            {
                FuBenData fubenData = Global.GetFuBenData(data.ID);

                // 如果打过
                if (fubenData != null)
                {
                    // 巴风特驻地特殊处理
                    if (data.FuBenUse == (int)E_FUBEN_USE.IMPEL_LAND)
                    {
                        strContent = string.Empty;
                    }
                    else
                    {
                        // The count turns red once the entries are used up, e.g. 3 of 3, and stays
                        // white below that.
                        strContent = string.Format(Localization.Get("STR_TIAOZHANCISHU5453"),
                                                     UIConst.NewUI_Str_Normal,
                                                     (fubenData.EnterNum >= allTimes) ? UIConst.NewUI_Str_Red : UIConst.NewUI_Str_White,
                                                     fubenData.EnterNum, allTimes);
                    }
                    // The center hint is hidden once the dungeon has been entered at least once.
                    m_CenterBtn_TiShi.SetActive(false);
                }
                else
                {
                    strContent = string.Format(Localization.Get("STR_TIAOZHANCISHU5454"), UIConst.NewUI_Str_Normal, 0, allTimes);
                    // The hint appears only for ANGEL-type dungeons that have never been entered.
                    m_CenterBtn_TiShi.SetActive(true && data.FuBenUse == (int)E_FUBEN_USE.ANGEL);

                    // 巴风特驻地特殊处理
                    if (data.FuBenUse == (int)E_FUBEN_USE.IMPEL_LAND)
                    {
                        strContent = string.Empty;
                    }
                }
            }
            else
            {
                m_CenterBtn_TiShi.SetActive(true && data.FuBenUse == (int)E_FUBEN_USE.ANGEL);

                if(data.FuBenUse != (int)E_FUBEN_USE.IMPEL_LAND)
                    strContent = string.Format(Localization.Get("STR_TIAOZHANCISHU5455"), 0, allTimes);
                else
                    strContent = string.Empty;

              
            }


            Condition.text = strContent;
        }
        // This runs whether or not the requirements were met, so its closed and locked texts
        // overwrite any attempt text written above.
        InitFubenInfo();
    }

    void InitFubenInfo()
    {
        int id = int.Parse(transform.parent.name);
        FuBenVO fvo = ConfigVO<FuBenVO>.Instance.GetData(id);

        if (fvo == null)
        {
            return;
        }
        // Dungeons missing from the config return above, so title, image and lock state stay
        // unchanged for them.
        m_Itemimage.GetComponent<ShowNetImage>().URL = string.Format(Pic_URL, fvo.Preview2);
        titleLabel.text = fvo.CopyName;
        BossName.text = fvo.CopyName;

        if (fvo != null)
        {
            if (fvo.FuBenUse == (int)E_FUBEN_USE.NO_OPEN)
            {
                // The "[-]" ends the color opened by the red prefix, so later text is not tinted.
                Condition.text = UIConst.NewUI_Str_Red + Localization.Get("STR_JINGQINGQIDAI1548") + "[-]";
            }
            else if (fvo.MinLevel > Global.Data.roleData.Level || fvo.TaskID > Global.Data.roleData.CompletedMainTaskID)
            {
                // When either requirement is unmet, the item shows the config description in red,
                // a lock icon and a grayscale image, and the center hint is hidden.
                Condition.text = UIConst.NewUI_Str_Red + fvo.Describe + "[-]";
                Lock.gameObject.SetActive(true);
                m_Itemimage.GetComponent<ShowNetImage>().ToGrayBitmap = true;

                m_CenterBtn_TiShi.SetActive(false);
            }
            else
            {
                Lock.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Converts the ring's z rotation (0 to 360) to the range -180 to 180 and adds this item's
    /// offset. For example, a ring at 350 becomes -10, and with ItemAngle -80 the result is -90,
    /// which is centered.
    /// </summary>
    int GetDelta()
    {
        float z = RotateList.Instance.waiHuan.localEulerAngles.z;
        z = z - (z > 180 ? 360 : 0);
        return Mathf.RoundToInt(z + ItemAngle);
    }

    void Start()
    {
        startAni = GetComponent<Animation>();
        // Items farther from center start their intro later, so the ring appears in sequence
        // outward from the centered item.
        int delta = Mathf.Abs(GetDelta() - CenterAngle);
        aniTimer = UIHelper.DelayInvoke(delta / AnimationDelta, (e, s) =>
        {
            if (gameObject != null)
                gameObject.SetActive(true);
            startAni.Play("FuBenPeiTU");
        });

        // The item is hidden at once; the timer callback re-activates it and plays its intro clip.
        if (gameObject != null)
            gameObject.SetActive(false);
        // Clicks are taken from the drag widget rather than the item root.
        UIEventListener.Get(m_DragWidget).onClick = ClickItem;
    }

    public bool isOpen = true;

    /// <summary>
    /// The checks run in order: config state, task and level requirements, then angle, then dialog
    /// state. The first one that fails ends the click, with a hint for unmet requirements.
    /// </summary>
    public void ClickItem(GameObject obj = null)
    {
        // 先设置
        isOpen = true;
        int id = int.Parse(transform.parent.name);
        FuBenVO fvo = ConfigVO<FuBenVO>.Instance.GetData(id);

        if (fvo == null)
            return;

        if (fvo.FuBenUse == (int)E_FUBEN_USE.NO_OPEN)
        {
            return;
        }
        else if (fvo.TaskID > Global.Data.roleData.CompletedMainTaskID)
        {
            // The hint needs the task config to exist, but the click is rejected either way.
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(fvo.TaskID);
            if (taskVO != null)
            {
                Super.HintMainText(UIConst.NewUI_Str_Red + fvo.Describe + "[-]");
            }
            return;     
        }else{
			if(fvo != null && fvo.MinLevel > Global.Data.roleData.Level ){
			    Super.HintMainText(Localization.Get("STR_NINDEDENGJIBUZU5447"));
				return;
			}
		}

        int delta = GetDelta();
        // Only items within 35 degrees of center respond; for example, -60 is 30 degrees off and
        // passes, while -125 is 35 degrees off and does not.
        if (delta <= CenterAngle - 35 || delta >= CenterAngle + 35)
            return;

        // A non-multiple of 10 means the ring is between steps, so clicks during rotation are
        // ignored.
        if (Mathf.Abs(delta) % 10 != 0)
            return;

        if (FuBenBaseUILogic.Instance == null || RotateList.Instance == null) return;

        // While any dialog is open, a click closes it instead of opening another.
        if (FuBenBaseUILogic.Instance.IsOpenDlg)
        {
            FuBenBaseUILogic.Instance.CloseFuBenItem();
            return;
        }

        if (delta != CenterAngle)
        {
            if (RotateList.Instance.isClickRotate || FuBenBaseUILogic.Instance.IsOpenDlg)
            {
                return;
            }
            // An off-center item is first rotated to the center, and OpenDlg runs when the
            // rotation finishes; a click during an ongoing click rotation is dropped.
            RotateList.Instance.SetRotateAngle(ItemAngle, () => { OpenDlg(); });
        }
        else
        {
            OpenDlg();
        }
    }

    void OpenDlg()
    {
        // Rechecks the state because this can run later, from the rotation callback.
        if (FuBenBaseUILogic.Instance == null || FuBenBaseUILogic.Instance.IsOpenDlg)
        {
            return;
        }
        // Closes the previously opened item first, so at most one panel is expanded.
        if (FuBenBaseUILogic.Instance.curItem != null)
        {
            FuBenBaseUILogic.Instance.CloseFuBenItem();
        }

        // 角度判断
        float z = RotateList.Instance.waiHuan.localEulerAngles.z;
        // Same normalization as GetDelta; the panel opens only when the item sits exactly at
        // CenterAngle.
        z = z - (z > 180 ? 360 : 0);
        int delta = Mathf.RoundToInt(z + ItemAngle);
        if (delta % 10 != 0 || delta != CenterAngle)
            return;

        // 设置深度
        SetPanelDepth(delta);

        // 打开
        FuBenVO fvo = ConfigVO<FuBenVO>.Instance.GetData(FuBenID);
        // 队伍副本特殊处理
        if (TeamFuBenBaseUILogic.FUBEN_DATA_DIC.ContainsValue(fvo.FuBenUse))
        {
            // Team dungeons skip the local expansion and are handed entirely to the parent window.
            FuBenBaseUILogic.Instance.ProcessClickItem(this);
            return;
        }
        m_bg.gameObject.SetActive(false);
        TweenWidth tw = m_ActivityContentBg.GetComponent<TweenWidth>();
        // The content is revealed only after the background width tween finishes, in
        // ActivityContentBgCb; the true flag registers the callback for one call only.
        EventDelegate.Add(tw.onFinished, ActivityContentBgCb, true);
        m_ActivityContentBg.gameObject.SetActive(true);
        m_ActivityContentBg.alpha = 1;
        tw.ResetToBeginning();
        tw.PlayForward();
        // Rewinds the content's fade so it starts from its initial alpha when revealed.
        m_ActivityContent.GetComponent<TweenAlpha>().ResetToBeginning();
        GetComponent<ActivityContent>().Open(m_ActivityContentBg.GetComponent<TMUIModulePanel>(), titleLabel.text);

        tw = m_top.GetComponent<TweenWidth>();
        tw.ResetToBeginning();
        tw.PlayForward();
        tw = m_bottom.GetComponent<TweenWidth>();
        tw.ResetToBeginning();
        tw.PlayForward();

        // 通知父类
        if (FuBenBaseUILogic.Instance != null)
        {
            FuBenBaseUILogic.Instance.ProcessClickItem(this);
            // Setting this makes the next ClickItem close the panel rather than open one.
            FuBenBaseUILogic.Instance.IsOpenDlg = true;
        }


    }
    /// <summary>
    /// Runs once the background expansion ends; setting OpenItem here is what allows CloseItem to
    /// proceed.
    /// </summary>
    void ActivityContentBgCb()
    {
        m_ActivityContent.SetActive(true);
        m_ActivityContent.GetComponent<TweenAlpha>().PlayForward();
        TweenWidth tw = m_ActivityContentBg.GetComponent<TweenWidth>();
        OpenItem = true;
    }

    /// <summary>
    /// Refreshes depth, scale and fade only for items within 55 degrees of center.
    /// </summary>
    public void HandleItemState()
    {
        if (FuBenBaseUILogic.Instance != null)
        {
            int delta = GetDelta();
            if (delta > CenterAngle - 55 && delta < CenterAngle + 55)
                SetPanelDepth(delta);
        }
    }

    /// <summary>
    /// Reverses the expansion. The background is hidden and the frame restored only after the width
    /// tween has played back, so the shrink stays visible.
    /// </summary>
    public void CloseItem()
    {
        if (!OpenItem)
            return;

        m_ActivityContent.SetActive(false);
        TweenWidth tw = m_ActivityContentBg.GetComponent<TweenWidth>();
        tw.ResetToEnd();
        tw.PlayReverse();
        EventDelegate.Add(tw.onFinished, () =>
        {
            m_ActivityContentBg.alpha = 0;

            m_bg.gameObject.SetActive(true);
            GetComponent<ActivityContent>().Close();
        }, true);
        tw = m_top.GetComponent<TweenWidth>();
        tw.ResetToEnd();
        tw.PlayReverse();
        tw = m_bottom.GetComponent<TweenWidth>();
        tw.ResetToEnd();
        tw.PlayReverse();
        OpenItem = false;

        if (FuBenBaseUILogic.Instance != null)
            FuBenBaseUILogic.Instance.IsOpenDlg = false;
        // Cleared here and set again at the start of each ClickItem.
        isOpen = false;
    }

    /// <summary>
    /// Called as an animation event to force the item's widgets to redraw mid-animation.
    /// </summary>
    public void AnimationEventPanel()
    {
        m_Itemimage.Invalidate(false);
        BossName.Invalidate(false);
        Condition.Invalidate();
    }

    /// <summary>
    /// Called as an animation event to turn off clipping on the background panel.
    /// </summary>
    public void AnimationEventPanel2()
    {
        m_bg.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.None;
    }

    /// <summary>
    /// The centered item is drawn above its background at full size and opacity. Otherwise
    /// deltaRate is the distance divided by 10: for 10 degrees off center, rate 1 lowers the item
    /// depth by 1, the background depth by 2, scale to 0.9, and alpha to 0 with the default
    /// AlphaDelta.
    /// </summary>
    private void SetPanelDepth(int delta)
    {
        UIPanel panel = m_bg.GetComponent<UIPanel>();
        if (delta == CenterAngle)
        {
            GetComponent<UIPanel>().depth = depth + 2;
            panel.depth = depth + 1;
            gameObject.transform.localScale = Vector3.one;
            m_bottombar.alpha = 1;
            panel.alpha = 1;
        }
        else
        {
            float deltaRate = Mathf.Abs(delta - CenterAngle) / 10f;
            GetComponent<UIPanel>().depth = (int) (depth - deltaRate);
            gameObject.transform.localScale = new Vector3(1.0f - deltaRate / 10, 1.0f - deltaRate / 10, 1.0f - deltaRate / 10);
            panel.depth = (int) (depth - 1 - deltaRate);
            float alpha = 1 - Mathf.Abs(delta - CenterAngle) / AlphaDelta;
            m_bottombar.alpha = alpha;
            panel.alpha = alpha;
        }
        m_Itemimage.Invalidate(false);
        Condition.Invalidate();
    }

    void Update()
    {
        // Keeps the image redrawing while the intro animation plays.
        if (startAni.isPlaying)
            m_Itemimage.Invalidate(false);
    }

    void OnDestroy()
    {
        // Disposes the pending start timer together with the item.
        if (aniTimer != null)
        {
            aniTimer.Dispose();
        }
    }
}
