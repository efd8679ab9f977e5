/*
 * Protobuf property block holding CombatForce, four base stats with their LimitTime and TEMP
 * counterparts, PointsByLevelUp, and two int-keyed maps. The two lookup methods read those maps so
 * that callers get zero instead of a null dereference or a KeyNotFoundException when a map or key
 * is absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EquipPropsData
    {
        [ProtoMember(1)]
        public int CombatForce;
        [ProtoMember(2)]
        public double Constitution;
        [ProtoMember(3)]
        public double ConstitutionLimitTime;
        [ProtoMember(4)]
        public double Dexterity;
        [ProtoMember(5)]
        public double DexterityLimitTime;
        [ProtoMember(6)]
        public Dictionary<int, int> DicElementFruitUseNum;
        [ProtoMember(7)]
        public Dictionary<int, double> DicProperty;
        [ProtoMember(8)]
        public double Intelligence;
        [ProtoMember(9)]
        public double IntelligenceLimitTime;
        [ProtoMember(10)]
        public double PointsByLevelUp;
        [ProtoMember(11)]
        public double Strength;
        [ProtoMember(12)]
        public double StrengthLimitTime;
        [ProtoMember(13)]
        public double TEMPConstitution;
        [ProtoMember(14)]
        public double TEMPDexterity;
        [ProtoMember(15)]
        public double TEMPIntelligsence;
        [ProtoMember(16)]
        public double TEMPStrength;
        /// <summary>
        /// Returns the stored value for index, or 0.0 when DicProperty is null or lacks the key.
        /// For example, with {3: 12.5}, index 3 gives 12.5 and index 4 gives 0.0, so a missing key
        /// and a stored zero look the same.
        /// </summary>
        public double GetProperty(int index)
        {
            double value;
            return DicProperty != null && DicProperty.TryGetValue(index, out value) ? value : 0.0;
        }
        /// <summary>
        /// Applies the same pattern to DicElementFruitUseNum and returns 0 for a null map or an
        /// absent index.
        /// </summary>
        public int GeElementFruitUseNum(int index)
        {
            int value;
            return DicElementFruitUseNum != null && DicElementFruitUseNum.TryGetValue(index, out value) ? value : 0;
        }
    }
}
