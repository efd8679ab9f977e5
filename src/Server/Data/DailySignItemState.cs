/*
 * Three-state value whose zero default, None, comes before CanGet and HaveGot.
 */
namespace Server.Data
{
    public enum DailySignItemState
    {
        None = 0,
        CanGet = 1,
        HaveGot = 2,
    }
}
