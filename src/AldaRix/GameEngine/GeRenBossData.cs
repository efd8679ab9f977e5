/*
 * Plain data holder whose public fields group a boss record, a monster record, reward text, map
 * code and open flag.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    public class GeRenBossData
    {
        public GeRenBossVO data;
        public string rewardGoods;
        public int ZhanLi;
        public bool isOpen;
        public string mypingFen;
        public MonsterVO bossData;
        public int mapCode;
        public string CopyName;
    }
}
