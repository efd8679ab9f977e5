/*
 * Builds resource paths as strings. WebPath puts the web root in front with exactly one separator,
 * the icon helpers fill fixed folder formats with an id, and GetWWWPath turns a local path into a
 * file URL. Nothing checks that a file exists.
 */
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Where the game's files are: under the web root (Context.XapAbsoluteWebPath), the
    /// streaming assets or the persistent data folder.
    /// </summary>
    public static class PathUtils
    {
        private const string SkillIconFormat = "NetImages/GameRes/Images/Skill/{0}.png";
        private const string GoodsIconFormat = "NetImages/GameRes/MU2Images/Goods/{0}.png";
        private const string BossIconFormat = "NetImages/Monsters/{0}.png";
        private const string OccupationFolder = "NetImages/GameRes/MU2Images/Occupation/";

        public static string WebPath(string relativePath)
        {
            // A null root counts as empty, so the relative path is returned alone.
            string root = Context.XapAbsoluteWebPath ?? string.Empty;
            // A slash goes in only when neither side has one: 'web' and 'a.png' give 'web/a.png',
            // but 'web/' with '/a.png' keeps both slashes, 'web//a.png'.
            if (root.Length > 0 && !root.EndsWith("/") && !relativePath.StartsWith("/"))
            {
                root += "/";
            }
            return root + relativePath;
        }

        public static string GetGameResImageURL(string uri)
        {
            return WebPath(uri);
        }

        /// <summary>
        /// A local file path as WWW loads it; a path that already names a scheme stays as it is.
        /// </summary>
        public static string GetWWWPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Contains("://"))
            {
                return path;
            }
            return path.StartsWith("/") ? "file://" + path : "file:///" + path;
        }

        public static string SteamingAssetsPath_DontUseThis(string fileName)
        {
            return Application.streamingAssetsPath + "/" + fileName;
        }

        public static string GetPersistentPath(string fileName)
        {
            return Application.persistentDataPath + "/" + fileName;
        }

        public static string GetSkillIconString(int icon)
        {
            return string.Format(SkillIconFormat, icon);
        }

        public static string GetSkillIconString(MagicInfoVO magic)
        {
            // A null magic gives an empty string rather than a path.
            return magic == null ? string.Empty : GetSkillIconString(magic.MagicIcon);
        }

        public static string GetSkillIconStringLX(MagicInfoVO magic)
        {
            // The LX form returns the same path as the plain one.
            return GetSkillIconString(magic);
        }

        public static string GetSkillBuffIconString(int icon)
        {
            // Buff icons share the skill icon folder.
            return GetSkillIconString(icon);
        }

        public static string GetGoodsIconString(int icon)
        {
            return string.Format(GoodsIconFormat, icon);
        }

        public static string GetGoodsIconString(string icon)
        {
            // The string goes into the file name as given, with no check.
            return string.Format(GoodsIconFormat, icon);
        }

        public static string GetBossIconString(int picCode)
        {
            return string.Format(BossIconFormat, picCode);
        }

        public static string GetOccupationIconPath(int occupation)
        {
            // Every occupation gets the same folder; the argument is not used.
            return OccupationFolder;
        }

        /// <summary>
        /// The small head of an occupation, e.g. occupation 0 gives HeadIcon11.png.
        /// </summary>
        public static string GetOccupationHeadIcon(int occupation)
        {
            // The head file number is occupation plus one, followed by '1': occupation 2 gives
            // 'HeadIcon31.png' in that folder.
            return GetOccupationIconPath(occupation) + string.Format("HeadIcon{0}1.png", occupation + 1);
        }

        public static string GetOccupationHeadIcon(Occupation occupation)
        {
            return GetOccupationHeadIcon((int)occupation);
        }
    }
}
