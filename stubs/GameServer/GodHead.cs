// Stand-in for the game's servers: the god-head (Config/Divinity.xml's personalities, GodheadRefining.xml's steps and
// GodHeadAdvanced.xml's stages) and its awakening (ShenGeJueXing.xml, JueXingLevel(Cost).xml, JueXingTuPo.xml).
// - Refining (CMD_SHENGE_REFINING ShengeRefiningProto{roleid, type}: 2 gold, 3 and 1 diamonds) takes the step's LingLi
//   and its gold (Money1) or diamonds (UserMoney) and rolls each personality of the step's JinBiShuXing or
//   ZuanShiShuXing ("id,min,max,cap,force;...") within its bounds and below the step's cap of the personality's
//   points, kept unsaved: ShengeRefiningResult{errorCode 0,
//   mainID, props, refiningType}; saving (CMD_SHENGE_REFINING_SAVE roleID) adds them to the totals: 0:mainID.
//   The god-head's step (1 to begin with), totals and unsaved rolls are told as the role enters the map
//   (CMD_SHENGE_DATA: Data).
// - Advancing (CMD_SHENGE_ADVANCE roleID) needs the points to reach the stage's DivinityLimit and a next step, and takes
//   the stage's LingLi; each personality gains the points the stage's ShuXing gives it ("id,force,points;...", as the
//   client adds them on the answer): 0:level, else 9 (GodError_Next) or 8 (GodError_LingLi).
// - The awakening (CMD_SPR_GODHOODOPT type: 0 awaken, 1 level up, 2 break through) takes the row's gold and LingLi and
//   the goods it names (GoodSId) from the bag: type:0:stage:level with the goods changes, else type:error:stage:level.
//   Begin game gives the awakening (MyGHAData, once awakened) and the LingLi.
// - The awakening window's tick to use LingLi (CMD_SPR_KEEPCOSTLLSETTING 1 or 0) is kept: status:1 (ErrorSucess); begin
//   game gives it as the common value JueXingLingliOpen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GodHead : ICommandArea
    {
        // GodHead_ErrorCode: done, money short, LingLi short, no next.
        private const int Done = 0;
        private const int MoneyLack = (int)GodHead_ErrorCode.Equip_Awaken_MoneyLack;
        private const int LingLiLack = (int)GodHead_ErrorCode.GodError_LingLi;
        private const int NoNext = (int)GodHead_ErrorCode.GodError_Next;

        // The awakening's requests, and its ShenGeJueXingErrorCode answers by request: done, no such step (awakened
        // already, the stage's last level, no next stage), money or LingLi short, goods short.
        private const int Awaken = (int)ShenGeClientToServerType.JueXing;
        private const int AwakenLevelUp = (int)ShenGeClientToServerType.LevelUp;
        private const int AwakenBreak = (int)ShenGeClientToServerType.ShengJie;
        private const int AwakenDone = (int)ShenGeJueXingErrorCode.ErrorSucess;
        private static readonly int[] s_AwakenNoStep = { (int)ShenGeJueXingErrorCode.WakeUpInvalidGodHoodStage, (int)ShenGeJueXingErrorCode.LevUpMaxLev, (int)ShenGeJueXingErrorCode.StageUpInvalidLev };
        private static readonly int[] s_AwakenNoMoney = { (int)ShenGeJueXingErrorCode.WakeUpNoMoney, (int)ShenGeJueXingErrorCode.LevUpNoMoney, (int)ShenGeJueXingErrorCode.StageUpNoMoney };
        private static readonly int[] s_AwakenNoGoods = { (int)ShenGeJueXingErrorCode.WakeUpNoGoods, (int)ShenGeJueXingErrorCode.LevUpNoMoney, (int)ShenGeJueXingErrorCode.StageUpNoGoods };

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SHENGE_REFINING, Refine);
            table.Add(TCPGameServerCmds.CMD_SHENGE_REFINING_SAVE, Save);
            table.Add(TCPGameServerCmds.CMD_SHENGE_ADVANCE, Advance);
            table.Add(TCPGameServerCmds.CMD_SPR_GODHOODOPT, Awakening);
            table.Add(TCPGameServerCmds.CMD_SPR_KEEPCOSTLLSETTING, KeepLingLi);
        }

        private static void KeepLingLi(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            int status = request.IntField(0) > 0 ? 1 : 0;
            connection.Server.Store.Change(role, r => r.Growb.KeepLingLi = status);
            connection.Send(TCPGameServerCmds.CMD_SPR_KEEPCOSTLLSETTING, string.Join(":", status, AwakenDone));
        }

        /// <summary>
        /// The god-head's step: 1 until advanced, the first the personalities' grades (read from 1) have.
        /// </summary>
        private static int Level(Store.Role role)
        {
            return Math.Max(1, role.Growb.GodHeadLevel);
        }

        private static XElement Step(string file, int step)
        {
            return Growb.Rows(file).FirstOrDefault(r => Growb.Int(r, "Step") == step);
        }

        /// <summary>
        /// The god-head as the client's ShengeData reads it.
        /// </summary>
        public static ShengeData Data(Store store, Store.Role role)
        {
            return store.Read(role, r => new ShengeData { level = Level(r), mainID = GodHeadMain.Main(r), totalProps = new Dictionary<int, int>(r.Growb.GodHeadProps), noSaveProps = new Dictionary<int, int>(r.Growb.GodHeadUnsaved) });
        }

        private static void Refine(Connection connection, Request request)
        {
            ShengeRefiningProto ask = DataHelperEx.BytesToObject<ShengeRefiningProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.roleid, request) : null;
            if (role == null)
            {
                return;
            }
            bool gold = ask.type == (int)EGodHeadUpgradeType.EGold;
            ShengeRefiningResult answer = new ShengeRefiningResult { refiningType = ask.type, props = new Dictionary<int, int>() };
            connection.Server.Store.Change(role, r =>
            {
                XElement step = Step("GodheadRefining.xml", Level(r));
                int price = step != null ? Growb.Int(step, gold ? "JinBi" : "ZuanShi") : 0;
                if (step == null || r.Growb.LingLi < Growb.Int(step, "LingLi"))
                {
                    answer.errorCode = LingLiLack;
                    return;
                }
                if (gold ? r.Money1 < price : r.UserMoney < price)
                {
                    answer.errorCode = MoneyLack;
                    return;
                }
                r.Growb.LingLi -= Growb.Int(step, "LingLi");
                if (gold)
                {
                    r.Money1 -= price;
                }
                else
                {
                    Award.Take(r, (int)MoneyTypes.YuanBao, price);
                }
                foreach (string item in Growb.Text(step, gold ? "JinBiShuXing" : "ZuanShiShuXing").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    int[] parts = item.Split(',').Select(p => { int v; int.TryParse(p, out v); return v; }).ToArray();
                    int total;
                    if (parts.Length >= 5 && parts[2] >= parts[1])
                    {
                        r.Growb.GodHeadProps.TryGetValue(parts[0], out total);
                        answer.props[parts[0]] = Math.Max(0, Math.Min(RandomNumberGenerator.GetInt32(parts[1], parts[2] + 1), parts[3] - total));
                    }
                }
                r.Growb.GodHeadUnsaved = new Dictionary<int, int>(answer.props);
                answer.mainID = GodHeadMain.Main(r);
            });
            connection.SendProto(TCPGameServerCmds.CMD_SHENGE_REFINING, answer);
        }

        private static void Save(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            connection.Server.Store.Change(role, r =>
            {
                foreach (KeyValuePair<int, int> rolled in r.Growb.GodHeadUnsaved)
                {
                    int total;
                    r.Growb.GodHeadProps.TryGetValue(rolled.Key, out total);
                    r.Growb.GodHeadProps[rolled.Key] = total + rolled.Value;
                }
                r.Growb.GodHeadUnsaved.Clear();
            });
            connection.Send(TCPGameServerCmds.CMD_SHENGE_REFINING_SAVE, Done + ":" + connection.Server.Store.Read(role, GodHeadMain.Main));
        }

        private static void Advance(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int result = Done;
            connection.Server.Store.Change(role, r =>
            {
                XElement stage = Step("GodHeadAdvanced.xml", Level(r));
                if (stage == null || Step("GodheadRefining.xml", Level(r) + 1) == null || r.Growb.GodHeadProps.Values.Sum() < Growb.Int(stage, "DivinityLimit"))
                {
                    result = NoNext;
                    return;
                }
                if (r.Growb.LingLi < Growb.Int(stage, "LingLi"))
                {
                    result = LingLiLack;
                    return;
                }
                r.Growb.LingLi -= Growb.Int(stage, "LingLi");
                foreach (string item in Growb.Text(stage, "ShuXing").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = item.Split(',');
                    int id, added, total;
                    if (parts.Length >= 3 && int.TryParse(parts[0], out id) && int.TryParse(parts[2], out added))
                    {
                        r.Growb.GodHeadProps.TryGetValue(id, out total);
                        r.Growb.GodHeadProps[id] = total + added;
                    }
                }
                r.Growb.GodHeadLevel = Level(r) + 1;
            });
            connection.Send(TCPGameServerCmds.CMD_SHENGE_ADVANCE, result + ":" + Level(role));
        }

        /// <summary>
        /// The awakening's row for the request at the role's stage and level: its gold, LingLi and goods.
        /// </summary>
        private static XElement AwakeningRow(Store.Role role, int type)
        {
            Growb g = role.Growb;
            switch (type)
            {
                case Awaken:
                    return g.AwakenStage == 0 ? Growb.Rows("Config/ShenGeJueXing.xml").FirstOrDefault() : null;
                case AwakenLevelUp:
                    XElement level = Growb.Rows("Config/JueXingLevel.xml").FirstOrDefault(r => Growb.Int(r, "JieShu") == g.AwakenStage);
                    return level != null && g.AwakenLevel < Growb.Int(level, "MaxLevel") ? Growb.Rows("Config/JueXingLevelCost.xml").FirstOrDefault(r => Growb.Int(r, "JieShu") == g.AwakenStage && Growb.Int(r, "Level") == g.AwakenLevel) : null;
                case AwakenBreak:
                    return Growb.Rows("Config/JueXingLevel.xml").Any(r => Growb.Int(r, "JieShu") == g.AwakenStage + 1) ? Growb.Rows("Config/JueXingTuPo.xml").FirstOrDefault(r => Growb.Int(r, "JieShu") == g.AwakenStage) : null;
            }
            return null;
        }

        private static void Awakening(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            int type = Math.Clamp(request.IntField(0), Awaken, AwakenBreak);
            int result = AwakenDone;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                XElement row = AwakeningRow(r, type);
                if (row == null)
                {
                    result = s_AwakenNoStep[type];
                    return;
                }
                if (r.Money1 < Growb.Int(row, "JinBi") || r.Growb.LingLi < Growb.Int(row, "LingLi"))
                {
                    result = s_AwakenNoMoney[type];
                    return;
                }
                changes = Growth.Take(r, Growth.Costs(Growb.Text(row, "GoodSId")));
                if (changes == null)
                {
                    result = s_AwakenNoGoods[type];
                    return;
                }
                r.Money1 -= Growb.Int(row, "JinBi");
                r.Growb.LingLi -= Growb.Int(row, "LingLi");
                if (type == Awaken)
                {
                    r.Growb.AwakenStage = 1;
                    r.Growb.AwakenLevel = 1;
                }
                else if (type == AwakenLevelUp)
                {
                    r.Growb.AwakenLevel++;
                }
                else
                {
                    r.Growb.AwakenStage++;
                    r.Growb.AwakenLevel = 1;
                }
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_GODHOODOPT, string.Join(":", type, result, role.Growb.AwakenStage, role.Growb.AwakenLevel));
        }
    }
}
