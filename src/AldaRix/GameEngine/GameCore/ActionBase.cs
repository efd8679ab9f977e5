namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// One state of a sprite's action state machine: entered with DoAction, left with ExitState,
    /// restarted with ReEnter; StateEnd gives the state to go on to, or None to stay.
    /// </summary>
    public interface ActionBase
    {
        void DoAction();

        void ExitState();

        void ReEnter();

        ActionState StateEnd();
    }
}
