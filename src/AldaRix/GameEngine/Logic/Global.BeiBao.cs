/*
 * Works out the cost of opening more grids in the bag, the portable bag and the CangKu stores, and
 * moves goods between the bag and the portable bag. Bag costs come from the OpenBagGridCost ranges
 * that InitBagParams reads; until it runs, every grid costs OneBagGridYuanBao. Store costs come
 * from the BagSystemVO row of BeiBaoLogic.CurIndex. Online time lowers both totals, at
 * OnlineSecsPerGridYuanBao or Time_Parameter seconds per unit.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        #region 背包、随身仓库、仓库的格子

        /// <summary>
        /// 随身仓库物品的位置(Site)
        /// </summary>
        public const int PortableBagSite = -1000;

        /// <summary>
        /// 在线时每多少秒抵一个开背包、随身仓库格子的元宝
        /// </summary>
        private const int OnlineSecsPerGridYuanBao = 300;

        /// <summary>
        /// 读取开第n格所花的元宝：系统参数 OpenBagGridCost，
        /// 格式与仓库表的 UnlockBagFGridDiamond 相同："起始格,结束格,这段格子共花元宝|..."
        /// </summary>
        public static void InitBagParams()
        {
            // Cleared first so that a second call replaces the ranges instead of adding
            // duplicates.
            OpenBagGridCost.Clear();
            Dictionary<int, int[]> items = ConfigSystemParam.GetSystemParamIntDictByName("OpenBagGridCost");
            for (int i = 0; i < items.Count; i++)
            {
                int[] fields = items[i];
                // Rows with fewer than three numbers are skipped, and numbers past the third are
                // ignored.
                if (fields.Length < 3)
                {
                    continue;
                }
                OpenBagGridCost.Add(new int[] { fields[0], fields[1], fields[2] });
            }
        }

        /// <summary>
        /// 开第gridNum格所需元宝：落在哪一段就是那一段的元宝平分到每格，没有配置时为 OneBagGridYuanBao
        /// </summary>
        public static int GetOneBagGridExtendNeedYuanBao(int gridNum)
        {
            for (int i = 0; i < OpenBagGridCost.Count; i++)
            {
                int[] cost = OpenBagGridCost[i];
                // Ends are inclusive and the first matching range wins; a match means end is at or
                // above start, so the divisor is at least 1.
                if (gridNum >= cost[0] && gridNum <= cost[1])
                {
                    // The range cost is split evenly by integer division: grids 10 to 19 costing
                    // 105 give 105 / 10 = 10 each.
                    return cost[2] / (cost[1] - cost[0] + 1);
                }
            }
            return OneBagGridYuanBao;
        }

        /// <summary>
        /// 再开addNum格所需元宝，减去在线时间已抵掉的元宝(可能为负)；mode 为 CangKu 时从随身仓库已开的格子数往后算，
        /// 否则从背包的
        /// </summary>
        public static int GetExtBagGridNeedYuanBao(int addNum, int onlineExtTime, BaoGuoMode mode = BaoGuoMode.BackPack)
        {
            int openedNum = mode == BaoGuoMode.CangKu ? Data.roleData.MyPortableBagData.ExtGridNum : Data.roleData.BagNum;
            int needYuanBao = 0;
            // Grids are priced after those already open: with 40 open and addNum 3, grids 41, 42
            // and 43 are priced.
            for (int i = 1; i <= addNum; i++)
            {
                needYuanBao += GetOneBagGridExtendNeedYuanBao(openedNum + i);
            }
            // Only whole units come off: 650 online seconds take off 650 / 300 = 2.
            return needYuanBao - onlineExtTime / OnlineSecsPerGridYuanBao;
        }

        /// <summary>
        /// 当前仓库(BeiBaoLogic.CurIndex)的仓库表数据和已开格子数据
        /// </summary>
        private static bool GetCurCangKu(out BagSystemVO bagVO, out BagGridData bagGrid)
        {
            bagVO = BagSystemVO.GetDataByID(BeiBaoLogic.CurIndex);
            bagGrid = Data.roleData.GetCangKuByID(BeiBaoLogic.CurIndex);
            // Both the config row and the role's grid data must exist; otherwise the callers
            // return 0.
            return bagVO != null && bagGrid != null;
        }

        /// <summary>
        /// 当前仓库再开addNum格所需元宝，减去在线时间已抵掉的元宝(每元宝抵 Time_Parameter 秒，可能为负)
        /// </summary>
        public static int GetCangKuBagGridNeedYuanBao(int addNum, int onlineExtTime)
        {
            BagSystemVO bagVO;
            BagGridData bagGrid;
            if (!GetCurCangKu(out bagVO, out bagGrid))
            {
                return 0;
            }
            int needYuanBao = 0;
            for (int i = 1; i <= addNum; i++)
            {
                // Priced from the store's current m_size onward, with one GetDiamond call per new
                // grid.
                needYuanBao += bagVO.GetDiamond(bagGrid.m_size + i);
            }
            // A Time_Parameter of zero or below gives no online discount and avoids dividing by
            // zero.
            if (bagVO.Time_Parameter > 0)
            {
                needYuanBao -= onlineExtTime / bagVO.Time_Parameter;
            }
            return needYuanBao;
        }

        /// <summary>
        /// 当前仓库下一格所需元宝，onceTime 为每元宝抵的在线秒数
        /// </summary>
        public static int GetOneCangKuGridNeedYuanBao(ref int onceTime)
        {
            BagSystemVO bagVO;
            BagGridData bagGrid;
            if (!GetCurCangKu(out bagVO, out bagGrid))
            {
                return 0;
            }
            // onceTime is left unchanged when the store data is not found.
            onceTime = bagVO.Time_Parameter;
            return bagVO.GetDiamond(bagGrid.m_size + 1);
        }

        /// <summary>
        /// 当前仓库的最大格子数：随身仓库(0)为 MaxPortableGridNum，其余为仓库表的 GridMaxSize
        /// </summary>
        public static int GetCangKuMaxCount()
        {
            // Index 0, and any index without a config row, give MaxPortableGridNum.
            if (BeiBaoLogic.CurIndex != 0)
            {
                BagSystemVO bagVO = BagSystemVO.GetDataByID(BeiBaoLogic.CurIndex);
                if (bagVO != null)
                {
                    return bagVO.GridMaxSize;
                }
            }
            return MaxPortableGridNum;
        }

        /// <summary>
        /// 仓库cangKuID里已有goodsCount件物品时，能否再放入一件(已开格子数之内)
        /// </summary>
        public static bool CanCangKuAddGoods(int cangKuID, int goodsCount)
        {
            BagGridData bagGrid = Data.roleData.GetCangKuByID(cangKuID);
            // A goodsCount equal to m_size means full, so 20 goods in 20 open grids gives false; a
            // store not found also gives false.
            return bagGrid != null && goodsCount < bagGrid.m_size;
        }

        /// <summary>
        /// 把物品移到随身仓库的bagIndex格
        /// </summary>
        public static void MoveGoodsToPortableBag(GoodsData goodsData, int bagIndex)
        {
            // PortableBagSite as the site sends the goods to the portable bag; count and using
            // flag stay as they are.
            GameInstance.Game.SpriteModGoods((int)ModGoodsTypes.ModValue, goodsData.Id, goodsData.GoodsID, goodsData.Using, PortableBagSite, goodsData.GCount, bagIndex);
        }

        /// <summary>
        /// 把物品移回背包(Site 0)的bagIndex格
        /// </summary>
        public static void MoveGoodsToParcel(GoodsData goodsData, int bagIndex)
        {
            GameInstance.Game.SpriteModGoods((int)ModGoodsTypes.ModValue, goodsData.Id, goodsData.GoodsID, goodsData.Using, 0, goodsData.GCount, bagIndex);
        }

        #endregion
    }
}
