/*
 * Static helpers on the partial Global class. They cover time keys, map grid edits, role and
 * monster data conversion, display strings, screenshots, colour parsing, cooldown merging,
 * teleport route search and map classification. Most of them read or change shared static state:
 * Data holds the local role, the other roles, the teleport tables and the active auto route, and
 * CurrentMapData holds the grids of the loaded map. CacheMapCode and CacheMapClass remember the
 * last map class lookup. The route search builds RoadItem lists from Data.MapTeleportsDict, and
 * CanBeTransport checks teleport requests against the RoadItem list in Data.AutoRoadItemsList.
 * Many helpers assume Data.roleData is already loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Interface;
using AldaRix.GameFramework.Logic;
using ProtoBuf;
using Server.Data;
using Server.Tools;
using UnityEngine;
using ProtoBuf.Meta;


namespace AldaRix.GameEngine.Logic{
    /// <summary>
    /// 公共数据类
    /// </summary>
    public static partial class Global
    {
        /// <summary>
        /// 方至加速时间
        /// </summary>
        /// <returns></returns>
        public static long GetFangZhiJiaSuTime()
        {
            // Passes straight through to GetCorrectLocalTime, so the unit and epoch are whatever
            // that method uses.
            return GetCorrectLocalTime();
        }

        /// <summary>
        /// 生成年参数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int MakeYear(DateTime time)
        {
            return time.Year;
        }

        /// <summary>
        /// 生成年月参数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int MakeYearMonth(DateTime time)
        {
            // Packs year and month as year*100+month, so year Y and month 7 give Y*100+7;
            // MakeYearMonthDay extends this the same way.
            return MakeYear(time) * 100 + time.Month;
        }

        /// <summary>
        /// 生成年月日参数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int MakeYearMonthDay(DateTime time)
        {
            // Produces an integer of the form yyyyMMdd: month 7, day 5 of year Y becomes
            // Y*10000+705, so comparing two keys as integers compares the calendar days.
            return MakeYearMonth(time) * 100 + time.Day;
        }

        /// <summary>
        /// 生成本周起始天
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int MakeFirstWeekday(DateTime time)
        {
            // Moves back to the Monday of the same week, treating Sunday as the last day.
            // DayOfWeek numbers Sunday as 0, so a Wednesday (3) shifts by 1-3 = -2 days and a
            // Sunday shifts by -6. The time of day is carried along but dropped by the key
            // conversion below.
            time = time.AddDays(time.DayOfWeek != DayOfWeek.Sunday ? 1 - (int)time.DayOfWeek : -6);
            return MakeYearMonthDay(time);
        }

        /// <summary>
        /// 解析年月日参数
        /// </summary>
        /// <param name="ymd"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        public static void ParseYearMonthDay(int ymd, out int year, out int month, out int day)
        {
            // Inverse of MakeYearMonthDay, done by integer division and remainder, so a key ending
            // in 0705 yields month 7 and day 5. The parts are not validated here; an impossible
            // month or day only throws where a DateTime is built from them, as in
            // MakeWeekStartTime.
            year = ymd / 10000;
            ymd %= 10000;
            month = ymd / 100;
            ymd %= 100;
            day = ymd;
        }
        /// <summary>
        /// 根据当前时间获得所在周的起始时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime MakeWeekStartTime(DateTime time)
        {
            int year, month, day;
            // Round-trips through the yyyyMMdd key to get the Monday's calendar date. Building the
            // DateTime from year, month and day gives midnight with Kind Unspecified, whatever
            // Kind the input had.
            ParseYearMonthDay(MakeFirstWeekday(time), out year, out month, out day);
            DateTime stime = new DateTime(year, month, day);
            stime = stime.AddTicks(-stime.TimeOfDay.Ticks);
            return stime;
        }

        /// <summary>
        /// 设置部分安全区
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="gridNum"></param>
        public static void SetPartialSafeRegion(Point grid, int gridNum)
        {
            // Without a loaded map there are no grids to edit, so the call does nothing.
            if (CurrentMapData == null)
                return;

            // Every cell in the square is set to 255 in this array, and nothing records which
            // cells were changed.
            byte[,] terrainTmp = CurrentMapData.TerrainWithTeleports;
            // The square reaches gridNum cells on each side of the point and is clamped to the
            // grid. Grid (2,5) with gridNum 3 covers x 0..5 and y 2..8 when the map is at least 9
            // cells high. A gridNum of 0 marks one cell; a negative gridNum makes each start pass
            // its end, so nothing is written.
            int sIntX = System.Math.Max(0, grid.X - gridNum);
            int sIntY = System.Math.Max(0, grid.Y - gridNum);

            int eIntX = System.Math.Min(CurrentMapData.GridSizeXNum - 1, grid.X + gridNum);
            int eIntY = System.Math.Min(CurrentMapData.GridSizeYNum - 1, grid.Y + gridNum);

            for (int posX = sIntX; posX <= eIntX; posX++)
            {
                for (int posY = sIntY; posY <= eIntY; posY++)
                {
                    terrainTmp[posX, posY] = 255;
                }
            }
        }

        /// <summary>
        /// 设置部分阻碍区域
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="npcID"></param>
        public static void SetPartialCollideRegion(Point grid, int npcID)
        {
            // Uses the same clamped-rectangle walk as SetPartialSafeRegion, but the half-extents
            // come from the NPC's config and the target array is fixedObstruction.
            if (CurrentMapData == null)
                return;

            NPCInfoVO npcData = null;
            // An NPC ID with no config entry leaves the map untouched.
            npcData = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
            if (null == npcData)
            {
                return;
            }

            // Both extents zero means the NPC has no footprint. If only one is zero, the rectangle
            // collapses to a single row or column through the grid point.
            if (npcData.ObstacleX == 0 && npcData.ObstacleY == 0)
                return;

            int obstacleX = npcData.ObstacleX, obstacleY = npcData.ObstacleY;

            // Each covered cell is set to 0. With ObstacleX 1 and ObstacleY 2 at grid (10,10),
            // that is x 9..11 by y 8..12, 15 cells, less any clamped off the map edge.
            byte[,] obstructionTmp = CurrentMapData.fixedObstruction;
            int sIntX = System.Math.Max(0, grid.X - obstacleX);
            int sIntY = System.Math.Max(0, grid.Y - obstacleY);

            int eIntX = System.Math.Min(CurrentMapData.GridSizeXNum - 1, grid.X + obstacleX);
            int eIntY = System.Math.Min(CurrentMapData.GridSizeYNum - 1, grid.Y + obstacleY);

            for (int posX = sIntX; posX <= eIntX; posX++)
            {
                for (int posY = sIntY; posY <= eIntY; posY++)
                {
                    obstructionTmp[posX, posY] = 0;
                }
            }
        }

        /// <summary>
        /// 获取指定类型的特效，目前只支持非路径影响的特效
        /// </summary>
        /// <param name="code">特效号</param>
        /// <returns>生成的特效</returns>
        public static GDecoration GetDecoration(int code, Point pos)
        {
            // A missing config entry or an empty resource name is logged with the code and yields
            // null, so callers must null-check the result.
            DecorationVO info = ConfigVO<DecorationVO>.Instance.GetData(code);
            if (null == info || string.IsNullOrEmpty(info.ResName))
            {
                MUDebug.LogError("特效号" + code + "没有配置有效的资源");
                return null;
            }

            // Coordinate and HangPos are assigned before Start is called, so the decoration starts
            // with its final position values.
            GDecoration decoration = new GDecoration(info.ResName);
            decoration.Coordinate = pos;
            decoration.HangPos = info.HangPos;
            decoration.Start();
            return decoration;
        }

        /// <summary>
        /// 根据角色ID查找角色数据
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public static RoleData FindRoleDataByID(int roleID)
        {
            // Searches only Data.OtherRoles and returns null when the ID is absent.
            RoleData roleData = null;
            Data.OtherRoles.TryGetValue(roleID, out roleData);
            return roleData;
        }

        /// <summary>
        /// 获取职业名称
        /// </summary>
        /// <param name="occ"></param>
        /// <param name="isNeedMultiple">是否需要加上魔剑士的字样，如【法剑士、魔剑士】</param>
        /// <returns></returns>
        public static string GetOccupationStr(Occupation occ, bool isNeedMultiple = false)
        {
            // The STR_TONGYONG1947 text is both the result for None and the fallback for any
            // occupation not matched below. isNeedMultiple only changes the Warrior and Magician
            // results; these become the base name and the SpellSword name joined by 、, each passed
            // through GetLang, while the single-name branches skip GetLang.
            string strOcc = Localization.Get("STR_TONGYONG1947");
            if (occ == Occupation.None)
            {
                strOcc = Localization.Get("STR_TONGYONG1947");
            }
            else if (occ == Occupation.Warrior)
            {
                if (isNeedMultiple)
                {
                    strOcc = string.Format("{0}、{1}", GetLang(Localization.Get("STR_JIANSHI1547")), GetLang(Localization.Get("STR_MOJIANSHI434")));
                }
                else
                {
                    strOcc = Localization.Get("STR_JIANSHI1547");
                }
            }
            else if (occ == Occupation.Magician)
            {
                if (isNeedMultiple)
                {
                    strOcc = string.Format("{0}、{1}", GetLang(Localization.Get("STR_RoleManager_RoleMoFaShi")), GetLang(Localization.Get("STR_MOJIANSHI434")));
                }
                else
                {
                    strOcc = Localization.Get("STR_RoleManager_RoleMoFaShi");
                }
            }
            else if (occ == Occupation.Archer)
            {
                strOcc = Localization.Get("STR_RoleManager_RoleGongJianShou");
            }
            else if (occ == Occupation.Wizzard)
            {
                strOcc = Localization.Get("STR_RoleManager_RoleShengDaoShi");
            }
            else if (occ == Occupation.SpellSword)
            {
                strOcc = Localization.Get("STR_MOJIANSHI434");
            }
            return strOcc;
        }

        /// <summary>
        /// Maps the two MJSOccupation values to their localised names; any other value gives an
        /// empty string rather than a fallback text.
        /// </summary>
        public static string GetMJSOccupationStr(MJSOccupation occ)
        {
            string strOcc = string.Empty;
            if (occ == MJSOccupation.Sword)
            {
                strOcc = Localization.Get("STR_LIMOJIANSHI72");
            }
            else if (occ == MJSOccupation.Magic)
            {
                strOcc = Localization.Get("STR_FAMOJIANSHI73");
            }
            return strOcc;
        }

        /// <summary>
        /// 将客户端的RoleData数据转换成后台返回的数据格式
        /// </summary>
        /// <param name="roleDataMini"></param>
        /// <returns></returns>
        public static RoleData ClientDataToRoleDataMini(RoleDataMini roleDataMini)
        {
            // Copies the mini record field by field into a fresh RoleData. Several names differ
            // between the two types, such as ChangeLifeLev to ChangeLifeCount, FirstBossAttacker
            // to FirstAttackerType, CampFlag to LuoLanCampFlag, ShieldHP and ShieldID to
            // HolyShieldHP and HolyShieldID, ShengeLevel to GodHeadLevel and ElementGuard to
            // ElementGuardGoodsId. A new field therefore needs its own matching line here.
            RoleData roleData = new RoleData();
            roleData.RoleID = roleDataMini.RoleID;
            roleData.RoleName = roleDataMini.RoleName;
            roleData.RoleSex = roleDataMini.RoleSex;
            roleData.Occupation = roleDataMini.Occupation;
            roleData.Level = roleDataMini.Level;
            roleData.Faction = roleDataMini.Faction;
            roleData.PKMode = roleDataMini.PKMode;
            roleData.PKValue = roleDataMini.PKValue;
            roleData.MapCode = roleDataMini.MapCode;
            roleData.RoleDirection = roleDataMini.RoleDirection;
            roleData.PosX = roleDataMini.PosX;
            roleData.PosY = roleDataMini.PosY;
            roleData.NewMaxLifeV = roleDataMini.NewMaxLifeV;
            roleData.NewLifeV = roleDataMini.NewLifeV;
            roleData.MaxMagicV = roleDataMini.MaxMagicV;
            roleData.MagicV = roleDataMini.MagicV;
            roleData.BodyCode = roleDataMini.BodyCode;
            roleData.WeaponCode = roleDataMini.WeaponCode;
            roleData.OtherName = roleDataMini.OtherName;
            roleData.TeamID = roleDataMini.TeamID;
            roleData.TeamLeaderRoleID = roleDataMini.TeamLeaderRoleID;
            roleData.PKPoint = roleDataMini.PKPoint;
            roleData.StartPurpleNameTicks = roleDataMini.StartPurpleNameTicks;
            roleData.BattleNameStart = roleDataMini.BattleNameStart;
            roleData.BattleNameIndex = roleDataMini.BattleNameIndex;
            roleData.ZoneID = roleDataMini.ZoneID;
            roleData.BHName = roleDataMini.BHName;
            roleData.BHVerify = roleDataMini.BHVerify;
            roleData.BHZhiWu = roleDataMini.BHZhiWu;
            roleData.FSHuDunStart = roleDataMini.FSHuDunStart;
            roleData.BattleWhichSide = roleDataMini.BattleWhichSide;
            roleData.DSHideStart = roleDataMini.DSHideStart;
            roleData.FSHuDunSeconds = roleDataMini.FSHuDunSeconds;
            roleData.ZhongDuStart = roleDataMini.ZhongDuStart;
            roleData.ZhongDuSeconds = roleDataMini.ZhongDuSeconds;
            roleData.JieriChengHao = roleDataMini.JieriChengHao;
            roleData.DongJieStart = roleDataMini.DongJieStart;
            roleData.DongJieSeconds = roleDataMini.DongJieSeconds;
            roleData.GoodsDataList = roleDataMini.GoodsDataList;
            roleData.ChangeLifeCount = roleDataMini.ChangeLifeLev;
            roleData.StallName = roleDataMini.StallName;
            roleData.MyWingData = roleDataMini.MyWingData;
            roleData.VIPLevel = roleDataMini.VIPLevel;
            roleData.RoleEquipPartDataDic = roleDataMini.RoleEquipPartDataDic;
            roleData.TitleDatas = roleDataMini.TitleDatas;
            roleData.CurrZhanYin = roleDataMini.CurrZhanYin;
            // A missing battle pet is encoded as PetDbID -1; otherwise the pet's GoodsID is used.
            roleData.PetDbID = roleDataMini.BattlePet == null ? -1 : roleDataMini.BattlePet.GoodsID;
            roleData.BuffDataList = roleDataMini.BuffDataList;
            roleData.BuffStatus = roleDataMini.BuffStatus;
            roleData.BuffEffects = roleDataMini.BuffEffects;
            roleData.TempCamp = roleDataMini.TempCamp;
            roleData.Camp = roleDataMini.Camp;
            roleData.TitleID1 = roleDataMini.TitleID1;
            roleData.TitleID2 = roleDataMini.TitleID2;
            roleData.ZhuanZhiLv = roleDataMini.ZhuanZhiLv;
            roleData.ChuanGongData = roleDataMini.ChuanGongData;
            roleData.FirstAttackerType = roleDataMini.FirstBossAttacker;
            roleData.KingOfBattleCaijiIconState = roleDataMini.KingOfBattleCaijiIconState;
            roleData.LuoLanCampFlag = roleDataMini.CampFlag;
            roleData.openid = roleDataMini.openid;
            roleData.headIconURL = roleDataMini.headIconURL;
            roleData.surfaceList = roleDataMini.surfaceList;
            roleData.HolyShieldHP = roleDataMini.ShieldHP;
            roleData.HolyShieldID = roleDataMini.ShieldID;
            roleData.GodHeadLevel = roleDataMini.ShengeLevel;
            roleData.ExteriorGoodsList = roleDataMini.ExteriorGoodsList;
            roleData.ElementGuardGoodsId = roleDataMini.ElementGuard;

            // A null mount record is not copied, so RoleData keeps whatever mountsDataV2 it was
            // constructed with.
            if (roleDataMini.MountsDataV2 != null)
            {
                roleData.mountsDataV2 = roleDataMini.MountsDataV2;
            }

            // BufferDataList is always replaced by a new list, left empty when the mini record has
            // no buffer info, so this method never leaves it null.
            roleData.BufferDataList = new List<BufferData>();
            if (null != roleDataMini.BufferMiniInfo)
            {
                for (int i = 0; i < roleDataMini.BufferMiniInfo.Count; i++)
                {
                    Server.Data.BufferDataMini bufferDataMini = roleDataMini.BufferMiniInfo[i];
                    // Only ID, start time and value are carried in the mini form. Each rebuilt
                    // entry is passed to BuffManager.RestoreBufferDataBufferSecs before it is
                    // added to the list.
                    Server.Data.BufferData tmpBufferData = new Server.Data.BufferData
                    {
                        BufferID = bufferDataMini.BufferID,
                        StartTime = bufferDataMini.StartTime,
                        BufferVal = bufferDataMini.BufferVal
                    };
                    BufferData bufferData = tmpBufferData as BufferData;
                    BuffManager.RestoreBufferDataBufferSecs(bufferData);
                    roleData.BufferDataList.Add(bufferData);
                }
            }

            roleData.IsVIP = roleDataMini.IsVIP;

            roleData.BodyCode = roleDataMini.BodyCode;
            roleData.WeaponCode = roleDataMini.WeaponCode;
            // Keys are copied to an array first, then each key not yet in RoleCommonUseIntPamams
            // is added with its value; keys already present keep their existing value.
            // RoleOtherCommonUseIntPamams must be non-null, since its Keys are read without a
            // check.
            int[] otherKeys = new int[roleDataMini.RoleOtherCommonUseIntPamams.Keys.Count];
            roleDataMini.RoleOtherCommonUseIntPamams.Keys.CopyTo(otherKeys, 0);
            if (otherKeys != null && otherKeys.Length > 0)
            {
                for (int i = 0; i < otherKeys.Length; i++)
                {
                    if (!roleData.RoleCommonUseIntPamams.ContainsKey(otherKeys[i]))
                        roleData.RoleCommonUseIntPamams.Add(otherKeys[i], roleDataMini.RoleOtherCommonUseIntPamams[otherKeys[i]]);
                }
            }

            return roleData;
        }

        /// <summary>
        /// 将后台发来的怪物数据转换为客户端角色数据
        /// </summary>
        /// <param name="monster"></param>
        /// <returns></returns>
        public static RoleData MonsterData2RoleData(MonsterData monster)
        {
            // Only monsters whose config names a robot template are converted. A missing monster
            // config, a RobotID of 0 or less, or a missing robot config returns null.
            MonsterVO monsterVO = MonsterVO.GetMonsterVOById(monster.ExtensionID);
            if (monsterVO == null || monsterVO.RobotID <= 0)
            {
                return null;
            }

            RobotVO robotVO = RobotVO.GetDataByID(monsterVO.RobotID);
            if (robotVO == null)
            {
                return null;
            }

            // Identity, position, life and magic come from the live monster, the name from the
            // monster config, and sex, occupation and camp side from the robot template. Life
            // values are cast to long and magic values to int.
            RoleData roleData = new RoleData();
            roleData.RoleID = monster.RoleID;
            roleData.RoleName = monsterVO.SName;
            roleData.RoleSex = RoleManagerUILogic.GetRoleSexByOccupation((Occupation)robotVO.Occupation);
            roleData.Occupation = robotVO.Occupation;
            roleData.Level = monster.Level;
            roleData.RoleDirection = monster.RoleDirection;
            roleData.PosX = monster.PosX;
            roleData.PosY = monster.PosY;
            roleData.NewMaxLifeV = (long)monster.MaxLifeV;
            roleData.NewLifeV = (long)monster.LifeV;
            roleData.MaxMagicV = (int)monster.MaxMagicV;
            roleData.MagicV = (int)monster.MagicV;
            // ZoneID is taken from the local player's RoleData, so Data.roleData must be loaded.
            roleData.ZoneID = Data.roleData.ZoneID;
            roleData.BattleWhichSide = robotVO.Camp;
            roleData.ZhongDuStart = monster.ZhongDuStart;
            roleData.ZhongDuSeconds = monster.ZhongDuSeconds;
            roleData.Camp = monster.Camp;
            roleData.TempCamp = monster.TempCamp;

            // Each equip pair is read as goods ID (Key) and forge level (Value) and marked in use
            // with Using = 1. With no pairs, GoodsDataList keeps RoleData's default.
            List<KeyValuePair<int, int>> equipList = robotVO.GetEquipData();
            if (equipList != null && equipList.Count > 0)
            {
                List<GoodsData> goodsDataList = new List<GoodsData>();
                for (int i = 0; i < equipList.Count; i++)
                {
                    GoodsData goodsData = new GoodsData();
                    goodsData.GoodsID = equipList[i].Key;
                    goodsData.Using = 1;
                    goodsData.Forge_level = equipList[i].Value;
                    goodsDataList.Add(goodsData);
                }
                roleData.GoodsDataList = goodsDataList;
            }

            // A wing record is always attached and marked in use, whatever robotVO.Wing holds.
            WingData wingData = new WingData();
            wingData.WingID = robotVO.Wing;
            wingData.Using = 1;
            roleData.MyWingData = wingData;

            // A mount record is created only if the new RoleData has none; the robot's mount ID
            // and the riding flag are then set either way.
            if (roleData.mountsDataV2 == null) 
            {
                roleData.mountsDataV2 = new MountsDataV2();
                roleData.mountsDataV2.IsUse = true;
            }
            roleData.mountsDataV2.MountID = robotVO.ZuoQiMode;
            roleData.mountsDataV2.IsRiding = true;

            roleData.PetDbID = robotVO.PetMode;

            // HuangDiRoleID is derived from the local player's RoleID: Water camp gives
            // Data.RoleID and Fire gives Data.RoleID + 1, so RoleID 5000 yields 5000 or 5001. Any
            // other camp leaves the field at its default.
            switch (robotVO.Camp)
            {
                case (int)BattleCamp.Water:
                    roleData.HuangDiRoleID = Data.RoleID;
                    break;

                case (int)BattleCamp.Fire:
                    roleData.HuangDiRoleID = Data.RoleID + 1;
                    break;
                default:
                    break;
            }

            return roleData;
        }

        /// <summary>
        /// 获取指定属性标记的技能编号
        /// </summary>
        /// <param name="attributeName"></param>
        /// <param name="gSprite"></param>
        /// <returns></returns>
        public static int GetMagicCode(string attributeName, GSprite gSprite = null)
        {
            // attributeName is parsed as a decimal integer. Null, empty or non-numeric text
            // returns -1, as does the text "-1" itself, so a result of -1 cannot tell a bad name
            // from an explicit -1.
            int magicCode = -1;
            if (!string.IsNullOrEmpty(attributeName) && int.TryParse(attributeName, out magicCode))
            {
                return magicCode;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 根据NPC找到伪服务器NPC任务状态数据
        /// </summary>
        /// <param name="npcID"></param>
        /// <returns></returns>
        public static NPCTaskState GetNPCTaskState(int npcID)
        {
            // Linear scan of the local player's task state list. It returns the first entry with
            // this NPC ID, or null if the list is null or has no match; Data.roleData itself must
            // be non-null.
            if (Data.roleData.NPCTaskStateList == null)
                return null;
            for (int i = 0; i < Data.roleData.NPCTaskStateList.Count; i++)
            {
                if (Data.roleData.NPCTaskStateList[i].NPCID == npcID)
                    return Data.roleData.NPCTaskStateList[i];
            }
            return null;
        }
        
        /// <summary>
        /// 关闭NPC的对白和表情
        /// </summary>
        public static void CloseNPCAllSound(int NpcId = 0)
        {
            // Stops NPC talk audio through the RalroTiaManager singleton.
            RalroTia.RalroTiaManager.Instance.StopNPCTalkSound();
        }

        public static void HideOtherRoleEffect(bool isEffect)
        {
            var objectsEnumer = ObjectsManager.GetEnumerator();
            while (objectsEnumer.MoveNext())
            {
                var oSprite = objectsEnumer.Current.Value as OtherRoleSprite;
                if (oSprite == null)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// 截屏UI
        /// </summary>
        /// <param name="capterMono"></param>
        /// <param name="callBack"></param>
        /// <param name="callBack1"></param>
        /// <param name="imgName"></param>
        /// <param name="imgPath"></param>
        /// <returns></returns>
        public static bool CaptureScreenUI(MonoBehaviour capterMono, Action callBack = null, Action<Texture, byte[]> callBack1 = null, string imgName = "localImg4Share.png", string imgPath = "")
        {
            // Starts the capture as a coroutine on the given MonoBehaviour and returns true at
            // once. Success or failure is only seen through the callbacks. capterMono must be
            // non-null and able to run coroutines.
            capterMono.StartCoroutine(ComposeImgForShare(imgName, imgPath, callBack, callBack1));
            return true;
        }

        //合成截屏图片以供分享
        private static IEnumerator ComposeImgForShare(string imgName, string imgPath, Action callBack = null, Action<Texture, byte[]> callBack1 = null)
        {
            // Three end-of-frame waits pass before reading. The last one places ReadPixels at the
            // end of a frame, after rendering, when the screen buffer holds the finished image
            // including UI.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;

            try
            {
                // Captures the whole screen at its current size into an RGB24 texture, which has
                // no alpha channel, then encodes it to PNG bytes.
                Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
                texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                texture.Apply();
                byte[] textureDatas = texture.EncodeToPNG();

                string filePath = imgName;
                // A non-empty imgPath wins: a trailing slash is added if missing and the directory
                // is created on demand, so imgPath "shots" with the default name writes
                // shots/localImg4Share.png. Otherwise, Android and iPhone write to
                // persistentDataPath after deleting an old file of the same name, and other
                // platforms write under Application.dataPath.
                if (!string.IsNullOrEmpty(imgPath))
                {
                    //合成图片保存路径
                    filePath = imgPath + (!imgPath.EndsWith("/") ? "/" : string.Empty) + imgName;
                    if (!Directory.Exists(imgPath))
                    {
                        Directory.CreateDirectory(imgPath);
                    }
                }
                else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    filePath = Application.persistentDataPath + "/" + imgName;
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                else
                {
                    filePath = Application.dataPath + "/" + imgName;
                }

                File.WriteAllBytes(filePath, textureDatas);

                // Callbacks run only after the file is written. callBack1 receives the Texture2D
                // itself, which this method never destroys, so the receiver is responsible for it.
                if (callBack != null)
                {
                    callBack();
                }

                if (callBack1 != null)
                {
                    callBack1(texture, textureDatas);
                }
            }
            catch (Exception e)
            {
                {
                    // Any failure, including one thrown from a callback, is logged and swallowed;
                    // the coroutine just ends and no callback reports the error.
                    MUDebug.LogError("Share Image Error:" + e);
                }
            }
        }

        /// <summary>
        /// 解析字符串颜色
        /// </summary>
        /// <param name="textColor"></param>
        /// <returns></returns>
        public static SolidColorBrush ParseStringColor(string textColor)
        {
            // Accepts RRGGBB or AARRGGBB with every '#' removed. "#80FF0000" gives A 0x80, R 0xFF,
            // G 0, B 0, while "FF0000" gets A 0xFF. Only the first six or eight hex digits are
            // read, so a seven-digit string is read as RRGGBB with its last digit ignored.
            try
            {
                if (string.IsNullOrEmpty(textColor))
                {
                    // Null or empty input gives uint.MaxValue, all four channels at 255.
                    return new SolidColorBrush(uint.MaxValue);
                }

                string strColor = textColor;

                strColor = StringReplaceAll(strColor, "#", string.Empty);

                int intA = Convert.ToByte("ff", 16);
                int startIndex = 0;

                if (strColor.Length == 8)
                {
                    intA = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                    startIndex = 2;
                }
                int intR = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                startIndex += 2;
                int intG = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                startIndex += 2;
                int intB = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                uint color = ColorSL.FromArgb((uint)intA, (uint)intR, (uint)intG, (uint)intB);
                return new SolidColorBrush(color);
            }
            catch (Exception ex)
            {
                // Non-hex text or fewer than six digits throws inside the try. The exception is
                // logged, and the same uint.MaxValue brush as for empty input is returned.
                MUDebug.LogException(ex);
            }

            return new SolidColorBrush(uint.MaxValue);
        }

        /// <summary>
        /// Uses the same parsing and fallbacks as ParseStringColor but returns the packed value
        /// from ColorSL.FromArgb instead of a brush, so the two methods need to be changed
        /// together.
        /// </summary>
        public static uint ParseStringColorToUint(string textColor)
        {
            try
            {
                if (string.IsNullOrEmpty(textColor))
                {
                    return uint.MaxValue;
                }

                string strColor = textColor;

                strColor = StringReplaceAll(strColor, "#", string.Empty);

                int intA = Convert.ToByte("ff", 16);
                int startIndex = 0;

                if (strColor.Length == 8)
                {
                    intA = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                    startIndex = 2;
                }
                int intR = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                startIndex += 2;
                int intG = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                startIndex += 2;
                int intB = Convert.ToByte(strColor.Substring(startIndex, 2), 16);
                uint color = ColorSL.FromArgb((uint)intA, (uint)intR, (uint)intG, (uint)intB);
                return color;
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }

            return uint.MaxValue;
        }

        /// <summary>
        /// 更新COOLDOWN数据
        /// 比较起始时间和CD时间，找到较大的，确保不重叠
        /// </summary>
        public static void AddCoolDownItem(DictionaryView<int, CoolDownItem> coolDownDict, int id, long startTicks, long cdTicks)
        {
            // Keeps at most one item per ID. A new ID gets a fresh item; for an existing ID,
            // whichever pair ends later by StartTicks + CDTicks is kept.
            CoolDownItem coolDownItem = null;
            coolDownDict.TryGetValue(id, out coolDownItem);
            if (coolDownItem == null)
            {
                coolDownItem = new CoolDownItem() { ID = id, StartTicks = startTicks, CDTicks = cdTicks };
                coolDownDict[id] = coolDownItem;
            }
            else
            {
                // Suppose the existing item has start 100 and cd 50, ending at 150. A call with
                // start 120 and cd 20 (end 140) is ignored, while start 120 and cd 40 (end 160)
                // replaces both values. Equal end times keep the existing item.
                if (startTicks + cdTicks > coolDownItem.StartTicks + coolDownItem.CDTicks)
                {
                    coolDownItem.StartTicks = startTicks;
                    coolDownItem.CDTicks = cdTicks;
                }
            }
        }

        /// <summary>
        /// 寻找路线列表
        /// </summary>
        /// <param name="currentMapCode"></param>
        /// <param name="toMapCode"></param>
        /// <param name="pos"></param>
        /// <param name="roadItemsList"></param>
        /// <param name="mapDict"></param>
        /// <returns></returns>
        private static bool FintRoadItems(int currentMapCode, int toMapCode, Point pos,
            ListView<RoadItem> roadItemsList, Dictionary<int, bool> mapDict)
        {
            // Depth-first search over the teleport graph. RoadItems are appended to roadItemsList
            // as it goes and removed again when a branch fails, so on false the list is back to
            // how it was on entry. A map with no entry in MapTeleportsDict is a dead end.
            MapTeleports mapTeleports = null;
            if (!Data.MapTeleportsDict.TryGetValue(currentMapCode, out mapTeleports))
            {
                return false;
            }

            // A direct teleport to the target is tried first. It adds the teleport step on this
            // map and a final arrival step on the target map at pos with TeleportKey -1.
            for (int i = 0; i < mapTeleports.TeleportsList.Count; i++)
            {
                if (toMapCode == mapTeleports.TeleportsList[i].ToMapID)
                {
                    RoadItem teleportItem = new RoadItem()
                    {
                        MapID = currentMapCode,
                        ToPos = mapTeleports.TeleportsList[i].TeleportPos,
                        TeleportKey = mapTeleports.TeleportsList[i].TeleportKey,
                    };
                    roadItemsList.Add(teleportItem);

                    RoadItem arrivalItem = new RoadItem()
                    {
                        MapID = toMapCode,
                        ToPos = pos,
                        TeleportKey = -1,
                    };
                    roadItemsList.Add(arrivalItem);
                    return true;
                }
            }

            // Otherwise each neighbouring map is tried in list order, skipping the player's
            // current map and any map already in mapDict. mapDict is shared by the whole search
            // and never cleared, so a map reached once is not tried again from another branch; the
            // route returned is the first one found, not necessarily the shortest.
            for (int i = 0; i < mapTeleports.TeleportsList.Count; i++)
            {
                if (Data.roleData.MapCode == mapTeleports.TeleportsList[i].ToMapID)
                {
                    continue;
                }

                if (mapDict.ContainsKey(mapTeleports.TeleportsList[i].ToMapID))
                {
                    continue;
                }

                mapDict[mapTeleports.TeleportsList[i].ToMapID] = true;

                #region 添加到第一层列表中
                RoadItem teleportItem = new RoadItem()
                {
                    MapID = currentMapCode,
                    ToPos = mapTeleports.TeleportsList[i].TeleportPos,
                    TeleportKey = mapTeleports.TeleportsList[i].TeleportKey,
                };
                roadItemsList.Add(teleportItem);
                #endregion

                // Example: start at A, which has teleports to B and C, with target D reachable
                // only from C. The step A→B is added, the search from B fails and the step is
                // removed. Then A→C is added, and the call for C appends C→D plus the arrival on
                // D, giving three items.
                if (FintRoadItems(mapTeleports.TeleportsList[i].ToMapID, toMapCode, pos, roadItemsList, mapDict))
                {
                    return true;
                }
                else
                {
                    roadItemsList.RemoveAt(roadItemsList.Count - 1);
                }
            }
            return false;
        }

        /// <summary>
        /// 寻找路线列表，用于寻路前往指定地图，优化版本，不会在地图内移动
        /// </summary>
        /// <param name="currentMapCode"></param>
        /// <param name="toMapCode"></param>
        /// <param name="roadItemsList"></param>
        /// <param name="mapDict"></param>
        /// <returns></returns>
        private static bool FintRoadToMapItems(int currentMapCode, int toMapCode, ListView<RoadItem> roadItemsList, Dictionary<int, bool> mapDict)
        {
            // The same search as FintRoadItems, except that the arrival step uses the teleport's
            // ToMapPos on the target map instead of a caller-chosen position.
            MapTeleports mapTeleports = null;
            if (!Data.MapTeleportsDict.TryGetValue(currentMapCode, out mapTeleports))
            {
                return false;
            }

            for (int i = 0; i < mapTeleports.TeleportsList.Count; i++)
            {
                if (toMapCode == mapTeleports.TeleportsList[i].ToMapID)
                {
                    RoadItem teleportItem = new RoadItem()
                    {
                        MapID = currentMapCode,
                        ToPos = mapTeleports.TeleportsList[i].TeleportPos,
                        TeleportKey = mapTeleports.TeleportsList[i].TeleportKey,
                    };
                    roadItemsList.Add(teleportItem);

                    RoadItem arrivalItem = new RoadItem()
                    {
                        MapID = toMapCode,
                        ToPos = mapTeleports.TeleportsList[i].ToMapPos,
                        TeleportKey = -1,
                    };
                    roadItemsList.Add(arrivalItem);
                    return true;
                }
            }

            for (int i = 0; i < mapTeleports.TeleportsList.Count; i++)
            {
                if (Data.roleData.MapCode == mapTeleports.TeleportsList[i].ToMapID)
                {
                    continue;
                }

                if (mapDict.ContainsKey(mapTeleports.TeleportsList[i].ToMapID))
                {
                    continue;
                }

                mapDict[mapTeleports.TeleportsList[i].ToMapID] = true;

                #region 添加到第一层列表中
                RoadItem teleportItem = new RoadItem()
                {
                    MapID = currentMapCode,
                    ToPos = mapTeleports.TeleportsList[i].TeleportPos,
                    TeleportKey = mapTeleports.TeleportsList[i].TeleportKey,
                };
                roadItemsList.Add(teleportItem);
                #endregion

                if (FintRoadToMapItems(mapTeleports.TeleportsList[i].ToMapID, toMapCode, roadItemsList, mapDict))
                {
                    return true;
                }
                else
                {
                    roadItemsList.RemoveAt(roadItemsList.Count - 1);
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a one-step route to mapCode at pos with no teleport search; TeleportKey keeps
        /// RoadItem's default.
        /// </summary>
        public static ListView<RoadItem> FindRoadItems(int mapCode, Point pos)
        {
            ListView<RoadItem> roadItems = new ListView<RoadItem>();
            RoadItem roadItem = new RoadItem()
            {
                MapID = mapCode,
                ToPos = pos,
            };
            roadItems.Add(roadItem);
            return roadItems;
        }

        /// <summary>
        /// 寻找到目标位置，自动建立路径
        /// </summary>
        /// <param name="toMapCode"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static ListView<RoadItem> FindAutoRoadItems(int toMapCode, Point pos)
        {
            // Returns null only when no teleport table is loaded.
            if (Data.MapTeleportsDict == null)
                return null;

            ListView<RoadItem> roadItems = new ListView<RoadItem>();

            // On the current map the route is the single destination item.
            if (toMapCode == Data.roleData.MapCode)
            {
                RoadItem roadItem = new RoadItem()
                {
                    MapID = toMapCode,
                    ToPos = pos,
                };
                roadItems.Add(roadItem);
                return roadItems;
            }
            else
            {
                // A fresh visited dictionary is used for each call. The search's bool result is
                // ignored, and because failed branches are removed the list comes back empty when
                // no route exists.
                Dictionary<int, bool> mapDict = new Dictionary<int, bool>();
                FintRoadItems(Data.roleData.MapCode, toMapCode, pos, roadItems, mapDict);
                return roadItems;
            }
        }

        /// <summary>
        /// 寻找自动路径到某个地图，不会在地图内移动，可以将该传送点走到定点
        /// </summary>
        /// <param name="toMapCode"></param>
        /// <returns></returns>
        public static ListView<RoadItem> FindAutoRoadToMapItems(int toMapCode)
        {
            if (Data.MapTeleportsDict == null)
                return null;

            ListView<RoadItem> roadItems = new ListView<RoadItem>();

            // An empty list is returned both when the player is already on the target map and when
            // the search finds no route, so the list alone cannot tell these apart.
            if (toMapCode == Data.roleData.MapCode)
            {
                return roadItems;
            }
            else
            {
                Dictionary<int, bool> mapDict = new Dictionary<int, bool>();
                FintRoadToMapItems(Data.roleData.MapCode, toMapCode, roadItems, mapDict);
                return roadItems;
            }
        }

        /// <summary>
        /// 传送到新地图
        /// </summary>
        public static bool CanBeTransport(int mapCode, int teleportKey)
        {
            // Teleporting is refused outside play, and during auto-fight unless follow-fighting is
            // on and the scene is following a target.
            if (!Data.PlayGame)
                return false;

            if (IsAutoFighting())
            {
                if (!Data.AutoFightData.FollowFighting || !Data.GameScene.IsFollowingTarget)
                {
                    return false;
                }
            }

            // With no auto route in progress, any teleport is allowed.
            if (Data.AutoRoadItemsList == null)
            {
                return true;
            }

            if (Data.AutoRoadItemsList.Count <= 0)
            {
                return true;
            }

            // During an auto route, a teleport is allowed if some step on mapCode uses this
            // teleportKey, or if mapCode is the map of the last step. For a route [A key 3, B key
            // 7, C arrival], key 7 on B is allowed, key 4 on B is refused, and any key on C is
            // allowed.
            for (int i = 0; i < Data.AutoRoadItemsList.Count; i++)
            {
                if (mapCode != Data.AutoRoadItemsList[i].MapID)
                {
                    continue;
                }

                if (Data.AutoRoadItemsList[i].TeleportKey == teleportKey)
                {
                    return true;
                }
            }

            if (Data.AutoRoadItemsList[Data.AutoRoadItemsList.Count - 1].MapID == mapCode)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取NPC或怪物的地图编号通过ID
        /// </summary>
        /// <param name="mapCode"></param>
        /// <returns></returns>
        public static int GetNPCOrMonsterMapCodeByID(int mapCode)
        {
            // Negative codes stand for the current map; 0 and positive codes are returned
            // unchanged.
            if (mapCode < 0)
            {
                return Data.roleData.MapCode;
            }
            else
            {
                return mapCode;
            }
        }

        /// <summary>
        /// 检测特殊地图，上一个地图的切换是怪物攻城时，需要播放的黑屏文字特殊处理
        /// </summary>
        /// <param name="mapCode"></param>
        /// <returns></returns>
        public static bool IsSpecialNormalMapCode(int mapCode)
        {
            // The list comes from the SpecialMapCodes system parameter split on commas; a missing
            // or empty list means no map matches.
            var maps = ConfigSystemParam.GetSystemParamIntArrayByName("SpecialMapCodes", ',');
            if (maps == null || maps.Length <= 0)
            {
                return false;
            }

            for (int i = 0; i < maps.Length; i++)
            {
                if (mapCode == maps[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 跨服地图判断
        /// 可选判断是否为跨服活动地图
        /// </summary>
        /// <param name="mapCode">传入-1表示用当前地图编号</param>
        /// <returns></returns>
        public static bool isKuaFuMap(int mapCode = -1,bool showActivity = true)
        {
            // A mapCode of -1 or 0 resolves to the current map inside GetMapSceneUIClass. Classes
            // from KuaFuMap up to KuaFuMap + 9 always count.
            SceneUIClasses tmp = GetMapSceneUIClass(mapCode);

            bool needEnter = tmp >= SceneUIClasses.KuaFuMap
                && tmp < SceneUIClasses.KuaFuMap + 10;

            // With showActivity, the listed activity scenes also count. IsKuaFuLuoLanChengZhan
            // receives the raw mapCode and itself resolves -1 to the current map.
            if (showActivity)
            {
                needEnter |= tmp == SceneUIClasses.HuanYingSiYuan || tmp == SceneUIClasses.ShuiJingHuanJing
                    || IsShenYuanZhengBaScene(tmp) || tmp == SceneUIClasses.BaBieTa || 
                    tmp == SceneUIClasses.KuaFuJingJiChang
                    || IsKuaFuLuoLanChengZhan(mapCode) || SceneUIClasses.ElementPracticeMap == tmp;
            }

            return needEnter;
        }

        /// <summary>
        /// 是否是跨服洛兰城战
        /// </summary>
        /// <param name="mapCode"></param>
        /// <returns></returns>
        public static bool IsKuaFuLuoLanChengZhan(int mapCode = -1)
        {
            // Returns false outside play. A positive mapCode is used as given, otherwise the
            // current map; the map must be classed LuoLanChengZhan and also be one of the two IDs
            // below.
            if (!Data.PlayGame)
                return false;
            int mapID = mapCode > 0 ? mapCode : Data.roleData.MapCode;
            SceneUIClasses mapClass = GetMapSceneUIClass(mapID);
            if (mapClass == SceneUIClasses.LuoLanChengZhan)
            {
                if (mapID == 13002 || mapID == 13003)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsNormalLuoLanChengZhan(int mapCode = -1)
        {
            // The same test as IsKuaFuLuoLanChengZhan, using the other two IDs and without the
            // PlayGame check.
            int mapID = mapCode > 0 ? mapCode : Data.roleData.MapCode;
            SceneUIClasses mapClass = GetMapSceneUIClass(mapID);
            if (mapClass == SceneUIClasses.LuoLanChengZhan)
            {
                if (mapID == 13000 || mapID == 13001)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否是神源场景的某一个场景
        /// </summary>
        /// <param name="tmp"></param>
        /// <returns></returns>
        public static bool IsShenYuanZhengBaScene(SceneUIClasses tmp)
        {
            return tmp == SceneUIClasses.ZhanMengShenYuanA ||
               tmp == SceneUIClasses.ZhanMengShenYuanB ||
               tmp == SceneUIClasses.ZhanMengShenYuanC;
        }

        /// <summary>
        /// Checks only the current map. A non-positive map code or a map with no FuBenVO gives
        /// false; otherwise FuBenUse 1, 4 to 8, 13 or 14 gives true.
        /// </summary>
        public static bool isDynamicMonsterMap()
        {
            int mapId = Data.roleData.MapCode;

            if (mapId <= 0)
                return false;

            FuBenVO tmp = ConfigVO<FuBenVO>.Instance.GetData(mapId);

            if (tmp == null)
                return false;

            if ((tmp.FuBenUse >= 4 && tmp.FuBenUse <= 8) || (tmp.FuBenUse == 1 || tmp.FuBenUse == 13 || tmp.FuBenUse == 14))
                return true;

            return false;
        }

        /// <summary>
        /// 获取地图的类型ID（返回地图编号细化）
        /// </summary>
        /// <param name="mapCode">传入-1表示用当前地图编号</param>
        /// <returns></returns>
        public static SceneUIClasses GetMapSceneUIClass(int mapCode = -1)
        {
            // Normal is returned when Data or Data.roleData is null, without touching the cache.
            SceneUIClasses tmp = SceneUIClasses.Normal;

            if (Data != null && Data.roleData != null)
            {
                // Non-positive codes resolve to the current map. A one-entry cache, shared by all
                // callers, keeps the last code and class, so repeated lookups for the same map
                // skip the config; a lookup for another map replaces it.
                mapCode = mapCode > 0 ? mapCode : Data.roleData.MapCode;

                if (CacheMapCode == mapCode)
                {
                    return CacheMapClass;
                }

                // SettingMapVO.MapType takes priority; ConfigMap.GetMapType is the fallback when
                // the map has no setting entry.
                SettingMapVO settingMapVO = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);

                if (settingMapVO != null)
                {
                    tmp = (SceneUIClasses)settingMapVO.MapType;
                }
                else
                {
                    tmp = (SceneUIClasses)ConfigMap.GetMapType(mapCode);
                }

                CacheMapClass = tmp;
                CacheMapCode = mapCode;
            }

            return tmp;
        }

        /// <summary>
        /// 地图是否需要离开队伍
        /// </summary>
        /// <param name="mapCode"></param>
        /// <returns></returns>
        public static bool NeedLeavelTeam(int mapCode)
        {
            // Leaving the team is required when the target is a cross-server map and the current
            // map is not, using the default showActivity. Otherwise the answer depends on whether
            // the target's class is listed in NoTeamList.
            SceneUIClasses tmp = GetMapSceneUIClass(mapCode);

            if (isKuaFuMap(mapCode))
            {
                if (!isKuaFuMap())
                {
                    return true;
                }
            }

            return NoTeamList.Contains((int)tmp);
        }
    }
}
