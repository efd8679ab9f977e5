// Stand-in for the GCloud SDK: the outcome that its calls and callbacks hand back.
namespace GCloud
{
    public class Result
    {
    }
}
