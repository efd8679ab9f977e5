/*
 * Drives the upgrade window for guard stones and soul stones: it shows one item's attributes and
 * the cost of its next level, and sends the matching upgrade request. SetParam stores the item,
 * Open loads the prefab, and once it has loaded OnUILoadFinish draws the extra properties and then
 * calls RefresData. RefresData runs three steps in a fixed order: the base data sets gvo, the cost
 * step uses gvo and sets isMaxLevel, and the attribute step reads isMaxLevel. Close clears the
 * stored item and the cached dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

/*
 * <summary>
 * 守护/魂石升级界面
 * 功能：
 * 1.显示道具属性
 * 2.显示升级花费
 * 3.发送升级请求
 * </summary>*/
public class YSGuardLvUpUILogic : AldaRix.UIEngine.SelroRel
{
    /*
     * 所有Noce  名字
     */
    #region Node Constant         

    protected const string n_LevelUpBtn = "LevelUpBtn";
    /// <summary>
    /// Node names that InitializeComponent looks up in the loaded prefab; renaming a node there
    /// means changing the string here.
    /// </summary>
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_QualityBg = "QualityBg";
    protected const string n_labelName = "labelName";
    protected const string n_Title = "Title";
    protected const string n_LvLabel = "LvLabel";
    protected const string n_MainItem = "MainItem";

    protected const string n_LevelAll = "LevelAll";


    protected const string n_FullLvSprite = "FullLvSprite";
    protected const string n_PropertyItemRandom = "PropertyItemRandom";
    protected const string n_PropertyItem = "PropertyItem";

    protected const string n_LvUpRigthGrid = "LvUpRigthGrid";
    protected const string n_PropGrid = "PropGrid";

    protected const string n_gridCost = "gridCost";
    protected const string n_PlayerPropertyGrid = "PlayerPropertyGrid";

    protected const string n_lingJingValue = "lingJingValue";
    protected const string n_goldValue = "goldValue";

    protected const string n_jingLingCost = "jingLingCost";
    protected const string n_GoldCost = "GoldCost";
    protected const string n_labelDes = "labelDes";


    protected const string n_LevelLeftLabel = "LevelLeftLabel";
    protected const string n_LevelRightLabel = "LevelRightLabel";

    protected const string n_LevelCostGrid = "LevelCostGrid";
    protected const string n_FullLvRightLabel = "FullLvRightLabel";


    protected const string n_RedPoint = "RedPoint";

    #endregion



    /*
    * 所有Noce的对应变量
    * */
    #region Node Property     	

    protected TMButton m_LevelUpBtn = null;
    /// <summary>
    /// These stay null until InitializeComponent runs after the prefab loads, so nothing should
    /// touch them before OnUILoadFinish.
    /// </summary>
    protected TMButton m_CloseBtn = null;
    protected ShowNetImage m_QualityBg = null;
    protected UILabel m_labelName = null;
    protected UILabel m_Title = null;
    protected UILabel m_LvLabel = null;
    protected GameObject m_MainItem = null;
    protected GameObject m_LevelAll = null;


    protected GameObject m_FullLvSprite = null;
    protected GameObject m_PropertyItemRandom = null;
    protected GameObject m_PropertyItem = null;

    protected UIGrid m_LvUpRigthGrid = null;
    protected UIGrid m_PropGrid = null;
    protected UIGrid m_gridCost = null;
    protected UIGrid m_PlayerPropertyGrid = null;

    protected GameObject m_jingLingCost = null;
    protected GameObject m_GoldCost = null;

    protected UILabel m_lingJingValue = null;
    protected UILabel m_goldValue = null;

    protected UILabel m_labelDes = null;


    protected UILabel m_LevelLeftLabel = null;

    protected UILabel m_LevelRightLabel = null;

    protected UIGrid m_LevelCostGrid = null;
    protected UILabel m_FullLvRightLabel = null;

