// Stand-in for the GCloud live broadcast (GFM), built into the game library beside its SDK half: hands out
// the IGFM. There is no broadcast here, so there is none to hand out.
namespace GCloud
{
    public class GFM
    {
        public static IGFM GetInstance()
        {
            return null;
        }
    }
}
