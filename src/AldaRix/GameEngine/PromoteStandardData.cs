/*
 * Carries one record as plain public fields with no behavior: id, standard, name, a level pair
 * minLevel and maxLevel, text, standard type and parameter, link, a Dic string and a URL.
 */
namespace AldaRix.GameEngine
{
    public class PromoteStandardData
    {
        public int id;
        public int Standard;
        public string name;
        public int minLevel;
        public int maxLevel;
        public string text;
        public int StandardType;
        public int StandardParameter;
        public int link;
        public string Dic;
        public string url;
    }
}
