using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.MainScreen
{
    // The main screen's stick and the daily activity, used in the world as a player uses them (InWorld), by a role
    // given what stubs/GameServer/seed.daily.json gives (task 1 at its target, copy 1 passed today) as it first begins.
    public class MainScreenTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public MainScreenTests(InWorld world)
        {
            m_World = world;
            world.Seed = new Seed
            {
                Goods = new List<Seed.SeedGoods> { new Seed.SeedGoods { GoodsID = 2001, GCount = 5 } },
                Tasks = new List<Seed.SeedTask> { new Seed.SeedTask { TaskID = 1, Val1 = 1 } },
                Copies = new CopyRecord.SeedPart { Passed = new List<int> { 1 } },
            };
            world.EnterWorld();
        }

        private Store.Role Role
        {
            get { return m_World.Store.Find(Global.Data.RoleID); }
        }

        private static int Held(int goodsID)
        {
            return (Global.Data.roleData.GoodsDataList ?? new List<Server.Data.GoodsData>()).Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        private static string Text(string path)
        {
            return ClickScript.Find(path).GetComponent<UILabel>().text;
        }

        private static void Press(string path)
        {
            GameObject go = ClickScript.Find(path);
            Assert.True(go != null, path + " shown");
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            FrameLoop.RunFrame();
        }

        // The daily activity lists its rows with what the role did today (a copy passed: row 2 at 1 of 1), no points
        // till a row's award is taken; the first chest below its 20 points shows its award and asks nothing; row 2's
        // award brings goods 3001 and its 20 points, and the chest is then claimed into the bag.
        [Fact]
        public void TheDailyActivityCountsTheDaysCopiesAndAChestIsClaimedIntoTheBagOnceItsPointsAreReached()
        {
            NewMeiRiHuoYueLogic daily = (NewMeiRiHuoYueLogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MeiRiHuoYue);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MeiRiHuoYue, true);
            Assert.True(RunUntil(() => ClickScript.Find("2002") != null));
            Assert.Equal("(1/1)", Text("76,0,0,2,2002/count"));
            Assert.Equal("0", Text("NowHuoYueLable"));
            int held2001 = Held(2001);
            int held3001 = Held(3001);

            Press("BtnBaoxiang_0");
            Assert.NotNull(ClickScript.Find("AwardPanel/CanNot"));
            Press("AwardPanel/Sprite");

            Press("2002");
            Assert.True(RunUntil(() => Held(3001) == held3001 + 1 && Text("NowHuoYueLable") == "20"));
            Assert.Equal("IsActive", daily.AwardGeted[0, 1]);

            Press("BtnBaoxiang_0");
            Assert.True(RunUntil(() => Held(2001) == held2001 + 2 && daily.AwardGeted[0, 1] == "IsGeted"));
            Assert.Equal(new[] { 1 }, Role.Daily.ChestsTaken);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MeiRiHuoYue, false);
        }

        // A finger pressed on the stick and pushed 20 pixels right puts its knob 15 of the UI's pixels right (the UI
        // camera converts without the UI root's scale); the leader runs right on the screen, which the camera on the
        // leader's object, pushed back and left alike, shows as +X -Y on the map; lifted, the leader stops in its cell.
        [Fact]
        public void TheStickDraggedRunsTheLeaderTheWayItIsPushedAndStopsItOnRelease()
        {
            GScene scene = m_World.EnterWorld();
            JoystickLogic stick = GameUIFrameLogic.GetInstance().m_JoystickLogic;
            GameObject knob = ClickScript.Find("MainuiJoystick/Joystick");
            Point from = scene.Leader.Coordinate;

            Vector3 at = UICamera.currentCamera.WorldToScreenPoint(knob.transform.position);
            UICamera.lastTouchPosition = new Vector2(at.x + 20f, at.y);
            UICamera.Notify(knob, "OnPress", true);
            Assert.True(Math.Abs(stick.position.x - 15f) < 0.01f && Math.Abs(stick.position.y) < 0.01f);
            Assert.True(RunUntil(() => scene.Leader.Coordinate.X - from.X >= 200 && from.Y - scene.Leader.Coordinate.Y >= 200, 5));
            Assert.Equal(GActions.Run, scene.Leader.Action);
            CameraController follow = GameObject.Find("Leader").GetComponent<CameraController>();
            Vector3 offset = Camera.main.transform.position - follow.transform.position;
            Assert.Equal(new Vector3(-follow.CamHeightPushleft, follow.CamHeight, -follow.CamHeightPushback), offset);

            UICamera.Notify(knob, "OnPress", false);
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID), 2));
            Point stopped = scene.Leader.Coordinate;
            Assert.Equal(new Point(50, 50), new Point(stopped.X % 100, stopped.Y % 100));
            for (int i = 0; i < 30; i++)
            {
                FrameLoop.RunFrame();
            }
            Assert.Equal(stopped, scene.Leader.Coordinate);
        }
    }
}
