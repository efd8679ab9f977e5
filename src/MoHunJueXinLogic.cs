/*
 * Runs a screen where the player spends points to raise a level through a configured table of
 * levels. Open loads the window, reads the level table and the MoHun_VIP discount parameter into
 * the shared MoHunData, then asks the server for the current state. Each server update arrives
 * through HandleMoHunData, which stores the level and spend data and then drives RefreshStaticUI
 * (name, tier, progress bar, fire sprites, attribute rows, combat power) and RefreshDynamicUI
 * (next cost and VIP discount text). The fire button only sends a request, so the screen changes
 * only when the next HandleMoHunData call comes in. Refreshes are skipped until the UI has
 * finished loading, and Close clears the shared data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Network;

/// <summary>
/// 魔魂觉醒系统
/// </summary>
public class MoHunJueXinLogic : SelroRel
{
    #region 常量
    /// <summary>
    /// Each of these constants is the name of a child object in the loaded window, looked up by
    /// name in GetComponent, so it must match the window's object names exactly.
    /// </summary>
    const string Firebtn = "Firebtn";
    const string ZhanDou = "ZhanDou"; // 战斗力
    const string MoHunName = "MoHunName"; // 魔魂名称
    const string Level = "Level"; // 等级
    const string WuLiAttack = "WuLiAttack"; // 物理攻击
    const string WuLiAttackAdd = "WuLiAttackAdd"; // 物理攻击加成
    const string WuLiFangYu = "WuLiFangYu"; // 物理防御
    const string WuLiFangYuAdd = "WuLiFangYuAdd"; // 物理防御加成
    const string MoFaFangYu = "MoFaFangYu"; // 魔法防御
    const string MoFaFangYuAdd = "MoFaFangYuAdd"; // 魔法防御加成
    const string ShenMingShangXian = "ShenMingShangXian"; // 生命上限
    const string ShenMingShangXianAdd = "ShenMingShangXianAdd"; // 生命上限加成
    const string ShangHai = "ShangHai"; // 伤害
    const string ShangHaiAdd = "ShangHaiAdd"; // 伤害加成
    const string ZhiMing = "ZhiMing";
    const string MoSheng = "MoSheng";
    const string FireCount = "FireCount";
    const string AboutBtn = "About";        //关于按钮
    const string AboutTip = "AboutTip";     //关于信息框
    const string tip = "tip";   //玩法说明
    const string CloseBtn = "CloseBtn"; //关闭玩法说明
    const string WuLiAttackSprite = "WuLiAttackSprite";
    const string WuLiFangYuSprite = "WuLiFangYuSprite";
    const string MoFaFangYuSprite = "MoFaFangYuSprite";
    const string ShengMingShangXianSprite = "ShengMingShangXianSprite";
    const string ShangHaiSprite = "ShangHaiSprite";
    const string VipTip = "VipTip";
    const string RandomLab = "RandomLab";
    const string Down = "Down";
    const string MaxLevel = "MaxLevel";
    const string ProgressBar = "ProgressBar";
    const string WuLiAttackLab = "WuLiAttackLab";
    const string MoFaAttackLab = "MoFaAttackLab";
    const string MoFaAttack = "MoFaAttack";
    const string ShuXingPrefab = "ShuXingPrefab";
    const string MoHunItemGrid = "MoHunItemGrid";
    #endregion
    #region 字段
    /// <summary>
    /// These fields are null until GetComponent runs from InitializeComponent, and every refresh
    /// method reads them.
    /// </summary>
    TMButton m_Firebtn;
    protected UILabel m_ZhanDou;
    UILabel m_MoHunName;
    UILabel m_Level;
    UILabel m_WuLiAttack;
    UILabel m_WuLiAttackAdd;
    UILabel m_WuLiFangYu;
    UILabel m_WuLiFangYuAdd;
    UILabel m_MoFaFangYu;
    UILabel m_MoFaFangYuAdd;
    UILabel m_ShenMingShangXian;
    UILabel m_ShenMingShangXianAdd;
    UILabel m_ShangHai;
    UILabel m_ShangHaiAdd;
    UILabel m_ZhiMing;
    UILabel m_MoSheng;
    protected UILabel m_FireCount;
    protected TMButton m_aboutBtn;
    private TMButton m_Btn_CloseHelp;
    /// <summary>
    /// Holds ten sprites named fire1 to fire10; RefreshStaticUI lights the first CurLevel % 10 of
    /// them.
    /// </summary>
    UISprite[] sprites;

    GameObject aboutTip; //关于信息
    UILabel tips;//玩法说明
    protected GameObject WuLiAttackobj;//物理攻击
    protected GameObject WuLiFangYuobj;//物理防御
    protected GameObject MoFaFangYuobj;//魔法防御
    protected GameObject ShengMingShangXianobj;//生命上限
    protected GameObject ShangHaiobj;//伤害
    /// <summary>
    /// 下箭头
    /// </summary>
    protected GameObject downObj;
    /// <summary>
    /// Max标志
    /// </summary>
    GameObject maxlevelObj;
    /// <summary>
    /// VIP提示文字
    /// </summary>
    protected UILabel vipTipobj;
    /// <summary>
    /// 随机名称文字
    /// </summary>
    protected UILabel randomlab;
    /// <summary>
    /// 进度条
    /// </summary>
    protected UISlider progressBar;

    GameObject m_WuLiAttackLab;
    GameObject m_MoFaAttackLab;
    UILabel m_MoFaAttack;

    GameObject m_ShuXingPrefab;
    UIGrid m_MoHunItemGrid;

    /// <summary>
    /// Maps attribute id to its row on the screen; rows are built on the first refresh and reused
    /// on later ones.
    /// </summary>
    DictionaryView<int, MoHunItem> moHunItemDir = new DictionaryView<int, MoHunItem>();
    /// <summary>
    /// Null until LoadStaticInfo or HandleMoHunData creates it; Reset sets it back to null when the
    /// window closes.
    /// </summary>
    protected MoHunData data;
    #endregion
    /// <summary>
    /// Makes ServerChangeCode run only on the first level change this instance handles.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// 构建函数
    /// </summary>
    public MoHunJueXinLogic()
    { }

    #region 通用方法
    /// <summary>
    /// 获取窗口标示
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MoHunJueXing;
    }

    /// <summary>
    /// 获取窗口当前层级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // Reopening a window that is already open goes through Close first, so Reset runs before
        // the data is loaded again.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        // The order matters: the UI is loaded, then the level table, and the flush request goes
        // last, so the tables exist when the server's reply triggers a refresh.
        this.LoadUIByPath(UIConst.UI_ACTIVITY_MOHUNJUEXING_PATH);
        this.LoadStaticInfo();
        this.OpenForm();
        this.RequestMoHunFlush();
    }


    /// <summary>
    /// 初始化组件
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    /// <summary>
    /// Uses aboutTip and tips, so it relies on GetComponent having fetched them.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        aboutTip.SetActive(false);
        tips.text = TMUITool.GetStringByLocalization("STR_MOHUN_TIP");
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close()
    {
        // Reset runs before base.Close, while the rows in moHunItemDir can still be reached.
        Reset();
        base.Close();
    }
    #endregion

    #region 请求
    /// <summary>
    /// 点火请求
    /// </summary>
    void RequestMoHunFire()
    {
        // Sends the request and returns; nothing here waits for a reply.
        GameInstance.Game.SendRequestFire();
    }
    /// <summary>
    /// 刷新魔魂数据
    /// </summary>
    void RequestMoHunFlush()
    {
        GameInstance.Game.SendRequestFlush();
    }
    #endregion
    #region 私有方法
    /// <summary>
    /// 获取组件
    /// </summary>
    protected virtual void GetComponent()
    {
        m_Firebtn = GetTMButton(Firebtn);
        m_ZhanDou = GetLabel(ZhanDou);
        m_MoHunName = GetLabel(MoHunName);
        m_Level = GetLabel(Level);
        m_WuLiAttack = GetLabel(WuLiAttack);
        m_WuLiAttackAdd = GetLabel(WuLiAttackAdd);
        m_WuLiFangYu = GetLabel(WuLiFangYu);
        m_WuLiFangYuAdd = GetLabel(WuLiFangYuAdd);
        m_MoFaFangYu = GetLabel(MoFaFangYu);
        m_MoFaFangYuAdd = GetLabel(MoFaFangYuAdd);
        m_ShenMingShangXian = GetLabel(ShenMingShangXian);
        m_ShenMingShangXianAdd = GetLabel(ShenMingShangXianAdd);
        m_ShangHai = GetLabel(ShangHai);
        m_ShangHaiAdd = GetLabel(ShangHaiAdd);
        m_ZhiMing = GetLabel(ZhiMing);
        m_MoSheng = GetLabel(MoSheng);
        m_FireCount = GetLabel(FireCount);
        // Assigning a handler replaces any earlier one, so running GetComponent again does not add
        // a second handler.
        m_Firebtn.MouseLeftButtonUp = OnClickFire;
        m_aboutBtn = GetTMButton(AboutBtn);
        m_aboutBtn.MouseLeftButtonUp = OnClickAbout;
        m_Btn_CloseHelp = GetTMButton(CloseBtn);
        m_Btn_CloseHelp.MouseLeftButtonUp = OnClickCloseAbout;
        aboutTip = GetGameObject(AboutTip);
        tips = GetLabel(tip);
        WuLiAttackobj = GetGameObject(WuLiAttackSprite);
        WuLiFangYuobj = GetGameObject(WuLiFangYuSprite);
        MoFaFangYuobj = GetGameObject(MoFaFangYuSprite);
        ShengMingShangXianobj = GetGameObject(ShengMingShangXianSprite);
        ShangHaiobj = GetGameObject(ShangHaiSprite);
        // VipTip is found as a GameObject and its UILabel is taken from it.
        vipTipobj = GetGameObject(VipTip).GetComponent<UILabel>();
        randomlab = GetLabel(RandomLab);
        downObj = GetGameObject(Down);
        this.maxlevelObj = GetGameObject(MaxLevel);
        this.progressBar = GetSlider(ProgressBar);

        m_WuLiAttackLab = GetGameObject(WuLiAttackLab);
        m_MoFaAttackLab = GetGameObject(MoFaAttackLab);

        m_MoFaAttack = GetLabel(MoFaAttack);


        m_ShuXingPrefab = GetGameObject(ShuXingPrefab);
        m_MoHunItemGrid = GetGrid(MoHunItemGrid);

        sprites = new UISprite[10];

        for (int i = 0; i < 10; i++)
        {
            sprites[i] = GetSprite("fire" + (i + 1));
        }
    }

    /// <summary>
    /// Rebuilds everything that depends on the current level. It expects data.CurLevel and
    /// data.fireData to be set first, as HandleMoHunData does.
    /// </summary>
    protected void RefreshStaticUI()
    {
        int curLevel = data.CurLevel;
        int nextId = -1;
        MoHunVO nextMoHunVO = null;
        // There is no entry for the next level at the top level, so nextMoHunVO stays null and
        // nextId becomes -1.
        if (data.moVoDir.ContainsKey(curLevel + 1))
        {
            nextMoHunVO = data.moVoDir[curLevel + 1];
        }

        nextId = nextMoHunVO == null ? -1 : nextMoHunVO.ID;

        // Unlike the next level, the current level is read without a ContainsKey check.
        MoHunVO curMoHunVO = data.moVoDir[curLevel];

        m_MoHunName.text = curMoHunVO.Name;
        // The ID is split into tier and level; for ID 23 this gives "2", then the tier word, then
        // "3", then the level word.
        m_Level.text = (curMoHunVO.ID / 10).ToString() + Localization.Get("STR_JIE5086") + (curMoHunVO.ID % 10).ToString() + Localization.Get("STR_JI477");

        // The float casts avoid integer division. For example, 150 spent against a JueXingNum of
        // 300 gives 0.5.
        progressBar.value = (float)data.fireData.TotalQiFuCost / (float)curMoHunVO.JueXingNum;

        RefreshMoHunItem();

        // The odds label and the progress bar show only while a next level exists.
        this.randomlab.gameObject.SetActive(nextId > 0);
        this.progressBar.gameObject.SetActive(nextId > 0);

        if (nextId > 0)
        {
            string En = string.Empty;
            // The next level's Odds falls into one of four bands (1–30, 31–60, 61–99, exactly
            // 100), and each band picks a localized word. A value outside all four leaves En
            // empty.
            if (nextMoHunVO.Odds >= 1 && nextMoHunVO.Odds <= 30)
            {
                En = TMUITool.GetStringByLocalization("STR_MOHUN_JILV1");
            }
            else if(nextMoHunVO.Odds >= 31 && nextMoHunVO.Odds <= 60)
            {
                En = TMUITool.GetStringByLocalization("STR_MOHUN_JILV2");
            }
            else if(nextMoHunVO.Odds >= 61 && nextMoHunVO.Odds <= 99)
            {
                En = TMUITool.GetStringByLocalization("STR_MOHUN_JILV3");
            }
            else if (nextMoHunVO.Odds == 100)
            {
                En = TMUITool.GetStringByLocalization("STR_MOHUN_JILV4");
            }

            // A full bar picks a different format string than a partly filled one.
            if (progressBar.value == 1)
            {
                randomlab.text = string.Format(TMUITool.GetStringByLocalization("STR_MOHUN_JILV4"), En);
            }
            else
            {
                randomlab.text = string.Format(TMUITool.GetStringByLocalization("STR_MOHUN_SUCCESSJILV"), En);
            }
        }

        // For example, level 23 lights fire1 to fire3, and level 20 lights none.
        int litCount = data.CurLevel % 10;

        for (int i = 0; i < 10; i++)
        {
            if (i + 1 <= litCount)
            {
                sprites[i].gameObject.SetActive(true);
            }
            else
            {
                sprites[i].gameObject.SetActive(false);
            }
        }
        
        // This runs last so that at the top level it hides the add markers that RefreshMoHunItem
        // just drew.
        UpLevelHandle();
    }

    /// <summary>
    /// Creates or updates one row per attribute listed in the current level's showShuXing. Each row
    /// is refreshed with both the current and the next level's data, and the next level's data is
    /// null at the top level.
    /// </summary>
    void RefreshMoHunItem()
    {
        MoHunVO curMoHunVO = data.moVoDir[data.CurLevel];
        if (curMoHunVO == null) return;

        MoHunVO nextMoHunVO = null;
        if (data.moVoDir.ContainsKey(data.CurLevel + 1))
        {
            nextMoHunVO = data.moVoDir[data.CurLevel + 1];
        }

        Dictionary<int, string>.Enumerator enumerator = curMoHunVO.showShuXing.GetEnumerator();

        // If no rows exist yet, every allowed attribute gets a new row. Otherwise the existing
        // rows are updated and only attributes that have no row yet are created.
        if (moHunItemDir == null || moHunItemDir.Count <= 0) //第一次创建
        {
            while (enumerator.MoveNext())
            {
                // Hides attributes by class. Occupation 0 or 2, or occupation 4 with MjsOccupat 0,
                // skips keys 1002, 9 and 10. Occupation 1 or 3, or occupation 4 with MjsOccupat 1,
                // skips keys 1001, 7 and 8. Any other occupation shows every key.
                if (Global.Data.roleData.Occupation == 0
                    || Global.Data.roleData.Occupation == 2
                    || (Global.Data.roleData.Occupation == 4 && Global.Data.roleData.MjsOccupat == 0))
                {
                    if (enumerator.Current.Key == 1002
                        || enumerator.Current.Key == 9
                        || enumerator.Current.Key == 10)
                    {
                        continue;
                    }
                }
                else if (Global.Data.roleData.Occupation == 1
                    || Global.Data.roleData.Occupation == 3
                    || (Global.Data.roleData.Occupation == 4 && Global.Data.roleData.MjsOccupat == 1))
                {
                    if (enumerator.Current.Key == 1001
                        || enumerator.Current.Key == 7
                        || enumerator.Current.Key == 8)
                    {
                        continue;
                    }
                }

                // Copies the row prefab under the grid and activates the copy.
                GameObject newItem = NGUITools.AddChild(m_MoHunItemGrid.gameObject, m_ShuXingPrefab);
                newItem.SetActive(true);
                MoHunItem item = newItem.GetComponent<MoHunItem>();
                if (moHunItemDir != null)
                {
                    if (!moHunItemDir.ContainsKey(enumerator.Current.Key))
                    {
                        moHunItemDir.Add(enumerator.Current.Key, item);
                    }
                }

                item.RefreshUI(enumerator.Current.Key, curMoHunVO, nextMoHunVO);
            }

            // Lays out the grid once, after all rows have been added.
            m_MoHunItemGrid.Reposition();
        }
        else
        {
            MoHunItem item;
            while (enumerator.MoveNext())
            {
                // On the update path the class filter applies only to attributes that have no row
                // yet; existing rows are refreshed without filtering.
                if (!moHunItemDir.TryGetValue(enumerator.Current.Key, out item)) //该属性没有创建
                {
                    if (Global.Data.roleData.Occupation == 0
                    || Global.Data.roleData.Occupation == 2
                    || (Global.Data.roleData.Occupation == 4 && Global.Data.roleData.MjsOccupat == 0))
                    {
                        if (enumerator.Current.Key == 1002
                            || enumerator.Current.Key == 9
                            || enumerator.Current.Key == 10)
                        {
                            continue;
                        }
                    }
                    else if (Global.Data.roleData.Occupation == 1
                        || Global.Data.roleData.Occupation == 3
                        || (Global.Data.roleData.Occupation == 4 && Global.Data.roleData.MjsOccupat == 1))
                    {
                        if (enumerator.Current.Key == 1001
                            || enumerator.Current.Key == 7
                            || enumerator.Current.Key == 8)
                        {
                            continue;
                        }
                    }

                    GameObject newItem = NGUITools.AddChild(m_MoHunItemGrid.gameObject, m_ShuXingPrefab);
                    newItem.SetActive(true);
                    item = newItem.GetComponent<MoHunItem>();
                    moHunItemDir.Add(enumerator.Current.Key, item);
                }

                item.RefreshUI(enumerator.Current.Key, curMoHunVO, nextMoHunVO);
            }
        }
    }

    /// <summary>
    /// 设置战斗力
    /// </summary>
    protected void setZhanDouLi()
    {
        // Combat power is a weighted sum of the current level's attributes. Key 13 counts once,
        // keys 7 to 10 are divided by 0.25 (so times 4), and keys 3 to 6 are doubled. A missing
        // key adds 0. For example, key 13 = 100, key 7 = 10 and key 3 = 5 gives 100 + 40 + 10 =
        // 150, which is then truncated to an int.
        int zhanDouLi = 0;
        int curLevel = data.CurLevel;
        // A CurLevel of -1 means no state has arrived yet, so the label shows 0.
        if (curLevel >= 0)
        {
            MoHunVO curMoHunVO = data.moVoDir[curLevel];
            float physcAtkAdd = 0;
            float magicAtkAdd = 0;
            float moXingAdd = 0;
            float shengMingAdd = 0;
            float bgqAdd = 0;
            float mgqAdd = 0;
            float wgqAdd = 0;
            float hpAdd = 0;
            float mpAdd = 0;
            curMoHunVO.shuXingDir.TryGetValue(13, out physcAtkAdd);
            curMoHunVO.shuXingDir.TryGetValue(7, out magicAtkAdd);
            curMoHunVO.shuXingDir.TryGetValue(8, out moXingAdd);
            curMoHunVO.shuXingDir.TryGetValue(9, out shengMingAdd);
            curMoHunVO.shuXingDir.TryGetValue(10, out bgqAdd);
            curMoHunVO.shuXingDir.TryGetValue(3, out mgqAdd);
            curMoHunVO.shuXingDir.TryGetValue(4, out wgqAdd);
            curMoHunVO.shuXingDir.TryGetValue(5, out hpAdd);
            curMoHunVO.shuXingDir.TryGetValue(6, out mpAdd);
            //赋值
            zhanDouLi = (int)(physcAtkAdd + magicAtkAdd/0.25f + moXingAdd/0.25f + shengMingAdd/0.25f +
                        bgqAdd/0.25f + mgqAdd*2 + wgqAdd*2 + hpAdd*2 + mpAdd*2);
        }

        m_ZhanDou.text = zhanDouLi.ToString();
    }

    /// <summary>
    /// 获取该VIP等级的VIP数据
    /// </summary>
    /// <param name="vipLevel"></param>
    /// <returns></returns>
    VIPDetail GetVipDetailByVipLevel(int vipLevel)
    {
        // Returns the entry with the highest vipLevel that does not exceed the given level, or
        // null if every entry is higher. The entries need not be sorted. With entries 3, 6 and 9
        // and a VIP level of 7, it returns the entry for 6.
        VIPDetail modd = null;

        for (int i = 0; i < data.MoHun_VIP.Length; i++)
        {
            if (modd == null && data.MoHun_VIP[i].vipLevel <= vipLevel)
            {
                modd = data.MoHun_VIP[i];
            }

            // Replaces the current pick only with a higher entry that is still within the player's
            // level.
            if (modd != null && modd.vipLevel < data.MoHun_VIP[i].vipLevel && data.MoHun_VIP[i].vipLevel <= vipLevel)
            {
                modd = data.MoHun_VIP[i];
            }
        }

        return modd;
    }

    /// <summary>
    /// 最高等级时隐藏部分
    /// </summary>
    void UpLevelHandle()
    {
        // The last entry of moList counts as the top level. Only when CurLevel equals its ID are
        // the add markers and the down arrow hidden and the Max image shown.
        int maxLevel = data.moList.Count;
        if (data.CurLevel == data.moList[maxLevel - 1].ID)
        {
            DictionaryView<int, MoHunItem>.Enumerator enumerator = moHunItemDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.HideAddObj();
            }

            this.downObj.SetActive(false); //下箭头
            this.maxlevelObj.SetActive(true); //Max图片
        }
    }

    /// <summary>
    /// Shows the cost of the next level and the VIP discount text. At the top level it returns
    /// early and leaves the previous text in place.
    /// </summary>
    void RefreshDynamicUI()
    {
        MoHunVO nextMoHunVO = null;
        if (data.moVoDir.ContainsKey(data.CurLevel + 1))
        {
            nextMoHunVO = data.moVoDir[data.CurLevel + 1];
        }

        if (nextMoHunVO == null) return;

        VIPDetail vipDetail = GetVipDetailByVipLevel(Global.Data.roleData.VIPLevel);

        // Below the lowest VIP tier, the full cost is shown along with a note about the first
        // configured tier, MoHun_VIP[0].
        if (vipDetail == null)
        {
            m_FireCount.text = nextMoHunVO.CostQiFuJiFen.ToString();
            vipTipobj.text = "V" + data.MoHun_VIP[0].vipLevel + Localization.Get("STR_KEXIANGSHOU5087") + data.MoHun_VIP[0].vipCount + Localization.Get("STR_CI5088") + GetCNByFloat(data.MoHun_VIP[0].vipRate) + Localization.Get("STR_ZHEYOUHUI5089");
        }
        else
        {
            // Remaining discounts are the summed counts of all tiers up to the player's tier,
            // minus the discounts already used. With tiers (3, count 2) and (6, count 3), a VIP 6
            // player who has used 4 has 5 − 4 = 1 left.
            int surplus = GetVipCountByVipLevel(vipDetail.vipLevel) - data.fireData.VipSaleFireCount;

            // While discounts remain, the cost is multiplied by the rate, so 100 × 0.8 shows 80.
            // Otherwise the full cost is shown.
            m_FireCount.text = surplus > 0 ? string.Empty + nextMoHunVO.CostQiFuJiFen * vipDetail.vipRate : nextMoHunVO.CostQiFuJiFen.ToString();
            vipTipobj.text = "V" + vipDetail.vipLevel + Localization.Get("STR_MEIRI618") + GetCNByFloat(vipDetail.vipRate) + Localization.Get("STR_ZHE5090") + surplus + "/" + GetVipCountByVipLevel(vipDetail.vipLevel);
        }
    }

    /// <summary>
    /// 获取该VIP等级的折扣次数
    /// </summary>
    /// <param name="vipLevel"></param>
    /// <returns></returns>
    int GetVipCountByVipLevel(int vipLevel)
    {
        // Adds up vipCount over every tier at or below the given level, so the counts of higher
        // tiers stack on top of the lower ones.
        int vipCount = 0;
        for (int i = 0; i < data.MoHun_VIP.Length; i++)
        {
            VIPDetail vdd = data.MoHun_VIP[i];
            if (vdd.vipLevel <= vipLevel)
            {
                vipCount += vdd.vipCount;
            }
        }

        return vipCount;
    }

    /// <summary>
    /// 根据 0.xx 显示对应的汉字
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    string GetCNByFloat(float num)
    {
        // The rate is scaled by ten and truncated to pick a digit word, so 0.8 becomes 8. Results
        // outside 0 to 10 return an empty string.
        int temp = (int)(num * 10);

        string Cn = string.Empty;
        switch (temp)
        {
            case 0:
                Cn = Localization.Get("STR_LING2664");
                break;
            case 1:
                Cn = Localization.Get("STR_YI1988");
                break;
            case 2:
                Cn = Localization.Get("STR_ER1989");
                break;
            case 3:
                Cn = Localization.Get("STR_SAN1990");
                break;
            case 4:
                Cn = Localization.Get("STR_SI1991");
                break;
            case 5:
                Cn = Localization.Get("STR_WU1992");
                break;
            case 6:
                Cn = Localization.Get("STR_LIU1993");
                break;
            case 7:
                Cn = Localization.Get("STR_QI2665");
                break;
            case 8:
                Cn = Localization.Get("STR_BA2666");
                break;
            case 9:
                Cn = Localization.Get("STR_JIU2667");
                break;
            case 10:
                Cn = Localization.Get("STR_SHI2668");
                break;
            default:
                break;
        }

        return Cn;
    }
    #endregion
    #region 私有方法
    /// <summary>
    /// 重置信息
    /// </summary>
    private void Reset()
    {
        // Clears the shared data so the next Open starts from scratch, and calls Reset on every
        // existing row.
        if (data != null)
        {
            data = null;
        }
        if (moHunItemDir != null && moHunItemDir.Count > 0)
        {
            DictionaryView<int, MoHunItem>.Enumerator enumerator = moHunItemDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Reset();
            }
        }
    }
    #endregion
    #region 数据
    /// <summary>
    /// 加载静态数据
    /// </summary>
    /// <returns></returns>
    protected virtual void LoadStaticInfo()
    {
        // Keeps an existing data object if there is one and reloads the level tables into it.
        // moVoDir is indexed by level number in the refresh methods, and moList supplies the top
        // level.
        if (this.data == null)
        {
            data = new MoHunData();
        }

        data.moVoDir = ConfigVO<MoHunVO>.Instance.GetData();
        data.moList = ConfigVO<MoHunVO>.Instance.GetDataList();

        this.SetMoHunVIP();
    }

    /// <summary>
    /// 配置系统参数读取
    /// </summary>
    private void SetMoHunVIP()
    {
        // The parameter holds entries separated by ':', each written as "level,count,rate", for
        // example "3,2,0.8:6,3,0.7". A malformed entry makes int.Parse or float.Parse throw.
        string[] items = ConfigSystemParam.GetSystemParamByName("MoHun_VIP", true).Split(':');

        data.MoHun_VIP = new VIPDetail[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            VIPDetail detail = new VIPDetail();
            detail.vipLevel = int.Parse(items[i].Split(',')[0]);
            detail.vipCount = int.Parse(items[i].Split(',')[1]);
            detail.vipRate = float.Parse(items[i].Split(',')[2]);

            data.MoHun_VIP[i] = detail;
        }
    }

    /// <summary>
    /// State shared by every refresh: the level tables, the latest server update, the current level
    /// and the VIP tiers.
    /// </summary>
    public class MoHunData
    {
        /// <summary>
        /// 魔魂
        /// </summary>
        public DictionaryView<int, MoHunVO> moVoDir;

        /// <summary>
        /// 魔魂
        /// </summary>
        public ListView<MoHunVO> moList;

        /// <summary>
        /// 魔魂数据
        /// </summary>
        public MoHunFireLogicData fireData;

        /// <summary>
        /// Starts at -1, so the first server update always takes the level-change path.
        /// </summary>
        public int CurLevel = -1;

        /// <summary>
        /// Kept in the order of the config parameter; the VIP lookups scan the whole array, so the
        /// order does not matter to them.
        /// </summary>
        public VIPDetail[] MoHun_VIP;
    }

    /// <summary>
    /// One VIP tier: the minimum VIP level, how many discounted fires it adds, and the cost
    /// multiplier (for example 0.8).
    /// </summary>
    public class VIPDetail
    {
        /// <summary>
        /// vip等级
        /// </summary>
        public int vipLevel;

        /// <summary>
        /// 次数
        /// </summary>
        public int vipCount;

        /// <summary>
        /// 折扣
        /// </summary>
        public float vipRate;
    }
    #endregion
    #region 事件处理
    /// <summary>
    /// 点火按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickFire(GameObject go)
    {
        RequestMoHunFire();
    }

    /// <summary>
    /// 关于按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickAbout(GameObject go)
    {
        aboutTip.SetActive(true);
    }

    /// <summary>
    /// 关闭关于界面
    /// </summary>
    /// <param name="go"></param>
    void OnClickCloseAbout(GameObject go)
    {
        aboutTip.SetActive(false);
    }

    /// <summary>
    /// 魔魂数据变化
    /// </summary>
    /// <param name="logicData"></param>
    public void HandleMoHunData(MoHunFireLogicData logicData)
    {
        // Data may be null if an update arrives after Close, so it is recreated here without the
        // level tables.
        if (data == null)
        {
            data = new MoHunData();
        }

        // The power and role property update runs only when the level changes. A same-level
        // update replaces fireData and refreshes the static UI, so the progress bar follows the
        // latest points spent.
        if (logicData.MoHunLevel != data.CurLevel)
        {
            // The role's property is updated even before the UI has loaded, because this step
            // comes before the load check.
            Global.Data.roleData.MoHunFireProperty = new MohunProperty()
            {
                mohunlevel = logicData.MoHunLevel,
                costqifu = logicData.QiFuCost,
                vipsale_count = logicData.VipSaleFireCount
            };

            // ServerChangeCode runs once per instance, on the first level change.
            if (isFirst)
            {
                PlayZone.GetInstance().scene.ServerChangeCode(null);
                isFirst = false;
            }
            // Before the window's UI has loaded there are no labels to refresh.
            if (!isUILoadFinish)
            {
                // Returning here leaves CurLevel unchanged, so the first update after loading
                // still counts as a level change and refreshes fully.
                return;
            }
            // CurLevel and fireData must be set before setZhanDouLi and RefreshStaticUI, because
            // both read them.
            data.CurLevel = logicData.MoHunLevel;
            data.fireData = logicData;


            setZhanDouLi();
            RefreshStaticUI();
        }
        else
        {
            data.fireData = logicData;
            if (!isUILoadFinish)
            {
                return;
            }
            RefreshStaticUI();
        }

        // Runs on both paths unless an early return above skipped it.
        RefreshDynamicUI();
    }
    #endregion
}
