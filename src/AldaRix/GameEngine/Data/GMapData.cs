using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;

namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// The current map: its size, its grid of cells (GridSizeX by GridSizeY centimetres each)
    /// with the obstructions (1 is open ground, 0 a map obstacle, 2 a light curtain) and the
    /// portal keys, its sections and its settings.
    /// </summary>
    public class GMapData
    {
        public int GridSizeX = 100;
        public int GridSizeY = 100;
        public int GridSizeXNum;
        public int GridSizeYNum;
        public int MapWidth;
        public int MapHeight;
        public byte[,] fixedObstruction;
        public byte[,] TerrainWithTeleports;
        public MapGrid _MapGrid;
        public Dictionary<long, byte> OldObsValue = new Dictionary<long, byte>();
        public Dictionary<int, GGuangMuData> GuangMuDict = new Dictionary<int, GGuangMuData>();

        public int SectionWidth;
        public int SectionHeight;
        public int SectionXNum;
        public int SectionZNum;
        public Dictionary<string, GMapSection> MapSections = new Dictionary<string, GMapSection>();
        public List<Point2Section> SectionList = new List<Point2Section>();
        public List<GMapItem> GameObjectList = new List<GMapItem>();

        public int PKMode;
        public int NotLostEquip;
        public int IsolatedMap;
        public int HoldRole;
        public int HoldMonster;
        public int HoldNPC;
        public List<int> LimitMagicIDs;
        public List<int> LimitGoodsIDs;
        public int MinZhuanSheng;
        public int MinLevel;

        public Point CentiMeter2Grid(Point centimeter)
        {
            return new Point(centimeter.X / GridSizeX, centimeter.Y / GridSizeY);
        }

        public Point CentiMeter2Grid(int x, int y)
        {
            return CentiMeter2Grid(new Point(x, y));
        }

        /// <summary>
        /// The centre of a cell in centimetres.
        /// </summary>
        public Point Grid2CentiMeter(Point grid)
        {
            return new Point(grid.X * GridSizeX + GridSizeX / 2, grid.Y * GridSizeY + GridSizeY / 2);
        }

        public bool InGrid(int x, int y)
        {
            return fixedObstruction != null && x >= 0 && y >= 0 && x < fixedObstruction.GetLength(0) && y < fixedObstruction.GetLength(1);
        }

        /// <summary>
        /// A cell outside the map counts as blocked; inside, a map obstacle or a light curtain
        /// blocks (MovingUtils.IsObstruct).
        /// </summary>
        public bool OnObstructionByGrid(Point grid)
        {
            return !InGrid(grid.X, grid.Y) || MovingUtils.IsObstruct(fixedObstruction[grid.X, grid.Y], (int)(MovingUtils.ObstructType.Map | MovingUtils.ObstructType.GuangMu));
        }

        public bool OnObstruction(Point centimeter)
        {
            return OnObstructionByGrid(CentiMeter2Grid(centimeter));
        }

        /// <summary>
        /// The cell itself when it can be walked on, else the nearest walkable one in the rings
        /// around it, else the cell itself.
        /// </summary>
        public Point GetWalkableGridAround(Point grid)
        {
            if (!OnObstructionByGrid(grid))
            {
                return grid;
            }
            int max = System.Math.Max(GridSizeXNum, GridSizeYNum);
            for (int r = 1; r < max; ++r)
            {
                for (int dx = -r; dx <= r; ++dx)
                {
                    for (int dy = -r; dy <= r; ++dy)
                    {
                        if (System.Math.Abs(dx) != r && System.Math.Abs(dy) != r)
                        {
                            continue;
                        }
                        Point p = new Point(grid.X + dx, grid.Y + dy);
                        if (!OnObstructionByGrid(p))
                        {
                            return p;
                        }
                    }
                }
            }
            return grid;
        }

        /// <summary>
        /// The cell num cells from the one holding a centimetre point, in one of the eight
        /// directions (Dircetions; up is +Y).
        /// </summary>
        public Point GetDirectionOffsetGrid(Point centimeter, int dir, int num)
        {
            Point grid = CentiMeter2Grid(centimeter);
            int dx = 0;
            int dy = 0;
            switch ((Dircetions)dir)
            {
                case Dircetions.DR_UP: dy = 1; break;
                case Dircetions.DR_UPRIGHT: dx = 1; dy = 1; break;
                case Dircetions.DR_RIGHT: dx = 1; break;
                case Dircetions.DR_DOWNRIGHT: dx = 1; dy = -1; break;
                case Dircetions.DR_DOWN: dy = -1; break;
                case Dircetions.DR_DOWNLEFT: dx = -1; dy = -1; break;
                case Dircetions.DR_LEFT: dx = -1; break;
                case Dircetions.DR_UPLEFT: dx = -1; dy = 1; break;
            }
            return new Point(grid.X + dx * num, grid.Y + dy * num);
        }

        public bool CanMapUseMagic(int magicID)
        {
            return LimitMagicIDs == null || !LimitMagicIDs.Contains(magicID);
        }

        public bool CanMapUseGoods(int goodsID)
        {
            return LimitGoodsIDs == null || !LimitGoodsIDs.Contains(goodsID);
        }
    }
}
