namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// Names of the play-control events sent through Global.GlobalEventDispatcher.
    /// </summary>
    public static class PlayGameControlEvents
    {
        public const string EventFuBen = "EventFuBen";
        public const string EventWindowOperation = "EventWindowOperation";
        public const string EventMenuIconBoxAddIcon = "EventMenuIconBoxAddIcon";
    }
}
