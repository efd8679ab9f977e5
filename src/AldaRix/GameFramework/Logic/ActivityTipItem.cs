/*
 * Callback type that receives an int activity type and its tip item.
 */
namespace AldaRix.GameFramework.Logic
{
    public delegate void ActivityTipEventHandler(int type, AldaRix.GameEngine.Logic.ActivityTipItem args);
}
