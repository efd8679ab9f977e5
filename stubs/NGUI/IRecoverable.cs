// Stands in for the UI widget library: a screen part whose state can be saved and put back.
public interface IRecoverable
{
    ContextDataBase SaveContext();

    void LoadContext(ContextDataBase context);
}