    protected GameObject m_RedPoint = null;



    #endregion

    /// <summary>
    /// 器灵属性相关
    /// </summary>
    private int needMoney=0;    //升级所需元宝
    /// <summary>
    /// guardMoney is only assigned on the soul stone path; isCanLevelUp reads both costs on either
    /// path.
    /// </summary>
    private int guardMoney=0;   //升级所需灵晶

    /// <summary>
    /// Set by ShowLeveUpCost when the config has no row for the next level, and read afterwards by
    /// RefreshLvUpProperty to hide the next-level column.
    /// </summary>
    private bool isMaxLevel = false;  //已经是满级
    /// <summary>
    /// Supplied by SetParam or RefresData(data), and set back to null by Close.
    /// </summary>
    private Server.Data.GoodsData curSelectData = null;      //传入的道具数据
    private GoodVO gvo = null;           //当前道具的基础属性

    /// <summary>
    /// Rebuilt on every cost refresh and scanned by isCanLevelUp to check that each required
    /// material is in stock.
    /// </summary>
    private AldaRix.Common.ListView<GoodsIcon> m_NeedIcon = new AldaRix.Common.ListView<GoodsIcon>(); //升级所需物品显示

    /// <summary>
    /// Created on the first refresh and reused afterwards; later refreshes only clear it and assign
    /// the new goods data.
    /// </summary>
    private GoodsIcon icon = null;          // 道具显示格子
    /// <summary>
    /// Both dictionaries are filled once from GuardAndSoulStoneVO while attrDic is empty, so later
    /// refreshes reuse the parsed values.
    /// </summary>
    private Dictionary<int, float> attrDic = new Dictionary<int, float>();    //当前属性数据
    private Dictionary<int, float> attrUpDic = new Dictionary<int, float>();   //每级提升的属性数据

    /// <summary>
    /// Config rows for level + 1; null means the item is already at max level.
    /// </summary>
    private SoulStoneLevelUpVO soulStoneLevelUpNextVO = null;
    private GuardLevelUpVO guardLevelUpNextVO = null;


