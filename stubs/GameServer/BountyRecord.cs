// Stand-in for the game's servers: what their database keeps of a role's bounty tasks (a part of the role's record in
// the store, Store.Role.Bounty, answered by Tasks.cs and AbyssBounty.cs): the tasks dealt to it, the takes left and
// when the last take was used, the free refreshes used on a day; the abyss bounty's tasks and its counts of the day.
using System.Collections.Generic;

namespace ServerStandIn
{
    public sealed class BountyRecord
    {
        /// <summary>
        /// A bounty task dealt to the role (Config/XuanShangTask.Xml ID): taken (AddTime, ms), its kills, done, its award
        /// claimed, the role asked to help and the one helping.
        /// </summary>
        public sealed class Bounty
        {
            public int TaskId { get; set; }

            public bool Taken { get; set; }

            public long AddTime { get; set; }

            public int Val1 { get; set; }

            public bool Done { get; set; }

            public bool Claimed { get; set; }

            public int InvitedId { get; set; }

            public int BuddyId { get; set; }

            public string BuddyName { get; set; }
        }

        public List<Bounty> Tasks { get; set; } = new List<Bounty>();

        /// <summary>
        /// The takes left, and when (ms) the first of those used was used: one comes back an interval after it.
        /// </summary>
        public int Takes { get; set; } = ServerStandIn.Tasks.BountyTakes;

        public long TakeTime { get; set; }

        /// <summary>
        /// The day (CopyBegin.Now's days) of FreeUsed, the free refreshes used that day.
        /// </summary>
        public int FreeDay { get; set; }

        public int FreeUsed { get; set; }

        /// <summary>
        /// An abyss bounty task offered to the role (a Config/Tasks.xml row of the class ShenYuanShangJin): its DbID (the
        /// role's task's once taken) and state (0 offered, 1 taken, 2 done).
        /// </summary>
        public sealed class Abyss
        {
            public int DbID { get; set; }

            public int TaskID { get; set; }

            public int State { get; set; }
        }

        public List<Abyss> AbyssTasks { get; set; } = new List<Abyss>();

        /// <summary>
        /// The day (days since 1970) of the abyss tasks finished and the abyss list's refreshes counted.
        /// </summary>
        public int AbyssDay { get; set; }

        public int AbyssFinished { get; set; }

        public int AbyssRefreshes { get; set; }
    }
}
