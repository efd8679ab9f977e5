/*
 * Static helpers over the shared Data state and the ConfigVO tables answer game-rule questions
 * about dungeons, maps, PK names, chat, teams, friends, auto-fight settings and items. Most
 * methods scan a config table or a role list and return the first match, or null, -1 or 0 when
 * nothing fits. The GuMu map lists are built once, on first request, and then kept in shared
 * static fields. The auto-fight helpers work as round trips. CopyAutoFight clones the settings
 * object, and GetAutoGetThingsFlag and SetAutoGetThingsValus pack and unpack the pick-up switches
 * as bits. LoadAutoFightSettings restores fields from a pipe-separated string, in the order of the
 * field-name list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        #region 副本

        /// <summary>
        /// 副本的次数数据：副本与同一 TimesID 的副本共用一条，没有打过时为 null
        /// </summary>
        public static FuBenData GetFuBenData(int fubenID)
        {
            // Missing role data is treated like a dungeon never played, so callers get null
            // instead of an exception.
            if (Data == null || Data.roleData == null || Data.roleData.FuBenDatas == null)
            {
                return null;
            }
            FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(fubenID);
            // Dungeons that share a TimesID share one count record. A dungeon without a config row
            // uses its own ID as the times ID, so an unknown ID 5 matches a record whose TimesID
            // is 5.
            int timesID = null != fubenVO ? fubenVO.TimesID : fubenID;
            // This is a linear scan, so if two records carried the same TimesID the earlier one
            // would win.
            for (int i = 0; i < Data.roleData.FuBenDatas.Count; i++)
            {
                if (Data.roleData.FuBenDatas[i].TimesID == timesID)
                {
                    return Data.roleData.FuBenDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 某类(CopyType)副本的次数数据，fuBenVO 为该类的第一个副本配置
        /// </summary>
        public static FuBenData GetFuBenDataByType(int copyType, out FuBenVO fuBenVO)
        {
            fuBenVO = null;
            // The order in which the config table enumerates decides which dungeon counts as the
            // first of the type.
            DictionaryView<int, FuBenVO>.Enumerator enumerator = ConfigVO<FuBenVO>.Instance.GetData().GetEnumerator();
            while (enumerator.MoveNext())
            {
                FuBenVO vo = enumerator.Current.Value;
                if (vo == null || vo.CopyType != copyType)
                {
                    continue;
                }
                // The first config is kept so the caller still gets a config for the type when no
                // dungeon of that type has a record yet.
                if (fuBenVO == null)
                {
                    fuBenVO = vo;
                }
                // Dungeons sharing a TimesID return the same record, so the first dungeon of the
                // type that has a record decides both results.
                FuBenData data = GetFuBenData(vo.ID);
                if (data != null)
                {
                    fuBenVO = vo;
                    return data;
                }
            }
            // At this point fuBenVO is the first config of the type, or null when no config has
            // that type.
            return null;
        }

        /// <summary>
        /// 当前副本地图的限定时间(分钟)，不是副本地图时为 0
        /// </summary>
        public static int GetCurrentFuBenMapLimitTimeMinutes()
        {
            // Reads the role's current map code; a map with no dungeon-map config gives 0.
            FubenMapVO fubenMapVO = FubenMapVO.GetFuBenMapElement(Data.roleData.MapCode);
            return null != fubenMapVO ? fubenMapVO.MaxTime : 0;
        }

        /// <summary>
        /// 副本地图的最小扫荡时间(分钟)
        /// </summary>
        public static int GetFuBenMapMinSaoDangTime(int mapCode)
        {
            FubenMapVO fubenMapVO = FubenMapVO.GetFuBenMapElement(mapCode);
            return null != fubenMapVO ? fubenMapVO.MinSaoDangTime : 0;
        }

        #endregion

        #region 地图

        /// <summary>
        /// 第一张属于该场景类型的地图编号，没有时为 -1
        /// </summary>
        public static int GetMapCodeByUIClass(SceneUIClasses sceneUIClass)
        {
            DictionaryView<int, SettingMapVO>.Enumerator enumerator = ConfigVO<SettingMapVO>.Instance.GetData().GetEnumerator();
            while (enumerator.MoveNext())
            {
                // MapType is compared with the enum's numeric value. When several maps share a
                // type, the table's enumeration order picks the winner.
                if (enumerator.Current.Value != null && enumerator.Current.Value.MapType == (int)sceneUIClass)
                {
                    return enumerator.Current.Key;
                }
            }
            return -1;
        }

        /// <summary>
        /// 是否在竞技场(ArenaBattle)的地图中
        /// </summary>
        public static bool IsInArenaBattleMap()
        {
            // Returns true as soon as any arena entry uses the current map; an empty list gives
            // false.
            ListView<ArenaBattleVO> list = ArenaBattleVO.GetAllData();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].MapCode == Data.roleData.MapCode)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 试炼之地(古墓)的地图，来自系统参数 GuMuLevelMapList："最小等级,最大等级,地图编号|..."
        /// </summary>
        public static List<int> GetGuMuMapList()
        {
            // Both getters go through the same lazy load, so whichever is called first builds both
            // collections.
            LoadGuMuLevelMapList();
            return GuMuMapList;
        }

        /// <summary>
        /// 试炼之地各档的等级范围：最小等级 -> 最大等级
        /// </summary>
        public static Dictionary<int, int> GetGuMuMapLevelLimit()
        {
            LoadGuMuLevelMapList();
            return GuMuMaplevelList;
        }

        private static void LoadGuMuLevelMapList()
        {
            // A non-null GuMuMapList marks the load as done. GuMuMaplevelList is created alongside
            // it, so both collections become ready together.
            if (GuMuMapList != null)
            {
                return;
            }
            GuMuMapList = new List<int>();
            GuMuMaplevelList = new Dictionary<int, int>();
            // Each row of the parameter arrives as an int array of its comma-separated fields,
            // keyed by row.
            Dictionary<int, int[]> items = ConfigSystemParam.GetSystemParamIntDictByName("GuMuLevelMapList");
            // Rows are fetched by the keys 0 through Count-1 in that order. This is also the order
            // in which maps enter GuMuMapList.
            for (int i = 0; i < items.Count; i++)
            {
                int[] fields = items[i];
                // A row with fewer than three fields is skipped whole, so it adds neither a level
                // range nor a map.
                if (fields.Length < 3)
                {
                    continue;
                }
                // For example, the row 10,49,8001 maps minimum level 10 to maximum level 49 and
                // appends map 8001. A repeated minimum level overwrites the range but still
                // appends its map, so the two collections can differ in size.
                GuMuMaplevelList[fields[0]] = fields[1];
                GuMuMapList.Add(fields[2]);
            }
        }

        /// <summary>
        /// 寻路去别的地图时能否马上骑上坐骑：有在用且没骑着的坐骑，主角没在上坐骑，当前地图不禁止骑乘(MapFlags 第 5 位)
        /// </summary>
        public static bool CanAutoUseHorse()
        {
            // Without a scene or a leader there is nothing to mount, so auto-riding is refused.
            if (Data.GameScene == null || Data.GameScene.Leader == null)
            {
                return false;
            }
            MountsDataV2 data = Data.roleData.mountsDataV2;
            // Riding needs a mount that is marked in use and not already flagged as riding in the
            // role data.
            if (data == null || !data.IsUse || data.IsRiding)
            {
                return false;
            }
            // Riding is also refused while the leader is on a horse or a mount is still loading,
            // so a second ride request is not sent.
            if (Data.GameScene.Leader.OnHorse || Data.GameScene.Leader.IsLoadingMount)
            {
                return false;
            }
            SettingMapVO settingMapVO = ConfigVO<SettingMapVO>.Instance.GetData(Data.roleData.MapCode);
            // Shift binds tighter than &, so this tests bit value 32. MapFlags 33 gives 32 and
            // forbids riding, while MapFlags 1 gives 0 and allows it. A map with no settings row
            // allows riding.
            return settingMapVO == null || (settingMapVO.MapFlags & 1 << 5) == 0;
        }

        /// <summary>
        /// 马上请求骑上坐骑，不等自动上坐骑的间隔
        /// </summary>
        public static void QuickUseHorse()
        {
            Data.GameScene.ResetAutoLoadMountTime(true);
            Network.GameInstance.Game.CMD_SPR_MOUNTLIST_RIDE();
        }

        #endregion

        #region PK

        /// <summary>
        /// 名字颜色：0 白名，1 黄名(达到 PKValueEqPKPoints)，2 红名(达到 MinRedNamePKPoints)
        /// </summary>
        public static int GetNameColorIndexByPKPoints(int pkPoints)
        {
            // Red is tested first, so points that meet both thresholds give 2. With thresholds 100
            // and 200, 150 points give 1 and 250 points give 2.
            if (pkPoints >= MinRedNamePKPoints)
            {
                return 2;
            }
            if (pkPoints >= PKValueEqPKPoints)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 是否紫名：紫名从 StartPurpleNameTicks 起持续 MaxPurpleNameTicks 毫秒
        /// </summary>
        public static bool IsPurpleName(RoleData roleData)
        {
            // A start of zero or less means the purple state was never set.
            if (roleData == null || roleData.StartPurpleNameTicks <= 0)
            {
                return false;
            }
            // For example, a start of 10000, a current time of 65000 and a limit of 60000 give
            // 55000 < 60000, so the name is still purple. From 70000 on it has ended.
            return GetCorrectLocalTime() - roleData.StartPurpleNameTicks < MaxPurpleNameTicks;
        }

        #endregion

        #region 聊天

        /// <summary>
        /// 是否含有被屏蔽的 html 标签
        /// </summary>
        public static bool IsHaveHtmlLabel(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            // Only the text is lower-cased, so the entries of htmlLabelArr must themselves be
            // lower-case to match. A substring hit anywhere in the text counts.
            string lowerText = text.ToLower();
            for (int i = 0; i < htmlLabelArr.Length; i++)
            {
                if (lowerText.Contains(htmlLabelArr[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 发送前把输入框里的物品名 "[名字]" 换成物品链接
        /// </summary>
        public static string ChatStringIn(string text, List<GoodsData> goodsList)
        {
            if (string.IsNullOrEmpty(text) || goodsList == null)
            {
                return text;
            }
            // Goods are handled in list order, and each one replaces only the first remaining
            // occurrence of its name. Two items with the same title therefore fill two successive
            // occurrences.
            for (int i = 0; i < goodsList.Count; i++)
            {
                // Goods with no config row are left as plain text.
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsList[i].GoodsID);
                if (goodVO == null)
                {
                    continue;
                }
                string name = "[" + goodVO.Title + "]";
                int index = text.IndexOf(name);
                if (index < 0)
                {
                    continue;
                }
                // For example, 'buy [Sword] now' with a goods item titled Sword becomes 'buy ',
                // then the item's link markup, then ' now'.
                text = text.Substring(0, index) + ChatUILogic.GetTextColoeByGoodsIDHTML(goodsList[i]) + text.Substring(index + name.Length);
            }
            return text;
        }

        /// <summary>
        /// 发送世界聊天要求的最低等级
        /// </summary>
        public static int GetMinLevelForSendWorldMessage()
        {
            // A negative parameter is clamped to 0, and a value beyond int range is truncated by
            // the cast.
            long param = ConfigSystemParam.GetSystemParamIntByName("MinLevelForSendWorldMessage");
            if (param < 0)
            {
                return 0;
            }
            return (int)param;
        }

        /// <summary>
        /// 两次世界聊天的最小间隔(秒)
        /// </summary>
        public static int GetMinIntervalSecsForSendWorldMessage()
        {
            // Uses the same clamping as the level check: a negative value becomes 0.
            long param = ConfigSystemParam.GetSystemParamIntByName("MinIntervalSecsForSendWorldMessage");
            if (param < 0)
            {
                return 0;
            }
            return (int)param;
        }

        #endregion

        #region 时间

        public static DateTime GetServerMergeTime()
        {
            return _ServerMergeTime;
        }

        public static DateTime GetJieriTime()
        {
            return _JieriTime;
        }

        /// <summary>
        /// 开服第 day 天(开服当天为第 1 天)的 hour:minute:second
        /// </summary>
        public static DateTime GetHuodongTimeDateTime(int day, int hour, int minute, int second)
        {
            // .Date drops the time of day of the start, so day 1 is the start date at midnight.
            // Day 3 with 20:30:00 gives two days later at 20:30, and hours above 23 roll into the
            // next day.
            DateTime startDay = GetServerStartTime().Date;
            return startDay.AddDays(day - 1).AddHours(hour).AddMinutes(minute).AddSeconds(second);
        }

        #endregion

        #region 队伍

        /// <summary>
        /// 在队伍中时先询问是否退出队伍，确认后退出并执行 enterAction，返回 true；
        /// 没有队伍(leaderCanEnter 时队长也算)返回 false，由调用者直接进入
        /// </summary>
        public static bool LeaveTeamEnter(int npcID, Action enterAction, bool leaderCanEnter = false)
        {
            // Without a team there is nothing to leave, so the caller enters directly.
            if (!TeamUIManager.HasTeam)
            {
                return false;
            }
            // With leaderCanEnter set, the leader keeps the team and enters directly.
            if (leaderCanEnter && TeamUIManager.IsMeLeader)
            {
                return false;
            }
            // The dialog only queues the choice, so true is returned at once. Leaving and entering
            // run later, in the confirm callback, and cancelling does neither.
            TMUITool.MessageBox(Localization.Get("STR_TUICHUDUIWUQIANWANG6966"), delegate(GameObject go)
            {
                // The leave request is sent before enterAction runs, and nothing here waits for
                // its reply.
                TeamUIManager.RequestLeaveTeam();
                if (enterAction != null)
                {
                    enterAction();
                }
            }, null);
            return true;
        }

        #endregion

        #region 社交

        /// <summary>
        /// 战盟职务名称
        /// </summary>
        public static string GetBHZhiWu(int zhiWu)
        {
            // Any value outside the five named posts, including unknown numbers, falls through to
            // the temporary-member text.
            switch ((FightTeamManagerLogic.ZhanMengZhiWus)zhiWu)
            {
                case FightTeamManagerLogic.ZhanMengZhiWus.ShouLing:
                    return Localization.Get("STR_MENGZHU3233");
                case FightTeamManagerLogic.ZhanMengZhiWus.FuShouLing:
                    return Localization.Get("STR_FUMENGZHU3232");
                case FightTeamManagerLogic.ZhanMengZhiWus.NeiZhengGuan:
                    return Localization.Get("STR_NEIZHENGGUAN5932");
                case FightTeamManagerLogic.ZhanMengZhiWus.JingYingChengYuan:
                    return Localization.Get("STR_JINGYINGCHENGYUAN5933");
                case FightTeamManagerLogic.ZhanMengZhiWus.NormalChengYuan:
                    return Localization.Get("STR_ZHENGSHICHENGYUAN5934");
                default:
                    return Localization.Get("STR_LINSHICHENGYUAN5935");
            }
        }

        /// <summary>
        /// 名字在好友(含屏蔽、仇人)列表里的那一条，没有时为 null
        /// </summary>
        public static FriendData FindFriendData(string roleName)
        {
            if (Data.FriendDataList == null)
            {
                return null;
            }
            // Names must match exactly, case included, and the first matching entry wins.
            for (int i = 0; i < Data.FriendDataList.Count; i++)
            {
                if (Data.FriendDataList[i].OtherRoleName == roleName)
                {
                    return Data.FriendDataList[i];
                }
            }
            return null;
        }

        #endregion

        #region 挂机设置

        /// <summary>
        /// 挂机设置的副本，界面改它，保存时再赋回 Data.AutoFightData
        /// </summary>
        public static LocalAutoFightData CopyAutoFight(LocalAutoFightData autoFightData)
        {
            if (autoFightData == null)
            {
                return null;
            }
            // Makes a shallow copy through reflection, copying only public instance fields.
            // Reference-type fields end up shared between the original and the copy. Properties
            // and non-public fields keep the new object's defaults.
            LocalAutoFightData copy = new LocalAutoFightData();
            FieldInfo[] fields = typeof(LocalAutoFightData).GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetValue(copy, fields[i].GetValue(autoFightData));
            }
            return copy;
        }

        /// <summary>
        /// 挂机拾取设置打包成标志位(位序见 GetThingsIndexes)，同时记入 AutoPickThingFlags
        /// </summary>
        public static int GetAutoGetThingsFlag(LocalAutoFightData autoFightData)
        {
            int pickBits = 0;
            // Each member of GetThingsIndexes must name a public field of LocalAutoFightData, and
            // the member's numeric value is its bit position.
            foreach (GetThingsIndexes index in Enum.GetValues(typeof(GetThingsIndexes)))
            {
                if (index == GetThingsIndexes.Max)
                {
                    continue;
                }
                object value = typeof(LocalAutoFightData).GetField(index.ToString()).GetValue(autoFightData);
                // A bool field counts when it is true and any other field when it is non-zero. For
                // example, a set field for the member with value 3 adds 1 << 3 = 8.
                if (value is bool ? (bool)value : Convert.ToInt64(value) != 0)
                {
                    // C# masks an int shift count to five bits, so a member value of 32 or more
                    // would reuse a low bit.
                    pickBits |= 1 << (int)index;
                }
            }
            // As a side effect, the packed value is also stored on the object as decimal text.
            autoFightData.AutoPickThingFlags = pickBits.ToString();
            return pickBits;
        }

        /// <summary>
        /// 从标志位还原各项拾取设置(GetAutoGetThingsFlag 的逆过程)；没有(或不是数字的)标志时保持原值
        /// </summary>
        public static void SetAutoGetThingsValus(LocalAutoFightData autoFightData, string flags)
        {
            int pickBits;
            // Null, empty or non-numeric flags leave every field untouched.
            if (!int.TryParse(flags, out pickBits))
            {
                return;
            }
            foreach (GetThingsIndexes index in Enum.GetValues(typeof(GetThingsIndexes)))
            {
                if (index == GetThingsIndexes.Max)
                {
                    continue;
                }
                bool isSet = (pickBits & (1 << (int)index)) != 0;
                FieldInfo field = typeof(LocalAutoFightData).GetField(index.ToString());
                // Bool fields get the bit directly, and numeric fields get 1 or 0 converted to
                // their own type.
                field.SetValue(autoFightData, field.FieldType == typeof(bool) ? (object)isSet : Convert.ChangeType(isSet ? 1 : 0, field.FieldType));
            }
        }

        /// <summary>
        /// SaveAutoFightSettings 写入 "MstFightSettings_角色ID" 的字段顺序
        /// </summary>
        private static readonly string[] AutoFightSettingFields = new string[]
        {
            "FightRadius", "MaxFightSecs", "AutoGetEquips", "AutoGetThings", "AutoGoBack", "AutoGoBackWhenNoLifeDrugs",
            "AutoGoBackWhenNoMagicDrugs", "DontAttackBigBoss", "AutoRealive", "AutoUseExpCard", "AutoUseLifeReserveDrugs",
            "AutoUseMagicReserveDrugs", "AutoGetMoney", "AutoGetDrugs", "AutoAntiAttack", "AutoOpenLieHuoJianQi",
            "AutoOpenFSHunDun", "AutoZhaohuanShenshou", "LifeLessThanXDoByVIP", "MagicLessThanXDoByVIP", "LifeLessThanX",
            "MagicLessThanX", "LifeLessThanXAutoUse", "MagicLessThanXAutoUse", "IsOnlineGuaJi", "Multi", "TimeMax",
            "YaoPin", "JinBi", "GoldUsed", "AutoPickThingFlags", "SkillID", "AutoCollectWhite", "AutoCollectGreen",
            "AutoCollectBlue", "AutoCollectPurple", "AutoBuyDrug", "QiTaDaoJu", "ZhuangBei", "YuanBao", "CaiLiao",
            "RenWuDaoJu", "TuJianSuiPian", "Color_Bai", "Color_Lv", "Color_Lan", "Color_Zi", "Color_Cheng", "AutoPickUp",
            "Color_Hong",
        };

        /// <summary>
        /// 读取玩家自动战斗设置(SaveAutoFightSettings 的逆过程)；没有保存过时取挂机窗口的初值，
        /// 旧版本少存的字段保持默认值
        /// </summary>
        public static void LoadAutoFightSettings()
        {
            if (Data == null || Data.roleData == null)
                return;

            // Settings are stored per role, under a key built from the role ID.
            string val = LocalStorage.GetString(Server.Tools.StringUtil.substitute("MstFightSettings_{0}", Data.roleData.RoleID));
            if (string.IsNullOrEmpty(val))
            {
                // Never saved: the hang-up window's widest fight radius, every kind of goods picked up.
                Data.AutoFightData.FightRadius = SystemGuaJiUILogic.FightRadiu2;
                // int.MaxValue has bits 0 to 30 set, so every pick-up switch below bit 31 turns
                // on. All other fields keep whatever Data.AutoFightData already held.
                SetAutoGetThingsValus(Data.AutoFightData, int.MaxValue.ToString());
                return;
            }

            // The saved text holds the field values joined by '|', in AutoFightSettingFields
            // order.
            string[] sArr = val.Split('|');
            // The loop stops at the shorter of the two arrays. A string saved with 31 values fills
            // FightRadius through AutoPickThingFlags and leaves SkillID and later fields
            // unchanged. Appending names keeps older saves readable, but inserting one shifts
            // every later value.
            for (int i = 0; i < AutoFightSettingFields.Length && i < sArr.Length; i++)
            {
                FieldInfo field = typeof(LocalAutoFightData).GetField(AutoFightSettingFields[i]);
                // Convert.ChangeType needs text in the target type's own form, such as True or
                // False for bool. A value that cannot be converted throws, and the fields before
                // it stay set.
                field.SetValue(Data.AutoFightData, Convert.ChangeType(sArr[i], field.FieldType));
            }
        }

        #endregion

        #region 系统参数

        /// <summary>
        /// 创建战盟所需道具，-1 为不需要
        /// </summary>
        public static int CreateBangHuiNeedDaoju
        {
            // Each of these properties reads the system parameter on every access; nothing is
            // cached.
            get { return ConfigSystemParam.GetSystemParamIntNumByName("CreateBangHuiNeedDaoju"); }
        }

        /// <summary>
        /// 创建战盟所需金币
        /// </summary>
        public static int CreateBangHuiNeedTongQian
        {
            get { return ConfigSystemParam.GetSystemParamIntNumByName("CreateBangHuiNeedTongQian"); }
        }

        /// <summary>
        /// 创建战盟所需转生次数
        /// </summary>
        public static int CreateBangHuiZhuansheng
        {
            get { return ConfigSystemParam.GetSystemParamIntNumByName("CreateBangHuiZhuansheng"); }
        }

        /// <summary>
        /// 创建战盟所需等级
        /// </summary>
        public static int CreateBangHuiNeedLevel
        {
            get { return ConfigSystemParam.GetSystemParamIntNumByName("CreateBangHuiNeedLevel"); }
        }

        /// <summary>
        /// 战盟每日维护消耗的资金
        /// </summary>
        public static int ZhanMengWeiHuXiaoHao
        {
            get { return ConfigSystemParam.GetSystemParamIntNumByName("ZhanMengWeiHuXiaoHao"); }
        }

        #endregion

        #region 功能禁用

        /// <summary>
        /// 可被后台禁用的功能
        /// </summary>
        public enum FUNCTION_ID
        {
            /// <summary>
            /// This member is tied to GongNengIDs.ChengHao, so the value casts between the two
            /// enums unchanged.
            /// </summary>
            CHENGHAO_ATTRIBUTE = GongNengIDs.ChengHao,
        }

        #endregion

        #region 地图限时

        /// <summary>
        /// 限时地图今日剩余的时间(秒)：地图编号 -> 剩余秒数，由服务器的回复填入
        /// </summary>
        public static Dictionary<int, long> MapLimitTimes = new Dictionary<int, long>();

        /// <summary>
        /// 限时地图今日剩余的时间(秒)，没有时为 0
        /// </summary>
        public static long GetMapLimitTime(int mapCode)
        {
            long limitTime;
            // A map missing from the dictionary reads as 0, the same as a map with no time left.
            return MapLimitTimes.TryGetValue(mapCode, out limitTime) ? limitTime : 0;
        }

        #endregion

        #region 领地、阵营

        /// <summary>
        /// 领地的占领战盟数据，没有时为 null
        /// </summary>
        public static BangHuiLingDiItemData GetBHIDByLingDiID(int lingDiID)
        {
            if (Data == null || Data.roleData == null || Data.roleData.BangHuiLingDiItemsDict == null)
            {
                return null;
            }
            BangHuiLingDiItemData itemData;
            // TryGetValue leaves itemData null on a miss, and that null is what gets returned.
            Data.roleData.BangHuiLingDiItemsDict.TryGetValue(lingDiID, out itemData);
            return itemData;
        }

        /// <summary>
        /// 角色头顶的阵营名，没有阵营(BattleWhichSide 小于 1)时为空
        /// </summary>
        public static string FormatZhenYingName(RoleData roleData)
        {
            if (roleData == null || roleData.BattleWhichSide < 1)
            {
                return string.Empty;
            }
            // Gives the enum member's name. A side number that BattleWhichSides does not define
            // comes back as its digits.
            return ((BattleWhichSides)roleData.BattleWhichSide).ToString();
        }

        #endregion

        #region 物品

        /// <summary>
        /// 物品绑定的 buff：物品 ExecMagic 括号中的第一个参数，没有配置时为 -1
        /// </summary>
        public static int GetGoodsBindBufferID(int goodsID)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
            if (goodVO == null || string.IsNullOrEmpty(goodVO.ExecMagic))
            {
                return -1;
            }
            // Uses the first '(' and the first ')'. For example, ExecMagic 'X(2001,300)' yields
            // 2001.
            int start = goodVO.ExecMagic.IndexOf('(');
            int end = goodVO.ExecMagic.IndexOf(')');
            // A missing bracket, a ')' before the '(', or empty brackets '()' (end equal to
            // start+1) all give -1.
            if (start < 0 || end <= start + 1)
            {
                return -1;
            }
            string[] fields = goodVO.ExecMagic.Substring(start + 1, end - start - 1).Split(',');
            return SafeConvertToInt32(fields[0]);
        }

        #endregion

        /// <summary>
        /// The silver a cost needs: no rule lowers it, so the configured amount stands.
        /// </summary>
        public static long RecalcNeedYinLiang(long needYinLiang)
        {
            return needYinLiang;
        }
    }
}
