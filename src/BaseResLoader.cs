/// <summary>
/// Base for resource loaders that carry an active flag and can be stopped.
/// </summary>
public abstract class BaseResLoader
{
  protected bool mActive = true;
  public bool Active { get { return mActive; } }

  public abstract void Stop ();
}
