namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// Word check for the TengXun platform, against the platform's banned-word library
    /// (the filterwords file). The answer goes to TengXunReturn.
    /// </summary>
    public class TengXunWordsFilter
    {
        public CheckWordsResultEventHandler TengXunReturn;

        public void SendRequest(string content, string openId, string roleName)
        {
            if (GameEngine.Logic.Global.FilterFieldsDict == null)
            {
                GameEngine.Logic.Global.InitFilterFieldsForTencent();
            }

            int isDirty = GameEngine.Logic.Global.IncludeReplaceFilterFileds(content) ? 1 : 0;
            ExecWordsFilterEventArgs e = new ExecWordsFilterEventArgs()
            {
                ret = 0,
                is_lost = 0,
                is_dirty = isDirty,
                msg = isDirty > 0 ? GameEngine.Logic.Global.ReplaceFilterFileds(content) : content
            };

            if (TengXunReturn != null)
            {
                TengXunReturn(this, e);
            }
        }
    }
}
