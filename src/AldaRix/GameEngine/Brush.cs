/*
 * Brush type with only an empty constructor and no state.
 */
namespace AldaRix.GameEngine
{
    public class Brush
    {
        public Brush()
        {
        }
    }
}
