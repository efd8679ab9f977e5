/*
 * Part of the static Global class, holding client-side helpers over shared game state in
 * Global.Data and static cache fields. It finds item records by database ID in several in-memory
 * lists. It decides from XML config and role values whether the next WuXue or JingMai level can be
 * activated. It builds a first-character index of blocked words and applies it to text, and it
 * writes and reads per-role settings strings in local storage. The upgrade checks cache parsed
 * config for one target level at a time, the word filters do nothing until the filter init method
 * below has filled FilterFieldsDict, and settings are pipe-separated values whose position is
 * their meaning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Common;

namespace AldaRix.GameEngine.Logic
{
    // 游戏的全局逻辑函数 
    public static partial class Global
    {
        // 计算物品信息
        public static Server.Data.GoodsData GetYuansuGoodsDataByDbID(long dbID, List<Server.Data.GoodsData> goodsDataList = null, bool isUse = false)
        {
            // When no list is passed, the isUse flag picks which of the two shared element lists
            // to search. That getter creates the list on demand, so it never hands back null, and
            // a freshly created list simply yields no match.
            if (goodsDataList == null)
                goodsDataList = GetYuansuGoodsDataList(isUse);

            if (goodsDataList == null)
                return null;

            // Linear scan that returns the first entry whose Id equals dbID, or null when none
            // does; any later entries with the same Id are never reached.
            for (int n = 0; n < goodsDataList.Count; n++)
            {
                if (goodsDataList[n].Id == dbID)
                {
                    return goodsDataList[n];
                }
            }

            return null;
        }

        // 获取元素物品数据集合
        public static List<Server.Data.GoodsData> GetYuansuGoodsDataList(bool isUse = false)
        {
            // isUse false selects Data.YuansuGoodsDataList and true selects
            // Data.YuansuGoodsDataListByUseing. Each is created empty on first request and the
            // same shared instance is returned afterwards, so callers that add or remove items
            // change the global state directly.
            List<Server.Data.GoodsData> list = null;
            if (!isUse)
            {
                if (Data.YuansuGoodsDataList == null)
                    Data.YuansuGoodsDataList = new List<Server.Data.GoodsData>();
                list = Data.YuansuGoodsDataList;
            }
            else
            {
                if (Data.YuansuGoodsDataListByUseing == null)
                    Data.YuansuGoodsDataListByUseing = new List<Server.Data.GoodsData>();
                list = Data.YuansuGoodsDataListByUseing;
            }

            return list;
        }

        public static void SetGoodsDataYuansuProps(Server.Data.GoodsData gd, int level, int exp)
        {
            if (gd == null)
                return;

            // The props list is replaced, not edited: it always holds exactly two values, level at
            // index 0 and exp at index 1. Level 3 with exp 120 becomes [3, 120], and any values
            // the item held before are dropped.
            List<int> propsVals = new List<int>();
            propsVals.Add(level);
            propsVals.Add(exp);
            gd.ElementhrtsProps = propsVals;
        }

        // 圈物品数据放进元素物品队列
        public static void PushGoodsDataToTempQueue(Server.Data.GoodsData gd)
        {
            // The queue is created before the null check, so even a call with a null item leaves a
            // ready, empty queue behind; null items themselves are never enqueued.
            if (TempYuansuGoodsDataQueue == null)
            {
                TempYuansuGoodsDataQueue = new Queue<Server.Data.GoodsData>();
            }

            if (gd == null)
                return;

            TempYuansuGoodsDataQueue.Enqueue(gd);
        }
        // 给定精灵物品DBID获取物品信息
        public static Server.Data.GoodsData GetJingLingGoodsDataByDbID(long id)
        {
            // Returns null both when the list was never created and when no entry has a matching
            // Id; otherwise it returns the first match in list order.
            if (Data.JingLingGoodsDataList == null)
                return null;

            if (Data.JingLingGoodsDataList != null)
            {
                for (int n = 0; n < Data.JingLingGoodsDataList.Count; n++)
                {
                    if (Data.JingLingGoodsDataList[n].Id == id)
                    {
                        return Data.JingLingGoodsDataList[n];
                    }
                }
            }

            return null;
        }

        public static void AddJingLingGoodsData(Server.Data.GoodsData goodsData)
        {
            // Only items whose Site marks the JingLing bag are stored, and others are ignored
            // without notice. The item must not be null because Site is read first. No duplicate
            // check is made, so adding the same item twice stores it twice.
            if (goodsData.Site != (int)SaleGoodsDataTypes.JingLingBag)
                return;

            if (Data.JingLingGoodsDataList == null)
                Data.JingLingGoodsDataList = new List<Server.Data.GoodsData>();

            Data.JingLingGoodsDataList.Add(goodsData);
        }

        public static void RemoveJingLingGoodsData(Server.Data.GoodsData goodsData)
        {
            if (Data.JingLingGoodsDataList == null)
                return;
            // IndexOf uses the element type's equality, so only the first matching entry is
            // removed; a missing item or a list that was never created leaves everything
            // unchanged.
            int n = Data.JingLingGoodsDataList.IndexOf(goodsData);
            if (n >= 0)
            {
                Data.JingLingGoodsDataList.RemoveAt(n);
            }
        }
        // 根据武学等级获取武学名称
        public static string GetWuXueName(int level)
        {
            // The level is turned into a zero-based index before the lookup, so level 3 asks for
            // index 2. A result of zero or less yields the localized "none" text instead of an
            // item name.
            int bufferGoodsID = EquipManager.GetBufferGoodsID((int)BufferGoodTypes.eWuXue, level - 1);
            if (bufferGoodsID > 0)
            {
                return GoodVOLogic.GetGoodsNameByID(bufferGoodsID, false);
            }
            else
            {
                return Localization.Get("STR_Common_None");
            }
        }

        /// <summary>
        /// 是否能激活下一个武学等级
        /// </summary>
        /// <returns></returns>
        public static bool CanActiveNextWuXueLevel()
        {
            // The next level is the stored WuXue value plus one. A stored 9 gives next level 10,
            // which is rejected, so 9 is the highest next level this check can allow.
            int nextWuXueLevel = 1 + GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamsTypes.eWuXue);
            if (nextWuXueLevel >= 10)
            {
                return false;
            }

            // Parsed XML requirements are cached for a single target level and reloaded only when
            // that level changes. The cached level and a DayXiaoHao of 1 are set before loading,
            // so if the config file or row is missing, later calls for the same level skip the
            // reload and still return false at the DayXiaoHao check.
            if (_CacheNextWuXueLevel != nextWuXueLevel)
            {
                _CacheNextWuXueLevel = nextWuXueLevel;
                _CacheNextWuXueLevelDayXiaoHao = 1;

                XElement wuXueXElement = XmlManager.GetGameResXml(@"Config/WuXue.Xml");
                if (wuXueXElement == null)
                {
                    return false;
                }

                // Looks up the WuXue element whose ID attribute equals the next level as text,
                // e.g. "4" when the current level is 3.
                XElement xe = XmlManager.GetXElement(wuXueXElement, "WuXue", "ID", nextWuXueLevel.ToString());
                if (xe == null)
                {
                    return false;
                }

                _CacheNextWuXueLevelNeedRoleLevel = (int)XmlManager.GetXElementAttributeInt(xe, "LevelLimit");
                _CacheNextWuXueLevelNeedWuXin = (int)XmlManager.GetXElementAttributeInt(xe, "WuXing");
                _CacheNextWuXueLevelNeedYinLiang = (int)XmlManager.GetXElementAttributeInt(xe, "NeedMoney");
                _CacheNextWuXueLevelDayXiaoHao = XmlManager.GetXElementAttributeDouble(xe, "DayXiaoHao");
            }
            
            // Any positive DayXiaoHao from config blocks activation; only rows where it is zero or
            // below reach the remaining checks.
            if (_CacheNextWuXueLevelDayXiaoHao > 0)
            {
                return false;
            }
            // Both remaining requirements must hold: the role's level must reach LevelLimit and
            // its WuXin param must reach WuXing, and equal values pass.
            if (Global.Data.roleData.Level < _CacheNextWuXueLevelNeedRoleLevel)
            {
                return false;
            }

            if (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamsTypes.eWuXin)
                 < _CacheNextWuXueLevelNeedWuXin)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 判断经脉名
        /// name: GetJingMaiNameNew
        /// const: GetJingMaiName 与老代码冲突
        /// </summary>
        /// <returns></returns>
        public static string GetJingMaiNameNew(int level)
        {
            // As in GetWuXueName, the level becomes a zero-based index into the JingMai buffer
            // goods, and a non-positive ID yields the localized "none" text.
            int bufferGoodsID = EquipManager.GetBufferGoodsID((int)BufferGoodTypes.eJingMai, level - 1);
            if (bufferGoodsID > 0)
            {
                return GoodVOLogic.GetGoodsNameByID(bufferGoodsID, false);
            }
            else
            {
                return Localization.Get("STR_Common_None");
            }
        }

        /// <summary>
        /// 是否能激活下一个经脉等级
        /// </summary>
        /// <returns></returns>
        public static bool CanActiveNextJingMaiLevel()
        {
            // The next level is the stored JingMai value plus one, so a role with no JingMai level
            // checks level 1.
            int nextJingMaiLevel = 1 + GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamsTypes.eJingMai);

            // The length of the comma-separated JingMaiBufferGoodsIDs system parameter is the
            // level cap. With five IDs, a stored level of 5 gives next level 6, which is greater
            // than the length and is rejected.
            int[] jingMaiBufferGoodsIDSList = ConfigSystemParam.GetSystemParamIntArrayByName(
                                                                    "JingMaiBufferGoodsIDs", ',');
            if (nextJingMaiLevel > jingMaiBufferGoodsIDSList.Length)
            {
                return false;
            }

            // Requirements are cached per target level as in the WuXue check, and the cached level
            // is set before the XML is read.
            if (_CacheNextJingMaiLevel != nextJingMaiLevel)
            {
                _CacheNextJingMaiLevel = nextJingMaiLevel;
                // 条件设置为 不可能值
                _CacheNextJingMaiLevelNeedRoleLevel = 0xFFFFFF;

                // If the file or row is missing, the role level requirement keeps the value set
                // just above, so later calls for this level fail at the level check without
                // rereading the XML.
                XElement jingMaiXElement = XmlManager.GetGameResXml(@"Config/JingMai.Xml");
                if (jingMaiXElement == null)
                {
                    return false;
                }

                // The row is found by the element name "JinMai" and an ID attribute equal to the
                // next level.
                XElement xe = XmlManager.GetXElement(jingMaiXElement, "JinMai", "ID", nextJingMaiLevel.ToString());
                if (xe == null)
                {
                    return false;
                }

                _CacheNextJingMaiLevelNeedRoleLevel = (int)XmlManager.GetXElementAttributeInt(xe, "LevelLimit");
                _CacheNextJingMaiLevelNeedZhenQi = (int)XmlManager.GetXElementAttributeInt(xe, "ZhenQi");
                _CacheNextJingMaiLevelNeedTongQian = (int)XmlManager.GetXElementAttributeInt(xe, "BindMoney");
                string wxsStr = XmlManager.GetXElementAttributeStr(xe, "NeedGoods");
                // NeedGoods is "goodsID,count". In any other form, no goods are required.
                if (wxsStr.Split(',').Length == 2)
                {
                    // For a NeedGoods value of "1001,3", goods ID 1001 and a count of 3 are
                    // cached.
                    _CacheNextJingMaiLevelNeedGoods = Global.SafeConvertToInt32(wxsStr.Split(',')[0]);
                    _CacheNextJingMaiLevelNeedGoodsNum = Global.SafeConvertToInt32(wxsStr.Split(',')[1]);
                }
                else
                {
                    _CacheNextJingMaiLevelNeedGoods = 0;
                    _CacheNextJingMaiLevelNeedGoodsNum = 0;
                }
            }

            // Checks run in order: Money1 against BindMoney, role level against LevelLimit, the
            // ZhenQi param against ZhenQi, then the item count. The first unmet one returns false.
            if (Global.Data.roleData.Money1 < _CacheNextJingMaiLevelNeedTongQian)
            {
                return false;
            }
            if (Global.Data.roleData.Level < _CacheNextJingMaiLevelNeedRoleLevel)
            {
                return false;
            }
            if (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamsTypes.eZhenQi)
                 < _CacheNextJingMaiLevelNeedZhenQi)
            {
                return false;
            }
            // The item count is checked only when an item ID above zero was configured, so rows
            // without a valid NeedGoods skip it. The count compared is the total GoodsManager
            // reports for that ID.
            if (_CacheNextJingMaiLevelNeedGoods > 0 && GoodsManager.GetTotalGoodsCountByID(_CacheNextJingMaiLevelNeedGoods)
                 < _CacheNextJingMaiLevelNeedGoodsNum)
            {
                return false;
            }

            return true;
        }

        // 初始化腾讯屏蔽字库
        public static void InitFilterFieldsForTencent()
        {
            try
            {
                // The index is built once: after FilterFieldsDict is assigned, later calls do
                // nothing. Because it is assigned before parsing, an exception midway leaves a
                // partly filled dictionary that is kept, and the error is only logged.
                if (FilterFieldsDict == null)
                {
                    HashSet<string> filterFields = new HashSet<string>();
                    FilterFieldsDict = new DictionaryView<string, List<string>>();
                    string filterWordsText = TextManager.GetGameResTxt(string.Format("filterwords", "filterwords"));
                    if (filterWordsText != null)
                    {
                        // Each line of the filterwords text resource is split on tabs. For example
                        // "7\tfoo&bar\t" gives three parts, and its middle part becomes the word
                        // "foobar".
                        string[] filArray = filterWordsText.Split('\n');
                        for (int n = 0; n < filArray.Length; n++)
                        {
                            string[] filword = filArray[n].Split('\t');
                            // 因为配置表格式为 序列 +"\t"+ 屏蔽字 + "\n"+...等等之组合，所以有两个\t切割格式为3项
                            if (filword.Length == 3)
                            {
                                string word = filword[1];

                                if (word.Contains("&"))  // 将游戏中加入的屏蔽字库控制符号&去除
                                {
                                    word = word.Replace("&", string.Empty);

                                }
                                // The HashSet drops words listed more than once, so each word
                                // enters the index a single time.
                                filterFields.Add(word);
                            }
                        }
                        string key = string.Empty;
                        List<string> value = null;
                        foreach (var fiteldItem in filterFields)
                        {
                            // Words are grouped under their first character as a one-character
                            // string key, so "abc" and "axe" share the list under "a". The lookup
                            // methods below probe the index with each input character in the same
                            // form. An empty word makes Substring throw, which the catch below
                            // logs.
                            key = fiteldItem.Substring(0, 1);
                            if (string.IsNullOrEmpty(key))
                            {
                                key = fiteldItem.Trim().Substring(0, 1);
                            }
                            value = null;
                            // The first word for a key creates its list, and later words with the
                            // same key are appended to it.
                            if (FilterFieldsDict.TryGetValue(key, out value) && value != null)
                            {
                                value.Add(fiteldItem);
                            }
                            else
                            {
                                value = new List<string>();
                                value.Add(fiteldItem);
                                FilterFieldsDict.Add(key, value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so a bad resource leaves the game
                // running with whatever part of the index was built.
                Server.Tools.LogManager.WriteException(string.Format("初始化屏蔽字库异常: " +
                                                                     "{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 替换输入内容中的屏蔽字
        /// 20130801
        /// </summary>
        /// <param name="text">输入字符串</param>
        /// <returns>替换后字符串</returns>
        public static string ReplaceFilterFileds(string text)
        {
            if (FilterFieldsDict == null)
            {
                return text;
            }

            string replaceText = text;
            char[] characters = replaceText.ToCharArray();

            // Each distinct character of the input is used once as an index key, so "aaa" probes
            // only "a". Characters come from the original text, while replacements accumulate in
            // replaceText.
            List<string> checkedHashCodeIndex = new List<string>();
            for (int i = 0; i < characters.Length; i++)
            {
                string hashCodeIndex = characters[i].ToString();
                if (string.IsNullOrEmpty(hashCodeIndex))
                {
                    continue;
                }
                if (checkedHashCodeIndex.Contains(hashCodeIndex))
                {
                    continue;
                }
                checkedHashCodeIndex.Add(hashCodeIndex);

                List<string> filterFiledsList = null;
                // For each key found, the words listed under it are applied in list order to the
                // text as already changed by earlier keys. Each word is passed to StringReplaceAll
                // with "***" as the replacement.
                if (FilterFieldsDict.TryGetValue(hashCodeIndex, out filterFiledsList) && filterFiledsList != null)
                {
                    int n = filterFiledsList.Count;
                    for (int t = 0; t < n; t++)
                    {
                        replaceText = StringReplaceAll(replaceText, filterFiledsList[t], "***");
                    }
                }
            }
            return replaceText;

        }

        /// <summary>
        /// 是否包含屏蔽字符
        /// </summary>
        /// <param name="text">待比较字符串</param>
        /// <returns>true 是； false:不是</returns>
        public static bool IncludeReplaceFilterFileds(string text)
        {
            if (FilterFieldsDict == null)
            {
                return false;
            }
            string replaceText = text;
            char[] characters = replaceText.ToCharArray();
            // Unlike the replacer, characters are not deduplicated, so a repeated character
            // repeats its list scan.
            for (int i = 0; i < characters.Length; i++)
            {
                string hashCodeIndex = characters[i].ToString();
                if (string.IsNullOrEmpty(hashCodeIndex))
                {
                    continue;
                }

                List<string> filterFiledsList = null;
                if (FilterFieldsDict.TryGetValue(hashCodeIndex, out filterFiledsList) && filterFiledsList != null)
                {
                    int n = filterFiledsList.Count;

                    for (int t = 0; t < n; t++)
                    {
                        // Each candidate word is searched in the whole text, not only at the
                        // probing character's position. The first word found returns true, so the
                        // result tells only whether some blocked word occurs, not which or where.
                        if (text.IndexOf(filterFiledsList[t]) != -1)
                        {
                            return true;
                        }
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// 根据ID 读取系统Tip 信息 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetSystemTipByID(string id)
        {
            // Reads the Tip row whose ID attribute equals id and returns its Description
            // attribute. Returns null when the file or the row is missing.
            XElement xml = XmlManager.GetGameResXml(@"Config/SystemTips.Xml");
            if (xml == null)
            {
                return null;
            }
            XElement xe = XmlManager.GetXElement(xml, "Tip", "ID", id);
            if (xe == null)
            {
                return null;
            }
            string description = (string)XmlManager.GetXElementAttributeStr(xe, "Description");
            return description;
        }


        /// <summary>
        /// 根据 物品ID 搜索 物品背包 显示list 查找物品
        /// </summary>
        /// <param name="goodsDbID"></param>
        /// <returns></returns>
        public static Server.Data.GoodsData GetPackGoodsDataByDbID(long goodsDbID)
        {
            // Returns null when the pack list was never created or when no entry has a matching
            // Id; otherwise it returns the first match.
            if (Data.ViewGoodsPackDataList == null)
            {
                return null;
            }

            for (int i = 0; i < Data.ViewGoodsPackDataList.Count; i++)
            {
                if (Data.ViewGoodsPackDataList[i].Id == goodsDbID)
                {
                    return Data.ViewGoodsPackDataList[i];
                }
            }
            return null;
        }


        /// <summary>
        /// 保存玩家系统设置
        /// </summary>
        public static void SaveSystemSettings()
        {
            // Settings are saved only when Data and roleData exist, because the storage key
            // includes the role ID. Each role keeps its own entry, e.g. RoleID 1001 uses
            // "MstSettings_1001".
            if (Data != null && Data.roleData != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Thirty fields are written in a fixed order, separated by pipes, with no pipe
                // before the first. bool.ToString gives "True" or "False", which Convert.ToBoolean
                // in LoadSystemSettings parses back. Position is the only identifier, and the
                // loader reads indexes 0 to 29, so new fields must be appended at the end.
                sb.Append(Server.Tools.StringUtil.substitute("{0}", Data.SysSetting.HideOtherRoles.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.HideOtherRolesBloodBar.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.HideChatPopupWin.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.HideGameEffect.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.HideTeamMembersFace.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.RefuseTeamRequest.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.RefusePrivateChat.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.RefuseExchangeRequest.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.CloseGameMusic.ToString()));
                // Index 9 is taken from Global.CloseGameAudio rather than the settings object, and
                // loading writes it back to the same field.
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", CloseGameAudio.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.AutoAcceptTeamApply.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.AutoAcceptTeamInvite.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.ShowMonsterName.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.HidePaiHangHeaderPics.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.ShowGoodsPackName.ToString()));
                // Index 15 holds the quality setting as its enum integer, which the loader casts
                // back to TMQualitySetting.
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", (int)LGQualityManager.QualitySetting));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.BangHuiJoin.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.SiLiaoYuYin.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.HaoYouYuYin.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.DuiWuYuYin.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.BangHuiYuYin.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.TeamFreePick.ToString()));
                // Index 22 holds PlayerNum, from which the loader derives MaxVisiblePlayer.
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.PlayerNum.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.eatBai.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.eatlv.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.eatLan.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.eatZi.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.eatCheng.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.eatHong.ToString()));
                sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.SysSetting.RefuseShowFlowerEffect.ToString()));

                LocalStorage.SetString(Server.Tools.StringUtil.substitute("MstSettings_{0}", Data.roleData.RoleID), sb.ToString());
            }
        }

        /// <summary>
        /// 载入玩家系统设置
        /// </summary>
        public static void LoadSystemSettings()
        {
            // Unlike the save, this does not check Data or roleData, so a role must already be
            // loaded.
            string val = LocalStorage.GetString(Server.Tools.StringUtil.substitute("MstSettings_{0}", Data.roleData.RoleID));
            // With nothing stored for this role, quality is set to Auto, a new SystemSettingData
            // replaces the settings object, and CloseGameAudio takes that object's default.
            if (string.IsNullOrEmpty(val))
            {
                LGQualityManager.QualitySetting = TMQualitySetting.Auto;
                Data.SysSetting = new SystemSettingData();
                CloseGameAudio = Data.SysSetting.mCloseGameAudio;
                return;
            }


            // Otherwise values are written into the existing SysSetting object, so it must already
            // exist. Indexes 0 to 20 are read unconditionally: a stored string with fewer than 21
            // fields throws IndexOutOfRangeException, and a field that does not parse as a boolean
            // makes Convert.ToBoolean throw FormatException.
            string[] sArr = val.Split('|');
            Data.SysSetting.HideOtherRoles = Convert.ToBoolean(sArr[0]);
            Data.SysSetting.HideOtherRolesBloodBar = Convert.ToBoolean(sArr[1]);
            Data.SysSetting.HideChatPopupWin = Convert.ToBoolean(sArr[2]);
            Data.SysSetting.HideGameEffect = Convert.ToBoolean(sArr[3]);
            Data.SysSetting.HideTeamMembersFace = Convert.ToBoolean(sArr[4]);
            Data.SysSetting.RefuseTeamRequest = Convert.ToBoolean(sArr[5]);
            Data.SysSetting.RefusePrivateChat = Convert.ToBoolean(sArr[6]);
            Data.SysSetting.RefuseExchangeRequest = Convert.ToBoolean(sArr[7]);
            Data.SysSetting.CloseGameMusic = Convert.ToBoolean(sArr[8]);
            CloseGameAudio = Convert.ToBoolean(sArr[9]);
            Data.SysSetting.AutoAcceptTeamApply = Convert.ToBoolean(sArr[10]);
            Data.SysSetting.AutoAcceptTeamInvite = Convert.ToBoolean(sArr[11]);
            Data.SysSetting.ShowMonsterName = Convert.ToBoolean(sArr[12]);
            Data.SysSetting.HidePaiHangHeaderPics = Convert.ToBoolean(sArr[13]);
            Data.SysSetting.ShowGoodsPackName = Convert.ToBoolean(sArr[14]);
            LGQualityManager.QualitySetting = (TMQualitySetting)Global.SafeConvertToInt32(sArr[15]);
            Data.SysSetting.BangHuiJoin = Convert.ToBoolean(sArr[16]);
            Data.SysSetting.SiLiaoYuYin = Convert.ToBoolean(sArr[17]);
            Data.SysSetting.HaoYouYuYin = Convert.ToBoolean(sArr[18]);
            Data.SysSetting.DuiWuYuYin = Convert.ToBoolean(sArr[19]);
            Data.SysSetting.BangHuiYuYin = Convert.ToBoolean(sArr[20]);
            // Fields from index 21 on are optional. Each is read only when the string is long
            // enough, so a string saved with fewer fields leaves those settings at their current
            // values.
            if (sArr.Length > 21)
            {
                Data.SysSetting.TeamFreePick = Convert.ToBoolean(sArr[21]);
            }
            if (sArr.Length > 22)
            {
                // MaxVisiblePlayer is set one below PlayerNum, so a stored 10 gives 9.
                Data.SysSetting.PlayerNum = Convert.ToInt32(sArr[22]);
                LGQualityManager.MaxVisiblePlayer = Data.SysSetting.PlayerNum - 1;
            }
            else
            {
                //由于这个字段是后面添加的，如果不为空对最低屏蔽细节设置进行下处理
                int minSeenPlayer = ConfigSystemParam.GetSystemParamIntNumByName("MinSeenPlayer");
                // When the string has no PlayerNum, the MinSeenPlayer system param supplies it,
                // e.g. 5 gives PlayerNum 5 and MaxVisiblePlayer 4. A value of zero or less leaves
                // both unchanged.
                if (minSeenPlayer > 0)
                {
                    Data.SysSetting.PlayerNum = minSeenPlayer;
                    LGQualityManager.MaxVisiblePlayer = Data.SysSetting.PlayerNum - 1;
                }
            }
            if (sArr.Length > 23)
            {
                Data.SysSetting.eatBai = Convert.ToBoolean(sArr[23]);
            }
            if (sArr.Length > 24)
            {
                Data.SysSetting.eatlv = Convert.ToBoolean(sArr[24]);
            }
            if (sArr.Length > 25)
            {
                Data.SysSetting.eatLan = Convert.ToBoolean(sArr[25]);
            }
            if (sArr.Length > 26)
            {
                Data.SysSetting.eatZi = Convert.ToBoolean(sArr[26]);
            }
            if (sArr.Length > 27)
            {
                Data.SysSetting.eatCheng = Convert.ToBoolean(sArr[27]);
            }
            if (sArr.Length > 28)
            {
                Data.SysSetting.eatHong = Convert.ToBoolean(sArr[28]);
            }

            if (sArr.Length > 29)
            {
                Data.SysSetting.RefuseShowFlowerEffect = Convert.ToBoolean(sArr[29]);
            }
        }

        /// <summary>
        /// 保存玩家自动战斗设置
        /// </summary>
        public static void SaveAutoFightSettings()
        {
            // Returns without saving when there is no Data or role. The key "MstFightSettings_"
            // plus RoleID keeps each role's fight settings apart from its system settings entry.
            if (Data == null || Data.roleData == null)
                return;

            StringBuilder sb = new StringBuilder();
            // Fifty values are joined with pipes in a fixed order, from FightRadius at index 0 to
            // Color_Hong at index 49. Position is the only identifier, so inserting or reordering
            // fields changes the meaning of strings already stored.
            sb.Append(Server.Tools.StringUtil.substitute("{0}", Data.AutoFightData.FightRadius.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.MaxFightSecs.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGetEquips.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGetThings.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGoBack.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGoBackWhenNoLifeDrugs.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGoBackWhenNoMagicDrugs.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.DontAttackBigBoss.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoRealive.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoUseExpCard.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoUseLifeReserveDrugs.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoUseMagicReserveDrugs.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGetMoney.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoGetDrugs.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoAntiAttack.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoOpenLieHuoJianQi.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoOpenFSHunDun.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoZhaohuanShenshou.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.LifeLessThanXDoByVIP.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.MagicLessThanXDoByVIP.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.LifeLessThanX.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.MagicLessThanX.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.LifeLessThanXAutoUse.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.MagicLessThanXAutoUse.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.IsOnlineGuaJi.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Multi.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.TimeMax.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.YaoPin.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.JinBi.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.GoldUsed.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoPickThingFlags.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.SkillID.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoCollectWhite.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoCollectGreen.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoCollectBlue.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoCollectPurple.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoBuyDrug.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.QiTaDaoJu.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.ZhuangBei.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.YuanBao.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.CaiLiao.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.RenWuDaoJu.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.TuJianSuiPian.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Color_Bai.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Color_Lv.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Color_Lan.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Color_Zi.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Color_Cheng.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.AutoPickUp.ToString()));
            sb.Append(Server.Tools.StringUtil.substitute("|{0}", Data.AutoFightData.Color_Hong.ToString()));

            LocalStorage.SetString(Server.Tools.StringUtil.substitute("MstFightSettings_{0}", Data.roleData.RoleID),
                                   sb.ToString());

            // After the write, an error-level debug log records Color_Lan and the storage key on
            // every save.
            Global.GameDebugError("不要害怕。。为了解决JIRA 特加日志跟踪  http://jira.example:8080/browse/MUII-3137  保存全局数据到rms   SaveAutoFightSettings() Global.Data.AutoFightData.Color_Lan：{0}  rmsName:{1}", Data.AutoFightData.Color_Lan, Server.Tools.StringUtil.substitute("MstFightSettings_{0}", Data.roleData.RoleID));
        }
    }
}
