/*
 * Plain record of a magic entry's code, mode, level and name.
 */
namespace AldaRix.GameEngine.Logic
{
    public class MagicItem
    {
        public int Code { get; set; }
        public int Mode { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
    }
}
