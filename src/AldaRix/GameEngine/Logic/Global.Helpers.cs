/*
 * Collects helpers for the game client: balances of the local role's currencies, occupation
 * promotion arithmetic, master-level display, bit and rounding math, file and XML reading, and UI
 * checks such as freeze state, forbidden features and cross-server entry. Many methods read shared
 * role state from Global.Data and configuration through ConfigSystemParam or ConfigVO. Several
 * static arrays and lists load on first use and stay cached. ClearData or ClearTuJian reset some
 * of them to null, so the next call reloads them. Server result codes for the second password flow
 * and forbidden-feature lookups drive message boxes directly.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameFramework.Logic;
using Server.Data;
using Server.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mellalia.Xml;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        /// <summary>
        /// 获取角色数据：真、绑定钻石，真、绑定金币
        /// </summary>
        /// <param name="moneyType"></param>
        /// <returns></returns>
        public static long GetRoleOwnNumByCostType(int moneyType)
        {
            // Reads the local role's balance for the given cost type. Types with no case, and the
            // cases left empty, return 0. The nested default switches continue the same lookup: an
            // inner case is tried only when no outer case matched.
            long ownMonyType = 0;
            switch (moneyType)
            {
                case (int)CostType.PowderOfOrnament:
                    ownMonyType = Global.Data.roleData.LingWenOfOrnament;
                    break;
                case (int)CostType.ScoreOfOrnament:
                    break;
                case (int)CostType.SurfaceMoney:
                    break;
                case (int)CostType.LingQi:
                    break;
                case (int)CostType.EquipPower:
                    ownMonyType = Global.Data.roleData.EquipPower;
                    break;
                case (int)CostType.GalaxyMoney:
                    ownMonyType = Global.Data.roleData.GalaxyMoney;
                    break;
                case (int)CostType.GalaxyCallMoney:
                    ownMonyType = Global.Data.roleData.GalaxyCallMoney;
                    break;
                case (int)CostType.ElementGuardMoney:
                    ownMonyType = Global.Data.roleData.ElementGuardMoney;
                    break;
                case (int)CostType.Divine:
                    // Dice counts come from the divination data and stay 0 until both the detail
                    // data and its inner record exist.
                    if (YSDivinationData.myDivineDetailData != null && YSDivinationData.myDivineDetailData.myDivineData != null)
                    ownMonyType = YSDivinationData.myDivineDetailData.myDivineData.DiceNum;
                    break;
                case (int)CostType.HighDivine:
                    if (YSDivinationData.myDivineDetailData != null && YSDivinationData.myDivineDetailData.myDivineData != null)
                        ownMonyType = YSDivinationData.myDivineDetailData.myDivineData.HighDiceNum;
                    break;
                default:
                    switch (moneyType)
                    {
                        // JinBi here and BJinBi further down both read Money1.
                        case (int)CostType.JinBi:
                            ownMonyType = Global.Data.roleData.Money1;
                            break;
                        case (int)CostType.RongLianZhi:
                            ownMonyType = GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamsIndexs.EquipPoint);
                            break;
                        case (int)CostType.GodTreasureKey:
                            ownMonyType = Global.Data.roleData.ThearchyKey;
                            break;
                        case (int)CostType.GodTreasureElite:
                            ownMonyType = Global.Data.roleData.ThearchyElite;
                            break;
                        case (int)CostType.GodHeadLingLi:
                            ownMonyType = Global.Data.roleData.LingLi;
                            break;
                        default:
                            switch (moneyType)
                            {
                                case (int)CostType.BJinBi:
                                    ownMonyType = Global.Data.roleData.Money1;
                                    break;
                                case (int)CostType.ZhanHun:
                                    ownMonyType = GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamsIndexs.GuardPoint);
                                    break;
                                case (int)CostType.YuanBao:
                                    ownMonyType = Global.Data.roleData.UserMoney;
                                    break;
                                case (int)CostType.BYuanBao:
                                    ownMonyType = Global.Data.roleData.Gold;
                                    break;
                            }
                            break;
                    }
                    break;
            }

            return ownMonyType;
        }

        /// <summary>
        /// 获取当前本地时间（毫秒）
        /// </summary>
        /// <returns></returns>
        public static int GetMyTimer()
        {
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds since the
            // MyDateTime.Before1970Ticks reference. The result is based on the local clock, not
            // the corrected time other methods use.
            long time = (System.DateTime.Now.Ticks - AldaRix.GameEngine.Network.Tools.MyDateTime.Before1970Ticks) / 10000;
            return (int)time;
        }

        /// <summary>
        /// 检测是否处于冻结状态
        /// </summary>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static bool IsDongJieSprite(GSprite sprite)
        {
            // A null sprite is reported as frozen.
            if (sprite == null)
                return true;

            RoleData roleData = null;
            // The leader reads the local role data. Any other sprite is looked up by RoleID in
            // OtherRoles, and an unknown ID reads as not frozen.
            if ((int)sprite.SpriteType == (int)SpriteTypes.HumanBody)
            {
                roleData = Global.Data.roleData;
            }
            else if (!Global.Data.OtherRoles.TryGetValue(sprite.RoleID, out roleData))
            {
                return false;
            }

            if (roleData == null)
                return false;

            if (roleData.DongJieStart <= 0)
                return false;

            // DongJieStart is compared with corrected local time in milliseconds, so the freeze
            // lasts DongJieSeconds * 1000 ms. Start 10000 with 5 seconds keeps the sprite frozen
            // until time 15000.
            if (Global.GetCorrectLocalTime() >= roleData.DongJieStart + roleData.DongJieSeconds * 1000)
                return false;

            return true;
        }

        /// <summary>
        /// 字符串替换
        /// </summary>
        /// <param name="source"></param>
        /// <param name="find"></param>
        /// <param name="replacement"></param>
        /// <returns></returns>
        public static string StringReplaceAll(string source, string find, string replacement)
        {
            string IStrReturn = string.Empty;
            // Any null argument yields an empty string instead of throwing.
            if (source != null && replacement != null && find != null)
                IStrReturn = source.Replace(find, replacement);
            return IStrReturn;
        }

        public static string StringTrim(string source)
        {
            // An empty or all-whitespace input returns the empty trimmed result. Otherwise the
            // untrimmed source is handed to StringUtil.trim.
            string result = source.Trim();
            if (string.IsNullOrEmpty(result))
                return result;
            return StringUtil.trim(source);
        }

        public static string FormatStr(string mask, string value)
        {
            string data = value;
            // Left-pads value with the leading characters of mask up to the mask's length. Mask
            // 0000 with value 42 gives length 2, so the result is 00 + 42 = 0042. A value as long
            // as the mask or longer is returned unchanged.
            int length = mask.Length - data.Length;
            if (length > 0)
                return mask.Substring(0, length) + data;
            else
                return data;
        }

        /// <summary>
        /// The numeric overloads format with the default ToString and pad through the string
        /// overload.
        /// </summary>
        public static string FormatStr(string mask, int value)
        {
            return FormatStr(mask, value.ToString());
        }

        public static string FormatStr(string mask, double value)
        {
            return FormatStr(mask, value.ToString());
        }

        //静态函数，使用int类型的值计算职业原型
        public static Occupation CalcOriginalOccupationID(int nCurOcc)
        {
            // Ids below 10 are already base occupations. Larger ids drop the last digit and
            // subtract one from the tens: 21 gives (21 - 1) / 10 - 1 = 1.
            if (nCurOcc < 10)
            {
                return (Occupation)nCurOcc;
            }
            else
            {
                int nValue = nCurOcc % 10;
                return (Occupation)((nCurOcc - nValue) / 10 - 1);
            }
        }

        //静态函数，计算指定职业转变的职业id
        public static Occupation CalcChangeOccupationID(Occupation occ)
        {
            int nOccID = (int)occ;
            // The forward step of the promotion chain. A base id becomes (id + 1) * 10 + 1, so 1
            // gives 21. An id above 10 moves to the next one, so 21 gives 22.
            if (nOccID > 10)
            {
                return (Occupation)(nOccID + 1);
            }
            else
            {
                return (Occupation)((nOccID + 1) * 10 + 1);
            }
        }

        //静态函数，返回指定职业的可传承职业列表
        public static List<int> GetOccupationsInherit(int occupation)
        {
            // Walks the chain from the base occupation up to the given id. For 22 the base is 1,
            // then 21 and 22 are added, and 23 ends the loop, giving [1, 21, 22].
            List<int> occList = new List<int>();
            int originOccId = (int)CalcOriginalOccupationID(occupation);
            do
            {
                occList.Add(originOccId);

                originOccId = (int)CalcChangeOccupationID((Occupation)originOccId);
            } while (originOccId <= occupation);

            return occList;
        }

        //判断指定职业是否能转成另一个职业
        public static bool ValidOccupation(Occupation toOccupation, Occupation myOccupation = Occupation.None)
        {
            // None as the target always passes. None as the source falls back to the local role's
            // occupation.
            if (toOccupation == Occupation.None)
                return true;

            if (myOccupation == Occupation.None)
                myOccupation = (Occupation)Global.Data.roleData.Occupation;
            if (toOccupation == myOccupation)
                return true;

            // Climbs the chain from the base of myOccupation until it passes toOccupation. With my
            // 22 and target 21 the steps are 1, then 21, which matches. Target 3 stops at 21 and
            // returns false. Stages above myOccupation on the same chain also count as valid.
            Occupation originalCurOcc = CalcOriginalOccupationID((int)myOccupation);
            do
            {
                if (originalCurOcc == toOccupation)
                    return true;

                originalCurOcc = CalcChangeOccupationID(originalCurOcc);

            } while ((int)originalCurOcc <= (int)toOccupation);

            return false;
        }

        //获取当前有效的等级，优先使用自己的等级，如果没有就是用传的值
        public static int GetUnionLevel(int zhuanSheng = -1, int level = -1)
        {
            // Without role data the level is 1. A negative zhuanSheng returns the role's own level
            // and ignores level; otherwise level is returned as passed.
            if (Global.Data.roleData == null)
                return 1;
            if (zhuanSheng < 0)
                return Global.Data.roleData.Level;

            return level;
        }

        //外观换色用函数
        public static Transform GetTargetTrans(GSprite sprite, string layerName, out Vector3 meshSize, string[] ignoreList = null)
        {
            // meshSize is zeroed first so the out value is set on the null path. Layers are
            // changed before the original mesh size is read, and the sprite's root transform is
            // returned.
            meshSize = Vector3.zero;
            if (sprite == null)
                return null;

            sprite.ModifyLayers(layerName, ignoreList);
            meshSize = sprite.GetOrigMeshSize();
            return sprite.The3DGameObject.transform;
        }

        /// <summary>
        /// 检测是否为chengmen
        /// </summary>
        /// <returns></returns>
        public static bool IsBloodCastleChengMen(int monsterID)
        {
            //拓展ai怪物通用
            if (monsterID >= 600000 && monsterID < 700000 && monsterID % 100 == 6)
                return true;
            // Before this check, ids from 600000 to 699999 whose value mod 100 is 6 match
            // directly: 600106 matches, 600116 does not. The configured list loads once into
            // BloodCastleChengMenIDs. If the parameter is missing, a one-element array is stored
            // so later calls skip the reload.
            if (BloodCastleChengMenIDs == null)
            {
                BloodCastleChengMenIDs = ConfigSystemParam.GetSystemParamIntArrayByName("ChengMeng", ',');
                if (BloodCastleChengMenIDs == null)
                    BloodCastleChengMenIDs = new int[1];
            }

            for (int i = 0; i < BloodCastleChengMenIDs.Length; i++)
            {
                if (monsterID == BloodCastleChengMenIDs[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 检测是否为LingGuan
        /// </summary>
        /// <returns></returns>
        public static bool IsBloodCastleLingGuan(int monsterID)
        {
            // Uses the same lazy caching as IsBloodCastleChengMen, without the id range shortcut.
            if (BloodCastleLingGuanIDs == null)
            {
                BloodCastleLingGuanIDs = ConfigSystemParam.GetSystemParamIntArrayByName("LingGuan", ',');
                if (BloodCastleLingGuanIDs == null)
                    BloodCastleLingGuanIDs = new int[1];
            }

            for (int i = 0; i < BloodCastleLingGuanIDs.Length; i++)
            {
                if (monsterID == BloodCastleLingGuanIDs[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 检测新服活动时间是否已经过了
        /// </summary>
        /// <returns></returns>
        public static bool IsXinFuActivityEnd()
        {
            bool end = false;
            // The activity ends at the time GetHuodongTimeDateTime builds for KaifuDaysNum with
            // hour, minute and second at zero. It counts as over only once the corrected current
            // time is strictly later.
            int addDay = Data.roleData.KaifuDaysNum;
            DateTime endDate = Global.GetHuodongTimeDateTime(addDay, 0, 0, 0);
            DateTime correctTodayTime = Global.GetCorrectDateTime();
            if (correctTodayTime > endDate)
                end = true;
            return end;
        }

        /// <summary>
        /// 获取x.z点在地表区域，设置设配高低
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static Vector3 GetGroundPos(float x, float z, float y = 0)
        {
            Vector3 result = U3DUtils.GetGroundPosition(x, z, y);
            return result;
        }

        public static string GetUTF8StringFromBytes(byte[] bytes)
        {
            int first = 0;
            // Skips every leading byte above 127, such as a UTF-8 byte order mark, and decodes the
            // rest. Input made only of such bytes yields an empty string.
            while ((first < bytes.Length) && (bytes[first] > 127))
            {
                first++;
            }
            String result = Encoding.UTF8.GetString(bytes, first, bytes.Length - first);
            return result;
        }

        public static bool SaveBytesToFile(string path, byte[] bytes)
        {
            try
            {
                // An existing file is deleted first. The parent directory, taken as the text
                // before the last '/', is created when missing. A path with no '/' is written
                // relative to the current directory.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                int lastDirIndex = path.LastIndexOf('/');
                if (lastDirIndex != -1)
                {
                    Directory.CreateDirectory(path.Substring(0, lastDirIndex));
                }

                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush();
                    fs.Close();
                    fs.Dispose();
                }

                return true;
            }
            catch (Exception exp)
            {
                // Any failure lands here and the method returns false, including a null path or
                // byte array.
                MUDebug.LogException(exp);
            }

            return false;
        }

        /// <summary>
        /// 直接读rooElement的一级节点配置字符串
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="root"></param>
        /// <param name="attrribName"></param>
        /// <returns></returns>
        public static string ReadXmlConfigStr(XElement xml, string root, string attrribName)
        {
            if (xml == null)
                return String.Empty;

            XElement rootElement = null;
            // A null or empty root reads the attribute from xml itself. Otherwise the named child
            // is looked up, and a missing element gives an empty string.
            if (string.IsNullOrEmpty(root))
                rootElement = xml;
            else
                rootElement = XmlManager.GetXElement(xml, root);

            if (rootElement == null)
                return String.Empty;

            return XmlManager.GetXElementAttributeStr(rootElement, attrribName);
        }

        /// <summary>
        /// 直接读rooElement的一级节点配置int
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="root"></param>
        /// <param name="attrribName"></param>
        /// <returns></returns>
        public static int ReadXmlConfigInt(XElement xml, string root, string attrribName)
        {
            if (xml == null)
                return -1;

            // Unlike ReadXmlConfigStr there is no empty-root shortcut. -1 marks a null xml or a
            // missing root element.
            XElement rootElement = XmlManager.GetXElement(xml, root);
            if (rootElement == null)
                return -1;

            return XmlManager.GetXElementAttributeInt(rootElement, attrribName);
        }

        /// <summary>
        /// 正常等级转大师等级
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetDaShiLevel(int level)
        {
            // Levels from 400 up form master tiers of 100: 400 to 499 is tier 1, 500 to 599 is
            // tier 2, and anything below 400 is 0.
            if (level < 400)
                return 0;
            return (level - 400) / 100 + 1;
        }
        /// <summary>
        /// 获取大师阶段内的等级
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetNormalLevel(int level)
        {
            int daShiLv = GetDaShiLevel(level);
            if (daShiLv <= 0)
                return level;
            // Gives the level within the tier, counting from 1: 400 gives 1, 499 gives 100, and
            // 523 gives 523 - 100 - 399 = 24. Levels below 400 pass through unchanged.
            return level - (daShiLv - 1) * 100 - 399;
        }

        /// <summary>
        /// 根据等级转大师显示
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static string SetLevel(int level, bool showColor = true, bool showFont = true)
        {
            // Below 400 only the plain level is shown, with or without the localized level
            // wording. From 400 on it shows the tier as a GetLaDingNum numeral plus the level
            // within the tier, using the GetNormalLevel formula, so 523 shows II and 24.
            if (level < 400)
            {
                if (showFont)
                {
                    return String.Format(Localization.Get("STR_JI1986"), level);
                }
                else
                {
                    return String.Format("{0}", level);
                }
            }
            else
            {
                int daShiLv = Global.GetDaShiLevel(level);

                int newLv = level - (daShiLv - 1) * 100 - 399;
                // showColor picks the concatenated form built from the localized prefix. Otherwise
                // the localized format strings take the numeral and the level as arguments, with
                // or without level wording.
                if (showColor)
                {
                    string str = Localization.Get("STR_DASHI71") + GetLaDingNum(daShiLv) + "[-] " + newLv + Localization.Get("STR_JI477");
                    if (!showFont)
                        str = Localization.Get("STR_DASHI71") + GetLaDingNum(daShiLv) + "[-] " + newLv;
                    return str;
                }
                else
                {
                    if (showFont)
                    {
                        return String.Format(Localization.Get("STR_DASHIJI72"), GetLaDingNum(daShiLv), newLv);
                    }
                    else
                    {
                        return String.Format(Localization.Get("STR_DASHI73"), GetLaDingNum(daShiLv), newLv);
                    }
                }
            }
        }
        /// <summary>
        /// 转换数字
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string GetLaDingNum(int num)
        {
            // Only 1 to 12 map to Roman numerals. Any other number, including 0 and negatives,
            // prints in decimal.
            switch (num)
            {
                case 1:
                    return "I";
                case 2:
                    return "II";
                case 3:
                    return "III";
                case 4:
                    return "IV";
                case 5:
                    return "V";
                case 6:
                    return "VI";
                case 7:
                    return "VII";
                case 8:
                    return "VIII";
                case 9:
                    return "IX";
                case 10:
                    return "X";
                case 11:
                    return "XI";
                case 12:
                    return "XII";
                default:
                    return num.ToString();
            }
        }

        public static string GetColorNameByQuality(int quality)
        {
            // Qualities 0 to 5 each get their own bracketed markup tag. Any other quality falls
            // back to one shared tag.
            switch (quality)
            {
                case 0:
                    return "[d2daf1]";
                case 1:
                    return "[88f2a5]";
                case 2:
                    return "[89c1f5]";
                case 3:
                    return "[c982f6]";
                case 4:
                    return "[ffc259]";
                case 5:
                    return "[ff77ac]";
                default:
                    return "[ffffff]";
            }
        }

        /// <summary>
        /// 获取冥想当前Level的经验
        /// </summary>
        /// <returns></returns>
        public static long GetMingXiangExpr(out int BindJinBi)
        {
            BindJinBi = 0;
            long Experience = 0;
            // Takes the first meditation row whose inclusive MinLevel to MaxLevel range holds the
            // role's level, so overlapping rows resolve by enumeration order. With no match, both
            // results stay 0.
            foreach (var meditateData in ConfigVO<MeditateData>.Instance.GetData())
            {
                if (meditateData.Value.MinLevel <= Global.Data.roleData.Level && meditateData.Value.MaxLevel >= Global.Data.roleData.Level)
                {
                    Experience = meditateData.Value.Experience;
                    BindJinBi = meditateData.Value.BindJinBi;
                    break;
                }
            }
            return Experience;
        }

        /// <summary>
        /// 获取指定位的值
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static int GetIntSomeBit(int resource, int mask)
        {
            // Returns 0 or 1 for the bit at position mask: resource 6 (binary 110) with mask 1
            // gives 1. C# masks an int shift count to its low five bits.
            int result = (resource >> mask) & (1);
            return result;

        }
        /// <summary>
        /// Takes the position first and the value second. mask &amp; 0x1f keeps the position in 0
        /// to 31, so SetIntSomeBit(3, 0, true) gives 8 and SetIntSomeBit(3, 8, false) gives 0.
        /// </summary>
        public static int SetIntSomeBit(int mask, int resource, bool flag)
        {
            if (flag)
            {
                resource = resource | (1 << (mask & 0x1f));
            }
            else
            {
                resource = resource & ~(1 << (mask & 0x1f));
            }
            return resource;
        }

        /// <summary>
        /// 获取鉴定图提交的次数
        /// </summary>
        /// <param name="nID"></param>
        /// <returns></returns>
        public static int GetTiJiaoTuJianNum(int nID)
        {
            int nNum = 0;
            // Missing reference data and an unknown id both give 0, since TryGetValue leaves nNum
            // at 0 when the id is absent.
            if (Data.roleData.PictureJudgeReferInfo != null)
            {
                if (Data.roleData.PictureJudgeReferInfo.TryGetValue(nID, out nNum))
                {
                    return nNum;
                }
                else
                {
                    return nNum;
                }
            }
            return nNum;
        }

        /// <summary>
        /// 获取图鉴对比的
        /// </summary>
        /// <param name="newDict"></param>
        /// <param name="oldDict"></param>
        public static Dictionary<int, int> GetComparedTujianDict(Dictionary<int, int> newDict, Dictionary<int, int> oldDict)
        {
            // With no old snapshot, the new dictionary itself is returned, not a copy.
            if (oldDict == null)
                return newDict;

            Dictionary<int, int> result = new Dictionary<int, int>();

            // New ids keep their full count, and ids whose count rose keep only the increase. New
            // {1:5, 2:3} against old {1:2, 2:3} gives {1:3}. Ids that fell, stayed the same or
            // exist only in oldDict are dropped.
            foreach (var kv in newDict)
            {
                int id = kv.Key;

                if (!oldDict.ContainsKey(id))
                {
                    result.Add(id, newDict[id]);
                }
                else
                {
                    int diff = newDict[id] - oldDict[id];

                    if (diff > 0)
                    {
                        result.Add(id, diff);
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// 发送服务器打点的接口
        /// </summary>
        /// <param name="strEventID">自定义ID</param>
        /// <param name="strEventName">自定义值</param>
        public static void SendEvent(string strEventID, string strEventName)
        {
            // strEventName is used both as the reported event name and as the value stored under
            // strEventID in the parameter map.
            Dictionary<string, string> dicEvent = new Dictionary<string, string>();
            dicEvent.Add(strEventID, strEventName);
            Msdk.WGPlatform.Instance.WGReportEvent(strEventName, dicEvent, true);
        }


        /// <summary>
        /// 获取对应的罗兰时装背板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int GetLuolanFashionWingID(int id)
        {
            return 0;
        }

        public static string ChangeChatboxRoleName(string roleName, int ZoneID)
        {
            // The name is reformatted with FormatRoleNameZoneid only in the HuanYingSiYuan scene
            // class. It is also skipped when the name already contains the localized STR_QU2006
            // text, so a name is not decorated twice.
            if (GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
            {
                if (!roleName.Contains(Localization.Get("STR_QU2006")))
                    return FormatRoleNameZoneid(ZoneID, roleName);
            }
            return roleName;
        }

        /// <summary>
        /// 不支持多线程，避免线程切换带来的问题
        /// </summary>
        public static bool IsSupportThread()
        {
            bool support = false;
            return support;
        }

        public static void HandleSecondPasswordErrorCode(int errorCode)
        { 
             // Turns a server result code for second-password requests into UI feedback. Codes
             // outside 0 to 8 are ignored.
             if (errorCode == 7)//二级密码操作成功
            {
                // With a password present, IsSetSecondPassword tells a first-time setup from a
                // change. The flag is reset once a setup completes.
                if (Global.HasSecondPassword == 1 && Global.IsSetSecondPassword)//设置
                {
                    Global.IsSetSecondPassword = false;
                    GameFramework.Logic.Super.GData.PlayZoneRoot.CloseSetSecondPasswordWindow();
                    Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_ERJIMIMASHEZHI2007"));
                }
                else if (Global.HasSecondPassword == 1 && !Global.IsSetSecondPassword)//修改
                {
                    GameFramework.Logic.Super.GData.PlayZoneRoot.CloseChangeSecondPasswordWindow();
                    Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_ERJIMIMAXIUGAI2008"));
                }
            }
            else if (errorCode == 4)//新的二级密码密码为空  
            {

                Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_XINERJIMIMAWEI2009"));
            }
            else if (errorCode == 3)//原始二级密码长度不正确
            {
                Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_ERJIMIMAZHINENG74"));
            }
            else if (errorCode == 2)//未设置二级密码
            {
                Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_NINWEISHEZHIERJI2011"));
            }
            else if (errorCode == 0)
            {

                // On code 0 the verify window closes, then the pending VerifySuccess callback runs
                // once and is cleared, so a repeated code 0 does nothing.
                if (VerifySuccess != null)
                {
                    Super.CloseVerifySecondPasswordWindow();
                    VerifySuccess();
                    VerifySuccess = null;
                }
            }
            else if (errorCode == 1)
            {
                Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_ERJIMIMASHURU2012"));
            }
            else if (errorCode == 6 || errorCode == 5)
            {
                Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_ERJIMIMAXUYAO2013"));
            }
            else if (errorCode == 8)
            {
                Super.ShowMessageBox(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_FUWUQINEIBUCUO2014"));
            }
        }

        public static void ClearData()
        {
            // Nulling these arrays makes GetChuanchengMoney and IsLangHunYaoSai reload them from
            // configuration on their next call.
            ChuanchengMoney = null;
            ChuanchengYuanbao = null;
            LangHunYaoSaiMonsters = null;
        }

        public static int GetChuanchengMoney(int equipLevel, int moneyIndex)
        {
            // moneyIndex 0 uses the ChuanChengXiaoHaoJinBi array and 1 uses the
            // ChuanChengXiaoHaoZhuanShi array. Each loads once and is indexed directly by
            // equipLevel. Any other index costs 0.
            if (moneyIndex == 0)
            {
                if (ChuanchengMoney == null)
                {
                    ChuanchengMoney = ConfigSystemParam.GetSystemParamIntArrayByName("ChuanChengXiaoHaoJinBi", ',');
                }
                return ChuanchengMoney[equipLevel];
            }
            else if (moneyIndex == 1)
            {
                if (ChuanchengYuanbao == null)
                {
                    ChuanchengYuanbao = ConfigSystemParam.GetSystemParamIntArrayByName("ChuanChengXiaoHaoZhuanShi", ',');
                }
                return ChuanchengYuanbao[equipLevel];
            }
            return 0;
        }

        public static bool IsExpFuBenComplete()
        {
            FuBenVO fuBenVO;
            // Looks up the dungeon of type 100 and its daily limit. Without a FuBenVO the limit is
            // 0, so any existing record counts as complete; with no record at all it is never
            // complete.
            FuBenData expFuben = Global.GetFuBenDataByType(100, out fuBenVO);
            int vipDataEnterNum = 0;
            int maxNum = (fuBenVO == null ? 0 : fuBenVO.GetFuBenMaxNumOfDay(out vipDataEnterNum));
            if (expFuben != null)
            {
                if (expFuben.EnterNum >= maxNum)
                    return true;
                return false;
            }
            else
                return false;
        }

        public static bool IsLangHunYaoSai(int monsterID)
        {
            // Loaded and cached like the other id arrays, but only the first configured entry is
            // compared.
            if (LangHunYaoSaiMonsters == null)
            {
                LangHunYaoSaiMonsters = ConfigSystemParam.GetSystemParamIntArrayByName("LangHunYaoSaiMonsters", ',');
                if (LangHunYaoSaiMonsters == null)
                    LangHunYaoSaiMonsters = new int[1];
            }
            if (monsterID == LangHunYaoSaiMonsters[0])
                return true;
            return false;
        }

        public static int GetOffsetDay(DateTime now)
        {
            // Counts whole days since the fixed reference date, truncated toward zero. GetRealDate
            // maps such a day count back to a date.
            TimeSpan ts = now - DateTime.Parse("2011-11-11");
            double offsetms = ts.TotalMilliseconds;
            int offsetday = (int)(offsetms / 1000f / 60f / 60f / 24f);
            return offsetday;
        }


        public static DateTime GetRealDate(int day)
        {
            DateTime origin = DateTime.Parse("2011-11-11");
            return Global.GetAddDaysDataTime(origin, day);
        }

        public static DateTime GetAddDaysDataTime(DateTime dateTime, int addDays, bool roundDay = true)
        {
            // With roundDay the time of day is dropped first. One day is 10000 ticks per ms * 1000
            // * 86400 s = 864,000,000,000 ticks, and the long literals keep the product in 64
            // bits.
            if (roundDay)
            {
                dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
            }
            return new DateTime(dateTime.Ticks + addDays * 10000L * 1000L * 24L * 60L * 60L);
        }

        public static string AdServerUrl
        {
            get
            {
                return m_AdServerUrl;
            }
            set
            {
                if (value.StartsWith("http://"))
                {
                    m_AdServerUrl = value;
                }
                else
                {
                    m_AdServerUrl = "http://" + value;
                }

            }
        }

        public static float GetYOffset(GameObject g)
        {
            // Unity's bool conversion treats a destroyed object like null, which gives the 2.2
            // default. For a skinned mesh, the height of the bounds top above the pivot is clamped
            // to 2 to 4: a top of 5.5 with the pivot at 1 gives 4. A static mesh's height is used
            // unclamped.
            if (!g)
                return 2.2f;
            SkinnedMeshRenderer smr = g.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr)
            {
                var posMax = smr.bounds.max;
                return Mathf.Clamp(posMax.y - g.transform.position.y, 2, 4);
            }
            MeshRenderer mr = g.GetComponentInChildren<MeshRenderer>();
            if (mr)
            {
                var posMax = mr.bounds.max;
                return posMax.y - g.transform.position.y;
            }
            return 2.2f;
        }

        /// <summary>
        /// 判断两个List的值是否相等
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsListValueEqual<T>(List<T> a, List<T> b) where T : IEquatable<T>
        {
            // Order is ignored and only membership of a's items in b is checked, so duplicates are
            // not counted: [1, 1, 2] and [1, 2, 2] compare equal. A null list gives false.
            if (a == null || b == null)
                return false;

            if (a.Count == b.Count)
            {
                for (int i = 0; i < a.Count; ++i)
                {
                    if (!b.Contains(a[i]))
                        return false;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 封装一下，方便搜索游戏中调用Debug.LogError的地方
        /// </summary>
        public static void GameDebugError(object message)
        {
        }

        public static void GameDebugError(string format, params object[] args)
        {
        }

        /// <summary>
        /// Stores any value in the object's UIEventListener parameter, adding the component when
        /// absent. GetParamOb reads it back.
        /// </summary>
        public static void SetParamOb<T>(this GameObject go, T paramOb)
        {
            if (go == null)
                return;
            UIEventListener eventListener = go.GetComponent<UIEventListener>();
            if (eventListener == null)
            {
                eventListener = go.AddComponent<UIEventListener>();
            }

            eventListener.parameter = paramOb;
        }

        public static T GetParamOb<T>(this GameObject go)
        {
            if (go == null)
                return default(T);
            UIEventListener eventListener = go.GetComponent<UIEventListener>();
            if (eventListener != null)
            {
                object o = eventListener.parameter;
                if (o == null)
                    return default(T);

                // A stored value of another type makes this cast throw InvalidCastException. A
                // missing listener or a null parameter yields default(T).
                T t = (T)(o);
                return t;
            }
            return default(T);           
        }


        public static double CalcuateDouble(double num, int count = 2, bool isgiveUp = false)
        {
            // ff and temp both equal 10^count; temp is parsed back from a fixed-point string. The
            // int cast truncates to count decimals, or to count + 1 when isgiveUp is set.
            // Math.Round then rounds to even. With count 2, 3.14159 gives 314 / 100 = 3.14.
            double ff = Math.Pow(10, count);
            double temp = double.Parse(ff.ToString("f" + count));
            if (isgiveUp)
            {
                ff = Math.Pow(10, count + 1);
                temp = double.Parse(ff.ToString("f" + (count + 1)));

            }
            double returnDouble = ((int)(num * ff) / temp);
            returnDouble = Math.Round(returnDouble, count);
            return returnDouble;
        }

        /// <summary>
        /// count：保留的小数点位数
        /// isgiveUp:true四舍五入 false银行家舍入
        /// </summary>
        /// <param name="num"></param>
        /// <param name="count"></param>
        /// <param name="isgiveUp"></param>
        /// <returns></returns>
        public static float CalcuateFloat(float num, int count = 2, bool isgiveUp = false)
        {
            // Rounds through decimal: 2.125 with count 2 gives 2.13 away from zero but 2.12 under
            // the default to-even mode.
            if (isgiveUp)
                return (float)Math.Round((decimal)num, count, MidpointRounding.AwayFromZero);
            else
                return (float)Math.Round((decimal)num, count);
        }

        public static void ClearTuJian()
        {
            // Drops the cached pet list so GetPetTuJianJiaCheng rebuilds it from role data.
            if (tuJianList != null)
            {
                tuJianList.Clear();
                tuJianList = null;
            }
        }
        public static List<int> GetPetTuJianJiaCheng()
        {
            // Built once from the first '|' segment of FairyQualityTuJian, split on ',' and parsed
            // as ints, keeping first occurrences: 3,5,3|... gives [3, 5]. An empty field leaves
            // the cache null. A non-numeric entry makes int.Parse throw.
            if (tuJianList == null)
            {
                if (!string.IsNullOrEmpty(Data.roleData.FairyQualityTuJian))
                {
                    string[] tujian = Data.roleData.FairyQualityTuJian.Split('|');
                    string petChongWu = string.Empty;
                    if (tujian != null && tujian.Length >= 1)
                    {
                        petChongWu = tujian[0];
                    }
                    if (!string.IsNullOrEmpty(petChongWu))
                    {
                        string[] pet = petChongWu.Split(',');
                        if (pet != null && pet.Length > 0)
                        {
                            tuJianList = new List<int>();
                            for (int i = 0; i < pet.Length; i++)
                            {
                                if (!tuJianList.Contains(int.Parse(pet[i])))
                                    tuJianList.Add(int.Parse(pet[i]));
                            }
                        }
                    }
                }
            }
            return tuJianList;
        }
        public static void SetTujian()
        {
            // Rebuilds the same list as GetPetTuJianJiaCheng every time and reuses the existing
            // list object. An empty field or empty first segment leaves the cache as it was.
            if (!string.IsNullOrEmpty(Data.roleData.FairyQualityTuJian))
            {
                string[] tujian = Data.roleData.FairyQualityTuJian.Split('|');
                string petChongWu = string.Empty;
                if (tujian != null && tujian.Length >= 1)
                {
                    petChongWu = tujian[0];
                }
                if (!string.IsNullOrEmpty(petChongWu))
                {
                    string[] pet = petChongWu.Split(',');
                    if (pet != null && pet.Length > 0)
                    {
                        if (tuJianList != null)
                            tuJianList.Clear();
                        else
                            tuJianList = new List<int>();
                        for (int i = 0; i < pet.Length; i++)
                        {
                            if (!tuJianList.Contains(int.Parse(pet[i])))
                                tuJianList.Add(int.Parse(pet[i]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 跨服/总决赛/玩家争霸赛入口判断
        /// </summary>
        /// <param name="mapCode"></param>
        /// <returns></returns>
        public static bool KuaFuEnter(int mapCode)
        {
            // Maps that isKuaFuMap does not report are always enterable. If the condition data has
            // not arrived, a request is sent and entry is refused, so the caller must try again
            // after the reply. The remaining checks run in order, and the first failure shows its
            // hint.
            if (!isKuaFuMap(mapCode, true))
            {
                return true;
            }

            if (KuaFuMainUILogic.kuaFuCondition == null)
            {
                AldaRix.GameEngine.Network.GameInstance.Game.SendRequestKuaFuCondition();
                return false;
            }

            if (!KuaFuMainUILogic.kuaFuCondition.OperationsKuaFuIsOpen
                )
            {
                Super.HintMainText(Localization.Get("STR_WEIMIANPENGZHUANGTIAOJIAN2015"), 0);
                return false;
            }

            if (!KuaFuMainUILogic.kuaFuCondition.ConditionRoleCountEnough
                )
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANFUWUQIWEI2016"), 0);
                return false;
            }

            if (KuaFuMainUILogic.kuaFuCondition.MyZhiXianTaskFinish == 0)
            {
                Super.HintMainText(Localization.Get("STR_WEIMIANRENWUWEIWAN2017"), 0);
                return false;
            }
			
			if(!KuaFuMainUILogic.IsKuaFuOpen())
            {
				Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANWEIKAI2018"), 0);
                return false;
			}
            return true;
        }

        /// <summary>
        /// 是否禁用功能
        /// </summary>
        /// <param name="funID"></param>
        /// <returns></returns>
        public static bool IsForbidFun(int funID, bool isHint = true)
        {
            // Without loaded forbid data every feature is allowed and nothing is cached.
            if (Data != null && Data.forbidFunInfoList != null && Data.forbidFunInfoList.funList != null)
            {
                //缓存中查找，提升效率
                if (Data.CacherFunInfoItems.ContainsKey(funID))
                {
                    // The cache holds both outcomes: a null entry means the id was scanned and is
                    // not forbidden, and a stored item means it is forbidden. Cached ids are never
                    // rescanned in funList.
                    if (Data.CacherFunInfoItems[funID] == null)//缓存中没有被禁用的功能项
                        return false;


                    if (isHint)
                    {
                        // Remaining time is EndTime minus corrected local time in milliseconds,
                        // divided by 1000 for FormatSecs3, and is appended after the item's Res
                        // text.
                        long t = GetCorrectLocalTime();
                        string tStr = UIHelper.FormatSecs3((Data.CacherFunInfoItems[funID].EndTime - t) / 1000,"-");
                        string str = GetLang(Data.CacherFunInfoItems[funID].Res + Localization.Get("STR_SHENGYUKAIQISHIJIAN2019") + tStr);
                        MsgBoxUILogic.MsgBoxStyle msgInfo = new MsgBoxUILogic.MsgBoxStyle();
                        msgInfo.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                        TMUITool.MessageBox(str, null, null, msgInfo);
                    }
                    return true;
                }

                //没有查找，则进入查找逻辑
                int count = Data.forbidFunInfoList.funList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (funID == Data.forbidFunInfoList.funList[i].FunID)
                    {

                        if (isHint)
                        {
                            long t = GetCorrectLocalTime();
                            string tStr = UIHelper.FormatSecs3((Data.forbidFunInfoList.funList[i].EndTime - t) / 1000, "-");
                            string str = GetLang(Data.forbidFunInfoList.funList[i].Res + Localization.Get("STR_SHENGYUKAIQISHIJIAN2019") + tStr);
                            MsgBoxUILogic.MsgBoxStyle msgInfo = new MsgBoxUILogic.MsgBoxStyle();
                            msgInfo.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                            TMUITool.MessageBox(str, null, null, msgInfo);
                        }

                        //增加缓存
                        if (!Data.CacherFunInfoItems.ContainsKey(funID))
                        {
                            Data.CacherFunInfoItems.Add(funID, Data.forbidFunInfoList.funList[i]);
                        }
                        return true;
                    }
                }

                //增加缓存
                if (!Data.CacherFunInfoItems.ContainsKey(funID))
                {
                    Data.CacherFunInfoItems.Add(funID, null);
                }
            }
            return false;
        }

        private static void RefreshChangFun(int fun)
        {
            // Passes the changed feature id to the main UI when it is open. For id 7900,
            // UpdateRoleHolyShield is also called for the leader and for every non-null entry in
            // OtherRoles.
            MainUILogic mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (mainUILogic != null && mainUILogic.isOpen())
            {
                mainUILogic.SetIDIPControl(fun);
            }
            switch (fun)
            {
                case 7900:
                    RoleInfoManager.Instance.UpdateRoleHolyShield(PlayZone.GetInstance().scene.Leader, false);
                    foreach (var item in Global.Data.OtherRoles)
                    {
                        if (item.Value != null)
                            RoleInfoManager.Instance.UpdateRoleHolyShield(ObjectsManager.FindSprite(item.Value.RoleID), false);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
