using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The activity hub lists a card for each team of its tab (the trial tower, the devil square, the blood castle);
        // the devil square's and the blood castle's cards open their windows, whose enter buttons carry the role into
        // their copies (maps 45300 and 10011), passed when their monster is killed.
        [Fact]
        public void TheHubsCardsOpenTheDevilSquareAndTheBloodCastleWhichAreEntered()
        {
            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("LeftTopGrid/ActivityTab6001") != null && Shown("RightGrid/ActivityTab10001") != null && Shown("RightGrid/ActivityTab10011") != null));

            Press("ActivityTab10001/ItemCollider");
            ActivityDevilSquareUILogic devil = Window<ActivityDevilSquareUILogic>(E_UIWindows_Type.E_UIWindows_EMoGuangChang);
            Assert.True(RunUntil(() => devil.isOpen() && devil.isUILoadFinish));
            RunUntil(() => false, 1);
            Press("BtnEnter");
            Assert.True(RunUntil(() => OnMap(45300)));
            Assert.Equal(45300, Role.Copies.InCopy);
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));

            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("ActivityTab10011/ItemCollider") != null));
            Press("ActivityTab10011/ItemCollider");
            BloodCastleActivityUILogic castle = Window<BloodCastleActivityUILogic>(E_UIWindows_Type.E_UIWindows_YongZheZhiLu);
            Assert.True(RunUntil(() => castle.isOpen() && castle.isUILoadFinish));
            RunUntil(() => false, 1);
            Press("BtnEnter");
            Assert.True(RunUntil(() => OnMap(10011)));
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Global.GetFuBenData(10011).FinishNum);
        }

        // The illusion temple's ranking panel (its store button) draws each ranking the servers answer: after a
        // shorter list, a longer one shows every one of its rows again.
        [Fact]
        public void TheIllusionTemplesRankingShowsEveryRowOfALongerListAfterAShorterOne()
        {
            Open<ActivityHYSYUILogic>(E_UIWindows_Type.E_UIWindow_ActivityHYSY);
            Press("ActivityHuanyingsiyuan/BtnStore");
            Assert.True(RunUntil(() => Shown("ActivityPanel/HuanYingSiYuanRankUI") != null));

            foreach (int count in new[] { 3, 1, 3 })
            {
                List<HYSYRankItemData> rows = new List<HYSYRankItemData>();
                for (int i = 1; i <= count; i++)
                {
                    rows.Add(new HYSYRankItemData { RoleID = 900000 + i, RoleName = "R" + i, MaxMultiKill = "10" });
                }
                byte[] bytes = DataHelperEx.ObjectToBytes(new HYSYRankData { RankItems = rows });
                HuanYingSiYuanManager.RespondRankInfo(new AldaRix.GameEngine.Network.MUSocketConnectEventArgs { bytesData = bytes });
                FrameLoop.RunFrame();
            }

            Transform list = Shown("HaveRank/ScrollView/listBox").transform;
            string[] shown = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i)).Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<HuanYingSiYuanRankItem>().RoleNameLb.text).ToArray();
            Assert.Equal(new[] { "R1", "R2", "R3" }, shown);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_ActivityHYSY, false);
        }
    }
}
