namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The task mark over an NPC, as the server sends it; None means no state is waiting.
    /// </summary>
    public enum NPCTaskStates
    {
        None = -1,
        NONE = 0,
        NEWTASK = 1,
        DOINGTASK = 2,
        COMPLETETASK = 3,
        OKTASK = 4,
        NOTCONDDITION = 5,
    }
}
