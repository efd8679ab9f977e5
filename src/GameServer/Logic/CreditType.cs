/*
 * Represents one credit type read from config. RelationLevels maps other type ids to a relation
 * level, and DefaultLevel answers for ids that are missing or for a null type.
 */
using System.Collections.Generic;

namespace GameServer.Logic
{
    public class CreditType
    {
        public static readonly int NullID = 0;

        public int ID;
        public string Name;
        public CreditLevelID DefaultLevel;
        
        public bool IsPlayerType;
        public bool IsPKType;

        public Dictionary<int, CreditLevelID> RelationLevels=new Dictionary<int,CreditLevelID>();

        public CreditType(CreditTypesVO item)
        {
            this.ID = item.ID;
            this.Name = item.Name;
            this.DefaultLevel = (CreditLevelID)item.DefaultLevel;
            this.IsPlayerType = item.IsPlayerType;
            this.IsPKType = item.IsPKType;
            // This self-entry makes a type friendly to itself unless a relation row overrides it.
            this.RelationLevels[this.ID] = CreditLevelID.Friend;
        }

        public CreditLevelID GetRelationLevel(CreditType creditType)
        {
            if (creditType == null)
            {
                return DefaultLevel;
            }
            return GetRelationLevel(creditType.ID);
        }
        /// <summary>
        /// Example: with RelationLevels {5: Friend, 9: Hostile} and DefaultLevel Neutral, id 9
        /// gives Hostile and id 12 gives Neutral.
        /// </summary>
        public CreditLevelID GetRelationLevel(int creditID)
        {
            if (RelationLevels.ContainsKey(creditID))
            {
                return RelationLevels[creditID];
            }
            return DefaultLevel;
        }
    }
}
