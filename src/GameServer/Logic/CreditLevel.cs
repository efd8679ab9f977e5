/*
 * Describes one credit level band: an id, a name and a half-open value range. Its static helpers
 * classify CreditLevelID values as enemy, friend or neutral, and Character uses the id overloads
 * when it judges relations.
 */
using AldaRix.GameEngine;

namespace GameServer.Logic
{
    public class CreditLevel
    {
        public CreditLevelID nLevelId;
        public string strLevelName;
        public int nMinValue;
        public int nMaxValue;
        public override string ToString()
        {
            return nLevelId.ToString();
        }

        #region Public Properties
        public string Name
        {
            get { return strLevelName; }
        }
        #endregion

        #region Public Methods
        public bool IsInLevel(int nValue)
        {
            // The range is half-open. Example: min 0 and max 100 include 0 and 99 but not 100.
            return ((nValue >= nMinValue) && (nValue < nMaxValue));
        }

        #endregion
        #region Static Methods

        public static bool IsEnemy(CreditLevel pLevel)
        {
            // A null level is neither enemy nor neutral.
            if (pLevel == null)
                return false;

            return IsEnemy(pLevel.nLevelId);
        }
        public static bool IsEnemy(CreditLevelID nLevelId)
        {
            return nLevelId == CreditLevelID.Hostile;
        }

        public bool IsEnemy()
        {
            return IsEnemy(nLevelId);
        }

        public static bool IsFriend(CreditLevelID nLevelId)
        {
            // Friendship is a numeric comparison, so every id whose value is at or above Friend
            // counts as friendly, and the enum order matters.
            return (int)nLevelId >= (int)CreditLevelID.Friend;
        }
        public bool IsFriend()
        {
            return IsFriend(nLevelId);
        }


        public static bool IsNeutral(CreditLevel pLevel)
        {
            if (pLevel == null)
                return false;

            return IsNeutral(pLevel.nLevelId);
        }
        public static bool IsNeutral(CreditLevelID nLevelId)
        {
            return nLevelId == CreditLevelID.Neutral;
        }
        public bool IsNeutral()
        {
            return IsNeutral(nLevelId);
        }
        #endregion
    }
}
