/*
 * Global client-side state and helpers shared by the UI: static flags and lists, buff bookkeeping
 * on the local role's buffer list, currency refreshes for open windows, and mapping of items to
 * equipment slots. Titles are tracked in ChengHaoData. AddFashionBuff and RemoveFashionBuff edit
 * that list, and UpdateFashionEffectBuff turns it into one title buff entry in
 * Global.Data.roleData.BufferDataList. Setting YiBoYunTianData adds or removes a fixed buff in the
 * same list. Most methods read Global.Data.roleData or UI singletons directly, so they expect role
 * data to be loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

using AldaRix.UIEngine;


using Server.Data;
using Server.Tools;


/// <summary>
/// 游戏客户端全局单例静态类
/// </summary>
public class UIGlobal : MonoBehaviour
{
    public static List<GameObject> TongYongHuoBi = new List<GameObject>();

    public static bool InviteBH = true;

    public static List<int> JinPinShuXing = new List<int>();

    /// <summary>
    /// 存储佩戴称号的数据
    /// </summary>
    public static List<Server.Data.GoodsData> ChengHaoData = new List<Server.Data.GoodsData>();

    public static bool BHQuit = true;

    public static RoleEquipData ChatEquipData = null;

    public static bool EmailTiShi= true;

    /// <summary>
    /// 判断是否是公会boss副本..判断是否打开大门
    /// </summary>
    public static bool FamilyBoss = false;

    //游戏音乐开关
    public static bool CloseGameMusic = false;
    //游戏音效开关
    public static bool CloseGameAudio = false;


    private static YiBoYunTianData CurrYiBoYunTianVal = null;
    public static YiBoYunTianData YiBoYunTianData
    {
        get
        {
            return CurrYiBoYunTianVal;
        }
        set
        {
            // The value is stored before the role check, so it is kept even when no role data
            // exists yet and the buff list is left untouched.
            CurrYiBoYunTianVal = value;

            if (Global.Data != null && Global.Data.roleData != null)
            {
                BufferData bufferData = BuffManager.GetBufferDataByID(20001);
                // The buff is removed when every stat has a zero total of its Pre and current
                // parts. For example, PreAttackAdd -5 with AttackAdd 5 and all other parts 0 gives
                // a zero total, so the buff goes. A null value also removes it.
                if (null == value || 
                    (value.PreAttackAdd + value.AttackAdd == 0 &&
                     value.PreDefenseAdd + value.DefenseAdd == 0 &&
                     value.PreDodgeAdd + value.DodgeAdd == 0 &&
                     value.PreLifeAdd + value.LifeAdd == 0))
                {
                    if (null != bufferData)
                    {
                        Global.Data.roleData.BufferDataList.Remove(bufferData);
                    }
                }
                else if (null == bufferData)
                {
                    BufferData newBufferData = new BufferData();
                    newBufferData.BufferID = 20001;
                    newBufferData.BufferVal = 2000810;
                    Global.Data.roleData.BufferDataList.Add(newBufferData);
                }
            }
        }
    }


    #region
    /// <summary>
    /// 在采用时效性时装的时候把buff加到角色身上
    /// </summary>
    /// <param name="goodsData"></param>
    public static void AddFashionBuff(Server.Data.GoodsData goodsData, bool update = true)
    {
        // Titles are kept unique by Id, so adding the same title twice does nothing and skips the
        // refresh.
        if (HasGoodsData(goodsData))
        {
            return;
        }

        ChengHaoData.Add(goodsData);
        // Passing false lets a caller add several titles and then call UpdateFashionEffectBuff
        // once.
        if (update)
        {
            UpdateFashionEffectBuff();
        }
    }

    /// <summary>
    /// 把称号从列表中移除
    /// </summary>
    /// <param name="goodsId"></param>
    public static void RemoveFashionBuff(int goodsId)
    {
        // Stepping the index back after RemoveAt keeps the loop on the item that moved into the
        // freed slot, so every entry with this Id is removed.
        for (int i = 0; i < ChengHaoData.Count; i++)
        {
            if (ChengHaoData[i].Id == goodsId)
            {
                ChengHaoData.RemoveAt(i);
                i--;
            }
        }

        // The leader's PK king icon is cleared whether or not a matching title was found. The
        // title buff is not recalculated here.
        if (PlayZone.GetInstance() != null && PlayZone.GetInstance().scene != null)
        {
            PlayZone.GetInstance().scene.Leader.HasPKKingIcon = false;
        }
    }

    /// <summary>
    /// 根据称号数据更新称号buff
    /// </summary>
    public static void UpdateFashionEffectBuff()
    {
        int bufferIdx = -1;
        // If the role has several title buffs, the scan keeps the index of the last one, and that
        // entry is reused and overwritten.
        if (Global.Data.roleData != null && Global.Data.roleData.BufferDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.BufferDataList.Count; i++)
            {
                if (Global.Data.roleData.BufferDataList[i].BufferID == (int)E_BufferType.E_BufferType_HONGHU_CHENGHAO)
                {
                    bufferIdx = i;
                }
            }

            Server.Data.BufferData buffData = null;
            if (bufferIdx < 0)
            {
                buffData = new Server.Data.BufferData();
            }
            else
            {
                buffData = Global.Data.roleData.BufferDataList[bufferIdx];
            }

            if (null != buffData)
            {
                buffData.BufferID = (int)E_BufferType.E_BufferType_HONGHU_CHENGHAO;      //红颜称号buff
                Server.Data.GoodsData goodsData = null;
                long timeLimit = -1;
                // The scan picks the title that drives the buff. The first entry with no end time,
                // or with either of the two fixed strings below, wins at once as a direct buff.
                // Otherwise the entry with the latest parsed end time is kept, with ties going to
                // the later entry. BufferType holds whatever the last examined entry set.
                for (int i = 0; i < ChengHaoData.Count; i++)
                {
                    Server.Data.GoodsData tmpGoodData = ChengHaoData[i];
                    if (tmpGoodData != null)
                    {
                        if (string.IsNullOrEmpty(tmpGoodData.Endtime) || tmpGoodData.Endtime.Equals("1900-01-01 12:00:00") || tmpGoodData.Endtime.Equals("-1"))
                        {
                            buffData.BufferType = (int)E_BufferBuffType.E_BufferBuffType_DIRECT;
                            goodsData = tmpGoodData;
                            break;
                        }
                        else
                        {
                            buffData.BufferType = (int)E_BufferBuffType.E_BufferBuffType_TIMELIMIT;
                            long timeTicks;
                            // DateTime.Parse throws FormatException on an end time it cannot read,
                            // which stops the whole update.
                            DateTime dateTime = DateTime.Parse(tmpGoodData.Endtime);
                            timeTicks = dateTime.Ticks;
                            if (timeTicks >= timeLimit)
                            {
                                timeLimit = timeTicks;
                                goodsData = tmpGoodData;
                            }
                        }
                    }
                }

                // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds.
                // StartTime is in milliseconds and BufferSecs is the end minus the start, in
                // seconds. For example, a start and end one hour apart differ by 36,000,000,000
                // ticks, which is 3,600,000 ms and gives 3600 seconds. When a direct entry is
                // chosen with no earlier timed entry, timeLimit is still -1 in this formula. If
                // ChengHaoData holds no title, goodsData is still null here and this line throws.
                buffData.StartTime = DateTime.Parse(goodsData.Starttime).Ticks / 10000L;
                buffData.BufferSecs = (int)(((timeLimit / 10000L) - buffData.StartTime) / 1000);
                if (bufferIdx < 0)
                {
                    Global.Data.roleData.BufferDataList.Add(buffData);
                }
                else
                {
                    Global.Data.roleData.BufferDataList[bufferIdx] = buffData;
                }
            }
        }
    }

    /// <summary>
    /// Matching is by the item's instance Id, not its GoodsID, so two copies of the same title item
    /// count as different.
    /// </summary>
    private static bool HasGoodsData(Server.Data.GoodsData goodsData)
    {
        for (int i = 0; i < ChengHaoData.Count; i++)
        {
            if (ChengHaoData[i].Id == goodsData.Id)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region
    /// <summary>
    /// 刷新货币
    /// </summary>
    public static void RefreshHuoBi(int mCostType = -1)
    {
        // The red point check runs on every call, whatever the currency type.
        YSSpiritManager.CheckAndShowRedPoint();
        // Each public panel only refreshes when it exists and is open. ShowEffect receives the
        // same cost type, so -1 is passed through unchanged.
        if ((null != GameUIFrameLogic.GetInstance().m_iPublicUILogic) && (GameUIFrameLogic.GetInstance().m_iPublicUILogic.bIsOpen))
        {
            GameUIFrameLogic.GetInstance().m_iPublicUILogic.setHuoBi();
            GameUIFrameLogic.GetInstance().m_iPublicUILogic.ShowEffect(mCostType);
        }

        if ((null != GameUIFrameLogic.GetInstance().m_iPublicTopUILogic) && (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.bIsOpen))
        {
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.setHuoBi();//刷新钻石、金币、绑钻
            GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ShowEffect(mCostType);
            
        }

        ChongZhiUILogic ChongZhi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChongZhi) as ChongZhiUILogic;
        ThearchyUILogic Thearchy = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Thearchy) as ThearchyUILogic;
        NewDragonUILogic newDragonUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_NewDragonUI) as NewDragonUILogic;
        BaoZangJiFenLogic baoZangJiFenLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndows_BaoZangJiFen) as BaoZangJiFenLogic;
        // The treasure points window refreshes for every currency type, unlike the windows in the
        // switch below.
        if (baoZangJiFenLogic != null && baoZangJiFenLogic.isOpen())
        {
            baoZangJiFenLogic.RefreshMoney();
        }
        
        // The cost type picks which other open windows refresh. The default of -1, and any type
        // without a case, refreshes none of them.
        switch (mCostType)
        {
            case (int)E_CostType.CACHE_CURRENCY_THEARCHY_ELITE:
                if (null != Thearchy && Thearchy.isOpen())
                {
                    Thearchy.RefreshMoney((int)E_CostType.CACHE_CURRENCY_THEARCHY_ELITE, Global.Data.roleData.ThearchyElite);
                }
                break;

            case (int)E_CostType.CACHE_CURRENCY_THEARCHY_KEY:
                if (null != Thearchy && Thearchy.isOpen())
                {
                    Thearchy.RefreshMoney((int)E_CostType.CACHE_CURRENCY_THEARCHY_KEY, Global.Data.roleData.ThearchyKey);
                }
                break;
                //更新王城争霸道具
            case (int)E_CostType.CACHE_CURRENCY_WANGCHENGZB:
                break;

           


            case (int)E_CostType.CACHE_CURRENCY_BINDDIAMOND:
                HolyShieldUILogic holyShieldUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HolyShield) as HolyShieldUILogic;
                if(holyShieldUILogic != null && holyShieldUILogic.isOpen())
                {
                    holyShieldUILogic.RefreshGold();
                }
                // The activity tips are updated for bound diamonds even when the Holy Shield
                // window is closed.
                HolyShieldUILogic.SetAvtivityTips();
                break;

            case (int)E_CostType.CACHE_CURRENCY_DIAMOND:
                if (ChongZhi != null && ChongZhi.isOpen())
                {
                    ChongZhi.RefreshMoney();
                }
                if (newDragonUILogic != null && newDragonUILogic.isOpen())
                {
                    newDragonUILogic.RefreshMoney();
                }
                if (Thearchy != null && Thearchy.isOpen())
                {
                    // Thearchy is given the role's UserMoney as the new diamond amount.
                    Thearchy.RefreshMoney((int)E_CostType.CACHE_CURRENCY_DIAMOND, Global.Data.roleData.UserMoney);
                }

                BinFenActiveShopLogic binFenActiveShopLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BinFen_ActiveShop) as BinFenActiveShopLogic;
                if (binFenActiveShopLogic != null && binFenActiveShopLogic.isOpen())
                {
                    binFenActiveShopLogic.RefreshMoney();
                }
                break;
            case (int)E_CostType.CACHE_CURRENCY_BULL:

                if (ChongZhi != null && ChongZhi.isOpen())
                {
                    ChongZhi.RefreshMoney();
                }
                if (newDragonUILogic != null && newDragonUILogic.isOpen())
                {
                    newDragonUILogic.RefreshMoney();
                }
                break;
            case (int)E_CostType.CACHE_CURRENCY_HONOUR:
                if (newDragonUILogic != null && newDragonUILogic.isOpen())
                {
                    newDragonUILogic.RefreshMoney();
                }
                break;
            case (int)E_CostType.CACHE_CURRENCY_CREDITS:
            // Credits and divination currency share one refresh of the divination window.
            case (int)E_CostType.CACHE_CURRENCY_DIVINATION:
                YSDivinationUILogic yellowSpiritLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATION) as YSDivinationUILogic;
                if(yellowSpiritLogic != null && yellowSpiritLogic.isOpen())
                {
                      yellowSpiritLogic.RefreshMoney();
                }
                break;
            default: break;
        }
    }
    #endregion
    #region
    /// <summary>
    ///根据装备来判断是哪个部位
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static RoleEquipData GetRoleEquipDataByEquipType(Server.Data.GoodsData goodsData,
                                                                   int categoriy = -1,
                                                                   int bagIndex = -1,
                                                                   int pos = -1)
    {
        EquipGridIndex gridIndex = EquipGridIndex.NotEquipGridIndex;
        int iCategoriy = 0;
        int iBagIndex = 0;
        // -2 marks "hand type unknown". It stays -2 when no item is given or its config is
        // missing, and then the bag index decides the weapon slot.
        int handType = -2;

        if (null != goodsData)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            if (null != goodVO)
            {
                iCategoriy = goodVO.Categoriy;
                handType = goodVO.HandType;
            }
            iBagIndex = goodsData.BagIndex;
        }
        else
        {
            iCategoriy = categoriy;
            iBagIndex = bagIndex;
        }

        if (null == goodsData && pos != -1)
        {
            gridIndex = (EquipGridIndex)GoodsManager.GetPositionEnumEquipGridIndexByDisplay(pos);
        }
        else
        {
            switch ((ItemCategories)iCategoriy)
            {
                case ItemCategories.TouKui:
                    gridIndex = EquipGridIndex.TouKui;
                    break;
                case ItemCategories.KaiJia:
                    gridIndex = EquipGridIndex.ShangYi;
                    break;
                case ItemCategories.HuShou:
                    gridIndex = EquipGridIndex.HuShou;
                    break;
                case ItemCategories.HuTui:
                    gridIndex = EquipGridIndex.HuTui;
                    break;
                case ItemCategories.XueZi:
                    gridIndex = EquipGridIndex.XieZi;
                    break;
                case ItemCategories.XiangLian:
                    gridIndex = EquipGridIndex.XiangLian;
                    break;
                case ItemCategories.JieZhi:
                    // Bag index 0 means the left-hand ring slot. Any other value means the right
                    // hand.
                    if (iBagIndex == 0)
                    {
                        gridIndex = EquipGridIndex.JieZhi_ZuoShou;
                    }
                    else
                    {
                        gridIndex = EquipGridIndex.JieZhi_YouShou;
                    }
                    break;
                // Every category not listed above, weapons included, goes through hand type. 1
                // means main weapon and 0 means off-hand. Other values besides -2 and 2 leave
                // NotEquipGridIndex, which is then looked up like any other key.
                default:

                    if (handType == -2)
                    {
                        if (iBagIndex == 0)
                        {
                            gridIndex = EquipGridIndex.WuQi;
                        }
                        else
                        {
                            gridIndex = EquipGridIndex.FuWuQi;
                        }
                    }
                    else if (handType == 1)
                    {
                        gridIndex = EquipGridIndex.WuQi;
                    }
                    else if (handType == 0)
                    {
                        gridIndex = EquipGridIndex.FuWuQi;
                    }
                    else if (handType == 2)
                    {
                        GoodsData mainEquip = Super.FindUsingEuip(iCategoriy, 0);
                        GoodsData viceEquip = Super.FindUsingEuip(iCategoriy, 1);
                        if (null != viceEquip && null != goodsData && viceEquip.Id == goodsData.Id)
                        {
                            gridIndex = EquipGridIndex.WuQi;
                        }
                        else if (null != mainEquip && null != goodsData && mainEquip.Id == goodsData.Id)
                        {
                            gridIndex = EquipGridIndex.FuWuQi;
                        }
                        else
                        {
                            gridIndex = EquipGridIndex.WuQi;
                        }
                    }
                    break;
            }
        }
        if (Global.Data.roleData.RoleEquipPartDataDic.ContainsKey((int)gridIndex))
		    return Global.Data.roleData.RoleEquipPartDataDic[(int)gridIndex];
        else
            return null;
    }

    /// <summary>
    /// Looks up in a caller-supplied slot dictionary instead of the role's own. The item and its
    /// config are read before the null check, so a null item or a missing config throws rather than
    /// returning null.
    /// </summary>
    public static RoleEquipData GetRoleEquipDataByEquipType(Server.Data.GoodsData goodsData, Dictionary<int,RoleEquipData> roleEquipData)
    {
        EquipGridIndex gridIndex = EquipGridIndex.NotEquipGridIndex;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        int iCategoriy = goodVO.Categoriy;
        
        // The weapon check depends on the enum order of ItemCategories: every category from
        // ShanDao to FeiBiao, inclusive, counts as a weapon. Here bag index 0 gives FuWuQi, the
        // reverse of the first overload's unknown hand type branch.
        if (iCategoriy >= (int)ItemCategories.ShanDao && iCategoriy <= (int)ItemCategories.FeiBiao)
        {
            if(goodsData.BagIndex == 0)
            {
                gridIndex = EquipGridIndex.FuWuQi;
            }
            else
            {
                gridIndex = EquipGridIndex.WuQi;
            }
        }
        else
        {
            switch ((ItemCategories)iCategoriy)
            {
                case ItemCategories.TouKui:
                    gridIndex = EquipGridIndex.TouKui;
                    break;
                case ItemCategories.KaiJia:
                    gridIndex = EquipGridIndex.ShangYi;
                    break;
                case ItemCategories.HuShou:
                    gridIndex = EquipGridIndex.HuShou;
                    break;
                case ItemCategories.HuTui:
                    gridIndex = EquipGridIndex.HuTui;
                    break;
                case ItemCategories.XueZi:
                    gridIndex = EquipGridIndex.XieZi;
                    break;
                case ItemCategories.XiangLian:
                    gridIndex = EquipGridIndex.XiangLian;
                    break;
                case ItemCategories.JieZhi:
                    if (goodsData.BagIndex == 0)
                    {
                        gridIndex = EquipGridIndex.JieZhi_ZuoShou;
                    }
                    else
                    {
                        gridIndex = EquipGridIndex.JieZhi_YouShou;
                    }
                    break;
                // Belts map to the FuWuQi slot. Categories with no case keep NotEquipGridIndex.
                case ItemCategories.YaoDai:
                    gridIndex = EquipGridIndex.FuWuQi;
                    break;
            }
        }
        if(null == roleEquipData)
        {
            return null;
        }
        if (roleEquipData.ContainsKey((int)gridIndex))
            return roleEquipData[(int)gridIndex];
        else
            return null;
    }
    #endregion

    #region
    /// <summary>
    /// 字符串解析转换成字典数据
    /// </summary>
    public static Dictionary<int, double> StringConvertToDic(string strProps)
    {
        // Only the empty string is special-cased. A null argument is not equal to string.Empty, so
        // it reaches Split and throws.
        if (strProps == string.Empty)
        {
            return new Dictionary<int, double>();
        }
        string[] propStrings = strProps.Split('|');
        Dictionary<int, double> dicProps = new Dictionary<int, double>();
        
        for (int i = 0; i < propStrings.Length; i++)
        {
            string[] propStr = propStrings[i].Split(',');
            dicProps.Add(Convert.ToInt32(propStr[0]), Convert.ToDouble(propStr[1]));
        }
        return dicProps;
    }
    #endregion

    #region 去换行符
    /// <summary>
    /// Strips one trailing "\n" only. "ab\n\n" becomes "ab\n", and "ab\r\n" becomes "ab\r". A null
    /// string throws on Length.
    /// </summary>
    public static string ProcessStr(string str)
    {
        if (str.Length > 0 && str.Substring(str.Length - 1) == "\n")
        {
            str = str.Substring(0, str.Length - 1);
        }
        return str;
    }
    #endregion

    #region
    /// <summary>
    /// 返回的拼接属性，如：防御力:10%
    /// </summary>
    public static string GetZhuoyuePropStr(int flag, double value)
    {
        string propString = string.Empty;
        string flagName = string.Empty;
        // If no tip config exists for the flag, the name is empty but the line is still built.
        RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(flag);
        if (roleTipVO != null)
        {
            flagName = roleTipVO.Name;
        }
        // The value is a fraction shown as a percent. 0.1 gives "+10%". A negative value gets its
        // own minus sign from formatting, and zero gets no sign. The colon is full-width and the
        // line ends with a newline, ready for joining several properties.
        propString = string.Format("{0}： {1}{2}%\n", flagName, (value > 0 ? "+" : string.Empty), value * 100);
        return propString;
    }
    #endregion

    /// <summary>
    /// 把child设置成parent的子物体
    /// </summary>
    public static void AddChild(Transform parent, Transform child)
    {
        // Assigning parent keeps the world pose, so the local values are reset afterwards to put
        // the child at the parent's origin with no rotation and unit scale.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.Euler(Vector3.zero);
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// 清除掉所有组队申请
    /// </summary>
    public static void ClearAllTeamAsk(bool refuse = true)
    {
        // Refusing takes each queued request off the front and sends a refuse command for its
        // role, so every requester is answered. Passing false drops them without telling anyone.
        // Only this second branch checks the queue for null.
        if (refuse)
        {
            while (Super.GData.TeamUIItemQueue.Count > 0)
            {
                TeamUIItem item = Super.GData.TeamUIItemQueue.shift();
                GameInstance.Game.SpriteTeam((int)TeamCmds.Refuse, item.OtherRoleID,0,1);
            }
        }
        else
        {
            if (Super.GData.TeamUIItemQueue != null)
            { 
                Super.GData.TeamUIItemQueue.Clear();
            }
        }
    }

    /// <summary>
    /// 关闭新手指引面板
    /// </summary>
    public static void CloseGameGuide()
    {
    }

    /// <summary>
    /// 判断技能图标是否有提醒
    /// </summary>
    public static void IsSkillTiShi()
    {
        // -1 from the skill check hides the skill study tip. Any other result shows it.
        int isSkillTiShi = ActivityTipManager.OnSkillDataListUpdate();
        if (isSkillTiShi == -1)
        {
            ActivityTipItem item1 = ActivityTipManager.SetActivityTipItemActive((int)E_ActivityType.E_ActivityType_SkillStudy, false);
        }
        else
        {
            ActivityTipItem item2 = ActivityTipManager.SetActivityTipItemActive((int)E_ActivityType.E_ActivityType_SkillStudy, true);
        }
    }
    /// NPC窗口是否打开
    /// <returns></returns>
    public static bool NpcWindowsIsOpen()
    {
        // Returns true when any of the four NPC windows is shown. They are checked in this order,
        // and the first match returns.
        if (PlayZone.GetInstance().IsShowNPCDoingTaskWindow())
        {
            return true;
        }
        else if (PlayZone.GetInstance().IsShowNPCDialogWindow())
        {
            return true;
        }
        else if (PlayZone.GetInstance().IsShowNPCLuaDialogWindow())
        {
            return true;
        }
        else if (PlayZone.GetInstance().IsShowNPCNewTaskWindow())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否有月卡，有的话大袋子不可取消
    /// </summary>
    public static bool CheckIsHaveMonthCard()
    {
        // The month card counts only when its parameter is present and positive. A missing key or
        // a zero value returns false.
        if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey(E_RoleIntParamsType.E_RERT_YUEKABEIBAOFENG) && Global.Data.roleData.RoleCommonUseIntPamams[E_RoleIntParamsType.E_RERT_YUEKABEIBAOFENG] > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 关闭公投Boss大门弹框提示后，再回公会任务Boss传送门再次打开大门
    /// </summary>
    public static void OpenBHFuBenBoss()
    {
        // The map type comes from the last recorded map code, so a map missing from the config
        // does nothing.
        int curMapId = Global.Data.LastMapCode;
        SettingMapVO settingMapVO = ConfigVO<SettingMapVO>.Instance.GetData(curMapId);
        if (null != settingMapVO)
        {
            int mapType = settingMapVO.MapType;
            switch ((E_MapType)mapType)
            {
                case E_MapType.E_MapType_HuangFenghuiBoss:
                    // The guild boss UI opens only on that map type with FamilyBoss set. The flag
                    // is then cleared, so it opens once each time the flag is set.
                    if (UIGlobal.FamilyBoss)
                    {
                        PlayZone.GetInstance().ShowUI(ChuanQiUI.BangHuiBoss, 0);
                        UIGlobal.FamilyBoss = false;
                    }
                    break;
                default:
                    break;

            }
        }
    }
    
}
