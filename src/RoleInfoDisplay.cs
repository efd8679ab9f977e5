/*
 * Drives the overhead HUD for one character. Awake creates a UIFollowTarget object under
 * HUDTextRoot that tracks this transform, and the labels, icons and health bar are borrowed from
 * HUDTextRoot and parented under it. Each setter stores its value, then either acquires and fills
 * its widget when the display is active, on screen and allowed in the current scene, or releases
 * it back to HUDTextRoot; either change sets mLayoutChanged. UpdateChildrenVisibility replays all
 * stored values through the setters, and UpdateLayout then stacks the widgets upward from the
 * initial Y offset.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;


/// <summary>
/// \brief 角色头顶信息显示
/// </summary>
/// <remarks>
/// 管理单个角色头顶所显示的信息，其中包括玩家名、称号名、头顶小图标
/// 等等，<c>RoleInfoDisplay</c>并不负责管理任何数据，而是根据属性
/// 设置的数据进行更新
/// </remarks>
public class RoleInfoDisplay : MonoBehaviour
{
    /// <summary>
    /// Leader and Member act as indices 0 and 1 into TeamIconURLs; None has no entry there and
    /// suppresses the icon.
    /// </summary>
    public enum TeamIconStyle
    {
        Leader,
        //! 组队队长
        Member,
        //! 组队队员
        None
        //! 不显示Icon
    }

    /// <summary>
    /// Used both as the Y lift applied while a health bar is shown and as the square size, in
    /// pixels, of the ZhanYin icon.
    /// </summary>
    public const int HP_OffSet = 20;

    //! 唯一创建称号到图片URL的对应表
    static readonly string[] TeamIconURLs = new string[]
    { "team1.png.qj",
        "team2.png.qj"};
    static readonly string[] AchievementIconURLs = new string[]
    { null, null,
        "Chenghao2.png.qj",
        "Chenghao3.png.qj",
        "Chenghao4.png.qj",
        "Chenghao5.png.qj"
    };
    static readonly string PKKingIconURL = "Chenghao39.png.qj";
    static readonly string CityLordIconURL = "LuoLanBaZhu.png.qj";
    /// <summary>
    /// Indexed by ZhanYinIcon minus one, so icon values 1 to 12 are valid; the last two entries are
    /// the same image.
    /// </summary>
    static readonly string[] ZhanYinURLs = new string[]{
        "Zanyin_Chuxinzhanyin02.png.qj",
        "Zanyin_Shouhuzhanyin02.png.qj",
        "Zanyin_Liefengzhanyin02.png.qj",
        "Zanyin_Paoxiaozhanyin02.png.qj",
        "Zanyin_Yongzhezhanyin02.png.qj",
        "Zanyin_Tianqiangzhanyin02.png.qj",
        "Zanyin_Fengbaozhanyin02.png.qj",
        "Zanyin_Jianwuzhanyin02.png.qj",
        "Zanyin_Honglianzhanyin02.png.qj",
        "Zanyin_Yinglingzhanyin02.png.qj",
        "Zanyin_Zhenlongzhanyin02.png.qj",
        "Zanyin_Zhenlongzhanyin02.png.qj",
    };

    /// <summary>
    /// 设置为true时只显示名字
    /// </summary>
    public static bool IsOnlyShowName;

    //! Y偏移（默认为血条高度）
    float mYInitialOffset;

    //! 控制该RoleInfoDisplay是否被激活
    bool mActive = true;

    /// <summary>
    /// Set by OnBecameVisible and OnBecameInvisible; widgets are created only while both this and
    /// mActive are true.
    /// </summary>
    bool mVisible = true;

    //! 控制是否绘制称号等图片（除飘名）
    private bool mImgVisible = true;
    //! UI 树根
    UnityEngine.Transform mRootTrans;
    //! 跟随玩家头顶的坐标转换器
    UIFollowTarget mFollowScript;

    //! 头顶飘字UI组件
    UILabel mRoleNameLabel;

    //Gang名字
    UILabel mGangNameLabel;

    //阵营名称
    UILabel mZhenYingNameLabel;
    //! 头顶队伍Icon UI组件
    UITexture mTeamImage;

    //! 头顶称号Icon UI组件
    UITexture mAchievementImage;

    //! 头顶PKKing Icon UI组件
    UITexture mPKKingImage;

    //! 头顶CityLord Icon UI组件
    UITexture mCityLordImage;

    //! 血条UI组件
    UILifeBar mHP;

	//! 头上的自动寻路图片
	GameObject AutoFindRoadObj;

	//! 头上的自动打怪图片
	GameObject AutoFightObj;

    //! 头顶称谓icon UI组件
    UITexture mZhanYinImage;

    //等布局有放生改变时 创建一次写入至此
    bool mLayoutChanged = false;

    //! 角色名
    string mRoleName;

    /// <summary>
    /// Colours are stored separately so that a label created later takes the last assigned colour,
    /// even if that colour was set while no label existed.
    /// </summary>
    UnityEngine.Color mRoleNameColor;

    string mGangName;
    UnityEngine.Color mGangNameColor;

    string mZhenYingName;
    UnityEngine.Color mZhenYingNameColor;


    /// <summary>
    /// Stored icon values survive when their widget is released, so a later replay through
    /// UpdateChildrenVisibility can recreate the widget.
    /// </summary>
    TeamIconStyle mTeamIcon = TeamIconStyle.None;

    int mAchievementIcon = 0;
    bool mPKKingIcon = false;
    bool mCityLordIcon = false;

    /// <summary>
    /// Zero means no ZhanYin icon.
    /// </summary>
    int mZhanYinIcon = 0;

    /// <summary>
    /// Maps blood colour styles to health bar foreground sprites; any style missing here falls back
    /// to ZiJiXueTiao in SetHPBar.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<int, string> mBloodColorToSprName = new System.Collections.Generic.Dictionary<int, string>()
    {
        {(int)BloodColorStyle.MyRoleRed,"ZiJiXueTiao"},
        {(int)BloodColorStyle.BOSS_Blue,"BOSSXueTiao"}
    };

    //血条颜色
    private BloodColorStyle m_BloodColor = BloodColorStyle.MyRoleRed;

    //! 本对象是否被激活（只有被激活时才显示头顶称呼）
    bool Active
    {
        get
        {
            return mActive;
        }
        set
        {
            // Returning early on an unchanged value avoids replaying every setter for nothing.
            if (mActive == value)
            {
                return;
            }

            mActive = value;

            if (mFollowScript)
            {
                mFollowScript.enabled = mActive;

                // 确保不需要等上一帧
                if (mActive)
                    mFollowScript.ManualUpdate();
            }

            // Replaying the setters acquires or releases widgets to match the new active state.
            UpdateChildrenVisibility();
        }
    }

	/// <summary>
	/// 设置自动寻路图片
	/// </summary>
	public GameObject AutoFindRoadHead {
		set {
			AutoFindRoadObj = value;

			// The object is parented only when both the root and the value exist; a null value
			// stops it from being laid out but does not detach the previous object.
			if (mRootTrans != null && AutoFindRoadObj != null)
			{
				U3DUtils.AddChild(mRootTrans.gameObject, AutoFindRoadObj, true, false); 
			}

			mLayoutChanged = true;
			UpdateLayout();			
		}
	}

	/// <summary>
	/// 设置自动打怪图片
	/// </summary>
	public GameObject AutoFightHead {
		set {
			AutoFightObj = value;
			U3DUtils.AddChild(mRootTrans.gameObject, AutoFightObj, true, false); 

			// Forcing the flag makes UpdateLayout reposition right away; the object is placed only
			// if it is active at that moment.
			mLayoutChanged = true;
			UpdateLayout();		
		}
	}

    //! 判断布局是否被改变
    public bool LayoutChange
    {
        get
        {
            return mLayoutChanged;
        }
    }

    //! 玩家名字
    public string RoleName
    {
        set
        {
            mRoleName = value;

            // A name label exists only while the display is active, on screen and the name is
            // non-empty; otherwise any existing label is returned to the pool. Unlike the camp
            // label and the icons, the name ignores CanShowHeadTitle, so it stays visible in the
            // siege scenes and when IsOnlyShowName is set.
            if (Active && mVisible && !string.IsNullOrEmpty(value))
            {
                if (!mRoleNameLabel)
                {
                    if (HUDTextRoot.Instance != null)
                    {
                        mRoleNameLabel = HUDTextRoot.Instance.GetLabel(mRootTrans);
                    }

                    // If HUDTextRoot has no instance or no label to give, the setter stops here;
                    // the name is still stored and is applied on the next replay.
                    if (mRoleNameLabel == null)
                        return;

                    mRoleNameLabel.color = mRoleNameColor;

                    mLayoutChanged = true;
                }

                mRoleNameLabel.text = value;
            }
            else if (mRoleNameLabel)
            {
                if (HUDTextRoot.Instance != null)
                {
                    HUDTextRoot.Instance.ReleaseLabel(mRoleNameLabel);
                }

                mRoleNameLabel = null;

                mLayoutChanged = true;
            }
        }
    }

    public UnityEngine.Color RoleNameColor
    {
        set
        {
            mRoleNameColor = value;

            if (mRoleNameLabel)
            {
                mRoleNameLabel.color = value;
            }
        }
    }

    //! 帮会名称
    public string GangName
    {
        set
        {
            mGangName = value;

            // Follows the same rule as RoleName: shown regardless of scene restrictions, but only
            // while active, on screen and non-empty.
            if (Active && mVisible && !string.IsNullOrEmpty(value))
            {
                if (!mGangNameLabel)
                {
                    mGangNameLabel = HUDTextRoot.Instance.GetLabel(mRootTrans);
                    mGangNameLabel.color = mGangNameColor;

                    mLayoutChanged = true;
                }

                mGangNameLabel.text = value;
            }
            else if (mGangNameLabel)
            {
                HUDTextRoot.Instance.ReleaseLabel(mGangNameLabel);
                mGangNameLabel = null;

                mLayoutChanged = true;
            }
        }
    }

    public UnityEngine.Color GangNameColor
    {
        set
        {
            mGangNameColor = value;

            if (mGangNameLabel)
            {
                mGangNameLabel.color = value;
            }
        }
    }

    //! 阵营名称
    public string ZhenYingName
    {
        set
        {
            mZhenYingName = value;

            // CanShowHeadTitle also gates this label, so in the two siege scenes, or while
            // IsOnlyShowName is set, the camp label is released.
            if (Active && mVisible && !string.IsNullOrEmpty(value) && CanShowHeadTitle())
            {
                if (!mZhenYingNameLabel)
                {
                    mZhenYingNameLabel = HUDTextRoot.Instance.GetLabel(mRootTrans);
                    mZhenYingNameLabel.color = mZhenYingNameColor;

                    mLayoutChanged = true;
                }

                mZhenYingNameLabel.text = value;
            }
            else if (mZhenYingNameLabel)
            {
                HUDTextRoot.Instance.ReleaseLabel(mZhenYingNameLabel);
                mZhenYingNameLabel = null;

                mLayoutChanged = true;
            }
        }
    }

    public UnityEngine.Color ZhenYingNameColor
    {
        set
        {
            mZhenYingNameColor = value;

            if (mZhenYingNameLabel)
            {
                mZhenYingNameLabel.color = value;
            }
        }
    }

    //! 队伍Icon
    public TeamIconStyle TeamIcon
    {
        set
        {
            mTeamIcon = value;

            // mImgVisible also gates this icon, but SetImgVisibility does not replay TeamIcon, so
            // the team icon changes only on the next full replay.
            if (Active && mImgVisible && mVisible && mTeamIcon != TeamIconStyle.None && CanShowHeadTitle())
            {
                if (!mTeamImage)
                {
                    mTeamImage = HUDTextRoot.Instance.GetImg(mRootTrans);
                    mLayoutChanged = true;
                }

                // Textures arrive asynchronously. The callback applies one only while the image
                // exists and the requested name still matches the current icon, so a late reply
                // for an earlier icon is dropped; setting Leader and then Member quickly ignores
                // the team1 reply.
                HUDTextRoot.Instance.RequestTexture(TeamIconURLs[(int)mTeamIcon], (name, tex) =>
                {
                    if (mTeamImage && TeamIconURLs[(int)mTeamIcon] == name)
                    {
                        mTeamImage.mainTexture = tex;
                        mTeamImage.SetDimensions(21, 16);
                    }
                });
            }
            else if (mTeamImage)
            {
                HUDTextRoot.Instance.ReleaseImg(mTeamImage);
                mTeamImage = null;
                mLayoutChanged = true;
            }
        }
    }

    //! 成就Icon
    public int AchievementIcon
    {
        set
        {
            mAchievementIcon = value;

            // Values 0 and 1 mean no title image; only values above 1 request an image through
            // ChengHaoVO.GetTitleImgURL.
            if (Active && mVisible && mImgVisible && mAchievementIcon > 1 && CanShowHeadTitle())
            {
                if (!mAchievementImage)
                {
                    mAchievementImage = HUDTextRoot.Instance.GetImg(mRootTrans);
                    mLayoutChanged = true;
                }

                string chengHaoPicName = ChengHaoVO.GetTitleImgURL(mAchievementIcon);

                // The callback compares against the locally captured name, so a reply for a title
                // that has since been replaced is ignored; the texture is sized 200 by 88, and
                // UpdateLayout later scales it to 0.65.
                HUDTextRoot.Instance.RequestTexture(chengHaoPicName, (name, tex) =>
                {
                    if (mAchievementImage && name == chengHaoPicName)
                    {
                        mAchievementImage.mainTexture = tex;
                        mAchievementImage.SetDimensions(200, 88);
                    }
                });
            }
            else if (mAchievementImage)
            {
                HUDTextRoot.Instance.ReleaseImg(mAchievementImage);
                mAchievementImage = null;
                mLayoutChanged = true;
            }
        }
    }

    //! PK王Icon
    public bool PKKingIcon
    {
        get
        {
            return mPKKingIcon;
        }
        // Only records the flag; this setter neither creates nor releases a widget.
        set
        {
            mPKKingIcon = value;
        }
    }

    //! 是否是城主
    public bool CityLordIcon
    {
        // Only records the flag; this setter neither creates nor releases a widget.
        set
        {
            mCityLordIcon = value;
        }
    }

    //! 零氪玩家VIP图标
    public int ZhanYinIcon
    {
        set
        {
            mZhanYinIcon = value;
            if (Active && mImgVisible && mVisible && mZhanYinIcon != 0 && CanShowHeadTitle())
            {
                if (!mZhanYinImage)
                {
                    mZhanYinImage = HUDTextRoot.Instance.GetImg(mRootTrans);
                    mLayoutChanged = true;
                }
                // Icon value n uses entry n - 1, so a value of 3 selects the third URL.
                string url = ZhanYinURLs[mZhanYinIcon - 1];
                HUDTextRoot.Instance.RequestTexture(url, (name, tex) =>
                {
                    // The texture is applied at HP_OffSet square, 20 by 20, while the image still
                    // exists.
                    if (mZhanYinImage && mZhanYinIcon != -1)
                    {
                        mZhanYinImage.mainTexture = tex;
                        mZhanYinImage.SetDimensions(HP_OffSet, HP_OffSet);
                    }
                });
            }
            else if (mZhanYinImage)
            {
                HUDTextRoot.Instance.ReleaseImg(mZhanYinImage);
                mZhanYinImage = null;
                mLayoutChanged = true;
            }
        }
    }

    void Awake()
    {
        // The HUD root lives under HUDTextRoot rather than under this character, so it is outside
        // the character's hierarchy and OnDestroy must destroy it explicitly; UIFollowTarget keeps
        // it positioned over this transform.
        GameObject go = NGUITools.AddChild(HUDTextRoot.go);
        mFollowScript = go.AddComponent<UIFollowTarget>();
        mFollowScript.target = this.transform;

        mRootTrans = mFollowScript.transform;
    }

    //! 由MonoBehavior的OnBecameVisible方法调用，表示主角色已经变成可见
    void OnBecameVisible()
    {
        // Visibility changes are recorded only while this GameObject is active itself; otherwise
        // mVisible keeps its previous value.
        if (gameObject.activeSelf)
        {
            mVisible = true;
            UpdateChildrenVisibility();
        }
    }

    //! 由MonoBehavior的OnBecameInvisible方法调用，表示主角色已经不再可见
    void OnBecameInvisible()
    {
        if (gameObject.activeSelf)
        {
            mVisible = false;
            UpdateChildrenVisibility();
        }
    }

    //! 删除时删除所有子UI节点
    void OnDestroy()
    {
        //防止先被设置为 Active 了, 使渲染UI到HUD上去
        mActive = false;
        // With mActive cleared, each text and image setter takes its release branch and returns
        // its widget to HUDTextRoot.
        RoleName    = mRoleName;    // 释放label
        GangName    = mGangName;
        ZhenYingName = mZhenYingName;
        TeamIcon = mTeamIcon;
        PKKingIcon = mPKKingIcon;
        AchievementIcon = mAchievementIcon;
        CityLordIcon = mCityLordIcon;
        ZhanYinIcon = mZhanYinIcon;

        // Destroying the follow object removes the HUD root and any children still parented to it.
        if (mFollowScript)
            GameObject.Destroy(mFollowScript.gameObject);
    }

    //! 更新布局，若布局发生了变化，则将布局结果输出至各个chlid的局部坐标上
    public void UpdateLayout()
    {
        // From the base offset, the stack runs: name at the offset, camp +15, gang +15, title
        // +35.5, PK king +50.5, then city lord, auto-path and auto-fight each +44. With a health
        // bar (offset 20), camp, gang and title, this gives name 20, camp 35, gang 50 and title
        // 85.5.
        if (!mLayoutChanged) return;

        mLayoutChanged = false;

        float posY = mYInitialOffset;

        // 玩家名字设置的就是屏幕Y偏移
        if (mRoleNameLabel)
            mRoleNameLabel.transform.localPosition = new UnityEngine.Vector3(0.0f, posY, 0.0f);

        if (mZhenYingNameLabel)
        {
            posY += 15;
            mZhenYingNameLabel.transform.localPosition = PosY(mZhenYingNameLabel.transform.localPosition, posY);
        }

        if (mGangNameLabel)
        {
            posY += 15;
            mGangNameLabel.transform.localPosition = PosY(mGangNameLabel.transform.localPosition, posY);
        }

        if (mAchievementImage)
        {
            posY += 35.5f;
            mAchievementImage.transform.localPosition = Pos(mAchievementImage.transform.localPosition, 0.5f, posY);
            mAchievementImage.transform.localScale = new UnityEngine.Vector3(0.65f, 0.65f, 0.65f);
        }

        if (mTeamImage)
        {
            // The team icon sits at y 0.5 regardless of posY, to the left of centre by half the
            // name width plus 15; a 100-wide name puts it at x -65.
            int width = mRoleNameLabel ? mRoleNameLabel.width / 2 : 0;
            mTeamImage.transform.localPosition = Pos(mTeamImage.transform.localPosition, -width - 15, 0.5f);
        }

        if (mPKKingImage)
        {
            posY += 50.5f;
            mPKKingImage.transform.localPosition = Pos(mPKKingImage.transform.localPosition, 0.5f, posY);
            mPKKingImage.transform.localScale = new UnityEngine.Vector3(0.65f, 0.65f, 0.65f);
        }

        if (mCityLordImage)
        {
            posY += 44f;
            mCityLordImage.transform.localPosition = Pos(mCityLordImage.transform.localPosition, 0.5f, posY);
            mCityLordImage.transform.localScale = new UnityEngine.Vector3(0.65f, 0.65f, 0.65f);
        }

        if (AutoFindRoadObj != null && AutoFindRoadObj.activeSelf)
        {
            posY += 44f;
            AutoFindRoadObj.transform.localPosition = Pos(AutoFindRoadObj.transform.localPosition, 0.5f, posY);
        }

        if (AutoFightObj != null && AutoFightObj.activeSelf)
        {
            posY += 44f;
            AutoFightObj.transform.localPosition = Pos(AutoFightObj.transform.localPosition, 0.5f, posY);
        }


        if (mZhanYinImage)
        {
            int width = mRoleNameLabel ? mRoleNameLabel.width / 2 : 0;
            // The ZhanYin icon moves further left when a team icon exists: with a 100-wide name, x
            // is -85 with a team icon and -65 without.
            mZhanYinImage.transform.localPosition = Pos(mZhanYinImage.transform.localPosition, -width - (mTeamImage ? 35 : 15), 0.5f);
        }
    }

    /// <summary>
    /// 显示或隐藏图片 头顶称号 小喇叭 组队头像  动作同名字等其他Label
    /// </summary>
    /// <param name="IsShow">是否显示</param>
    public void SetImgVisibility(bool IsShow)
    {
        // Only the PK king, title and city lord setters are replayed, so the title image is the
        // only image acquired or released immediately; the team and ZhanYin icons follow on the
        // next full replay.
        mImgVisible = IsShow;

        PKKingIcon = mPKKingIcon;
        AchievementIcon = mAchievementIcon;
        CityLordIcon = mCityLordIcon;
        UpdateLayout();
    }

    // 控制[时装特效加载完成]前的显隐性
    public void SetImgVisble(bool show)
    {
        // Toggles the whole HUD root, labels and health bar included, without changing stored
        // values or returning any pooled widget.
        mRootTrans.gameObject.SetActive(show);
    }

    //! 设置Y偏移
    public void SetInitialYOffset(float YPos)
    {
        // Forcing the flag makes UpdateLayout reapply positions even when no widget changed.
        mYInitialOffset = YPos; mLayoutChanged = true;
        UpdateLayout();
    }

    //bloodColor 血条颜色
    public BloodColorStyle BloodColor
    {
        get { return m_BloodColor; }
        set { m_BloodColor = value; }
    }

    public void SetHPBar(bool HPOpen, float value)
    {

        // The bar shows only while active, on screen, requested and allowed by CanShowHeadTitle;
        // showing it lifts the stack by HP_OffSet (20), and hiding it resets the offset to 0.
        if (Active && mVisible && HPOpen && CanShowHeadTitle())
        {
            if (mHP == null)
            {
                mHP = HUDTextRoot.Instance.GetHP(mRootTrans);
            }
            // Negative values clamp to 0; values above 1 pass through unchanged.
            mHP.fillAmount = value > 0 ? value : 0;
            mHP.foregroundSpriteName = mBloodColorToSprName.ContainsKey((int)m_BloodColor) ? mBloodColorToSprName[(int)m_BloodColor] : "ZiJiXueTiao";
            mLayoutChanged = true;
            SetInitialYOffset(HP_OffSet);
        }
        else
        {
            if (mHP != null)
            {
                HUDTextRoot.Instance.ReleaseUIProgressBar(mHP);
            }
            SetInitialYOffset(0);
            mHP = null;
            mLayoutChanged = true;
            HPOpen = false;
        }
    }

    public void ReFlushTarget()
    {
        mFollowScript.ReflushRender(-1);
    }

    //! 消息传达，将任何显示状态的改变传达到子对象，该方法在Active和可见性发生变化时被调用
    void UpdateChildrenVisibility()
    {
        // Reassigning each stored value reruns that setter's create-or-release logic under the
        // current state; the final UpdateLayout then repositions whatever changed.
        RoleName    = mRoleName;
        GangName    = mGangName;
        ZhenYingName = mZhenYingName;
        TeamIcon = mTeamIcon;
        PKKingIcon = mPKKingIcon;
        AchievementIcon = mAchievementIcon;
        CityLordIcon = mCityLordIcon;
        ZhanYinIcon = mZhanYinIcon;
        UpdateLayout();
    }

    private UnityEngine.Vector3 PosY(UnityEngine.Vector3 v, float y)
    {
        // Vector3 is a struct, so v is a copy; the caller must assign the result back to
        // localPosition.
        v.y = y;
        return v;
    }

    private UnityEngine.Vector3 Pos(UnityEngine.Vector3 v, float x, float y)
    {
        v.x = x;
        v.y = y;
        return v;
    }

    private static bool CanShowHeadTitle()
    {
        // Titles, icons and the health bar are suppressed in the ShaBaKe and LuoLan siege scene
        // classes and whenever IsOnlyShowName is set. This is checked on every setter call, so
        // toggling IsOnlyShowName takes effect at the next replay.
        SceneUIClasses suic = Global.GetMapSceneUIClass(-1);
        if (suic == SceneUIClasses.ShaBaKeChengZhan || suic == SceneUIClasses.LuoLanChengZhan || IsOnlyShowName)
            return false;
        return true;
    }

    /// <summary>
    /// 重新定位HUD位置
    /// </summary>
    public void ResetPosition()
    {
        //定位一次，防止有的时候怪物的名字风格维持不变
        if (mFollowScript != null)
        {
            mFollowScript.ReflushRender(-1);
        }
    }
}
