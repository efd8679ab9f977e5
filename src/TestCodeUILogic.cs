/*
 * Builds and runs an in-game test panel: five tab buttons switch between five panels, and three of
 * those panels hold rows that are generated from '|'-separated strings and each pair a button with
 * input boxes. InitializeComponent binds the widgets, fills the string lists through Init and lays
 * out the rows through SetAdd2. Each input is registered under its row's numeric id in m_TextData.
 * A row's button passes its split string to AddOnClick, which switches on that id and reads the
 * row's inputs back with GetText. Most cases format a chat command carrying the role name and send
 * it through SpriteSendChat; others drive client windows, the scene or raw network messages, and
 * then the window closes. A 0.1 second timer keeps one row's button showing the current game time,
 * and the toggles write straight through to global debug flags.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Decoration;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Network;
using System;
using AldaRix.GameFramework.Logic;
using System.Collections;

public class TestCodeUILogic : SelroRel
{
    #region UIbtnName

    private const string btn1 = "btn1";      //功能
    private const string btn2 = "btn2";      //金钱
    private const string btn3 = "btn3";      //属性加值
    private const string btn4 = "btn4";      //当前界面展示属性
    private const string btn5 = "btn5";      //进程
    private const string closeBtn = "closeBtn";        //关闭Btn
    private const string btn = "btn";                  //按钮列表
    private const string text1 = "text1";              //当前属性值--属性名
    private const string text2 = "text2";              //当前属性值--基础属性值
    private const string text3 = "text3";              //当前属性值--技能加成属性
    private const string text4 = "text4";              //当前属性值--附加属性
    private const string text5 = "text5";              //当前属性值--成就加成属性
    private const string text6 = "text6";              //当前属性值--总计
    private const string ScrollBar = "ScrollBar";      //滚动条
    private const string AnQuanToggle = "AnQuanToggle";                //安全区Toggle
    private const string ZhangAiToggle = "ZhangAiToggle";              //障碍Toggle
    private const string CeShiToggle = "CeShiToggle";                  //测试Toggle
    private const string TipToggle = "TipToggle";                      //在那页面打开摧毁界面
    private const string GeZiToggle = "GeZiToggle";                    //格子检测场景接口
    private const string ShuXingToggle = "ShuXingToggle";              //查看属性
    private const string DisableMoveToggle = "DisableMove";            //是否不不可移动
    private const string Panel1 = "Panel1";                            //页签1面板
    private const string Panel2 = "Panel2";                            //页签2面板
    private const string Panel3 = "Panel3";                            //页签3面板
    private const string Panel4 = "Panel4";                            //页签4面板
    private const string Panel5 = "Panel5";                            //页签5面板
    private const string list1_1 = "list1_1";                          //页签1 列表3个,第一个
    private const string list1_2 = "list1_2";                          //页签1 列表3个,第二个
    private const string list1_3 = "list1_3";                          //页签1 列表3个,第三个
    private const string list2_1 = "list2_1";                          //页签2 列表3个,第一个
    private const string list2_2 = "list2_2";                          //页签2 列表3个,第二个
    private const string list2_3 = "list2_3";                          //页签2 列表3个,第三个
    private const string list3_1 = "list3_1";                          //页签3 列表3个,第一个
    private const string list3_2 = "list3_2";                          //页签3 列表3个,第二个
    private const string list3_3 = "list3_3";                          //页签3 列表3个,第三个
    private const string GameObject = "GameObject";                    //一般物体(起的父类名称,进行统一处理)
    private const string Input = "Input";                              //输入框
    #endregion                              
    #region UIName
    private TMButton m_btn1;                                            //功能
    private TMButton m_btn2;                                            //金钱
    private TMButton m_btn3;                                            //属性加值
    private TMButton m_btn4;                                            //当前界面展示属性
    private TMButton m_btn5;                                            //进程
    private TMButton m_closeBtn;                                        //关闭Btn
    private TMButton m_btn;                                             //按钮列表
    private UILabel m_text1;                                            //当前属性值--属性名
    private UILabel m_text2;                                            //当前属性值--基础属性值
    private UILabel m_text3;                                            //当前属性值--技能加成属性
    private UILabel m_text4;                                            //当前属性值--附加属性
    private UILabel m_text5;                                            //当前属性值--成就加成属性
    private UILabel m_text6;                                            //当前属性值--总计
    private UIScrollBar m_ScrollBar;                                    //滚动条
    private UIToggle m_AnQuanToggle;                                    //安全区Toggle
    private UIToggle m_ZhangAiToggle;                                   //障碍Toggle
    private UIToggle m_CeShiToggle;                                     //测试Toggle
    private UIToggle m_TipToggle;                                       //在那页面打开摧毁界面
    private UIToggle m_GeZiToggle;                                      //格子检测场景接口
    private UIToggle m_ShuXingToggle;                                   //查看属性
    private UIToggle m_DisableMoveToggle;                               //是否不可移动
    private GameObject m_Panel1;                                        //页签1面板
    private GameObject m_Panel2;                                        //页签2面板
    private GameObject m_Panel3;                                        //页签3面板
    private GameObject m_Panel4;                                        //页签4面板
    private GameObject m_Panel5;                                        //页签5面板
    private GameObject m_list1_1;                                       //页签1 列表3个,第一个
    private GameObject m_list1_2;                                       //页签1 列表3个,第二个
    private GameObject m_list1_3;                                       //页签1 列表3个,第三个
    private GameObject m_list2_1;                                       //页签2 列表3个,第一个
    private GameObject m_list2_2;                                       //页签2 列表3个,第二个
    private GameObject m_list2_3;                                       //页签2 列表3个,第三个
    private GameObject m_list3_1;                                       //页签3 列表3个,第一个
    private GameObject m_list3_2;                                       //页签3 列表3个,第二个
    private GameObject m_list3_3;                                       //页签3 列表3个,第三个
    private GameObject m_GameObject;                                    //一般物体(起的父类名称,进行统一处理)
    private UIInput m_Input;                                            //输入框
    #endregion

    /// <summary>
    /// Registry of every generated input label and the row id it belongs to. AddText appends to it
    /// in creation order and GetText filters it by id, so inputs from a '@' continuation row follow
    /// the inputs of the row above under the same id.
    /// </summary>
    public List<TextData> m_TextData = new List<TextData>();            //List 数据
    /// <summary>
    /// Static, so the value survives closing and reopening the panel; case 14 writes it and Init
    /// formats it into a row label the next time the lists are built.
    /// </summary>
    public static float MoveSpeed = -1f;                                //修改当前移动速度参数
    /// <summary>
    /// Static like MoveSpeed; case 15 writes AddX and AddY with int.Parse, and Init shows them as
    /// "AddX|AddY" after the localized text.
    /// </summary>
    public static int AddX;                                             //修改攻击距离参数---X
    public static int AddY;                                             //修改攻击距离参数---Y
    public static string TP_ProcID = "2";
    /// <summary>
    /// Six labels in text1..text6 order; AddLab3 writes property names into entry 0 and up to five
    /// value columns into entries 1..5, and the ShuXing toggle shows or hides all six together.
    /// </summary>
    public List<UILabel> m_listShuXing = new List<UILabel>();           //属性集合 
    /// <summary>
    /// True while the six property labels are visible; the ShuXing toggle flips it each time it
    /// hides or shows them.
    /// </summary>
    private bool m_ShuXingBool = true;                                  //当前属性的self判断
    /// <summary>
    /// Created by StartTimer and torn down in Close and StopTimer, so at most one tick handler
    /// updates the time row.
    /// </summary>
    private DispatcherTimer m_Timer;                                    //定时器
    /// <summary>
    /// Formatted as Y-M-D H:M:S without zero padding on each tick; Init reads whatever value it
    /// holds when the lists are built.
    /// </summary>
    public string m_strTime = string.Empty;                             //当前游戏时间
    /// <summary>
    /// Evaluated once when the instance is constructed, so the label keeps the stored resolution
    /// from that moment even after case 305 swaps the values in TestGUIData.
    /// </summary>
    private string m_PingMuMax = Localization.Get("STR_PINGMU6843") + TestGUIData.ScreenWidth + "x" + TestGUIData.ScreenHeight;////测试工具修改屏幕尺寸
    /// <summary>
    /// Indexed in step with m_ListPanl by NowPosition: tab button i shows or hides panel i.
    /// </summary>
    public List<TMButton> m_ListBtns = new List<TMButton>();            //页签btn集合
    public List<GameObject> m_ListPanl = new List<GameObject>();        //面板集合
    /// <summary>
    /// Index of the selected tab; the tab click handlers set it before calling NowPosition.
    /// </summary>
    public int m_IntPage = 0;                                           //页签下标
    /// <summary>
    /// Position in moneyTypeIndexes chosen by case 501; case 502 reads it to decide which command
    /// to build.
    /// </summary>
    private int t_paramIndex = 0;                                              //当前类型参数
    /// <summary>
    /// Backing field for showMenu; writing false through the property closes the window.
    /// </summary>
    private bool m_showMenu = true;
    /// <summary>
    /// Stays true until AddLab3 finds property data, so each ShuXing toggle click retries the fill
    /// until data is present.
    /// </summary>
    private bool m_AddList3Bool = true;                                 //属性的self判断

    /// <summary>
    /// Each button list only receives rows that produced a button in SetAdd2, so its index lines up
    /// with the matching string list only while every earlier row got a button.
    /// </summary>
    public List<TMButton> m_Btnlist1_1 = new List<TMButton>();          //1列的btn l1
    public List<string> m_List1_1 = new List<string>();                 //1列的数据 l1
    public List<TMButton> m_Btnlist1_2 = new List<TMButton>();          //2列的btn l2
    public List<string> m_List1_2 = new List<string>();                 //2列的数据 l2
    public List<TMButton> m_Btnlist1_3 = new List<TMButton>();          //3列的btn l3
    public List<string> m_List1_3 = new List<string>();                 //3列的数据 l3
    public List<TMButton> m_Btnlist2_1 = new List<TMButton>();          //1列的btn l1
    public List<string> m_List2_1 = new List<string>();                 //1列的数据 l1
    public List<TMButton> m_Btnlist2_2 = new List<TMButton>();          //2列的btn l2
    public List<string> m_List2_2 = new List<string>();                 //2列的数据 l2
    public List<TMButton> m_Btnlist2_3 = new List<TMButton>();          //3列的btn l3
    public List<string> m_List2_3 = new List<string>();                 //3列的数据 l3
    public List<TMButton> m_Btnlist3_1 = new List<TMButton>();          //1列的btn l1
    public List<string> m_List3_1 = new List<string>();                 //1列的数据 l1
    public List<TMButton> m_Btnlist3_2 = new List<TMButton>();          //2列的btn l2
    public List<string> m_List3_2 = new List<string>();                 //2列的数据 l2
    public List<TMButton> m_Btnlist3_3 = new List<TMButton>();          //3列的btn l3
    public List<string> m_List3_3 = new List<string>();                 //3列的数据 l3
    /// <summary>
    /// Display names for the money types; case 501 writes the entry at t_paramIndex onto the first
    /// button of the list2_2 rows.
    /// </summary>
    private string[] moneyTypeNames = {                                 //添加金钱的类型列表数据
        Localization.Get("STR_MainUI_ChengJiu"), 
        Localization.Get("STR_QIFUJIFEN5419"),
        Localization.Get("STR_MOJING6844"), 
        Localization.Get("STR_JUNGONG6106"), 
        Localization.Get("STR_SHENGWANG1969"), 
        Localization.Get("STR_SHENGWANGDENGJI6845"),
        Localization.Get("STR_ZAIZAODIAN6846"), 
        Localization.Get("STR_JINGLINGJIFEN5422"), 
        Localization.Get("STR_MEILIDIAN6847") 
    };
    /// <summary>
    /// Parameter ids paired with moneyTypeNames by position; its length sets the cycle length in
    /// case 501, and case 502 passes the id at t_paramIndex to -modifyparams.
    /// </summary>
    private int[] moneyTypeIndexes = { 0, 1, 5, 11, 18, 19, 27, 24 };  //添加金钱的类型列表数对
    private System.Collections.ArrayList skillAttackIdList = new ArrayList();
    private bool BattleSuccess = true;
    protected DispatcherTimer SkillAttack10Per10Timer;//  10秒 10 技能Timer 
    /// <summary>
    /// Shared by cases 5 and 12: either case creates a model when this is null and destroys the
    /// existing one otherwise, so pressing either button alternates show and remove.
    /// </summary>
    private Modal3DShow RoleModal = null;               //测试翅膀模型

    #region UI

    /// <summary>
    /// Sets a fixed window depth of 49000 once the UI load finishes, whether or not the load
    /// succeeded.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        WindowDepth = 49000;
    }

    /// <summary>
    /// Reopening while open closes first, so the timer is stopped and disposed before base.Open
    /// runs; the full-screen flag is then set, the prefab is loaded by path and the form is shown.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        m_bIsFullScreenUI = true;
        LoadUIByPath(UIConst.UI_F1_TESTCODE_UIPath);
        OpenForm();
	}

    /// <summary>
    /// Identifies this window type to the UI framework, for lookups such as GetUIInstanceByType.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_F1_TestCode;
    }

    /// <summary>
    /// Places the window on the message-box level of the UI framework.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

	/// <summary>
	/// The steps run in a required order. Widgets are bound first, then the tab buttons and panels
	/// are listed in matching order so NowPosition can pair them. Each tab handler copies the loop
	/// index into count, because a lambda captures the shared for-variable and would otherwise see
	/// its final value. The timer starts, a -showprops request goes out, and the toggles are
	/// initialised. Init must fill the nine string lists before SetAdd2 builds rows from them.
	/// Last, only panel 0 is left active.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
    {
        //得到UI中所有需要用到的TM for Private
        m_btn1 = GetTMButton(btn1);
        m_btn2 = GetTMButton(btn2);
        m_btn3 = GetTMButton(btn3);
        m_btn4 = GetTMButton(btn4);
        m_btn5 = GetTMButton(btn5);
        m_closeBtn = GetTMButton(closeBtn);
        m_btn      = GetTMButton(btn);
        m_text1 = GetLabel(text1);
        m_text2 = GetLabel(text2);
        m_text3 = GetLabel(text3);
        m_text4 = GetLabel(text4);
        m_text5 = GetLabel(text5);
        m_text6 = GetLabel(text6);
        m_ScrollBar = GetScrollBar(ScrollBar);
        m_AnQuanToggle = GetToggle(AnQuanToggle);
        m_ZhangAiToggle = GetToggle(ZhangAiToggle);
        m_CeShiToggle = GetToggle(CeShiToggle);
        m_TipToggle = GetToggle(TipToggle);
        m_GeZiToggle = GetToggle(GeZiToggle);
        m_ShuXingToggle = GetToggle(ShuXingToggle);
        m_DisableMoveToggle = GetToggle(DisableMoveToggle);
        m_Panel1 = GetGameObject(Panel1);
        m_Panel2 = GetGameObject(Panel2);
        m_Panel3 = GetGameObject(Panel3);
        m_Panel4 = GetGameObject(Panel4);
        m_Panel5 = GetGameObject(Panel5);
        m_list1_1 = GetGameObject(list1_1);
        m_list1_2 = GetGameObject(list1_2);
        m_list1_3 = GetGameObject(list1_3);
        m_list2_1 = GetGameObject(list2_1);
        m_list2_2 = GetGameObject(list2_2);
        m_list2_3 = GetGameObject(list2_3);
        m_list3_1 = GetGameObject(list3_1);
        m_list3_2 = GetGameObject(list3_2);
        m_list3_3 = GetGameObject(list3_3);
        m_GameObject = GetGameObject(GameObject);
        m_Input = GetUIInput(Input);
        m_ListBtns.Add(m_btn1);
        m_ListBtns.Add(m_btn2);
        m_ListBtns.Add(m_btn3);
        m_ListBtns.Add(m_btn4);
        m_ListBtns.Add(m_btn5);
        m_ListPanl.Add(m_Panel1);
        m_ListPanl.Add(m_Panel2);
        m_ListPanl.Add(m_Panel3);
        m_ListPanl.Add(m_Panel4);
        m_ListPanl.Add(m_Panel5);
        m_listShuXing.Add(m_text1);
        m_listShuXing.Add(m_text2);
        m_listShuXing.Add(m_text3);
        m_listShuXing.Add(m_text4);
        m_listShuXing.Add(m_text5);
        m_listShuXing.Add(m_text6);
        NowPosition();
        for (int i = 0; i < m_ListBtns.Count; i++)//按钮注册点击事件
        {
            int count = 0;
            count = i;
            m_ListBtns[count].MouseLeftButtonUp = (s) =>
              {
                  m_IntPage = count;
                  NowPosition();

                  MUDebug.Log(i + "--------------");
              };
        }
        m_closeBtn.MouseLeftButtonUp = (s) =>
        {
            Close();
        };
        StartTimer();
        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, string.Format("-showprops {0}", Global.FormatZoneRoleName(Global.Data.roleData)), ChatType.TextOrSymbol );
        CheCkAdd();
        Init();
        SetAdd2(m_list1_1, m_List1_1, m_Btnlist1_1);
        SetAdd2(m_list1_2, m_List1_2, m_Btnlist1_2);
        SetAdd2(m_list1_3, m_List1_3, m_Btnlist1_3);
        SetAdd2(m_list2_1, m_List2_1, m_Btnlist2_1);
        SetAdd2(m_list2_2, m_List2_2, m_Btnlist2_2);
        SetAdd2(m_list2_3, m_List2_3, m_Btnlist2_3);
        SetAdd2(m_list3_1, m_List3_1, m_Btnlist3_1);
        SetAdd2(m_list3_2, m_List3_2, m_Btnlist3_2);
        SetAdd2(m_list3_3, m_List3_3, m_Btnlist3_3);
        NGUITools.SetActive(m_ListPanl[0].gameObject, true);
        NGUITools.SetActive(m_ListPanl[1].gameObject, false);
        NGUITools.SetActive(m_ListPanl[2].gameObject, false);
        NGUITools.SetActive(m_ListPanl[3].gameObject, false);
        NGUITools.SetActive(m_ListPanl[4].gameObject, false);
    }

    /// <summary>
    /// Fills the nine row lists that SetAdd2 later turns into UI rows. SetAdd2 splits each entry on
    /// '|', so an entry's layout comes from the localized text plus anything appended here. Entries
    /// without a '|' become rows with no button and no inputs. The lists are only appended to, so
    /// building the rows again reuses every earlier entry.
    /// </summary>
    public override void Init()
    {
        m_ListPanl.Add(m_Panel1);
        m_ListPanl.Add(m_Panel2);
        m_ListPanl.Add(m_Panel3);
        m_ListPanl.Add(m_Panel4);
        DateTime dateTimeNow = Global.GetCorrectDateTime();
        m_List1_1.Add(Localization.Get("STR_YONGZHEZHILUJIANGLI6848"));//4隐者之路奖励界面
        m_List1_1.Add(Localization.Get("STR_ZHENYINGZHANJIANGLI6849"));//3阵营战奖励界面
        m_List1_1.Add(Localization.Get("STR_XINZHUANGBEITISHI6850"));//3新装备提示
        m_List1_1.Add(Localization.Get("STR_XINCHENGJIUTISHI6851"));//3新成就弹出
        m_List1_1.Add(Localization.Get("STR_XIANSHIJIAOSE6852"));//1人物显示
        m_List1_1.Add(Localization.Get("STR_LINSHIJINENGLIEBIAO6853"));//3临时技能列表
        m_List1_1.Add(Localization.Get("STR_ZHANDOULIBIANHUA6854"));//3战斗力变化
        m_List1_1.Add(Localization.Get("STR_DINGSHIXIAOXIKUANG6855"));//1定时消息窗
        m_List1_1.Add(Localization.Get("STR_CESHIDAIMA6856"));
        m_List1_1.Add(Localization.Get("STR_XUETIAO6857"));
        m_List1_1.Add(Localization.Get("STR_XINXITISHI6858"));
        m_List1_1.Add(Localization.Get("STR_WUPINMOXING6859"));
        m_List1_1.Add(Localization.Get("STR_XIANSHINEICUN6860"));
        // MoveSpeed is formatted into the localized template when the list is built, so the label
        // reflects the value set by an earlier case 14.
        m_List1_1.Add(string.Format(Localization.Get("STR_SHEZHIYIDONGSUDU6861"), MoveSpeed));
        m_List1_1.Add(Localization.Get("STR_GONGJIJULI6862") + AddX + "|" + AddY);

        m_List1_2.Add(Localization.Get("STR_FUBENJIANGLICHUANGKOU6863"));//3副本奖励窗口
        m_List1_2.Add(Localization.Get("STR_BIAOGECESHI449"));
        m_List1_2.Add(Localization.Get("STR_RENWUCHUANGKOU6865"));//3任务窗口
        m_List1_2.Add(Localization.Get("STR_HUODETAOZHUANG6866")); //获取套装
        m_List1_2.Add(Localization.Get("STR_GUIZUHEZHUXIANREN6867")); //贵族和助线任 
        m_List1_2.Add(Localization.Get("STR_HUODEJIAOSE6868")); //获取角色
        m_List1_2.Add(Localization.Get("STR_HUOQUJIAOSEMINGZI6869")); //获取角色名称 
        m_List1_2.Add(Localization.Get("STR_SHUARENWUWUPIN6870")); //刷任务 
        m_List1_2.Add(Localization.Get("STR_SHANGHAISHUZI6871")); //伤害指
        m_List1_2.Add(Localization.Get("STR_XINRENWU6872")); //新任务
        m_List1_2.Add(Localization.Get("STR_TONGPINGKELONGZHUJIAO6873")); //通平克龙主角
        m_List1_2.Add(Localization.Get("STR_DAOJISHI6874"));
        m_List1_2.Add(Localization.Get("STR_XIANSHIYINCANG6875"));
        m_List1_2.Add(Localization.Get("STR_QINGQIUPINGTAIHAOYOU6876"));
        m_List1_2.Add(Localization.Get("STR_QINGQIUPINGTAIHAOYOU6877"));

        m_List1_3.Add(Localization.Get("STR_DUANXIANZHONGLIAN6878")); //断线重连
        m_List1_3.Add(Localization.Get("STR_XINGHUN6879"));   //星魂
        m_List1_3.Add(Localization.Get("STR_JISUANSHIYEGEZI6880"));   //计算失业格子
        m_List1_3.Add(Localization.Get("STR_YIJIANHUISHOUBAOGUO6881"));   //一件回收报国
        // Id 305 with no further fields gives a row whose button takes the full 300 width (300 /
        // (2 - 1)) and has no input boxes.
        m_List1_3.Add(m_PingMuMax + "|305");   //屏幕设置最大化
        m_List1_3.Add(Localization.Get("STR_JINGJICHANG6882"));  //竞技场
        // At build time m_strTime may still be empty; Timer_Tick later overwrites the button text
        // of the row whose id is "307".
        m_List1_3.Add(m_strTime + "|307");   //当前游戏时间
        // Ids 308 to 314 have no case of their own in AddOnClick, so pressing these rows falls to
        // default and only closes the window.
        m_List1_3.Add(Localization.Get("STR_YUYINCHANGDU6883") + TestGUIData.VoiceLength + "|308");
        m_List1_3.Add(Localization.Get("STR_YASUOSHIJIAN6884") + "|309");
        m_List1_3.Add(Localization.Get("STR_JIEYASHIJIAN6885") + "|310");
        m_List1_3.Add(Localization.Get("STR_CHUANSONGSHIJIAN6886") + TestGUIData.TransmitLength + "|311");
        m_List1_3.Add(Localization.Get("STR_JIEMI6887") + TestGUIData.DecryptName + "|312");
        m_List1_3.Add(Localization.Get("STR_JIEMIKAISHI6888") + TestGUIData.DecryptBeginTime + "|313");
        m_List1_3.Add(Localization.Get("STR_JIEMIJIESHU6889") + TestGUIData.DecryptEndTime + "|314");
        m_List1_3.Add(Localization.Get("STR_DAKAIPANDUOLASHANG6890"));
        
        m_List2_1.Add(Localization.Get("STR_JIHUOJUQING459"));   //1激活剧情
        m_List2_1.Add(Localization.Get("STR_JIHUOYINDAO460"));   //1激活引导
        m_List2_1.Add(Localization.Get("STR_GONGNENGKAIQI6893"));   //功能开启
        m_List2_1.Add(Localization.Get("STR_GUIZUDENGJI6894"));
        m_List2_1.Add(Localization.Get("STR_SHUAGUAI6895"));
        m_List2_1.Add(Localization.Get("STR_SHEZHIDENGJI6896"));
        m_List2_1.Add(Localization.Get("STR_TIANJIAJINGYAN6897"));
        m_List2_1.Add(Localization.Get("STR_SHENGJIDAODENGJI6898"));
        m_List2_1.Add(Localization.Get("STR_SHEZHIRENWU6899"));
        m_List2_1.Add(Localization.Get("STR_SHEZHIRENWU6900"));
        m_List2_1.Add(Localization.Get("STR_GENSUIJIAOSE6901"));
        m_List2_1.Add(Localization.Get("STR_DIANJI6902"));
        m_List2_1.Add(Localization.Get("STR_CHANGJINGTEXIAO6903"));
        m_List2_1.Add(Localization.Get("STR_JIANSHAONAIJIU6904"));
        m_List2_1.Add(Localization.Get("STR_FASONGXIAOXI6905"));

        m_List2_2.Add(Localization.Get("STR_CHENGJIU6906"));  //1成就
        m_List2_2.Add(Localization.Get("STR_TIANJIA6907"));  //1添加
        m_List2_2.Add(Localization.Get("STR_SHUAWUPIN6908") + TestGUIData.GoodsID + "|1");  //1刷物品
        m_List2_2.Add(Localization.Get("STR_SHUAWUPIN6909"));//  1刷物品
        m_List2_2.Add(Localization.Get("STR_SHUAZHUANGBEI6910") + TestGUIData.GoodsID + "|1");  //1刷装备
        m_List2_2.Add(Localization.Get("STR_SHUAZHUANGBEI6911"));//  1刷装备
        m_List2_2.Add(Localization.Get("STR_JINBI6912"));  //1金币
        m_List2_2.Add(Localization.Get("STR_JINBI6913"));  //1金币
        m_List2_2.Add(Localization.Get("STR_ZUANSHI6914"));  //1钻石
        m_List2_2.Add(Localization.Get("STR_BANGZUAN6915"));  //1绑钻
        m_List2_2.Add(Localization.Get("STR_MOTIE6916"));  //1默贴&无敌
        m_List2_2.Add(Localization.Get("STR_XINGHUN6917"));  //1添加星魂
        m_List2_2.Add(Localization.Get("STR_JINRUFUBEN6918"));  //1进入副本
        m_List2_2.Add(Localization.Get("STR_SOUSUOWUPINMINGNV6919"));  //1搜索物品名词
        m_List2_2.Add(Localization.Get("STR_SHANGPINLIEBIAO6920"));
        m_List2_2.Add(Localization.Get("STR_CHENGZHANJINGJIA6921"));
        m_List2_2.Add(Localization.Get("STR_CHENGZHANJIANGLI6922"));
        m_List2_2.Add(Localization.Get("STR_JINRUCHENGZHAN6923"));
      
        m_List2_3.Add(Localization.Get("STR_SHEZHIGUANGMU6924"));
        m_List2_3.Add(Localization.Get("STR_SHEZHIHUODONGCISHU6925"));
        m_List2_3.Add(Localization.Get("STR_SHEZHIFUBENCISHU6926"));
        m_List2_3.Add(Localization.Get("STR_TIANSHISHENDIANBILI6927"));
        m_List2_3.Add(Localization.Get("STR_KAIQIHUODONG6928"));
        m_List2_3.Add(Localization.Get("STR_SHABAKECHENGZHU6929")); //1激活沙巴克
        m_List2_3.Add(Localization.Get("STR_YUANSUFENMO6930"));
        m_List2_3.Add(Localization.Get("STR_SHABAKECHENGZHANJIE6931"));   //1激活沙巴克
        // The role's Faction value is formatted into the localized text here, so the label shows
        // the faction number from build time.
        m_List2_3.Add(string.Format(Localization.Get("STR_ZHANMENG6932"), Global.Data.roleData.Faction));
        m_List2_3.Add(Localization.Get("STR_YINSHENHESHUNYI6933"));
        m_List2_3.Add(Localization.Get("STR_SHEZHIZHI6934"));
        m_List2_3.Add(Localization.Get("STR_DAKAIRENWUSHUXING6935"));
        m_List2_3.Add(Localization.Get("STR_DAKAIRENWUSHUXING6936"));
        m_List2_3.Add(Localization.Get("STR_TOUBAOCISHU6937"));
        m_List2_3.Add(Localization.Get("STR_QUNXIAOXI333"));

        m_List3_1.Add(Localization.Get("STR_FASONGXIAOXI450"));   //3发送消息
        m_List3_1.Add(Localization.Get("STR_ZHANMENGZIJIN0")); //3战盟资金
        m_List3_1.Add(Localization.Get("STR_ZHANMENGBANGGONG1") + "|0");   //3战盟帮工
        m_List3_1.Add(Localization.Get("STR_MOTACENGSHU2"));   //3魔塔层数
        m_List3_1.Add(Localization.Get("STR_SHENGTIANCENGSHU3"));   //3神天层数
        m_List3_1.Add(Localization.Get("STR_BABIECENGSHU4"));   //3巴别层数
        m_List3_1.Add(Localization.Get("STR_CHIBANGDENGJIJIESHU5"));   //3翅膀等级阶数
        m_List3_1.Add(Localization.Get("STR_HUNQIDENGJIJIESHU6"));   //魂器等级阶数
        m_List3_1.Add(Localization.Get("STR_ZUOQISHENGJI7"));   //坐骑升级  
        m_List3_1.Add(Localization.Get("STR_SHENSHENGHUDUN8"));      //神圣护盾     
        m_List3_1.Add(Localization.Get("STR_ZHUANGBEIJINGLIAN9"));   //装备精炼
        m_List3_1.Add(Localization.Get("STR_SHENGE10"));   //神格
        m_List3_1.Add(Localization.Get("STR_SHEZHIYIJISHUXING11"));

        m_List3_2.Add(Localization.Get("STR_JULONGJIFEN12"));  //  巨龙积分
        m_List3_2.Add(Localization.Get("STR_JULONGBI13"));     //  巨龙币
        m_List3_2.Add(Localization.Get("STR_ZHONGSHENYUECHI14"));
        m_List3_2.Add(Localization.Get("STR_SHENXIJINGHUA15"));
        m_List3_2.Add(Localization.Get("STR_ZHONGZHIZHONGSHENJIANGCHI16"));
        m_List3_2.Add(Localization.Get("STR_JINGDUAN17"));
        m_List3_3.Add(Localization.Get("STR_MONICHONGZHI18"));
        m_List3_3.Add(Localization.Get("STR_GOUMAIYUEKA19")); //购买月卡
        m_List3_3.Add(Localization.Get("STR_SHUAZHIGOULIBAOJIN20"));
    }

    /// <summary>
    /// Turns each '|'-separated string into one row under the list object: field 0 is the label,
    /// field 1 the numeric id, and every further field becomes an input box pre-filled with that
    /// field. The button and inputs share a 300-unit-wide row centred on x = 0. Rows whose label
    /// equals the previous label plus "@" get no button and spread their inputs over the full width
    /// under the same id.
    /// </summary>
    private void SetAdd2(GameObject list, List<string> listStr,List<TMButton> listBtn)
    {
        for (int i = 0; i < listStr.Count; i++)
        {
            // Example: "Speed|14|1.5" gives strs = {"Speed", "14", "1.5"}: label "Speed", id 14,
            // one input pre-filled with 1.5.
            string[] strs = listStr[i].Split('|');
            // A copy of the shared template object is parented under this list; Clone can return
            // null, so the later steps check it before touching the row.
            GameObject otherGameObject = U3DUtils.Clone(list.gameObject, m_GameObject);
            if (otherGameObject != null)
            {
                // Rows are stacked 30 units apart downwards in list order, so row 3 sits at y =
                // -90.
                otherGameObject.transform.localPosition = new Vector3(0, -i * 30, 0);
                otherGameObject.name = strs[0];
            }
            int length = 0;
            int sLength = strs.Length;
            // A string with no '|' yields only an empty named row: no button, no inputs, nothing
            // registered.
            if (sLength == 1)
            {
                continue;
            }
            // Default button width splits 300 evenly across the button and the inputs; for
            // "A|15|0|0" (four fields) it is 300 / 3 = 100.
            int slLength = 300 / (sLength - 1);
            string lastStrs = string.Empty;
            if (i > 0)
            {
                    // Only field 0 of the previous entry is compared, so the continuation test
                    // depends on the label text alone, not on the id.
                    lastStrs = listStr[i - 1].Split('|')[0];
            }
            // Continuation row: previous label "Goods", this label "Goods@". A zero button width
            // and length = -1 let the inputs alone share the 300 width, and they register under
            // this row's own field 1.
            if (strs[0].Equals(lastStrs+"@"))
            {
                slLength = 0;
                length = -1;
            }
            else
            {
                // Rows with five or more input fields (seven or more fields) get a fixed 90-unit
                // button instead of the even split.
                if (strs.Length >= 7)
                {
                    slLength = 90;
                }
                // A row with three or more inputs and a label of at least five characters also
                // gets the wider 90-unit button.
                if (strs.Length >= 5 && strs[0].Length >= 5)
                {
                    slLength = 90;
                }
                if (otherGameObject != null)
                {
                    // The button is cloned from the m_btn template into the row, so it moves with
                    // the row's vertical offset.
                    GameObject btnGameObject = U3DUtils.Clone(otherGameObject.gameObject, m_btn.gameObject);
                    if (btnGameObject != null)
                    {
                        UISprite uiSpriteNew1 = null;
                        if (btnGameObject.transform.Find("Background") != null)
                        {
                            uiSpriteNew1 = btnGameObject.transform.Find("Background").GetComponent<UISprite>();
                            if (uiSpriteNew1 != null)
                            {
                                (uiSpriteNew1).width = slLength;
                                (uiSpriteNew1).height = 30;
                                // Centres the button so its left edge sits at -150; with width 100
                                // the centre is at -100, covering -150 to -50.
                                btnGameObject.transform.localPosition = new Vector3(slLength / 2 - 150, 0, 0);
                            }
                        }
                        BoxCollider buttonCollider = btnGameObject.transform.GetComponent<BoxCollider>();
                        if (buttonCollider != null)
                        {
                            // The click area is resized to match the sprite, so the whole resized
                            // button is clickable.
                            buttonCollider.size =new Vector3(slLength,30,0);
                        }
                        UILabel uiLabelNew1 = btnGameObject.transform.Find("Label").GetComponent<UILabel>();
                        if (uiLabelNew1 != null)
                        {
                            uiLabelNew1.text = strs[0];
                        }
                        if (btnGameObject.transform.GetComponent<TMButton>() != null)
                        {
                            // The lambda captures this row's strs array, so each button passes its
                            // own label, id and default fields to AddOnClick.
                            btnGameObject.transform.GetComponent<TMButton>().MouseLeftButtonUp = (s) =>
                            {
                                AddOnClick(strs);
                            };
                            // Buttons are appended in row order; Timer_Tick and case 501 rely on
                            // these positions.
                            listBtn.Add(btnGameObject.transform.GetComponent<TMButton>());
                        }
                    }
                }
            }
            
        
            // After dropping the label and id, sLength is the count of input boxes; for "A|15|0|0"
            // that is 2.
            sLength -= 2;
            for (int k = 0; k < sLength; k++)
            {
                // length2 + 1 is the number of slots the 300 width is divided into: inputs plus
                // one for the button, or just the inputs on a continuation row (length = -1).
                int length2 = length + sLength;
                if (otherGameObject != null)
                {
                    GameObject inputGameObject = U3DUtils.Clone(otherGameObject.gameObject, m_Input.gameObject);
                    if (inputGameObject != null)
                    {
                        // Inputs start at the button's right edge, -150 + slLength, and step by
                        // the slot width. For "A|15|0|0": slot 100, inputs at -50 and 50. For a
                        // continuation row with two inputs: slot 150, inputs at -150 and 0.
                        inputGameObject.transform.localPosition = new Vector3((slLength / 2 - 150) + slLength/2 + k * 300 / (length2 + 1), 0, 0);
                        UISprite uiSpriteNew2 = inputGameObject.transform.Find("Background").GetComponent<UISprite>();
                        if (uiSpriteNew2 != null)
                        {
                            (uiSpriteNew2).width = 300 / (length2 + 1);
                            (uiSpriteNew2).height = 30;
                        }
                        UILabel uiLabelNew2 = inputGameObject.transform.Find("Label").GetComponent<UILabel>();
                        BoxCollider inputCollider = inputGameObject.transform.GetComponent<BoxCollider>();
                        // Integer division sets every input's width; three slots give 100, and
                        // seven slots give 42 with the remainder dropped.
                        inputCollider.size = new Vector3(300 / (length2 + 1), 30, 0);
                        // The collider is centred half a slot to the right of the object's origin,
                        // matching an input whose area extends rightwards from its position.
                        inputCollider.center = new Vector3(150 / (length2 + 1), 0, 0);
                        if (uiSpriteNew2 != null)
                        {
                            // The input's text starts as the matching default field, so strs[2]
                            // fills the first input and strs[3] the second.
                            uiLabelNew2.lineWidth = 300 / (length2 + 1);
                            uiLabelNew2.text = strs[k + 2];
                            // int.Parse on field 1 throws if the id is not numeric; only inputs
                            // that found a Background sprite are registered, and they register
                            // under this row's id.
                            AddText(int.Parse(strs[1]), uiLabelNew2);
                        }
                    }
                }
            }
        }
    }

    #endregion
    /// <summary>
    /// Writing false closes the window right away; many AddOnClick cases do this before reading
    /// inputs or sending commands.
    /// </summary>
    public bool showMenu
    {
        get { return m_showMenu; }
        set
        {
            m_showMenu = value;
            if (!m_showMenu)
            {
                Close();
            }
        }
    }
    /// <summary>
    /// The timer is stopped and disposed before the base close, so no tick tries to update buttons
    /// of a closed window.
    /// </summary>
    public override void Close()
    {
        if (m_Timer != null)
        {
            m_Timer.Stop();
            m_Timer.Dispose();
            m_Timer = null;
        }
        base.Close();
    }

    /// <summary>
    /// Runs the action for a clicked row. str[1] is the row id that picks the case, and GetText(id)
    /// returns the current text of that row's inputs in order. Cases that use break reach the Close
    /// call at the end, while the cases that use return leave the window open. A wrong input count
    /// is usually logged but not stopped, and indexing the list afterwards can still throw.
    /// </summary>
    public void AddOnClick(string[] str)//当前选中的按钮
    {
        MUDebug.Log(str[0]);
        // int.Parse throws on a non-numeric id; SetAdd2 has already parsed the same field for rows
        // that have inputs.
        switch (int.Parse(str[1]))
        {
            #region l0
            case 1:
                break;
            case 2://战斗结算
                // Alternates between a win and a loss screen on each press, always with the same
                // fixed sample values.
                BattleSuccess = !BattleSuccess;
                PlayZone.GetInstance().ShowBattleEndPart(BattleSuccess, 999, 5252525, 30000, 1200, 800, 200, 2, "2000,4,1,0,0,0,0|2003,3,1,0,0,0,0");
                break;
            case 3:
              {
                // Looks up goods by category 0/0, then 0/1; returning when both are null skips the
                // final Close and leaves the panel open.
                GoodsData goodsData = GoodsManager.GetGoodsDataByCatetoriy(Global.Data.roleData.GoodsDataList, 0, 0);
                if (goodsData == null)
                {
                    goodsData = GoodsManager.GetGoodsDataByCatetoriy(Global.Data.roleData.GoodsDataList, 0, 1);
                }
                if (goodsData == null)
                {
                    return;
                }
              }
                break;
            case 4:
                break;
            case 5://人物模型
                // Creates a role model under the play zone at x = 100 with the leader's current
                // equipment and wing data, or destroys the existing one.
                if (null == RoleModal)
                {
                    RoleModal = U3DUtils.NEW<Modal3DShow>();
                    U3DUtils.AddChild(PlayZone.GetInstance().gameObject, RoleModal.gameObject, false, false);
                    RoleModal.transform.localPosition = new Vector3(100f, 0f, 0f);
                    UIHelper.LoadRoleRes(RoleModal, Global.Data.roleData.Occupation, Global.Data.roleData.RoleSex, Global.Data.RoleName, Global.Data.roleData.GoodsDataList, null, Global.Data.roleData.MyWingData, Global.Data.roleData.RoleID, Global.Data.roleData.MyShieldData, Global.Data.roleData.RoleEquipPartDataDic, 1f, 0, null, 0, null, null, null);
                }
                else
                {
                    UnityEngine.Object.Destroy(RoleModal.gameObject);
                    RoleModal = null;
                }
                break;
            case 6://临时技能
              {
                // With fewer than four skills, a temporary skill is added at slot index = skill
                // count (three skills give slot 3); otherwise the skill bar is reset.
                int skillCount = Global.Data.roleData.SkillDataList.Count;
                if (skillCount < 4)
                {
                    PlayZone.GetInstance().GameCtrlBar.AddTempSkill(skillCount, 1);
                }
                else
                {
                    PlayZone.GetInstance().GameCtrlBar.ResetSkillBar();
                }
              }
                break;
            case 7://战斗力变化
                TestZhanLiChange();
                break;
            case 8:
                break;
            case 9:
              {
                // Reads a position pair for map code 6090 from the config and only uses it when
                // exactly two values are present.
                XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/FreshPlayerCopySceneInfo.xml");
                XmlNodeData mapNode = xmlData.GetChildNode("MapCode", "6090");
                int[] diaoXiangPos = XmlManager.GetXElementAttributeIntArray(mapNode, "DiaoXiangPos");
                if (diaoXiangPos.Length == 2)
                {
                    int posX = diaoXiangPos[0];
                    int posY = diaoXiangPos[1];
                }
              }
                break;
            case 10:
                TestZhanLiChange();
                break;
            case 11://信息提示
                // Posts a normal info message using the localized text; the extra numeric
                // arguments are passed to the message API as given.
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Normal, ShowGameInfoTypes.OnlyErr, Localization.Get("STR_XIAYIBOGUAIWUSHUA5501"), 0, -1, -1, 0, 10000);
                break;
            case 12://翅膀模型
                if (null == RoleModal)
                {
                    RoleModal = U3DUtils.NEW<Modal3DShow>();
                    U3DUtils.AddChild(PlayZone.GetInstance().gameObject, RoleModal.gameObject, false, false);
                    RoleModal.transform.localPosition = new Vector3(100f, 0f, 0f);
                    UIHelper.LoadWingsRes(RoleModal, 1010801, 100f, 0.005f, 0, false);
                }
                else
                {
                    UnityEngine.Object.Destroy(RoleModal.gameObject);
                    RoleModal = null;
                }
                break;
            case 13://显示内存
                // Opens another window and then logs a breakdown of loaded resource memory through
                // SetYDelayTime.
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiQiRi, true, false, true, true, null);
                SetYDelayTime();
                break;
            case 14://设置移动速度
              {
                // Reads the row's single input; SafeConvertToFloat takes the text, and a wrong
                // count is only logged before idList[0] is read.
                List<string> idList = GetText(14);
                if (idList.Count != 1) MUDebug.Log("错误编写404");
                MoveSpeed = Global.SafeConvertToFloat(idList[0]);
              }
                break;
            case 15://攻击距离
              {
                List<string> idList = GetText(15);
                if (idList.Count != 2) MUDebug.Log("错误编写404");
                // int.Parse throws on empty or non-numeric text, so both inputs must hold whole
                // numbers.
                AddX = int.Parse(idList[0]);
                AddY = int.Parse(idList[1]);
              }
                break;
            #endregion

            #region l1
            case 401: //剧情副本
              {
                List<string> idList = GetText(401);
                if (idList.Count != 1) MUDebug.Log("错误编写401");
                // SafeToInt32 turns bad text into 0, and the plotID > 0 check means empty input
                // does nothing.
                int plotID = idList[0].SafeToInt32(0);
                if (plotID > 0)
                {
                    PlayZone.GetInstance().TriggerTaskPlotByID(plotID);
                }
              } break;
            case 402://55激活剧情
              {
                List<string> idList = GetText(402);
                if (idList.Count != 1) MUDebug.Log("错误编写402");
                // The help id is stored on SystemHelpMgr first, so ShowHint and any later reader
                // see the same id.
                SystemHelpMgr.ActiveHelpID = idList[0].SafeToInt32(0);
                SystemHelpMgr.ShowHint(SystemHelpMgr.ActiveHelpID, 2);
              }
                break;
            case 403://55激活引导
              {
                List<string> idList = GetText(403);
                if (idList.Count != 1) MUDebug.Log("错误编写403");
                // Starts the feature-preview animation on the play zone root for the entered id;
                // invalid text becomes id 0.
                GongnengYugaoMgr.ReadyFlyingImgAnimation(PlayZone.GetInstance().Root, idList[0].SafeToInt32(0), true);
                break;
              }

            case 404://贵族
              {
                // Closing first is harmless for the read that follows, since GetText reads the
                // labels kept in m_TextData.
                showMenu = false;
                List<string> idList = GetText(404);
                if (idList.Count != 1) MUDebug.Log("错误编写404");
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, string.Format("-setviplev {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]), ChatType.TextOrSymbol);
              }
                break;
            case 405://召唤
                // Passes the row's two inputs after "-summon"; see AddOnClickCommontCase for the
                // count check.
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-summon");
                break;
            
            case 406://更改等级 1
              {
                List<string> idList = GetText(406);
                // Needs at least three inputs; a blank third input sends the three-argument form.
                // The second and first inputs are sent in that order, swapped relative to the UI.
                if (string.IsNullOrEmpty(idList[2].Trim()))
                {
                    var command = string.Format("-setlev {0} {1} {2}", Global.FormatZoneRoleName(Global.Data.roleData), idList[1], idList[0]);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                }
                else
                {
                    var command = string.Format("-setlev {0} {1} {2} {3}", Global.FormatZoneRoleName(Global.Data.roleData), idList[1], idList[0], idList[2]);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                }
              }
                break;
            case 407://增加经验
              {
                showMenu = false;
                List<string> idList = GetText(407);
                if (idList.Count != 1) MUDebug.Log("错误编写407");
                // Empty input sends nothing; the else branch only rewrites the local list entry,
                // which is not used afterwards.
                if (!string.IsNullOrEmpty(idList[0]))
                {
                    var command = string.Format("-addexp {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                }
                else
                {
                    idList[0] = "2000000000";
                }
              }
                break;
            case 408://达到角色等级
              {
                showMenu = false;
                List<string> idList = GetText(408);
                if (idList.Count != 1) MUDebug.Log("错误编写408");
                double value = 0;
                #region 冗余处理
                // Walks from the current level j up to the target i and totals the experience
                // needed. Example: level 10 to 12 with 300 current experience and requirements
                // 1000 and 2000: 700, then 2700, sent on the last level.
                for (int i = ConvertExt.SafeConvertToInt32(idList[0]), j = Global.Data.roleData.Level; j < i; ++j)
                {
                    // Entry j + 1 is the requirement to reach level j + 1, so the list must extend
                    // to the target level.
                    double upgradeExperience = Global.Data.LevelUpExperienceList[j + 1];
                    double newLifeUpgradeExperienceProportion = 0;
                    // When a rate exists for the current ChangeLifeCount, each level's requirement
                    // is scaled by it.
                    if (Global.Data.LevelUpExpProportionList.TryGetValue(Global.Data.roleData.ChangeLifeCount, out newLifeUpgradeExperienceProportion))
                    {
                        upgradeExperience *= newLifeUpgradeExperienceProportion;
                    }
                    if (j == Global.Data.roleData.Level)
                    {
                        // Only the first level subtracts the experience the role already has.
                        value = upgradeExperience - Global.Data.roleData.Experience;
                    }
                    else
                    {
                        value += upgradeExperience;
                    }
                    //保证循环发送时不超long的最大值
                    if (upgradeExperience > 1000000000 || j == i - 1)
                    {
                        // A send happens on the last level, or early when a single level needs
                        // more than 1e9, and value restarts at 0, keeping each -addexp amount
                        // bounded.
                        string command = string.Format("-addexp {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), (long)value);
                        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                        value = 0;
                    }
                }
                #endregion
              }
                break;
            case 409://修改任务
                {
                    List<string> idList = GetText(409);
                    if (idList.Count != 1) MUDebug.Log("错误编写409");
                    // SafeToInt32 gives 0 for empty text, which selects the one-step clear-all
                    // branch below.
                    int dupid = idList[0].SafeToInt32(0);
                    var maintask = TaskUILogic.GetMainTaskVO(TaskClasses.Main);
                    // Without a main task a hint is shown and the method returns without closing
                    // the window.
                    if (maintask == null) {
                        AldaRix.GameFramework.Logic.Super.HintMainText("MainTask is Null!", 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                    var currentTask = maintask.ID;
                    if (dupid == 0)  //一键完成
                    {
                        PlayZone.GetInstance().ClearDupMainTask();
                    }
                    else if (currentTask <= dupid)
                    {
                        // A target at or beyond the current task is stored on the play zone, and
                        // the current task is completed 0.5 s later.
                        PlayZone.GetInstance().nSetToTaskID = dupid;
                        UIHelper.DelayInvoke(0.5f, (s, e) =>
                        {
                            PlayZone.GetInstance().SetTaskToComplete(currentTask);
                        });

                    }
                    else  //绕过
                    {
                        // A target below the current task only completes the current task, without
                        // storing a target.
                        PlayZone.GetInstance().SetTaskToComplete(currentTask);
                    }
                    // The hint shows the task id from before the change.
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANRENWUHAO462") + currentTask, 0, MainHintLogic.HintIconType.Goods);
                }
                break;
            case 410://主线任务Id+
                showMenu = false;
                List<string> idList410 = GetText(410);
                if (idList410.Count != 1) MUDebug.Log("错误编写410");
                // Sends -setmaintask with the role name and the single input.
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, string.Format("-setmaintask {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList410[0]), ChatType.TextOrSymbol);
                break;
            case 411://跟班角色
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-follow");
                break;
            case 412://对话NPCid
              {
                showMenu = false;
                List<string> idList = GetText(412);
                // The null check is redundant with GetText, which always returns a list.
                if (idList != null)
                {
                    if (idList.Count != 1) MUDebug.Log("错误编写412");
                    // Simulates clicking an NPC: the entered id becomes ExtensionID, and the same
                    // id plus 0x7F000000 becomes RoleID.
                    PlayZone.GetInstance().ProcessNpcClickOnStart(new SpriteNotifyEventArgs()
                    {
                        RoleID = idList[0].SafeToInt32(0) + 0x7F000000,
                        ExtensionID = idList[0].SafeToInt32(0),
                        SpriteType = GSpriteTypes.NPC,
                    });
                }
              }
                break;
            case 413://传送门
              {
                showMenu = false;
                List<string> idList = GetText(413);
                if (idList.Count != 1) MUDebug.Log("错误编写413");
                // The leader's x and z positions are multiplied by 100 and truncated to build the
                // point passed with the entered id.
                GDecoration decoration = Global.GetDecoration(idList[0].SafeToInt32(0), new AldaRix.Drawing.Point((int)(LeaderInfo.LeaderPos.x*100), (int)(LeaderInfo.LeaderPos.z * 100)));
                break;
              }
            case 414://神化
              {
                showMenu = false;
                List<string> idList = GetText(414);
                if (idList.Count != 1) MUDebug.Log("错误编写414");
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, string.Format("-substrong {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]), ChatType.TextOrSymbol);
              }
                break;
            case 415:
              {
                showMenu = false;
                List<string> idList = GetText(415);
                if (idList.Count != 2) MUDebug.Log("错误编写415");
                // The first input must parse as an int; Debug_SendMessage checks it against
                // TCPGameServerCmds before sending the second input as the message body.
                int code = int.Parse(idList[0]);
                string msg = idList[1];
                Debug_SendMessage(code, msg);
              }
                break;
            #endregion

            #region l2
            case 501://修改金钱
                // Steps to the next money type and wraps: index 7 of 8 becomes (7 + 1) % 8 = 0.
                t_paramIndex = (moneyTypeIndexes.Length > 0 ? (t_paramIndex + 1) % moneyTypeIndexes.Length : t_paramIndex + 1);
                // Updates the text of the first button created for the list2_2 rows; return keeps
                // the panel open so the type can be cycled again.
                m_Btnlist2_2[0].Text = moneyTypeNames[t_paramIndex];
                return;
            case 502://修改当前模式
              {
                // Reads the inputs registered under id 501, not 502, so the value comes from rows
                // carrying id 501.
                List<string> idList = GetText(501);
                if (idList.Count != 1) MUDebug.Log("错误编写502");
                string value = idList[0];
                string cmd;
                // Index 7 sends -addzhangong with the value twice, and index 1 sends -zjd; neither
                // includes the role name.
                if (t_paramIndex == 7)
                {
                    cmd = string.Format("-addzhangong {0} 0 {1}", value, value);
                }
                else if (t_paramIndex == 1)
                {
                    cmd = string.Format("-zjd {0}", value);
                }
                else 
                {
                    // Other indexes send the paired parameter id; index 2 gives "-modifyparams
                    // <role> 5 <value>".
                    cmd = string.Format("-modifyparams {0} {1} {2}", Global.FormatZoneRoleName(Global.Data.roleData), moneyTypeIndexes[t_paramIndex], value);
                }
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, cmd, ChatType.TextOrSymbol);
              }
                return;
            case 503://修改指定ID的物品
              {
                List<string> idList = GetText(503);
                // Expects seven inputs in the order id, count, bind, level, app level, luck,
                // excellence; each is saved in TestGUIData and converted with SafeToInt32, so bad
                // text becomes 0.
                if (idList.Count != 7) MUDebug.Log("错误编写503");
                TestGUIData.GoodsID = idList[0];
                TestGUIData.GoodsCount = idList[1];
                TestGUIData.GoodsBind = idList[2];
                TestGUIData.GoodsLevel = idList[3];
                TestGUIData.GoodsAppLev = idList[4];
                TestGUIData.GoodsLuck = idList[5];
                TestGUIData.GoodsExcelence = idList[6];
                PlayZone.GetInstance().GMGetGoodsByID(TestGUIData.GoodsID.SafeToInt32(0), TestGUIData.GoodsCount.SafeToInt32(0),
                TestGUIData.GoodsBind.SafeToInt32(0), TestGUIData.GoodsLevel.SafeToInt32(0), TestGUIData.GoodsAppLev.SafeToInt32(0), TestGUIData.GoodsLuck.SafeToInt32(0), TestGUIData.GoodsExcelence.SafeToInt32(0));
              }
                // return leaves the panel open so several items can be requested in a row.
                return;
            case 504://添加忍耐值
              {
                List<string> idList = GetText(504);
                if (idList.Count != 1) MUDebug.Log("错误编写504");
                // Cases 504 to 509 share one shape: "-command <role> <first input>" sent as chat,
                // with only the command word changing.
                string command = string.Format("-addyl {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 505://修改元宝
              {
                List<string> idList = GetText(505);
                if (idList.Count != 1) MUDebug.Log("错误编写505");
                string command = string.Format("-addmoney {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 506://铸炼积分
              {
                List<string> idList = GetText(506);
                if (idList.Count != 1) MUDebug.Log("错误编写506");
                string command = string.Format("-adddj {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 507://增加金币
              {
                List<string> idList = GetText(507);
                if (idList.Count != 1) MUDebug.Log("错误编写507");
                string command = string.Format("-addgold {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 508://增加精力
              {
                List<string> idList = GetText(508);
                if (idList.Count != 1) MUDebug.Log("错误编写508");
                // Same -modifyparams command that case 502 builds for money index 2, which maps to
                // parameter 5.
                string command = string.Format("-modifyparams {0} 5 {1}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 509://星魂值
              {
                List<string> idList = GetText(509);
                if (idList.Count != 1) MUDebug.Log("错误编写509");
                string command = string.Format("-addxh {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData),idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 510://进入地图
              {
                List<string> idList = GetText(510);
                if (idList.Count != 2) MUDebug.Log("错误编写510");
                // A second input that is missing, non-numeric or not above zero takes the direct
                // enter path with only the first id.
                if (idList[1].SafeToInt32(0) <= 0)
                {
                    GameInstance.Game.SpriteEnterFuBen(idList[0].SafeToInt32(0), true);
                }
                else
                {
                    GameInstance.Game.SpriteNotifyEnterFuBen(int.Parse(idList[0]), int.Parse(idList[1]));
                }
              }
                break;
            case 511://搜索物品id
              {
                List<string> idList = GetText(511);
                if (idList.Count != 1) MUDebug.Log("错误编写511");

                // Ticks are 100 ns units, so dividing the difference by 10000 below gives elapsed
                // milliseconds.
                var vTicks = DateTime.Now.Ticks;
                StringBuilder temStr = new StringBuilder();
                int count = 0;
                var data = ConfigVO<GoodVO>.Instance.GetData();
                foreach (var de in data)
                {
                    // Collects every goods key whose title contains the input text; an empty input
                    // matches every title.
                    if (de.Value.Title.IndexOf(idList[0]) >= 0)
                    {
                        ++count;
                        temStr.Append(de.Key);
                        temStr.Append(",");
                    }
                }

                // Prints the comma-separated keys, the match count and the search time in
                // milliseconds.
                UnityEngine.MonoBehaviour.print(temStr.ToString().TrimEnd() + "    " + count + "    " + ((DateTime.Now.Ticks - vTicks) / 10000));
              }
                break;
            case 512://上架物品
              {
                showMenu = false;
                List<string> idList = GetText(512);
                if (idList.Count != 5) MUDebug.Log("错误编写512");
                TestGUIData.SaleType = idList[0];
                TestGUIData.SaleID = idList[1];
                TestGUIData.SaleMoney = idList[2];
                TestGUIData.SaleColor = idList[3];
                TestGUIData.SaleDesc = idList[4];
                // The five inputs are stored in TestGUIData and joined with '$', followed by an
                // empty sixth field, so the string ends in '$'.
                GameInstance.Game.SpriteMarketGoodsList2(3, string.Format("{0}${1}${2}${3}${4}${5}", TestGUIData.SaleType, TestGUIData.SaleID, TestGUIData.SaleMoney, TestGUIData.SaleColor, TestGUIData.SaleDesc, string.Empty), 0, 4);
              }
                break;
            case 513://沙巴克竞价
              {
                List<string> idList = GetText(513);
                if (idList.Count != 3) MUDebug.Log("错误编写513");
                // All three inputs go through int.Parse and throw on empty or non-numeric text.
                int factionId = int.Parse(idList[0]);
                int bidType = int.Parse(idList[1]);
                int bidMoney = int.Parse(idList[2]);
                GameInstance.Game.ChengZhanJingJia(factionId, bidType, bidMoney);
              }
                break;
            case 514://沙巴克日常奖励
                GameInstance.Game.GetChengZhanDailyAwards(LuoLanActivityTypes.ChengZhan);
                break;
            case 515://沙巴克战
                GameInstance.Game.LuoLanChengZhan(0, LuoLanActivityTypes.ChengZhan);
                break;
            case 516://根据id生成指定装备
              {
                List<string> idList = GetText(516);
                if (idList.Count != 6) MUDebug.Log("错误编写516");
                PlayZone.GetInstance().GMGetEquipByID(idList[0].SafeToInt32(0), idList[1].SafeToInt32(0), idList[2].SafeToInt32(0), idList[3].SafeToInt32(0), idList[4].SafeToInt32(0), idList[5].SafeToInt32(0));
              }
                break;
            #endregion

            #region l3
            case 601:
              {
                List<string> idList = GetText(601);
                if (idList.Count != 2) MUDebug.Log("错误编写601");
                int npcId = idList[0].SafeToInt32(0);
                // A negative id applies the state to all, and 0 or any other non-negative id
                // targets one; empty text becomes 0.
                if (npcId >= 0) {
                    Global.Data.GameScene.SetGuangMuState(npcId, int.Parse(idList[1]));
                } else {
                    Global.Data.GameScene.SetGuangMuStateAll(int.Parse(idList[1]));
                }
                
                break;
              }
            case 602:
              {
                List<string> idList = GetText(602);
                if (idList.Count != 1) MUDebug.Log("错误编写602");
                // Sends the same count twice, once with type 1 and once with type 2.
                for (int i = 1; i <= 2; ++i)
                {
                    var command = string.Format("-sethdnum {0} {1} {2}", Global.FormatZoneRoleName(Global.Data.roleData), i, idList[0]);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                }
                break;
              }
            case 603:
              {
                showMenu = false;
                List<string> idList = GetText(603);
                if (idList.Count != 2) MUDebug.Log("错误编写603");
                // Sends -setfbnum with the role name and both inputs in order.
                var command = string.Format("-setfbnum {0} {1} {2}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0], idList[1]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 604://打开邮件，带出第二个
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-testdata 2");
                break;
            case 605://测试流程
              {
                List<string> idList = GetText(605);
                if (idList.Count != 1) MUDebug.Log("错误编写605");
                // Uses the process id stored in TestGUIData together with the single input.
                var command = string.Format("-testproc {0} {1}", TestGUIData.TP_ProcID.ToString(), idList[0]);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
              }
                break;
            case 606://罗兰城主战
                GameInstance.Game.GetLuoLanChengZhuInfo(LuoLanActivityTypes.ChengZhan);
                break;
            case 607://铸炼元素粉末
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-addyuansufenmo");
                break;
            case 608:
                break;
            case 609://弹出分享界面
              {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel, true, false, true, true, null);
                // The cast gives null if the window type is not a SharePanelUILogic; InitPanelData
                // runs right after the open request.
                SharePanelUILogic shareUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
                shareUI.InitPanelData(ShareType.ShareType_ChiSeYaoSai, string.Empty);
              }
                break;
            case 610://传送
              {
                List<string> idList = GetText(610);
                if (idList.Count != 3) MUDebug.Log("错误编写610");
                // Changes only the local map code and leader coordinate; no request is sent in
                // this case.
                GameInstance.Game.CurrentSession.roleData.MapCode = idList[0].SafeToInt32(0);
                var leader = Global.Data.GameScene.Leader;
                leader.Coordinate = new AldaRix.Drawing.Point(idList[1].SafeToInt32(0), idList[2].SafeToInt32(0));
                break;
              }
            case 611://更改PK值
                {
                    List<string> idList = GetText(611);
                    if (idList.Count != 2) MUDebug.Log("错误编写611");
                    var command = string.Format("-setpkv {0} {1} {2}", Global.FormatZoneRoleName(Global.Data.roleData), idList[0], idList[1]);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                }
                break;
            case 612://分享战盟成员界面
                {
                    SharePanelUILogic shareUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
                    // Acts only when the share window is already open, the role has a faction and
                    // BHZhiWu is 1.
                    if (shareUI != null && shareUI.isOpen())
                    {
                        if (Global.Data.roleData.Faction > 0 && Global.Data.roleData.BHZhiWu == 1)
                        {
                            shareUI.InitPanelData(ShareType.ShareType_LuoLanMengZhu, Global.Data.roleData.BHName);
                        }
                    }
                    
                    break;
                }
            case 613://测试任务UI
                {
                    PlayZone.GetInstance().ShowUI(ChuanQiUI.TaskPart);
                }
                break;
            case 614:
                // Sends -toubao with the row's two inputs.
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-toubao");
                
                break;
            case 615://群消息
                {
                    List<string> idList = GetText(615);
                    if (idList.Count != 1) MUDebug.Log("错误编写615");
                    // The single input is used as the group id; the title and body are fixed
                    // localized strings, and the result is reported to GetFriendCallback.
                    string groupId = idList[0];
                    string title = Localization.Get("STR_MENGZHUFAQILIAOJI114");
                    string content = Localization.Get("STR_CESHIXIAOXI334");
                    TencentPluginMgr.QQSendMsgToGroup(groupId, title, content, GetFriendCallback);
                }
                break;
            #endregion

            #region l4
            case 700:
                {
                    List<string> idList = GetText(700);
                    if (idList.Count != 1) MUDebug.Log("错误编写700");
                    // Runs before the chat packet is built, so a -qijizhilv command also updates
                    // the cached travel time on the client.
                    TeShuChuLi(idList);
                    ChatMsgData msgData = new ChatMsgData();
                    msgData.ChatIndex = 1;
                    msgData.FromRoleName = Global.FormatRoleName(Global.Data.roleData);
                    msgData.ToRoleName = string.Empty;
                    msgData.Content = idList[0];
                    msgData.chatType = 0;
                    msgData.State = 0;
                    msgData.vipLevel = Global.Data.roleData.VIPLevel;
                    msgData.Occupation = Global.Data.roleData.Occupation;
                    msgData.RoleSex = Global.Data.roleData.RoleSex;
                    msgData.FromRoleZoneID = Global.Data.roleData.ZoneID;
                    msgData.strVoiceFileID = string.Empty;
                    // CeilToInt(0f) is 0, so the message carries no voice data.
                    msgData.nVoiceLength = Mathf.CeilToInt(0f);
                    QQVIP qqObj = TencentPluginMgr._QQvip;
                    int curInt = 0;
                    // The membership flag is 2 when Super is set, 1 when only Normal is set, and 0
                    // otherwise.
                    if (qqObj.Super)
                    {
                        curInt = 2;
                    }
                    else if (qqObj.Normal)
                    {
                        curInt = 1;
                    }
                    msgData.QQVip = curInt;
                    // The filled message is serialized and sent as a map chat packet, bypassing
                    // the SpriteSendChat path used elsewhere.
                    byte[] data = DataHelperEx.ObjectToBytes<ChatMsgData>(msgData);

                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CHATMAP, data);
                }
                break;
            case 701:
                // Cases 701 to 721 only differ in the command word and in how many inputs
                // AddOnClickCommontCase requires.
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-addbhzijin");
                break;
            case 702:
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-addbanggong");
                break;
            case 703:
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-setwanmota");
                break;
            case 704:
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-updatetowerlayer");
                break;
            case 705:
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-enterbabieta");
                break;
            case 706: //翅膀升阶
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-setwingsuitstar");
                break;
            case 707: //魂器升阶
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-hunqiset");
                break;
            case 708://设置坐骑
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-setmountid");
                break;
            case 709://神圣护盾升星
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-holyshieldupgrade");
                break;
            case 710://装备精炼满级
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-jinglianfull");
                break;
            case 711://神格
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-upgradeshenge");
                break;
            case 712://添加一级属性
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-setextprop");
                break;
            case 713://增加挖矿积分
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-adddigscore");
                break;
            case 714://增加巨龙币
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-adddigmoney");
                break;
            case 715://增加挖矿钥匙
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-addgodkey");
                break;
            case 716://增加挖矿幸运精灵
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-addgodelite");
                break;
            case 717://巨龙宝箱重置
                // A count of 0 means the row must have no inputs, and the bare command is sent.
                AddOnClickCommontCase(int.Parse(str[1]), 0, "-godtreasurereset");
                break;
            case 718://增加巨龙挖矿记录探宝累计返还币
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-addsurfacemoney");
                break;
            case 719://充值
                AddOnClickCommontCase(int.Parse(str[1]), 1, "-charge");
                break;
            case 720://月卡
                // The fixed argument is part of the command text, so no input is read.
                AddOnClickCommontCase(int.Parse(str[1]), 0, "-buyyueka 32");
                break;
            case 721://直购充值
                AddOnClickCommontCase(int.Parse(str[1]), 2, "-chargeitem");
                break;
            #endregion
            // Placing default here does not change matching; the cases below are still selected by
            // value.
            default: break;
            case 201://副本奖励窗口
              {
                showMenu = false;
                // A pass record filled with fixed sample values, used only to render the result
                // window.
                FuBenTongGuanData fuBenTongGuanData = new FuBenTongGuanData();
                fuBenTongGuanData.FuBenID = 1;
                fuBenTongGuanData.TotalScore = 1950;
                fuBenTongGuanData.KillNum = 35;
                fuBenTongGuanData.KillScore = 1750;
                fuBenTongGuanData.MaxKillScore = 1750;
                fuBenTongGuanData.UsedSecs = 540;
                fuBenTongGuanData.TimeScore = 240;
                fuBenTongGuanData.MaxTimeScore = 300;
                fuBenTongGuanData.DieCount = 9;
                fuBenTongGuanData.DieScore = 50;
                fuBenTongGuanData.MaxDieScore = 500;
                fuBenTongGuanData.AwardExp = 120000;
                fuBenTongGuanData.AwardJinBi = 600000;
                fuBenTongGuanData.GoodsIDList = new List<int>() { 2000, 2001, 2002, 2003 };
                // Shown after 3 s, when this panel has already closed.
                UIHelper.DelayInvoke(3f, (s, e) =>
                {
                    PlayZone.GetInstance().ShowFuBenPassWindow(fuBenTongGuanData, null);
                });
              }
                break;
            case 202://技能测试
                showMenu = false;
                // The coroutine runs on MainGame._current rather than on this window.
                MainGame._current.StartCoroutine(StartSkillTest());
                break;
            case 203://任务窗口
                showMenu = false;
                PlayZone.GetInstance().ShowTaskPart(0, 0, 0, 0, false, 0);
                break;
            case 204://获取套装
              {
                List<string> idList = GetText(204);
                if (idList.Count != 4) MUDebug.Log("错误编写404");
                TestGUIData.SuitID = idList[0];
                TestGUIData.GoodsLevel = idList[1];
                TestGUIData.GoodsAppLev = idList[2];
                TestGUIData.SuitColorLevel = idList[3];
                var goodsConfig = ConfigVO<GoodVO>.Instance.GetData();
                foreach (var de in goodsConfig)
                {
                    GoodVO goodVO = de.Value;
                    // Matches goods in the suit that have a non-negative occupation and pass
                    // ValidOccupation against Occupation.None; one -addid is sent per match.
                    if (goodVO.SuitID == TestGUIData.SuitID.SafeToInt32(0) && (int)goodVO.ToOccupation >= 0 && Global.ValidOccupation(goodVO.ToOccupation, Occupation.None))
                    {
                        // The colour level n becomes a mask with the low n bits set: 3 gives (1 <<
                        // 3) - 1 = 7.
                        string command = string.Format("-addid {0} {1} 1 0 {2} {3} 1 {4}", Global.FormatZoneRoleName(Global.Data.roleData), goodVO.ID, TestGUIData.GoodsLevel, TestGUIData.GoodsAppLev, (1 << TestGUIData.SuitColorLevel.SafeToInt32(0)) - 1);
                        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
                    }
                }
              }
                break;
            case 205://加贵族123
				 #region 冗余处理
				 showMenu =false;
				// Only local role data changes here: the completed main task id is pushed to
				// int.MaxValue.
				Global.Data.roleData.CompletedMainTaskID = int.MaxValue;
				// VIP level counts up by one per press; from 12 it resets to 0 and clears IsVIP.
				if (Global.Data.roleData.VIPLevel < 12)
					{
					 ++Global.Data.roleData.VIPLevel;
					Global.Data.roleData.IsVIP = 1;
					}
					else
					{
					 Global.Data.roleData.VIPLevel = 0;
					Global.Data.roleData.IsVIP = 0;
					}
					AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_KEHUDUANXUNIGUI461") + Global.Data.roleData.VIPLevel ,0,MainHintLogic.HintIconType.Goods);
					#endregion
				 break;
            case 206:
                break;
            case 207:
                showMenu = false;
                break;
            case 208://刷任务物品
                foreach (int goodsID in new int[] { 1005002, 1015002, 1025402 })
                {
                    // Only goods that CanUseGoods accepts for the current role are requested.
                    if (GoodsManager.CanUseGoods(goodsID, false, true, true, null))
                    {
                        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, string.Format("-addid {0} {1} 1 0 10 10 1 131071", Global.FormatZoneRoleName(Global.Data.roleData), goodsID), ChatType.TextOrSymbol);
                    }
                }
                break;
            case 209://伤害数字
                showMenu = false;
                // Random.Range with int bounds excludes the maximum, so the number shown is 1000
                // to 9998.
                HUDTextManager.ShowNumberText(Global.Data.GameScene.Leader, UnityEngine.Random.Range(1000, 9999), DmgInfoType.ElementPoFang, false);
                break;
            case 210:
                showMenu = false;
                break;
            case 211://克隆主角
              {
                // The clone gets a time-based RoleID so it can sit in OtherRoles beside the real
                // role.
                RoleData cloneRoleData = (RoleData)Global.Data.roleData.Clone();
                cloneRoleData.RoleID = Global.GetMyTimer();
                System.Random random = new System.Random();
                // System.Random.Next excludes the upper bound: the x offset is in [-600, 600) and
                // the y offset in [-350, 350).
                cloneRoleData.PosX += random.Next(-600, 600);
                cloneRoleData.PosY += random.Next(-350, 350);
                Global.Data.OtherRoles.Add(cloneRoleData.RoleID, cloneRoleData);
                // The clone is queued for loading at its shifted position with the leader's
                // facing.
                Global.Data.GameScene.AddRoleToLoadingList(cloneRoleData, cloneRoleData.PosX, cloneRoleData.PosY, cloneRoleData.RoleDirection, false);
              }
                break;
            case 212://倒计时
                showMenu = false;
                // Starts a 3-second countdown with no completion callback.
                SystemHelpPart.Countdown(3, null, false);
                break;
            case 213://显示隐藏FPS
              {
                showMenu = false;
                // Flips the FPS counter on the main camera if one is attached; nothing happens
                // otherwise.
                FPSCounter fpsCounter = Global.MainCamera.GetComponent<FPSCounter>();
                if (null != fpsCounter)
                {
                    fpsCounter.enabled = !fpsCounter.enabled;
                }
              }
                break;
            
            case 214:    //测试平台回调
              {
                #region 冗余处理
					showMenu =false;
                List<string> idList = GetText(214);
                // Needs at least three inputs: a type token, a device token and ';'-separated ids.
                List<string> idS   =new List<string>(idList[2].Split(';'));
                QWFriendRequire requireFriend    =new Server.Data.QWFriendRequire();
                // The first input is compared case-insensitively with two fixed tokens, mapping to
                // QWType "2" or "1"; anything else shows a hint.
                if (string.Equals(idList[0],"qq",StringComparison.OrdinalIgnoreCase))
                        {
                                       requireFriend.QWType    ="2";
                        }
                        else if(string.Equals(idList[0],"wx",StringComparison.OrdinalIgnoreCase))
                        {
                        requireFriend.QWType   ="1";
                        }
                        else 
                        {
						 Super.HintMainText(@Localization.Get("STR_CANSHUCUOWU6940"),0,MainHintLogic.HintIconType.Goods);
                        }
                        // The second input maps "a" to "1" and "i" to "0", case-insensitively;
                        // anything else shows a hint.
                        if (string.Equals(idList[1],"a",StringComparison.OrdinalIgnoreCase))
                        {
                        requireFriend.IosAndroid ="1";
                        }else if(string.Equals(idList[1],"i",StringComparison.OrdinalIgnoreCase))
                        {
                        requireFriend.IosAndroid   ="0";
                        }
                        else 
                        {
                         Super.HintMainText(@Localization.Get("STR_CANSHUCUOWU6941"),0,MainHintLogic.HintIconType.Goods);
                        }
                    // The request is sent even after a hint, with any unset field left at its
                    // default.
                    requireFriend.ids   =idS;
                    byte[] data = DataHelperEx.ObjectToBytes<QWFriendRequire>(requireFriend);
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QW_REQUIRE_FRIENDS, data);
					#endregion
                    break;

              }
            case 301://测试超时 
             {
                // Triggers the game's ping timeout handling directly.
                GameInstance.Game.PingTimeOut();
                break;
			 }
            case 302:
                break;
            case 303://同步坐标
              {
                int x = (int)LeaderInfo.LeaderPos.x;
                int z = (int)LeaderInfo.LeaderPos.y;
                List<AldaRix.Drawing.Point> pList = new List<AldaRix.Drawing.Point>();
                Camera cm = Global.MainCamera;
                if (null != cm)
                {
                    // Samples the screen on a 30-pixel grid, casting a ray from the main camera at
                    // each point.
                    for (int i = 0; i < UnityEngine.Screen.width; i += 30)
                    {
                        for (int j = 0; j < UnityEngine.Screen.height; j += 30)
                        {
                            Ray ray = cm.ScreenPointToRay(new Vector3(i, j));
                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
                            {
                                // Hit points are stored relative to the leader and truncated to
                                // ints; the Contains check drops repeats.
                                AldaRix.Drawing.Point temp = new AldaRix.Drawing.Point((int)hit.point.x - x, (int)hit.point.z - z);
                                if (!pList.Contains(temp))
                                {
                                    pList.Add(temp);
                                }
                            }
                        }
                    }

                    // Sorts by Manhattan distance from the leader, nearest first: (2, -3) scores 5
                    // and goes before (4, 4) at 8.
                    pList.Sort((first, second) =>
                    {
                        return Mathf.Abs(first.X) + Mathf.Abs(first.Y) - Mathf.Abs(second.X) - Mathf.Abs(second.Y);
                    });

                    // Formats each offset as "{x,y}," in sorted order.
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in pList)
                    {
                        sb.AppendFormat("{{{0},{1}}},", item.X, item.Y);
                    }
                }
              }
                break;
            case 304://一件回收
                string GoodsIDStr = string.Empty;
                {
                    // Joins every bag goods id with commas, for example "11,12,15"; an empty bag
                    // gives an empty string.
                    for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; ++i)
                    {
                        var goods = Global.Data.roleData.GoodsDataList[i];
                        if (GoodsIDStr.Length > 0)
                        {
                            GoodsIDStr += ",";
                        }
                        GoodsIDStr += goods.Id;
                    }

                    // The same id list is sent twice, with the first argument 2 and then 1.
                    GameInstance.Game.SpriteOneKeyQuickSaleOut(2, GoodsIDStr, 1);
                    GameInstance.Game.SpriteOneKeyQuickSaleOut(1, GoodsIDStr, 1);
                }
                break;
            case 305://屏幕设置大小
              {
                // Swaps the current resolution with the stored one, so pressing again switches
                // back; full screen is forced each time.
                int tmpWidth = UnityEngine.Screen.width, tmpHeight = UnityEngine.Screen.height;
                UnityEngine.Screen.SetResolution(TestGUIData.ScreenWidth, TestGUIData.ScreenHeight, true);
                TestGUIData.ScreenWidth = tmpWidth;
                TestGUIData.ScreenHeight = tmpHeight;
              }
                break;
            case 306:
                TencentPluginMgr.ShowGZone(null);
                break;
            case 315:
                GamePandora.Instance.OpenPandoraTestUI();
                break;
        }
        // Every case that ends with break reaches this Close; cases that return skip it.
        Close();
    }

    /// <summary>
    /// Feeds the power-change window two random values in [0, 100000); if the window is closed it
    /// is opened first and then checked again before use.
    /// </summary>
    private void TestZhanLiChange()
    {
        int oldValue = UnityEngine.Random.Range(0, 100000);
        int newValue = UnityEngine.Random.Range(0, 100000);
        ZhanDouLiUpLogic zhanLiUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhanLiTiSheng) as ZhanDouLiUpLogic;
        if (zhanLiUI == null)
        {
            return;
        }
        if (!zhanLiUI.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhanLiTiSheng, true, false, true, true, null);
        }
        if (zhanLiUI.isOpen())
        {
            zhanLiUI.ZhanLiChangeTo(oldValue, (oldValue + newValue) % 2 == 5 ? newValue : -1);
        }
    }

    /// <summary>
    /// Shared path for plain commands: the row's inputs are read by caseNum and appended after
    /// cmdStr separated by spaces. Example: 706 with inputs "3" and "5" sends "-setwingsuitstar 3
    /// 5". Unlike most cases, no role name is added.
    /// </summary>
    private void AddOnClickCommontCase( int caseNum, int paraCnt,string cmdStr)
    {
        if (string.IsNullOrEmpty(cmdStr)) return;
        List<string> idList = GetText(caseNum);
        // Any mismatch between the input count and paraCnt logs and sends nothing, which protects
        // the indexing below.
        if (idList.Count != paraCnt)
        {
            MUDebug.Log("错误编写, case :" + caseNum.ToString());
            return;
        }

        //对应i的case
        StringBuilder completeCmdStr = new StringBuilder(cmdStr);
        for (int i = 0; i < paraCnt; ++i)
        {
            completeCmdStr.Append(" ");
            completeCmdStr.Append(idList[i]);
        }

        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, completeCmdStr.ToString(), ChatType.TextOrSymbol);
    }

    /// <summary>
    /// Copies the current global debug flags into the toggles, then wires each toggle's click to
    /// write its new value back. Clicks change the globals directly, with no confirm step.
    /// </summary>
    public void CheCkAdd()
    {
        m_AnQuanToggle.value = DebugInfo.Instance.ShowAnQuanQu;
        m_ZhangAiToggle.value = TestGUIData.ShowZuDang;
        m_CeShiToggle.value = Global.g_bIsYaoQingCeShi;
        m_TipToggle.value = Global.g_bIsTipsShowCuiHuiBtn;
        m_GeZiToggle.value = TestGUIData.ShowZhouWei;
        UIEventListener.Get(m_AnQuanToggle.gameObject).onClick = (s) =>
        {
            DebugInfo.Instance.ShowAnQuanQu = m_AnQuanToggle.value;
        };
        UIEventListener.Get(m_ZhangAiToggle.gameObject).onClick = (s) =>
        {
            TestGUIData.ShowZuDang = m_ZhangAiToggle.value;
            MUDebug.Log(m_ZhangAiToggle.value);
        };
        UIEventListener.Get(m_CeShiToggle.gameObject).onClick = (s) =>
        {
            Global.g_bIsYaoQingCeShi = m_CeShiToggle.value;
        };
        UIEventListener.Get(m_TipToggle.gameObject).onClick = (s) =>
        {
            Global.g_bIsTipsShowCuiHuiBtn = m_TipToggle.value;
        };
        UIEventListener.Get(m_GeZiToggle.gameObject).onClick = (s) =>
        {
            TestGUIData.ShowZhouWei = m_GeZiToggle.value;
        };
        UIEventListener.Get(m_ShuXingToggle.gameObject).onClick = (s) =>
        {
            // Until property data has arrived, each click only tries AddLab3 and does not toggle
            // visibility.
            if (m_AddList3Bool)
            {
                AddLab3();
                return;
            }
            // Later clicks alternate between hiding and showing all six property labels.
            if (m_ShuXingBool)
            {
                for (int i = 0; i < m_listShuXing.Count; i++)
                {
                    NGUITools.SetActive(m_listShuXing[i].gameObject, false);
                }
                m_ShuXingBool = false;
            }
            else
            {
                for (int i = 0; i < m_listShuXing.Count; i++)
                {
                    NGUITools.SetActive(m_listShuXing[i].gameObject, true);
                }
                m_ShuXingBool = true;
            }
        };
        // The toggle starts on when the role's current life is 0.
        m_DisableMoveToggle.value = Global.Data.roleData.NewLifeV == 0;
        UIEventListener.Get(m_DisableMoveToggle.gameObject).onClick = (s) =>
        {
            // On sets local life to 0, and off restores it to the max; the leader's life display
            // is refreshed afterwards.
            if (m_DisableMoveToggle.value)
            {
                Global.Data.roleData.NewLifeV = 0;
            }
            else
            {
                Global.Data.roleData.NewLifeV = Global.Data.roleData.NewMaxLifeV;
            }
            RoleInfoManager.Instance.UpdateRoleLife(PlayZone.GetInstance().scene.Leader, true);
        };
    }

    /// <summary>
    /// Runs only once both title and value lists have entries, and clears m_AddList3Bool so
    /// visibility toggling takes over. Label 0 gets the header and the property names. Each later
    /// label gets one title followed by its values, one per line.
    /// </summary>
    public void AddLab3()
    {
        if (TestGUIData.Props_Titles.Count > 0 && TestGUIData.Props_VArray.Count > 0)
        {
            m_AddList3Bool = false;
            string str = Localization.Get("STR_LAIYUAN6943") + Environment.NewLine;
            // Names are listed for as many values as the first column has, but never past the end
            // of the names array.
            for (int i = 0; i < TestGUIData.Props_VArray[0].Length; i++)
            {
                if (i < ExtPropIndexes.ExtPropIndexChineseNames.Length)
                {
                    str = str + ExtPropIndexes.ExtPropIndexChineseNames[i] + Environment.NewLine;
                }
                m_listShuXing[0].text = str;
            }
            
            for (int i = 0; i < TestGUIData.Props_Titles.Count; i++)
            {
                string str2 = TestGUIData.Props_Titles[i] + Environment.NewLine;
                for (int j = 0; j < TestGUIData.Props_VArray[i].Length; j++)
                {
                    // The "0.#####" format keeps up to five decimals and drops trailing zeros:
                    // 1.50 prints as "1.5" and 2.0 as "2".
                    str2 += TestGUIData.Props_VArray[i][j].ToString("0.#####") + Environment.NewLine;
                }
                // Stops when the labels run out, so at most five columns appear in labels 1 to 5.
                if (i + 1 >= m_listShuXing.Count)
                {
                    break;
                }
                m_listShuXing[i + 1].text = str2;
            }
        }
    }

    /// <summary>
    /// 初始化页签btn点击事件按钮
    /// </summary>
    public void NowPosition()
    {
        // Highlights the selected tab and shows only its panel. The selected button uses the 02
        // sprite in every state, and the others use 01 normally with 02 on hover and press.
        for (int i = 0; i < m_ListBtns.Count; i++)
        {
            if (i == m_IntPage)
            {
                UISprite uiSprite = m_ListBtns[i].transform.GetComponentInChildren<UISprite>();
                m_ListBtns[i].normalSprite = "Quit_button02";
                m_ListBtns[i].hoverSprite = "Quit_button02";
                m_ListBtns[i].pressedSprite = "Quit_button02";
                if (uiSprite != null)
                {
                    uiSprite.spriteName = "Quit_button02";
                    // The panel's visibility only changes when the button has a child UISprite;
                    // without one, its panel keeps its previous state.
                    NGUITools.SetActive(m_ListPanl[i], true);
                }
            }
            else
            {
                UISprite uiSprite = m_ListBtns[i].transform.GetComponentInChildren<UISprite>();
                if (uiSprite != null)
                {
                    uiSprite.spriteName = "Quit_button01";
                    NGUITools.SetActive(m_ListPanl[i], false);
                }
                m_ListBtns[i].normalSprite = "Quit_button01";
                m_ListBtns[i].hoverSprite = "Quit_button02";
                m_ListBtns[i].pressedSprite = "Quit_button02";
            }
        }
    }
    #region Timer
    /// <summary>
    /// Tears down any existing timer first, so repeated calls never leave two tick handlers
    /// running.
    /// </summary>
    public void StartTimer()
    {
        if (m_Timer != null)
        {
            m_Timer.Tick = null;
            m_Timer.Stop();
            m_Timer.Dispose();
            m_Timer = null;
        }
        m_Timer = new DispatcherTimer("TestCodePart_Timer");
        // Ticks every 0.1 s, so the time row changes within a tenth of a second of the clock.
        m_Timer.Interval = TimeSpan.FromSeconds(0.1f);
        m_Timer.Tick = Timer_Tick;
        m_Timer.Start();
    }

    private void Timer_Tick(object sender, object e)
    {
        DateTime dateTimeNow = Global.GetCorrectDateTime();
        // Fields are not zero-padded: 9 h 5 min 3 s is written "9:5:3".
        m_strTime = dateTimeNow.Year + "-" + dateTimeNow.Month + "-" + dateTimeNow.Day + " " + dateTimeNow.Hour + ":" + dateTimeNow.Minute + ":" + dateTimeNow.Second;
        for (int i = 0; i < m_List1_3.Count; i++)
        {
            // Each m_List1_3 entry must contain a '|', and the button at the same index must be
            // the one built for that row.
            if (m_List1_3[i].Split('|')[1].ToString().Equals("307"))
            {
                m_Btnlist1_3[i].Text = m_strTime;
            }
        }
    }

    /// <summary>
    /// Stops the timer and detaches its handler but, unlike Close, does not dispose it.
    /// </summary>
    public void StopTimer()
    {
        if (m_Timer != null)
        {
            m_Timer.Tick = null;
            m_Timer.Stop();
            m_Timer = null;
        }
    }
    #endregion

    #region others

    #region OthersOthers  ListLabel

    /// <summary>
    /// Pairs one input label with the id of the row that created it.
    /// </summary>
    public class TextData
    {
        public int key;
        public UILabel text;
    }


    /// <summary>
    /// Called from SetAdd2 once per registered input; entries are only ever added, never removed.
    /// </summary>
    private void AddText(int key, UILabel text)
    {
        TextData textData = new TextData();
        textData.key = key;
        textData.text = text;
        m_TextData.Add(textData);
    }

    /// <summary>
    /// Returns the current texts of all inputs registered under key, in creation order, or an empty
    /// list if none match. Callers index the result by position, so row order matters.
    /// </summary>
    private List<string> GetText(int key)
    {
        List<string> idList = new List<string>();
        for (int i = 0; i < m_TextData.Count; i++)
        {
            if (m_TextData[i].key == key)
            {
                idList.Add(m_TextData[i].text.text.ToString());
            }
        }
        return idList;
    }

    #endregion

    private void Debug_SendMessage(int messageCode, string msgContent)
    {
        // Codes that are not defined in TCPGameServerCmds are logged as errors and nothing is
        // sent.
        bool isExist = System.Enum.IsDefined(typeof(TCPGameServerCmds),messageCode);
        if (!isExist)
        {
            Debug.LogError("消息：" + messageCode + "不存在");
        }else
        {
            TCPGameServerCmds messageCmd = (TCPGameServerCmds)messageCode;
            GameInstance.Game.SendMessage(messageCmd, msgContent);
        }
    }

    // 测试在线技能
    private IEnumerator StartSkillTest()
    {
        // Starts each loader and waits a fixed 5 s before the next, so the stages are spaced by
        // time rather than by completion.
        MainGame._current.StartCoroutine(XmlDataManager.LoadOldAssetBundle());
        yield return new WaitForSeconds(5.0f);

        // 魔法资源
        MainGame._current.StartCoroutine(ConfigMagicInfo.PreCacheXmlNodesOld("Config/MagicsBin.Xml"));
        // 物品特效
        yield return new WaitForSeconds(5.0f);
        MainGame._current.StartCoroutine(ConfigGoods.PreCacheXmlNodesOld("Config/GoodsBin.Xml"));
        // NPC资源
        yield return new WaitForSeconds(5.0f);
        MainGame._current.StartCoroutine(ConfigNPCs.PreCacheXmlNodesOld("Config/npcsBin.Xml"));
        // 怪物资源
        yield return new WaitForSeconds(5.0f);
        MainGame._current.StartCoroutine(ConfigMonsters.PreCacheXmlNodesOld("Config/MonstersBin.Xml"));
        // 缓冲资源
        yield return new WaitForSeconds(5.0f);
        MainGame._current.StartCoroutine(XmlDataManager.PreCacheBuffXmlNodesOld("config"));
    }

    /// <summary>
    /// Logs resource memory use. Textures are listed one by one when at least 1 MB (1048576 bytes
    /// under integer division), and totals for textures, meshes, audio clips, animations and
    /// materials are logged in MB. Mono used and heap size are logged after a forced collection.
    /// </summary>
    private void SetYDelayTime()
    {
        object loadedTextures = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Texture));
        double TotalTextureSize = 0;
        for (int i = 0; i < (loadedTextures as UnityEngine.Object[]).Length; ++i)
        {
            var texture = (loadedTextures as UnityEngine.Object[])[i] as UnityEngine.Texture;
            // GetRuntimeMemorySize returns bytes, which are summed as doubles so large totals do
            // not overflow an int.
            int textureMemSize = UnityEngine.Profiler.GetRuntimeMemorySize(texture);
            TotalTextureSize += textureMemSize;
            if (textureMemSize / 1024 / 1024 >= 1)
            {
                MUDebug.Log("Texture object " + texture.name + " using: " + textureMemSize / 1024 / 1024 + "M");
            }
        }
        MUDebug.Log("TotalTextureSize:" + TotalTextureSize / 1024.0 / 1024);

        //特效检测
        object mesh = UnityEngine.Resources.FindObjectsOfTypeAll<Mesh>();
        double totalMeshSize = 0;
        for (int i = 0; i < (mesh as UnityEngine.Object[]).Length; ++i)
        {
            var texture = (mesh as UnityEngine.Object[])[i] as UnityEngine.Mesh;
            int textureMemSize = UnityEngine.Profiler.GetRuntimeMemorySize(texture);
            totalMeshSize += textureMemSize;
        }
        MUDebug.Log("totalMeshSize:" + totalMeshSize / 1024 / 1024);

        //音频检测
        object audio = UnityEngine.Resources.FindObjectsOfTypeAll<AudioClip>();
        double totalAudioSize = 0;
        for (int i = 0; i < (audio as UnityEngine.Object[]).Length; ++i)
        {
            var texture = (audio as UnityEngine.Object[])[i] as UnityEngine.AudioClip;
            int textureMemSize = UnityEngine.Profiler.GetRuntimeMemorySize(texture);
            totalAudioSize += textureMemSize;
        }
        MUDebug.Log("totalAudioSize:" + totalAudioSize / 1024 / 1024);

        //动画检测
        object animation = UnityEngine.Resources.FindObjectsOfTypeAll<Animation>();
        double totalAnimationSize = 0;
        for (int i = 0; i < (animation as UnityEngine.Object[]).Length; ++i)
        {
            var texture = (animation as UnityEngine.Object[])[i] as UnityEngine.Animation;
            int textureMemSize = UnityEngine.Profiler.GetRuntimeMemorySize(texture);
            totalAnimationSize += textureMemSize;

        }
        MUDebug.Log("totalAnimationsSize:" + totalAnimationSize / 1024 / 1024);

        //材质球检测
        object material = UnityEngine.Resources.FindObjectsOfTypeAll<Material>();
        double totalMaterialSize = 0;
        for (int i = 0; i < (material as UnityEngine.Object[]).Length; ++i)
        {
            var texture = (material as UnityEngine.Object[])[i] as UnityEngine.Material;
            int textureMemSize = UnityEngine.Profiler.GetRuntimeMemorySize(texture);
            totalMaterialSize += textureMemSize;
        }
        MUDebug.Log("totalMaterialSize:" + totalMaterialSize / 1024 / 1024);

        // Collecting first means the Mono used size is measured after unreferenced objects are
        // freed.
        System.GC.Collect();
        MUDebug.Log("Mono used size" + UnityEngine.Profiler.GetMonoUsedSize() / 1024.0f / 1024 + "M");
        MUDebug.Log("Allocated Mono heap size" + UnityEngine.Profiler.GetMonoHeapSize() / 1024.0f / 1024 + "M");
    }

    /// <summary>
    /// Checks the first string of a chat command for a -qijizhilv token and caches three fields on
    /// FuLiPartLogic. Example: "-qijizhilv 5 a_b c_d" stores "5,a b,c d". At least four
    /// space-separated tokens are needed.
    /// </summary>
    public void TeShuChuLi(List<string> param)
    {
        if (param != null && param.Count > 0)
        {
            string[] msgs = param[0].Split(new char[]{ ' ' });
            if (msgs == null)
            {
                return;
            }
            if (msgs[0].Contains("-qijizhilv"))
            {
                FuLiPartLogic.cacheTravelTime = string.Format("{0},{1},{2}", msgs[1], msgs[2].Replace("_", " "), msgs[3].Replace("_", " "));
            }
        }
    }
    #endregion

    #region 接收媒体平台UI界面(for QQ only)
    /// <summary>
    /// Logs the outcome of the group message request. It stops with an error log on a null
    /// response, an error string or empty text; otherwise it decodes the JSON and treats "ret"
    /// equal to 0 as success and any other value as failure, logging the "msg" field.
    /// </summary>
    private static void GetFriendCallback(WWW www)
    {
        if (null == www)
        {
            MUDebug.LogError("群消息 www 为null");
            return;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            MUDebug.LogError("群消息www error ：" + www.error);
            return;
        }
        if (string.IsNullOrEmpty(www.text))
        {
            MUDebug.LogError("群消息www text 为null");
            return;
        }

        MUDebug.LogError("群消息www text 为" + www.text);
        Hashtable htt = MUJson.jsonDecode(www.text) as Hashtable;
        // The cast unboxes "ret" as an int, so the decoded value must be stored as an int.
        int iRet = (int)htt["ret"];
        if (0 == iRet)
        {
            MUDebug.LogError("群消息 发送成功");
        }
        else
        {
            MUDebug.LogError("群消息 发送失败：" + htt["msg"]);
            return;
        }
    }
    #endregion 
}
