/*
 * A tip window for a personal boss copy that lists the copy's reward goods and marks the ones not
 * seen at lower difficulties. InitData must run first to look up the copy and boss records by ID.
 * Open then builds the reward and earlier-reward ID lists, and once the UI has loaded,
 * RefreshStaticUI draws the boss name sprite, the difficulty text and the reward icons. Opening
 * also stores a per-role PlayerPrefs flag that CanShow reads, so the tip counts as seen for that
 * role, copy and difficulty. Close clears the copy record, so InitData is needed again before the
 * next Open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class RiChangFuBenTipLogic : AldaRix.UIEngine.SelroRel
{
    #region 常量
    /// <summary>
    /// Sprite names chosen by boss ID range in RefreshStaticUI.
    /// </summary>
    const string KuLouWang = "KuLouWang";
    const string binghou = "binghou";
    const string follownvwang = "follownvwang";
    #endregion

    #region 私有变量
    /// <summary>
    /// Names of the child objects looked up in GetComponent.
    /// </summary>
    private const string nameSprite = "nameSprite";
    private const string nandu = "nandu";
    private const string AwardGrid = "AwardGrid";
    private const string diaoobj = "diaoobj";
    private const string newobj = "newobj";
    private const string bg = "bg";

    private UISprite m_nameSprite;
    private UILabel m_nandu;
    private UIGrid m_AwardGrid;
    private GameObject m_diaoobj;
    private GameObject m_newobj;
    private GameObject m_bg;
    private FuBenVO mapVo;
    private GeRenBossVO geRenVo;
    private string[] goodsIds;
    private List<int> lastGoodsIds;
    #endregion

    #region 接口
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FuBenTip;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        if (this.isOpen())
            this.Close();

        base.Open();
        this.LoadStaticInfo();

        this.OpenForm();
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        this.GetComponent();
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.RefreshStaticUI();
    }
    public override void Close()
    {
        this.Reset();

        base.Close();
    }
    #endregion

    #region 方法
    void GetComponent()
    {
        this.m_bg = GetGameObject(bg);
        this.m_diaoobj = GetGameObject(diaoobj);
        this.m_newobj = GetGameObject(newobj);
        this.m_nameSprite = GetSprite(nameSprite);
        this.m_nandu = GetLabel(nandu);
        this.m_AwardGrid = GetGrid(AwardGrid);

        // Clicking the background closes this tip window through the UI manager.
        UIEventListener.Get(m_bg).onClick = (GameObject s) => {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FuBenTip, false);
        };
    }

    //界面显示
    void RefreshStaticUI()
    {
        this.m_nandu.text = Localization.Get("STR_JIESUONANDU6005") + this.geRenVo.DifficultyTypeText;
        string spriteName = string.Empty;
        // Each boss has four consecutive IDs; for example, 101103 falls in 101101–101104 and gets
        // follownvwang. IDs in the later ranges, or outside every range, leave spriteName empty.
        if (this.geRenVo.ID >= 100101 && this.geRenVo.ID <= 100104)
            spriteName = KuLouWang;
        else if (this.geRenVo.ID >= 101101 && this.geRenVo.ID <= 101104)
            spriteName = follownvwang;
        else if (this.geRenVo.ID >= 102101 && this.geRenVo.ID <= 102104)
            spriteName = binghou;
        else if (this.geRenVo.ID >= 103101 && this.geRenVo.ID <= 103104) { }
        else if (this.geRenVo.ID >= 104101 && this.geRenVo.ID <= 104104) { }
        else if (this.geRenVo.ID >= 105101 && this.geRenVo.ID <= 105104) { }
        else if (this.geRenVo.ID >= 106101 && this.geRenVo.ID <= 106104) { }
        else if (this.geRenVo.ID >= 107101 && this.geRenVo.ID <= 107104) { }
        else if (this.geRenVo.ID >= 108101 && this.geRenVo.ID <= 108104) { }
        else if (this.geRenVo.ID >= 109101 && this.geRenVo.ID <= 109104) { }

        this.m_nameSprite.spriteName = spriteName;

        // The grid is cleared before the early return, so icons from an earlier copy do not remain
        // when this one has no rewards.
        m_AwardGrid.ClearListBox();
        if (this.goodsIds == null || this.goodsIds.Length <= 0)
            return;

        for (int i = 0; i < this.goodsIds.Length; i++)
        {
            GoodIcon goodsItem = AddGoodsObj(int.Parse(this.goodsIds[i]));
            // Marks are drawn only when some lower difficulty has rewards, so no icon at the
            // lowest difficulty gets a mark. For example, rewards 1|2|5 against earlier rewards
            // 1|2 put the new mark on 5 at offset (26,17) and a centered diaoobj mark on 1 and 2.
            if (this.lastGoodsIds != null && this.lastGoodsIds.Count > 0)
            {
                GameObject markObj = null;
                if (!this.lastGoodsIds.Contains(int.Parse(this.goodsIds[i])))
                {
                    markObj = GameObject.Instantiate(this.m_newobj, Vector3.zero, Quaternion.identity) as GameObject;
                    markObj.transform.parent = goodsItem.transform;
                    markObj.transform.localPosition = new Vector3(26, 17, 0);
                }
                else
                {
                    markObj = GameObject.Instantiate(this.m_diaoobj, Vector3.zero, Quaternion.identity) as GameObject;
                    markObj.transform.parent = goodsItem.transform;
                    markObj.transform.localPosition = Vector3.zero;
                }
                
                // The scale is reset after reparenting so the mark keeps its own size on the icon.
                markObj.transform.localScale = Vector3.one;
                markObj.SetActive(true);
            }
        }
        m_AwardGrid.Reposition();
    }

    GoodIcon AddGoodsObj(int goodId)
    {
        var IconItme = U3DUtils.NEW<GoodIcon>(GoodIcon.Path, false);

        IconItme.SetIconParent(m_AwardGrid.transform);
        // The GoodsData carries only the ID, and the tap handler captures this same instance to
        // show its goods tip.
        GoodsData gd = new GoodsData();
        gd.GoodsID = goodId;
        IconItme.goodsData = gd;

        IconItme.OnMouseButtonUp = (GameObject s) =>
        {
            TMTools.ShowTip(IconItme, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd, true);
        };

        return IconItme;
    }

    /// <summary>
    /// 重置
    /// </summary>
    void Reset()
    {
        this.mapVo = null;
    }

    void LoadStaticInfo()
    {
        // Does nothing unless InitData has set mapVo since the last Close.
        if (this.mapVo == null) return;

        this.goodsIds = this.mapVo.RewardGoods.Split('|');
        this.lastGoodsIds = new List<int>();
        DictionaryView<int, GeRenBossVO> dic = GeRenBossVO.GetBossDifficultyCopy(this.mapVo.ID);
        int currentDifficulty = GeRenBossVO.GetBossData(this.mapVo.ID).DifficultyType;
        // Stores 1 under RoleID|copyID|difficulty; for example, role 7, copy 3 and difficulty 2
        // give the key "7|3|2", after which CanShow returns false for that combination.
        PlayerPrefs.SetInt(Global.Data.RoleID + "|" + this.mapVo.ID + "|" + currentDifficulty, 1);
        foreach (var item in dic)
        {
            // Only difficulties below the current one contribute. Their reward IDs are merged
            // without duplicates, and each segment of RewardGoods must parse as an int.
            if (item.Key >= currentDifficulty) continue;
            FuBenVO lastItem = FuBenVO.GetFuBenVOById(item.Value.FuBenID);
            if (lastItem != null)
            {
                string[] lastGoods = lastItem.RewardGoods.Split('|');
                foreach (var i in lastGoods)
                {
                    int id = int.Parse(i);
                    if(!this.lastGoodsIds.Contains(id))
                        this.lastGoodsIds.Add(id);
                }
            }
        }
    }
    #endregion

    #region 公有方法
    public void InitData(int copyId)
    {
        this.mapVo = FuBenVO.GetFuBenVOById(copyId);
        this.geRenVo = GeRenBossVO.GetBossData(copyId);
    }

    public static bool CanShow(int fubenId, int difficulty)
    { 
        string key = Global.Data.RoleID + "|" + fubenId + "|" + difficulty;
        int show = PlayerPrefs.GetInt(key, 0);
        // Returns true while no flag is stored for this role, copy and difficulty, because a
        // missing key reads as 0.
        return show == 0;
    }
    #endregion
}
