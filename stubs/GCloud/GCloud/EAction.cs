// Stand-in for the GCloud SDK: the action codes an ActionBufferBase carries (written as an int).
namespace GCloud
{
    public enum EAction
    {
        INVALID = 0,
    }
}
