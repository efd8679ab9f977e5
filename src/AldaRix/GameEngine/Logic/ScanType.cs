namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Skill hit shapes in the order of Consts.SkanTypes; the skill table's ScanType column holds
    /// these numbers.
    /// </summary>
    public enum ScanType
    {
        SCAN_SQUARE = 0,
        SCAN_BEMOVE_SQUARE = 1,
        FRONT_SECTOR = 2,
        ROUNDSCAN = 3,
        ROUND_BEMOVE_SCAN = 4,
        FROUNT_ROUND = 5,
        Error = 6,
    }
}
