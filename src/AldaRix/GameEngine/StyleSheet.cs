/*
 * Style sheet whose constructor, clear and setStyle have empty bodies.
 */
namespace AldaRix.GameEngine
{
    public class StyleSheet
    {
        public StyleSheet()
        {
        }

        public void clear()
        {
        }

        public void setStyle(string target, object style)
        {
        }
    }
}
