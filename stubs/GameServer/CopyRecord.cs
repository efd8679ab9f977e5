// Stand-in for the game's servers: what their database keeps of a role in the achievements, copies, towers, bosses,
// arenas and battle activities (a part of the role's record in the store, Store.Role.Copies), and what a run's seed
// file gives of it (--seed, its "Copies" part).
using System.Collections.Generic;

namespace ServerStandIn
{
    public sealed class CopyRecord
    {
        /// <summary>
        /// The achievements whose award the role has claimed (ChengJiu.Xml ChengJiuID).
        /// </summary>
        public List<int> ChengJiuClaimed { get; set; } = new List<int>();

        public sealed class SeedPart
        {
            /// <summary>
            /// Gives the role what the part names, under the store's lock.
            /// </summary>
            public void Give(Store.Role role)
            {
            }
        }
    }
}
