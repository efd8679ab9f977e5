namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Plain text files of the game resources, read like XmlManager reads their XML.
    /// </summary>
    public static class TextManager
    {
        /// <summary>
        /// The text of the GameRes file, or null when it does not load.
        /// </summary>
        public static string GetGameResTxt(string txtName)
        {
            return TableUtil.LoadXMLFromAssetBundle(txtName, "GameRes");
        }
    }
}
