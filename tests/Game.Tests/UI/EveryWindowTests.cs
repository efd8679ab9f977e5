using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Every window the framework registers (GameUIFrameLogic.Init), opened in the world in turn as the game's openers
    // open them (TMUITool.UI), shown for some frames and closed again.
    public class EveryWindowTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public EveryWindowTests(InWorld world)
        {
            m_World = world;
        }

        // Windows nothing in the code opens (README, "Windows that nothing in the code opens") and that cannot open
        // without what only an opener would give them; left out.
        private static readonly E_UIWindows_Type[] NoOpener =
        {
            // The archangel box: shows, for the box goods an opener would pass (a GoodVO), the box table's rows by type
            // (ArchangelBoxVO); no caller passes one and no row names a box.
            E_UIWindows_Type.E_UIWindow_ArchangelBox,
            // The enchanting window: shows the equipment an opener would give it (EquipFuMoLogic.SetCurEquip), which
            // nothing calls.
            E_UIWindows_Type.E_UIWindows_FuMO,
            // The daily charge's rebate: shows its tab of the server's activity tab list (ActivityTabData.GetDataByUIID(730)),
            // which the stand-in's settings do not list.
            E_UIWindows_Type.E_UIWindows_DailyChargeRebate,
            // The photo mode: named only by its closing (TakePhotoUILogic.ForceClose); its display drives the camera of
            // the map's scene (the "scene" object and its PlayerCamera), which comes with the map's engine scene.
            E_UIWindows_Type.E_UIWindows_TakePhoto,
        };

        // The windows of the login path that leave the world (a connection of their own, the role list), opened last.
        private static readonly E_UIWindows_Type[] LeaveTheWorld = { E_UIWindows_Type.E_UIWindows_RoleManagerUI };

        // What the code's openers do before they open the windows that need it, and the param they pass: the server's
        // answer they open on, taken as the game takes it (its handler, or the field its handler fills), then the param.
        // Each sets what it needs through Set, which is undone once the window has closed.
        private static readonly Dictionary<E_UIWindows_Type, Func<List<Action>, object>> Openers = new Dictionary<E_UIWindows_Type, Func<List<Action>, object>>
        {
            { E_UIWindows_Type.E_UIWindows_RedBagRecordUI, undo => 0 },     // the red envelope window's record tab (RedBagUILogic.cs:340)
            { E_UIWindows_Type.E_UIWindows_RedBagSendUI, undo => "0" },     // and its send tab (RedBagUILogic.cs:330)
            // A look at a player (TCPGame.SpriteOtherInfo, CMD_SPR_OTHER_INFO) is answered with the role's data, which
            // the other role's windows read from Super.GData.OtherRoleData; no handler of the client takes that answer
            // yet, so the role looked at is set as it would, here the leader's own data.
            { E_UIWindows_Type.E_UIWindows_OtherRole, undo =>
                {
                    // Its properties too, which the opener gives the window before it opens it (OtherRoleUILogic.InitData).
                    EquipPropsData was = OtherRoleUILogic.equipPropsData;
                    ((OtherRoleUILogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_OtherRole)).InitData(new EquipPropsData { DicProperty = new Dictionary<int, double>(), DicElementFruitUseNum = new Dictionary<int, int>() });
                    undo.Add(() => OtherRoleUILogic.equipPropsData = was);
                    return LookAt(undo);
                }
            },
            { E_UIWindows_Type.E_UIWindows_OtherMeiLanZhiShu, undo => LookAt(undo) },
            { E_UIWindows_Type.E_UIWindows_OtherMoHunJueXing, undo => LookAt(undo) },
            // The pet combination list's icon (ZuHePetItem): the pet's goods id, given the window before it opens.
            { E_UIWindows_Type.E_UIWIndow_JingLin_Detail, undo =>
                {
                    ((PetDetailUILogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndow_JingLin_Detail)).curGoodsId = 1001;
                    return null;
                }
            },
            // The pet ranking's look at a role (RankPetUILogic.RequestLookOther): the role's pet as its goods.
            { E_UIWindows_Type.E_UIWindows_OtherPet, undo => new RankPetData { petCombat = "0", petGoodsID = 1001, petLevel = 1, petData = new GoodsData { Id = 1, GoodsID = 1001, GCount = 1 } } },
            // The mount ranking's look at a role (RankMountUILogic.RequestLookOther): its gems as the other role's data,
            // the mount's own goods in the param.
            { E_UIWindows_Type.E_UIWindows_Rank_OtherMount, undo =>
                {
                    Set(undo, () => Super.GData.OtherRoleData, v => Super.GData.OtherRoleData = v, new RoleData { UsingGemGoodsList = new List<GoodsData>() });
                    return new RankMountOtherData { combat = "0", MountID = 1, level = 1, UsingSkinID = 0, mountUsingGoodsDataList = new Dictionary<long, GoodsData>() };
                }
            },
            // The ranking's answer of the mo neng fortress (MoNengYaoSaiLogic.HandleMonengRank): the list, then the window.
            { E_UIWindows_Type.E_UIWindows_MoNengRank, undo =>
                {
                    ((MoNengYaoSaiRankLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MoNengRank)).SetData(new List<AngelTempleRankMini>());
                    return null;
                }
            },
            // The battle's answers the info window shows (HuanYingSiYuanManager.RespondBattleInfo, RespondSelfBattleInfo).
            { E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo, undo =>
                {
                    HuanYingSiYuanManager.RespondBattleInfo(Answer(new HYSYCopyBattleInfo()));
                    HuanYingSiYuanManager.RespondSelfBattleInfo(Answer(new HYSYSelfBattleInfo { MySide = 1 }));
                    return null;
                }
            },
            // The copy team the ready check is for (CMD_SPR_NEW_TEAM_DATA, as the stand-in answers a team made): the
            // leader alone.
            { E_UIWindows_Type.E_UIWindows_TeamNewReady, undo =>
                {
                    RoleData role = Global.Data.roleData;
                    CopyTeamMemberData leader = new CopyTeamMemberData { RoleID = role.RoleID, RoleName = role.RoleName, Level = role.Level, Occupation = role.Occupation };
                    Set(undo, () => Global.Data.CurrentCopyTeamData, v => Global.Data.CurrentCopyTeamData = v, new CopyTeamData { TeamID = 1, LeaderRoleID = role.RoleID, MemberCount = 1, TeamRoles = new List<CopyTeamMemberData> { leader } });
                    return null;
                }
            },
            // The team quiz's question (BangHuiDaTiData, the answer to CMD_SPR_BANGHUI_DATI_REQUEST) that the window
            // reads from Global.Data.DaTiData; no handler of the client fills that field yet, so it is set here.
            { E_UIWindows_Type.E_UIWindows_FightTeamAnswer, undo =>
                {
                    Set(undo, () => Global.Data.DaTiData, v => Global.Data.DaTiData = v, new BangHuiDaTiData { CurQuestion = 1, TotalQuestion = 1, QuestionID = 1 });
                    return null;
                }
            },
            // A fight attribute of the god-head awakening (ShenGeJueXingTuPoSuccess: the RoleTipVO of the attribute's id,
            // ShenGeJueXing's FightShuXing 1).
            { E_UIWindows_Type.E_UIWindows_ShenGeJueXingSkillTipUI, undo => ConfigVO<RoleTipVO>.Instance.GetData(1) },
            // The returning players' activity's tabs (MActivityTabItem, the server's activity tab list), each window
            // opened with its own tab.
            { E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI, undo => Tab(E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI) },
            { E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI, undo => Tab(E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI) },
            { E_UIWindows_Type.E_UIWindows_MoJianShiGuiLai, undo => Tab(E_UIWindows_Type.E_UIWindows_MoJianShiGuiLai) },
            // The wedding's booking, which opens from the marriage page once the role's marriage (MarriageData, single
            // here; MarrySystemUIManager is internal) is loaded: its opening ask's answer reads it.
            { E_UIWindows_Type.E_UIWindows_WeddingParty, undo =>
                {
                    Type marriage = typeof(SelroRel).Assembly.GetType("MarrySystemUIManager");
                    marriage.GetMethod("CMD_SPR_MARRY_UPDATE").Invoke(null, new object[] { Answer(new MarriageData { byMarrytype = -1 }) });
                    undo.Add(() => marriage.GetMethod("ResetMarryData").Invoke(null, null));
                    return null;
                }
            },
        };

        // A window whose own Close throws (on what its failed opening left unset) is closed as the framework closes any
        // window (SelroRel.Close, called as the base), so it is not left open when the game goes back to the login.
        private static void CloseAsTheFrameworkDoes(SelroRel window)
        {
            IntPtr close = typeof(SelroRel).GetMethod("Close", Type.EmptyTypes).MethodHandle.GetFunctionPointer();
            try
            {
                ((Action)Activator.CreateInstance(typeof(Action), window, close))();
                FrameLoop.RunFrame();
            }
            catch (Exception)
            {
                // What the base close meets of the half-made window is the window's own failure, already listed.
            }
        }

        private static void Set<T>(List<Action> undo, Func<T> get, Action<T> set, T value)
        {
            T was = get();
            set(value);
            undo.Add(() => set(was));
        }

        private static RoleData LookAt(List<Action> undo)
        {
            Set(undo, () => Super.GData.OtherRoleData, v => Super.GData.OtherRoleData = v, Global.Data.roleData);
            return null;
        }

        private static MUSocketConnectEventArgs Answer<T>(T data)
        {
            byte[] bytes = DataHelperEx.ObjectToBytes(data);
            return new MUSocketConnectEventArgs { bytesData = bytes };
        }

        private static MActivityTabItem Tab(E_UIWindows_Type type)
        {
            return new MActivityTabItem { ActID = (int)type, UIID = (int)type, Name = type.ToString(), FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(7), Param = string.Empty, StringParam = string.Empty };
        }

        private static List<E_UIWindows_Type> RegisteredWindows()
        {
            IDictionary registered = (IDictionary)typeof(GameUIFrameLogic).GetField("UIDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameUIFrameLogic.GetInstance());
            List<E_UIWindows_Type> types = new List<E_UIWindows_Type>();
            foreach (int key in registered.Keys)
            {
                types.Add((E_UIWindows_Type)key);
            }
            types.Sort();
            types.RemoveAll(t => Array.IndexOf(NoOpener, t) >= 0);
            foreach (E_UIWindows_Type last in LeaveTheWorld)
            {
                types.Remove(last);
                types.Add(last);
            }
            return types;
        }

        [Fact]
        public void EveryRegisteredWindowOpensInTheWorldAndShowsWithoutThrowing()
        {
            m_World.EnterWorld();
            List<string> failed = new List<string>();
            TextWriter err = Console.Error;
            List<E_UIWindows_Type> all = RegisteredWindows();
            foreach (E_UIWindows_Type type in all)
            {
                // What the opening and the frames of its first display throw, or the engine logs from a frame.
                StringWriter log = new StringWriter();
                Console.SetError(log);
                string thrown = null;
                List<Action> undo = new List<Action>();
                // A window the world shows already (the main screen and what stands on it) opened with the world: it is
                // left as it was found.
                SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(type);
                if (type == E_UIWindows_Type.E_UIWindows_MainUI)
                {
                    // The main screen the world shows is the frame's own (m_MainUILogic), not the registered one.
                    window = GameUIFrameLogic.GetInstance().m_MainUILogic;
                }
                if (window != null && window.isOpen())
                {
                    Console.SetError(err);
                    continue;
                }
                try
                {
                    Func<List<Action>, object> opener;
                    object param = Openers.TryGetValue(type, out opener) ? opener(undo) : null;
                    TMUITool.UI(type, true, false, true, true, param);
                    LoadingMapUILogic loading = GameUIFrameLogic.GetInstance().GetUIInstanceByType(type) as LoadingMapUILogic;
                    if (loading != null)
                    {
                        // As its opener sets it right after opening it (TMUITool.RoleManagerOpenLoadingUIMap): the map
                        // the role is on, entered from the role list.
                        loading.MapCode = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
                        loading.LoadType = 2;
                    }
                    for (int i = 0; i < 10; i++)
                    {
                        FrameLoop.RunFrame();
                    }
                }
                catch (Exception e)
                {
                    thrown = e.GetType().Name + ": " + e.Message + " " + e.StackTrace;
                }
                try
                {
                    TMUITool.UI(type, false);
                    FrameLoop.RunFrame();
                }
                catch (Exception e)
                {
                    thrown = thrown ?? "on closing, " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace;
                    CloseAsTheFrameworkDoes(GameUIFrameLogic.GetInstance().GetUIInstanceByType(type));
                }
                undo.ForEach(a => a());
                Console.SetError(err);
                string logged = log.ToString();
                int at = logged.IndexOf("Exception: ", StringComparison.Ordinal);
                if (thrown == null && at >= 0)
                {
                    thrown = logged.Substring(at);
                }
                if (thrown != null)
                {
                    failed.Add(type + " - " + thrown.Substring(0, Math.Min(thrown.Length, 1200)).Replace(Environment.NewLine, " | "));
                }
            }
            Assert.True(failed.Count == 0, failed.Count + " windows throw:" + Environment.NewLine + string.Join(Environment.NewLine, failed));
        }
    }
}
