/*
 * Protobuf page state: sign-up flag, own and other team win streaks, other team level and name,
 * Result, the player's JiFen and Rand, an isFinish flag, overTime and states.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattlePageInfo
    {
        [ProtoMember(1)]
        public bool FightTeamIsSignUp;
        [ProtoMember(2)]
        public int OtherTeamContinuWinSize;
        [ProtoMember(3)]
        public int OtherTeamLevel;
        [ProtoMember(4)]
        public string OtherTeamName;
        [ProtoMember(5)]
        public int Result;
        [ProtoMember(6)]
        public int TeamContinuWinSize;
        [ProtoMember(7)]
        public int ThisPlayerJiFen;
        [ProtoMember(8)]
        public int ThisPlayerRand;
        [ProtoMember(9)]
        public bool isFinish;
        [ProtoMember(10)]
        public int overTime;
        [ProtoMember(11)]
        public int states;
    }
}
