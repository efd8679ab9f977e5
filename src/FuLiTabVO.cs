/*
 * Describes one welfare tab row (name, recommend flag, group and switch) and maps activity indices
 * to tip IDs. TYPE_FULITAB lists tab categories with explicit values. GetAvtivityTipIndex is a
 * fixed switch table: the int overload narrows to short and delegates, and any index without a
 * case gives -1.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using Mellalia.Xml;

public class FuLiTabVO : TableVO
{
    public enum TYPE_FULITAB
    {
        /// <summary>
        /// 福利
        /// </summary>
        FULI = 0,
        /// <summary>
        /// 开服大促
        /// </summary>
        KAIFUHUODONG = 1,
        /// <summary>
        /// 新春活动
        /// </summary>
        XINCHUNACTIVITY = 2,
        /// <summary>
        /// 冰雪活动
        /// </summary>
        FULI_XINCHUN = 3,
        /// <summary>
        /// 冰雪活动
        /// </summary>
        BINFEN = 4,
        /// <summary>
        /// 合服活动
        /// </summary>
        HEFU = 5,
        /// <summary>
        /// 每日充值
        /// </summary>
        DAILYCHARGE = 6,
        /// <summary>
        /// 每日充值返利
        /// </summary>
        DAILYCHARGERebate = 7,
        /// <summary>
        /// 召回活动
        /// </summary>
        CALLBACK = 8,
        /// <summary>
        /// 回馈
        /// </summary>
        HuiGuiZhuanShuActivity = 9,
        /// <summary>
        /// 特权商城
        /// </summary>
        PRIVILEGEP_MALL = 10,
        /// <summary>
        /// These members are named only by their numbers; casting a stored int such as 49 to this
        /// enum gives TYPE_49.
        /// </summary>
        TYPE_30 = 30, TYPE_31 = 31, TYPE_49 = 49,
        /// <summary>
        /// Activity is an alias with the same value 3 as FULI_XINCHUN, so the two compare equal,
        /// and Enum.ToString on value 3 does not guarantee which name it returns.
        /// </summary>
        Activity = FULI_XINCHUN,
    }

    public string name;
    public bool recommand;
    public int group;
    public int Switch = 0;

    public FuLiTabVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref name);
        // Recommand is the one column here read as a bool.
        xml.ParseBool("Recommand", ref recommand);
        xml.ParseInt("Group", ref group);
        xml.ParseInt("Switch", ref Switch);
    }

    public static int GetAvtivityTipIndex(int index)
    {
        // The cast keeps only the low 16 bits, so values outside the short range wrap. For
        // example, 65806 becomes 270 and returns 3008, while 40000 becomes -25536 and returns -1.
        return GetAvtivityTipIndex((short)index);
    }

    public static int GetAvtivityTipIndex(short index)
    {
        // Stays -1 for every index that no case matches.
        int tip = -1;

        switch (index)
        {
            case 270://每日签到
                tip = 3008;
                break;
            case 271://签到豪礼
                tip = 3007;
                break;
            case 272://领取元宝
                tip = 3009;
                break;
            case 273:
                tip = 3010;
                break;
            case 274://礼包兑换
                tip = 3015;
                break;
            case 276://领取绑元
                tip = 20102;
                break;
            case 415:
                tip = 3013;//元宝兑换
                break;
            case 286://vip
                tip = 3003;
                break;
            case 287://登录送绑定元宝
                // Still a real tip ID rather than -1, so a caller that tests for -1 treats index
                // 287 as having a tip.
                tip = 3999;//没有，不显示小红点
                break;
            case 288://领取元宝
                tip = 3014;
                break;
            case 289://领取绑元
                tip = 3016;
                break;
            case 293:
                tip = 6006;
                break;
            case 294:
                tip = 6001;
                break;
            case 295:
                tip = 6002;
                break;
            case 296:
                tip = 6005;
                break;
            case 297:
                tip = 6008;
                break;
            case 418:
                // Tip IDs for 418 to 421 are not in index order: 418 gives 22052, 421 gives 22053,
                // 419 gives 22054 and 420 gives 22055.
                tip = 22052; //每日续充
                break;
            case 419:
                tip = 22054; //每日续充
                break;
            case 420:
                tip = 22055; //每日续充
                break;
            case 421:
                tip = 22053; //每日续充
                break;

            case 333://封服狂欢
                tip = 20103;
                break;
            case 341://开服基金
                tip = 20104;
                break;
            case 369://新返利活动
                tip = 20105;
                break;
            case 502://双11
                tip = 20106;
                break;
            case 766:
                tip = 22031;
                break;
            case 801:
                tip = 19042;
                break;
            case 826:
                tip = 19043;
                break;
        }

        return tip;
    }
}
