/*
 * Plain data holder whose int fields default to -1, except state (0) and ext (null).
 */
using AldaRix.GameEngine.Logic;

public class YongZheTaskSaveData
{
    public int mapCode = -1;
    public int backtime = -1;
    public int value = -1;
    public int type = -1;
    public int copyState = -1;
    public int[] ext;
    public int state;
}
