/*
 * Names the distance estimate for the A* search, with Manhattan as its only member.
 */
namespace AldaRix.Tools.AStar
{
    public enum HeuristicFormula
    {
        Manhattan = 1,
    }
}
