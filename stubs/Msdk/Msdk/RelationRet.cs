// Stand-in for the MSDK: the answer to a relation query, the player (type 0) or the friends.
using System.Collections.Generic;

namespace Msdk
{
    public class RelationRet
    {
        public int flag;

        public int platform;

        public int type;

        public List<PersonInfo> persons = new List<PersonInfo>();
    }
}
