// Stand-in for the game's servers: what their database keeps of a role's bounty tasks (a part of the role's record in
// the store, Store.Role.Bounty, answered by Tasks.cs): the tasks dealt to it, the takes left and when the last take
// was used, the free refreshes used on a day.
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
        /// The day (days since 1970) of FreeUsed, the free refreshes used that day.
        /// </summary>
        public int FreeDay { get; set; }

        public int FreeUsed { get; set; }
    }
}
