/*
 * Four battle sides, with Side_Count, 4, as their number.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum BH_Battle_Side
    {
        Side_Ice = 0,
        Side_Fire = 1,
        Side_Water = 2,
        Side_Cool = 3,
        Side_Count = 4,
    }
}
