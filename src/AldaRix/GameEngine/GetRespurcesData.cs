/*
 * Holds one record as plain public fields with no logic: ids, name, icon, an open type with its
 * parameter, link, text and URL.
 */
namespace AldaRix.GameEngine
{
    public class GetRespurcesData
    {
        public int id;
        public int typeId;
        public string name;
        public string Icon;
        public int OpenType;
        public string OpenParameter;
        public int Link;
        public string Text;
        public string url;
    }
}
