/*
 * Two parallel enums number five body parts 0 to 4 in the same order, and only BodyPartIDs adds
 * Max as the count.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum BodyPartIDs
    {
        Head 		= 0,
        Chest 		= 1,
        Hand 		= 2,
        HuTui 		= 3,
        Foot 		= 4,
        Max			= 5,
    }

    public enum BodyPartIndexs
    {
        Head 	= 0,
        Chest 	= 1,
        Hand 	= 2,
        Leg 	= 3,
        Foot 	= 4,        
    }
}
