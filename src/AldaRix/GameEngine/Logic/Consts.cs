/*
 * Gathers the client's fixed names: resource bundle files and asset names, request signing keys,
 * the head-bar limit, and a lookup that turns a skill's scan text into a ScanType. GetScanType
 * tests the text against SkanTypes by substring, in array order, and stops at the first hit.
 */
namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 常数类
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// Each bundle comes as a pair: the file name with its .unity3d extension, and the same
        /// name without it.
        /// </summary>
        public const string LOGIN_RES_FILE = "LoginRes.unity3d";
        public const string LOGIN_RES_NAME = "LoginRes";

        public const string LANG_RES_FILE = "Language.unity3d";
        public const string LANG_RES_NAME = "Language";

        public const string GAME_RES_FILE = "GameRes.unity3d";
        public const string GAME_RES_NAME = "GameRes";

        public const string GAME_MAP_FILE = "Map.unity3d";
        public const string GAME_MAP_NAME = "Map";
        /// <summary>
        /// 新增加的GameRes
        /// </summary>
        public const string GAME_RES_FILE_VO = "GameRes_VO.unity3d";
        /// <summary>
        /// The _VO pair follows the same file-and-name pattern as the base GameRes pair.
        /// </summary>
        public const string GAME_RES_NAME_VO = "GameRes_VO";

        public const string INDEX_RES_FILE = "index.unity3d";
        public const string INDEX_RES_NAME = "index";

        /// <summary>
        /// HTTP加密密钥
        /// </summary>
        public const string HTTP_MD5_KEY = "YOUR_HTTP_MD5_KEY";

        /// <summary>
        /// HTTP AUDIO加密密钥
        /// </summary>
        public const string AUDIO_HTTP_MD5_KEY = "YOUR_AUDIO_HTTP_MD5_KEY";

        /// <summary>
        /// HTTP SVRLIST加密密钥
        /// </summary>
        public const string SVRLIST_HTTP_MD5_KEY = "YOUR_SVRLIST_HTTP_MD5_KEY";

        /// <summary>
        /// 角色头顶的HP/MP数组元素个数，表示有多少个角色会显示血条
        /// </summary>
        public const int MAX_HP_HUD_NUM = 10;

        /// <summary>
        /// 扇形 攻击方式（比如全屏、正前方扇形）
        /// </summary>
        public static readonly string[] SkanTypes = new string[]
        {
            "SCAN_SQUARE", "SCAN_BEMOVE_SQUARE", "FRONT_SECTOR",
            "ROUNDSCAN", "ROUND_BEMOVE_SCAN", "FROUNT_ROUND", "Error"
        };

        /// <summary>
        /// 获取扇形（扇形攻击方式）
        /// </summary>
        public static ScanType GetScanType(string Scan)
        {
            // Contains matches anywhere, so "FRONT_SECTOR_2" still maps to FRONT_SECTOR, and text
            // holding two names returns whichever is listed first. A null argument throws before
            // any test.
            if (Scan.Contains(SkanTypes[0]))
            {
                return ScanType.SCAN_SQUARE;
            }
            else if (Scan.Contains(SkanTypes[1]))
            {
                return ScanType.SCAN_BEMOVE_SQUARE;
            }
            else if (Scan.Contains(SkanTypes[2]))
            {
                return ScanType.FRONT_SECTOR;
            }
            else if (Scan.Contains(SkanTypes[3]))
            {
                return ScanType.ROUNDSCAN;
            }
            else if (Scan.Contains(SkanTypes[4]))
            {
                return ScanType.ROUND_BEMOVE_SCAN;
            }
            else if (Scan.Contains(SkanTypes[5]))
            {
                return ScanType.FROUNT_ROUND;
            }
            // Reached when none of the first six names occurs in the text, including when the text
            // is empty.
            return ScanType.Error;
        }
    }
}
