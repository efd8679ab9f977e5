/*
 * Static UI helpers for a Unity client: they open and close windows, group windows into systems
 * whose tabs appear in a shared left panel, show a shared title frame for listed windows, and
 * build message boxes. UI() is the main entry: it finds the window's system with
 * GetSystemByWindowType, gates opening on function availability, opens the left panel and title
 * frame, closes sibling windows of the same system, then hands off to GameUIFrameLogic.OpenUI. The
 * lookup tables are built once during static initialization. GetUIBySystemType turns one system's
 * entries into a filtered copy that every tab list, sibling-close loop and open-window lookup
 * reads. The static fields hold the shared state: the current public-UI window and its parameter,
 * the last window passed to UI(), and cached prefabs and shaders.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Server;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

public partial class TMUITool
{
    /// <summary>
    /// Packs a target window, how it should be handled once open, and a free-form argument for that
    /// handling. It is the value type of CurToPrevUITypeDic.
    /// </summary>
    public struct OpenUIParam 
    {
        /// <summary>
        /// Window to open or return to.
        /// </summary>
        public AldaRix.UIEngine.E_UIWindows_Type uiType;
        /// <summary>
        /// None or SelectTab; handleParam is read according to this value.
        /// </summary>
        public OpenUIHandleType handleType;
        /// <summary>
        /// Boxed argument for handleType, for example a tab index when handleType is SelectTab.
        /// </summary>
        public object handleParam;
        /// <summary>
        /// Copies all three arguments into the fields with no checks, so a null handleParam is kept
        /// as null.
        /// </summary>
        public OpenUIParam(AldaRix.UIEngine.E_UIWindows_Type _uiType, OpenUIHandleType _handleType, object _handleParam)
        {
            // A struct constructor must assign every field before it returns, so all three are set
            // here.
            uiType = _uiType;
            handleType = _handleType;
            handleParam = _handleParam;
        }
    }
    //用来保存打开需要 公共界面的界面 和 图标名称.........................................................................
    static readonly Dictionary<int, string> _mlNeedPublicUITitleStrDic = new Dictionary<int, string>() { 
        { 12,   "biaotizi_juese"},        //角色
        { 4,    "JiNeng"},                //技能
        { 181,  "JiNeng"},                //技能
        { 182,  "JiNeng"},                //技能
        { 191,  "JiNeng"},                //技能
        { 190,  "JiNeng"},                //技能
        { 183,  "ZhanHunYangCheng"},
        { 21,   "biannianshi"},
        { 8,    "biaotizi_juese"},
        { 443,  "biaotizi_juese"},
        { 589,  "biaotizi_juese"},
        { 15,   "biaotizi_juese"},
        { 218,  "beibao"},                //背包
        { 315,  "PaiHangBang"},           //排行榜
        { 40,   "PaiHangBang"},
        { 43,   "PaiHangBang"},
        { 44,   "PaiHangBang"},
        { 41,   "PaiHangBang"},
        { 534,  "PaiHangBang"},
        { 533,  "PaiHangBang"},
        { 42,   "PaiHangBang"},
        { 370,  "PaiHangBang"},
        { 209,  "PaiHangBang"},
        { 290,  "PaiHangBang"},
        { 328,  "PaiHangBang"},
        { 736,  "PaiHangBang"},
        { 732,  "PaiHangBang"},
        { 734,  "PaiHangBang"},
        { 36,   "LianLu"},
        { 305,  "ChuanChen"},             //精灵传承
        { 317,  "HuiShou"},               //精灵回收
        { 37,   "LianLu"},
        { 500,  "LianLu"},
        { 51,   "hecheng"},               //合成
        { 52,   "hecheng"},
        { 221,  "hecheng"},
        { 222,  "hecheng"},
        { 377,  "hecheng"},
        { 609,  "hecheng"},
        { 352,  "hecheng"},
        { 49,   "ChengHao"},              //称号
        { 501,  "GuruTalent"},            //大师天赋
        { 60,   "ShiJieJingYing"},
        { 70,   "JiaoYiHang"},            //交易行
        { 71,   "JiaoYiHang"},
        { 72,   "JiaoYiHang"},
        { 74,   "JiaoYiHang"},
        { 75,   "JiaoYiHang"},
        { 401,  "JiaoYiHang"},
        { 106,  "ZuoQi"},                 //坐骑
        { 339,  "Mount"},
        { 340,  "Mount"},
        { 410,  "Mount"},
        { 414,  "Mount"},
        { 773,  "Mount"},
        { 105,  "Tujian"},                //图鉴
        { 89,   "MoHunJueXing"},          //魔魂觉醒
        { 108,  "ZhanMeng"},              //战盟
        { 109,  "ZhanMeng"},
        { 112,  "ZhanMeng"},
        { 110,  "ZhanMeng"},
        { 111,  "ZhanMeng"},
        { 113,  "ZhanMeng"},
        { 114,  "ZhanMeng"},
        { 310,  "ZhanMeng"},
        { 411,  "ZhanMeng"},
        { 120,  "chakanjuesexunxi"},      //查看角色信息
        { 121,  "Chengjiu"},              //成就
        { 302,  "Chengjiu"},
        { 122,  "Chengjiu"},
        { 123,  "chakanjuesexunxi"},
        { 124,  "chakanjuesexunxi"},
        { 125,  "chakanjuesexunxi"},
        { 126,  "chakanjuesexunxi"},
        { 127,  "chakanjuesexunxi"},
        { 128,  "HaoYou"},                //好友
        { 129,  "HaoYou"},
        { 130,  "HaoYou"},
        { 136,  "HaoYou"},
        { 140,  "Nvshencifu"},
        { 149,  "Diaoxiangmobai"},
        { 429,  "Diaoxiangmobai"},
        { 430,  "Diaoxiangmobai"},
        { 760,  "Diaoxiangmobai"},
        { 754,  "Diaoxiangmobai"},
        { 767,  "Diaoxiangmobai"},
        { 152,  "biaotizi_juese"},
        { 316,  "biaotizi_juese"},
        { 189,  String.Empty},            //自定义名字标题
        { 154,  "jingling"},              //精灵
        { 161,  Localization.Get("STR_ZUHE7030")},                //组合
        { 164,  "Chengjiu"},              //成就
        { 204,  "JuLongBaoZang"},         //巨龙宝藏
        { 205,  "JuLongBaoZang"},
        { 265,  "ShangCheng"},            //商城
        { 560,  "ShangCheng"},
        { 368,  "ShangCheng"},
        { 208,  "HunQiSystem"},           //魂器界面
        { 220,  "EquipBaoShi"},           //宝石界面
        { 349,  "HuoDong"},               //活动界面
        { 55,   "HuoDong"},
        { 336,  "HuoDong"},
        { 10,   "map"},                   //地图
        { 255,  "map"},
        { 355,  "map"},
        { 159,  "tujian"},                //图鉴
        { 269,  "FuLi"},                  //福利
        { 284,  "FuLiChongZhi"},          //福利-充值
        { 277,  "chengjiu"},              //成就
        { 278,  "chengjiu"},
        { 279,  "chengjiu"},
        { 280,  "chengjiu"},
        { 371,  "chengjiu"},
        { 281,  "chengjiu"},
        { 292,  "kaifuhuodong"},          //开服活动
        { 417,  "xinchunHuodong"},        //新春活动
        { 299,  "zhuanzhi"},              //转职
        { 321,  "alchemy"},               //炼金
        { 308,  "xinfukuanghuan"},
        { 358,  "CastleWar"},             //攻城战
        { 387,  "AngelPalace"},           //天使神殿
        { 393,  "MingWen"},               //命纹界面
        { 380,  "WanMoTa"},               //万魔塔
        { 531,  "shengtianta"},           //圣塔
        { 434,  Localization.Get("STR_SHIZHUANG269")},            //时装
        { 435,  Localization.Get("STR_WUQI270")},                 //武器
        { 436,  Localization.Get("STR_Wings")},
        { 437,  Localization.Get("STR_HUNQI4935")},               //魂器
        { 590,  Localization.Get("STR_LianLu_QiangHua")},
        { 591,  Localization.Get("STR_Backpack_BtnRecycle")},     //回收
        { 428,  Localization.Get("STR_YUANSUZHIXIN475")},         //元素之心
        { 550,  Localization.Get("STR_SHIPIN125")},
        { 551,  Localization.Get("STR_TUJIAN7")},
        { 552,  Localization.Get("STR_ZUHE7030")},
        { 553,  Localization.Get("STR_Backpack_BtnRecycle")},
        { 510,  Localization.Get("STR_HOLYSHIELD_NAME")},         //圣盾
        { 574,  Localization.Get("STR_BINFENHUODONG57")},
        { 580,  "zhanmengshenyuan"},
        { 583,  Localization.Get("STR_BABIETA286")},
        { 601,  Localization.Get("STR_HEFUHUODONG235")},          //合服活动
        { 763,  Localization.Get("STR_HEFUSHANGREN260")},         //合服商人
        { 621,  Localization.Get("STR_TILIAN52")},
        { 620,  Localization.Get("STR_ShenGeJueXing_JueXing")},   //神格觉醒
        { 705,  Localization.Get("STR_SHENGE236")},               //神格
        { 707,  Localization.Get("STR_JITAN295")},                //神格祭坛
        { 701,  Localization.Get("STR_SHENGE236")},               //神格
        { 711,  "zhushenshenglian"},
        { 717,  Localization.Get("STR_YUANFEN296")},              //缘分
        { 718,  Localization.Get("STR_HUNJIE550")},               //婚戒
        { 723,  "PaiHangBang"},
        { 731,  Localization.Get("STR_JINGLING154")},
        { 733,  Localization.Get("STR_Mount")},                   //坐骑
        { 735,  Localization.Get("STR_HOLYSHIELD_NAME")},         //圣盾
        { 744,  Localization.Get("STR_SHENYU168")},
        { 771,  Localization.Get("STR_SHENYUCANGKU273")},         //神玉仓库
        { 779,  Localization.Get("STR_ZHUANZHICANGKU69")},        //转职仓库
        { 745,  Localization.Get("STR_YUANSUSHOUHU270")},         //元素守护
        { 746,  Localization.Get("STR_YUANSUHUISHOU271")},        //元素回收
        { 747,  Localization.Get("STR_YUANSUZUHE272")},           //元素组合
        { 770,  Localization.Get("STR_YUANSUZHILING275")},        //元素指令
        { 726,  Localization.Get("STR_XINGZUOSHOUHU172")},        //星座守护
        { 737,  "CastleWar"},             //攻城战
        { 727,  "mingxingshengong"},
        { 739,  "xinghenzhaohuan"},       //星痕召唤
        { 740,  "xinghenfenjie"},         //星痕分解
        { 728,  Localization.Get("STR_XINGYUANTA265")},
        { 753,  Localization.Get("STR_SHENYUANJINGJICHANG267")},  //神渊竞技场
        { 755,  Localization.Get("STR_FUQIJINENG278")},           //夫妻技能
        { 790,  Localization.Get("STR_ZHAOHUIXITONG572")},
        { 797,  "huiguizhuanshu"},
    };

    //每个系统中子模块 窗口类型-货币类型
    static readonly Dictionary<int, int> _windowNeedHuoBiType = new Dictionary<int, int>(){
        {94, 113},
        {204, 115},
        {205, 114},
        {213, 117},
        {111, 95},
        {109, 95},
        {110, 95},
        {113, 95},
        {112, 95},
        {411, 95},
        {114, 95},
        {115, 95},
        {117, 95},
        {116, 95},
        {316, 113},
        {317, 126},
        {154, 126},
        {428, 127},
        {550, 132},
        {553, 132},
        {621, 136},
        {620, 136},
        {705, 336},
        {707, 336},
        {701, 336},
        {711, 336},
        {750, 113},
        {727, 137},
        {740, 137},
        {739, 138},
        {744, 141},
        {746, 139},
        {745, 139},
    };
    #region IDI控制

    /// <summary>
    /// 界面类型 - 功能ID，功能被禁用时隐藏对应按钮
    /// </summary>
    static readonly Dictionary<int, int> _IdipControl = new Dictionary<int, int>()
    {
        {411, 183},
        {443, 51},
        {589, 363},
        {501, 12102},
        {460, 2915},
        {461, 2915},
        {550, 12103},
        {551, 12103},
        {552, 12103},
        {553, 12103},
        {531, 356},
        {500, 354},
        {560, 2918},
        {583, 365},
        {590, 364},
        {591, 364},
        {621, 369},
        {620, 369},
        {705, 367},
        {707, 367},
        {711, 371},
        {701, 368},
        {714, 84},
        {715, 84},
        {716, 84},
        {755, 84},
        {726, 378},
        {727, 380},
        {739, 380},
        {740, 380},
        {773, 385},
        {744, 387},
        {771, 387},
        {745, 388},
        {746, 388},
        {747, 388},
        {770, 384},
        {749, 384},
    };

    #endregion
    //用来保存系统中 需要跟随系统显示的按钮信息
    static private Dictionary<int, Dictionary<int, string>> _mlSytemAndUIDic = new Dictionary<int, Dictionary<int, string>>() {
        //角色系统
        { 
            (int)E_System_Type.E_Role_System, 
            new Dictionary<int, string>() { 
                {12,    Localization.Get("STR_SHUXING7031")},           //属性
                {218,   Localization.Get("STR_BEIBAO7032")},            //背包
                {208,   Localization.Get("STR_HUNQI7033")},             //魂器
                {299,   Localization.Get("STR_ZHUANZHI7034")},          //转职
                {316,   Localization.Get("STR_SHENGHUI7035")},          //圣痕
                {49,    Localization.Get("STR_CHENGHAO7036")},          //称号
                {501,   Localization.Get("STR_DASHITIANFU521")},        //大师天赋
            }
        },
        //翅膀系统
        { 
            (int)E_System_Type.E_ChiBangSystem, 
            new Dictionary<int, string>(){ 
                {8,     Localization.Get("STR_CHIBANG522")},
                {443,   Localization.Get("STR_ZHULING523")},
                {589,   Localization.Get("STR_LINGYU552")},             //灵玉
            }
        },
        //坐骑
        { 
            (int)E_System_Type.E_Mount_System, 
            new Dictionary<int,string>(){ 
                {339,   Localization.Get("STR_ZUOQI7038")},             //坐骑
                {340,   Localization.Get("STR_PIFU7039")},              //皮肤
                {410,   Localization.Get("STR_QIZHUANG7040")},
                {773,   Localization.Get("STR_JUEXING573")},            //觉醒
            }
        },
        //设置系统
        { 
            (int)E_System_Type.E_Setting_System, 
            new Dictionary<int, string>()
        },
        //排行榜
        { 
            (int)E_System_Type.E_Rank_System, 
            new Dictionary<int, string>(){ 
                {40,    Localization.Get("STR_ZHANDOULI7041")},         //战斗力排行
                {41,    Localization.Get("STR_DENGJI7042")},            //等级排行
                {723,   Localization.Get("STR_SHENGE553")},
                {42,    Localization.Get("STR_JINGJICHANG7043")},       //竞技场排行
                {43,    Localization.Get("STR_WANMOTA7044")},           //万魔塔排行
                {44,    Localization.Get("STR_CHIBANG7045")},
                {328,   Localization.Get("STR_SHENGHUI7035")},
                {370,   Localization.Get("STR_SHENYUAN7046")},
                {534,   Localization.Get("STR_SHENGSHIJIAREN524")},
                {533,   Localization.Get("STR_SHENGSHIYINGJIE525")},
                {736,   Localization.Get("STR_JINGLING574")},
                {732,   Localization.Get("STR_ZUOQI7038")},
                {734,   Localization.Get("STR_SHENSHENGHUDUN575")},
                {753,   string.Concat(376, Localization.Get("STR_JINGJICHANG576"))},
            }
        },
        //历练系统
        { 
            (int)E_System_Type.E_Lianlu_System, 
            new Dictionary<int,string>(){ 
                {36,    Localization.Get("STR_QIANGHUA7047")},          //强化
                {220,   Localization.Get("STR_XIANGQIAN7048")},         //镶嵌
                {305,   Localization.Get("STR_CHUANCHENG7049")},        //传承
                {37,    Localization.Get("STR_ZHUIJIA7050")},           //追加
                {500,   Localization.Get("STR_JINGLIAN526")},           //精炼
                {621,   string.Format(Localization.Get("STR_TILIAN554"), 369.ToString())},
                {620,   string.Format(Localization.Get("STR_JUEXING555"), 369.ToString())}, //觉醒
            }
        },
        //合成
        { 
            (int)E_System_Type.E_HeCheng_System, 
            new Dictionary<int,string>(){ 
                {51,    Localization.Get("STR_DAOJUHECHENG7051")},      //道具合成
                {221,   Localization.Get("STR_BAOSHIHECHENG7052")},     //宝石合成
                {222,   Localization.Get("STR_BAOSHIJINGZHUO527")},     //宝石精琢
                {52,    Localization.Get("STR_GUOSHIHECHENG7053")},
                {377,   Localization.Get("STR_ZHUANGBEIJINJIE7054")},   //装备进阶
                {609,   Localization.Get("STR_MINGWENJINJIE556")},
                {352,   Localization.Get("STR_DATIANSHI7055")},         //大天使
            }
        },
        //交易系统
        { 
            (int)E_System_Type.E_Trade_System, 
            new Dictionary<int,string>(){ 
                {70,    Localization.Get("STR_GOUMAI7056")},            //购买
                {71,    Localization.Get("STR_CHUSHOU7057")},           //出售
                {72,    Localization.Get("STR_WODEQIUGOU")},
                {74,    Localization.Get("STR_QIUGOU")},
                {75,    Localization.Get("STR_SHOUYI7058")},            //收益
                {401,   Localization.Get("STR_ZHANMENGPAIMAI7059")},    //战盟拍卖
            }
        },
        //战盟系统
        { 
            (int)E_System_Type.E_FightTeam_System, 
            new Dictionary<int,string>(){ 
                {109,   Localization.Get("STR_ZHANMENGXINXI7060")},     //战盟信息
                {110,   Localization.Get("STR_ZHANMENGGUANLI7061")},    //战盟管理
                {113,   Localization.Get("STR_ZHANMENGJUANXIAN7062")},  //战盟捐献
                {310,   Localization.Get("STR_YUNSHIFENXIANG7063")},    //运势分享
                {411,   Localization.Get("STR_ZHANMENGJINENG476")},     //战盟技能
            }
        },
        //祈福系统
        { 
            (int)E_System_Type.E_QiFu_System, 
            new Dictionary<int, string>(){ 
                {89,    Localization.Get("STR_MOHUNJUEXING7064")}       //魔魂觉醒
            }
        },
        //好友
        { 
            (int)E_System_Type.E_Friends_Syste, 
            new Dictionary<int, string>(){ 
                {128,   Localization.Get("STR_HAOYOU7065")},            //好友
                {129,   Localization.Get("STR_SUDI477")},               //宿敌
                {130,   Localization.Get("STR_PINGBI7067")},            //屏蔽
                {315,   Localization.Get("STR_QINPENG7068")}            //亲朋
            }
        }, 
        //成就
        { 
            (int)E_System_Type.E_ChengJiu_System, 
            new Dictionary<int, string>(){ 
                {277,   Localization.Get("STR_RONGYAO7069")},           //荣耀
                {278,   Localization.Get("STR_LILIAN7070")},            //历练
                {279,   Localization.Get("STR_HUODONG7071")},           //活动
                {280,   Localization.Get("STR_SHEJIAO7072")},           //社交
                {281,   Localization.Get("STR_HUOYUE7073")},            //活跃
            }
        },
        //技能
        { 
            (int)E_System_Type.E_Skill_System, 
            new Dictionary<int, string>(){ 
                {191,   Localization.Get("STR_JINENG7074")},            //技能
                {190,   Localization.Get("STR_ZHUANGBEIZHANHUN7075")},  //装备战魂
            }
        },
        //地图
        { 
            (int)E_System_Type.E_Map, 
            new Dictionary<int, string>(){ 
                {255,   Localization.Get("STR_QUYUDITU7076")},          //区域地图
                {10,    Localization.Get("STR_SHIJIEDITU7077")},        //世界地图
                {355,   Localization.Get("STR_SHENYUANWEIMIAN345")},    //神渊地图
            }
        },
        //精灵
        { 
            (int)E_System_Type.E_JingLing,
            new Dictionary<int, string>(){ 
                {154,   Localization.Get("STR_CHUZHAN7079")},           //出战
                {159,   Localization.Get("STR_TUJIAN7080")},            //图鉴
                {161,   Localization.Get("STR_JIBAN7081")},             //羁绊
                {317,   Localization.Get("STR_HUISHOU7082")},           //回收
                {428,   Localization.Get("STR_JINGLINGZHIXIN478")},     //精灵之芯
            }
        },
        //运营活动
        { 
            (int)E_System_Type.E_Activity_System,
            new Dictionary<int, string>(){ 
                {55,    Localization.Get("STR_HUODONG7071")},           //活动
                {336,   Localization.Get("STR_GUIZUJITAN7083")},        //贵族祭坛
                {189,   Localization.Get("STR_MEIRIBIZUO7084")},        //每日必做
                {349,   Localization.Get("STR_WEIMIANHUODONG346")},     //神渊活动
            }
        },
        //副本
        { 
            (int)E_System_Type.E_FuBen_System, 
            new Dictionary<int, string>(){
                {76,    Localization.Get("STR_FUBEN7086")},             //副本
                {381,   Localization.Get("STR_RICHANGFUBEN7087")},      //日常副本
                {439,   Localization.Get("STR_ZUDUIFUBEN479")},         //组队副本
                {380,   Localization.Get("STR_WANMOTA7044")},           //万魔塔
                {531,   string.Concat(356, Localization.Get("STR_SHENGTIANTA528"))},
                {728,   string.Concat(374, Localization.Get("STR_XINGYUANTA577"))},
            }
        },      
        //时装
        { 
            (int)E_System_Type.E_Fashion_System,
            new Dictionary<int, string>(){
                {434,   Localization.Get("STR_SHIZHUANG480")},          //时装
                {435,   Localization.Get("STR_WUQI481")},               //武器
                {436,   string.Concat(19, Localization.Get("STR_CHIBANG482"))},     //翅膀
                {437,   string.Concat(1016, Localization.Get("STR_HUNQI483"))},     //魂器
                {590,   string.Concat(364, Localization.Get("STR_QIANGHUA557"))},   //强化
                {591,   string.Concat(364, Localization.Get("STR_HUISHOU532"))},    //回收
            }
        },
        //灵玉
        { 
            (int)E_System_Type.E_Thearchy_System, 
            new Dictionary<int, string>(){}
        },
        //商城
        { 
            (int)E_System_Type.E_ShiPin_System,
            new Dictionary<int, string>(){
                {550,   string.Concat(12103, Localization.Get("STR_SHIPIN529"))},
                {551,   string.Concat(12103, Localization.Get("STR_TUJIAN530"))},
                {552,   string.Concat(12103, Localization.Get("STR_ZUHE531"))},
                {553,   string.Concat(12103, Localization.Get("STR_HUISHOU532"))},  //回收
            }
        },
        //跨服塔
        { 
            (int)E_System_Type.E_KuaFuTower_System,
            new Dictionary<int, string>(){
                {583,   string.Concat(365, Localization.Get("STR_BABIETA558"))},
            }
        },
        //神格
        { 
            (int)E_System_Type.E_GodHead_System,
            new Dictionary<int, string>(){
                {705,   Localization.Get("STR_SHENGE553")},             //神格
                {707,   Localization.Get("STR_JITAN559")},              //祭坛
                {701,   Localization.Get("STR_JUEXING560")},            //觉醒
            }
        },
        //婚姻
        { 
            (int)E_System_Type.E_HunYin_System,
            new Dictionary<int, string>(){
                {717,   string.Concat(84, Localization.Get("STR_YUANFEN561"))},     //缘分
                {718,   string.Concat(84, Localization.Get("STR_HUNJIE562"))},      //婚戒
                {755,   string.Concat(84, Localization.Get("STR_FUQIJINENG578"))},  //夫妻技能
            }
        },
        //星座守护
        { 
            (int)E_System_Type.E_XinZuoShouHu_System,
            new Dictionary<int, string>(){
                {726,   Localization.Get("STR_XINGZUOSHOUHU579")},      //星座守护
                {727,   Localization.Get("STR_MINGXINGSHENGONG580")},
                {739,   Localization.Get("STR_XINGHENZHAOHUAN581")},    //星痕召唤
                {740,   Localization.Get("STR_XINGHENFENJIE582")},      //星痕分解
            }
        },
        //元素守护
        { 
            (int)E_System_Type.E_YuanSu_System,
            new Dictionary<int, string>(){
                {745,   string.Concat(388, Localization.Get("STR_YUANSUSHOUHU583"))},   //元素守护
                {746,   string.Concat(388, Localization.Get("STR_YUANSUHUISHOU584"))},  //元素回收
                {747,   string.Concat(388, Localization.Get("STR_YUANSUZUHE585"))},     //元素组合
                {770,   string.Concat(384, Localization.Get("STR_YUANSUZHILING586"))},  //元素指令
            }
        }
    };

    /// <summary>
    /// 有的时候相关界面的开启有开启收费公共界面 保存当前打开的界面类型 和 要打开界面的 类型
    /// 注意 可能会有多次状态改变
    /// </summary>
    static public readonly Dictionary<int, OpenUIParam> CurToPrevUITypeDic = new Dictionary<int, OpenUIParam>() 
    { 
        {182, new OpenUIParam(E_UIWindows_Type.E_UIWindows_ZhanHunSkill, OpenUIHandleType.None, 1)},
    };

    //当前打开的需要公共界面的界面的类型
    static private E_UIWindows_Type curOpenNeedPublicUIType = E_UIWindows_Type.NONE;
    //当前打开的需要公共界面的界面的的参数
    static public object curOpenNeedPublicUIParam = null;

    /// <summary>
    /// 当前正在显示的界面
    /// </summary>
    static public int CurrShowWindowType = 0;

    //物品图标预制体缓存
    static public GameObject GoodIconCacheObj = null;
    /// <summary>
    /// Cache filled by GetAwakenShader only when the shader comes from Shader.Find; a shader found
    /// through MainGame is returned without being stored.
    /// </summary>
    static public Shader shaderAwaken = null;
    /// <summary>
    /// Cache for GetUnAwakenShader, filled the same way as shaderAwaken.
    /// </summary>
    static public Shader shaderUnAwaken = null;

    #region 系统工具函数
    //判断公共左侧界面的功能是否开启
    public static bool PublicNewLeftFuctionIsOpen(AldaRix.UIEngine.E_UIWindows_Type windowType)
    {
        // Defaults to true, so any window type without its own branch below passes with no hint.
        bool haveItem = true;
        // The two star-trace windows open only after enough stars are lit. For example, with
        // XingPanOpen set to 10 and 9 stars lit, the result is false and the hint shows 10.
        if (windowType == E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan || windowType == E_UIWindows_Type.E_UIWindows_XingHenFenJie)
        {
            // Read from system config on every call, so a config change takes effect the next time
            // this check runs.
            int xingpanOpenNum = ConfigSystemParam.GetSystemParamIntNumByName("XingPanOpen");
            if (XinZuoManager.GetLightUpStarNum() >= xingpanOpenNum)
            {
                // The lit star count equals or exceeds the threshold.
                haveItem = true;
            }
            else
            {
                // Too few stars: block the window and show the formatted hint. The hint reads the
                // config value a second time instead of using xingpanOpenNum.
                haveItem = false;
                Super.HintMainText(string.Format(Localization.Get("STR_XINGZUOSHOUHUDIANLIANG464"), ConfigSystemParam.GetSystemParamIntNumByName("XingPanOpen")),
                    0, MainHintLogic.HintIconType.Goods);
            }

        }
        else if (windowType == E_UIWindows_Type.E_UIWindows_MingXingShenGong)
        {
        }
        else if (windowType == E_UIWindows_Type.E_UIWindow_FuQiJiNeng)
        {
            // The couple skill window is blocked first by the function-preview gate, before the
            // forbid switch is checked.
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.CoupleSkill))
            {
                // Each early return shows its own hint and returns false right away.
                Super.HintMainText(Localization.Get("STR_HUODONGWEIKAIQI6786"), 0, MainHintLogic.HintIconType.Goods);
                return false;
            }
            // A server-side switch can forbid this function even after it has been unlocked.
            if (Global.IsForbidFun(381, false))
            {
                // The function is forbidden: a different hint from the not-yet-unlocked case
                // above.
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return false;
            }
            // Marriage data may not have arrived yet. When it is null the code falls through to
            // the blocked path.
            if (MarrySystemUIManager.mMarriageData != null)
            {
                // Counts as married when the marriage type is positive or a ring ID is set; a ring
                // ID of 0 also passes because the test is >= 0.
                if (MarrySystemUIManager.mMarriageData.byMarrytype > 0 || MarrySystemUIManager.mMarriageData.nRingID >= 0)
                {
                    // Married, so the window may open.
                    haveItem = true;
                    return haveItem;
                }
            }
            // Reached when there is no marriage data or neither condition holds.
            haveItem = false;
            Super.HintMainText(Localization.Get("STR_GAIGONGNENGWEIKAIQI551"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (windowType == E_UIWindows_Type.E_UIWindows_ShenGeJueXing)
        {
            // The awakening window's result is simply whether its tab is currently selected, with
            // no hint either way.
            haveItem = ShenGeJueXingManager.IsSelectedJueXingTab;
        }
        else if (windowType == E_UIWindows_Type.E_UIWindows_HunJieUI)
        {
            // The ring window never opens on a cross-server map. This branch shows no hint, unlike
            // the marriage failure below.
            if (Global.isKuaFuMap())
            {
                // Silent refusal on cross-server maps.
                return false;
            }
            // Same marriage test as the couple skill branch.
            if (MarrySystemUIManager.mMarriageData != null)
            {
                if (MarrySystemUIManager.mMarriageData.byMarrytype > 0 || MarrySystemUIManager.mMarriageData.nRingID >= 0)
                {
                    // Married: allow the ring window.
                    haveItem = true;
                    return haveItem;
                }
            }
            // Not married or no data: block and show the same hint as the couple skill branch.
            haveItem = false;
            Super.HintMainText(Localization.Get("STR_GAIGONGNENGWEIKAIQI551"), 0, MainHintLogic.HintIconType.Goods);
        }
        // Reached by the star, ring and couple branches after setting haveItem, by the awakening
        // branch, and by any window type that has no branch.
        return haveItem;
    }
    /// <summary> 用来初始化 系统中 需要跟随系统显示的按钮 内容 </summary>
    static public void SetSystemUITabName(E_System_Type systemType, E_UIWindows_Type winType, string content)
    {
        // The nested table is keyed by int, so the enum is cast once here.
        int systemIntType = (int)systemType;

        // Overwrites only an existing tab entry; an unknown system or window is ignored and no
        // entry is added. The new content must follow the same "id,label" form that
        // GetUIBySystemType parses.
        if (_mlSytemAndUIDic != null && _mlSytemAndUIDic.ContainsKey(systemIntType) && _mlSytemAndUIDic[systemIntType] != null
            && _mlSytemAndUIDic[systemIntType].ContainsKey((int)winType))
        {
            // Changes the shared table, so every later call to GetUIBySystemType for this system
            // sees the new text.
            _mlSytemAndUIDic[systemIntType][(int)winType] = content;
        }
    }
    /// <summary>
    /// Returns a filtered copy of one system's tab table, or null when the system has no entry.
    /// Each value is read as a numeric prefix, a comma and the label. A prefix starting with "-1"
    /// skips the function check; otherwise the prefix is a GongNengIDs value that must be opened.
    /// For example, "356,Tower" is kept as "Tower" only if function 356 is opened, and "-1,Bag" is
    /// always kept as "Bag".
    /// </summary>
    static public Dictionary<int, string> GetUIBySystemType(E_System_Type systemType)
    {
        // Stays null when TryGetValue misses, which is the null returned below.
        Dictionary<int, string> _subDic = null;
        int intsystemType = (int)systemType;
        // Systems with no entry, such as E_ChengHao_System, leave _subDic null.
        _mlSytemAndUIDic.TryGetValue(intsystemType, out _subDic);
        // An unknown system gives null, not an empty table. E_Setting_System and E_Thearchy_System
        // instead give empty tables.
        if (_subDic == null)
        {
            // Callers such as IsSystemOpen and OpenPublicLeftUISystemType must handle this null.
            return _subDic;
        }
        //需要克隆一下
        Dictionary<int, string> _newTemp = new Dictionary<int, string>();
        // Filtering runs on every call, so server switches and unlocks are read fresh each time.
        foreach (var item in _subDic)
        {
            // The forbid-switch table is checked before any per-system rule, so a switched-off
            // function hides its tab in every system.
            if (_IdipControl.ContainsKey(item.Key))
            {
                int _gongNengId = _IdipControl[item.Key];
                // IsForbidFun is called with a single argument here, unlike the two-argument call
                // in PublicNewLeftFuctionIsOpen.
                bool switchedOff = Global.IsForbidFun(_gongNengId);
                if (switchedOff) 
                {
                    // Skips the tab completely.
                    continue;
                }
            }

            // Friends tabs have an extra rule for the ranking entry: its label is replaced with a
            // platform friend-list title.
            if (intsystemType == (int)E_System_Type.E_Friends_Syste)
            {
                // Stays empty unless the platform and share switch supply a title, and an empty
                // title hides the tab.
                String _tempTitle = String.Empty;
                // Only this one key gets the platform title; other friend tabs fall to the generic
                // parse below.
                if (item.Key == (int)AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PaiHangBang)
                {
                    // Only the Weixin and QQ platforms produce a title, and only while sharing is
                    // enabled.
                    switch (PlatSDKMgr.MsdkPlatform)
                    {
                        // Every other platform leaves the title empty, which hides this tab.
                        case Msdk.ePlatform.ePlatform_None:
                            break;
                        case Msdk.ePlatform.ePlatform_Weixin:
                            // Weixin with sharing on gets the Weixin friend title.
                            if (ShareManager.ShareOpen)
                            {
                                _tempTitle = Localization.Get("STR_WEIXINHAOYOU7088");
                            }
                            break;
                        case Msdk.ePlatform.ePlatform_QQ:
                            // QQ with sharing on gets the QQ friend title.
                            if (ShareManager.ShareOpen)
                            {
                                _tempTitle = Localization.Get("STR_HAOYOU7089");
                            }
                            break;
                        case Msdk.ePlatform.ePlatform_WTLogin:
                            break;
                        case Msdk.ePlatform.ePlatform_QQHall:
                            break;
                        case Msdk.ePlatform.ePlatform_Guest:
                            break;
                        default:
                            break;
                    }
                    // With a platform title, the stored label text is discarded; only its prefix
                    // is still used for the unlock check.
                    if (!String.IsNullOrEmpty(_tempTitle))
                    {
                        // "-1" prefix: no unlock check.
                        if (item.Value.StartsWith("-1"))
                        {
                            _newTemp.Add(item.Key, _tempTitle);
                        }
                        else
                        {
                            // Parses the text before the first comma as a function ID. A value
                            // with no comma would pass -1 to Substring and throw, so every value
                            // needs a comma.
                            int _gongnengId = Global.SafeConvertToInt32(item.Value.Substring(0, item.Value.IndexOf(',')));
                            // The tab is kept only once that function is opened.
                            if (GongnengYugaoMgr.IsGongNengOpened((GongNengIDs)_gongnengId))
                            {
                                _newTemp.Add(item.Key, _tempTitle);
                            }
                        }

                    }

                }
                else
                {
                    // The non-ranking friend tabs use the generic rule.
                    if (item.Value.StartsWith("-1"))
                    {
                        // With "-1," the label starts after the first comma. If there is no comma,
                        // IndexOf gives -1, so Substring(0) keeps the whole string.
                        _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                    }
                    else
                    {
                        // Reads the function ID prefix, as in the ranking case.
                        int _gongnengId = Global.SafeConvertToInt32(item.Value.Substring(0, item.Value.IndexOf(',')));
                        if (GongnengYugaoMgr.IsGongNengOpened((GongNengIDs)_gongnengId))
                        {
                            // Opened: keep the label text after the comma.
                            _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                        }
                    }
                }
            }
            else
                if (intsystemType == (int)E_System_Type.E_Trade_System)
                {
                    // The guild auction tab ignores its prefix and is shown only while auctions
                    // are enabled and the role is in a guild (Faction > 0).
                    if (item.Key == (int)AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FightTeamAuction)
                    {
                        if (FightTeamAuctionLogic.IS_ENABLE && Global.Data.roleData.Faction > 0)
                        {
                            // Only the label after the first comma is kept.
                            _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                        }
                    }
                    else
                    {
                        // All other trade tabs use the generic prefix rule.
                        if (item.Value.StartsWith("-1"))
                        {
                            _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                        }
                        else
                        {
                            // Function ID prefix before the first comma.
                            int _gongnengId = Global.SafeConvertToInt32(item.Value.Substring(0, item.Value.IndexOf(',')));
                            if (GongnengYugaoMgr.IsGongNengOpened((GongNengIDs)_gongnengId))
                            {
                                // Unlocked: keep the label.
                                _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                            }
                        }
                    }

                }
                else
                {
                    // Generic rule for every other system.
                    if (item.Value.StartsWith("-1"))
                    {
                        // No unlock check: label after the first comma.
                        _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                    }
                    else
                    {
                        // Parses the function ID. SafeConvertToInt32 is the project's own
                        // conversion, so how it handles non-numeric text is decided there.
                        int _gongnengId = Global.SafeConvertToInt32(item.Value.Substring(0, item.Value.IndexOf(',')));
                        if (GongnengYugaoMgr.IsGongNengOpened((GongNengIDs)_gongnengId))
                        {
                            // Added only when the function is opened.
                            _newTemp.Add(item.Key, item.Value.Substring(item.Value.IndexOf(',') + 1));
                        }
                    }
                }
        }
        // A new dictionary on every call, so callers can change it without touching the shared
        // table.
        return _newTemp;
    }

    //通过 界面类型 获取到当前 界面的 所属系统
    static public E_System_Type GetSystemByWindowType(E_UIWindows_Type _UIWindows_Type)
    {
        // Copies the system keys into an array, then searches the unfiltered table. A window
        // therefore maps to its system even when its tab is switched off or not yet unlocked.
        int[] mlAllSystem = new int[_mlSytemAndUIDic.Count];
        _mlSytemAndUIDic.Keys.CopyTo(mlAllSystem, 0);
        if (mlAllSystem != null)
        {
            for (int i = 0; i < mlAllSystem.Length; ++i)
            {
                // Skips a system whose table is null. Every table built at initialization is
                // non-null, though some are empty.
                if (_mlSytemAndUIDic[mlAllSystem[i]] == null)
                    continue;
                // Copies this system's window keys so they can be scanned by index.
                int[] mlSubAllUI = new int[_mlSytemAndUIDic[mlAllSystem[i]].Keys.Count];
                _mlSytemAndUIDic[mlAllSystem[i]].Keys.CopyTo(mlSubAllUI, 0);
                if (mlSubAllUI == null) continue;
                for (int j = 0; j < mlSubAllUI.Length; ++j)
                {
                    // Linear search; the first system in dictionary enumeration order that lists
                    // the window wins.
                    if (mlSubAllUI[j] == (int)_UIWindows_Type)
                    {
                        // The int key converts back to the system enum.
                        return (E_System_Type)mlAllSystem[i];
                    }
                }
            }
        }

        // The window belongs to no system, so callers skip the left panel and sibling closing.
        return E_System_Type.NONE;
    }
    /// <summary>
    /// 判断界面对应的系统是否存在
    /// </summary>
    /// <param name="systemType"></param>
    /// <returns></returns>
    static public bool IsSystemOpen(E_System_Type systemType)
    {
        // Uses the filtered tab list, so a system whose tabs are all hidden or unlocked-off
        // reports false.
        var uiDic = GetUIBySystemType(systemType);

        // No table for this system.
        if (uiDic == null)
            return false;

        // Asks the UI frame for its current window rather than reading curOpenNeedPublicUIType.
        // The result is true only when that window is one of this system's visible tabs.
        return uiDic.ContainsKey(AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetCurOpenWindowType());
    }

    /// <summary>
    /// Returns the window recorded by UI() when it last opened a window listed in the title table.
    /// </summary>
    static public E_UIWindows_Type GetCurOpenWindowType()
    {
        return curOpenNeedPublicUIType;
    }
    //获取当前打开界面所属的系统
    static public E_System_Type GetCurOpenUISystemType()
    {
        // Combines the recorded public-UI window with the system lookup; NONE means the window is
        // in no system table.
        E_UIWindows_Type _type = GetCurOpenWindowType();
        return GetSystemByWindowType(_type);
    }
    /// <summary>
    /// Thin wrapper over the unfiltered system lookup.
    /// </summary>
    static public E_System_Type GetSystemType(E_UIWindows_Type winType)
    {
        return GetSystemByWindowType(winType);
    }
    #endregion

    /// <summary>
    /// 打开UI接口
    /// </summary>
    /// <param name="winType">UI界面</param>
    /// <param name="isOpen">是否打开界面，true为打开，false为关闭</param>
    /// <param name="isCloseOther">是否是开新UI时候关闭其他UI，true为关闭，false为不关闭</param>
    /// <param name="isUseTween">开UI时播放开启动画，关闭播放Tween动画</param>
    /// <param name="param">传递参数</param>
    static public void UI(AldaRix.UIEngine.E_UIWindows_Type winType, bool isOpen = true, bool isCloseOther = false, bool isUseTween = true, bool isStartShowTween = true, object param = null)
    {
        // NONE makes every system-related step below a no-op.
        E_System_Type systemType = E_System_Type.NONE;

        // Found before any gating so that both the open and close paths can use it.
        systemType = GetSystemByWindowType(winType);
        // Records the window on every call, including closes, so after a close it holds the closed
        // window.
        CurrShowWindowType = (int)winType;

        // Opening is checked against the function-preview gate first. A refused open returns
        // before any state below is touched.
        if (isOpen)//打开界面
        {
            //功能预告和系统开启判断
            if (!CanOpenWindow(winType))
            {
                // Generic "not yet open" hint; nothing else happens.
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI7090"), 0, MainHintLogic.HintIconType.Goods);
                // The frame's OpenUI is not called for a refused window.
                return;
            }
        }
        else//关闭界面，各界面需要关闭时重置界面状态参数
        {
            // Closing a window that uses the shared title frame also closes that frame, and the
            // left panel if it shows this window.
            if (_mlNeedPublicUITitleStrDic.ContainsKey((int)winType))
            {
                // An empty title is enough when closing.
                UIByPublic(winType, false, null, isUseTween, string.Empty, null);
            }
        }

        // Shows the system's left tab panel. If the panel already shows this system, the call only
        // switches the highlighted tab.
        if (isOpen && systemType != E_System_Type.NONE)
        {
            // UIByPublic below calls the same method again. The panel is then already open for
            // this system and window, so that second call returns early.
            OpenPublicLeftUISystemType(systemType, winType, isUseTween);
        }

        // Windows in the title table get the shared top frame and become the current public-UI
        // window.
        if (isOpen && _mlNeedPublicUITitleStrDic.ContainsKey((int)winType))
        {
            // Stored so that GetCurOpenWindowType and GetCurOpenUISystemType report this window.
            curOpenNeedPublicUIType = winType;
            // Kept with the window so it can be passed on later; it is overwritten by the next
            // public-UI open.
            curOpenNeedPublicUIParam = param;
            //显示 公共界面
            UIByPublic(winType, true, null, isUseTween, _mlNeedPublicUITitleStrDic[(int)winType], param);
        }

        // Runs for both opening and closing: every other visible tab window of the same system is
        // closed, so only one window per system stays open.
        if (systemType != E_System_Type.NONE)
        {
            // The filtered list, so hidden tabs are not closed here.
            Dictionary<int, string> mlCloseAllSystemList = GetUIBySystemType(systemType);

            //关闭同一系统中的其他界面
            if (mlCloseAllSystemList != null && mlCloseAllSystemList.Count > 0)
            {
                // Loops over the visible tabs and closes those that are open.
                foreach (var item in mlCloseAllSystemList)
                {
                    // Never closes the window being opened or closed.
                    if (item.Key == (int)winType)
                    {
                        continue;
                    }

                    // The frame may have no instance for a window that has never been created,
                    // hence the null check.
                    AldaRix.UIEngine.SelroRel _subUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((AldaRix.UIEngine.E_UIWindows_Type)item.Key);
                    if (_subUI != null && _subUI.isOpen())
                    {
                        // Closed through the instance directly, not through UI(), so these closes
                        // do not reset CurrShowWindowType.
                        _subUI.Close();
                    }

                }
            }

        }

        // The actual open or close is left to the frame last, after the shared panels are set up.
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().OpenUI((int)winType, isOpen, isCloseOther, isStartShowTween, param);
    }
    /// <summary>
    /// 界面打开带上回调函数
    /// </summary>
    /// <param name="winType"></param>
    /// <param name="isOpen"></param>
    /// <param name="isCloseOther"></param>
    /// <param name="backAction">回调函数</param>
    /// <param name="backActionType" >回调函数类型 1用SetUICloseCallBack，其他用SetUICloseCallBack0</param>
    /// <param name="isUseTween"></param>
    /// <param name="isStartShowTween"></param>
    /// <param name="param"></param>
    static public void UI(AldaRix.UIEngine.E_UIWindows_Type winType, bool isOpen, bool isCloseOther, System.Action backAction, int backActionType = 0,
        bool isUseTween = true, bool isStartShowTween = true, object param = null)
    {
        // Opens first so the top frame or window instance exists when the callback is attached.
        UI(winType, isOpen, isCloseOther,  isUseTween, isStartShowTween, param);

        // A null callback only performs the open.
        if (backAction != null)
        {
            switch (backActionType)
            {
                // Type 1 attaches to the top frame's OnClose.
                case 1:
                    SetUICloseCallBack(winType, backAction);
                    break;
                // Any other value attaches to the top frame's OnTopCloseOver.
                default:
                    SetUICloseCallBack0(winType, backAction);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds a close callback that reopens backWinType, then forwards to the callback overload.
    /// </summary>
    static public void UI(AldaRix.UIEngine.E_UIWindows_Type winType, 
        bool isOpen, bool isCloseOther, AldaRix.UIEngine.E_UIWindows_Type backWinType, int backActionType = 0,
          bool isUseTween = true, bool isStartShowTween = true, object param = null)
    {
        // Stays null when backWinType is NONE, so no callback is attached.
        System.Action backAction = null;
        if (backWinType != E_UIWindows_Type.NONE)
        {
            // The closure captures backWinType and opens it later with isCloseOther true.
            backAction = () => 
            {
                // Reopening is skipped unless Global.Data.PlayGame is set when the callback runs.
                if(!Global.Data.PlayGame)
                {
                    return;
                }
                // Goes through the full UI() path, so gating, panels and sibling closing apply
                // again.
                UI(backWinType, true, true);
            };
        }
        
        // The callback is attached only after the open, inside that overload.
        UI(winType, isOpen, isCloseOther, backAction, backActionType, isUseTween, isStartShowTween, param);
    }

    /// <summary>
    /// True exactly when the window is a key of the title table, even when its title is an empty
    /// string.
    /// </summary>
    static public bool GetWindowTypeIsNeedPublicUI(AldaRix.UIEngine.E_UIWindows_Type winType)
    {
        if (_mlNeedPublicUITitleStrDic.ContainsKey((int)winType))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the top frame's return callback only while the top frame is open; otherwise the call
    /// does nothing.
    /// </summary>
    static public void SetCloseReturnCallBack(AldaRix.UIEngine.E_UIWindows_Type openNewUi, System.Action onClose)
    {
        // The frame's single shared top-frame instance.
        AldaRix.GameEngine.PublicTopUILogic publicTopUi = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (publicTopUi != null && publicTopUi.isOpen())
        {
            // Replaces any earlier return callback, as only one is held.
            publicTopUi.OnCloseReturnCallBack = onClose;
        }

    }

    /// <summary>
    /// Prefers the shared top frame while it is open; otherwise attaches to the window itself.
    /// </summary>
    static public void SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type openNewUi, System.Action onClose)
    {
        AldaRix.GameEngine.PublicTopUILogic publicTopUi = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (publicTopUi != null && publicTopUi.isOpen())
        {
            // Replaces the top frame's OnClose handler.
            publicTopUi.OnClose = onClose;
        }
        else
        {
            // Fallback when there is no open top frame: the window's own instance.
            AldaRix.UIEngine.SelroRel ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(openNewUi);
            if (ui != null && ui.isOpen())
            {
                // Attaches only to an open instance; if the window is closed or missing, the
                // callback is dropped.
                ui.SetCloseHandle(onClose);
            }
            else
            {
                //实例不存在，无法获得实例.
            }
        }
    }
    /// <summary>
    /// Same as SetUICloseCallBack but sets OnTopCloseOver on the top frame.
    /// </summary>
    static public void SetUICloseCallBack0(AldaRix.UIEngine.E_UIWindows_Type openNewUi, System.Action onClose)
    {
        AldaRix.GameEngine.PublicTopUILogic publicTopUi = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (publicTopUi != null && publicTopUi.isOpen())
        {
            // Used when UI() is called with any backActionType other than 1.
            publicTopUi.OnTopCloseOver = onClose;
        }
        else
        {
            // Same fallback to the window instance.
            AldaRix.UIEngine.SelroRel ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(openNewUi);
            if (ui != null && ui.isOpen())
            {
                // Both variants use the same window-level handle in the fallback.
                ui.SetCloseHandle(onClose);
            }
            else
            {
                //实例不存在，无法获得实例.
            }
        }
    }

    /// <summary>
    /// Returns the title entry used for the shared frame, or an empty string for windows not in the
    /// table. Some entries are sprite names and some are localized text.
    /// </summary>
    static public string GetBtnIconName(AldaRix.UIEngine.E_UIWindows_Type winType)
    {
        // TryGetValue overwrites this with null on a miss, so the miss case returns string.Empty
        // explicitly.
        string _result = string.Empty;
        if (_mlNeedPublicUITitleStrDic.TryGetValue((int)winType, out _result))
        {
            // Can also be an empty string when the table holds one, as it does for one entry.
            return _result;
        }
        return string.Empty;
    }
    //判断转换后的界面 类型 货币类型
    static public AldaRix.GameEngine.CostType GetWindowCostTypeByUI(AldaRix.UIEngine.E_UIWindows_Type winType)
    {
        // Looks up the window's currency and casts the stored int straight to CostType.
        if (_windowNeedHuoBiType.ContainsKey((int)winType))
        {
            return (AldaRix.GameEngine.CostType)_windowNeedHuoBiType[(int)winType];
        }
        // Windows not in the currency table cost nothing.
        return AldaRix.GameEngine.CostType.None;
    }
    /// <summary> 用公共界面的方式打开界面  /// </summary>
    static public void UIByPublic(AldaRix.UIEngine.E_UIWindows_Type windowType, bool isOpen, System.Action OnActionFinishCallBack, bool isUseTween, string TitleTexName, object param = null)
    {
        // Shows or hides the left tab panel, then opens or closes the shared title frame through
        // the UI frame.
        E_System_Type systemType = E_System_Type.NONE;
        systemType = GetSystemByWindowType(windowType);

        // Windows outside every system only get the title frame.
        if (systemType != E_System_Type.NONE)
        {
            if (isOpen)
            {
                // Opening shows or refreshes the left panel for this system and window.
                OpenPublicLeftUISystemType(systemType, windowType, isUseTween);
            }
            else
            {
                // Closing hides the left panel only when it shows this same window, so closing a
                // window that is not the current tab leaves the panel alone.
                if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic != null && AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CurOpenWindowType == windowType)
                {
                    AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.Close();
                }
            }
        }


        // Only windows in the title table reach the frame call.
        if (_mlNeedPublicUITitleStrDic.ContainsKey((int)windowType))
        {
            // The window must also be registered with the frame.
            if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)windowType))
            {
                // The title text and callback go to the frame unchanged.
                AldaRix.GameEngine.GameUIFrameLogic.GetInstance().OpenNewPublicUI(windowType, isOpen, OnActionFinishCallBack, isUseTween, TitleTexName, param);
            }
            else
            {
                // A listed window that the frame does not know about is treated as a setup error
                // and throws instead of failing silently.
                throw new System.Exception(string.Format("将要开启的错误界面枚举是 {0}", (int)windowType));
            }
        }
    }

    //是否 包含当前界面枚举
    static public bool IsContainPublicUI(AldaRix.UIEngine.E_UIWindows_Type windowType)
    {
        // True only when the window is in both the title table and the frame's registry, the same
        // conditions under which UIByPublic opens the frame without throwing.
        if (_mlNeedPublicUITitleStrDic != null && _mlNeedPublicUITitleStrDic.ContainsKey((int)windowType)
            && AldaRix.GameEngine.GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)windowType))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 世界坐标经主相机转换后的坐标
    /// </summary>
    /// <param name="pos"></param>
    static public Vector3 GetScreenPos(Vector3 pos)
    {
        // With no main game or camera, the result is Vector3.zero and no projection is done.
        if (AldaRix.GameEngine.GameAppRoot.m_MainGame == null)
            return Vector3.zero;
        if (AldaRix.GameEngine.GameAppRoot.m_MainGame.MainCamera == null)
            return Vector3.zero;

        // Projects to screen space: x and y in pixels, z as the distance in front of the camera.
        Vector3 v = AldaRix.GameEngine.GameAppRoot.m_MainGame.MainCamera.WorldToScreenPoint(pos);
        // Maps that screen point back to world space at the same depth and returns it.
        Vector3 v1 = AldaRix.GameEngine.GameAppRoot.m_MainGame.MainCamera.ScreenToWorldPoint(v);
        return v1;
    }

    /// <summary>
    /// Returns an empty string until localization has been loaded, instead of calling
    /// Localization.Get early.
    /// </summary>
    static public string GetStringByLocalization(string key)
    {
        if (!Localization.localizationHasBeenSet)
            return string.Empty;

        return Localization.Get(key);
    }

    /// <summary> 界面常用颜色（0xRRGGBB，供 HexToColorEx 使用） /// </summary>
    public enum MainColor : uint
    {
        /// <summary>
        /// The top byte is 0, so HexToColorEx reads alpha as 0 and changes it to 1; every color
        /// here comes out opaque.
        /// </summary>
        ItemColorWhite = 0xFFFFFF,
        ItemColorGreen = 0x7AE47A,
        BadColor = 0xF94F4F,
        /// <summary>
        /// Same value as BadColor.
        /// </summary>
        Red = 0xF94F4F,
        Red1 = 0x9E2D1E,
        Blue = 0x89C1F5,
        Blue1 = 0x8DACC8,
        Green = 0x88F2A6,
        Green1 = 0x3EB431,
    }

    /// <summary> 十六进制转换为颜色 /// </summary>
    static public Color HexToColorEx(uint val)
    {
        // Scales each 0–255 byte into the 0–1 range of Color.
        float inv = 1.0f / 255f;
        Color c = Color.black;
        // Alpha is the top byte. For example, 0xFF000000 gives alpha 1 and black.
        c.a = inv * (val >> 24 & 0xFF);
        // Red channel. For ItemColorGreen 0x7AE47A, red is 122/255 ≈ 0.478.
        c.r = inv * (val >> 16 & 0xFF);
        // Green channel; 0xE4 gives 228/255 ≈ 0.894.
        c.g = inv * (val >> 8 & 0xFF);
        // Blue channel; 0x7A gives 122/255 ≈ 0.478.
        c.b = inv * (val & 0xFF);
        // A zero alpha byte counts as opaque, so plain 0xRRGGBB values work. A fully transparent
        // color cannot be made here.
        if (c.a == 0) c.a = 1;
        return c;
    }

    /// <summary> 颜色转换为十六进制 /// </summary>
    static public int ColorToIntEx(Color c)
    {
        // Packs a Color into 0xRRGGBB and drops alpha, so it does not exactly reverse HexToColorEx
        // for an alpha byte.
        int retVal = 0;
        // Rounds to the nearest byte. For example, r = 0.478 gives 122, shifted to 0x7A0000.
        retVal |= Mathf.RoundToInt(c.r * 255f) << 16;
        retVal |= Mathf.RoundToInt(c.g * 255f) << 8;
        // Channels are not clamped, so values outside 0–1 spill into the neighboring byte.
        retVal |= Mathf.RoundToInt(c.b * 255f);
        return retVal;
    }
    //检测背包是否还有至少五个空格子可用,可用则触发进入活动操作
    public static void CheckBagFullCanEnterActivity(System.Action enterFunc)
    {
        // A null callback only logs. The code still runs on and may show the prompt, with an OK
        // action that does nothing.
        if (enterFunc == null)
        {
            MUDebug.LogError("传入回调为空");
        }

        // Shows the warning when LastBagCount() returns 5 or less; 6 or more enters right away.
        if (GoodsManager.LastBagCount() <= 5)
        {
            // Centered prompt using the backpack-full button style.
            MsgBoxUILogic.MsgBoxStyle _style = new MsgBoxUILogic.MsgBoxStyle();
            _style.ContentTxtAlign = NGUIText.Alignment.Center;
            _style.BtnType = MsgBoxUILogic.MsgBoxBtnType.IsBackpackFull;

            string _tempContent = Localization.Get("STR_WANJIABAOWEIBUZU7091");
            // OK enters the activity anyway, checking the callback for null at the time of the
            // click.
            UIEventListener.VoidDelegate _okDelegate = ((GameObject s) =>
            {
                if (enterFunc != null)
                {
                    enterFunc();
                }
            });

            // The cancel handler is created once and kept in kvb for every later prompt.
            if (kvb == null)
            {
                // Cancel leaves the current instance through OnBagNotEnoughCancelHandle.
                kvb = new UIEventListener.VoidDelegate(
               (GameObject obj) => { OnBagNotEnoughCancelHandle(); });
            }
            //MessageBox Create
            MessageBox(_tempContent, _okDelegate, kvb, _style);

        }
        else
        {
            // Enough space: enter directly.
            if (enterFunc != null)
            {
                enterFunc();
            }
        }
    }

    //包裹不足界面取消时退出副本
    static private void OnBagNotEnoughCancelHandle()
    {
        // The scene class of the current map decides how to leave.
        SceneUIClasses classes = Global.GetMapSceneUIClass(-1);

        // Tower-type scene: close its result and info windows, then send the leave event.
        if (classes == SceneUIClasses.PaTa)
        {
            // Closing through UI() also closes sibling tabs and the shared frames, if the window
            // has any.
            UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true, true);
            UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTaInfo, false, false, true, true);

            // The leave request goes out as a global event, not as a direct network call.
            string _playgameEvent = PlayGameControlEvents.EventFuBen;
            ScriptEventArgs _eventArgs = new ScriptEventArgs();
            // NPC and script IDs for the leave request; the tower branch below passes the same
            // pair straight to the network.
            _eventArgs.NpcID = 1000000;
            _eventArgs.ScriptID = 10;
            _eventArgs.Hint = 0;
            // Any listener on the global dispatcher handles the request.
            Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(_playgameEvent, _eventArgs));
        }
        else if (classes == SceneUIClasses.ShengTianTaTower || classes == SceneUIClasses.ZhuShenShengLian
            || classes == SceneUIClasses.XingYuanTa)
        {
            // The three tower scenes request the leave directly over the network first.
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            //几个圣塔退出
            ClimbingTowerInfoBaseLogic _logic = ClimbingTowerInfoBaseLogic.Instance;
            // The tower info logic may not exist; its window is closed only when it does.
            if(_logic != null)
            {
                // Closes whichever window this tower logic reports.
                UI(_logic.UIWinowsType(), false, false, true, true);
            }
        }

    }

    /// <summary>
    /// Shared cancel delegate, created lazily by CheckBagFullCanEnterActivity.
    /// </summary>
    private static UIEventListener.VoidDelegate kvb;
    /// <summary>
    /// 消息框拓展，用于预览物品消耗
    /// </summary>
    /// <param name="strText"></param>
    /// <param name="gd"></param>
    /// <param name="okdel"></param>
    /// <param name="canceldel"></param>
    /// <param name="OkName"></param>
    /// <param name="NoName"></param>
    static public void MessageBoxPreview(string strText, Server.Data.GoodsData gd, UIEventListener.VoidDelegate okdel, UIEventListener.VoidDelegate canceldel = null, string OkName = "", string NoName = "")
    {
        // Opens the normal message box through UI() so the usual gating applies, then fills it
        // only if it actually opened.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_NORMALMSGBOX, true, false, true, true,null);
        // The instance is looked up again because UI() does not return it.
        NormalMsgBoxUILogic _MsgBoxUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_NORMALMSGBOX) as NormalMsgBoxUILogic;
        if (_MsgBoxUILogic != null && _MsgBoxUILogic.isOpen())
        {
            // Text and callbacks are set after opening, on the live instance.
            _MsgBoxUILogic.Message = strText;
            _MsgBoxUILogic.OkDel = okdel;
            _MsgBoxUILogic.CancelDel = canceldel;
            // Wraps the single item in a one-item list for SetGoodsData.
            ListView<Server.Data.GoodsData> goodslist = new ListView<Server.Data.GoodsData>();
            goodslist.Add(gd);
            _MsgBoxUILogic.SetGoodsData(goodslist);
        }
    }

    /// <summary>
    /// Forwards to the styled overload with no style, so there is no scene filter and the cost
    /// panel is hidden.
    /// </summary>
    static public MsgBoxUILogic MessageBox(string strText, UIEventListener.VoidDelegate okdel = null, UIEventListener.VoidDelegate canceldel = null,
        string OkName = "", string NoName = "", bool closeIsCancel = true, int backtime = -1, int[] param = null, Server.Data.GoodsData goodsData = null, bool clickOutSideToClose = true)
    {

        return MessageBox(strText, okdel, canceldel, null, OkName, NoName, closeIsCancel, backtime, param, goodsData, clickOutSideToClose);
    }

    /// <summary>
    /// Creates and opens a new message box on each call and returns it. It returns null only when
    /// the style's scene list excludes the current scene.
    /// </summary>
    static public MsgBoxUILogic MessageBox(string strText, UIEventListener.VoidDelegate okdel, UIEventListener.VoidDelegate canceldel,
        MsgBoxUILogic.MsgBoxStyle style, string OkName = "", string NoName = "", bool closeIsCancel = true, int backtime = -1, int[] param = null,
        Server.Data.GoodsData goodsData = null, bool clickOutSideToClose = true)
    {
        // A style with a scene list limits the box to those scenes; a null list allows every
        // scene.
        if (style != null && style.showInThisScene != null)
        {
            // Current scene not listed: nothing is shown and callers get null.
            if (!style.showInThisScene.Contains((int)Global.GetMapSceneUIClass()))
                return null;
        }
        // A new logic object each call; the goods data is given at construction.
        MsgBoxUILogic _MsgBoxUILogic = new MsgBoxUILogic(strText, goodsData);
        _MsgBoxUILogic.OkDel = okdel;
        _MsgBoxUILogic.CancelDel = canceldel;
        _MsgBoxUILogic.Style = style;
        _MsgBoxUILogic.CloseIsCancel = closeIsCancel;
        _MsgBoxUILogic.ClickOutSideToClose = clickOutSideToClose;

        // An empty name falls back to the localized default button text.
        if (OkName == "")
        {
            _MsgBoxUILogic.OKName = Localization.Get("STR_Common_Sure");
        }
        else
        {
            _MsgBoxUILogic.OKName = OkName;
        }
        // Same default rule for the cancel button.
        if (NoName == "")
        {
            _MsgBoxUILogic.CancelName = Localization.Get("STR_Common_Cancel");
        }
        else
        {
            _MsgBoxUILogic.CancelName = NoName;
        }

        // Opened before the cost panel, countdown and content are set, since those calls act on
        // the open box.
        _MsgBoxUILogic.Open();
        // A style sets the cost type and number; no style hides the panel with -1, -1.
        if (_MsgBoxUILogic != null && style != null)
        {
            _MsgBoxUILogic.SetCostPanel(style.showCostType, style.showCostNumber);
        }
        else
        {
            _MsgBoxUILogic.SetCostPanel(-1, -1);
        }

        // A positive backtime starts a countdown, with param passed only when given.
        if (_MsgBoxUILogic != null && backtime > 0)
        {
            if (param != null)
                _MsgBoxUILogic.SetParam(param);
            // The countdown length comes straight from backtime.
            _MsgBoxUILogic.SetBackTime(backtime);
        }
        else
        {
            //兼容老代码 如果代码没有设置param，在这里要清空，防止与之前的值冲突
            _MsgBoxUILogic.SetParam(null);
            // -1 turns the countdown off.
            _MsgBoxUILogic.SetBackTime(-1);
        }

        // Both content fields get the same text.
        _MsgBoxUILogic.ContentA = strText;
        _MsgBoxUILogic.ContentB = strText;
        return _MsgBoxUILogic;
    }

    /// <summary>
    /// Shows a box with cost rows. When the player has turned off the prompt for this button type,
    /// the box is skipped and okdel runs at once.
    /// </summary>
    static public MsgBoxUILogic MessageBoxCanSelect(string strText, UIEventListener.VoidDelegate okdel, UIEventListener.VoidDelegate canceldel,
        MsgBoxUILogic.MsgBoxBtnType type = MsgBoxUILogic.MsgBoxBtnType.All, int costType = -1, int costNumber = -1, string OkName = "", string NoName = "", int costType1 = -1, int costNumber1 = -1, int activity = -1)
    {
        // Each test pairs a button type with the player's "show this prompt" setting. A false
        // flag, a set activity bit, or a saved value of 1 counts as "do not ask again".
        if (
            (type == MsgBoxUILogic.MsgBoxBtnType.IsBackpackFull && !Global.Data.AutoAlertBackpackIsFull) ||
            (type == MsgBoxUILogic.MsgBoxBtnType.IsGetDouble && !Global.Data.AutoAlertDouble) ||
            (type == MsgBoxUILogic.MsgBoxBtnType.IsTen && !Global.Data.AutoTen)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsChuanCheng && !Global.Data.AutoChuanCheng)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsBuyGood && !Global.Data.AutoBuyGood)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsSweep && !Global.Data.AutoSweep)
            || (type == MsgBoxUILogic.MsgBoxBtnType.SaoDangSpecial && !Global.Data.AutoSweep)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsJiaoYiHang && !Global.Data.AutoJiaoYiHang)
            || (type == MsgBoxUILogic.MsgBoxBtnType.BuyMarryRing && !Global.Data.ShowBuyMarryRing)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsRelife && !Global.Data.AutoRelife)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsDonate && !Global.Data.AutoDonate)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsZhuLing && !Global.Data.AutoZhuLing)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsLingYu && !Global.Data.AutoLingYu)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsGodHead && !Global.Data.AutoGodHead)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsXingPanYunShi && !Global.Data.AutoXingPanYunShi)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsGodHead && !Global.Data.AutoGodHead)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsThearchy && !Global.Data.AutoThearchy)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsDivination && !Global.Data.AutoDivination)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsHolyShield && !Global.Data.AutoHolyShield)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsOneKeyTask && !Global.Data.AutoOneKeyTask)
            || (type == MsgBoxUILogic.MsgBoxBtnType.IsChuanDaoIgnoreAward && !Global.Data.isChuanDaoIgnoreAward)
            || (type == MsgBoxUILogic.MsgBoxBtnType.PKModeTip && !Global.Data.ShowPKModeMsg)
            || (type == MsgBoxUILogic.MsgBoxBtnType.ActivityTip && Global.GetIntSomeBit(Global.Data.AutoActivityTip, activity) == 1)
            || (type == MsgBoxUILogic.MsgBoxBtnType.HeartOfElementsZJZH && PlayerPrefs.GetInt(Global.Data.RoleID+"HeartofElementsZJZH") == 1)
            || (type == MsgBoxUILogic.MsgBoxBtnType.XingHenZhaoHuanTen && !Global.Data.XingHenZhaoHuanTen)
            )
        {
            // Auto-confirm path: okdel is called with a null GameObject and no box appears, so
            // callers get null and okdel must accept a null sender.
            okdel(null);
            // Null here means the action already ran.
            return null;
        }
        else
        {
            // Centered content and pivot, with the given button type, cost and activity.
            MsgBoxUILogic.MsgBoxStyle _style = new MsgBoxUILogic.MsgBoxStyle();
            _style.ContentTxtAlign = NGUIText.Alignment.Center;
            _style.ContentPivot = UIWidget.Pivot.Center;
            _style.BtnType = type;
            _style.showCostType = costType;
            _style.showCostNumber = costNumber;
            _style.activity = activity;
            // Passes no goods, countdown or scene list of its own, so MessageBox normally returns
            // an open box.
            MsgBoxUILogic _res = MessageBox(strText, okdel, canceldel, _style, OkName, NoName);

            if (_res != null)
            {
                // The cost row is always shown except for the special sweep type.
                if (type != MsgBoxUILogic.MsgBoxBtnType.SaoDangSpecial)
                {
                    _res.m_Cost.SetActive(true);
                }

                // The currency icon is set only for a positive costType; otherwise the prefab's
                // default icon stays.
                if (costType > 0)
                    _res.m_Cost.transform.FindChild("HuoBiIcon").gameObject.GetComponent<UISprite>().spriteName = UIHelper.GetCurrencyAtlasSpriteName(costType);
                // The amount is written only when positive.
                if (costNumber > 0)
                {
                    _res.m_Cost.transform.FindChild("HuoBiNum").gameObject.GetComponent<UILabel>().text = costNumber.ToString();
                }

                // A second cost row appears when costType1 is anything other than -1.
                if (costType1 != -1)
                {
                    _res.m_Cost1.SetActive(true);
                    // Its icon needs a positive type, like the first row.
                    if (costType1 > 0)
                        _res.m_Cost1.transform.FindChild("HuoBiIcon").gameObject.GetComponent<UISprite>().spriteName = UIHelper.GetCurrencyAtlasSpriteName(costType1);

                    // Unlike the first row, the second amount is always written, even when it is 0
                    // or negative.
                    _res.m_Cost1.transform.FindChild("HuoBiNum").gameObject.GetComponent<UILabel>().text = costNumber1.ToString();
                }
                else
                {
                    // Hidden explicitly, since a box may show both rows.
                    _res.m_Cost1.SetActive(false);
                }
            }
            return _res;
        }
    }

    /// <summary>
    /// A prompt of the given box type, shown as MessageBoxCanSelect shows it, with no cancel action.
    /// </summary>
    static public MsgBoxUILogic TmuiMessageBoxP(string strText, MsgBoxUILogic.MsgBoxBtnType type, int activity, UIEventListener.VoidDelegate okdel)
    {
        // The activity is passed by name, so costs stay at -1 and the box shows no explicit
        // amounts.
        return MessageBoxCanSelect(strText, okdel, null, type, activity: activity);
    }

    public static void ShowSpendTipsUI(AldaRix.GameEngine.TipsCallBack okBack, AldaRix.GameEngine.TipsCallBack cancleBack, string Str, int num, MoneyTypes type)
    {
        // Opens through UI(), then initializes the instance only if it actually opened.
        UI(E_UIWindows_Type.E_UIWindows_SpendTipsUI, true, false, true, true);
        SpendTipsUILogic _tipsUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SpendTipsUI) as SpendTipsUILogic;
        if(_tipsUI != null && _tipsUI.isOpen())
        {
            // Callbacks, text, amount and currency go to the tips window in one call.
            _tipsUI.InitTipsInfo(okBack, cancleBack, Str, num, type);
        }
    }

    /// <summary>
    /// A single-button box with no close button; closeIsHandleOk controls whether closing counts as
    /// OK.
    /// </summary>
    static public MsgBoxUILogic MessageBoxStyle1(string strText, UIEventListener.VoidDelegate okdel = null, bool isHandleOk = false)
    {
        MsgBoxUILogic.MsgBoxStyle _style = new MsgBoxUILogic.MsgBoxStyle();
        _style.ContentTxtAlign = NGUIText.Alignment.Center;
        _style.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
        _style.IsShowCloseBtn = false;
        _style.ContentPivot = UIWidget.Pivot.Center;
        _style.closeIsHandleOk = isHandleOk;
        // No cancel callback; the style has no scene list, so the box is always shown.
        return MessageBox(strText, okdel, null, _style);
    }

    /// <summary>
    /// Same style as MessageBoxStyle1, then with the Close button turned back on.
    /// </summary>
    static public MsgBoxUILogic MessageBoxStyle1Copy(string strText, UIEventListener.VoidDelegate okdel = null, bool isHandleOk = false)
    {
        MsgBoxUILogic.MsgBoxStyle _style = new MsgBoxUILogic.MsgBoxStyle();
        _style.ContentTxtAlign = NGUIText.Alignment.Center;
        _style.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
        _style.IsShowCloseBtn = false;
        _style.ContentPivot = UIWidget.Pivot.Center;
        _style.closeIsHandleOk = isHandleOk;
        MsgBoxUILogic logic = MessageBox(strText, okdel, null, _style);
        // Looked up by name on the returned box.
        UIButton btn = logic.GetButton("Close");
        // Turns the close button back on after the style hid it.
        btn.gameObject.SetActive(true);
        // Set after MessageBox, overriding the null param that MessageBox set because no countdown
        // was given.
        logic.SetParam(new int[] { -1, 0 });
        return logic;
    }
    /// <summary>
    /// 初始化 字典 传入界面父节点 并设定大小 返回可以取到点击后获得的对象 。。。
    /// </summary>
    static public MenuUIWidget ShowMenuWidget(Dictionary<int, string> data, MenuUIWidget.MenuItemClickHandler handler, Transform parent, int depth, bool autoReposition = false)
    {
        // Loads the menu prefab from Resources on every call; nothing is cached.
        GameObject go = Resources.Load("MU2Prefabs/NewUI/TeamUINew/MenuUI") as GameObject;

        // Creates the menu as a child of parent, so parent must not be null.
        MenuUIWidget menu = NGUITools.AddChild(parent.gameObject, go).GetComponent<MenuUIWidget>();
        // Data, depth and handler are all set before the optional repositioning.
        menu.SetData(data);
        menu.SetDepth(depth);
        menu.handler = handler;
        if (autoReposition)
        {
            // Repositions only when asked.
            menu.AutoReposition();
        }
        return menu;
    }
    //显示界面 界面左侧系统头像方式
    static public void OpenPublicLeftUISystemType(E_System_Type systemType, E_UIWindows_Type winType, bool isUseTween = false)
    {
        // Windows not registered with the frame get no left panel.
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().UINameDic.ContainsKey((int)winType))
        {
            // The left panel logic is created on first use.
            if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic == null)
            {
                AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic = new AldaRix.GameEngine.PublicNewLeftUILogic();
            }
            // An open panel is reused or replaced, depending on its system.
            if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.bIsOpen)
            {
                // Another system's panel is closed and a fresh instance is built, which then goes
                // through full setup below.
                if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.systemType != systemType)
                {
                    AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.Close();
                    AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic = new AldaRix.GameEngine.PublicNewLeftUILogic();
                }
                else
                {
                    // Same system: only the highlighted tab changes, and only when it differs.
                    if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CurOpenWindowType != winType)
                    {
                        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CurOpenWindowType = winType;
                        // Redraws the existing buttons; the tab list is not rebuilt.
                        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.RefreshBtn();
                    }
                    // No reopen and no tween for a panel that is already open.
                    return;
                }
            }
            // Filtered tabs, so hidden or unopened functions get no button.
            Dictionary<int, string> allBtnData = GetUIBySystemType(systemType);
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.systemType = systemType;
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.allBtnData = allBtnData;
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.isUseTween = isUseTween;
            // All fields are set before Open so the panel builds from them.
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CurOpenWindowType = winType;
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.Open();
        }
    }

    /// <summary>
    /// 游戏引导的(暂时放这...)
    /// </summary>
    static public void OpenPlayGameGuide()
    {
        // Lazily creates the guide logic, then opens it on every call.
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic == null)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic = new PlayGameGuideUILogic();
        }
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic != null)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.Open();
        }
    }
    //系统错误信息
    static public void OpenSystemErrorText()
    {
        // Lazily created, and opened only when not already showing, so repeated errors do not
        // reopen it.
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_SystemErrorTextUILogic == null)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_SystemErrorTextUILogic = new SystemErrorTextUILogic();
        }
        if (!AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_SystemErrorTextUILogic.bIsOpen)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_SystemErrorTextUILogic.Open();
        }
    }
    //连斩，连斩上限时同时触发其他UI
    static public void OpenLianZhan()
    {
        // A global switch turns the kill-streak display off entirely.
        if (AldaRix.GameEngine.Logic.Global.CloseLianZhanGuWu)
        {
            return;
        }
        // Creates the logic when missing.
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic == null)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic = new LianZhanUILogic();
        }
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic != null)
        {
            // An open display is closed and dropped so each call restarts it with a fresh
            // instance.
            if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic.isOpen())
            {
                AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic.Close();
                AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic = null;
            }

            // Always true after the drop above, or after the lazy creation.
            if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic == null)
            {
                AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic = new LianZhanUILogic();
            }
            // Opens the new instance.
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic.Open();
        }

    }




    /// <summary>
    /// 打开地图加载界面，加载完成后显示游戏管理器并播放地图音乐
    /// </summary>
    /// <param name="root"></param>
    static public void RoleManagerOpenLoadingUIMap(SpriteSL root)
    {
        // Opens the loading window with isCloseOther true, so other windows are closed.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_LoadingMapUI, true, true);

        // The cast result is used without a null check, so the loading window must open for this
        // to work.
        LoadingMapUILogic loadingUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
        // Loads the role's current map code.
        loadingUILogic.MapCode = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
        loadingUILogic.LoadType = 2;

        // Runs once loading finishes.
        loadingUILogic.WorkFinished = (object s2, EventArgs e2) =>
        {
            // Clears the map-change wait first, before the game view is shown.
            Global.Data.WaitingForMapChange = false;

            // Shows the game view for the given root.
            Super.ShowGameManager(root);

            // Plays the map's music unless the player has turned music off.
            if (!Global.Data.SysSetting.CloseGameMusic)
            {
                RalroTia.RalroTiaManager.Instance.PlayBackgroundSound(SettingMapVOLogic.GetMapMusicFileByCode(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, true));
            }
            else
            {
                // Music off: stops any background sound still playing.
                RalroTia.RalroTiaManager.Instance.StopBackGroundSound();
            }
            // Tells the player when the new map is cross-server.
            if(AldaRix.GameEngine.Logic.Global.isKuaFuMap())
            {
                Super.HintMainText(Localization.Get("STR_NINYIJINRUZIYOU217"), 0, MainHintLogic.HintIconType.Goods);
            }
        };
    }
    //给列表项添加 BoxCollider
    static public BoxCollider AddListItemCollider(GameObject go)
    {
        // A null object returns null without changes.
        if (go != null)
        {
            Collider col = go.GetComponent<Collider>();
            BoxCollider box = col as BoxCollider;

            // A collider of another shape is destroyed and replaced with a BoxCollider.
            if (box == null)
            {
                if (col != null)
                {
                    // Destroy works only in play mode, so DestroyImmediate is used in the editor.
                    if (Application.isPlaying)
                        GameObject.Destroy(col);
                    else
                        GameObject.DestroyImmediate(col);
                }

                // Added when there was no BoxCollider.
                box = go.AddComponent<BoxCollider>();
            }

            int depth = NGUITools.CalculateNextDepth(go);
            // Bounds are measured from the object's widgets, relative to its own transform.
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
            // Trigger collider with zero depth, sized and centered on the widgets in x and y.
            box.isTrigger = true;
            box.center = new Vector3(b.center.x, b.center.y, 0f);
            box.size = new Vector3(b.size.x, b.size.y, 0f);

            return box;
        }

        return null;
    }

    //挂载子物体并重置位置
    static public GameObject AddChild2(GameObject parent, GameObject go)
    {
        // Re-parents and resets the local transform. With a null parent or child it returns go
        // untouched.
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            // The transform keeps its local values only because they are reset right after.
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // Copies the parent's layer to the child object only; grandchildren keep theirs.
            go.layer = parent.layer;
        }

        return go;
    }

    /// <summary>
    /// Same as the GameObject version but starts from a component. It returns the component's
    /// object, or null when component is null.
    /// </summary>
    static public GameObject AddChild2(GameObject parent, Component component)
    {
        if (component != null && parent != null)
        {
            GameObject go = component.gameObject;
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // Layer copy, as in the other overload.
            go.layer = parent.layer;
        }
        return (null != component) ? component.gameObject : null;
    }
    //根据预设体类型返回预设体对象 动态加载预设体
    public static T NEW<T>(string path = "") where T : class
    {
        // Builds a path under MU2Prefabs/UI, instantiates the prefab and returns its T component.
        // It returns null when the prefab is missing.
        string str = string.Empty;
        if (path == string.Empty)
        {
            // With no path, the type's full name is used, so T must be named after its prefab.
            str = typeof(T).ToString();
        }
        else
        {
            str = path;
        }

        // "GoodIcon" is changed to its folder path. For example, NEW<X>("GoodIcon") loads
        // "MU2Prefabs/UI/BackPack/GoodIcon".
        if (str == "GoodIcon")
            str = "BackPack/GoodIcon";

        GameObject prefabObj = null;
        // Only the goods icon prefab is cached; every other path reloads from Resources.
        if (str.Equals("BackPack/GoodIcon"))
        {
            // Reuses the cached prefab.
            if (GoodIconCacheObj != null)
            {
                prefabObj = GoodIconCacheObj;
            }
            else
            {
                // First load fills the shared cache.
                GoodIconCacheObj = Resources.Load(string.Format("MU2Prefabs/UI/{0}", str)) as GameObject;
                prefabObj = GoodIconCacheObj;
            }
            
        }
        else
        {
            // Any other path is loaded on every call.
            prefabObj = Resources.Load(string.Format("MU2Prefabs/UI/{0}", str)) as GameObject;
        }

        // A missing prefab returns null before anything is instantiated.
        if (null == prefabObj)
        {
            return null as T;
        }
        // Clones through SpawnManager and reuses the prefabObj variable for the new instance.
        prefabObj = SpawnManager.Instantiate(prefabObj) as GameObject;
        // Resets scale and position; rotation and parent are not changed.
        prefabObj.transform.localScale = Vector3.one;
        prefabObj.transform.localPosition = Vector3.zero;
        // Null when the clone has no component of type T, but the clone still exists.
        return prefabObj.GetComponent(typeof(T)) as T;
    }

    //10进制转换16进制，去掉前两位
    static public string DecimalToHex(int num)
    {
        // Keeps only the low 24 bits, so the top byte is dropped. For example, 0x12ABCDEF gives
        // "ABCDEF" and -1 gives "FFFFFF".
        num = num & 0x00FFFFFF;
        // Six uppercase hex digits with zero padding, so 255 gives "0000FF".
        return num.ToString("X6");
    }

    static bool CanOpenWindow(E_UIWindows_Type windowType)
    {
        // Calls the preview manager with false as its second argument; this is the gate UI() uses
        // before opening.
        return GongnengYugaoMgr.IsGongNengOpened(windowType, false);
    }

    /// <summary>
    /// A system counts as openable when at least one of its visible tabs passes the preview gate.
    /// </summary>
    static bool CanOpenWindow(E_System_Type systemType)
    {
        //---------------- 默认判断是否有可以打开的子界面,在战盟系统添加判断 ----------------
        if (systemType == E_System_Type.E_FightTeam_System && Global.Data.roleData.Faction <= 0)
        {
            // No guild (Faction <= 0): opens guild creation instead and reports the system as
            // closed.
            UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true, true);
            return false;
        }
        else
        {
            // Checks only the tabs left after forbid switches and unlock prefixes.
            var uiDic = GetUIBySystemType(systemType);
            if (uiDic != null)
            {
                int[] windowTypes = new int[uiDic.Keys.Count];
                uiDic.Keys.CopyTo(windowTypes, 0);
                // count holds passing tabs; hadClosedIndex ends on the last failing one.
                int count = 0, hadClosedIndex = 0;
                for (int i = 0; i < windowTypes.Length; ++i)
                {
                    // Checks each tab with the flag set to false.
                    if (GongnengYugaoMgr.IsGongNengOpened((E_UIWindows_Type)windowTypes[i], false))
                        ++count;
                    else
                        hadClosedIndex = i;
                }
                // When no tab passes, the last failing tab is checked again with the flag set to
                // true before returning false.
                if (count == 0)
                {
                    GongnengYugaoMgr.IsGongNengOpened((E_UIWindows_Type)windowTypes[hadClosedIndex], true);
                    return false;
                }
            }
        }
        // Reached when at least one tab passes or the system has no table.
        return true;
    }

    /// <summary>
    /// 获取系统中正在打开的UI
    /// </summary>
    /// <param name="sysType"></param>
    /// <returns></returns>
    static public SelroRel GetOpenUIInTheSystem(E_System_Type sysType)
    {
        // Searches only visible tabs and returns the first open instance found, in dictionary
        // order.
        Dictionary<int, string> allBtnData = GetUIBySystemType(sysType);
        if (allBtnData != null && allBtnData.Count > 0)
        {
            var allWin = allBtnData.GetEnumerator();
            while (allWin.MoveNext())
            {
                SelroRel selroRel = GameUIFrameLogic.GetInstance().GetUIInstanceByType((E_UIWindows_Type)allWin.Current.Key);
                // Windows never instantiated are skipped.
                if (selroRel == null)
                    continue;

                if (selroRel.isOpen())
                    return selroRel;
            }
        }
        // Null when no visible tab of the system is open.
        return null;
    }

    #region 公用背包相关

    /// <summary>
    /// 添加背包物品
    /// </summary>
    /// <param name="pos">背包位置</param>
    /// <returns></returns>
    static public CommonBackPackUILogic AddCommonBackPack(UIPanel parentPanel, Vector3 pos, BaoGuoMode beiBaoType = BaoGuoMode.BackPack)
    {
        // A new backpack logic each call; the mode is set before opening so the pack opens in that
        // mode.
        CommonBackPackUILogic _CommonBackPackLogic = new CommonBackPackUILogic();
        _CommonBackPackLogic.iBaoGuoMode = beiBaoType;
        _CommonBackPackLogic.OpenCommonBackPack(parentPanel, pos);
        return _CommonBackPackLogic;
    }
    #endregion

    /// <summary> 获取觉醒Shader，isCache为false时直接查找 </summary>
    static public Shader GetAwakenShader(bool isCache = true)
    {
        // Without caching, Shader.Find runs every time.
        if (!isCache)
        {
            return Shader.Find(UIConst.SHADER_AWAKEN);
        }
        // The lookup runs only while the cache is empty and a MainGame exists; otherwise the
        // cached value is returned, null included.
        if (shaderAwaken == null && MainGame._current != null)
        {
            // A shader found through MainGame is returned without being stored, so later calls
            // look it up again.
            Shader _shader = MainGame._current.FindShader(UIConst.SHADER_AWAKEN);
            if (_shader != null)
            {
                return _shader;
            }
            // Cached only when MainGame did not supply it.
            shaderAwaken = Shader.Find(UIConst.SHADER_AWAKEN);
        }
        return shaderAwaken;
    }

    /// <summary> 获取未觉醒Shader，isCache为false时直接查找 </summary>
    static public Shader GetUnAwakenShader(bool isCache = true)
    {
        // Same logic as GetAwakenShader for the non-awakened shader.
        if (!isCache)
        {
            return Shader.Find(UIConst.SHADER_UNAWAKEN);
        }
        // Runs only with an empty cache and a live MainGame.
        if (shaderUnAwaken == null && MainGame._current != null)
        {
            Shader _shader = MainGame._current.FindShader(UIConst.SHADER_UNAWAKEN);
            if (_shader != null)
            {
                // Returned without being cached.
                return _shader;
            }
            // Fills the cache from Shader.Find.
            shaderUnAwaken = Shader.Find(UIConst.SHADER_UNAWAKEN);
        }
        return shaderUnAwaken;
    }

    /// <summary>
    /// The int values are the keys of the system tab table. Members with no table entry, such as
    /// E_ChengHao_System, return null from GetUIBySystemType and are never found by
    /// GetSystemByWindowType.
    /// </summary>
    public enum E_System_Type : int
    {
        /// <summary>
        /// Means "no system"; UI() then skips the left panel and sibling closing.
        /// </summary>
        NONE = 0,
        E_Role_System = 1,              //角色系统（动态资源）
        E_Skill_System = 2,             //技能系统（动态资源）
        E_Setting_System = 3,           //设置系统
        E_Rank_System = 4,              //排行系统
        E_Lianlu_System = 5,            //历练系统
        E_HeCheng_System = 6,           //合成系统
        E_ChengHao_System = 7,          //称号系统
        E_Trade_System = 8,             //交易系统
        E_JingJiChang_System = 9,       //竞技场
        E_FightTeam_System = 10,        //战盟系统
        E_QiFu_System = 11,             //祈福系统
        E_OtherRole_System = 12,        //角色系统（静态资源）
        E_ChengJiu_System = 13,         //成就系统
        E_Friends_Syste = 14,           //好友系统
        E_Team_System = 15,             //精灵战队
        E_Dragon_System = 16,
        E_HuoYue_System = 17,           //活跃系统
        E_GameStore = 18,               //商城
        E_Map = 19,                     //地图
        E_JingLing = 20,                //精灵
        E_FuLi_System = 21,             //福利系统
        E_ChiBangSystem = 22,           //翅膀系统
        E_Activity_System = 23,         //运营活动系统
        E_Mount_System = 24,            //坐骑系统
        E_FuBen_System = 25,            //副本系统
        E_Fashion_System = 26,          //时装系统
        E_Thearchy_System = 27,         //灵玉系统
        E_ShiPin_System = 28,           //商城系统
        E_BinFenActivity_System = 29,   //缤纷活动系统
        E_KuaFuTower_System = 30,       //跨服塔系统
        E_GodHead_System = 31,          //神格系统
        E_HunYin_System = 32,           //婚姻系统
        E_XinZuoShouHu_System = 33,     //星座系统
        E_Rank_KuaFu = 34,              //跨服排行
        E_YuanSu_System = 35,           //元素守护系统
    };

    /// <summary>
    /// Tells OpenUIParam how to read handleParam.
    /// </summary>
    public enum OpenUIHandleType : int
    {
        /// <summary>
        /// No extra handling after opening.
        /// </summary>
        None = 0,
        /// <summary>
        /// handleParam names the tab to select.
        /// </summary>
        SelectTab = 1,
    }
}