    #region ISupportUGUI	
    /// <summary>
    /// 标记本窗口属性
    /// </summary>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YSGUADRLVUP;
    }
    /// <summary>
    /// 返回窗口层级
    /// </summary>
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// 重载打开
    /// </summary>
    public override void Open()
    {
        // Opening a window that is already open first closes it, which clears the previous item's
        // cached state before the prefab reloads.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_YSGUARDLVUP_PATH);

        // Component lookup and OnUILoadFinish follow from this load.
        OpenForm();
    }

    #endregion


    /// <summary>
    /// 属性赋值
    /// 事件绑定
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_labelDes = GetLabel(n_labelDes);
        m_LevelUpBtn = GetTMButton(n_LevelUpBtn);
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_QualityBg = GetNetImage(n_QualityBg);
        m_labelName = GetLabel(n_labelName);
        m_Title = GetLabel(n_Title);
        m_LvLabel = GetLabel(n_LvLabel);
        m_MainItem = GetGameObject(n_MainItem);
        m_LevelAll = GetGameObject(n_LevelAll);

        m_FullLvSprite = GetGameObject(n_FullLvSprite);
        m_PropertyItemRandom = GetGameObject(n_PropertyItemRandom);
        m_PropertyItem = GetGameObject(n_PropertyItem);

        m_LvUpRigthGrid = GetGrid(n_LvUpRigthGrid);
        m_PropGrid = GetGrid(n_PropGrid);
        m_gridCost = GetGrid(n_gridCost);

        m_PlayerPropertyGrid = GetGrid(n_PlayerPropertyGrid);

        m_lingJingValue = GetLabel(n_lingJingValue);
        m_goldValue = GetLabel(n_goldValue);

        m_jingLingCost = GetGameObject(n_jingLingCost);
        m_GoldCost = GetGameObject(n_GoldCost);

        m_LevelLeftLabel = GetLabel(n_LevelLeftLabel);
        m_LevelRightLabel = GetLabel(n_LevelRightLabel);
        m_LevelCostGrid = GetGrid(n_LevelCostGrid);
        m_FullLvRightLabel = GetLabel(n_FullLvRightLabel);

        m_RedPoint = GetGameObject(n_RedPoint);

        m_LevelUpBtn.MouseLeftButtonUp = OnLevelUpBtnClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;

        base.InitializeComponent(bSuccess);
    }


    #region UI响应函数
    /// <summary>
    /// 升级按钮
    /// 消息提示
    /// </summary>
    /// <param name="go"></param>
    private void OnLevelUpBtnClick(GameObject go)
    {
        //客户端本地判断 
        if (!isCanLevelUp())
        {
            // The local check shows its own guide window on failure, so no request is sent.
            return;
        }

        Server.Data.GoodsData data = curSelectData;
        if (data != null)
        {
            //加入网络请求等待
            Super.ShowNetWaiting();     
            // Category 1002 selects the guard stone request; every other category goes to the soul
            // stone request. Both send the item's Id and Site.
            if (gvo.Categoriy == 1002)  //守护升级协议
            {
                GameInstance.Game.CMD_ELEMENT_GUARD_STONE_LEVEL_UP(data.Id, data.Site);
            }
            else //魂石升级协议
            {
                GameInstance.Game.CMD_ELEMENT_SOUL_STONE_LEVEL_UP(data.Id, data.Site);
            }
        }

    }


    /// <summary>
    /// 升级提示判断
    /// </summary>
    /// <returns></returns>
    private bool isCanLevelUp(bool showTip = true)
    {
        // A gold cost of 0 always passes; otherwise the cost is compared with Money1 and YinLiang
        // added together.
        if (needMoney > 0 && needMoney > Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang)
        {
            if (showTip)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            }
            return false;
        }
        else if (guardMoney > Global.Data.roleData.ElementGuardMoney)
        {
            // With showTip false, as in the red-point refresh, the checks run without opening any
            // guide window.
            if (showTip)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedElementGuardMoney);
            }
            return false;
        }
        else 
        {
            // Runs only after both currency checks pass. The first material that falls short stops
            // the scan, so at most one guide window opens.
            for (int i = 0; i < m_NeedIcon.Count; i++)
            {
                GoodsIcon temp = m_NeedIcon[i];
                // Icons that are hidden in the hierarchy are skipped, so they cannot block an
                // upgrade.
                if (temp != null && temp.gameObject.activeInHierarchy && !temp.IsNeedEnough)
                {
                    if (showTip)
                    {
                        Super.ShowGuideWindow(temp.GoodsId);
                    }
                    return false;
                }
            }
        }
        // Currency and every visible material are sufficient.
        return true;
    }


    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="go"></param>
    void OnCloseBtnClick(GameObject go)
    {
        Close();
    }
    #endregion


    /// <summary>
    /// 界面载入成功
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //数据没有传进来
        if (curSelectData == null)
        {
            // Without an item, for example when SetParam received an object of another type, the
            // window stays unfilled.
            return;
        }
        // Runs only once per load, before RefresData; RefresData itself does not redraw the extra
        // properties.
        RefreshRandomProperty();    //刷新道具附加属性
        RefresData();       //刷新数据
    }



    /// <summary>
    /// 刷新数据主体
    /// </summary>
    /// <param name="data"></param>
    public void RefresData(Server.Data.GoodsData data = null)
    {
        // Passing null keeps the current item, so callers can redraw the same item with fresh role
        // data.
        if (data != null)
        {
            curSelectData = data;
        }
        // Must run first: it sets gvo, which ShowLeveUpCost reads.
        RefreshGoodsData();     //道具非随机语句属性
        ShowLeveUpCost();       //道具升级花费
        // Must come after ShowLeveUpCost, because it reads the isMaxLevel flag set there.
        RefreshLvUpProperty();  //道具下一级属性

    }

    /// <summary>
    /// 基础属性基本数据
    /// </summary>
    private void RefreshGoodsData()
    {
        // If no GoodVO config exists, all the labels keep their previous text and gvo stays null.
        gvo = ConfigVO<GoodVO>.Instance.GetData(curSelectData.GoodsID);
        if (gvo != null)
        {
            m_labelName.text = gvo.Title;
            m_LvLabel.text = string.Format(Localization.Get("STR_JI1986"), curSelectData.Forge_level);

            m_LevelLeftLabel.text = string.Format(Localization.Get("STR_JI1986"), curSelectData.Forge_level);
            // The right label shows the next level, for example level 3 on the left and 4 on the
            // right; the full-level label repeats the current level.
            m_LevelRightLabel.text = string.Format(Localization.Get("STR_JI1986"), curSelectData.Forge_level + 1);
            m_FullLvRightLabel.text = string.Format(Localization.Get("STR_JI1986"), curSelectData.Forge_level);

            SetQualityBg(gvo.GoodsQuality);
            // The first refresh creates the icon under MainItem; later ones reset the same icon so
            // no duplicates are parented.
            if (icon == null)
            {
                icon = GetGoodsIcon();
                icon.goodsData = curSelectData;
                icon.SetPartent(m_MainItem.transform);
            }
            else 
            {
                icon.ClearGoodsIcon();
                icon.goodsData = curSelectData;

            }
            // Category 1002 gives the guard title and description text; any other category uses
            // the soul stone text.
            if (gvo.Categoriy == 1002)
            {
                m_Title.text = Localization.Get("STR_SHOUHUSHENGJI503");
                m_labelDes.text = Localization.Get("STR_TISHENGSHOUHUDENGJI504");
            }
            else 
            {
                m_Title.text = Localization.Get("STR_HUNSHISHENGJI505");
                m_labelDes.text = Localization.Get("STR_TISHENGHUNSHIDENGJI506");
            }
        }
    }

    /// <summary>
    /// 根据品阶显示对应的背景颜色
    /// </summary>
    /// <param name="quality"></param>
    private void SetQualityBg(int quality)
    {
        // Qualities 1 to 4 each map to a background image name, and any other value falls back to
        // the quality 1 image.
        string qulityIcons = null;
        switch (quality)
        {
            case 1:
                qulityIcons = "PinZhi_Lv";
                break;
            case 2:
                qulityIcons = "PinZhi_Lan";
                break;
            case 3:
                qulityIcons = "PinZhi_Zi";
                break;
            case 4:
                qulityIcons = "PinZhi_Cheng";
                break;
            default:
                qulityIcons = "PinZhi_Lv";
                break;
        }
        // The chosen name is placed into a fixed NetImages path that ends in .png.
        m_QualityBg.URL = string.Format("NetImages/GameRes/MU2ImagesNew/YSGuardUI/{0}.png", qulityIcons);
    }

    /// <summary>
    /// 刷新道具附加属性
    /// </summary>
    private void RefreshRandomProperty()
    {
        // Items without extra properties add no rows, and PropGrid is not repositioned.
        if (curSelectData.ExcellenceDic == null)
        {
            return;
        }
        // Jewellist is parsed into a map from property key to glow mark, using '|' between entries
        // and ',' inside each one.
        Dictionary<int, int> flagDic = UIHelper.GetSplitDic(curSelectData.Jewellist, '|', ',');  //附加属性灵光标记
        // The entries are copied into a list so they can be shown in order of the id taken from
        // each store key.
        List<KeyValuePair<long, double>> list = new List<KeyValuePair<long, double>>(curSelectData.ExcellenceDic);
        list.Sort((s1, s2) =>
        {
            int id1 = GoodsManager.GetIDByStoreKey(s1.Key);
            int id2 = GoodsManager.GetIDByStoreKey(s2.Key);
            return id1.CompareTo(id2);

        });
        foreach (KeyValuePair<long,double> pair in list)
        {
            // The long store key is cast to int before the GoodsManager and RoleTipVO lookups.
            int storeKey = (int)pair.Key;
            double value = pair.Value;
            // Properties flagged as integers are rounded first, for example 12.6 becomes 13.
            if (RoleTipVO.IsInt(storeKey))
            {
                value = Mathf.RoundToInt((float)value);
            }
        
            // The store key gives two values: id selects the RoleTipVO row and icon, and key
            // selects the glow mark.
            int id = GoodsManager.GetIDByStoreKey(storeKey);
            int key = GoodsManager.GetExcellentPropKey(storeKey);
            int glowMark = -1;
            // Without a matching entry in Jewellist the glowMark stays -1, which gives no colour tag,
            // so the default label colour is used.
            if (flagDic != null && flagDic.Count > 0 && flagDic.ContainsKey(key))
            {
                glowMark = flagDic[key];
            }

            string color = string.Empty;
            string valueStr = string.Empty;
            // Marks 0 to 5 each pick an NGUI colour tag; any other value leaves color empty.
            switch (glowMark)
            {
                case 0:
                    color = "[ffffff]";
                    break;
                case 1:
                    color = "[88f2a6]";
                    break;
                case 2:
                    color = "[89c1f5]";
                    break;
                case 3:
                    color = "[c982f8]";
                    break;
                case 4:
                    color = "[ffc259]";
                    break;
                case 5:
                    color = "[ff77ac]";
                    break;

            }
            // Entries without a RoleTipVO row are skipped.
            RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);        //附加属性对应的配置文件
            if (vo != null)
            {
                // Type 1 shows the value cast to int; other types show value × 100 with two
                // decimals and a percent sign, for example 0.0525 becomes 5.25%.
                if (vo.Type == 1)
                {
                    valueStr = string.Format("{0}{1}{2}", color, (int)value, "[-]");
                }
                else
                {
                    valueStr = string.Format("{0}{1}{2}", color, Global.CalcuateFloat((float)(value * 100), 2), "%[-]");
                }
                // The same colour tag is put before the name, so name and value share one colour.
                SpawnPlayerProperty(color + vo.Name, valueStr, id);
            }
        }
        // Runs once after all the rows are added, so the grid lays them out together.
        m_PropGrid.Reposition();

    }

    /// <summary>
    /// 根据唯一标示，实例化对应的属性和属性值
    /// </summary>
    /// <param name="name">属性名</param>
    /// <param name="value">属性值</param>
    /// <param name="flag">属性id,给图片标这属性身份使用</param>
    private void SpawnPlayerProperty(string name, string value, int flag)
    {
        // Each row is a clone of the PropertyItemRandom template added under PropGrid; the
        // template itself is not modified.
        GameObject propertyItem = NGUITools.AddChild(m_PropGrid.gameObject, m_PropertyItemRandom);

        UILabel proName = GetLabel("ShuXingStatic", propertyItem);
        proName.text = name;
        UILabel proValue = GetLabel("LeftShuXingValue", propertyItem);
        proValue.text = value;
        UISprite sprite = GetSprite("YSSprite", propertyItem);
        string spriteName = string.Empty;
        // flag is the property id; RoleTipVO decides whether an element icon is shown and which
        // sprite it uses.
        if (RoleTipVO.IsShowElementIcon(flag, out spriteName))
        {
            sprite.gameObject.SetActive(true);
            sprite.spriteName = spriteName;
            sprite.MakePixelPerfect();
        }
        else
        {
            sprite.gameObject.SetActive(false);
        }
        // The clone is activated explicitly, so the template can stay inactive in the prefab.
        propertyItem.SetActive(true);
    }


    /// <summary>
    /// 基础属性加载当前道具信息
    /// </summary>
    private void RefreshLvUpProperty()
    {
        // The config is parsed only while attrDic is empty; after that the cached values are
        // reused for each level.
        if (attrDic.Count == 0)
        {
            GuardAndSoulStoneVO vo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(curSelectData.GoodsID);
            // Format is "key,value|key,value". When a key appears more than once, the first value
            // is kept.
            string[] parts = vo.InitialProperty.Split('|');
            foreach (string part in parts)
            {
                string[] subParts = part.Split(',');
                int key = int.Parse(subParts[0]);
                if (!attrDic.ContainsKey(key))
                {
                    float value = float.Parse(subParts[1]);
                    if (RoleTipVO.IsInt(key))
                    {
                        value = Mathf.RoundToInt(value);
                    }
                    attrDic.Add(key, value);
                }
            }
            // PropertyLevelUp uses the same format and gives the gain per level for each key.
            string[] parts2 = vo.PropertyLevelUp.Split('|');
            foreach (string part in parts2)
            {
                string[] subParts = part.Split(',');
                int key = int.Parse(subParts[0]);
                if (!attrUpDic.ContainsKey(key))
                {
                    float value = float.Parse(subParts[1]);
                    if (RoleTipVO.IsInt(key))
                    {
                        value = Mathf.RoundToInt(value);
                    }
                    attrUpDic.Add(key, value);
                }
            }

        }
        // Old rows are cleared before the rows are rebuilt from attrDic.
        m_PlayerPropertyGrid.ClearListBox();
        if (attrDic != null)
        {
            int i = 0;
            foreach (KeyValuePair<int, float> item in attrDic)
            {
                GameObject itemGo = NGUITools.AddChild(m_PlayerPropertyGrid.gameObject, m_PropertyItem);
                itemGo.SetActive(true);

                UILabel proName = GetLabel("ShuXingStatic", itemGo);
                RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(item.Key);
                proName.text = vo.Name;
                UILabel proValue = GetLabel("LeftShuXingValue", itemGo);
                GameObject arrow = GetGameObject("Sprite", itemGo);
                GameObject highLightObj = GetGameObject("bg", itemGo);
                // Row 0 keeps the prefab's background state; after that odd rows (1, 3, 5) are
                // highlighted and even rows are hidden.
                if (i != 0)
                {
                    highLightObj.SetActive((i % 2) == 1);
                }
                i++;
				
                UILabel proValueAhead = GetLabel("RightShuXingValue", itemGo);
                // The current value is the base plus (level − 1) level gains. For example, base
                // 100 with a gain of 20 at level 3 gives 100 + 20 × 2 = 140.
                float value = item.Value + attrUpDic[item.Key] * (curSelectData.Forge_level - 1);
                float valueAhead = 0;

                //设置道具当前属性显示
                if (RoleTipVO.IsInt(item.Key))
                {
                    // Integer values are rounded before display, and the next-level value adds the
                    // rounded gain, so 140 goes on to 160.
                    value = Mathf.RoundToInt(value);
                    proValue.text = value + string.Empty;

                    // At max level the next value and the arrow are hidden instead of filled.
                    if (!isMaxLevel)
                    {
                        valueAhead = value + Mathf.RoundToInt(attrUpDic[item.Key]);
                        proValueAhead.text = "[7AE47A]" + valueAhead;
                    }
                    else
                    {
                        proValueAhead.gameObject.SetActive(false);
                        arrow.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Other values are fractions shown as percentages with one decimal. For
                    // example, base 0.05 with a gain of 0.01 at level 1 shows 5.0% and then 6.0%.
                    proValue.text = (value * 100).ToString("f1") + "%"; 
                    if (!isMaxLevel)
                    {
                        valueAhead = value + attrUpDic[item.Key];
                        proValueAhead.text = "[7AE47A]" + (valueAhead * 100).ToString("f1") + "%[-]";
                    }
                    else
                    {
                        proValueAhead.gameObject.SetActive(false);
                        arrow.gameObject.SetActive(false);
                    }
                }

                //显示元素属性图标
                UISprite yuanSu = GetSprite("YSSprite", itemGo);
                string spriteName = string.Empty;
                // The same element-icon rule as in the extra-property rows, keyed by the property
                // id.
                if (RoleTipVO.IsShowElementIcon(item.Key, out spriteName))
                {
                    yuanSu.gameObject.SetActive(true);
                    yuanSu.spriteName = spriteName;
                    yuanSu.MakePixelPerfect();
                }
                else 
                {
                    yuanSu.gameObject.SetActive(false);
                }
            }

        }
    }


    /// <summary>
    /// 显示道具升级花费
    /// 如果是满级则不显示
    /// </summary>
  
    private void ShowLeveUpCost()
    {
        // gvo must already be set by RefreshGoodsData; the branch sets isMaxLevel before the
        // panels are toggled.
        if (gvo.Categoriy == 1002)  //守护
        {
            ShowGuardleveUpExpend(curSelectData.Forge_level, gvo.GoodsQuality);
        }
        else  //魂石
        {
            ShowSoulStoneLevelUpExpend(curSelectData.Forge_level, gvo.GoodsQuality);
        }

        // At max level the cost panel is hidden and the full-level marker is shown in its place.
        m_LevelAll.gameObject.SetActive(!isMaxLevel);
        m_FullLvSprite.gameObject.SetActive(isMaxLevel);
    }

    /// <summary>
    /// 守护升级材料
    /// </summary>
    /// <param name="level"></param>
    /// <param name="quality"></param>
    private void ShowGuardleveUpExpend(int level, int quality)
    {
        // The next row is looked up by quality and level + 1, for example quality 3 at level 5
        // looks up (3, 6).
        guardLevelUpNextVO = GuardLevelUpVO.GetGuardLevelUp(quality, level + 1);
        // No row for the next level means max level; the cost fields then keep their earlier
        // values.
        isMaxLevel = guardLevelUpNextVO == null ? true : false;
        if (guardLevelUpNextVO != null)
        {
            m_GoldCost.SetActive(true);
            needMoney = guardLevelUpNextVO.GoldCoinExpend;
            string goldColor = string.Empty;
            // The red tag compares the cost with Money1 only, while isCanLevelUp also counts
            // YinLiang.
            if (needMoney > Global.Data.roleData.Money1)
            {
              goldColor = "[F94F4F]";
            }
            m_goldValue.text = goldColor + needMoney;       //花费元宝及元宝不足显示
            // GoodsExpend uses the format "goodsId,count|goodsId,count"; each pair adds one
            // material icon.
            string[] costs = guardLevelUpNextVO.GoodsExpend.Split('|');

            // The old icons and the m_NeedIcon list are cleared together, so isCanLevelUp only
            // checks the current materials.
            m_LevelCostGrid.ClearListBox();
            m_NeedIcon.Clear();

            for (int i = 0; i < costs.Length; i++)   //升级材料实例化
            {
                string[] subString = costs[i].Split(',');
                AddCaiLiaoGoodIcon(int.Parse(subString[0]), int.Parse(subString[1]));
            }
            // Passes showTip false so that refreshing the red point never opens a guide window.
            m_RedPoint.SetActive(isCanLevelUp(false));  //红点提示
        }
        // The grids are repositioned even at max level, after any icons have been cleared or
        // added.
        m_LevelCostGrid.Reposition();
        m_gridCost.Reposition();
    }


    /// <summary>
    /// 魂石升级材料
    /// </summary>
    /// <param name="level"></param>
    /// <param name="quality"></param>
    private void ShowSoulStoneLevelUpExpend(int level, int quality)
    {
        // Same lookup as the guard path, but on the soul stone table, which also has a soul
        // currency cost.
        soulStoneLevelUpNextVO = SoulStoneLevelUpVO.GetSoulStoneLevelUp(quality, level + 1);
        isMaxLevel = soulStoneLevelUpNextVO == null ? true : false;
        if (soulStoneLevelUpNextVO != null)
        {
            m_GoldCost.SetActive(true);
            m_jingLingCost.SetActive(true);
            needMoney = soulStoneLevelUpNextVO.GoldCoinExpend;
            // The soul currency cost is checked against ElementGuardMoney both here and in
            // isCanLevelUp.
            guardMoney = soulStoneLevelUpNextVO.SoulCurrencyExpend;
            string goldColor = string.Empty;
            if (needMoney > Global.Data.roleData.Money1)
            {
                 goldColor = "[F94F4F]";
            }
            m_goldValue.text = goldColor + needMoney;


            string gardColor = string.Empty;
            // The amount is tagged red when the player holds less than the cost.
            if (guardMoney > Global.Data.roleData.ElementGuardMoney)
            {
                gardColor = "[F94F4F]";
            }
            m_lingJingValue.text = gardColor + guardMoney;


            // Materials are parsed and added the same way as on the guard path.
            string[] costs1 = soulStoneLevelUpNextVO.GoodsExpend.Split('|');

            m_LevelCostGrid.ClearListBox();
            m_NeedIcon.Clear();

            for (int i = 0; i < costs1.Length; i++)
            {
                string[] subString = costs1[i].Split(',');
                AddCaiLiaoGoodIcon(int.Parse(subString[0]), int.Parse(subString[1]));
            }
            // Must run after m_NeedIcon is rebuilt, because isCanLevelUp scans that list.
            m_RedPoint.SetActive(isCanLevelUp(false));  //红点提示
        }

        m_LevelCostGrid.Reposition();
        m_gridCost.Reposition();
    }

    /// <summary>
    /// 实例化升级需要材料
    /// </summary>
    /// <param name="goodsID"></param>
    /// <param name="iNeedNub"></param>
    /// <returns></returns>
    private GoodsIcon AddCaiLiaoGoodIcon(int goodsID, int  iNeedNub)
    {
        // A new icon is created for each material under LevelCostGrid; it is separate from the
        // main item icon field.
        GoodsIcon icon = GetGoodsIcon();
        icon.GoodsId = goodsID;
        icon.SetPartent(m_LevelCostGrid.transform);
        // Clicking a material opens the guide window for that item's goods id.
        icon.OnMouseButtonUp = (go) => 
        {
            Super.ShowGuideWindow(icon.goodsData.GoodsID);
        };
        // Added to m_NeedIcon so that isCanLevelUp can check its IsNeedEnough state.
        m_NeedIcon.Add(icon);
        // The required count is set after parenting and registering the icon.
        icon.NeedGoodsCount = iNeedNub;
        return icon;
    }


    #region 释放资源
    /// <summary>
    /// 关闭界面后,释放数据
    /// </summary>
    public override void Close()
    {
        // The cached lists and dictionaries are set to null along with the stored item.
        if (m_NeedIcon != null)
        {
            m_NeedIcon.Clear();
            m_NeedIcon = null;
        }
        if (attrDic != null)
        {
            attrDic.Clear();
            attrDic = null;
        }
        if (attrUpDic != null)
        {
            attrUpDic.Clear();
            attrUpDic = null;
        }
        soulStoneLevelUpNextVO = null;
        guardLevelUpNextVO = null;
        curSelectData = null;
        // The base close runs last, after this window's own state has been cleared.
        base.Close();
    }

    #endregion

    /// <summary>
    /// 打开界面，传递参数
    /// </summary>
    /// <param name="param"></param>
    public override void SetParam(object param)
    {
        // A parameter of any other type becomes null, and OnUILoadFinish then leaves the window
        // empty.
        curSelectData = param as Server.Data.GoodsData;
    }

}
