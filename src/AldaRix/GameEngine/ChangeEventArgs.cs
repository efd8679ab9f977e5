/*
 * Event data carrying a single integer ChangeType for change notifications.
 */
namespace AldaRix.GameEngine
{
    public class ChangeEventArgs : System.EventArgs
    {
        public static readonly ChangeEventArgs Empty;

        public int ChangeType { get; set; }
    }

}
