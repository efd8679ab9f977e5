/*
 * Plain public-field data holder pairing a Level with HPAdded and HurtAdded float values.
 */
namespace AldaRix.GameFramework.Logic
{
    public class TaoZhuangVO
    {
        public int Level;

        public float HPAdded;

        public float HurtAdded;
    }
}
