/*
 * An empty class, GoodsMovingEvent, with no fields or methods.
 */
namespace AldaRix.GameEngine
{
    public class GoodsMovingEvent
    {
    }
}
