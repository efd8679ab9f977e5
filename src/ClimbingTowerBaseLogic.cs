/*
 * Drives a tower-climbing screen that shows the next floor to fight, a small stack of floor
 * buttons above it, that floor's rewards and help text, and buttons to challenge or sweep. Open
 * loads the prefab, InitializeComponent binds its widgets, and OnUILoadFinish reads the tower
 * record and progress for CurrentTowerType() before handing the passed-layer and used-sweep counts
 * to InitAllData. InitAllData works out the fight layer, finds its activity, fills the info
 * labels, rebuilds the floor list, selects the current floor through SetChooseItem and swaps the
 * tower background. The click handlers then read the shared state it leaves behind:
 * _currentFightLayer, _myCurrentLayer, _curFightActivityAllVO, chooseItemObj and m_InfoStrDic.
 * Subclasses supply the tower type, prefab, ID groups, image URLs and item offset.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;
using AldaRix.UIEngine;

public abstract class ClimbingTowerBaseLogic : SelroRel
{
  /// <summary>
  /// Child object names looked up in the loaded prefab; note that the BtnTeamList object is bound
  /// to m_BtnStartFight.
  /// </summary>
  protected const string n_NameLb = "NameLb";
  protected const string n_NameSubLb = "NameSubLb";
  protected const string n_DescLb = "DescLb";
  protected const string n_BtnHint = "BtnHint";
  protected const string n_InfoGrid = "InfoGrid";
  protected const string n_RewardGrid = "RewardGrid";
  protected const string n_HelpLb = "HelpLb";
  protected const string n_Collider = "Collider";
  protected const string n_HelpPanel = "HelpPanel";
  protected const string n_ActivityPanel = "ActivityPanel";
  protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
  protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
  protected const string DiffcultItem = "DiffcultItem";
  protected const string Grid = "Grid";
  protected const string BtnTeamList = "BtnTeamList";
  protected const string BtnSaoDang = "BtnSaoDang";
  protected const string Num0 = "Num0";
  protected const string Num1 = "Num1";

  protected UILabel m_NameLb;
  protected UILabel m_NameSubLb;
  protected UILabel m_DescLb;
  protected TMButton m_BtnHint;
  protected GameObject m_InfoGrid;
  protected UIGrid m_RewardGrid;
  protected UILabel m_HelpLb;
  protected TMButton m_Collider;
  protected GameObject m_HelpPanel;
  protected GameObject m_ActivityPanel;
  protected UITexture m_HelpBlurTex;
  protected Transform m_InfoGridTrans;
  protected UISprite m_ActivityLeftTimeSp;
  protected UILabel m_ActivityLeftTimeLb;
  protected GameObject m_DiffcultItem;
  protected UIGrid m_Grid;
  protected TMButton m_BtnStartFight;
  protected TMButton m_BtnSaoDang;
  protected GameObject towerTop;
  protected GameObject towerBG;
  protected GameObject goTowerTopEffect;

  protected ListView<ActivityAllVO> m_ActivityAllVo;
  protected ActivityAllVO _curFightActivityAllVO = null;
  /// <summary>
  /// Number of layers already passed, clamped by InitAllData to 0..MaxLayer.
  /// </summary>
  protected int _myCurrentLayer;
  /// <summary>
  /// One-based layer to fight next, which is passed layers plus one, capped at MaxLayer.
  /// </summary>
  protected int _currentFightLayer;
  /// <summary>
  /// Sweeps left, computed as totalSweepNum minus sweeps used; it can go negative, and every check
  /// treats a value of 0 or less as none left.
  /// </summary>
  protected int _reminSweepNum;
  /// <summary>
  /// InitAllData resets this to 0, so sweeping is allowed once at least one layer is passed and
  /// sweeps remain.
  /// </summary>
  protected int _limitSweepNum;
  protected bool _isPassed;
  /// <summary>
  /// Group size: (fight layer - 1) / _max picks the ID group passed to GetClimbingTowerFuBenID, and
  /// also sets the position within the group.
  /// </summary>
  protected int _max = 5;

  protected ClimbingTowerVO currentClimbingTowerVO = null;
  protected ClimbingTowerData currentClimbingTowerData = null;

  /// <summary>
  /// Holds the last dictionary given to SetInfoData (the same reference, not a copy), so
  /// OnSaoDangOver can rewrite key 4 and redisplay all lines.
  /// </summary>
  protected Dictionary<int, string> m_InfoStrDic = new Dictionary<int, string>();

  /// <summary>
  /// Floor item currently highlighted; its name has the form "layer|mapId", which SetChooseItem and
  /// EnterFuBen split apart.
  /// </summary>
  protected GameObject chooseItemObj = null;
  protected GameObject blurObj = null;
  /// <summary>
  /// When true, OnBtnHintClick rebuilds the blur texture even if one already exists.
  /// </summary>
  protected bool forceUpdate = false;

  protected const string ChooseState = "ChooseState";

  protected abstract string MaxLayerNetImageURL
  {
    get;
  }

  protected abstract string NormalLayerNetImageURL
  {
    get;
  }

  public abstract int CurrentTowerType();
  public abstract ActivityTeamType CurrentActivityTeamType();

  public override E_UIWindow_Level UIWindowLevel()
  {
    return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
  }

  /// <summary>
  /// Set at the end of Open and cleared in Close, so it is null whenever no tower screen is open.
  /// </summary>
  private static ClimbingTowerBaseLogic _instance;

  public static ClimbingTowerBaseLogic Instance
  {
    get
    {
      return _instance;
    }
  }

  public override void Open()
  {
    m_bIsFullScreenUI = true;
    // Closing first makes a second Open rebuild the screen from scratch rather than stacking on
    // the open one.
    if (isOpen())
      Close();
    base.Open();
    PublicTopUILogic instance = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
    if (instance != null && instance.isOpen())
      instance.ShowTopUI(true);
    LoadUIByPath(GetUIPrefabName());
    OpenForm();
    _instance = this;
  }

  public abstract string GetUIPrefabName();

  //根据组别获取挑战的任务编号数组  0：第几组  1：开始任务编号  2：结束任务编号
  public abstract string[] GetClimbingTowerFuBenID(int groupIndex);

  public abstract int CurrentGongNengIDs();

  /// <summary>
  /// The hint button is null-checked, but the info grid, collider and the activity-panel buttons
  /// are used directly, so the prefab must contain them.
  /// </summary>
  protected override void InitializeComponent(bool bSuccess)
  {
    m_NameLb = GetLabel(n_NameLb);
    m_NameSubLb = GetLabel(n_NameSubLb);
    m_DescLb = GetLabel(n_DescLb);
    m_BtnHint = GetTMButton(n_BtnHint);
    if (m_BtnHint != null)
      m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
    m_InfoGrid = GetGameObject(n_InfoGrid);
    m_RewardGrid = GetGrid(n_RewardGrid);
    m_InfoGridTrans = m_InfoGrid.transform;
    m_HelpLb = GetLabel(n_HelpLb);
    m_Collider = GetTMButton(n_Collider);
    m_Collider.MouseLeftButtonUp = OnColliderClick;
    m_Collider.isMU2Normal = false;
    m_Collider.UsePressedColor = false;
    m_Collider.target.alpha = 3f / 255;
    m_HelpPanel = GetGameObject(n_HelpPanel);
    m_ActivityPanel = GetGameObject(n_ActivityPanel);
    m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
    m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
    m_DiffcultItem = GetGameObject(DiffcultItem, m_ActivityPanel);
    m_Grid = GetGrid(Grid, m_ActivityPanel);
    m_BtnStartFight = GetTMButton(BtnTeamList, m_ActivityPanel);
    m_BtnStartFight.MouseLeftButtonUp = OnTiaoZhanBtnClick;
    m_BtnSaoDang = GetTMButton(BtnSaoDang, m_ActivityPanel);
    m_BtnSaoDang.MouseLeftButtonUp = OnSaoDangBtnClick;
    goTowerTopEffect = GetGameObject("ShengTianTaBaoShi_effect");
    towerTop = GetGameObject("TowerTop");
    towerBG = GetGameObject("TowerBG");
  }

  // 子类需增加的数据在这里添加
  protected override void OnUILoadFinish(bool bSuccess)
  {
    var towerType = CurrentTowerType();
    //从配置表中，获得当前的层级信息
    currentClimbingTowerData = ClimbingTowerDataManager.GetClimbingTowerDataByType(towerType);
    m_ActivityAllVo = ActivityShowUIBaseLogic.GetVoData(CurrentActivityTeamType());
    currentClimbingTowerVO = ClimbingTowerDataManager.GetClimbingTowerVOByType(towerType);
    // With no progress record, the screen starts as if no layer were passed and no sweep used.
    if (currentClimbingTowerData != null)
    {
      InitAllData(currentClimbingTowerData.passLayerCount, currentClimbingTowerData.sweepTimes);
    }
    else
    {
      InitAllData(0, 0);
    }
  }

  /// <summary>
  /// Appends one icon per goods entry to m_RewardGrid without clearing it; SetChooseItem clears the
  /// grid first, then calls this twice (normal rewards, then first-clear rewards) so both sets
  /// share the grid.
  /// </summary>
  private void CrreateRewardGoods(List<GoodsData> _list)
  {
    for (int i = 0; i < _list.Count; i++)
    {
      GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
      goodsIcon.goodsData = _list[i];
      goodsIcon.SetPartent(m_RewardGrid.transform);
      goodsIcon.TipType = 1;
      goodsIcon.OnMouseButtonUp = (UIEventListener.VoidDelegate)delegate (GameObject s)
      {
        // Turns the main camera back on, if there is one, before the goods tip is shown.
        if (Global.MainCamera != null)
        {
          Global.MainCamera.enabled = true;
        }
        TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
        return;
      };
      goodsIcon.EnhanceLevel.gameObject.SetActive(false);
    }
    m_RewardGrid.cellWidth = 87f;
    m_RewardGrid.repositionNow = true;
  }

  //首通奖励
  public void AddFirstRewardGoods(string goodsStr, bool isFirst = false)
  {
    List<GoodsData> _list = UIHelper.ParseRewardGoodsListBeautifu2(goodsStr, isFirst ? GoodsIcon.GoodsFlagType.ShouTong : GoodsIcon.GoodsFlagType.None);
    CrreateRewardGoods(_list);
  }

  //节点上的层级显示
  public void InitAllData(int currentLayer, int saodangNum)
  {
    //服务器发过来的数值很不靠谱，这里进行判断
    if (currentLayer < 0)
    {
      currentLayer = 0;
    }
    else if (currentLayer > MaxLayer)
    {
      currentLayer = MaxLayer;
    }
    //显示要打第几层
    _currentFightLayer = currentLayer + 1;
    if (_currentFightLayer > MaxLayer)
    {
      _currentFightLayer = MaxLayer;
    }
    //通关过面板的按钮状态
    _isPassed = currentLayer >= MaxLayer;
    _myCurrentLayer = currentLayer;
    // For example, SweepTimes 3 with 1 used leaves 2; with 4 used it leaves -1, which counts as
    // none.
    _reminSweepNum = totalSweepNum - saodangNum;
    if (_isPassed)
    {
      m_BtnStartFight.Label.text = Localization.Get("STR_YITONGGUAN5182");
      m_BtnStartFight.isEnabled = false;
    }
    else
    {
      m_BtnStartFight.Label.text = Localization.Get("STR_TIAOZHAN74");
      m_BtnStartFight.isEnabled = true;
    }
    //当前层数
    _limitSweepNum = 0;
    UpdateSaoDangBtnState();
    //获取之前跟策划商量的ID组，根据一定的规则，显示需要的游戏组
    string[] ids = GetClimbingTowerFuBenID((this._currentFightLayer - 1) / this._max);
    if (ids == null)
      return;
    //找出对应地图  得到开始地图ID 和 结束地图ID
    int startFuBenID = LibExt.SafeToInt32(ids[1], 0);
    int endFuBenID = LibExt.SafeToInt32(ids[2], 0);
    //当前是第几个组
    int currIdx = int.Parse(ids[0]) - 1;
    //当前组内的序号，从1开始
    int startIdx = 1;
    //从配置里获取活动列表
    for (int i = 0; i < m_ActivityAllVo.Count; i++)
    {
      if ((int)m_ActivityAllVo[i].HuoDongMap >= startFuBenID && (int)m_ActivityAllVo[i].HuoDongMap <= endFuBenID)
      {
        if (this._currentFightLayer == (currIdx * this._max) + startIdx)
        {
          _curFightActivityAllVO = m_ActivityAllVo[i];
          break;
        }
        startIdx++;
      }
    }

    // With no activity for the layer, the info lines, floor list, selection and background are all
    // left unchanged.
    if (_curFightActivityAllVO == null)
    {
      return;
    }

    // SetInfoData shows these lines in the dictionary's enumeration order. Key 4 is also rewritten
    // after a sweep; its count turns from white to red once no sweeps remain.
    Dictionary<int, string> dictionary = new Dictionary<int, string>();
    dictionary.Add(0, Localization.Get("STR_JINRUDENGJI5218") + Global.SetLevel(_curFightActivityAllVO.MinLevel) + Localization.Get("STR_YISHANG291"));
    dictionary.Add(1, Localization.Get("STR_HUODONGSHIJIAN5219") + _curFightActivityAllVO.HuoDongTime.ToString());
    dictionary.Add(2, Localization.Get("STR_HUODONGRENSHU5220") + _curFightActivityAllVO.HuoDongNum.ToString());
    dictionary.Add(3, Localization.Get("STR_WODEJILU5285") + currentLayer.ToString() + Localization.Get("STR_CENG5286"));
    dictionary.Add(4, Localization.Get("STR_SAODANGCISHU5287") + (_reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]") + saodangNum + "/" + totalSweepNum);
    SetInfoData(dictionary);
    m_NameSubLb.text = string.Format(Localization.Get("STR_DICENG5456"), _currentFightLayer);

    // The optional "boss" texture is drawn one depth above the NumNow label. Its visibility comes
    // from the entry at index fight layer - 1 of the full activity list, which treats the list
    // index as the layer number.
    GameObject gameObject = this.GetGameObject("boss");
    UILabel label = this.GetLabel("NumNow");
    if (label != null)
    {
      if (_currentFightLayer > 0)
        label.text = _currentFightLayer.ToString();
      else
        label.text = "1";
    }
    if (gameObject != null)
    {
      UITexture component = gameObject.GetComponent<UITexture>();
      if (component != null)
      {
        component.depth = label.depth + 1;
      }
      ActivityAllVO data = m_ActivityAllVo[ _currentFightLayer - 1];
      if (data != null)
      {
        gameObject.SetActive(data.BossId != -1);
      }
      else
      {
        gameObject.SetActive(false);
      }
    }

    // Hides every pooled item first; only the ones reused by the loop below become visible again.
    for (int j = 0; j < m_Grid.transform.childCount; j++)
    {
      m_Grid.transform.GetChild(j).gameObject.SetActive(false);
    }
    //优化ngui物体数量，从当前层向上+4
    int distanceTop = 4;
    int bottomFuben = _currentFightLayer;
    int topFuben = bottomFuben + distanceTop;
    bool isLastFuben = false;

    if (topFuben >= m_ActivityAllVo.Count)
    {
      topFuben = m_ActivityAllVo.Count;
      isLastFuben = true;
    }
    bool isCurrentFuben = false;//当前层是否为最高层
    // True only when the fight layer is the last entry of the activity list, which selects the
    // max-layer background below.
    if (_currentFightLayer == m_ActivityAllVo.Count)
    {
      isCurrentFuben = true;
    }

    int counter = 0;
    // Runs from the top floor down, so pool child 0 holds the highest floor shown; the tower-top
    // placement below relies on this.
    for (int j = topFuben; j >= bottomFuben; j--)
    {
      GameObject item = ItemObjPool(counter);
      item.GetComponent<BoxCollider>().enabled = true;
      item.name = j.ToString() + "|" + m_ActivityAllVo[j - 1].HuoDongMap.ToString();
      item.SetActive(true);
      var floorLabel = GetLabel(Num1, item);
      var boss = GetSprite("Boss", item);
      floorLabel.text = j.ToString();
      //设置当前关卡文本的层级比当前关卡背景大，比当前关卡的上一层级的背景小
      if(j==bottomFuben || j > bottomFuben + 1)
      {
        floorLabel.depth = 6;
      }
      else
      {
        floorLabel.depth = 11;
      }
      var bg = GetUITexture("Bg", item);
      if (bg != null)
      {
        // The background is shown only on floors more than StartIdxOffset() above the fight layer.
        bg.gameObject.SetActive(j > bottomFuben + StartIdxOffset());
      }
      var sp = boss.transform.Find("Sprite").GetComponent<UITexture>();
      if (sp != null)
      {
        //设置boss层级比关卡文本层级大
        sp.depth = floorLabel.depth + 1;
      }
      if (m_ActivityAllVo[j - 1].BossId != -1)
      {
        boss.gameObject.SetActive(true);
      }
      else
      {
        boss.gameObject.SetActive(false);
      }
      // This looks up the ChooseState sprite on chooseItemObj rather than on item. Because the
      // loop runs top-down, the sprite name from the last iteration, for the fight floor's boss
      // flag, is the one left set.
      var choose = GetSprite(ChooseState, chooseItemObj);
      if (choose != null)
      {
        if (m_ActivityAllVo[j - 1].BossId != -1)
        {
          //打BOSS关卡为红色
          choose.spriteName = "PaTa_BOSSBG01";
        }
        else
        {
          choose.spriteName = "PaTa_BG01";
        }
        choose.MakePixelPerfect();
      }
      // Assigning onClick replaces any earlier handler, so reused pool items do not stack click
      // handlers.
      UIEventListener.Get(item).onClick = new UIEventListener.VoidDelegate(ClickItemObj);
      counter++;
    }
    // The previous choice is cleared first, so SetChooseItem always rebuilds the description and
    // rewards here.
    if (chooseItemObj != null)
    {
      var lastChoose = GetSprite(ChooseState, chooseItemObj);
      if (lastChoose != null)
        lastChoose.gameObject.SetActive(false);
      chooseItemObj = null;
    }
    SetChooseItem(_currentFightLayer);
    // Repositions only after the visible items are named and activated, so the grid lays out the
    // current set.
    m_Grid.Reposition();

    //高层特殊处理
    ShowNetImage showNetImage = null;
    Transform shengtiantaEffect = null;
    if (towerBG != null)
    {
      towerBG.SetActive(true);
      showNetImage = towerBG.GetComponent<ShowNetImage>();
      showNetImage.AutoResize = true;
      shengtiantaEffect = showNetImage.transform.Find("ShengTianTa_effect");
    }
    //towerBG 图片的默认位置
    Vector3 towerBGDefaultPos = Vector3.zero;
    if(showNetImage != null)
    {
      towerBGDefaultPos = showNetImage.transform.localPosition;
    }
    //满层和未满层图片的区分
    if (isCurrentFuben)
    {
      if (showNetImage != null)
      {
        showNetImage.URL = MaxLayerNetImageURL;
        showNetImage.transform.localPosition = new Vector3(towerBGDefaultPos.x, -54.7f, towerBGDefaultPos.z);
      }
      //满层显示的背光和宝石特效
      Vector3 shengtiantaEffectDefaultPos = Vector3.zero;
      if (shengtiantaEffect != null)
      {
        shengtiantaEffectDefaultPos = shengtiantaEffect.transform.localPosition;
      }
      if (shengtiantaEffect != null)
      {
        shengtiantaEffect.transform.localPosition = new Vector3(shengtiantaEffectDefaultPos.x, 48.2f, shengtiantaEffectDefaultPos.z);
      }
      // In the max-layer case the gem effect is reparented under the background so it moves with
      // it.
      if (goTowerTopEffect != null && towerBG != null)
      {
        goTowerTopEffect.transform.parent = towerBG.transform;
        goTowerTopEffect.transform.localPosition = new Vector3(-266.5f, -2.9f, 0);
      }
    }
    else
    {
      if (showNetImage != null)
      {
        showNetImage.URL = NormalLayerNetImageURL;
        showNetImage.transform.localPosition = new Vector3(towerBGDefaultPos.x, -136f, towerBGDefaultPos.z);
      }
      //只有一层并且是未满层的时候 也要显示
      if (isLastFuben)
      {
        if (towerTop != null)
        {
          towerTop.SetActive(true);
          towerTop.transform.parent = (this.m_Grid.transform).parent;
          Transform towerTopSp = towerTop.transform.Find("TowerTopSprite");
          if (towerTopSp != null)
          {
            UITexture towerTopSpTex = towerTopSp.GetComponent<UITexture>();
            if (towerTopSpTex != null)
            {
              towerTopSpTex.depth = 6;
            }
          }
          Vector3 gridPos = this.m_Grid.transform.localPosition + this.m_Grid.transform.GetChild(0).localPosition;
          towerTop.transform.localPosition = new Vector3(gridPos.x, gridPos.y + 88.5f , gridPos.z);
        }
      }
    }
  }

  public void OnSaoDangOver(int saodangNum)
  {
    _reminSweepNum = totalSweepNum - saodangNum;
    UpdateSaoDangBtnState();
    this.m_InfoStrDic[4] = Localization.Get("STR_SAODANGCISHU5287") + (this._reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]") + saodangNum + "/" + this.totalSweepNum;
    this.SetInfoData(this.m_InfoStrDic);
  }

  /// <summary>
  /// The sweep button needs at least one passed layer above _limitSweepNum and at least one
  /// remaining sweep.
  /// </summary>
  protected void UpdateSaoDangBtnState()
  {
    if (_myCurrentLayer > _limitSweepNum && _reminSweepNum > 0)
    {
      m_BtnSaoDang.isEnabled = true;
    }
    else
    {
      m_BtnSaoDang.isEnabled = false;
    }
  }

  /// <summary>
  /// Only the item named with the current fight layer can be selected; higher floors hint that
  /// earlier floors must be cleared, and lower floors hint that they are already cleared.
  /// </summary>
  public void ClickItemObj(GameObject obj)
  {
    int currentChooseItemId = 0;
    string[] stringInfo = obj.name.Split('|');

    currentChooseItemId = int.Parse(stringInfo[0]);
    if (_currentFightLayer == currentChooseItemId)
    {
      SetChooseItem(int.Parse(obj.name.Split('|')[0]));
    }
    else if (currentChooseItemId > _currentFightLayer)
    {
      Super.HintMainText(Localization.Get("STR_QINGTONGGUANQIANZHICENG5288"));
    }
    else
    {
      Super.HintMainText(Localization.Get("STR_YITONGGUANGAICENG5289"));
    }
  }

  /// <summary>
  /// Hides all info labels, then fills the first N children in enumeration order. A null dictionary
  /// leaves every label hidden, and more entries than labels logs an error and shows nothing.
  /// </summary>
  public void SetInfoData(Dictionary<int, string> infoList)
  {
    m_InfoStrDic = infoList;
    NGUITools.SetActiveChildren(m_InfoGrid.gameObject, false);
    if (infoList == null)
      return;
    if (infoList.Count > m_InfoGridTrans.childCount)
    {
      Debug.LogError("显示信息的条数也太多了，放不下了。");
      return;
    }
    int i = 0;
    foreach (KeyValuePair<int, string> pair in infoList)
    {
      UILabel component = m_InfoGridTrans.GetChild(i).GetComponent<UILabel>();
      component.text = pair.Value;
      component.gameObject.SetActive(true);
      ++i;
    }
  }

  /// <summary>
  /// Returns early if the same floor is already selected, which is why InitAllData clears
  /// chooseItemObj before calling it. The name, description and rewards always come from
  /// _curFightActivityAllVO, not from the chosen item.
  /// </summary>
  public void SetChooseItem(int chooseItemId)
  {
    if (chooseItemObj != null && chooseItemObj.name.Split('|')[0] == chooseItemId.ToString())
    {
      return;
    }

    //恢复上一次点击的颜色
    if (chooseItemObj != null)
    {
      var sp = GetSprite(ChooseState, chooseItemObj);
      if (sp != null)
      {
        sp.gameObject.SetActive(false);
      }
    }

    for (int t = 0; t < m_Grid.transform.childCount; t++)
    {
      // The loop stops only when the matching item has a ChooseState sprite; a match without one
      // still becomes chooseItemObj, but the search continues.
      if (m_Grid.transform.GetChild(t) != null && m_Grid.transform.GetChild(t).gameObject.name.Split('|')[0] == chooseItemId.ToString())
      {
        chooseItemObj = m_Grid.transform.GetChild(t).gameObject;
        var sp = GetSprite(ChooseState, chooseItemObj);
        if (sp != null)
        {
          sp.gameObject.SetActive(true);
          break;
        }
      }
    }

    if (_curFightActivityAllVO != null)
    {
      //显示当前地图描述信息
      m_NameLb.text = _curFightActivityAllVO.HuoDongName;
      try
      {
        // The description is a format string whose {0} becomes a line break. A malformed template
        // throws, and the catch logs it and leaves the previous text in place.
        m_DescLb.text = string.Format(_curFightActivityAllVO.HuoDongDes, "\n");
      }
      catch (Exception)
      {
        Debug.LogError("ActivityAll.xml 表格 HuoDongDes配置错误");
      }
      //奖励物品显示刷新
      m_RewardGrid.Clear();
      List<GoodsData> _list = UIHelper.ParseRewardGoodsListBeautifu(_curFightActivityAllVO.AwardGoods, true);
      if (_list != null && _list.Count > 0)
      {
        CrreateRewardGoods(_list);
      }
      //说明按钮描述信息刷新
      string helpString = _curFightActivityAllVO.Explain.Replace("\\n", "\n");
      m_HelpLb.text = helpString;
      //有说明时才显示说明按钮
      m_BtnHint.gameObject.SetActive(!string.IsNullOrEmpty(helpString));
      //挑战按钮是否可点
      if (!_isPassed)
      {
        if (_curFightActivityAllVO.MinLevel > Global.Data.roleData.Level)
          m_BtnStartFight.isEnabled = false;
        else
          m_BtnStartFight.isEnabled = true;
      }
      //首通奖励
      //取得当前地图所在的层数
      int currentClimbingTowerMapId = ClimbingTowerDataManager.GetStepByID(_curFightActivityAllVO.HuoDongMap);
      //该层数>=我已通关的层数
      if (currentClimbingTowerMapId >= _myCurrentLayer && !_isPassed)
      {
        FubenMapVO fubenMapVO = ConfigVO<FubenMapVO>.Instance.GetData(_curFightActivityAllVO.HuoDongMap);
        if (fubenMapVO != null)
        {
          //有Boss有首通奖励
          List<GoodsData> _list2 = UIHelper.ParseRewardGoodsListBeautifu2(fubenMapVO.FirstGoodsID, GoodsIcon.GoodsFlagType.ShouTong);
          CrreateRewardGoods(_list2);
        }
      }
    }
  }

  /// <summary>
  /// Refuses the challenge when the function is forbidden, the player is on a cross-server map, or
  /// the current scene is not a normal one, and otherwise enters the dungeon.
  /// </summary>
  public void OnTiaoZhanBtnClick(GameObject go)
  {
    if (Global.IsForbidFun(CurrentGongNengIDs()))
      return;
    //保底不能显示跨服界面
    if (Global.isKuaFuMap(-1))
    {
      Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
      return;
    }
    if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Normal)
    {
      Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUNENG5276"));
      return;
    }
    EnterFuBen();
  }
  /// <summary>
  /// Reads the map ID from the selected item's name and rechecks the level; it shows a network
  /// wait, then requests entry. With nothing selected it does nothing.
  /// </summary>
  private void EnterFuBen()
  {
    if (chooseItemObj != null)
    {
      ActivityAllVO huoDongMap = ActivityAllVO.GetDataByHuoDongMap(int.Parse(chooseItemObj.name.Split('|')[1]));
      if (huoDongMap != null)
      {
        if (huoDongMap.MinLevel <= Global.Data.roleData.Level)
        {
          Super.ShowNetWaiting(string.Empty);
          GameInstance.Game.SpriteEnterFuBen(huoDongMap.HuoDongMap);
        }
        else
        {
          Super.HintMainText(Localization.Get("STR_DENGJIBUZU5278"));
        }
      }
    }
  }

  /// <summary>
  /// Returns 0 when no tower record is loaded.
  /// </summary>
  public virtual int SweepCostGold
  {
    get
    {
      int sweepCost = 0;
      if (currentClimbingTowerVO != null)
      {
        sweepCost = currentClimbingTowerVO.SweepCostGold;
      }
      return sweepCost;
    }
  }


  /// <summary>
  /// The confirm text receives the currency text, the cost, the literal 1 and the passed-layer
  /// count. Gold is checked only when the player confirms: too little Money1 opens the gold guide,
  /// otherwise the sweep command is sent for this tower type.
  /// </summary>
  public void OnSaoDangBtnClick(GameObject go)
  {
    if (Global.IsForbidFun(CurrentGongNengIDs()))
      return;
    if (Global.isKuaFuMap(-1))
    {
      Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
      return;
    }
    if (_reminSweepNum <= 0)
    {
      Super.HintMainText(Localization.Get("STR_SAODANGCISHUBUZU5279"));
      return;
    }
    string currencyText = Localization.Get("STR_Common_Gold");
    ISymbolParamParser symbolParamParser;
    // Replaces the localized gold name with the currency symbol's encoding when a parser is
    // registered.
    if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out symbolParamParser))
      currencyText = symbolParamParser.Encode(new object[] { 1, 1 });
    TMUITool.MessageBox(string.Format(Localization.Get("STR_QUERENXIAOHAOSAODANG5280"), currencyText, SweepCostGold, 1, _myCurrentLayer), (e) =>
   {
     if (SweepCostGold > Global.Data.roleData.Money1)
     {
       Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
     }
     else
     {
       GameInstance.Game.Send_CMD_SPR_TOWER_SWEEP(CurrentTowerType());
     }
   }, null, string.Empty, string.Empty);
  }

  /// <summary>
  /// Creates the blur object and its texture once, under the help panel. A new blurred background
  /// is fetched when none is set or forceUpdate is true, releasing the old one first, and it is
  /// sized to the first UIRoot's manual size.
  /// </summary>
  protected void OnBtnHintClick(GameObject go)
  {
    m_HelpPanel.SetActive(true);

    if (! blurObj)
    {
      blurObj = new GameObject("helpBlur");
      var tran = blurObj.transform;
      tran.SetParent(m_HelpPanel.transform);
      tran.localPosition = Vector3.zero;
      tran.localScale = Vector3.one;
    }
    if (!m_HelpBlurTex)
    {
      m_HelpBlurTex = blurObj.AddComponent<UITexture>();
      NGUITools.AddMissingComponent<TMUIAdaption>(blurObj);
    }

    if (m_HelpBlurTex == null) return;
    if (m_HelpBlurTex.mainTexture == null || forceUpdate)
    {
      if (m_HelpBlurTex.mainTexture)
      {
        UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, false);
      }
      m_HelpBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
      m_HelpBlurTex.height = UIRoot.list[0].manualHeight;
      m_HelpBlurTex.width = UIRoot.list[0].manualWidth;
    }
  }

  protected void OnColliderClick(GameObject go)
  {
    m_HelpPanel.SetActive(false);
  }

  /// <summary>
  /// Counts layers from the inclusive dungeon ID range. For example, 100 to 129 gives 30; with no
  /// tower record both IDs are 0, which gives 1.
  /// </summary>
  public int MaxLayer
  {
    get
    {
      return MaxLevelFuBenID - MinLevelFuBenID + 1;
    }
  }

  public virtual int MinLevelFuBenID
  {
    get
    {
      if (currentClimbingTowerVO == null)
      {
        return 0;
      }
      return currentClimbingTowerVO.FuBenIDMin;
    }
  }

  public virtual int MaxLevelFuBenID
  {
    get
    {
      if (currentClimbingTowerVO == null)
      {
        return 0;
      }
      return currentClimbingTowerVO.FuBenIDMax;
    }
  }

  public int totalSweepNum
  {
    get
    {
      if (currentClimbingTowerVO == null)
      {
        return 0;
      }
      return currentClimbingTowerVO.SweepTimes;
    }
  }

  public abstract int StartIdxOffset();

  /// <summary>
  /// Reuses the i-th grid child or clones the template, so the pool only grows, up to the largest
  /// number of floors ever shown.
  /// </summary>
  public GameObject ItemObjPool(int i = 0)
  {
    GameObject go = null;
    if (i < m_Grid.transform.childCount)
    {
      go = m_Grid.transform.GetChild(i).gameObject;
    }
    else
    {
      go = NGUITools.AddChild(m_Grid.gameObject, m_DiffcultItem);
    }
    go.SetActive(true);
    return go;
  }

  /// <summary>
  /// Does nothing when the screen is not open. It releases the blur texture and drops the activity
  /// list, so InitAllData cannot run again until the screen is reopened.
  /// </summary>
  public override void Close()
  {
    if (!m_bIsOpen) return;
    PublicTopUILogic instance = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
    if (instance != null && instance.isOpen())
      instance.ShowTopUI(false);
    _instance = null;
    if (m_HelpBlurTex)
    {
      UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, true);
      m_HelpBlurTex.mainTexture = null;
    }
    m_ActivityAllVo = null;
    base.Close();
  }

}
