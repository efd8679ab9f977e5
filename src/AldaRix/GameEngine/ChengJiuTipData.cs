/*
 * Holds one popup notice; a yunshiID below zero makes it an achievement notice, and zero or more a
 * fortune notice.
 */
using AldaRix.GameFramework.Logic;
using Server.Data;

namespace AldaRix.GameEngine
{
    public class ChengJiuTipData
    {
        public string Name;
        public string NewChengJiuContent;
        public string picUrl;
        public GoodsData data;
        public SystemWizardTypes type;
        public int yunshiID = -1;

        public ChengJiuTipData()
        {
        }
    }
}
