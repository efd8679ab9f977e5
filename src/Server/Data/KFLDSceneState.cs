/*
 * Scene states: end is 0, fight is 1 and preparing is 2.
 */
namespace Server.Data
{
    public enum KFLDSceneState
    {
        STATE_END = 0,
        STATE_FIGHT = 1,
        STATE_PREPARING = 2,
    }
}
