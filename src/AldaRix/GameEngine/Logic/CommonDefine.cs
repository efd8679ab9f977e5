namespace AldaRix.GameEngine.Logic
{
    public static class CommonDefine
    {
        /// <summary>
        /// XingHen table types: 1 constellation, 2 element, 3 quality.
        /// </summary>
        public const int XINGHEN_TYPE_VO_OF_XINGZUO = 1;
        public const int XINGHEN_TYPE_VO_OF_ELEMENT = 2;
        public const int XINGHEN_TYPE_VO_OF_PINZHI = 3;

        /// <summary>
        /// Bag slots of the equipped pets; the fighting pet sits in the first.
        /// </summary>
        public enum PetEquitPosType
        {
            EQUIP_FIGHT = 0,
        }
    }
}
